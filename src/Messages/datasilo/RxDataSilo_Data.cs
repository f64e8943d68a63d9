/*
 * Holds a set of key–value entries as a list of RxDataSilo_KeyValuePair, serialized as one object
 * array. It has no message id; RxDataSilo_GetAllDataResponse embeds it. The size, write and read
 * helpers from RxNetMessageBase handle the array framing, and each element serializes itself.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using Engine.Network;

namespace Messages.datasilo
{
    public class RxDataSilo_Data : RxNetMessageBase, IEquatable<RxDataSilo_Data>
    {
        public const bool fixedSize = false;

        public List<RxDataSilo_KeyValuePair> kvPairs = new List<RxDataSilo_KeyValuePair>();

        // Computed
        public override bool IsFixedSize {
            get {
                return fixedSize;
            }
        }

        /// <summary>
        /// The array size comes from the helper, which is given the reference date so it can size
        /// each element.
        /// </summary>
        public override int GetBinarySize(DateTime __referenceDate)
        {
	        	int size = 0;

	        size += GetSize_object_array(kvPairs, __referenceDate);

	        return size;
        }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
	      Write_object_array(__data, kvPairs, __referenceDate);

        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
	        // Assigns a new list returned by the helper rather than filling the existing one, so
	        // code still holding the old list will not see the new entries.
	        kvPairs = Read_object_array<RxDataSilo_KeyValuePair>(__data, __referenceDate);

        }

        public override string ToString()
        {
            return ("{ "
            + "kvPairs = " + NullableToString(kvPairs) + "; "
            + "}");
        }

        // Equals Overrides
        public override bool Equals(object obj)
        {
            if (obj is RxDataSilo_Data) {
                return Equals((RxDataSilo_Data)obj);
            }

            return false;
        }

        /// <summary>
        /// Uses RxNetMessageBase.Equals for the list, because object.Equals on two List instances
        /// compares only references.
        /// </summary>
        public bool Equals(RxDataSilo_Data other)
        {
            if (!RxNetMessageBase.Equals(kvPairs, other.kvPairs)) {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            int hash = 17;

            hash = (hash * 23) + NullableGetHashCode(kvPairs);

            return hash;
        }
    }
}
