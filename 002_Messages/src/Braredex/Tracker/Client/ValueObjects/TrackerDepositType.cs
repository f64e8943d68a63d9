namespace Braredex.Tracker.Client.ValueObjects
{
    /// <summary>
    /// The kind of a deposit. None casts to 0, which the writer leaves out.
    /// </summary>
    public enum TrackerDepositType
    {
        None = 0
    }
}
