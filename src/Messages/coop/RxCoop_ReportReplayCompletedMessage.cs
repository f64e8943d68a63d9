/*
 * Reports the outcome of a replay, identified by replay id and leader, as a variable-size message.
 * ToBinary writes leaderID, then the result byte, then replayID, and FromBinary reads them back in
 * that order. RxCoop_ReportReplayCompletedRequest carries the same three fields but writes them in
 * a different order, so the two byte layouts are not interchangeable.
 */
namespace Messages.coop
{
    // 8f13bcc6e79059cdbd5daf7a4b338170
    #region RxCoop_ReportReplayCompletedMessage

    /// <summary>
    /// Replay에 대한 결과를 보고합니다.
    /// 만약 리플레이의 승리/패배 결과가 예전에 리포트된 결과와 다르다면 Desync 이므로 에러를 리턴해야합니다.
    /// </summary>
    public class RxCoop_ReportReplayCompletedMessage : Engine.Network.RxNetMessageBase, System.IEquatable<RxCoop_ReportReplayCompletedMessage>
    {
        public RxGukey leaderID;

        public string replayID;

        /// <summary>
        /// Sent as one byte, so the enum's value must fit in 0 to 255 to survive the round trip.
        /// </summary>
        public Messages.mission.RxMission_MissionResult result;

        public const ushort messageId = 46276;

        public const bool fixedSize = false;

        public RxCoop_ReportReplayCompletedMessage() { }

        public override bool IsFixedSize { get { return false; } }
        public override int GetBinarySize(System.DateTime __referenceDate)
        {
            // replayID is the only part whose size varies; the fixed fields are counted in the
            // constant 17, which must change if they do.
            return Engine.Network.RxNetMessageBase.GetSize_String(replayID) + 17;
        }

        /// <summary>
        /// 서버에 전송 시 식별할 고유 id.
        /// </summary>
        public override ushort Id { get { return messageId; } }

        public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate)
        {
            Engine.Network.RxNetMessageBase.Write_RxGukey(__data, leaderID);
            Engine.Network.RxNetMessageBase.Write_uint8(__data, (byte)result);
            Engine.Network.RxNetMessageBase.Write_String(__data, replayID);
        }

        public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate)
        {
            leaderID = Engine.Network.RxNetMessageBase.Read_RxGukey(__data);
            // The byte is cast back to the enum without validation, so an unknown value is kept as
            // it is rather than rejected.
            result = (Messages.mission.RxMission_MissionResult)Engine.Network.RxNetMessageBase.Read_uint8(__data);
            replayID = Engine.Network.RxNetMessageBase.Read_String(__data);
        }

        public override string ToString()
        {
            return "{ leaderID = " + Engine.Network.RxNetMessageBase.NullableToString(leaderID) + "; replayID = " + Engine.Network.RxNetMessageBase.NullableToString((object)replayID) + "; result = " + Engine.Network.RxNetMessageBase.NullableToString(result) + "; }";
        }

        public override bool Equals(object obj)
        {
            if (obj is RxCoop_ReportReplayCompletedMessage)
                return Equals((RxCoop_ReportReplayCompletedMessage)obj);
            return false;
        }

        public bool Equals(RxCoop_ReportReplayCompletedMessage other)
        {
            if (!object.Equals(leaderID, other.leaderID)) return false;
            if (!object.Equals(replayID, other.replayID)) return false;
            if (!object.Equals(result, other.result)) return false;
            return true;
        }

        public override int GetHashCode()
        {
            // Covers the same three fields Equals compares, starting from 17 and folding each in
            // as hash * 23 + h.
            int hash = 17;
            hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(leaderID);
            hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(replayID);
            hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(result);
            return hash;
        }

    }
    #endregion
}
