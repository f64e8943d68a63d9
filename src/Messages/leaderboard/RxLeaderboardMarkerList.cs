#region Header
// ###########################
// ###### Generated Code #####
// ###########################
// # Includes serialization for class: Messages.leaderboard.RxLeaderboardMarkerList
// # Compression enabled: False
// ###########################
#endregion
using System;
using System.IO;
using System.Collections.Generic;

namespace Messages.leaderboard {
    /// <summary>
    /// Wraps a list of RxLeaderboardMarker values as one message body. Sizing, writing and reading
    /// of the whole list are delegated to the RxNetMessageBase object-array helpers. The reference
    /// date is passed through to those helpers.
    /// </summary>
    public class RxLeaderboardMarkerList : Engine.Network.RxNetMessageBase, IEquatable<RxLeaderboardMarkerList> {

        /// <summary>
        /// Starts as an empty list, so a new instance holds a list before anything is added.
        /// FromBinary swaps in the list the helper returns.
        /// </summary>
        public List<RxLeaderboardMarker> markers = new List<RxLeaderboardMarker> ();

        public const bool fixedSize = false;
        public override bool IsFixedSize { get { return fixedSize; } }

        public override int GetBinarySize (System.DateTime __referenceDate) {
            int size = 0;
            // The size of the elements is left to the helper, which receives the list and the
            // reference date.
            size += Engine.Network.RxNetMessageBase.GetSize_object_array<RxLeaderboardMarker> (markers, __referenceDate);
            return size;
        }

        public override void ToBinary (BinaryWriter __data, System.DateTime __referenceDate) {
            Engine.Network.RxNetMessageBase.Write_object_array<RxLeaderboardMarker> (__data, markers, __referenceDate);
        }

        public override void FromBinary (BinaryReader __data, System.DateTime __referenceDate) {
            // Replaces the field's reference with the returned list instead of adding to the
            // current one, so the earlier items are no longer held here.
            markers = Engine.Network.RxNetMessageBase.Read_object_array<RxLeaderboardMarker> (__data, __referenceDate);
        }
        public override string ToString () {
            return "{ " +
                "markers = " + Engine.Network.RxNetMessageBase.NullableToString(markers) + "; " +
                "}";
        }

        public override bool Equals(object obj) {
            if (obj is RxLeaderboardMarkerList) {
                return Equals((RxLeaderboardMarkerList)obj);
            }
            return false;
        }

        /// <summary>
        /// Compares the lists through the RxNetMessageBase.Equals helper, not through the
        /// Object.Equals used for scalar fields.
        /// </summary>
        public bool Equals (RxLeaderboardMarkerList other) {
            if (!Engine.Network.RxNetMessageBase.Equals(this.markers, other.markers)) return false;
            return true;
        }

        public override int GetHashCode() {
            int hash = 17;
            unchecked {
                hash = (hash * 23) + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.markers);
            }
            return hash;
        }
    }
}
