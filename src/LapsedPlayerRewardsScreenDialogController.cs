using Assets.Scripts.Game.CalendarRewards;
using Messages.dailyloginrewards;

/// <summary>
/// The calendar of a player come back after a long absence, shown like the daily login calendar.
/// </summary>
public class LapsedPlayerRewardsScreenDialogController : DailyLoginRewardsScreenDialogController
{
    protected override RxDailyLoginRewards_CalendarData CalendarFromStatus(RxDailyLoginRewards_UpdateMessage status)
    {
        return status.lapsedLoginCalendar;
    }
}
