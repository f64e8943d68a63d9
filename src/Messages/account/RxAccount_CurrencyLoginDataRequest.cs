/*
 * Asks for the currency login data. It has no payload, so it is a fixed-size message of zero
 * bytes, told apart from other messages only by its id.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.account {
    public class RxAccount_CurrencyLoginDataRequest : RxNetMessageBase, IEquatable<RxAccount_CurrencyLoginDataRequest> {
        public const ushort messageId = 42203;
        public const int binarySize = 0;
        public const bool fixedSize = true;

        public RxAccount_CurrencyLoginDataRequest() {
        }

        /// <summary>
        /// Returns the literal true, which matches the fixedSize constant.
        /// </summary>
        public override bool IsFixedSize {
            get { return true; }
        }

        public override int GetBinarySize(DateTime __referenceDate) {
            return binarySize;
        }

        public override ushort Id {
            get { return messageId; }
        }

        /// <summary>
        /// There is nothing to write or read: the message is only its id, and binarySize is 0.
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
            if (obj is RxAccount_CurrencyLoginDataRequest) {
                return Equals((RxAccount_CurrencyLoginDataRequest)obj);
            }
            return false;
        }

        /// <summary>
        /// With no fields, any two instances are equal, and GetHashCode returns the constant 17 to
        /// stay consistent with that.
        /// </summary>
        public bool Equals(RxAccount_CurrencyLoginDataRequest other) {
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
