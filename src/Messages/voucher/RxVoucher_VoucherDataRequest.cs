/*
 * Defines message 52838, a request for voucher data that carries no payload. Writing and reading
 * do nothing, its size is always 0, and any two instances compare as equal.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.voucher
{
    public class RxVoucher_VoucherDataRequest : RxNetMessageBase, IEquatable<RxVoucher_VoucherDataRequest>
    {
        public const ushort messageId = 52838;
        public override ushort Id { get { return messageId; } }

        /// <summary>
        /// Zero bytes and fixed size, so the message consists of its ID alone.
        /// </summary>
        public const int binarySize = 0;
        public const bool fixedSize = true;
        public override bool IsFixedSize { get { return fixedSize; } }

        public override int GetBinarySize(DateTime __referenceDate)
        {
            return binarySize;
        }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
        }

        public override string ToString()
        {
            return "{ " +
               "}";
        }
        public override bool Equals(object obj)
        {
            if (obj is RxVoucher_VoucherDataRequest)
                return Equals((RxVoucher_VoucherDataRequest)obj);
            return false;
        }
        /// <summary>
        /// With no fields to compare, every instance equals every other one; a null or foreign
        /// object is rejected earlier by Equals(object).
        /// </summary>
        public bool Equals(RxVoucher_VoucherDataRequest other)
        {
            return true;
        }

        public override int GetHashCode()
        {
            // Always 17, which is consistent with every instance being equal.
            int hash = 17;
            return hash;
        }
    }
}
