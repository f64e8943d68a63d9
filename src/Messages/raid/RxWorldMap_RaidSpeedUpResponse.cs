/*
 * Defines the server's reply to a speed-up request. It appends one raid task to the common
 * server-response fields. Encoding writes the base response and then the task, decoding reads them
 * in the same order, and equality and hashing combine the base result with the task.
 */
using System;
using System.IO;
using Engine.Network;
using Messages.task;
using Messages.message;

// Generated Code

namespace Messages.raid
{
    public class RxWorldMap_RaidSpeedUpResponse : RxServerResponse, IEquatable<RxWorldMap_RaidSpeedUpResponse>
    {
        public const ushort messageId = 7066;
        public const bool fixedSize = false;

        public override bool IsFixedSize
        {
            get { return fixedSize; }
        }

        public override int GetBinarySize(DateTime __referenceDate)
        {
            // No constant is added because the only new field is the nested task, which reports
            // its own variable size.
            return base.GetBinarySize(__referenceDate) + raidTask.GetBinarySize(__referenceDate);
        }

        /// <summary>
        /// Pre-allocated so that sizing and decoding can work on it directly; FromBinary fills this
        /// instance instead of creating a new one.
        /// </summary>
        public RxWorldMap_RaidTask raidTask = new RxWorldMap_RaidTask();

        public override ushort Id
        {
            get { return messageId; }
        }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            base.ToBinary(__data, __referenceDate);
            raidTask.ToBinary(__data, __referenceDate);

        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            base.FromBinary(__data, __referenceDate);
            // Order matters: the base fields must be consumed before the task's bytes begin.
            raidTask.FromBinary(__data, __referenceDate);
        }

        public override string ToString()
        {
            return "{ " + base.ToString() + "raidTask = " + NullableToString(raidTask) + "; " + "}";
        }


        public override bool Equals(object obj)
        {
            if (obj is RxWorldMap_RaidSpeedUpResponse)
                return Equals((RxWorldMap_RaidSpeedUpResponse)obj);
            return false;
        }
        public bool Equals(RxWorldMap_RaidSpeedUpResponse other)
        {
            if (!base.Equals(other)) return false;
            if (!object.Equals(raidTask, other.raidTask)) return false;
            return true;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hash = base.GetHashCode();
                hash = hash * 23 + NullableGetHashCode(raidTask);
                return hash;
            }
        }
    }
}
