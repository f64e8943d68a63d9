#region Header
// ###########################
// ###### Generated Code #####
// ###########################
// # Includes serialization for class: Messages.leaderboard.RxLeaderboard_ReportScoreList
// # Compression enabled: False
// ###########################
#endregion
using System;
using System.IO;
using System.Collections.Generic;

namespace Messages.leaderboard {
    /// <summary>
    /// Batches several RxLeaderboard_ReportEntry values into one body. Sizing, writing and reading
    /// of the list are delegated to the RxNetMessageBase object-array helpers, and the reference
    /// date is passed along to them.
    /// </summary>
    public class RxLeaderboard_ReportScoreList : Engine.Network.RxNetMessageBase, IEquatable<RxLeaderboard_ReportScoreList> {

        /// <summary>
        /// Begins empty, so a new batch can be filled with Add before writing. FromBinary replaces
        /// the reference with the list the helper returns.
        /// </summary>
        public List<RxLeaderboard_ReportEntry> reports = new List<RxLeaderboard_ReportEntry> ();

        public const bool fixedSize = false;
        public override bool IsFixedSize { get { return fixedSize; } }

        public override int GetBinarySize (System.DateTime __referenceDate) {
            int size = 0;
            size += Engine.Network.RxNetMessageBase.GetSize_object_array<RxLeaderboard_ReportEntry> (reports, __referenceDate);
            return size;
        }

        public override void ToBinary (BinaryWriter __data, System.DateTime __referenceDate) {
            Engine.Network.RxNetMessageBase.Write_object_array<RxLeaderboard_ReportEntry> (__data, reports, __referenceDate);
        }

        public override void FromBinary (BinaryReader __data, System.DateTime __referenceDate) {
            // The assignment drops the previous list from this field rather than merging into it.
            reports = Engine.Network.RxNetMessageBase.Read_object_array<RxLeaderboard_ReportEntry> (__data, __referenceDate);
        }
        public override string ToString () {
            return "{ " +
                "reports = " + Engine.Network.RxNetMessageBase.NullableToString(reports) + "; " +
                "}";
        }

        public override bool Equals(object obj) {
            if (obj is RxLeaderboard_ReportScoreList) {
                return Equals((RxLeaderboard_ReportScoreList)obj);
            }
            return false;
        }

        /// <summary>
        /// Compares the lists through the RxNetMessageBase.Equals helper.
        /// </summary>
        public bool Equals (RxLeaderboard_ReportScoreList other) {
            if (!Engine.Network.RxNetMessageBase.Equals(this.reports, other.reports)) return false;
            return true;
        }

        /// <summary>
        /// With a single field the result is 17*23 + listHash = 391 + listHash.
        /// </summary>
        public override int GetHashCode() {
            int hash = 17;
            unchecked {
                hash = (hash * 23) + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.reports);
            }
            return hash;
        }
    }
}
