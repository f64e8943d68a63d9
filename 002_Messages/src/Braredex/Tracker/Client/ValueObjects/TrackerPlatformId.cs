namespace Braredex.Tracker.Client.ValueObjects
{
    /// <summary>
    /// The platform a client info is sent from. Unknown casts to 0, which the writer leaves out.
    /// </summary>
    public enum TrackerPlatformId
    {
        Unknown = 0,
        Android = 1,
        Ios = 2
    }
}
