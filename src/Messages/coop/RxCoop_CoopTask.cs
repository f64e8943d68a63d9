/*
 * Records one cooperative mission run on top of the world-map task data: who led it, where it took
 * place, the teams, its state, start time, replay id, outcome and rewards. It serializes the base
 * task first and then its own fields in a fixed wire order that FromBinary mirrors, passing the
 * same reference date to dates and nested objects. Equality and hashing extend the base results
 * with the nine fields declared here, so two tasks are equal only if their base parts match as
 * well.
 */
namespace Messages.coop
{
    // 93473d01aabd64a9ebeee8ae666f3ffe
    #region RxCoop_CoopTask

    public class RxCoop_CoopTask : Messages.task.RxWorldMap_Task, System.IEquatable<RxCoop_CoopTask>
    {

        /// <summary>
        /// 세션을 구성한 캐릭터의 ID.
        /// </summary>
        public RxGukey leaderID;

        public RxGukey regionID;

        public RxGukey nodeID;

        public System.Collections.Generic.List<Messages.multiplayer.RxMultiplayer_Team> teams = new System.Collections.Generic.List<Messages.multiplayer.RxMultiplayer_Team>();

        /// <summary>
        /// Travels as a single byte: ToBinary casts it to byte, and FromBinary casts the byte back
        /// without a range check, so a byte with no matching enum member still becomes a value of
        /// this enum type.
        /// </summary>
        public RxCoop_CoopState coopState;

        public System.DateTime beginDate;

        public string replayID;

        public Messages.mission.RxMission_MissionResult result;

        /// <summary>
        /// Must stay non-null, since FromBinary reads into this existing object instead of creating
        /// one.
        /// </summary>
        public Messages.reward.RxReward_RewardDefinition rewards = new Messages.reward.RxReward_RewardDefinition();

        public const bool fixedSize = false;

        public RxCoop_CoopTask() { }

        public override bool IsFixedSize { get { return false; } }
        public override int GetBinarySize(System.DateTime __referenceDate)
        {
            // The variable parts are the base task, the team list, the encoded beginDate, replayID
            // and rewards; the remaining fixed-width fields are covered by the constant 50, which
            // must track any change to them.
            return base.GetBinarySize(__referenceDate) + Engine.Network.RxNetMessageBase.GetSize_object_array<Messages.multiplayer.RxMultiplayer_Team>(teams, __referenceDate) + Engine.Network.RxNetMessageBase.GetSize_RxDate(beginDate, __referenceDate) + Engine.Network.RxNetMessageBase.GetSize_String(replayID) + rewards.GetBinarySize(__referenceDate) + 50;
        }

        public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate)
        {
            base.ToBinary(__data, __referenceDate);
            // After the base, wire order is nodeID, beginDate, replayID, rewards, leaderID, teams,
            // result, coopState, regionID; this differs from declaration order, and FromBinary
            // reads in exactly this sequence.
            Engine.Network.RxNetMessageBase.Write_RxGukey(__data, nodeID);
            Engine.Network.RxNetMessageBase.Write_RxDate(__data, beginDate, __referenceDate);
            Engine.Network.RxNetMessageBase.Write_String(__data, replayID);
            rewards.ToBinary(__data, __referenceDate);
            Engine.Network.RxNetMessageBase.Write_RxGukey(__data, leaderID);
            Engine.Network.RxNetMessageBase.Write_object_array<Messages.multiplayer.RxMultiplayer_Team>(__data, teams, __referenceDate);
            // Enum values are cast to byte, so only values from 0 to 255 round-trip unchanged; in
            // an unchecked context a larger underlying value would lose its upper bits.
            Engine.Network.RxNetMessageBase.Write_uint8(__data, (byte)result);
            Engine.Network.RxNetMessageBase.Write_uint8(__data, (byte)coopState);
            Engine.Network.RxNetMessageBase.Write_RxGukey(__data, regionID);
        }

        public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate)
        {
            base.FromBinary(__data, __referenceDate);
            nodeID = Engine.Network.RxNetMessageBase.Read_RxGukey(__data);
            beginDate = Engine.Network.RxNetMessageBase.Read_RxDate(__data, __referenceDate);
            replayID = Engine.Network.RxNetMessageBase.Read_String(__data);
            // rewards is filled in place and keeps the instance it already held, whereas teams on
            // the next line is replaced with a newly read list.
            rewards.FromBinary(__data, __referenceDate);
            leaderID = Engine.Network.RxNetMessageBase.Read_RxGukey(__data);
            teams = Engine.Network.RxNetMessageBase.Read_object_array<Messages.multiplayer.RxMultiplayer_Team>(__data, __referenceDate);
            result = (Messages.mission.RxMission_MissionResult)Engine.Network.RxNetMessageBase.Read_uint8(__data);
            coopState = (RxCoop_CoopState)Engine.Network.RxNetMessageBase.Read_uint8(__data);
            regionID = Engine.Network.RxNetMessageBase.Read_RxGukey(__data);
        }

        public override string ToString()
        {
            return "{ " + base.ToString() + "leaderID = " + Engine.Network.RxNetMessageBase.NullableToString(leaderID) + "; regionID = " + Engine.Network.RxNetMessageBase.NullableToString(regionID) + "; nodeID = " + Engine.Network.RxNetMessageBase.NullableToString(nodeID) + "; coopState = " + Engine.Network.RxNetMessageBase.NullableToString(coopState) + "; teams = " + Engine.Network.RxNetMessageBase.NullableToString<Messages.multiplayer.RxMultiplayer_Team>(teams) + "; beginDate = " + Engine.Network.RxNetMessageBase.NullableToString(beginDate) + "; replayID = " + Engine.Network.RxNetMessageBase.NullableToString((object)replayID) + "; result = " + Engine.Network.RxNetMessageBase.NullableToString(result) + "; rewards = " + Engine.Network.RxNetMessageBase.NullableToString(rewards) + "; }";
        }

        public override bool Equals(object obj)
        {
            if (obj is RxCoop_CoopTask)
                return Equals((RxCoop_CoopTask)obj);
            return false;
        }

        public bool Equals(RxCoop_CoopTask other)
        {
            // Returns false at the first differing field, checking the base task before the local
            // fields; replayID uses string value equality, and beginDate compares DateTime ticks,
            // ignoring Kind.
            if (!base.Equals(other)) return false;
            if (!object.Equals(leaderID, other.leaderID)) return false;
            if (!object.Equals(regionID, other.regionID)) return false;
            if (!object.Equals(nodeID, other.nodeID)) return false;
            if (!object.Equals(coopState, other.coopState)) return false;
            // Teams is compared by element, not by list reference.
            if (!Engine.Network.RxNetMessageBase.Equals(teams, other.teams)) return false;
            if (!object.Equals(beginDate, other.beginDate)) return false;
            if (!object.Equals(replayID, other.replayID)) return false;
            if (!object.Equals(result, other.result)) return false;
            if (!object.Equals(rewards, other.rewards)) return false;
            return true;
        }

        public override int GetHashCode()
        {
            int hash = base.GetHashCode();
            hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(leaderID);
            hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(regionID);
            hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(nodeID);
            hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(coopState);
            hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(teams);
            hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(beginDate);
            hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(replayID);
            hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(result);
            hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(rewards);
            return hash;
        }

    }
    #endregion
}
