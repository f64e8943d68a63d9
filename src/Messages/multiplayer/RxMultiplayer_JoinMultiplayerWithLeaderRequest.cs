/*
 * Defines a fixed-size request that names one session leader by RxGukey. The body is just that
 * key, 16 bytes, so GetBinarySize returns the constant without looking at the field. Equality and
 * hashing both rest on the key alone, so two requests for the same leader compare equal.
 */
namespace Messages.multiplayer
{
    #region RxMultiplayer_JoinMultiplayerWithLeaderRequest

    /// <summary>
    /// Joins the multiplayer session led by leaderGukey.
    /// </summary>
    public class RxMultiplayer_JoinMultiplayerWithLeaderRequest : Engine.Network.RxNetMessageBase, System.IEquatable<RxMultiplayer_JoinMultiplayerWithLeaderRequest>
    {

        public RxGukey leaderGukey;

        public const ushort messageId = 21615;

        /// <summary>
        /// The width of one serialized RxGukey; the 20 bytes of RxMultiplayer_ReportID are this
        /// plus a 4-byte int.
        /// </summary>
        public const int binarySize = 16;

        public const bool fixedSize = true;

        public RxMultiplayer_JoinMultiplayerWithLeaderRequest() { }

        /// <summary>
        /// Hard-codes true instead of reading fixedSize, so the constant and this property have to
        /// be kept in agreement by hand.
        /// </summary>
        public override bool IsFixedSize { get { return true; } }
        public override int GetBinarySize(System.DateTime __referenceDate) { return binarySize; }

        public override ushort Id { get { return messageId; } }

        public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate)
        {
            Engine.Network.RxNetMessageBase.Write_RxGukey(__data, leaderGukey);
        }

        public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate)
        {
            leaderGukey = Engine.Network.RxNetMessageBase.Read_RxGukey(__data);
        }

        public override string ToString()
        {
            return "{ leaderGukey = " + Engine.Network.RxNetMessageBase.NullableToString(leaderGukey) + "; }";
        }

        public override bool Equals(object obj)
        {
            if (obj is RxMultiplayer_JoinMultiplayerWithLeaderRequest)
                return Equals((RxMultiplayer_JoinMultiplayerWithLeaderRequest)obj);
            return false;
        }

        public bool Equals(RxMultiplayer_JoinMultiplayerWithLeaderRequest other)
        {
            if (!object.Equals(leaderGukey, other.leaderGukey)) return false;
            return true;
        }

        public override int GetHashCode()
        {
            // Starts from 17 like the other messages and folds in the key with a factor of 23.
            int hash = 17;
            hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(leaderGukey);
            return hash;
        }

    }
    #endregion
}
