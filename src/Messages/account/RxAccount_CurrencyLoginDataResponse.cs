/*
 * Answers the login data request by wrapping a single RxAccount_CurrencyLoginData. Size, writing,
 * reading, equality and hashing are all handed to that nested object, so this message adds no
 * bytes of its own.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.account {
    public class RxAccount_CurrencyLoginDataResponse : RxNetMessageBase, IEquatable<RxAccount_CurrencyLoginDataResponse> {
        /// <summary>
        /// Non-null from the initializer; FromBinary fills this instance rather than replacing it.
        /// </summary>
        public RxAccount_CurrencyLoginData loginData = new RxAccount_CurrencyLoginData();
        public const ushort messageId = 21911;
        public const bool fixedSize = false;

        public RxAccount_CurrencyLoginDataResponse() {
        }

        public override bool IsFixedSize {
            get { return fixedSize; }
        }

        /// <summary>
        /// The size is exactly the nested data's size for the same reference date; there is no
        /// constant part.
        /// </summary>
        public override int GetBinarySize(DateTime __referenceDate) {
            return loginData.GetBinarySize(__referenceDate);
        }

        public override ushort Id {
            get { return messageId; }
        }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
            loginData.ToBinary(__data, __referenceDate);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
            loginData.FromBinary(__data, __referenceDate);
        }

        public override string ToString() {
            String result = "{ loginData = " + NullableToString(loginData) + "; }";
            return result;
        }

        public override bool Equals(object obj) {
            if (obj is RxAccount_CurrencyLoginDataResponse) {
                return Equals((RxAccount_CurrencyLoginDataResponse)obj);
            }
            return false;
        }

        /// <summary>
        /// Equality rests entirely on RxAccount_CurrencyLoginData.Equals, which compares the
        /// currency data and all seven dates.
        /// </summary>
        public bool Equals(RxAccount_CurrencyLoginDataResponse other) {
            if (!object.Equals(this.loginData, other.loginData))
                return false;
            return true;
        }

        /// <summary>
        /// Seeds with 17 and folds in the one nested hash, so equal login data gives equal message
        /// hashes.
        /// </summary>
        public override int GetHashCode() {
            unchecked {
                int result = 17;
                result = result * 23 + NullableGetHashCode(this.loginData);
                return result;
            }
        }
    }
}
