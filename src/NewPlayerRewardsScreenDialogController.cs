using Assets.Scripts.Game.CalendarRewards;
using Messages.dailyloginrewards;

/// <summary>
/// The new player calendar, shown like the daily login calendar.
/// </summary>
public class NewPlayerRewardsScreenDialogController : DailyLoginRewardsScreenDialogController
{
    protected override RxDailyLoginRewards_CalendarData CalendarFromStatus(RxDailyLoginRewards_UpdateMessage status)
    {
        return status.newPlayerCalendar;
    }
}
