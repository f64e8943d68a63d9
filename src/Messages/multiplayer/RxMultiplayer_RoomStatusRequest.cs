/*
 * Defines an empty request that asks for the open multiplayer rooms. Nothing is serialized, the
 * size is always zero, and all instances are equal with the hash 17.
 */
namespace Messages.multiplayer
{
    #region RxMultiplayer_RoomStatusRequest

    /// <summary>
    /// Carries no payload. It asks which multiplayer rooms are open.
    /// </summary>
    public class RxMultiplayer_RoomStatusRequest : Engine.Network.RxNetMessageBase, System.IEquatable<RxMultiplayer_RoomStatusRequest>
    {

        /// <summary>
        /// The whole content of the request on the wire, since the body that follows is zero bytes.
        /// </summary>
        public const ushort messageId = 46677;

        public const int binarySize = 0;

        public const bool fixedSize = true;

        public RxMultiplayer_RoomStatusRequest() { }

        public override bool IsFixedSize { get { return true; } }
        public override int GetBinarySize(System.DateTime __referenceDate) { return binarySize; }

        public override ushort Id { get { return messageId; } }

        public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate)
        {
        }

        /// <summary>
        /// Leaves the reader where it was, because ToBinary wrote nothing.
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
            if (obj is RxMultiplayer_RoomStatusRequest)
                return Equals((RxMultiplayer_RoomStatusRequest)obj);
            return false;
        }

        public bool Equals(RxMultiplayer_RoomStatusRequest other)
        {
            return true;
        }

        public override int GetHashCode()
        {
            // Fixed at 17 because there are no fields to mix in.
            int hash = 17;
            return hash;
        }

    }
    #endregion
}
