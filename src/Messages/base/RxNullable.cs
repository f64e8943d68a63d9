/*
 * Wraps one boolean flag as a fixed-size message, so callers can size it without reading its
 * value.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.@base
{
    public class RxNullable : RxNetMessageBase, IEquatable<RxNullable>
    {
        public bool isNull;

        /// <summary>
        /// Returned by GetBinarySize for every instance. It has to match what Write_boolean emits
        /// for isNull, or the sizes computed for enclosing data drift from the bytes written.
        /// </summary>
        public const int binarySize = 1;
        /// <summary>
        /// Agrees with IsFixedSize.
        /// </summary>
        public const bool fixedSize = true;

        public RxNullable() 
        {
            
        }

        public override bool IsFixedSize { get { return true; } }

        public override int GetBinarySize(DateTime __referenceDate)
        {
            return binarySize;
        }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            Write_boolean(__data, isNull);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            isNull = Read_boolean(__data);
        }

        public override string ToString()
        {
            return "{ isNull = " + NullableToString(isNull) + "; }";
        }

        public override bool Equals(object obj)
        {
            // Null and objects of other types give false.
            if (obj is RxNullable)
                return Equals((RxNullable)obj);
            else
                return false;
        }

        public bool Equals(RxNullable other)
        {
            if (!object.Equals(isNull, other.isNull)) return false;

            return true;
        }

        public override int GetHashCode()
        {
            int result = 17;

            // Example: the result is 17 × 23 + hash(isNull), that is 391 + hash(isNull).
            result = result * 23 + NullableGetHashCode(isNull);

            return result;
        }
    }
}
