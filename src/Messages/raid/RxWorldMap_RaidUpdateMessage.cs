/*
 * Defines a message that pushes a raid task's current state for one region. It carries the region
 * key followed by the full embedded raid task, encoded and decoded in that order.
 */
using System;
using System.IO;
using Engine.Network;
using Messages.task;

// Generated Code

namespace Messages.raid
{
    public class RxWorldMap_RaidUpdateMessage : RxNetMessageBase, IEquatable<RxWorldMap_RaidUpdateMessage>
    {
        public const ushort messageId = 50530;
        public const bool fixedSize = false;

        public override bool IsFixedSize
        {
            get { return fixedSize; }
        }

        public override int GetBinarySize(DateTime __referenceDate)
        {
            // The regionID takes 16 fixed bytes, and the embedded task reports its own variable
            // size.
            return raidTask.GetBinarySize(__referenceDate) + 16;
        }

        public RxGukey regionID;
        /// <summary>
        /// The task is allocated with the message so that it can be sized and decoded without a
        /// null check. FromBinary overwrites its contents in place.
        /// </summary>
        public RxWorldMap_RaidTask raidTask = new RxWorldMap_RaidTask();

        public override ushort Id
        {
            get { return messageId; }
        }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            Write_RxGukey(__data, (regionID));
            raidTask.ToBinary(__data, __referenceDate);

        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            regionID = Read_RxGukey(__data);
            // regionID must be read before the task because ToBinary writes it first.
            raidTask.FromBinary(__data, __referenceDate);
        }

        public override string ToString()
        {
            return "{ " + "regionID = " + NullableToString(regionID) + "; raidTask = " + NullableToString(raidTask) + "; " + "}";
        }


        public override bool Equals(object obj)
        {
            if (obj is RxWorldMap_RaidUpdateMessage)
                return Equals((RxWorldMap_RaidUpdateMessage)obj);
            return false;
        }
        public bool Equals(RxWorldMap_RaidUpdateMessage other)
        {
            if (!object.Equals(regionID, other.regionID)) return false;
            if (!object.Equals(raidTask, other.raidTask)) return false;
            return true;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                hash = hash * 23 + NullableGetHashCode(regionID);
                hash = hash * 23 + NullableGetHashCode(raidTask);
                return hash;
            }
        }
    }
}
