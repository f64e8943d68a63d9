/*
 * Pushes the account's currency state as one RxCurrency_Data with no extra fields. Every member
 * forwards to that nested object, so its layout, size and equality are defined by RxCurrency_Data
 * alone. Unlike the login data, no tick dates travel with it.
 */
using System;
using System.IO;
using Engine.Network;
using Messages.currency;

namespace Messages.account {
    public class RxAccount_CurrencyUpdateMessage : RxNetMessageBase, IEquatable<RxAccount_CurrencyUpdateMessage> {
        /// <summary>
        /// Created by the initializer. ToBinary, FromBinary and GetBinarySize dereference it, and
        /// FromBinary overwrites its contents in place.
        /// </summary>
        public RxCurrency_Data accountCurrencyData = new RxCurrency_Data();
        public const ushort messageId = 36260;
        public const bool fixedSize = false;

        public RxAccount_CurrencyUpdateMessage() {
        }

        public override bool IsFixedSize {
            get { return fixedSize; }
        }

        /// <summary>
        /// The message adds no bytes of its own, so its size equals the nested currency data's
        /// size.
        /// </summary>
        public override int GetBinarySize(DateTime __referenceDate) {
            return accountCurrencyData.GetBinarySize(__referenceDate);
        }

        public override ushort Id {
            get { return messageId; }
        }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
            accountCurrencyData.ToBinary(__data, __referenceDate);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
            accountCurrencyData.FromBinary(__data, __referenceDate);
        }

        public override string ToString() {
            String result = "{ accountCurrencyData = " + NullableToString(accountCurrencyData) + "; }";
            return result;
        }

        public override bool Equals(object obj) {
            if (obj is RxAccount_CurrencyUpdateMessage) {
                return Equals((RxAccount_CurrencyUpdateMessage)obj);
            }
            return false;
        }

        /// <summary>
        /// Hands the comparison to RxCurrency_Data's own Equals through object.Equals.
        /// </summary>
        public bool Equals(RxAccount_CurrencyUpdateMessage other) {
            if (!object.Equals(this.accountCurrencyData, other.accountCurrencyData))
                return false;
            return true;
        }

        /// <summary>
        /// Seeds with 17 and folds in the nested hash once.
        /// </summary>
        public override int GetHashCode() {
            unchecked {
                int result = 17;
                result = result * 23 + NullableGetHashCode(this.accountCurrencyData);
                return result;
            }
        }
    }
}
