/*
 * Summarizes one hero for an arena listing: its key, star count, ascended flag, rank and
 * experience. It defines no message id of its own, only serialization, equality and hashing, and
 * all of them cover these five fields. The byte layout puts the fixed-width integers and the flag
 * first, then the variable-length string, then the experience.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.account {
    public class RxAccount_ArenaHeroSummary : RxNetMessageBase, IEquatable<RxAccount_ArenaHeroSummary> {
        public string heroKey;
        public int stars;
        public bool isAscended;
        public int rank;
        public long xp;
        public const bool fixedSize = false;

        public RxAccount_ArenaHeroSummary() {
        }

        public override bool IsFixedSize {
            get { return fixedSize; }
        }

        /// <summary>
        /// 17 fixed bytes: rank and stars at four each, the flag at one and xp at eight (4 + 4 + 1
        /// + 8). The key's length is added by GetSize_String.
        /// </summary>
        public override int GetBinarySize(DateTime __referenceDate) {
            return (GetSize_String(heroKey) + 17);
        }

        /// <summary>
        /// The layout is rank, stars, isAscended, heroKey, xp, unlike the declaration order.
        /// FromBinary reads the same sequence, so any change must be made on both sides.
        /// </summary>
        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
            Write_int32(__data, rank);
            Write_int32(__data, stars);
            Write_boolean(__data, isAscended);
            Write_String(__data, heroKey);
            Write_int64(__data, xp);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
            rank = Read_int32(__data);
            stars = Read_int32(__data);
            isAscended = Read_boolean(__data);
            heroKey = Read_String(__data);
            xp = Read_int64(__data);
        }

        public override string ToString() {
            String result = "{ heroKey = " + NullableToString(heroKey) + "; stars = " + NullableToString(stars) + "; isAscended = " + NullableToString(isAscended) + "; rank = " + NullableToString(rank) + "; xp = " + NullableToString(xp) + "; }";
            return result;
        }

        public override bool Equals(object obj) {
            if (obj is RxAccount_ArenaHeroSummary) {
                return Equals((RxAccount_ArenaHeroSummary)obj);
            }
            return false;
        }

        /// <summary>
        /// Checks each field in turn and returns false at the first mismatch; the key is compared
        /// by string value.
        /// </summary>
        public bool Equals(RxAccount_ArenaHeroSummary other) {
            if (!object.Equals(this.heroKey, other.heroKey))
                return false;
            if (!object.Equals(this.stars, other.stars))
                return false;
            if (!object.Equals(this.isAscended, other.isAscended))
                return false;
            if (!object.Equals(this.rank, other.rank))
                return false;
            if (!object.Equals(this.xp, other.xp))
                return false;
            return true;
        }

        /// <summary>
        /// Uses the same 17/23 fold as the other messages, over the five fields in declaration
        /// order rather than wire order.
        /// </summary>
        public override int GetHashCode() {
            unchecked {
                int result = 17;
                result = result * 23 + NullableGetHashCode(this.heroKey);
                result = result * 23 + NullableGetHashCode(this.stars);
                result = result * 23 + NullableGetHashCode(this.isAscended);
                result = result * 23 + NullableGetHashCode(this.rank);
                result = result * 23 + NullableGetHashCode(this.xp);
                return result;
            }
        }
    }
}
