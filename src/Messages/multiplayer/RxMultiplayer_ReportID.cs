/*
 * Defines a fixed-size identifier for a report: a 16-byte RxGukey followed by a 32-bit integer, so
 * 16 + 4 = 20 bytes. Other messages embed it and it declares no Id. Equality requires both the
 * reporter and the id to match, and the hash combines them in that same order.
 */
namespace Messages.multiplayer
{
    #region RxMultiplayer_ReportID

    /// <summary>
    /// Names one team report: the player who sent it and that player's running report number. It has
    /// no message id.
    /// </summary>
    public class RxMultiplayer_ReportID : Engine.Network.RxNetMessageBase, System.IEquatable<RxMultiplayer_ReportID>
    {

        public RxGukey reporter;

        /// <summary>
        /// Kept apart from reporter so that the pair, and not either part alone, names one report.
        /// </summary>
        public int id;

        public const int binarySize = 20;

        public const bool fixedSize = true;

        public RxMultiplayer_ReportID() { }

        public override bool IsFixedSize { get { return true; } }
        public override int GetBinarySize(System.DateTime __referenceDate) { return binarySize; }

        public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate)
        {
            Engine.Network.RxNetMessageBase.Write_RxGukey(__data, reporter);
            Engine.Network.RxNetMessageBase.Write_int32(__data, id);
        }

        /// <summary>
        /// Reads the key before the integer, mirroring ToBinary; reversing the order on either side
        /// would misalign the 20 bytes.
        /// </summary>
        public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate)
        {
            reporter = Engine.Network.RxNetMessageBase.Read_RxGukey(__data);
            id = Engine.Network.RxNetMessageBase.Read_int32(__data);
        }

        public override string ToString()
        {
            return "{ reporter = " + Engine.Network.RxNetMessageBase.NullableToString(reporter) + "; id = " + Engine.Network.RxNetMessageBase.NullableToString(id) + "; }";
        }

        public override bool Equals(object obj)
        {
            if (obj is RxMultiplayer_ReportID)
                return Equals((RxMultiplayer_ReportID)obj);
            return false;
        }

        public bool Equals(RxMultiplayer_ReportID other)
        {
            if (!object.Equals(reporter, other.reporter)) return false;
            if (!object.Equals(id, other.id)) return false;
            return true;
        }

        public override int GetHashCode()
        {
            // Works out to (17 × 23 + hash(reporter)) × 23 + hash(id).
            int hash = 17;
            hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(reporter);
            hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(id);
            return hash;
        }

    }
    #endregion
}
