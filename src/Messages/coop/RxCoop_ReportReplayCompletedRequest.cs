/*
 * Asks the server to store a cooperative battle result together with the replay id that identifies
 * it. The wire order here is replayID, then the result byte, then leaderID, and FromBinary reads
 * in exactly that order. The size is the string's size plus a fixed constant, and equality and
 * hashing cover all three fields.
 */
namespace Messages.coop
{
    // f4978889e1153cc9a6c299c36bec03f7
    #region RxCoop_ReportReplayCompletedRequest

    /// <summary>
    /// 코옵 전투 정보를 저장합니다. 리플레이 ID와 코옵 전투 결과가 저장됩니다.
    /// 리플레이 ID를 Unity에서 생성해서 보내야합니다. 중복되지 않도록 GUID를 잘 생성해보낼수 있는지 체크해서 보냅시다. UUID 펑션이 있습니다.
    /// </summary>
    public class RxCoop_ReportReplayCompletedRequest : Engine.Network.RxNetMessageBase, System.IEquatable<RxCoop_ReportReplayCompletedRequest>
    {
        public RxGukey leaderID;

        public string replayID;

        public Messages.mission.RxMission_MissionResult result;

        public const ushort messageId = 36616;

        public const bool fixedSize = false;

        public RxCoop_ReportReplayCompletedRequest() { }

        public override bool IsFixedSize { get { return false; } }
        public override int GetBinarySize(System.DateTime __referenceDate)
        {
            return Engine.Network.RxNetMessageBase.GetSize_String(replayID) + 17;
        }

        /// <summary>
        /// 서버에 전송 시 식별할 고유 id.
        /// </summary>
        public override ushort Id { get { return messageId; } }

        public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate)
        {
            // Writing replayID first means the reader must parse the variable-length string before
            // it can locate the result byte and leaderID.
            Engine.Network.RxNetMessageBase.Write_String(__data, replayID);
            // The cast to byte keeps only the low eight bits of the enum's value.
            Engine.Network.RxNetMessageBase.Write_uint8(__data, (byte)result);
            Engine.Network.RxNetMessageBase.Write_RxGukey(__data, leaderID);
        }

        public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate)
        {
            // Each read consumes exactly what the matching write produced; reading in declaration
            // order instead would take string bytes as the leader id.
            replayID = Engine.Network.RxNetMessageBase.Read_String(__data);
            result = (Messages.mission.RxMission_MissionResult)Engine.Network.RxNetMessageBase.Read_uint8(__data);
            leaderID = Engine.Network.RxNetMessageBase.Read_RxGukey(__data);
        }

        public override string ToString()
        {
            return "{ leaderID = " + Engine.Network.RxNetMessageBase.NullableToString(leaderID) + "; replayID = " + Engine.Network.RxNetMessageBase.NullableToString((object)replayID) + "; result = " + Engine.Network.RxNetMessageBase.NullableToString(result) + "; }";
        }

        public override bool Equals(object obj)
        {
            if (obj is RxCoop_ReportReplayCompletedRequest)
                return Equals((RxCoop_ReportReplayCompletedRequest)obj);
            return false;
        }

        public bool Equals(RxCoop_ReportReplayCompletedRequest other)
        {
            // Compares leaderID first, then replayID by string value, then result; the order only
            // affects which mismatch ends the check.
            if (!object.Equals(leaderID, other.leaderID)) return false;
            if (!object.Equals(replayID, other.replayID)) return false;
            if (!object.Equals(result, other.result)) return false;
            return true;
        }

        public override int GetHashCode()
        {
            int hash = 17;
            hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(leaderID);
            hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(replayID);
            hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(result);
            return hash;
        }

    }
    #endregion
}
