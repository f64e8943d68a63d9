/*
 * Defines a fixed-size message that carries one player's RxGukey, 16 bytes on the wire. ToBinary
 * and FromBinary move only that key, and Equals and GetHashCode consider only that key, so two
 * messages for the same key are interchangeable.
 */
namespace Messages.multiplayer
{
    #region RxMultiplayer_ReadyMessage

    /// <summary>
    /// Marks the player as ready in the session.
    /// </summary>
    public class RxMultiplayer_ReadyMessage : Engine.Network.RxNetMessageBase, System.IEquatable<RxMultiplayer_ReadyMessage>
    {

        /// <summary>
        /// The only field; its 16 bytes make up the whole body.
        /// </summary>
        public RxGukey gukey;

        public const ushort messageId = 43587;

        /// <summary>
        /// Equals the width of one RxGukey, the same 16 that the join request uses.
        /// </summary>
        public const int binarySize = 16;

        public const bool fixedSize = true;

        public RxMultiplayer_ReadyMessage() { }

        public override bool IsFixedSize { get { return true; } }
        public override int GetBinarySize(System.DateTime __referenceDate) { return binarySize; }

        public override ushort Id { get { return messageId; } }

        public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate)
        {
            Engine.Network.RxNetMessageBase.Write_RxGukey(__data, gukey);
        }

        public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate)
        {
            gukey = Engine.Network.RxNetMessageBase.Read_RxGukey(__data);
        }

        public override string ToString()
        {
            return "{ gukey = " + Engine.Network.RxNetMessageBase.NullableToString(gukey) + "; }";
        }

        public override bool Equals(object obj)
        {
            if (obj is RxMultiplayer_ReadyMessage)
                return Equals((RxMultiplayer_ReadyMessage)obj);
            return false;
        }

        public bool Equals(RxMultiplayer_ReadyMessage other)
        {
            if (!object.Equals(gukey, other.gukey)) return false;
            return true;
        }

        public override int GetHashCode()
        {
            // Uses the same 17/23 scheme as the other messages, with the key as the single term.
            int hash = 17;
            hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(gukey);
            return hash;
        }

    }
    #endregion
}
