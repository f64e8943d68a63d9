/*
 * Holds account error code strings as constants, here only NAME_UNAVAILABLE. As a message it has
 * no fields, so it serializes to zero bytes and compares equal to any other instance.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.account {
    public class RxAccount_ErrorConstants : RxNetMessageBase, IEquatable<RxAccount_ErrorConstants> {
        /// <summary>
        /// A const string is compiled into the code that uses it, so changing this value requires
        /// rebuilding those users.
        /// </summary>
        public const string NAME_UNAVAILABLE = "nameUnavailable";
        public const int binarySize = 0;
        public const bool fixedSize = true;

        public RxAccount_ErrorConstants() {
        }

        public override bool IsFixedSize {
            get { return true; }
        }

        public override int GetBinarySize(DateTime __referenceDate) {
            return binarySize;
        }

        /// <summary>
        /// There is no id and no field, so writing and reading do nothing.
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
            if (obj is RxAccount_ErrorConstants) {
                return Equals((RxAccount_ErrorConstants)obj);
            }
            return false;
        }

        /// <summary>
        /// The class is stateless, so every instance is equal and all share the hash 17.
        /// </summary>
        public bool Equals(RxAccount_ErrorConstants other) {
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
