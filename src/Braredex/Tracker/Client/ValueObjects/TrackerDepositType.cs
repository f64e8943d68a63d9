namespace Braredex.Tracker.Client.ValueObjects
{
    /// <summary>
    /// How a deposit was paid. Unknown is zero and is therefore never written.
    /// </summary>
    public enum TrackerDepositType
    {
        Unknown = 0,
        InAppPurchase = 1
    }
}
