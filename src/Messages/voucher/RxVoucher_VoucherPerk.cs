/*
 * Describes a timed perk as a one-byte perk type, a float modifier amount and an int32 duration in
 * minutes. The layout is fixed at 9 bytes, and FromBinary reads the three fields back in the same
 * order that ToBinary writes them.
 */
using System;
using System.IO;
using Engine.Network;
using Messages.account;

namespace Messages.voucher
{
    public class RxVoucher_VoucherPerk : RxNetMessageBase, IEquatable<RxVoucher_VoucherPerk>
    {
        public RxAccount_PerkType perkType;
        public float perkModAmt;
        public int durationInMinutes;

        /// <summary>
        /// The size is 1 byte for the perk type, 4 for the float and 4 for the int32, so 1 + 4 + 4
        /// = 9, whatever the values.
        /// </summary>
        public const int binarySize = 9;
        public const bool fixedSize = true;
        public override bool IsFixedSize { get { return fixedSize; } }

        public override int GetBinarySize(DateTime __referenceDate)
        {
            return binarySize;
        }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            // The perk type is reduced to a byte, so only enum values from 0 to 255 keep their
            // value on the wire.
            RxNetMessageBase.Write_uint8(__data, (byte)perkType);
            RxNetMessageBase.Write_float(__data, perkModAmt);
            RxNetMessageBase.Write_int32(__data, durationInMinutes);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            // The order must match ToBinary exactly: the type byte, then the float, then the
            // duration.
            perkType = (RxAccount_PerkType)RxNetMessageBase.Read_uint8(__data);
            perkModAmt = RxNetMessageBase.Read_float(__data);
            durationInMinutes = RxNetMessageBase.Read_int32(__data);
        }

        public override string ToString()
        {
            return "{ " +
               "perkType = " + RxNetMessageBase.NullableToString(perkType) + "; " +
               "perkModAmt = " + RxNetMessageBase.NullableToString(perkModAmt) + "; " +
               "durationInMinutes = " + RxNetMessageBase.NullableToString(durationInMinutes) + "; " +
               "}";
        }
        public override bool Equals(object obj)
        {
            if (obj is RxVoucher_VoucherPerk)
                return Equals((RxVoucher_VoucherPerk)obj);
            return false;
        }
        public bool Equals(RxVoucher_VoucherPerk other)
        {
            if (!object.Equals(perkType, other.perkType))
                return false;
            // Boxing through object.Equals uses float.Equals, which treats two NaN values as
            // equal, unlike the == operator.
            if (!object.Equals(perkModAmt, other.perkModAmt))
                return false;
            if (!object.Equals(durationInMinutes, other.durationInMinutes))
                return false;
            return true;
        }

        public override int GetHashCode()
        {
            // With three fields the result is ((17 * 23 + a) * 23 + b) * 23 + c, where a, b and c
            // are the field hashes in declaration order.
            int hash = 17;
            hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(perkType);
            hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(perkModAmt);
            hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(durationInMinutes);
            return hash;
        }
    }
}
