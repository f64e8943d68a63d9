/*
 * One string key and its string value, serialized as two strings with the value first and the key
 * second. It has no message id of its own and travels inside the get and set messages and the
 * RxDataSilo_Data list.
 */
using System;
using System.IO;
using UnityEngine;
using Engine.Network;

namespace Messages.datasilo
{
    public class RxDataSilo_KeyValuePair : RxNetMessageBase, IEquatable<RxDataSilo_KeyValuePair>
    {
        public const bool fixedSize = false;

        public string key;
        public string value;

        // Computed
        public override bool IsFixedSize {
            get {
                return fixedSize;
            }
        }

        /// <summary>
        /// The size is the sum of both strings' encoded sizes, so it depends on their lengths.
        /// </summary>
        public override int GetBinarySize(DateTime __referenceDate)
        {
        	  int size = 0;

	        size += GetSize_String(key);
        	    size += GetSize_String(value);

        	  	  return size;
        }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
        	      // The value is written before the key, the reverse of the declaration order;
        	      // FromBinary reads in this same order.
        	      Write_String(__data, value);
	        Write_String(__data, key);

        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
        	     // Mirrors ToBinary by reading value first; reading key first would swap the two
        	     // strings.
        	     value = Read_String(__data);
	        key = Read_String(__data);

        }

        public override string ToString()
        {
            return ("{ "
            + "key = " + NullableToString(key) + "; "
            + "value = " + NullableToString(value) + "; "
            + "}");
        }

        // Equals Overrides
        public override bool Equals(object obj)
        {
            if (obj is RxDataSilo_KeyValuePair) {
                return Equals((RxDataSilo_KeyValuePair)obj);
            }

            return false;
        }

        /// <summary>
        /// Both key and value must match, compared case sensitively.
        /// </summary>
        public bool Equals(RxDataSilo_KeyValuePair other)
        {
            if (!object.Equals(key, other.key)) {
                return false;
            }

            if (!object.Equals(value, other.value)) {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            int hash = 17;

            hash = (hash * 23) + NullableGetHashCode(key);
            hash = (hash * 23) + NullableGetHashCode(value);

            return hash;
        }
    }
}
