/*
 * Defines the reply to a leave request, which adds nothing to the server response it extends.
 * Size, writing, reading, equality and hashing all defer to the base, so the wire format is
 * exactly the base response's. It reports itself as variable-size and takes its length from the
 * base.
 */
namespace Messages.multiplayer
{
    #region RxMultiplayer_LeaveCurrentMultiplayerSessionResponse

    /// <summary>
    /// Reply to leaving the session. It adds no fields to the base response.
    /// </summary>
    public class RxMultiplayer_LeaveCurrentMultiplayerSessionResponse : Messages.message.RxServerResponse, System.IEquatable<RxMultiplayer_LeaveCurrentMultiplayerSessionResponse>
    {

        /// <summary>
        /// Tells this reply apart from other RxServerResponse subclasses whose bodies could be
        /// identical on the wire.
        /// </summary>
        public const ushort messageId = 14854;

        public const bool fixedSize = false;

        public RxMultiplayer_LeaveCurrentMultiplayerSessionResponse() { }

        public override bool IsFixedSize { get { return false; } }
        public override int GetBinarySize(System.DateTime __referenceDate)
        {
            return base.GetBinarySize(__referenceDate);
        }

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
            return "{ " + base.ToString() + "}";
        }

        public override bool Equals(object obj)
        {
            if (obj is RxMultiplayer_LeaveCurrentMultiplayerSessionResponse)
                return Equals((RxMultiplayer_LeaveCurrentMultiplayerSessionResponse)obj);
            return false;
        }

        public bool Equals(RxMultiplayer_LeaveCurrentMultiplayerSessionResponse other)
        {
            // All equality comes from the base fields: two replies are equal exactly when their
            // base responses are.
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
