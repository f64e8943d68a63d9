using UnityEngine;

public static partial class RxExtensions {
    /// <summary>
    /// Helper Method to test a bit in an integer to a bool
    /// </summary>
    /// <param name="bitIndex">bitIndex must be less than 32</param>
    /// <returns>true if the bit at index is set</returns>
    public static bool IsBitSet(this int field, int bitIndex){
        // Bit 31 is the sign bit, so a set bit 31 makes the result negative and this returns false
        // for it; a C# shift also only uses the low five bits of bitIndex, so 33 acts as 1.
        return (field & (1 << bitIndex)) > 0;
    }

    public static bool IsMaskSet(this int field, int mask){
        // An empty mask (0) always counts as set, and every bit in the mask must be present, e.g.
        // 0b1011 with mask 0b0011 is true.
        return (field & mask) == mask;
    }

    public static int MaskWithBitSet(this int field, int bitIndex){
        return MaskWithMaskSet(field, 1 << bitIndex);
    }

    public static int MaskWithMaskSet(this int field, int mask){
        return field | mask;
    }

    public static int MaskWithBitSetTo(this int field, int bitIndex, bool value){
        return MaskWithMaskSetTo(field, 1 << bitIndex, value);
    }

    public static int MaskWithMaskSetTo(this int field, int mask, bool value){
        if (value){
            return field | mask;
        }

        // Clears exactly the mask bits and keeps the rest, e.g. 0b1111 with mask 0b0101 gives
        // 0b1010.
        return field & ~mask;
    }
}
