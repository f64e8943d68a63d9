/*
 * Server reply to a mission start attempt, made of the base response data followed by the
 * resulting cooperative task. Serialization, equality and hashing all handle the base part first
 * and coopTask second, and the reader must consume bytes in that same order.
 */
namespace Messages.coop
{
    // 86e2236cbc5c792ad58a38bb9f19c199
    #region RxCoop_BeginCoopResponse

    /// <summary>
    /// 미션 시작 시도에 대한 결과 응답
    /// </summary>
    public class RxCoop_BeginCoopResponse : Messages.message.RxServerResponse, System.IEquatable<RxCoop_BeginCoopResponse>
    {

        /// <summary>
        /// Created up front because FromBinary fills this instance in place rather than assigning a
        /// new one; if it were set to null, reading would throw.
        /// </summary>
        public RxCoop_CoopTask coopTask = new RxCoop_CoopTask();

        public const ushort messageId = 4101;

        public const bool fixedSize = false;

        public RxCoop_BeginCoopResponse() { }

        public override bool IsFixedSize { get { return false; } }
        public override int GetBinarySize(System.DateTime __referenceDate)
        {
            // No constant is added; the total is whatever the base and the task report for the
            // given reference date.
            return base.GetBinarySize(__referenceDate) + coopTask.GetBinarySize(__referenceDate);
        }

        /// <summary>
        /// 서버에 전송 시 식별할 고유 id.
        /// </summary>
        public override ushort Id { get { return messageId; } }

        public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate)
        {
            base.ToBinary(__data, __referenceDate);
            coopTask.ToBinary(__data, __referenceDate);
        }

        public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate)
        {
            base.FromBinary(__data, __referenceDate);
            coopTask.FromBinary(__data, __referenceDate);
        }

        public override string ToString()
        {
            return "{ " + base.ToString() + "coopTask = " + Engine.Network.RxNetMessageBase.NullableToString(coopTask) + "; }";
        }

        public override bool Equals(object obj)
        {
            if (obj is RxCoop_BeginCoopResponse)
                return Equals((RxCoop_BeginCoopResponse)obj);
            return false;
        }

        public bool Equals(RxCoop_BeginCoopResponse other)
        {
            if (!base.Equals(other)) return false;
            // object.Equals dispatches to the task's own Equals override, so this is a
            // field-by-field comparison, not a reference check.
            if (!object.Equals(coopTask, other.coopTask)) return false;
            return true;
        }

        public override int GetHashCode()
        {
            int hash = base.GetHashCode();
            hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(coopTask);
            return hash;
        }

    }
    #endregion
}
