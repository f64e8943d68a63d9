/*
 * Replies to the date request with a millisecond date value and a seconds offset, layered on the
 * common RxServerResponse. Each member defers to the base first. The base's bytes come before
 * these two fields and its size is added to theirs. Its equality must hold first, and its hash
 * seeds this one.
 */
using System;
using System.IO;
using Engine.Network;
using Messages.message;

namespace Messages.account {
    public class RxAccount_DateResponse : RxServerResponse, IEquatable<RxAccount_DateResponse> {
        public long dateMS;
        public int offsetSeconds_DEBUG;
        public const ushort messageId = 27707;
        public const bool fixedSize = false;

        public RxAccount_DateResponse() {
        }

        public override bool IsFixedSize {
            get { return fixedSize; }
        }

        /// <summary>
        /// 12 bytes for the int32 offset and the int64 date (4 + 8), on top of whatever the base
        /// response occupies.
        /// </summary>
        public override int GetBinarySize(DateTime __referenceDate) {
            return (base.GetBinarySize(__referenceDate) + 12);
        }

        public override ushort Id {
            get { return messageId; }
        }

        /// <summary>
        /// The base part is written first so that FromBinary can read it first. The offset and then
        /// the date follow, which reverses the declaration order.
        /// </summary>
        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
            base.ToBinary(__data, __referenceDate);
            Write_int32(__data, offsetSeconds_DEBUG);
            Write_int64(__data, dateMS);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
            base.FromBinary(__data, __referenceDate);
            offsetSeconds_DEBUG = Read_int32(__data);
            dateMS = Read_int64(__data);
        }

        /// <summary>
        /// Puts the base's text inside the braces first, then this message's two fields.
        /// </summary>
        public override string ToString() {
            String result = "{ " + base.ToString() + "dateMS = " + NullableToString(dateMS) + "; offsetSeconds_DEBUG = " + NullableToString(offsetSeconds_DEBUG) + "; }";
            return result;
        }

        public override bool Equals(object obj) {
            if (obj is RxAccount_DateResponse) {
                return Equals((RxAccount_DateResponse)obj);
            }
            return false;
        }

        /// <summary>
        /// Fails as soon as the base comparison fails, then checks the two numbers by value.
        /// </summary>
        public bool Equals(RxAccount_DateResponse other) {
            if (!base.Equals(other))
                return false;
            if (!object.Equals(this.dateMS, other.dateMS))
                return false;
            if (!object.Equals(this.offsetSeconds_DEBUG, other.offsetSeconds_DEBUG))
                return false;
            return true;
        }

        /// <summary>
        /// Seeds with the base hash instead of 17, so the base fields also affect the result.
        /// </summary>
        public override int GetHashCode() {
            unchecked {
                int result = base.GetHashCode();
                result = result * 23 + NullableGetHashCode(this.dateMS);
                result = result * 23 + NullableGetHashCode(this.offsetSeconds_DEBUG);
                return result;
            }
        }
    }
}
