/*
 * Dialog with a guild XP leaderboard tab and a tab listing guild level rewards with progress
 * sliders. BeginScreen builds the reward list from game data, clears the labels, hooks the
 * leaderboard's stats and rank events, raises a waiting shield and starts loading the guild's XP
 * leaderboard. When stats arrive, the guild total is stored. A coroutine then waits for the reward
 * cells, reconfigures them with that total, scrolls near the guild's level and releases the
 * shield.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Game.Shared;
using Assets.Scripts.Core_Library.UI_Elements;
using Assets.Scripts.Core_Library.Screen_Management;
using TMPro;

public class ViewGuildXPLeaderboardDialog : BasicDialogController, IScrollViewContentControllerDataSource {
    /// <summary>
    /// One reward row: level number, XP threshold, currency rewards and text ids read from game
    /// data.
    /// </summary>
    public class XPLeaderboardInfo {
        public int level;
        public int threshold;
        public List<InventoryItem> rewards = new List<InventoryItem>();
        public List<string> rewardsTextIds = new List<string>();
    }

    public LeaderboardScrollViewDataSource membersDataSource;
    public ScrollViewContentController rewardsScrollViewContentController;

    public TextMeshProUGUI guildPointsText;
    public TextMeshProUGUI playerPointsText;
    public TextMeshProUGUI playerRankText;

    public TabButtonGroup tabGroup;
    public GameObject rewardObject;
    public GameObject leaderboardObject;

    private static Dictionary<string, int> avp;
    int guildPoints = -1;
    List<XPLeaderboardInfo> xpRewards = new List<XPLeaderboardInfo>();

    private IEnumerator delayedRewardsRefresh() {
        // Polls every 0.1 seconds until no cell is still loading, so the reconfigure below reaches
        // every cell.
        while (!rewardsScrollViewContentController.CellsAreNotLoadingAsynchronously()) {
            yield return new WaitForSeconds(0.1f);
        }
        rewardsScrollViewContentController.ReconfigureAllCells();

        int guildXP = ClientAccountData.LocalPlayer.guildData.xp;
        int guildLevel = GameDataManager.GuildLevelForXP(guildXP);
        // Each entry's level is its index plus 2, so index guildLevel - 1 holds the entry for
        // level guildLevel + 1.
        rewardsScrollViewContentController.ScrollToIndex(guildLevel - 1); 

        ScreenDirector.Director.ReleaseWaitingShield();
    }

    public override void BeginScreen() {
        base.BeginScreen();

        // xpRewards is built only on the first BeginScreen; later openings reuse it.
        if (xpRewards.Count == 0) {
            // Starts at 1 because entry 0 of guildLevelsData is the 0 XP level.
            // guildLevelsRewardsData is read at the same index, so it needs at least as many
            // entries.
            for (int i = 1; i < GameDataManager.guildLevelsData.Count; ++i) {
                XPLeaderboardInfo newEntry = new XPLeaderboardInfo();
                newEntry.threshold = GameDataManager.guildLevelsData[i].GetIntWithDefault("xpRequired", 0);
                newEntry.level = i + 1;

                string rewardItems  = GameDataManager.guildLevelsRewardsData[i].GetStringWithDefault("rewardItems", null);
                if (!rewardItems.IsNullOrEmpty()) {
                    // Each comma-separated item is "amount type", so "10 a,3 b" gives
                    // CurrencyItem("a", 10) and CurrencyItem("b", 3). A non-numeric amount makes
                    // int.Parse throw, and an item without a space fails on splitstring[1].
                    string[] splitRewardItems = rewardItems.Split(',');
                    foreach (string item in splitRewardItems) {
                        string[] splitstring = item.Split(' ');
                        int amount = int.Parse(splitstring[0]);
                        string type = splitstring[1];
                        CurrencyItem newCurrencyItem = new CurrencyItem(type, amount);
                        newEntry.rewards.Add(newCurrencyItem);
                    }
                } 

                string rewardsText = GameDataManager.guildLevelsRewardsData[i].GetStringWithDefault("rewardsText", null);
                if (!rewardsText.IsNullOrEmpty()) {
                    string[] splitRewardItems = rewardsText.Split(',');
                    foreach (string item in splitRewardItems) {
                        newEntry.rewardsTextIds.Add(item);
                    }
                }

                xpRewards.Add(newEntry);
            }
        }

        guildPointsText.text = string.Empty;
        playerRankText.text = string.Empty;
        playerPointsText.text = string.Empty;

        if (tabGroup.defaultTab != null) {
            setActiveObject(tabGroup.defaultTab.tabData);
        }

        // The stats callback stores the total that ConfigureCellForIndex needs for the sliders;
        // until then guildPoints stays -1 and cells get no slider.
        membersDataSource.StatsLoaded.AddListener(() => {
            guildPoints = membersDataSource.total;
            guildPointsText.text = GameDataManager.getLocalizedString("guild_xp_leaderboard_total_xp", membersDataSource.total);
            StartCoroutine(delayedRewardsRefresh());
        });

        membersDataSource.RanksLoaded.AddListener(() => {
            if (membersDataSource.entityRank != null) {
                playerPointsText.text = GameDataManager.getLocalizedString("guild_xp_leaderboard_player_xp", membersDataSource.entityRank.score);
                playerRankText.text = GameDataManager.getLocalizedString("guild_xp_leaderboard_player_rank", membersDataSource.entityRank.rank);
            }
            else {
                RxLog.Log("got null rank from membersDataSource");
            }
        });

        // The shield is released only at the end of delayedRewardsRefresh, so it stays up until
        // stats have loaded.
        ScreenDirector.Director.RequestWaitingShield();

        membersDataSource.loadLeaderboard(ClientAccountData.LocalPlayer.guildData.guildID.ToString() + "-guild-leaderboard-xp", -1); 

        tabGroup.onSelected.AddListener((button) => {
            RxLog.Log((button as TabButton).tabData);
            setActiveObject((button as TabButton).tabData);
        });
    }

    private void setActiveObject(string ident) {
        switch (ident) {
            case "rewards":
                rewardObject.NullSafeSetActive(true);
                leaderboardObject.NullSafeSetActive(false);
                break;
            case "leaderboard":
                rewardObject.NullSafeSetActive(false);
                leaderboardObject.NullSafeSetActive(true);
                break;
        }
    }

    #region IScrollViewContentControllerDataSource implementation

    public void CellSelected (ScrollViewContentCell cell, int index) {
    }

    public void ConfigureCellForIndex (ScrollViewContentCell cell, int index) {
        ViewGuildXPContentCell xpCell = cell as ViewGuildXPContentCell;
        // The two flags tell the cell whether it is the first row and whether another row follows
        // it.
        xpCell.init(xpRewards[index].level,
                    xpRewards[index].threshold,
                    xpRewards[index].rewards,
                    xpRewards[index].rewardsTextIds,
                    (index == 0),
                    (index != xpRewards.Count - 1));

        // Each slider spans from the midpoint below its threshold to the midpoint above it. The
        // first half fills as XP approaches the threshold, and the second half fills as XP moves
        // past it toward the next. With thresholds 100, 300, 700 and 250 XP: index 0 is past its
        // upper midpoint 200, giving 1.0; index 1 spans 200 to 300, giving (250 - 200) / 100 / 2 =
        // 0.25; index 2 starts at 500, giving 0.
        if (guildPoints != -1) {
            float rangeLow = 0.0f;
            float rangeHigh = 0.0f;
            float xpLow = 0.0f;
            float xpHigh = 0.0f;

            if (guildPoints >= xpRewards[index].threshold) {
                xpLow = xpRewards[index].threshold;
                xpHigh = xpRewards[index].threshold;
                if (index < xpRewards.Count - 1) {
                    xpHigh = (xpRewards[index].threshold + (xpRewards[index + 1].threshold - xpRewards[index].threshold) / 2);
                }
            }
            else {
                if (index > 0) {
                    rangeLow = (xpRewards[index - 1].threshold + (xpRewards[index].threshold - xpRewards[index - 1].threshold) / 2);
                }
                rangeHigh = xpRewards[index].threshold;
            }

            float widthPercent = 0.0f;
            if (rangeHigh == 0.0f) {
                // The last row has no next threshold, so it stops at half width once reached.
                if (guildPoints >= xpHigh || xpLow == xpHigh) {
                    if (index < xpRewards.Count - 1) {
                        widthPercent = 1.0f;
                    }
                    else {
                        widthPercent = 0.5f;
                    }
                }
                else {
                    widthPercent += 0.5f;
                    widthPercent += ((guildPoints - xpLow) / (xpHigh - xpLow) / 2.0f);
                }
            }
            else if (guildPoints >= rangeLow) {
                widthPercent = (guildPoints - rangeLow) / (rangeHigh - rangeLow) / 2.0f;
            }

            // For positive thresholds, width reaches 0.5 only once guildPoints meets the
            // threshold, so the flag marks reached levels.
            xpCell.configureSlider(widthPercent, widthPercent >= 0.5f);
        }
    }

    public int NumberOfCellsInTable () {
        return GameDataManager.guildLevelsData.Count - 1; //first entry is 0 xp
    }

    #endregion
}
