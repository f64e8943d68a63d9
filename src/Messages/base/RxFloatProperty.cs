/*
 * Pairs a string key with a single float. The value is encoded before the key, the reverse of the
 * field declarations and of the size expression.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.@base
{
    public class RxFloatProperty : RxNetMessageBase, IEquatable<RxFloatProperty>
    {
        public string key;
        public float value;

        public const bool fixedSize = false;

        public RxFloatProperty() 
        {
            
        }

        public override bool IsFixedSize { get { return false; } }

        public override int GetBinarySize(DateTime __referenceDate)
        {
            // The constant 4 covers value. Only key varies in size.
            return 
                GetSize_String(key) +
                4;
        }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            // The float goes first on the wire and FromBinary reads it first, so the two methods
            // must change together.
            Write_float(__data, value);
            Write_String(__data, key);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            value = Read_float(__data);
            key = Read_String(__data);
        }

        public override string ToString()
        {
            return "{ key = " + NullableToString(key) + "; value = " + NullableToString(value) + "; }";
        }

        public override bool Equals(object obj)
        {
            // Null and objects of other types give false.
            if (obj is RxFloatProperty)
                return Equals((RxFloatProperty)obj);
            else
                return false;
        }

        public bool Equals(RxFloatProperty other)
        {
            if (!object.Equals(key, other.key)) return false;
            // Comparing boxed floats through object.Equals uses float Equals, which treats NaN as
            // equal to NaN, unlike the == operator.
            if (!object.Equals(value, other.value)) return false;

            return true;
        }

        public override int GetHashCode()
        {
            int result = 17;

            // Example: (17 × 23 + hash(key)) × 23 + hash(value), with wraparound on overflow.
            result = result * 23 + NullableGetHashCode(key);
            result = result * 23 + NullableGetHashCode(value);

            return result;
        }
    }
}
