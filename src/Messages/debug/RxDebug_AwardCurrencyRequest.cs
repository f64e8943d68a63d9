/*
 * A request whose body is a list of currency pairs naming the amounts to award. The list is
 * written and read as one object array through the RxNetMessageBase helpers, and each
 * RxCurrency_Pair serializes itself.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using Engine.Network;

namespace Messages.debug
{
    public class RxDebug_AwardCurrencyRequest : RxNetMessageBase, IEquatable<RxDebug_AwardCurrencyRequest>
    {
        public const ushort messageId = 27063;
        public const bool fixedSize = false;

        /// <summary>
        /// Starts empty; an empty list still goes out as an array with no elements.
        /// </summary>
        public List<Messages.currency.RxCurrency_Pair> currencyAmount = new List<Messages.currency.RxCurrency_Pair>();

        // Computed
        public override bool IsFixedSize {
            get {
                return fixedSize;
            }
        }

        public override int GetBinarySize(DateTime __referenceDate)
        {
	        	int size = 0;

	        // The array size comes from the helper, which receives the reference date so it can
	        // size each pair.
	        size += GetSize_object_array(currencyAmount, __referenceDate);

	        return size;
        }

        public override ushort Id {
            get {
                return 27063;
            }
        }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
	      Write_object_array(__data, currencyAmount, __referenceDate);

        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
	        // Replaces the list with the new one returned by the helper, so references to the old
	        // list do not see the received pairs.
	        currencyAmount = Read_object_array<Messages.currency.RxCurrency_Pair>(__data, __referenceDate);

        }

        public override string ToString()
        {
            return ("{ "
            + "currencyAmount = " + NullableToString(currencyAmount) + "; "
            + "}");
        }

        // Equals Overrides
        public override bool Equals(object obj)
        {
            if (obj is RxDebug_AwardCurrencyRequest) {
                return Equals((RxDebug_AwardCurrencyRequest)obj);
            }

            return false;
        }

        public bool Equals(RxDebug_AwardCurrencyRequest other)
        {
            // Compares the lists through RxNetMessageBase.Equals, because object.Equals on two
            // List instances compares only references.
            if (!RxNetMessageBase.Equals(currencyAmount, other.currencyAmount)) {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            int hash = 17;

            // Hashes only the list, matching what Equals compares.
            hash = (hash * 23) + NullableGetHashCode(currencyAmount);

            return hash;
        }
    }
}
