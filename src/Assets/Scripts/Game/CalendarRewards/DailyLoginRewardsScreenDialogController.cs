using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Core_Library.Screen_Management;
using Messages.dailyloginrewards;
using UnityEngine;

namespace Assets.Scripts.Game.CalendarRewards
{
    /// <summary>
    /// The login calendar: one place per day with that day's reward, the days granted so far
    /// marked as claimed. The calendar and how far the player is through it come from the server
    /// when the dialog opens. The daily calendar is shown here; the new player and lapsed player
    /// dialogs show theirs.
    /// </summary>
    public class DailyLoginRewardsScreenDialogController : ScreenDialogController
    {
        [Tooltip("One per day of the calendar, in order.")]
        public List<RewardItemVis> dayRewards = new List<RewardItemVis>();

        [Tooltip("One per day, shown once that day's reward has been granted.")]
        public List<GameObject> dayClaimedMarks = new List<GameObject>();

        [Tooltip("Seconds before the reward granted today is marked as claimed.")]
        public float newRewardMarkDelay = 0.5f;

        private bool _animateNewReward;

        /// <summary>
        /// The calendar this dialog shows, out of the player's calendars.
        /// </summary>
        protected virtual RxDailyLoginRewards_CalendarData CalendarFromStatus(RxDailyLoginRewards_UpdateMessage status)
        {
            return status.dailyLoginCalendar;
        }

        public override void BeginScreen()
        {
            base.BeginScreen();
            CommsManager.Instance.RequestServerResponse<RxDailyLoginRewards_RewardsDataResponse>(new RxDailyLoginRewards_RewardsDataRequest(), (bool receivedResponse, RxDailyLoginRewards_RewardsDataResponse response) =>
            {
                if (this != null && receivedResponse && response.success)
                {
                    ShowCalendar(CalendarFromStatus(response.status));
                }
            });
        }

        /// <summary>
        /// The day just granted is shown unclaimed at first and marked after a moment.
        /// </summary>
        public void AnimateNewReward()
        {
            _animateNewReward = true;
        }

        private void ShowCalendar(RxDailyLoginRewards_CalendarData calendar)
        {
            List<CSVDataRow> days = null;
            if (!calendar.currentCalendarId.IsNullOrEmpty())
            {
                GameDataManager.calendarRewardsData.TryGetValue(calendar.currentCalendarId, out CSVRowList rows);
                days = rows;
            }
            if (days == null)
            {
                days = new List<CSVDataRow>();
            }

            for (int i = 0; i < dayRewards.Count; i++)
            {
                bool hasDay = i < days.Count;
                dayRewards[i].NullSafeSetActive(hasDay);
                if (hasDay)
                {
                    List<RewardItem> rewards = GameDataManager.getRewardItemPairsFromString(days[i].GetStringWithDefault("rewardItems"));
                    if (rewards.Count > 0)
                    {
                        dayRewards[i].SetRewardByKey(rewards[0].rewardItemKey, 1, rewards[0].quantity);
                    }
                }
            }

            int newestGranted = calendar.numGranted - 1;
            for (int i = 0; i < dayClaimedMarks.Count; i++)
            {
                dayClaimedMarks[i].NullSafeSetActive(i < calendar.numGranted && !(_animateNewReward && i == newestGranted));
            }

            if (_animateNewReward && newestGranted >= 0 && newestGranted < dayClaimedMarks.Count)
            {
                StartCoroutine(MarkNewReward(dayClaimedMarks[newestGranted]));
            }
        }

        private IEnumerator MarkNewReward(GameObject claimedMark)
        {
            yield return new WaitForSeconds(newRewardMarkDelay);
            claimedMark.NullSafeSetActive(true);
        }
    }
}
