/*
 * Pairs a string key with a list of floats and encodes the key and then the list. The size depends
 * on both the key's length and the number of values. The list starts empty rather than null, so a
 * fresh instance can be sized, written and hashed without setting values first.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Engine.Network;

namespace Messages.@base
{
    public class RxFloatListProperty : RxNetMessageBase, IEquatable<RxFloatListProperty>
    {
        public string key;
        public List<float> values = new List<float>();

        public const bool fixedSize = false;

        public RxFloatListProperty() 
        {
            
        }

        public override bool IsFixedSize { get { return false; } }

        public override int GetBinarySize(DateTime __referenceDate)
        {
            // Both parts vary in length, so the size is just the sum of the two measured parts,
            // with no constant term.
            return 
                GetSize_String(key) +
                GetSize_float_array(values);
        }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            Write_String(__data, key);
            Write_float_array(__data, values);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            key = Read_String(__data);
            // Replaces the list with the one Read_float_array returns instead of adding to the
            // existing list. Outside references to the old list do not see the decoded values.
            values = Read_float_array(__data);
        }

        public override string ToString()
        {
            return "{ key = " + NullableToString(key) + "; values = " + NullableToString(values) + "; }";
        }

        public override bool Equals(object obj)
        {
            // Null and objects of other types give false.
            if (obj is RxFloatListProperty)
                return Equals((RxFloatListProperty)obj);
            else
                return false;
        }

        /// <summary>
        /// The key is compared by string value. The values field is compared element by element.
        /// </summary>
        public bool Equals(RxFloatListProperty other)
        {
            if (!object.Equals(key, other.key)) return false;
            if (!RxNetMessageBase.Equals(values, other.values)) return false;

            return true;
        }

        public override int GetHashCode()
        {
            int result = 17;

            // Seeds 17, then multiplies by 23 before each field hash, key first and then values.
            result = result * 23 + NullableGetHashCode(key);
            result = result * 23 + NullableGetHashCode(values);

            return result;
        }
    }
}
