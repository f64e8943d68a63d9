/*
 * Defines a variable-size message with the player's team: a list of hero keys, a list of integers
 * kept parallel to it, and the RxMultiplayer_ReportID that names this report. On the wire the key
 * array comes first, then the int array, then the 20-byte report id, and GetBinarySize sums the
 * same three parts. Reading replaces both lists but fills the existing reportID in place, so
 * reportID must never be null.
 */
namespace Messages.multiplayer
{
    #region RxMultiplayer_ReportTeamGukeysMessage

    /// <summary>
    /// Reports the player's team to the session. heroGukeys and indices are parallel lists.
    /// </summary>
    public class RxMultiplayer_ReportTeamGukeysMessage : Engine.Network.RxNetMessageBase, System.IEquatable<RxMultiplayer_ReportTeamGukeysMessage>
    {

        /// <summary>
        /// Entry i pairs with indices[i], so callers must keep the two counts equal, because
        /// nothing in this class checks that they match.
        /// </summary>
        public System.Collections.Generic.List<RxGukey> heroGukeys = new System.Collections.Generic.List<RxGukey>();

        public System.Collections.Generic.List<int> indices = new System.Collections.Generic.List<int>();

        /// <summary>
        /// Initialized because ToBinary, FromBinary and GetBinarySize call its methods directly.
        /// </summary>
        public RxMultiplayer_ReportID reportID = new RxMultiplayer_ReportID();

        public const ushort messageId = 36635;

        public const bool fixedSize = false;

        public RxMultiplayer_ReportTeamGukeysMessage() { }

        public override bool IsFixedSize { get { return false; } }
        public override int GetBinarySize(System.DateTime __referenceDate)
        {
            // For example, two keys and two indices give the two array sizes plus 20 for reportID;
            // only the array terms depend on the list counts.
            return Engine.Network.RxNetMessageBase.GetSize_RxGukey_array(heroGukeys) + Engine.Network.RxNetMessageBase.GetSize_int32_array(indices) + reportID.GetBinarySize(__referenceDate);
        }

        public override ushort Id { get { return messageId; } }

        public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate)
        {
            Engine.Network.RxNetMessageBase.Write_RxGukey_array(__data, heroGukeys);
            Engine.Network.RxNetMessageBase.Write_int32_array(__data, indices);
            reportID.ToBinary(__data, __referenceDate);
        }

        public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate)
        {
            heroGukeys = Engine.Network.RxNetMessageBase.Read_RxGukey_array(__data);
            indices = Engine.Network.RxNetMessageBase.Read_int32_array(__data);
            reportID.FromBinary(__data, __referenceDate);
        }

        public override string ToString()
        {
            return "{ heroGukeys = " + Engine.Network.RxNetMessageBase.NullableToString<RxGukey>(heroGukeys) + "; indices = " + Engine.Network.RxNetMessageBase.NullableToString<int>(indices) + "; reportID = " + Engine.Network.RxNetMessageBase.NullableToString(reportID) + "; }";
        }

        public override bool Equals(object obj)
        {
            if (obj is RxMultiplayer_ReportTeamGukeysMessage)
                return Equals((RxMultiplayer_ReportTeamGukeysMessage)obj);
            return false;
        }

        public bool Equals(RxMultiplayer_ReportTeamGukeysMessage other)
        {
            // The lists go through RxNetMessageBase.Equals, while reportID uses object.Equals,
            // which hands off to the field comparison in RxMultiplayer_ReportID.
            if (!Engine.Network.RxNetMessageBase.Equals(heroGukeys, other.heroGukeys)) return false;
            if (!Engine.Network.RxNetMessageBase.Equals(indices, other.indices)) return false;
            if (!object.Equals(reportID, other.reportID)) return false;
            return true;
        }

        public override int GetHashCode()
        {
            int hash = 17;
            hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(heroGukeys);
            hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(indices);
            hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(reportID);
            return hash;
        }

    }
    #endregion
}
