/*
 * Empty request message with a fixed size of zero: it writes and reads no bytes, prints as "{ }",
 * equals every other instance of its type, and every instance hashes to 17.
 */
namespace Messages.copyserverdata
{
    #region RxCopyCSVRequest

    public class RxCopyCSVRequest : Engine.Network.RxNetMessageBase, System.IEquatable<RxCopyCSVRequest>
    {

        public const ushort messageId = 30347;

        /// <summary>
        /// Zero, matching the empty ToBinary and FromBinary bodies.
        /// </summary>
        public const int binarySize = 0;

        public const bool fixedSize = true;

        public RxCopyCSVRequest() { }

        public override bool IsFixedSize { get { return true; } }
        public override int GetBinarySize(System.DateTime __referenceDate) { return binarySize; }

        /// <summary>
        /// 서버에 전송 시 식별할 고유 id.
        /// </summary>
        public override ushort Id { get { return messageId; } }

        public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate)
        {
        }

        public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate)
        {
        }

        public override string ToString()
        {
            return "{ }";
        }

        public override bool Equals(object obj)
        {
            if (obj is RxCopyCSVRequest)
                return Equals((RxCopyCSVRequest)obj);
            return false;
        }

        /// <summary>
        /// Returns true without looking at other, since there are no fields to compare.
        /// </summary>
        public bool Equals(RxCopyCSVRequest other)
        {
            return true;
        }

        public override int GetHashCode()
        {
            // Returns the seed alone, which keeps the hash consistent with Equals treating all
            // instances as equal.
            int hash = 17;
            return hash;
        }

    }
    #endregion
}
