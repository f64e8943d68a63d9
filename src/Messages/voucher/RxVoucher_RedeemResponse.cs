/*
 * Defines the server's answer to a redeem request, identified by message ID 29509. It extends the
 * shared server response and adds two lists: a list of voucher keys and a list of strings naming
 * vouchers that cannot be redeemed at the moment. The base response fields always come first on
 * the wire, then the key list, then the string list, and FromBinary reads them back in that same
 * order.
 */
using System;
using System.IO;
using Engine.Network;
using Messages.message;
using System.Collections.Generic;

namespace Messages.voucher
{
    public class RxVoucher_RedeemResponse : RxServerResponse, IEquatable<RxVoucher_RedeemResponse>
    {
        public List<RxGukey> uniqueIDs = new List<RxGukey>();
        /// <summary>
        /// Starts empty, and like uniqueIDs it is swapped for a new list on each FromBinary call.
        /// </summary>
        public List<string> currentlyUnredeemableVouchers = new List<string>();

        public const ushort messageId = 29509;
        public override ushort Id { get { return messageId; } }

        public const bool fixedSize = false;
        public override bool IsFixedSize { get { return fixedSize; } }

        public override int GetBinarySize(DateTime __referenceDate)
        {
            // The base size plus both encoded arrays, which matches the three parts that ToBinary
            // writes.
            return  base.GetBinarySize(__referenceDate) +
                            RxNetMessageBase.GetSize_RxGukey_array(uniqueIDs) +
                            RxNetMessageBase.GetSize_String_array(currentlyUnredeemableVouchers);
        }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            // The base response is written before the lists; reading the lists before
            // base.FromBinary would misplace every byte.
            base.ToBinary(__data, __referenceDate);
            RxNetMessageBase.Write_RxGukey_array(__data, uniqueIDs);
            RxNetMessageBase.Write_String_array(__data, currentlyUnredeemableVouchers);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            base.FromBinary(__data, __referenceDate);
            uniqueIDs = RxNetMessageBase.Read_RxGukey_array(__data);
            currentlyUnredeemableVouchers = RxNetMessageBase.Read_String_array(__data);
        }

        public override string ToString()
        {
            return "{ " + base.ToString() +
               "uniqueIDs = " + RxNetMessageBase.NullableToString(uniqueIDs) + "; " +
               "currentlyUnredeemableVouchers = " + RxNetMessageBase.NullableToString(currentlyUnredeemableVouchers) + "; " +
               "}";
        }
        public override bool Equals(object obj)
        {
            if (obj is RxVoucher_RedeemResponse)
                return Equals((RxVoucher_RedeemResponse)obj);
            return false;
        }
        public bool Equals(RxVoucher_RedeemResponse other)
        {
            // Both the base response and the two lists must match; the lists are compared item by
            // item through the helper.
            if (!base.Equals(other))
                return false;
            if (!RxNetMessageBase.Equals(uniqueIDs, other.uniqueIDs))
                return false;
            if (!RxNetMessageBase.Equals(currentlyUnredeemableVouchers, other.currentlyUnredeemableVouchers))
                return false;
            return true;
        }

        public override int GetHashCode()
        {
            // Seeded from the base hash, then mixed with each list in declaration order using the
            // same multiply-by-23 step.
            int hash = base.GetHashCode();
            hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(uniqueIDs);
            hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(currentlyUnredeemableVouchers);
            return hash;
        }
    }
}
