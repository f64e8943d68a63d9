#region Header
// ###########################
// ###### Generated Code #####
// ###########################
// # Includes serialization for class: Messages.leaderboard.RxLeaderboard_GetStatsResponse
// # Compression enabled: False
// ###########################
#endregion
using System;
using System.IO;

namespace Messages.leaderboard {
    /// <summary>
    /// Answers a stats request with message id 64232. It extends RxServerResponse, so the
    /// response's base fields come before the stats payload on the wire. Sizing, writing, reading,
    /// equality, hashing and ToString each handle the base part first and then the nested
    /// RxLeaderboardStats.
    /// </summary>
    public class RxLeaderboard_GetStatsResponse : Messages.message.RxServerResponse, IEquatable<RxLeaderboard_GetStatsResponse> {

        /// <summary>
        /// Created up front because FromBinary fills this object in place instead of assigning a
        /// new one.
        /// </summary>
        public RxLeaderboardStats stats = new RxLeaderboardStats();

        public const ushort messageId = 64232;

        public const bool fixedSize = false;
        public override bool IsFixedSize { get { return fixedSize; } }

        /// <summary>
        /// Base size plus a fixed 4 + 8 + 8 + 8 = 28 bytes counted for stats, rather than a size
        /// asked from the stats object.
        /// </summary>
        public override int GetBinarySize (System.DateTime __referenceDate) {
            int size = 0;
            size += base.GetBinarySize(__referenceDate);
            size += 4;
            size += 8;
            size += 8;
            size += 8;
            return size;
        }

        public override ushort Id { get { return messageId; } }

        /// <summary>
        /// Base first, then stats; FromBinary reads in the same order.
        /// </summary>
        public override void ToBinary (BinaryWriter __data, System.DateTime __referenceDate) {
            base.ToBinary (__data, __referenceDate);
            stats.ToBinary (__data, __referenceDate);
        }

        public override void FromBinary (BinaryReader __data, System.DateTime __referenceDate) {
            base.FromBinary (__data, __referenceDate);
            stats.FromBinary (__data, __referenceDate);
        }
        public override string ToString () {
            return "{ " + base.ToString() +
                "stats = " + Engine.Network.RxNetMessageBase.NullableToString(stats) + "; " +
                "}";
        }

        public override bool Equals(object obj) {
            if (obj is RxLeaderboard_GetStatsResponse) {
                return Equals((RxLeaderboard_GetStatsResponse)obj);
            }
            return false;
        }

        /// <summary>
        /// Checks the inherited fields through base.Equals before comparing stats with
        /// Object.Equals.
        /// </summary>
        public bool Equals (RxLeaderboard_GetStatsResponse other) {
            if (!base.Equals(other)) return false;
            if (!Object.Equals(this.stats, other.stats)) return false;
            return true;
        }

        public override int GetHashCode() {
            // Seeds the hash with the base hash instead of 17, so the inherited fields take part.
            int hash = base.GetHashCode();
            unchecked {
                hash = (hash * 23) + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.stats);
            }
            return hash;
        }
    }
}
