/*
 * Requests the value stored under one data silo key. Its whole body is the key string, so its
 * size, written bytes and equality all depend on that one field alone.
 */
using System;
using System.IO;
using UnityEngine;
using Engine.Network;

namespace Messages.datasilo
{
    public class RxDataSilo_GetValueForKeyRequest : RxNetMessageBase, IEquatable<RxDataSilo_GetValueForKeyRequest>
    {
        public const ushort messageId = 26195;
        public const bool fixedSize = false;

        /// <summary>
        /// The only payload; it is not set in this class, so the sender must assign it before
        /// serializing.
        /// </summary>
        public string key;

        // Computed
        public override bool IsFixedSize {
            get {
                return fixedSize;
            }
        }

        /// <summary>
        /// The size is just the encoded size of key, so it grows with the key's length.
        /// </summary>
        public override int GetBinarySize(DateTime __referenceDate)
        {
		        	int size = 0;

		        size += GetSize_String(key);

        	  	return size;
        }

        public override ushort Id {
            get {
                return 26195;
            }
        }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
		        // The whole body is the key string; FromBinary reads back exactly this one string.
		        Write_String(__data, key);

        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
	        key = Read_String(__data);

        }

        public override string ToString()
        {
            return ("{ "
            + "key = " + NullableToString(key) + "; "
            + "}");
        }

        // Equals Overrides
        public override bool Equals(object obj)
        {
            if (obj is RxDataSilo_GetValueForKeyRequest) {
                return Equals((RxDataSilo_GetValueForKeyRequest)obj);
            }

            return false;
        }

        /// <summary>
        /// Two requests are equal exactly when their keys are equal, and the comparison is case
        /// sensitive.
        /// </summary>
        public bool Equals(RxDataSilo_GetValueForKeyRequest other)
        {
            if (!object.Equals(key, other.key)) {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            int hash = 17;

            // Hashes the key alone, which keeps the hash consistent with Equals.
            hash = (hash * 23) + NullableGetHashCode(key);

            return hash;
        }
    }
}
