/*
 * Holds a read-only pair of used and available memory figures in megabytes, compared by value on
 * both fields, with ERROR as a value whose fields are both NaN.
 */
using System.Security.Cryptography;
using UnityEngine;

public struct MemoryUsageStatistics
{
    public readonly float usedMegs;
    public readonly float availableMegs;

    public MemoryUsageStatistics( float used, float avail ) { usedMegs = used; availableMegs = avail; }

    public static readonly MemoryUsageStatistics ERROR = new MemoryUsageStatistics( float.NaN, float.NaN );

    public override int GetHashCode()
    {
        // Truncates both figures to int before mixing, so used 3.9 and available 2 give (3 << 17)
        // ^ 2 = 393218.
        return ( (int)usedMegs << 17 ) ^ ( (int)availableMegs );
    }

    public override bool Equals( object otherObj )
    {
        // Rejects null and objects of any other type before unboxing.
        return ( otherObj is MemoryUsageStatistics ) && Equals( (MemoryUsageStatistics)otherObj );
    }

    public bool Equals( MemoryUsageStatistics memUsage )
    {
        return this == memUsage;
    }

    public static bool operator ==( MemoryUsageStatistics lhs, MemoryUsageStatistics rhs )
    {
        return lhs.usedMegs == rhs.usedMegs && lhs.availableMegs == rhs.availableMegs;
    }

    public static bool operator !=( MemoryUsageStatistics lhs, MemoryUsageStatistics rhs )
    {
        return !( lhs == rhs );
    }
}
