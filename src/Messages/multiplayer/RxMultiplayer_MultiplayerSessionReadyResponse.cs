/*
 * Defines the server's reply announcing a ready session: the base response followed by a nested
 * RxMultiplayer_State. Each serializer delegates first to the base and then to the state, and
 * GetBinarySize adds their two sizes, so all three must keep the same order. The state's size
 * varies with its strings and lists, so the message is variable-size.
 */
namespace Messages.multiplayer
{
    #region RxMultiplayer_MultiplayerSessionReadyResponse

    /// <summary>
    /// Reply to starting or joining a multiplayer session, with the session's state.
    /// </summary>
    public class RxMultiplayer_MultiplayerSessionReadyResponse : Messages.message.RxServerResponse, System.IEquatable<RxMultiplayer_MultiplayerSessionReadyResponse>
    {

        /// <summary>
        /// Created up front because FromBinary fills this instance in place through
        /// state.FromBinary instead of assigning a new one; if it were set to null, size, write and
        /// read calls would throw.
        /// </summary>
        public RxMultiplayer_State state = new RxMultiplayer_State();

        public const ushort messageId = 19080;

        public const bool fixedSize = false;

        public RxMultiplayer_MultiplayerSessionReadyResponse() { }

        public override bool IsFixedSize { get { return false; } }
        /// <summary>
        /// Passes the reference date down because the state's size includes its date field, which
        /// is sized using that date.
        /// </summary>
        public override int GetBinarySize(System.DateTime __referenceDate)
        {
            return base.GetBinarySize(__referenceDate) + state.GetBinarySize(__referenceDate);
        }

        public override ushort Id { get { return messageId; } }

        public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate)
        {
            base.ToBinary(__data, __referenceDate);
            state.ToBinary(__data, __referenceDate);
        }

        public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate)
        {
            base.FromBinary(__data, __referenceDate);
            state.FromBinary(__data, __referenceDate);
        }

        public override string ToString()
        {
            return "{ " + base.ToString() + "state = " + Engine.Network.RxNetMessageBase.NullableToString(state) + "; }";
        }

        public override bool Equals(object obj)
        {
            if (obj is RxMultiplayer_MultiplayerSessionReadyResponse)
                return Equals((RxMultiplayer_MultiplayerSessionReadyResponse)obj);
            return false;
        }

        public bool Equals(RxMultiplayer_MultiplayerSessionReadyResponse other)
        {
            if (!base.Equals(other)) return false;
            if (!object.Equals(state, other.state)) return false;
            return true;
        }

        public override int GetHashCode()
        {
            int hash = base.GetHashCode();
            hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(state);
            return hash;
        }

    }
    #endregion
}
