#region Header
// ###########################
// ###### Generated Code #####
// ###########################
// # Includes serialization for class: Messages.leaderboard.RxLeaderboardDataRow
// # Compression enabled: False
// ###########################
#endregion
using System;
using System.IO;

namespace Messages.leaderboard {
    /// <summary>
    /// Carries one leaderboard definition row of twelve fields, eleven strings and one flag, and
    /// converts it to and from a binary stream through the RxNetMessageBase helpers. GetBinarySize,
    /// ToBinary and FromBinary walk the fields in the same fixed order, so a writer and a reader
    /// built from this class agree on the layout. The flag sits second, right after leaderboardID.
    /// Equality and hashing cover every field, so two rows are equal only when all twelve values
    /// match. The reference date passed to each method is not read by any field here.
    /// </summary>
    public class RxLeaderboardDataRow : Engine.Network.RxNetMessageBase, IEquatable<RxLeaderboardDataRow> {

        public string leaderboardID;
        /// <summary>
        /// Serialized as a single byte directly after leaderboardID. Moving it would shift every
        /// string that follows for a reader that still expects it second.
        /// </summary>
        public bool appendGuildToLeaderboardID;
        public string keyType;
        public string leaderboardType;
        public string period;
        public string rewardType;
        /// <summary>
        /// Held and sent as text like the other values; nothing in this class parses it into a
        /// number.
        /// </summary>
        public string thresholdValue;
        public string thresholdStyle;
        public string rewardTableID;
        public string displayName;
        /// <summary>
        /// Stored as text; no conversion to a time span happens in this class.
        /// </summary>
        public string expireTimespan;
        public string currencyWatches;

        /// <summary>
        /// False because each string field adds a size that depends on its content, so the length
        /// has to be computed per instance by GetBinarySize.
        /// </summary>
        public const bool fixedSize = false;
        public override bool IsFixedSize { get { return fixedSize; } }

        /// <summary>
        /// Sums the helper-reported size of each of the eleven strings plus one byte for the flag.
        /// With every string reported at s bytes the total is 11*s + 1. It must list the same
        /// fields as ToBinary, or the size will not match the bytes ToBinary writes.
        /// </summary>
        public override int GetBinarySize (System.DateTime __referenceDate) {
            int size = 0;
            size += Engine.Network.RxNetMessageBase.GetSize_String (this.leaderboardID);
            // The boolean appendGuildToLeaderboardID, counted as one byte.
            size += 1;
            size += Engine.Network.RxNetMessageBase.GetSize_String (this.keyType);
            size += Engine.Network.RxNetMessageBase.GetSize_String (this.leaderboardType);
            size += Engine.Network.RxNetMessageBase.GetSize_String (this.period);
            size += Engine.Network.RxNetMessageBase.GetSize_String (this.rewardType);
            size += Engine.Network.RxNetMessageBase.GetSize_String (this.thresholdValue);
            size += Engine.Network.RxNetMessageBase.GetSize_String (this.thresholdStyle);
            size += Engine.Network.RxNetMessageBase.GetSize_String (this.rewardTableID);
            size += Engine.Network.RxNetMessageBase.GetSize_String (this.displayName);
            size += Engine.Network.RxNetMessageBase.GetSize_String (this.expireTimespan);
            size += Engine.Network.RxNetMessageBase.GetSize_String (this.currencyWatches);
            return size;
        }

        /// <summary>
        /// Writes the fields in the exact order FromBinary reads them. Any field added or moved
        /// here needs the same change in FromBinary and GetBinarySize.
        /// </summary>
        public override void ToBinary (BinaryWriter __data, System.DateTime __referenceDate) {
            Engine.Network.RxNetMessageBase.Write_String (__data, this.leaderboardID);
            Engine.Network.RxNetMessageBase.Write_boolean (__data, this.appendGuildToLeaderboardID);
            Engine.Network.RxNetMessageBase.Write_String (__data, this.keyType);
            Engine.Network.RxNetMessageBase.Write_String (__data, this.leaderboardType);
            Engine.Network.RxNetMessageBase.Write_String (__data, this.period);
            Engine.Network.RxNetMessageBase.Write_String (__data, this.rewardType);
            Engine.Network.RxNetMessageBase.Write_String (__data, this.thresholdValue);
            Engine.Network.RxNetMessageBase.Write_String (__data, this.thresholdStyle);
            Engine.Network.RxNetMessageBase.Write_String (__data, this.rewardTableID);
            Engine.Network.RxNetMessageBase.Write_String (__data, this.displayName);
            Engine.Network.RxNetMessageBase.Write_String (__data, this.expireTimespan);
            Engine.Network.RxNetMessageBase.Write_String (__data, this.currencyWatches);
        }

        /// <summary>
        /// Overwrites every field from the stream in write order. Each read starts where the
        /// previous one stopped, so a stream laid out differently puts the wrong bytes into every
        /// later field.
        /// </summary>
        public override void FromBinary (BinaryReader __data, System.DateTime __referenceDate) {
            this.leaderboardID = Engine.Network.RxNetMessageBase.Read_String (__data);
            this.appendGuildToLeaderboardID = Engine.Network.RxNetMessageBase.Read_boolean (__data);
            this.keyType = Engine.Network.RxNetMessageBase.Read_String (__data);
            this.leaderboardType = Engine.Network.RxNetMessageBase.Read_String (__data);
            this.period = Engine.Network.RxNetMessageBase.Read_String (__data);
            this.rewardType = Engine.Network.RxNetMessageBase.Read_String (__data);
            this.thresholdValue = Engine.Network.RxNetMessageBase.Read_String (__data);
            this.thresholdStyle = Engine.Network.RxNetMessageBase.Read_String (__data);
            this.rewardTableID = Engine.Network.RxNetMessageBase.Read_String (__data);
            this.displayName = Engine.Network.RxNetMessageBase.Read_String (__data);
            this.expireTimespan = Engine.Network.RxNetMessageBase.Read_String (__data);
            this.currencyWatches = Engine.Network.RxNetMessageBase.Read_String (__data);
        }
        /// <summary>
        /// Builds a one-line debug text with every field in declaration order, separated by
        /// semicolons, each value formatted by NullableToString.
        /// </summary>
        public override string ToString () {
            return "{ " +
                "leaderboardID = " + Engine.Network.RxNetMessageBase.NullableToString(this.leaderboardID) + "; " +
                "appendGuildToLeaderboardID = " + Engine.Network.RxNetMessageBase.NullableToString(this.appendGuildToLeaderboardID) + "; " +
                "keyType = " + Engine.Network.RxNetMessageBase.NullableToString(this.keyType) + "; " +
                "leaderboardType = " + Engine.Network.RxNetMessageBase.NullableToString(this.leaderboardType) + "; " +
                "period = " + Engine.Network.RxNetMessageBase.NullableToString(this.period) + "; " +
                "rewardType = " + Engine.Network.RxNetMessageBase.NullableToString(this.rewardType) + "; " +
                "thresholdValue = " + Engine.Network.RxNetMessageBase.NullableToString(this.thresholdValue) + "; " +
                "thresholdStyle = " + Engine.Network.RxNetMessageBase.NullableToString(this.thresholdStyle) + "; " +
                "rewardTableID = " + Engine.Network.RxNetMessageBase.NullableToString(this.rewardTableID) + "; " +
                "displayName = " + Engine.Network.RxNetMessageBase.NullableToString(this.displayName) + "; " +
                "expireTimespan = " + Engine.Network.RxNetMessageBase.NullableToString(this.expireTimespan) + "; " +
                "currencyWatches = " + Engine.Network.RxNetMessageBase.NullableToString(this.currencyWatches) + "; " +
                "}";
        }

        /// <summary>
        /// Returns false for any object that is not an RxLeaderboardDataRow, including null,
        /// because the is check fails on null. Otherwise it defers to the typed overload.
        /// </summary>
        public override bool Equals(object obj) {
            if (obj is RxLeaderboardDataRow) {
                return Equals((RxLeaderboardDataRow)obj);
            }
            return false;
        }

        /// <summary>
        /// Compares the fields one by one with Object.Equals, which counts two null strings as
        /// equal and compares strings by value, and stops at the first difference.
        /// </summary>
        public bool Equals (RxLeaderboardDataRow other) {
            if (!Object.Equals(this.leaderboardID, other.leaderboardID)) return false;
            if (!Object.Equals(this.appendGuildToLeaderboardID, other.appendGuildToLeaderboardID)) return false;
            if (!Object.Equals(this.keyType, other.keyType)) return false;
            if (!Object.Equals(this.leaderboardType, other.leaderboardType)) return false;
            if (!Object.Equals(this.period, other.period)) return false;
            if (!Object.Equals(this.rewardType, other.rewardType)) return false;
            if (!Object.Equals(this.thresholdValue, other.thresholdValue)) return false;
            if (!Object.Equals(this.thresholdStyle, other.thresholdStyle)) return false;
            if (!Object.Equals(this.rewardTableID, other.rewardTableID)) return false;
            if (!Object.Equals(this.displayName, other.displayName)) return false;
            if (!Object.Equals(this.expireTimespan, other.expireTimespan)) return false;
            if (!Object.Equals(this.currencyWatches, other.currencyWatches)) return false;
            return true;
        }

        /// <summary>
        /// Combines the field hashes as hash*23 + fieldHash, starting from 17, in the same field
        /// order as Equals so that equal rows hash alike. With the first two fields hashing to 1
        /// and 2, the steps give 17*23 + 1 = 392, then 392*23 + 2 = 9018.
        /// </summary>
        public override int GetHashCode() {
            int hash = 17;
            // unchecked lets the running product wrap around on int overflow instead of throwing
            // in a checked build.
            unchecked {
                hash = (hash * 23) + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.leaderboardID);
                hash = (hash * 23) + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.appendGuildToLeaderboardID);
                hash = (hash * 23) + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.keyType);
                hash = (hash * 23) + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.leaderboardType);
                hash = (hash * 23) + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.period);
                hash = (hash * 23) + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.rewardType);
                hash = (hash * 23) + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.thresholdValue);
                hash = (hash * 23) + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.thresholdStyle);
                hash = (hash * 23) + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.rewardTableID);
                hash = (hash * 23) + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.displayName);
                hash = (hash * 23) + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.expireTimespan);
                hash = (hash * 23) + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.currencyWatches);
            }
            return hash;
        }
    }
}
