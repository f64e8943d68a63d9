/*
 * Server reply to ending a cooperative mission that adds no fields of its own: size,
 * serialization, text form, equality and hashing all defer to the base response.
 */
namespace Messages.coop
{
    // 9cb52f3ec40fbc9c74db06b493d07dda
    #region RxCoop_EndCoopResponse

    public class RxCoop_EndCoopResponse : Messages.message.RxServerResponse, System.IEquatable<RxCoop_EndCoopResponse>
    {
        public const ushort messageId = 30908;

        public const bool fixedSize = false;

        public RxCoop_EndCoopResponse() { }

        public override bool IsFixedSize { get { return false; } }
        /// <summary>
        /// Equal to the base size, since nothing is written after the base data.
        /// </summary>
        public override int GetBinarySize(System.DateTime __referenceDate)
        {
            return base.GetBinarySize(__referenceDate);
        }

        /// <summary>
        /// 서버에 전송 시 식별할 고유 id.
        /// </summary>
        public override ushort Id { get { return messageId; } }

        public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate)
        {
            base.ToBinary(__data, __referenceDate);
        }

        public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate)
        {
            base.FromBinary(__data, __referenceDate);
        }

        public override string ToString()
        {
            // Produces "{ " followed by the base text and then "}", with no separator added
            // between them.
            return "{ " + base.ToString() + "}";
        }

        public override bool Equals(object obj)
        {
            if (obj is RxCoop_EndCoopResponse)
                return Equals((RxCoop_EndCoopResponse)obj);
            return false;
        }

        /// <summary>
        /// Any two instances whose base parts are equal are equal, and their hashes match because
        /// GetHashCode also returns the base hash unchanged.
        /// </summary>
        public bool Equals(RxCoop_EndCoopResponse other)
        {
            if (!base.Equals(other)) return false;
            return true;
        }

        public override int GetHashCode()
        {
            int hash = base.GetHashCode();
            return hash;
        }

    }
    #endregion
}
