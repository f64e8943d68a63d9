/*
 * Defines a message, ID 15625, that carries exactly one voucher item. Sizing, writing and reading
 * all pass straight through to that item, so its wire form is the voucher's own encoding with
 * nothing added.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.voucher
{
    public class RxVoucher_UpdateMessage : RxNetMessageBase, IEquatable<RxVoucher_UpdateMessage>
    {
        /// <summary>
        /// Created up front because FromBinary fills this instance in place; if it is set to null,
        /// sizing, writing and reading all throw.
        /// </summary>
        public RxItem_VoucherItem voucher = new RxItem_VoucherItem();

        public const ushort messageId = 15625;
        public override ushort Id { get { return messageId; } }

        public const bool fixedSize = false;
        public override bool IsFixedSize { get { return fixedSize; } }

        public override int GetBinarySize(DateTime __referenceDate)
        {
            return voucher.GetBinarySize(__referenceDate);
        }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            voucher.ToBinary(__data, __referenceDate);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            // Reads into the existing voucher object rather than creating a new one, so the fields
            // of that object are overwritten.
            voucher.FromBinary(__data, __referenceDate);
        }

        public override string ToString()
        {
            return "{ " +
               "voucher = " + RxNetMessageBase.NullableToString(voucher) + "; " +
               "}";
        }
        public override bool Equals(object obj)
        {
            if (obj is RxVoucher_UpdateMessage)
                return Equals((RxVoucher_UpdateMessage)obj);
            return false;
        }
        public bool Equals(RxVoucher_UpdateMessage other)
        {
            // object.Equals calls the voucher's own Equals override, so the comparison is field by
            // field and not by reference.
            if (!object.Equals(voucher, other.voucher))
                return false;
            return true;
        }

        public override int GetHashCode()
        {
            int hash = 17;
            hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(voucher);
            return hash;
        }
    }
}
