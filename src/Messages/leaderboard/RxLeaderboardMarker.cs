#region Header
// ###########################
// ###### Generated Code #####
// ###########################
// # Includes serialization for class: Messages.leaderboard.RxLeaderboardMarker
// # Compression enabled: False
// ###########################
#endregion
using System;
using System.IO;

namespace Messages.leaderboard {
    /// <summary>
    /// Records one leaderboard marker and serializes its fields in this order: its id and period
    /// strings, a start and an end time as 64-bit values, the last threshold checked, and an
    /// expired flag. The two strings make its size vary, while the four scalars add a fixed 21
    /// bytes. RxLeaderboardMarkerList reads and writes lists of these through the object-array
    /// helpers.
    /// </summary>
    public class RxLeaderboardMarker : Engine.Network.RxNetMessageBase, IEquatable<RxLeaderboardMarker> {

        public string leaderboardID;
        public string period;
        public long startTime;
        public long endTime;
        /// <summary>
        /// Signed 32-bit value carried as is; nothing here limits its range.
        /// </summary>
        public int lastThresholdChecked;
        public bool expired;

        public const bool fixedSize = false;
        public override bool IsFixedSize { get { return fixedSize; } }

        /// <summary>
        /// Two variable strings plus 8 + 8 + 4 + 1 = 21 fixed bytes for startTime, endTime,
        /// lastThresholdChecked and expired. With the strings reported at 10 and 6 bytes, the total
        /// is 37.
        /// </summary>
        public override int GetBinarySize (System.DateTime __referenceDate) {
            int size = 0;
            size += Engine.Network.RxNetMessageBase.GetSize_String (leaderboardID);
            size += Engine.Network.RxNetMessageBase.GetSize_String(period);
            size += 8;
            size += 8;
            size += 4;
            size += 1;
            return size;
        }

        /// <summary>
        /// The field order here is the wire order: both strings first, then the two int64 times,
        /// the int32 and the boolean. FromBinary mirrors it.
        /// </summary>
        public override void ToBinary (BinaryWriter __data, System.DateTime __referenceDate) {
            Engine.Network.RxNetMessageBase.Write_String (__data, leaderboardID);
            Engine.Network.RxNetMessageBase.Write_String (__data, period);
            Engine.Network.RxNetMessageBase.Write_int64 (__data, startTime);
            Engine.Network.RxNetMessageBase.Write_int64 (__data, endTime);
            Engine.Network.RxNetMessageBase.Write_int32 (__data, lastThresholdChecked);
            Engine.Network.RxNetMessageBase.Write_boolean (__data, expired);
        }

        /// <summary>
        /// Reads the fields back in the order ToBinary writes them, replacing all six.
        /// </summary>
        public override void FromBinary (BinaryReader __data, System.DateTime __referenceDate) {
            leaderboardID = Engine.Network.RxNetMessageBase.Read_String (__data);
            period = Engine.Network.RxNetMessageBase.Read_String (__data);
            startTime = Engine.Network.RxNetMessageBase.Read_int64 (__data);
            endTime = Engine.Network.RxNetMessageBase.Read_int64 (__data);
            lastThresholdChecked = Engine.Network.RxNetMessageBase.Read_int32 (__data);
            expired = Engine.Network.RxNetMessageBase.Read_boolean (__data);
        }
        public override string ToString () {
            return "{ " +
                "leaderboardID = " + Engine.Network.RxNetMessageBase.NullableToString(leaderboardID) + "; " +
                "period = " + Engine.Network.RxNetMessageBase.NullableToString(period) + "; " +
                "startTime = " + Engine.Network.RxNetMessageBase.NullableToString(startTime) + "; " +
                "endTime = " + Engine.Network.RxNetMessageBase.NullableToString(endTime) + "; " +
                "lastThresholdChecked = " + Engine.Network.RxNetMessageBase.NullableToString(lastThresholdChecked) + "; " +
                "expired = " + Engine.Network.RxNetMessageBase.NullableToString(expired) + "; " +
                "}";
        }

        public override bool Equals(object obj) {
            if (obj is RxLeaderboardMarker) {
                return Equals((RxLeaderboardMarker)obj);
            }
            return false;
        }

        /// <summary>
        /// Object.Equals boxes the long, int and bool fields and compares their values, so all six
        /// fields are compared by value.
        /// </summary>
        public bool Equals (RxLeaderboardMarker other) {
            if (!Object.Equals(this.leaderboardID, other.leaderboardID)) return false;
            if (!Object.Equals(this.period, other.period)) return false;
            if (!Object.Equals(this.startTime, other.startTime)) return false;
            if (!Object.Equals(this.endTime, other.endTime)) return false;
            if (!Object.Equals(this.lastThresholdChecked, other.lastThresholdChecked)) return false;
            if (!Object.Equals(this.expired, other.expired)) return false;
            return true;
        }

        /// <summary>
        /// Uses the same 17 and 23 scheme as the other messages, over the six fields in Equals
        /// order.
        /// </summary>
        public override int GetHashCode() {
            int hash = 17;
            unchecked {
                hash = (hash * 23) + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.leaderboardID);
                hash = (hash * 23) + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.period);
                hash = (hash * 23) + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.startTime);
                hash = (hash * 23) + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.endTime);
                hash = (hash * 23) + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.lastThresholdChecked);
                hash = (hash * 23) + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.expired);
            }
            return hash;
        }
    }
}
