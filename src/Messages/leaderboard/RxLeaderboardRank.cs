#region Header
// ###########################
// ###### Generated Code #####
// ###########################
// # Includes serialization for class: Messages.leaderboard.RxLeaderboardRank
// # Compression enabled: False
// ###########################
#endregion
using System;
using System.IO;

namespace Messages.leaderboard {
    /// <summary>
    /// Carries one ranked entry: a rank, an entity id string and a score. Its wire layout differs
    /// from the declaration order: the entity id is written first, then score, then rank, and
    /// FromBinary reads them back the same way. Equality, hashing and ToString follow the
    /// declaration order instead, which does not affect the bytes.
    /// </summary>
    public class RxLeaderboardRank : Engine.Network.RxNetMessageBase, IEquatable<RxLeaderboardRank> {

        public int rank;
        public string entityID;
        public int score;

        public const bool fixedSize = false;
        public override bool IsFixedSize { get { return fixedSize; } }

        /// <summary>
        /// The string's size plus 4 bytes each for score and rank.
        /// </summary>
        public override int GetBinarySize (System.DateTime __referenceDate) {
            int size = 0;
            size += Engine.Network.RxNetMessageBase.GetSize_String (entityID);
            size += 4;
            size += 4;
            return size;
        }

        /// <summary>
        /// Score has to be written before rank. Both are 32-bit, so swapping these two calls would
        /// make a reader built from this class put each value into the other field with no error.
        /// </summary>
        public override void ToBinary (BinaryWriter __data, System.DateTime __referenceDate) {
            Engine.Network.RxNetMessageBase.Write_String (__data, entityID);
            Engine.Network.RxNetMessageBase.Write_int32 (__data, score);
            Engine.Network.RxNetMessageBase.Write_int32 (__data, rank);
        }

        /// <summary>
        /// Mirror of ToBinary: entityID, then score, then rank.
        /// </summary>
        public override void FromBinary (BinaryReader __data, System.DateTime __referenceDate) {
            entityID = Engine.Network.RxNetMessageBase.Read_String (__data);
            score = Engine.Network.RxNetMessageBase.Read_int32 (__data);
            rank = Engine.Network.RxNetMessageBase.Read_int32 (__data);
        }
        public override string ToString () {
            return "{ " +
                "rank = " + Engine.Network.RxNetMessageBase.NullableToString(rank) + "; " +
                "entityID = " + Engine.Network.RxNetMessageBase.NullableToString(entityID) + "; " +
                "score = " + Engine.Network.RxNetMessageBase.NullableToString(score) + "; " +
                "}";
        }

        public override bool Equals(object obj) {
            if (obj is RxLeaderboardRank) {
                return Equals((RxLeaderboardRank)obj);
            }
            return false;
        }

        /// <summary>
        /// Compares all three fields by value. Two entries with the same rank and score but
        /// different ids are not equal.
        /// </summary>
        public bool Equals (RxLeaderboardRank other) {
            if (!Object.Equals(this.rank, other.rank)) return false;
            if (!Object.Equals(this.entityID, other.entityID)) return false;
            if (!Object.Equals(this.score, other.score)) return false;
            return true;
        }

        public override int GetHashCode() {
            int hash = 17;
            unchecked {
                hash = (hash * 23) + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.rank);
                hash = (hash * 23) + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.entityID);
                hash = (hash * 23) + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.score);
            }
            return hash;
        }
    }
}
