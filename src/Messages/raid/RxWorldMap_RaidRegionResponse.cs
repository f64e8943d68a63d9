/*
 * Defines the server's reply to a raid-region request. It extends the common server-response
 * fields with the region ID, the participant list and a full raid task. Serialization writes the
 * base response first and then the raid-specific fields, and deserialization reads them back in
 * the same order. Equality and hashing chain through the base class before the added fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Engine.Network;
using Messages.task;
using Messages.message;

// Generated Code

namespace Messages.raid
{
    public class RxWorldMap_RaidRegionResponse : RxServerResponse, IEquatable<RxWorldMap_RaidRegionResponse>
    {
        public const ushort messageId = 44343;
        public const bool fixedSize = false;

        public override bool IsFixedSize
        {
            get { return fixedSize; }
        }

        public override int GetBinarySize(DateTime __referenceDate)
        {
            // The total is the base response size, plus the participant array and the nested
            // task's own size, plus 16 for the fixed-width regionID.
            return base.GetBinarySize(__referenceDate) + GetSize_RxGukey_array(participants) + raidTask.GetBinarySize(__referenceDate) + 16;
        }

        public RxGukey regionID;
        public List<RxGukey> participants = new List<RxGukey>();
        /// <summary>
        /// raidTask is created up front so that GetBinarySize, ToBinary and FromBinary can call
        /// into it without a null check.
        /// </summary>
        public RxWorldMap_RaidTask raidTask = new RxWorldMap_RaidTask();

        public override ushort Id
        {
            get { return messageId; }
        }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            // Base fields go first on the wire, so a reader must consume them before regionID.
            base.ToBinary(__data, __referenceDate);
            Write_RxGukey(__data, (regionID));
            Write_RxGukey_array(__data, (participants));
            raidTask.ToBinary(__data, __referenceDate);

        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            base.FromBinary(__data, __referenceDate);
            regionID = Read_RxGukey(__data);
            participants = Read_RxGukey_array(__data);
            // The task is filled in place rather than replaced, so any code already holding this
            // raidTask reference sees the decoded values.
            raidTask.FromBinary(__data, __referenceDate);
        }

        public override string ToString()
        {
            return "{ " + base.ToString() + "regionID = " + NullableToString(regionID) + "; participants = " + NullableToString(participants) + "; raidTask = " + NullableToString(raidTask) + "; " + "}";
        }


        public override bool Equals(object obj)
        {
            if (obj is RxWorldMap_RaidRegionResponse)
                return Equals((RxWorldMap_RaidRegionResponse)obj);
            return false;
        }
        public bool Equals(RxWorldMap_RaidRegionResponse other)
        {
            if (!base.Equals(other)) return false;
            if (!object.Equals(regionID, other.regionID)) return false;
            if (!RxNetMessageBase.Equals(participants, other.participants)) return false;
            if (!object.Equals(raidTask, other.raidTask)) return false;
            return true;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hash = base.GetHashCode();
                hash = hash * 23 + NullableGetHashCode(regionID);
                hash = hash * 23 + NullableGetHashCode(participants);
                hash = hash * 23 + NullableGetHashCode(raidTask);
                return hash;
            }
        }
    }
}
