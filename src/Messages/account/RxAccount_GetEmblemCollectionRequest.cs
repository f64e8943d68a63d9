/*
 * Requests the account's emblem collection. With no payload it is a fixed-size, zero-byte message
 * identified only by its id.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.account {
    public class RxAccount_GetEmblemCollectionRequest : RxNetMessageBase, IEquatable<RxAccount_GetEmblemCollectionRequest> {
        public const ushort messageId = 23211;
        public const int binarySize = 0;
        public const bool fixedSize = true;

        public RxAccount_GetEmblemCollectionRequest() {
        }

        public override bool IsFixedSize {
            get { return true; }
        }

        /// <summary>
        /// Returns the binarySize constant, 0.
        /// </summary>
        public override int GetBinarySize(DateTime __referenceDate) {
            return binarySize;
        }

        public override ushort Id {
            get { return messageId; }
        }

        /// <summary>
        /// Nothing is sent beyond the id, so both serialization methods are empty, and they must
        /// change together if a field is added.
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
            if (obj is RxAccount_GetEmblemCollectionRequest) {
                return Equals((RxAccount_GetEmblemCollectionRequest)obj);
            }
            return false;
        }

        /// <summary>
        /// Any two instances are equal, and GetHashCode returns the constant 17 in line with that.
        /// </summary>
        public bool Equals(RxAccount_GetEmblemCollectionRequest other) {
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
