namespace Braredex.Tracker.Client.ValueObjects
{
    /// <summary>
    /// The device platform of a client. Unknown is zero and is therefore never written.
    /// </summary>
    public enum TrackerPlatformId
    {
        Unknown = 0,
        Ios = 1,
        Android = 2
    }
}
