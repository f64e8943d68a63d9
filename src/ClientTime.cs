using System;
using Messages.account;

/// <summary>
/// The client's view of the server clock. SyncClientTime asks the server for its time and keeps
/// the difference to the device clock, so CurrentTime is the server's UTC time even when the
/// device clock is wrong. Until the first sync it is the device's UTC time.
/// </summary>
public static class ClientTime
{
    public delegate void OnClientTimeSynced(bool success);

    /// <summary>
    /// Server time minus device time, as of the last successful sync.
    /// </summary>
    private static TimeSpan s_offsetFromDevice = TimeSpan.Zero;

    /// <summary>
    /// The debug offset the server adds to its own clock for this player, already included in
    /// the server time it reports.
    /// </summary>
    private static int s_debugOffsetSeconds = 0;

    public static DateTime CurrentTime()
    {
        return DateTime.UtcNow + s_offsetFromDevice;
    }

    public static int DEBUG_GetOffsetSeconds()
    {
        return s_debugOffsetSeconds;
    }

    /// <summary>
    /// On failure the previous offset is kept. The callback may be null.
    /// </summary>
    public static void SyncClientTime(OnClientTimeSynced callback)
    {
        CommsManager.Instance.RequestServerResponse<RxAccount_DateResponse>(new RxAccount_DateRequest(), (bool success, RxAccount_DateResponse response) =>
        {
            bool synced = success && response.success;
            if (synced)
            {
                s_offsetFromDevice = TimeTools.JavaMillisecondsToDateTime(response.dateMS) - DateTime.UtcNow;
                s_debugOffsetSeconds = response.offsetSeconds_DEBUG;
            }
            else
            {
                RxLog.Warning("Unable to sync the client time with the server", RxLog.ReportingMethod.LocalOnly);
            }

            if (callback != null)
            {
                callback(synced);
            }
        }, false);
    }
}
