/*
 * Describes a currency amount as a string key paired with an int32 quantity. It is written as the
 * key followed by the quantity, and read back in that same order. No message ID is defined here,
 * so the class serves as a value that is encoded or compared on its own terms.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.voucher
{
    public class RxVoucher_VoucherCurrency : RxNetMessageBase, IEquatable<RxVoucher_VoucherCurrency>
    {
        public string currencyKey;
        public int quantity;

        public const bool fixedSize = false;
        public override bool IsFixedSize { get { return fixedSize; } }

        public override int GetBinarySize(DateTime __referenceDate)
        {
            // The size is the encoded key plus 4 bytes for the int32 quantity; for example, a key
            // whose helper size is 10 gives 14.
            return  RxNetMessageBase.GetSize_String(currencyKey) +
                            4;
        }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            // The key goes first and the quantity second, and FromBinary has to keep this order.
            RxNetMessageBase.Write_String(__data, currencyKey);
            RxNetMessageBase.Write_int32(__data, quantity);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            currencyKey = RxNetMessageBase.Read_String(__data);
            quantity = RxNetMessageBase.Read_int32(__data);
        }

        public override string ToString()
        {
            return "{ " +
               "currencyKey = " + RxNetMessageBase.NullableToString(currencyKey) + "; " +
               "quantity = " + RxNetMessageBase.NullableToString(quantity) + "; " +
               "}";
        }
        public override bool Equals(object obj)
        {
            if (obj is RxVoucher_VoucherCurrency)
                return Equals((RxVoucher_VoucherCurrency)obj);
            return false;
        }
        /// <summary>
        /// Both the key and the quantity must match; a null key equals only another null key.
        /// </summary>
        public bool Equals(RxVoucher_VoucherCurrency other)
        {
            if (!object.Equals(currencyKey, other.currencyKey))
                return false;
            if (!object.Equals(quantity, other.quantity))
                return false;
            return true;
        }

        public override int GetHashCode()
        {
            int hash = 17;
            hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(currencyKey);
            hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(quantity);
            return hash;
        }
    }
}
