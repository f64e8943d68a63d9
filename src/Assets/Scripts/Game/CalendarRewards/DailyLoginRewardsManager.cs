using System.Collections.Generic;
using Messages.dailyloginrewards;
using Messages.debug;

namespace Assets.Scripts.Game.CalendarRewards
{
    /// <summary>
    /// Keeps the player's three login calendars (daily, new player, lapsed player) as the server
    /// last reported them. A report that says a reward was granted now queues a
    /// DailyLoginRewardsEvent, which the world map shows once the calendar is unlocked.
    /// </summary>
    public class DailyLoginRewardsManager
    {
        public enum CalendarTypes
        {
            DAILY,
            NEW_PLAYER,
            LAPSED_PLAYER
        }

        private RxDailyLoginRewards_UpdateMessage _status = new RxDailyLoginRewards_UpdateMessage();

        public void PlayerDidLogin()
        {
            CommsManager.Instance.AddServerMessageListener<RxDailyLoginRewards_UpdateMessage>(OnUpdateMessage);
            RequestRewardsData();
        }

        public void PlayerDidLogout()
        {
            CommsManager.Instance.RemoveServerMessageListener<RxDailyLoginRewards_UpdateMessage>(OnUpdateMessage);
        }

        private void RequestRewardsData()
        {
            CommsManager.Instance.RequestServerResponse<RxDailyLoginRewards_RewardsDataResponse>(new RxDailyLoginRewards_RewardsDataRequest(), (bool receivedResponse, RxDailyLoginRewards_RewardsDataResponse response) =>
            {
                if (receivedResponse && response.success)
                {
                    OnUpdateMessage(response.status);
                }
            }, false, 10f);
        }

        private void OnUpdateMessage(RxDailyLoginRewards_UpdateMessage msg)
        {
            _status = msg;

            if (msg.dailyLoginRewardGrantedNow || msg.newPlayerRewardGrantedNow || msg.lapsedRewardGrantedThisLogin)
            {
                ClientAccountData.LocalPlayer.clientNotifsManager.AddNotif(new DailyLoginRewardsEvent(msg.newPlayerRewardGrantedNow, msg.lapsedRewardGrantedThisLogin));
            }
        }

        /// <summary>
        /// A calendar unlocks with the same story node as its main HUD button, set per calendar in
        /// the game definitions.
        /// </summary>
        public bool CalendarUnlocked(CalendarTypes calendarType)
        {
            string prefix = "main_hud_daily_login";
            if (calendarType == CalendarTypes.NEW_PLAYER)
            {
                prefix = "main_hud_new_login";
            }
            else if (calendarType == CalendarTypes.LAPSED_PLAYER)
            {
                prefix = "main_hud_lapsed_login";
            }

            string storyKeyUnlock = GameDataManager.gameDefs.GetString(prefix + "_unlock_story_key");
            int nodeIndexUnlock = GameDataManager.gameDefs.GetInt(prefix + "_unlock_node_index");
            return ClientAccountData.LocalPlayer.worldMap.HasStoryNodeUnlocked(storyKeyUnlock, nodeIndexUnlock);
        }

        public bool HasDailyLoginCalendar()
        {
            return !string.IsNullOrEmpty(_status.dailyLoginCalendar.currentCalendarId);
        }

        /// <summary>
        /// A player with no new player calendar has nothing left to complete.
        /// </summary>
        public bool HasCompletedNewPlayerCalendar()
        {
            return !HasCalendarRewardsLeft(_status.newPlayerCalendar);
        }

        public bool HasActiveLapsedPlayerCalendar()
        {
            return HasCalendarRewardsLeft(_status.lapsedLoginCalendar);
        }

        /// <summary>
        /// A calendar has one reward row per day; it is used up once that many have been granted.
        /// </summary>
        private bool HasCalendarRewardsLeft(RxDailyLoginRewards_CalendarData calendar)
        {
            if (string.IsNullOrEmpty(calendar.currentCalendarId) || !GameDataManager.calendarRewardsData.ContainsKey(calendar.currentCalendarId))
            {
                return false;
            }

            List<CSVDataRow> days = GameDataManager.calendarRewardsData[calendar.currentCalendarId];
            return calendar.numGranted < days.Count;
        }

        public void DebugResetRewards()
        {
            CommsManager.Instance.RequestServerResponse<RxDebug_ResetDailyLoginRewardsResponse>(new RxDebug_ResetDailyLoginRewardsRequest(), (bool receivedResponse, RxDebug_ResetDailyLoginRewardsResponse response) =>
            {
                if (receivedResponse && response.success)
                {
                    RequestRewardsData();
                }
            }, true, 10f);
        }
    }
}
