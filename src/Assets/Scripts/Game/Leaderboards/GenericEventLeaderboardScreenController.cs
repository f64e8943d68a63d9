using Assets.Scripts.Core_Library.Screen_Management;
using TMPro;
using UnityEngine;

namespace Assets.Scripts.Game.Leaderboards
{
    /// <summary>
    /// The leaderboard of an event, by leaderboard group: the group's title over the standings of
    /// its leaderboard. A group naming several leaderboards shows the first.
    /// </summary>
    public class GenericEventLeaderboardScreenController : ScreenController
    {
        public TextMeshProUGUI titleText;

        [RequiredForScreen]
        public LeaderboardScrollViewDataSource leaderboardView;

        /// <summary>
        /// groupID is a key of the leaderboard group data; an unknown group is only logged.
        /// </summary>
        public void initFromGroup(string groupID)
        {
            CSVDataRow group;
            if (!GameDataManager.leaderboardGroupData.TryGetValue(groupID, out group))
            {
                RxLog.Error("GenericEventLeaderboardScreenController - no leaderboard group " + groupID);
                return;
            }

            if (titleText != null)
            {
                titleText.text = GameDataManager.getLocalizedString(group.GetStringWithDefault("title"));
            }

            string[] leaderboardIDs = group.GetStringWithDefault("leaderboardIDs", string.Empty).Split(',');
            leaderboardView.loadLeaderboard(leaderboardIDs[0].Trim());
        }
    }
}
