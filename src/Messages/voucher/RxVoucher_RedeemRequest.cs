/*
 * Defines the request that asks to redeem vouchers, identified on the wire by message ID 8840. Its
 * whole payload is one list of voucher keys, so sizing, writing and reading each defer to the
 * RxGukey array helpers.
 */
using System;
using System.IO;
using Engine.Network;
using System.Collections.Generic;

namespace Messages.voucher
{
    public class RxVoucher_RedeemRequest : RxNetMessageBase, IEquatable<RxVoucher_RedeemRequest>
    {
        /// <summary>
        /// Starts as an empty list; FromBinary replaces it with a new list read from the stream.
        /// </summary>
        public List<RxGukey> uniqueIDs = new List<RxGukey>();

        public const ushort messageId = 8840;
        public override ushort Id { get { return messageId; } }

        public const bool fixedSize = false;
        public override bool IsFixedSize { get { return fixedSize; } }

        public override int GetBinarySize(DateTime __referenceDate)
        {
            // The size is the encoded array alone, since this message writes no other fields.
            return  RxNetMessageBase.GetSize_RxGukey_array(uniqueIDs);
        }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            RxNetMessageBase.Write_RxGukey_array(__data, uniqueIDs);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            uniqueIDs = RxNetMessageBase.Read_RxGukey_array(__data);
        }

        public override string ToString()
        {
            return "{ " +
               "uniqueIDs = " + RxNetMessageBase.NullableToString(uniqueIDs) + "; " +
               "}";
        }
        public override bool Equals(object obj)
        {
            if (obj is RxVoucher_RedeemRequest)
                return Equals((RxVoucher_RedeemRequest)obj);
            return false;
        }
        /// <summary>
        /// Compares only the ID list, item by item.
        /// </summary>
        public bool Equals(RxVoucher_RedeemRequest other)
        {
            // Compares the lists through the helper rather than by reference, so two requests
            // holding the same IDs are equal.
            if (!RxNetMessageBase.Equals(uniqueIDs, other.uniqueIDs))
                return false;
            return true;
        }

        public override int GetHashCode()
        {
            // With a single field the hash is 17 * 23 + h = 391 + h, where h is the hash the
            // helper gives for the list.
            int hash = 17;
            hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(uniqueIDs);
            return hash;
        }
    }
}
