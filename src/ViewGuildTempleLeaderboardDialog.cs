/*
 * Dialog that shows a guild's temple-contribution leaderboards and its reward tiers. BeginScreen
 * hooks four leaderboard sources: members and global guilds, each for the current and previous
 * period. It then starts loading all four, and each source's event fills its own text fields. When
 * the members' stats arrive, their total becomes the guild points, which drive a scroll to the
 * reached reward tier and the progress bars. The dialog serves as the reward list's data source,
 * so ConfigureCellForIndex builds each reward cell and sets its bar from those points.
 */
using System.Collections.Generic;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;
using Assets.Scripts.Game.Combat;
using Assets.Scripts.Game.Shared;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ViewGuildTempleLeaderboardDialog : BasicDialogController, IScrollViewContentControllerDataSource {
    public LeaderboardScrollViewDataSource membersDataSource;
    public LeaderboardScrollViewDataSource globalGuildDataSource;
    public LeaderboardScrollViewDataSource membersPreviousPeriodDataSource;
    public LeaderboardScrollViewDataSource globalGuildPreviousPeriodDataSource;
    public ScrollViewContentController rewardsScrollViewContentController;
    public TextMeshProUGUI guildPointsText;
    public TextMeshProUGUI playerPointsText;
    public TextMeshProUGUI playerRankText;
    public TextMeshProUGUI playerPointsPreviousPeriodText;
    public TextMeshProUGUI playerRankPreviousPeriodText;
    public TextMeshProUGUI globalGuildPointsText;
    public TextMeshProUGUI globalGuildRankText;
    public TextMeshProUGUI globalGuildPointsPreviousPeriodText;
    public TextMeshProUGUI globalGuildRankPreviousPeriodText;
    public TabButtonGroup tabGroup;
    public GameObject rewardObject;
    public GameObject leaderboardObject;

    private LeaderboardRewardTable rewards;
    /// <summary>
    /// -1 means the guild total has not loaded yet; until then, cells get no slider and the list
    /// does not scroll.
    /// </summary>
    private int _guildPoints = -1;

    private System.Collections.IEnumerator delayedRewardsRefresh() {
        // Polls every 0.1 s until the list has no cells loading, so the reconfigure pass covers
        // every cell.
        while (!rewardsScrollViewContentController.CellsAreNotLoadingAsynchronously()) {
            yield return new WaitForSeconds(0.1f);
        }

        // Re-runs ConfigureCellForIndex on every cell, so the bars reflect the newly loaded
        // _guildPoints.
        rewardsScrollViewContentController.ReconfigureAllCells();

        // Scroll the reward list to the reward at the appropriate index
        if (_guildPoints != -1) {
            // Finds the first tier the guild has not reached and scrolls to the tier before it.
            // With thresholds 100, 250, 500 and 300 points, it stops at 2 and scrolls to 1; with
            // 50 points it scrolls to 0; with 600 points, to 2. This assumes ascending thresholds.
            int index = 0;
            for (; index < rewards.rewardEntries.Count; index++) {
                if (_guildPoints < rewards.rewardEntries[index].threshold) {
                    break;
                }
            }
            rewardsScrollViewContentController.ScrollToIndex(Mathf.Max(index - 1, 0));
        }
    }

    public override void BeginScreen() {
        base.BeginScreen();

        // Must be set before the list asks for cells, since NumberOfCellsInTable and
        // ConfigureCellForIndex read it.
        rewards = LeaderboardRewardTable.getTable("temple_contribution");

        guildPointsText.text = string.Empty;
        playerRankText.text = string.Empty;
        playerPointsText.text = string.Empty;
        playerRankPreviousPeriodText.text = string.Empty;
        playerPointsPreviousPeriodText.text = string.Empty;

        // The members total doubles as the guild's points: it sets the header text and the slider
        // input, then triggers the refresh.
        membersDataSource.StatsLoaded.AddListener(() => {
                                                      _guildPoints = membersDataSource.total;
                                                      guildPointsText.text = GameDataManager.getLocalizedString("guild_conquest_points_prefix", membersDataSource.total);
                                                      StartCoroutine(delayedRewardsRefresh());
                                                  });
        // When the player has no rank entry, the error is logged and 0 is shown for both score and
        // rank. The other three handlers follow the same pattern for their own fields.
        membersDataSource.RanksLoaded.AddListener(() => {
                                                      if (membersDataSource.entityRank != null) {
                                                          playerPointsText.text = GameDataManager.getLocalizedString("guild_leaderboard_yourpoints", membersDataSource.entityRank.score);
                                                          playerRankText.text = GameDataManager.getLocalizedString("guild_leaderboard_yourrank", membersDataSource.entityRank.rank);
                                                      }
                                                      else {
                                                          RxLog.Log("got null rank from membersDataSource");
                                                          playerPointsText.text = GameDataManager.getLocalizedString("guild_leaderboard_yourpoints", 0);
                                                          playerRankText.text = GameDataManager.getLocalizedString("guild_leaderboard_yourrank", 0);
                                                      }
                                                  });
        membersPreviousPeriodDataSource.RanksLoaded.AddListener(() => {
                                                                    if (membersPreviousPeriodDataSource.entityRank != null) {
                                                                        playerPointsPreviousPeriodText.text = GameDataManager.getLocalizedString("guild_leaderboard_yourpoints", membersPreviousPeriodDataSource.entityRank.score);
                                                                        playerRankPreviousPeriodText.text = GameDataManager.getLocalizedString("guild_leaderboard_yourrank", membersPreviousPeriodDataSource.entityRank.rank);
                                                                    }
                                                                    else {
                                                                        RxLog.Log("got null rank from membersPreviousPeriodDataSource");
                                                                        playerPointsPreviousPeriodText.text = GameDataManager.getLocalizedString("guild_leaderboard_yourpoints", 0);
                                                                        playerRankPreviousPeriodText.text = GameDataManager.getLocalizedString("guild_leaderboard_yourrank", 0);
                                                                    }
                                                                });
        globalGuildDataSource.RanksLoaded.AddListener(() => {
                                                          if (globalGuildDataSource.entityRank != null) {
                                                              globalGuildPointsText.text = GameDataManager.getLocalizedString("guild_leaderboard_yourpoints", globalGuildDataSource.entityRank.score);
                                                              globalGuildRankText.text = GameDataManager.getLocalizedString("guild_leaderboard_yourrank", globalGuildDataSource.entityRank.rank);
                                                          }
                                                          else {
                                                              RxLog.Log("got null rank from globalGuildDataSource");
                                                              globalGuildPointsText.text = GameDataManager.getLocalizedString("guild_leaderboard_yourpoints", 0);
                                                              globalGuildRankText.text = GameDataManager.getLocalizedString("guild_leaderboard_yourrank", 0);
                                                          }
                                                      });
        globalGuildPreviousPeriodDataSource.RanksLoaded.AddListener(() => {
                                                                        if (globalGuildPreviousPeriodDataSource.entityRank != null) {
                                                                            globalGuildPointsPreviousPeriodText.text = GameDataManager.getLocalizedString("guild_leaderboard_yourpoints", globalGuildPreviousPeriodDataSource.entityRank.score);
                                                                            globalGuildRankPreviousPeriodText.text = GameDataManager.getLocalizedString("guild_leaderboard_yourrank", globalGuildPreviousPeriodDataSource.entityRank.rank);
                                                                        }
                                                                        else {
                                                                            RxLog.Log("got null rank from globalGuildPreviousPeriodDataSource");
                                                                            globalGuildPointsPreviousPeriodText.text = GameDataManager.getLocalizedString("guild_leaderboard_yourpoints", 0);
                                                                            globalGuildRankPreviousPeriodText.text = GameDataManager.getLocalizedString("guild_leaderboard_yourrank", 0);
                                                                        }
                                                                    });

        // The members board ID is built from the local guild's ID; the global board uses one fixed
        // ID for all guilds.
        string guildLeaderboardKey = ClientAccountData.FormatLeaderboardID(ClientAccountData.LocalPlayer.guildData.guildID.ToString(), "guild-leaderboard-temple-progression");
        const int currentPeriodIndex = 0;
        globalGuildDataSource.loadLeaderboard("global_guild_leaderboard_conquest", -1, true, currentPeriodIndex);
        membersDataSource.loadLeaderboard(guildLeaderboardKey, -1, false, currentPeriodIndex);

        // Period 0 loads the current leaderboards and -1 the previous ones, into separate sources
        // with separate text fields.
        const int previousPeriodIndex = -1;
        globalGuildPreviousPeriodDataSource.loadLeaderboard("global_guild_leaderboard_conquest", -1, true, previousPeriodIndex);
        membersPreviousPeriodDataSource.loadLeaderboard(guildLeaderboardKey, -1, false, previousPeriodIndex);
    }

    public void CellSelected(ScrollViewContentCell cell, int index) {
    }

    public void ConfigureCellForIndex(ScrollViewContentCell cell, int index) {
        var reward = rewards.getRewardByIndex(index);
        var rewardCell = cell as GuildTempleRewardContentCell;
        // The level shown is 1-based; the two flags mark the first cell and every cell but the
        // last.
        rewardCell.init(index + 1, reward.threshold, reward.rewards, index == 0, index != rewards.rewardEntries.Count - 1);
        if (_guildPoints != -1) {
            float previousThreshold = 0;
            float nextThreshold = 0;
            float lowerThreshold = 0;
            float upperThreshold = 0;
            // Each bar is split in half. The lower half fills from the midpoint with the previous
            // tier up to this threshold. The upper half fills from this threshold to the midpoint
            // with the next tier. The first tier's lower half starts at 0, and the last tier has
            // no upper half.
            if (_guildPoints >= reward.threshold) {
                lowerThreshold = reward.threshold;
                upperThreshold = reward.threshold;
                if (index < (rewards.rewardEntries.Count - 1)) {
                    upperThreshold = reward.threshold + (rewards.getRewardByIndex(index + 1).threshold - reward.threshold) / 2;
                }
            }
            else {
                if (index > 0) {
                    previousThreshold = rewards.getRewardByIndex(index - 1).threshold + (reward.threshold - rewards.getRewardByIndex(index - 1).threshold) / 2;
                }
                nextThreshold = reward.threshold;
            }

            // Example with thresholds 100, 200, 400 and 120 points: cell 0 is reached, with upper
            // 150, so the bar is 0.5 + 20 / 50 / 2 = 0.7. Cell 1 is not reached and 120 is below
            // its start of 150, so the bar is 0. With 175 points, cell 0 is 1 and cell 1 is 25 /
            // 50 / 2 = 0.25.
            float sliderAmount = 0;
            if (nextThreshold == 0) {
                // A reached last tier has lower equal to upper and stops at 0.5; a reached earlier
                // tier is full once the points pass its midpoint with the next tier.
                if (_guildPoints >= upperThreshold || lowerThreshold == upperThreshold) {
                    if (index < (rewards.rewardEntries.Count - 1)) {
                        sliderAmount = 1f;
                    }
                    else {
                        sliderAmount = 0.5f;
                    }
                }
                else {
                    sliderAmount += 0.5f;
                    sliderAmount += (_guildPoints - lowerThreshold) / (upperThreshold - lowerThreshold) / 2;
                }
            }
            else {
                if (_guildPoints >= previousThreshold) {
                    sliderAmount = (_guildPoints - previousThreshold) / (nextThreshold - previousThreshold) / 2;
                }
            }
            // The glow marks completion, and a bar of at least 0.5 means this tier's threshold has
            // been met.
            rewardCell.configureSlider(sliderAmount, sliderAmount >= 0.5f);
        }
    }

    public int NumberOfCellsInTable() {
        return rewards.rewardEntries.Count;
    }
}
