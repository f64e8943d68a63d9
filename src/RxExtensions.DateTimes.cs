/*
 * Converts DateTime values to time spans and timestamps measured from the start of 1970, and gives
 * the seconds elapsed from a date until now.
 */
using System;

public static partial class RxExtensions {
    static DateTime m_unixEpochTimeSeconds = new DateTime(1970, 1, 1);

    public static TimeSpan GetTimeSpanUTC(this DateTime dateTime) {
        return dateTime.ToUniversalTime().Subtract(m_unixEpochTimeSeconds);
    }

    /// <summary>
    /// This returns milliseconds since the epoch; GetUnixTimeStampUTCSeconds gives whole seconds.
    /// </summary>
    public static long GetUnixTimeStampUTC(this DateTime dateTime) {
        var span = dateTime.GetTimeSpanUTC();
        var unixTimeStamp = (long)span.TotalMilliseconds;
        return unixTimeStamp;
    }
    
    public static long GetUnixTimeStampUTCSeconds(this DateTime dateTime) {
        var span = dateTime.GetTimeSpanUTC();
        var unixTimeStamp = (long)span.TotalSeconds;
        return unixTimeStamp;
    }

    /// <summary>
    /// Uses raw ticks with no conversion to UTC, so a local time is off by its zone offset. The
    /// integer division drops any fraction of a second.
    /// </summary>
    public static long GetUnixTimeStamp(this DateTime dateTime) {
        return (dateTime.Ticks - m_unixEpochTimeSeconds.Ticks) / TimeSpan.TicksPerSecond;
    }

    public static double GetSecondsSinceNow(this DateTime date) {
        return DateTime.Now.Subtract(date).TotalSeconds;
    }

    public static double GetSecondsSinceUTCNow(this DateTime date) {
        return DateTime.UtcNow.Subtract(date).TotalSeconds;
    }

    public static bool LaterThan(this DateTime a, DateTime b) {
        return a > b;
    }
}
