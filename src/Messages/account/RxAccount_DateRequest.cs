/*
 * Requests the current date. The message has no fields, so it serializes to zero bytes and is told
 * apart from other messages only by its id.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.account {
    public class RxAccount_DateRequest : RxNetMessageBase, IEquatable<RxAccount_DateRequest> {
        public const ushort messageId = 63023;
        public const int binarySize = 0;
        public const bool fixedSize = true;

        public RxAccount_DateRequest() {
        }

        /// <summary>
        /// Fixed size, returning the literal true to match fixedSize.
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
        /// Empty on both sides because binarySize is 0. Adding a field would need matching code
        /// here, in FromBinary and in the size.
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
            if (obj is RxAccount_DateRequest) {
                return Equals((RxAccount_DateRequest)obj);
            }
            return false;
        }

        /// <summary>
        /// Instances are interchangeable, so Equals returns true and the hash is the constant 17.
        /// </summary>
        public bool Equals(RxAccount_DateRequest other) {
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
