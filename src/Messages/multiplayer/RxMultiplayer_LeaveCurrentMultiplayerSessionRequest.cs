/*
 * Defines a request with no payload that is sent to leave the current multiplayer session. It
 * serializes to zero bytes, so the receiver learns everything from the message id. All instances
 * are equal and share the hash 17.
 */
namespace Messages.multiplayer
{
    #region RxMultiplayer_LeaveCurrentMultiplayerSessionRequest

    /// <summary>
    /// Carries no payload. It takes the player out of their current multiplayer session.
    /// </summary>
    public class RxMultiplayer_LeaveCurrentMultiplayerSessionRequest : Engine.Network.RxNetMessageBase, System.IEquatable<RxMultiplayer_LeaveCurrentMultiplayerSessionRequest>
    {

        /// <summary>
        /// The only information this request carries, because the receiver has no body to read.
        /// </summary>
        public const ushort messageId = 50444;

        public const int binarySize = 0;

        public const bool fixedSize = true;

        public RxMultiplayer_LeaveCurrentMultiplayerSessionRequest() { }

        public override bool IsFixedSize { get { return true; } }
        public override int GetBinarySize(System.DateTime __referenceDate) { return binarySize; }

        public override ushort Id { get { return messageId; } }

        public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate)
        {
        }

        /// <summary>
        /// Reads nothing, which leaves the reader's position unchanged.
        /// </summary>
        public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate)
        {
        }

        public override string ToString()
        {
            return "{ }";
        }

        public override bool Equals(object obj)
        {
            if (obj is RxMultiplayer_LeaveCurrentMultiplayerSessionRequest)
                return Equals((RxMultiplayer_LeaveCurrentMultiplayerSessionRequest)obj);
            return false;
        }

        public bool Equals(RxMultiplayer_LeaveCurrentMultiplayerSessionRequest other)
        {
            // With no fields, equality comes down to having the same type, which Equals(object)
            // has already checked.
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
