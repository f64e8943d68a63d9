/*
 * Reports when the account's first load completed, as one date handled by the RxDate helpers. The
 * size, write and read methods each pass the caller's reference date to those helpers. Equality
 * and hashing use the single date field.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.account {
    public class RxAccount_FirstLoadCompleteDateResponse : RxNetMessageBase, IEquatable<RxAccount_FirstLoadCompleteDateResponse> {
        /// <summary>
        /// A DateTime, so it is DateTime.MinValue until it is set or read.
        /// </summary>
        public DateTime firstLoadCompleteDate;
        public const ushort messageId = 31209;
        public const bool fixedSize = false;

        public RxAccount_FirstLoadCompleteDateResponse() {
        }

        public override bool IsFixedSize {
            get { return fixedSize; }
        }

        /// <summary>
        /// There is no fixed part: the whole size is what GetSize_RxDate reports for this date with
        /// the reference date, which is why the message is not fixed-size.
        /// </summary>
        public override int GetBinarySize(DateTime __referenceDate) {
            return GetSize_RxDate(firstLoadCompleteDate, __referenceDate);
        }

        public override ushort Id {
            get { return messageId; }
        }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
            Write_RxDate(__data, firstLoadCompleteDate, __referenceDate);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
            firstLoadCompleteDate = Read_RxDate(__data, __referenceDate);
        }

        public override string ToString() {
            String result = "{ firstLoadCompleteDate = " + NullableToString(firstLoadCompleteDate) + "; }";
            return result;
        }

        public override bool Equals(object obj) {
            if (obj is RxAccount_FirstLoadCompleteDateResponse) {
                return Equals((RxAccount_FirstLoadCompleteDateResponse)obj);
            }
            return false;
        }

        /// <summary>
        /// DateTime equality compares ticks only, so two dates with the same ticks but a different
        /// Kind still count as equal.
        /// </summary>
        public bool Equals(RxAccount_FirstLoadCompleteDateResponse other) {
            if (!object.Equals(this.firstLoadCompleteDate, other.firstLoadCompleteDate))
                return false;
            return true;
        }

        /// <summary>
        /// Seeds with 17 and folds in the date's hash.
        /// </summary>
        public override int GetHashCode() {
            unchecked {
                int result = 17;
                result = result * 23 + NullableGetHashCode(this.firstLoadCompleteDate);
                return result;
            }
        }
    }
}
