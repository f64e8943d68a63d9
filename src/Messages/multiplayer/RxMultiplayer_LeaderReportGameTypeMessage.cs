/*
 * Defines a message with an empty body that is recognized only by its id. Nothing is written or
 * read and the binary size is zero. Because Equals returns true for any argument of the same type,
 * every instance hashes to the same 17.
 */
namespace Messages.multiplayer
{
    #region RxMultiplayer_LeaderReportGameTypeMessage

    /// <summary>
    /// Carries no payload. Only its message id tells it apart.
    /// </summary>
    public class RxMultiplayer_LeaderReportGameTypeMessage : Engine.Network.RxNetMessageBase, System.IEquatable<RxMultiplayer_LeaderReportGameTypeMessage>
    {

        public const ushort messageId = 33375;

        /// <summary>
        /// Zero because ToBinary writes nothing; if a field is added, this constant, IsFixedSize
        /// and both serializers must change together.
        /// </summary>
        public const int binarySize = 0;

        public const bool fixedSize = true;

        public RxMultiplayer_LeaderReportGameTypeMessage() { }

        public override bool IsFixedSize { get { return true; } }
        public override int GetBinarySize(System.DateTime __referenceDate) { return binarySize; }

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
            if (obj is RxMultiplayer_LeaderReportGameTypeMessage)
                return Equals((RxMultiplayer_LeaderReportGameTypeMessage)obj);
            return false;
        }

        public bool Equals(RxMultiplayer_LeaderReportGameTypeMessage other)
        {
            // There are no fields to compare, so any two instances are equal.
            return true;
        }

        public override int GetHashCode()
        {
            int hash = 17;
            return hash;
        }

    }
    #endregion
}
