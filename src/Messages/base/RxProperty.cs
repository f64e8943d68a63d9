/*
 * Pairs a string key with one int and encodes the key and then the value, which matches the
 * declaration order. The size is the key's measured size plus a fixed part for the int.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.@base
{
    public class RxProperty : RxNetMessageBase, IEquatable<RxProperty>
    {
        public string key;
        public int value;

        public const bool fixedSize = false;

        public RxProperty() 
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
            // The key goes first and FromBinary reads it first, so the two methods must change
            // together.
            Write_String(__data, key);
            Write_int32(__data, value);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            key = Read_String(__data);
            value = Read_int32(__data);
        }

        public override string ToString()
        {
            return "{ key = " + NullableToString(key) + "; value = " + NullableToString(value) + "; }";
        }

        public override bool Equals(object obj)
        {
            // Null and objects of other types give false.
            if (obj is RxProperty)
                return Equals((RxProperty)obj);
            else
                return false;
        }

        public bool Equals(RxProperty other)
        {
            if (!object.Equals(key, other.key)) return false;
            if (!object.Equals(value, other.value)) return false;

            return true;
        }

        public override int GetHashCode()
        {
            int result = 17;

            // Seeds 17, then multiplies by 23 before each field's hash, key first.
            result = result * 23 + NullableGetHashCode(key);
            result = result * 23 + NullableGetHashCode(value);

            return result;
        }
    }
}
