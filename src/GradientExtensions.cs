using UnityEngine;

public static class GradientExtensions {
    /// <summary>
    /// Makes the gradient a plain blend from startColor (time 0) to endColor (time 1), alpha
    /// included.
    /// </summary>
    public static void setColors(this Gradient gradient, Color startColor, Color endColor) {
        gradient.SetKeys(
            new GradientColorKey[] { new GradientColorKey(startColor, 0f), new GradientColorKey(endColor, 1f) },
            new GradientAlphaKey[] { new GradientAlphaKey(startColor.a, 0f), new GradientAlphaKey(endColor.a, 1f) });
    }
}
