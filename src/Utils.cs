using UnityEngine;

/// <summary>
/// Small static helpers used across the game.
/// </summary>
public static class Utils
{
    /// <summary>
    /// Moves from toward to by the fraction t (clamped to 0..1); once the result is within
    /// snapDistance of to, returns to itself, so that a repeated ease ends exactly on its target.
    /// </summary>
    public static float floatLerp(float from, float to, float t, float snapDistance)
    {
        float value = Mathf.Lerp(from, to, t);
        if (Mathf.Abs(to - value) < snapDistance)
        {
            value = to;
        }
        return value;
    }

    /// <summary>
    /// True when every character of the string is ASCII (code 0 to 127).
    /// </summary>
    public static bool IsStringASCIICharset(string value)
    {
        foreach (char c in value)
        {
            if (c > 127)
            {
                return false;
            }
        }
        return true;
    }
}
