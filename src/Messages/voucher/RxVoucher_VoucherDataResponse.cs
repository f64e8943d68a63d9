/*
 * Defines message 15889, the reply to a voucher data request, which adds no fields of its own to
 * the shared server response. Sizing, writing, reading, text output, equality and hashing all come
 * from the base, so its bytes are exactly the base response with a different ID.
 */
using System;
using System.IO;
using Engine.Network;
using Messages.message;

namespace Messages.voucher
{
    public class RxVoucher_VoucherDataResponse : RxServerResponse, IEquatable<RxVoucher_VoucherDataResponse>
    {

        /// <summary>
        /// The ID is the only thing that sets this reply apart from other server responses with the
        /// same base fields.
        /// </summary>
        public const ushort messageId = 15889;
        public override ushort Id { get { return messageId; } }

        public const bool fixedSize = false;
        public override bool IsFixedSize { get { return fixedSize; } }

        public override int GetBinarySize(DateTime __referenceDate)
        {
            // Nothing is added to the base size, since ToBinary writes nothing beyond the base.
            return  base.GetBinarySize(__referenceDate) ;
        }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            base.ToBinary(__data, __referenceDate);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            base.FromBinary(__data, __referenceDate);
        }

        public override string ToString()
        {
            return "{ " + base.ToString() +
               "}";
        }
        public override bool Equals(object obj)
        {
            if (obj is RxVoucher_VoucherDataResponse)
                return Equals((RxVoucher_VoucherDataResponse)obj);
            return false;
        }
        /// <summary>
        /// Equality depends only on the inherited response fields, but Equals(object) first
        /// requires the other object to be of this exact type or a subclass.
        /// </summary>
        public bool Equals(RxVoucher_VoucherDataResponse other)
        {
            if (!base.Equals(other))
                return false;
            return true;
        }

        public override int GetHashCode()
        {
            int hash = base.GetHashCode();
            return hash;
        }
    }
}
