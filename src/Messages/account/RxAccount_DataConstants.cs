/*
 * Holds named string keys for account data as public constants. Instances carry nothing, so the
 * serialization members write and read zero bytes and every instance equals every other.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.account {
    public class RxAccount_DataConstants : RxNetMessageBase, IEquatable<RxAccount_DataConstants> {
        /// <summary>
        /// Being const, these strings are compiled into the code that uses them, so changing a
        /// value requires rebuilding those users.
        /// </summary>
        public const string ACCOUNT_CHANGE_NAME_OFFER_ID = "account_change_name";
        public const string XP_REQUIRED = "xpRequired";
        public const string ACCOUNT_CHANGE_NAME_LIMITED_OFFER_ID = "account_change_name_limited";
        public const string MAX_TEAMS = "maxTeams";
        public const string PERKS = "perks";
        public const string LEVEL_UP_REWARD = "levelUpReward";
        public const int binarySize = 0;
        public const bool fixedSize = true;

        public RxAccount_DataConstants() {
        }

        public override bool IsFixedSize {
            get { return true; }
        }

        /// <summary>
        /// Always zero, because no fields are written.
        /// </summary>
        public override int GetBinarySize(DateTime __referenceDate) {
            return binarySize;
        }

        /// <summary>
        /// Both serialization methods are empty; the class defines no message id, only the
        /// constants.
        /// </summary>
        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
        }

        public override string ToString() {
            String result = "{ }";
            return result;
        }

        public override bool Equals(object obj) {
            if (obj is RxAccount_DataConstants) {
                return Equals((RxAccount_DataConstants)obj);
            }
            return false;
        }

        /// <summary>
        /// There is no state to compare, so every instance of this type is equal and all of them
        /// hash to 17.
        /// </summary>
        public bool Equals(RxAccount_DataConstants other) {
            return true;
        }

        public override int GetHashCode() {
            unchecked {
                int result = 17;
                return result;
            }
        }
    }
}
