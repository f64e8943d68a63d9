/*
 * Asks the server to store a value under a key. Its whole body is one RxDataSilo_KeyValuePair, so
 * sizing, writing, reading, equality and hashing all pass straight through to that pair.
 */
using System;
using System.IO;
using UnityEngine;
using Engine.Network;

namespace Messages.datasilo
{
    public class RxDataSilo_SetValueForKeyRequest : RxNetMessageBase, IEquatable<RxDataSilo_SetValueForKeyRequest>
    {
        public const ushort messageId = 46022;
        public const bool fixedSize = false;

        /// <summary>
        /// Created up front; the caller fills key and value before sending, and FromBinary fills it
        /// in place.
        /// </summary>
        public RxDataSilo_KeyValuePair kvPair = new RxDataSilo_KeyValuePair();

        // Computed
        public override bool IsFixedSize {
            get {
                return fixedSize;
            }
        }

        /// <summary>
        /// The size is just the pair's size, the encoded lengths of its two strings.
        /// </summary>
        public override int GetBinarySize(DateTime __referenceDate)
        {
	        	int size = 0;

	        size += kvPair.GetBinarySize(__referenceDate);

	        return size;
        }

        public override ushort Id {
            get {
                return 46022;
            }
        }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
		      // The pair writes its value and then its key; this class adds no other bytes.
		      kvPair.ToBinary(__data, __referenceDate);

        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
	        kvPair.FromBinary(__data, __referenceDate);

        }

        public override string ToString()
        {
            return ("{ "
            + "kvPair = " + NullableToString(kvPair) + "; "
            + "}");
        }

        // Equals Overrides
        public override bool Equals(object obj)
        {
            if (obj is RxDataSilo_SetValueForKeyRequest) {
                return Equals((RxDataSilo_SetValueForKeyRequest)obj);
            }

            return false;
        }

        /// <summary>
        /// Two requests are equal when their pairs have the same key and value.
        /// </summary>
        public bool Equals(RxDataSilo_SetValueForKeyRequest other)
        {
            if (!object.Equals(kvPair, other.kvPair)) {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            int hash = 17;

            // Hashes only the pair, matching what Equals compares.
            hash = (hash * 23) + NullableGetHashCode(kvPair);

            return hash;
        }
    }
}
