/*
 * Wraps a single RxMultiplayer_State as a variable-size message with its own id. Sizing, writing
 * and reading are handed straight to that nested state, so the payload is exactly the state's
 * bytes. Equality and hashing also rest on that one field.
 */
namespace Messages.multiplayer
{
    #region RxMultiplayer_StateMessage

    /// <summary>
    /// Pushes the current state of the player's multiplayer session.
    /// </summary>
    public class RxMultiplayer_StateMessage : Engine.Network.RxNetMessageBase, System.IEquatable<RxMultiplayer_StateMessage>
    {

        /// <summary>
        /// Created with the message because FromBinary fills this instance in place rather than
        /// replacing it; if it were null, sizing, writing and reading would each throw.
        /// </summary>
        public RxMultiplayer_State state = new RxMultiplayer_State();

        public const ushort messageId = 31182;

        public const bool fixedSize = false;

        public RxMultiplayer_StateMessage() { }

        public override bool IsFixedSize { get { return false; } }
        public override int GetBinarySize(System.DateTime __referenceDate)
        {
            return state.GetBinarySize(__referenceDate);
        }

        public override ushort Id { get { return messageId; } }

        public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate)
        {
            state.ToBinary(__data, __referenceDate);
        }

        public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate)
        {
            state.FromBinary(__data, __referenceDate);
        }

        public override string ToString()
        {
            return "{ state = " + Engine.Network.RxNetMessageBase.NullableToString(state) + "; }";
        }

        public override bool Equals(object obj)
        {
            if (obj is RxMultiplayer_StateMessage)
                return Equals((RxMultiplayer_StateMessage)obj);
            return false;
        }

        public bool Equals(RxMultiplayer_StateMessage other)
        {
            if (!object.Equals(state, other.state)) return false;
            return true;
        }

        public override int GetHashCode()
        {
            int hash = 17;
            // With seed 17 and factor 23 the result is 391 plus the value NullableGetHashCode
            // returns for state; for example a state hash of 5 gives 396.
            hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(state);
            return hash;
        }

    }
    #endregion
}
