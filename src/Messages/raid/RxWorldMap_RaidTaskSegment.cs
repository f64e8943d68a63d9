/*
 * Describes one segment of a raid: the node, a ticket key, the mission result, the granted
 * rewards, begin and end dates, and the last stage reached. A raid task carries a list of these,
 * encoding each one in place with the task's reference date.
 */
using System;
using System.IO;
using Engine.Network;
using Messages.mission;
using Messages.reward;
using Messages.task;

// Generated Code

namespace Messages.raid
{
    public class RxWorldMap_RaidTaskSegment : RxNetMessageBase, IEquatable<RxWorldMap_RaidTaskSegment>
    {
        public const bool fixedSize = false;

        public override bool IsFixedSize
        {
            get { return fixedSize; }
        }

        public override int GetBinarySize(DateTime __referenceDate)
        {
            // The rewards and the two dates vary in size. The constant 37 covers nodeID 16 +
            // ticket 16 + result 1 + lastStage 4 = 37.
            return rewards.GetBinarySize(__referenceDate) + GetSize_RxDate(beginDate, __referenceDate) + GetSize_RxDate(endDate, __referenceDate) + 37;
        }

        public RxGukey nodeID;
        public RxGukey ticket;
        public RxMission_MissionResult result;
        /// <summary>
        /// rewards is created eagerly because sizing, writing and reading all call methods on it
        /// directly, and FromBinary fills this existing instance.
        /// </summary>
        public RxReward_RewardDefinition rewards = new RxReward_RewardDefinition();
        public DateTime beginDate;
        public DateTime endDate;
        public int lastStage;

        /// <summary>
        /// The wire order starts with endDate and the rewards, not with nodeID, and FromBinary
        /// mirrors this exact sequence.
        /// </summary>
        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            Write_RxDate(__data, (endDate), __referenceDate);
            rewards.ToBinary(__data, __referenceDate);
            Write_RxGukey(__data, (nodeID));
            // The mission result is narrowed to one byte, so only values from 0 to 255 round-trip.
            Write_uint8(__data, ((byte)result));
            Write_int32(__data, (lastStage));
            Write_RxDate(__data, (beginDate), __referenceDate);
            Write_RxGukey(__data, (ticket));

        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            // Each read matches the write at the same position in ToBinary. Reading out of order
            // would shift every later field.
            endDate = Read_RxDate(__data, __referenceDate);
            rewards.FromBinary(__data, __referenceDate);
            nodeID = Read_RxGukey(__data);
            result = (RxMission_MissionResult)Read_uint8(__data);
            lastStage = Read_int32(__data);
            beginDate = Read_RxDate(__data, __referenceDate);
            ticket = Read_RxGukey(__data);
        }

        public override string ToString()
        {
            return "{ " + "nodeID = " + NullableToString(nodeID) + "; ticket = " + NullableToString(ticket) + "; result = " + NullableToString(result) + "; rewards = " + NullableToString(rewards) + "; beginDate = " + NullableToString(beginDate) + "; endDate = " + NullableToString(endDate) + "; lastStage = " + NullableToString(lastStage) + "; " + "}";
        }


        public override bool Equals(object obj)
        {
            if (obj is RxWorldMap_RaidTaskSegment)
                return Equals((RxWorldMap_RaidTaskSegment)obj);
            return false;
        }
        /// <summary>
        /// All seven fields are compared in declaration order. rewards is compared through its own
        /// Equals.
        /// </summary>
        public bool Equals(RxWorldMap_RaidTaskSegment other)
        {
            if (!object.Equals(nodeID, other.nodeID)) return false;
            if (!object.Equals(ticket, other.ticket)) return false;
            if (!object.Equals(result, other.result)) return false;
            if (!object.Equals(rewards, other.rewards)) return false;
            if (!object.Equals(beginDate, other.beginDate)) return false;
            if (!object.Equals(endDate, other.endDate)) return false;
            if (!object.Equals(lastStage, other.lastStage)) return false;
            return true;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                hash = hash * 23 + NullableGetHashCode(nodeID);
                hash = hash * 23 + NullableGetHashCode(ticket);
                hash = hash * 23 + NullableGetHashCode(result);
                hash = hash * 23 + NullableGetHashCode(rewards);
                hash = hash * 23 + NullableGetHashCode(beginDate);
                hash = hash * 23 + NullableGetHashCode(endDate);
                hash = hash * 23 + NullableGetHashCode(lastStage);
                return hash;
            }
        }
    }
}
