/*
 * Holds a two-float position and encodes x and then y in a constant number of bytes. Size,
 * encoding and hashing all take x first.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.@base
{
    public class RxPosition : RxNetMessageBase, IEquatable<RxPosition>
    {
        public float x;
        public float y;

        /// <summary>
        /// Covers both coordinates. Elsewhere here a single float field is counted as 4, which is
        /// consistent with two floats taking 8.
        /// </summary>
        public const int binarySize = 8;
        public const bool fixedSize = true;

        public RxPosition() 
        {
            
        }

        public override bool IsFixedSize { get { return true; } }

        public override int GetBinarySize(DateTime __referenceDate)
        {
            return binarySize;
        }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            // x goes before y, and FromBinary reads them in the same order.
            Write_float(__data, x);
            Write_float(__data, y);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            x = Read_float(__data);
            y = Read_float(__data);
        }

        public override string ToString()
        {
            return "{ x = " + NullableToString(x) + "; y = " + NullableToString(y) + "; }";
        }

        public override bool Equals(object obj)
        {
            // Null and objects of other types give false.
            if (obj is RxPosition)
                return Equals((RxPosition)obj);
            else
                return false;
        }

        public bool Equals(RxPosition other)
        {
            // Boxed float comparison through object.Equals treats NaN as equal to NaN.
            if (!object.Equals(x, other.x)) return false;
            if (!object.Equals(y, other.y)) return false;

            return true;
        }

        public override int GetHashCode()
        {
            int result = 17;

            // Example: (17 × 23 + hash(x)) × 23 + hash(y) = 8993 + 23·hash(x) + hash(y), so
            // exchanging x and y usually changes the hash.
            result = result * 23 + NullableGetHashCode(x);
            result = result * 23 + NullableGetHashCode(y);

            return result;
        }
    }
}
