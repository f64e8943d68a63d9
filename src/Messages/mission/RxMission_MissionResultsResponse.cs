/*
 * Server reply to a mission results request, id 61779, variable in size because it embeds a reward
 * definition. Serialization, sizing, text, equality and hashing each hand off to the
 * RxServerResponse base first and then add this type's fields, so the base part leads the body.
 * After the rewards, four scalar fields follow in a wire order that FromBinary repeats exactly.
 */
namespace Messages.mission
{
    using System;
    using System.IO;
    using Engine.Network;
    using Messages.message;
    using Messages.reward;

    public class RxMission_MissionResultsResponse : RxServerResponse, IEquatable<RxMission_MissionResultsResponse>
    {
        public const ushort messageId = 61779;
        public const bool fixedSize = false;

        /// <summary>
        /// Created up front so GetBinarySize and ToBinary can call into it on a fresh response.
        /// FromBinary fills this instance in place rather than replacing it.
        /// </summary>
        public RxReward_RewardDefinition rewards = new RxReward_RewardDefinition();
        public RxGukey nodeID;
        public RxMission_MissionResult result;
        public bool isFirstComplete;
        public RxMission_FailReasonCode failReasonCode;

        public RxMission_MissionResultsResponse() { }

        #region implement RxNetMessageBase

        public override bool IsFixedSize { get { return false; } }

        public override int GetBinarySize(DateTime __referenceDate)
        {
            // Base size plus the rewards' own size, then 16 for nodeID and one byte each for
            // result and isFirstComplete, plus one for failReasonCode. That gives 19 fixed bytes
            // after the rewards.
            return base.GetBinarySize(__referenceDate) +
                this.rewards.GetBinarySize(__referenceDate) +
                18 + // 16 + 1 + 1
                1; // failReasonCode = 1
        }

        public override ushort Id { get { return messageId; } }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            // Order is base, rewards, isFirstComplete, failReasonCode, nodeID, result. Both enums
            // are narrowed to a single byte.
            base.ToBinary(__data, __referenceDate);
            this.rewards.ToBinary(__data, __referenceDate);
            Write_boolean(__data, this.isFirstComplete);
            Write_uint8(__data, (byte)this.failReasonCode);
            Write_RxGukey(__data, this.nodeID);
            Write_uint8(__data, (byte)this.result);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            // Reads in exactly the order of ToBinary. The variable-length rewards are consumed
            // before the fixed tail, so the tail starts where the rewards end.
            base.FromBinary(__data, __referenceDate);
            this.rewards.FromBinary(__data, __referenceDate);
            this.isFirstComplete = Read_boolean(__data);
            this.failReasonCode = (RxMission_FailReasonCode)Read_uint8(__data);
            this.nodeID = Read_RxGukey(__data);
            this.result = (RxMission_MissionResult)Read_uint8(__data);
        }

        #endregion

        #region implement RxMessage

        public override string ToString()
        {
            return (
                "{ " +
                base.ToString() +
                "rewards = " + NullableToString(rewards) + "; " +
                "nodeID = " + NullableToString(nodeID) + "; " +
                "result = " + NullableToString(result) + "; " +
                "isFirstComplete = " + NullableToString(isFirstComplete) + "; " +
                "failReasonCode = " + NullableToString(failReasonCode) + "; " +
                "}"
                );
        }

        public override bool Equals(object obj)
        {
            if (obj is RxMission_MissionResultsResponse)
                return this.Equals((RxMission_MissionResultsResponse)obj);

            return false;
        }

        public bool Equals(RxMission_MissionResultsResponse other)
        {
            if (!base.Equals(other)) return false;
            if (!object.Equals(this.rewards, other.rewards)) return false;
            if (!object.Equals(this.nodeID, other.nodeID)) return false;
            if (!object.Equals(this.result, other.result)) return false;
            if (!object.Equals(this.isFirstComplete, other.isFirstComplete)) return false;
            if (!object.Equals(this.failReasonCode, other.failReasonCode)) return false;

            return true;
        }

        public override int GetHashCode()
        {
            // Starts from the base hash instead of 17, then folds in this type's five fields with
            // the usual * 23 step.
            int hash = base.GetHashCode();

            hash = hash * 23 + NullableGetHashCode(this.rewards);
            hash = hash * 23 + NullableGetHashCode(this.nodeID);
            hash = hash * 23 + NullableGetHashCode(this.result);
            hash = hash * 23 + NullableGetHashCode(this.isFirstComplete);
            hash = hash * 23 + NullableGetHashCode(this.failReasonCode);
            return hash;
        }

        #endregion
    }
}
