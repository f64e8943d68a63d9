/*
 * Carries the server's reply to a stop-raid-region request: the RxServerResponse fields followed
 * by one raid task. Sizing, writing and reading each handle the base part first and then raidTask,
 * so the byte layout is the base fields with the task appended. ToBinary and FromBinary must keep
 * that same order, or the message will not decode. Equality and hashing also chain through the
 * base and then add raidTask.
 */
using System;
using System.IO;
using Messages.@base;
using Engine.Network;
using Messages.message;

namespace Messages.raid
{
    public class RxWorldMap_StopRaidRegionResponse : RxServerResponse, IEquatable<RxWorldMap_StopRaidRegionResponse>
    {
        public const UInt16 messageId = 49534;
        public const Boolean fixedSize = false;
        /// <summary>
        /// Created up front so sizing and writing can call into it at once; FromBinary fills this
        /// same instance rather than making a new one.
        /// </summary>
        public RxWorldMap_RaidTask raidTask = new RxWorldMap_RaidTask();
        public override Boolean IsFixedSize
        {
            get
            {
                return RxWorldMap_StopRaidRegionResponse.fixedSize;
            }
        }
        public override int GetBinarySize(DateTime __referenceDate)
        {
            return base.GetBinarySize(__referenceDate) + raidTask.GetBinarySize(__referenceDate);
        }
        public override UInt16 Id
        {
            get
            {
                return RxWorldMap_StopRaidRegionResponse.messageId;
            }
        }
        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            base.ToBinary(__data, __referenceDate);
            raidTask.ToBinary(__data, __referenceDate);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            base.FromBinary(__data, __referenceDate);
            raidTask.FromBinary(__data, __referenceDate);
        }
        public override String ToString()
        {
            // base.ToString() is joined straight to the raidTask text, so any separator between
            // them has to come from the base string.
            return "{ " + base.ToString() + "raidTask = " + RxNetMessageBase.NullableToString(raidTask) + "; }";
        }

        public override Boolean Equals(object obj)
        {
            if(obj is RxWorldMap_StopRaidRegionResponse)
                return this.Equals((RxWorldMap_StopRaidRegionResponse)obj);

            return false;
        }

        public Boolean Equals(RxWorldMap_StopRaidRegionResponse other)
        {
            if(!base.Equals(other))
                return false;

            if(!Object.Equals(raidTask, other.raidTask))
                return false;

            return true;
        }

        public override int GetHashCode()
        {
            int hash = base.GetHashCode();

            hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(raidTask);

            return hash;
        }
    }

} // Messages.raid
