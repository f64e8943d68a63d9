/*
 * Server reply to a replay report that returns the updated cooperative task and the leader it
 * belongs to. After the base response it writes coopTask and then leaderID, and FromBinary follows
 * the same order. Equality and hashing cover the base plus both fields.
 */
namespace Messages.coop
{
    // b911cae03e5786b45cf44882051595cc
    #region RxCoop_ReportReplayCompletedResponse

    public class RxCoop_ReportReplayCompletedResponse : Messages.message.RxServerResponse, System.IEquatable<RxCoop_ReportReplayCompletedResponse>
    {
        public RxGukey leaderID;

        public const ushort messageId = 16468;

        public const bool fixedSize = false;

        /// <summary>
        /// Filled in place by FromBinary, so this instance must exist before reading.
        /// </summary>
        public RxCoop_CoopTask coopTask = new RxCoop_CoopTask();

        public RxCoop_ReportReplayCompletedResponse() { }

        public override bool IsFixedSize { get { return false; } }
        public override int GetBinarySize(System.DateTime __referenceDate)
        {
            // The base and the task report their own sizes; the constant 16 accounts for the
            // fixed-width part written after the task.
            return base.GetBinarySize(__referenceDate) + coopTask.GetBinarySize(__referenceDate) + 16;
        }

        /// <summary>
        /// 서버에 전송 시 식별할 고유 id.
        /// </summary>
        public override ushort Id { get { return messageId; } }

        public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate)
        {
            base.ToBinary(__data, __referenceDate);
            coopTask.ToBinary(__data, __referenceDate);
            Engine.Network.RxNetMessageBase.Write_RxGukey(__data, leaderID);
        }

        public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate)
        {
            base.FromBinary(__data, __referenceDate);
            coopTask.FromBinary(__data, __referenceDate);
            // leaderID comes after the task on the wire, so it can only be read once
            // coopTask.FromBinary has consumed all of the task's bytes.
            leaderID = Engine.Network.RxNetMessageBase.Read_RxGukey(__data);
        }

        public override string ToString()
        {
            return "{ " + base.ToString() + "leaderID = " + Engine.Network.RxNetMessageBase.NullableToString(leaderID) + "; coopTask = " + Engine.Network.RxNetMessageBase.NullableToString(coopTask) + "; }";
        }

        public override bool Equals(object obj)
        {
            if (obj is RxCoop_ReportReplayCompletedResponse)
                return Equals((RxCoop_ReportReplayCompletedResponse)obj);
            return false;
        }

        public bool Equals(RxCoop_ReportReplayCompletedResponse other)
        {
            if (!base.Equals(other)) return false;
            if (!object.Equals(leaderID, other.leaderID)) return false;
            if (!object.Equals(coopTask, other.coopTask)) return false;
            return true;
        }

        public override int GetHashCode()
        {
            // Extends the base hash: with base hash b, leader hash l and task hash t, the result
            // is (b * 23 + l) * 23 + t.
            int hash = base.GetHashCode();
            hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(leaderID);
            hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(coopTask);
            return hash;
        }

    }
    #endregion
}
