namespace Braredex.Tracker.Client.ValueObjects
{
    /// <summary>
    /// Why a user update is sent. None casts to 0, which the writer leaves out.
    /// </summary>
    public enum TrackerUserUpdateReason
    {
        None = 0
    }
}
