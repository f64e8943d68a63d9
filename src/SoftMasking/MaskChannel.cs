/*
 * Color constants that select channels by weight: alpha, red, green and blue each set one
 * component to 1, and gray gives one third to each of red, green and blue with zero alpha.
 */
using UnityEngine;

namespace SoftMasking
{
    public static class MaskChannel
    {
        public static Color alpha = new Color(0, 0, 0, 1);
        public static Color red   = new Color(1, 0, 0, 0);
        public static Color green = new Color(0, 1, 0, 0);
        public static Color blue  = new Color(0, 0, 1, 0);
        public static Color gray  = new Color(1, 1, 1, 0) / 3;
    }
}
