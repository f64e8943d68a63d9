#region Header
// ###########################
// ###### Generated Code #####
// ###########################
// # Includes serialization for class: Messages.leaderboard.RxLeaderboardPeriodInfo
// # Compression enabled: False
// ###########################
#endregion
using System;
using System.IO;

namespace Messages.leaderboard {
    /// <summary>
    /// Holds a period as two 64-bit values, start and end, with a fixed binary size. It writes
    /// start and then end, and reads them back in the same order, for 16 bytes per instance
    /// whatever the values. Unlike the string-bearing messages, its size never varies.
    /// </summary>
    public class RxLeaderboardPeriodInfo : Engine.Network.RxNetMessageBase, IEquatable<RxLeaderboardPeriodInfo> {

        public long start;
        public long end;

        /// <summary>
        /// 8 bytes for start plus 8 for end. It has to change together with ToBinary if a field is
        /// added.
        /// </summary>
        public const int binarySize = 16;
        public const bool fixedSize = true;
        public override bool IsFixedSize { get { return fixedSize; } }

        /// <summary>
        /// Returns the constant without looking at the fields or the reference date.
        /// </summary>
        public override int GetBinarySize (System.DateTime __referenceDate) {
            return binarySize;
        }

        public override void ToBinary (BinaryWriter __data, System.DateTime __referenceDate) {
            Engine.Network.RxNetMessageBase.Write_int64 (__data, start);
            Engine.Network.RxNetMessageBase.Write_int64 (__data, end);
        }

        public override void FromBinary (BinaryReader __data, System.DateTime __referenceDate) {
            start = Engine.Network.RxNetMessageBase.Read_int64 (__data);
            end = Engine.Network.RxNetMessageBase.Read_int64 (__data);
        }
        public override string ToString () {
            return "{ " +
                "start = " + Engine.Network.RxNetMessageBase.NullableToString(start) + "; " +
                "end = " + Engine.Network.RxNetMessageBase.NullableToString(end) + "; " +
                "}";
        }

        public override bool Equals(object obj) {
            if (obj is RxLeaderboardPeriodInfo) {
                return Equals((RxLeaderboardPeriodInfo)obj);
            }
            return false;
        }

        /// <summary>
        /// Two periods are equal only when both bounds match. Nothing here requires start to be at
        /// or before end.
        /// </summary>
        public bool Equals (RxLeaderboardPeriodInfo other) {
            if (!Object.Equals(this.start, other.start)) return false;
            if (!Object.Equals(this.end, other.end)) return false;
            return true;
        }

        /// <summary>
        /// With start and end hashing to a and b, the result is (17*23 + a)*23 + b = 8993 + 23a +
        /// b, wrapping on overflow.
        /// </summary>
        public override int GetHashCode() {
            int hash = 17;
            unchecked {
                hash = (hash * 23) + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.start);
                hash = (hash * 23) + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.end);
            }
            return hash;
        }
    }
}
