namespace Braredex.Tracker.Client.ValueObjects
{
    /// <summary>
    /// Why a user update is sent. Unknown is zero and is therefore never written.
    /// </summary>
    public enum TrackerUserUpdateReason
    {
        Unknown = 0,
        LevelUp = 1,
        GuildJoin = 2,
        TutorialComplete = 3,
        InitiateCheckout = 4,
        Deposit = 5,
        DepositHistory = 6
    }
}
