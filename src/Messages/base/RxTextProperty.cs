/*
 * Pairs two strings. value is encoded before key, so the wire order is the reverse of the field
 * declarations. Both fields vary in length, so neither contributes a constant size.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.@base
{
    public class RxTextProperty : RxNetMessageBase, IEquatable<RxTextProperty>
    {
        public string key;
        public string value;

        public const bool fixedSize = false;

        public RxTextProperty() 
        {
            
        }

        public override bool IsFixedSize { get { return false; } }

        public override int GetBinarySize(DateTime __referenceDate)
        {
            // Both fields are measured. There is no fixed part.
            return 
                GetSize_String(key) +
                GetSize_String(value);
        }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            // Because both fields are strings, swapping these writes without swapping the reads
            // would decode each field into the other without any error.
            Write_String(__data, value);
            Write_String(__data, key);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            value = Read_String(__data);
            key = Read_String(__data);
        }

        public override string ToString()
        {
            return "{ key = " + NullableToString(key) + "; value = " + NullableToString(value) + "; }";
        }

        public override bool Equals(object obj)
        {
            // Null and objects of other types give false.
            if (obj is RxTextProperty)
                return Equals((RxTextProperty)obj);
            else
                return false;
        }

        public bool Equals(RxTextProperty other)
        {
            // object.Equals on strings compares them ordinally and case-sensitively, and two nulls
            // compare equal.
            if (!object.Equals(key, other.key)) return false;
            if (!object.Equals(value, other.value)) return false;

            return true;
        }

        public override int GetHashCode()
        {
            int result = 17;

            // Seeds 17, then multiplies by 23 before each field's hash, key first, although value
            // is first on the wire.
            result = result * 23 + NullableGetHashCode(key);
            result = result * 23 + NullableGetHashCode(value);

            return result;
        }
    }
}
