/*
 * Pairs a string key with a list of ints and encodes the key and then the list. The size depends
 * on the key's length and the list's length. Equality and hashing take both fields in the same
 * order.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Engine.Network;

namespace Messages.@base
{
    public class RxListProperty : RxNetMessageBase, IEquatable<RxListProperty>
    {
        public string key;
        /// <summary>
        /// Starts as an empty list, so sizing, writing or hashing a new instance does not meet a
        /// null list.
        /// </summary>
        public List<int> values = new List<int>();

        public const bool fixedSize = false;

        public RxListProperty() 
        {
            
        }

        public override bool IsFixedSize { get { return false; } }

        public override int GetBinarySize(DateTime __referenceDate)
        {
            // Both parts vary, so the size is the sum of the two measured parts.
            return 
                GetSize_String(key) +
                GetSize_int32_array(values);
        }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            Write_String(__data, key);
            Write_int32_array(__data, values);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            key = Read_String(__data);
            // Replaces the list with the one Read_int32_array returns rather than filling the
            // existing list, so outside references to the old list keep their old contents.
            values = Read_int32_array(__data);
        }

        public override string ToString()
        {
            return "{ key = " + NullableToString(key) + "; values = " + NullableToString(values) + "; }";
        }

        public override bool Equals(object obj)
        {
            // Null and objects of other types give false.
            if (obj is RxListProperty)
                return Equals((RxListProperty)obj);
            else
                return false;
        }

        /// <summary>
        /// The key is compared by string value. Lists are compared element by element.
        /// </summary>
        public bool Equals(RxListProperty other)
        {
            if (!object.Equals(key, other.key)) return false;
            if (!RxNetMessageBase.Equals(values, other.values)) return false;

            return true;
        }

        public override int GetHashCode()
        {
            int result = 17;

            // Seeds 17, then multiplies by 23 before adding each field's hash, key first.
            result = result * 23 + NullableGetHashCode(key);
            result = result * 23 + NullableGetHashCode(values);

            return result;
        }
    }
}
