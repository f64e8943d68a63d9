#region Header
// ###########################
// ###### Generated Code #####
// ###########################
// # Includes serialization for class: Messages.leaderboard.RxLeaderboard_GetStatsRequest
// # Compression enabled: False
// ###########################
#endregion
using System;
using System.IO;

namespace Messages.leaderboard {
    /// <summary>
    /// Requests leaderboard statistics and is identified to the network layer by message id 34739
    /// through the Id override. It carries a leaderboard id, a 64-bit timestamp and a 32-bit period
    /// offset. The wire order puts the timestamp first, then the id, then the offset, which differs
    /// from the field order. ToBinary and FromBinary must keep the same sequence.
    /// </summary>
    public class RxLeaderboard_GetStatsRequest : Engine.Network.RxNetMessageBase, IEquatable<RxLeaderboard_GetStatsRequest> {

        public string leaderboardID;
        public long leaderboardTimestamp;
        /// <summary>
        /// Signed 32-bit offset sent as is; the class puts no limit on negative or large values.
        /// </summary>
        public int periodOffset;

        /// <summary>
        /// A constant, so it can be read without an instance as well as through Id.
        /// </summary>
        public const ushort messageId = 34739;

        public const bool fixedSize = false;
        public override bool IsFixedSize { get { return fixedSize; } }

        /// <summary>
        /// The string's size plus 4 bytes for periodOffset and 8 for the timestamp. The sum does
        /// not depend on the order in which the fields are written.
        /// </summary>
        public override int GetBinarySize (System.DateTime __referenceDate) {
            int size = 0;
            size += Engine.Network.RxNetMessageBase.GetSize_String (leaderboardID);
            size += 4;
            size += 8;
            return size;
        }

        public override ushort Id { get { return messageId; } }

        /// <summary>
        /// The timestamp goes first. A reader that began with the string would read the timestamp's
        /// bytes as the start of the string.
        /// </summary>
        public override void ToBinary (BinaryWriter __data, System.DateTime __referenceDate) {
            Engine.Network.RxNetMessageBase.Write_int64 (__data, leaderboardTimestamp);
            Engine.Network.RxNetMessageBase.Write_String (__data, leaderboardID);
            Engine.Network.RxNetMessageBase.Write_int32 (__data, periodOffset);
        }

        /// <summary>
        /// Reads in ToBinary's order and overwrites all three fields.
        /// </summary>
        public override void FromBinary (BinaryReader __data, System.DateTime __referenceDate) {
            leaderboardTimestamp = Engine.Network.RxNetMessageBase.Read_int64 (__data);
            leaderboardID = Engine.Network.RxNetMessageBase.Read_String (__data);
            periodOffset = Engine.Network.RxNetMessageBase.Read_int32 (__data);
        }
        public override string ToString () {
            return "{ " +
                "leaderboardID = " + Engine.Network.RxNetMessageBase.NullableToString(leaderboardID) + "; " +
                "leaderboardTimestamp = " + Engine.Network.RxNetMessageBase.NullableToString(leaderboardTimestamp) + "; " +
                "periodOffset = " + Engine.Network.RxNetMessageBase.NullableToString(periodOffset) + "; " +
                "}";
        }

        public override bool Equals(object obj) {
            if (obj is RxLeaderboard_GetStatsRequest) {
                return Equals((RxLeaderboard_GetStatsRequest)obj);
            }
            return false;
        }

        public bool Equals (RxLeaderboard_GetStatsRequest other) {
            if (!Object.Equals(this.leaderboardID, other.leaderboardID)) return false;
            if (!Object.Equals(this.leaderboardTimestamp, other.leaderboardTimestamp)) return false;
            if (!Object.Equals(this.periodOffset, other.periodOffset)) return false;
            return true;
        }

        /// <summary>
        /// Mixes the three fields in declaration order, not wire order. It only has to agree with
        /// Equals.
        /// </summary>
        public override int GetHashCode() {
            int hash = 17;
            unchecked {
                hash = (hash * 23) + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.leaderboardID);
                hash = (hash * 23) + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.leaderboardTimestamp);
                hash = (hash * 23) + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.periodOffset);
            }
            return hash;
        }
    }
}
