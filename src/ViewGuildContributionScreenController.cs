/*
 * Runs the guild contribution screen: a header with the local guild's name, level, XP progress and
 * next-level rewards, four contribution controllers, a members leaderboard, and a rewards list
 * with one cell per guild level. BeginScreen fills the header, wires every controller to shared
 * fan-out methods, builds the reward rows and starts loading a leaderboard keyed by the guild's
 * ID. When its stats arrive, the total becomes guildPoints and the reward cells are rebuilt so
 * their sliders show progress; when ranks arrive, the player's score and rank text are set.
 */
using Assets.Scripts.Core_Library.UI_Elements;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.Combat;
using Assets.Scripts.Game.Shared;

using UnityEngine;
using UnityEngine.UI;

using TMPro;

using System.Collections.Generic;
using System.Collections;

public class ViewGuildContributionScreenController : ScreenController, IScrollViewContentControllerDataSource
{
    [RequiredForScreen]
    public TextMeshProUGUI guildNameText;
    [RequiredForScreen]
    public TextMeshProUGUI guildLevelText;
    [RequiredForScreen]
    public TextMeshProUGUI nextLevelRewardsText;

    [RequiredForScreen]
    public GuildContributeController contributeGold;

    [RequiredForScreen]
    public GuildContributeController contributeFree;

    [RequiredForScreen]
    public GuildContributeController contributeHonor;

    [RequiredForScreen]
    public GuildContributeController contributeGems;

    [RequiredForScreen]
    public Slider guildXPSlider;
    [RequiredForScreen]
    public TextMeshProUGUI guildXPText;

    [RequiredForScreen]
    public List<RewardItemPanel> rewardPanels;

    [RequiredForScreen]
    public TabButtonGroup tabButtonGroup;

    //PARTICIPANTS
    public LeaderboardScrollViewDataSource membersDataSource;

    //REWARDS
    public ScrollViewContentController rewardsScrollViewContentController = null;

    /// <summary>
    /// One row of the rewards list: level is the level-data index plus one, threshold is that row's
    /// xpRequired, and rewards and rewardsTextIds are parsed from the matching rewards-data row.
    /// </summary>
    public class XPLeaderboardInfo
    {
        public int level;
        public int threshold;
        public List<InventoryItem> rewards = new List<InventoryItem>();
        public List<string> rewardsTextIds = new List<string>();
    }

    /// <summary>
    /// Filled once by buildRewardsData starting at level-data index 1, so entry k holds level k + 2
    /// and the count equals NumberOfCellsInTable.
    /// </summary>
    private List<XPLeaderboardInfo> xpRewards = new List<XPLeaderboardInfo>();

    public TextMeshProUGUI playerPointsText;
    public TextMeshProUGUI playerRankText;

    private int guildPoints = -1; //negative one indicates leaderboard has not loaded to avoid computing the wrong value. any number greater than or equal to zero indicates the leaderboard has loaded

    private bool _openedLevelsTabBefore;

    public override void BeginScreen()
    {
        base.BeginScreen();
        // Called with null so the header is filled at once, before any change event; the handler
        // never reads its argument.
        OnGuildInfoChanged(null);

        EventManager.addListener<PlayerGuildInformationChanged>(OnGuildInfoChanged);

        StoreManager storeManager = ClientAccountData.LocalPlayer.storeManager;

        // Free
        contributeFree.SetOfferID("guild_xp_contribution_free");
        // All four controllers get the same query and start callback, which fan out over every
        // controller, so each one's query covers all four and starting one calls
        // OnStartContribution on all four.
        contributeFree.SetAnyContributionInProgressQuery(AnyContributionInProgress);
        contributeFree.SetOnStartContributionCallback(OnStartContribution);

        // Gold
        contributeGold.SetOfferID("guild_xp_contribution_gold");
        contributeGold.SetAnyContributionInProgressQuery(AnyContributionInProgress);
        contributeGold.SetOnStartContributionCallback(OnStartContribution);

        // Honor
        contributeHonor.SetOfferID("guild_xp_contribution_honor");
        contributeHonor.SetAnyContributionInProgressQuery(AnyContributionInProgress);
        contributeHonor.SetOnStartContributionCallback(OnStartContribution);

        // Gems
        if (storeManager.HasStoreOfferForOfferID("guild_xp_contribution_gem"))
        {
            // The gem controller is set up only when the store has a gem offer; otherwise it is
            // hidden, though OnStoreUpdated, AnyContributionInProgress and OnStartContribution
            // still call it.
            contributeGems.SetOfferID("guild_xp_contribution_gem");
            contributeGems.SetAnyContributionInProgressQuery(AnyContributionInProgress);
            contributeGems.SetOnStartContributionCallback(OnStartContribution);
        }
        else
        {
            contributeGems.NullSafeSetActive(false);
        }

        //Rewards
        buildRewardsData();

        //Guild XP leaderboard

        membersDataSource.StatsLoaded.AddListener(() =>
        {
            // The members leaderboard's total becomes guildPoints, which ConfigureCellForIndex
            // needs before it draws any slider; the refresh then rebuilds the reward cells and
            // releases the waiting shield.
            guildPoints = membersDataSource.total;

            StartCoroutine(delayedRewardsRefresh());
        });

        membersDataSource.RanksLoaded.AddListener(() =>
        {
            // Score and rank stay 0 when there is no entity rank, and rank 0 then switches the
            // list below to Top100.
            int score = 0;
            int rank = 0;
            if (membersDataSource.entityRank != null)
            {
                score = membersDataSource.entityRank.score;
                rank = membersDataSource.entityRank.rank;
            }
            else //entityRank can be null if the player is not yet a member of this guild, normally it will pull this data down correctly
            {
                RxLog.Log("got null rank from membersDataSource", RxLog.ReportingMethod.LocalOnly);
            }

            playerPointsText.text = GameDataManager.getLocalizedString("guild_xp_leaderboard_player_xp", score);
            playerRankText.text = GameDataManager.getLocalizedString("guild_xp_leaderboard_player_rank", rank);

            // With no rank for the player, the list shows the top ranks instead of the ranks
            // around the player.
            if (rank == 0)
            {
                membersDataSource.changeMode(LeaderboardScrollViewDataSource.LeaderboardMode.Top100);
            }
        });

        // The shield is released in delayedRewardsRefresh, which runs from the StatsLoaded
        // listener above.
        ScreenDirector.Director.RequestWaitingShield(false);

        // Needs LocalPlayer.guildData to be non-null, unlike OnGuildInfoChanged; the ID combines
        // the guild's ID with the XP leaderboard name.
        string leaderboardID = ClientAccountData.FormatLeaderboardID(ClientAccountData.LocalPlayer.guildData.guildID.ToString(), "guild-leaderboard-xp");
        // The first call creates the data source and forwards its events to the members list's
        // events that the listeners above hang on; later calls on the same component only reload.
        membersDataSource.loadLeaderboard(leaderboardID);

        tabButtonGroup.onSelected.AddListener((ITabButton button) =>
        {
            TabButton tabButton = button as TabButton;
            if (tabButton.tabData == "rewards")
            {
                //when opening the guild rewards tab, it should initially scroll to the user's reward they're been searching for
                if (!_openedLevelsTabBefore)
                {
                    _openedLevelsTabBefore = true;
                    int xp = ClientAccountData.LocalPlayer.guildData.xp;
                    int level = GameDataManager.GuildLevelForXP(xp);
                    // By the numbering in buildRewardsData, index level - 1 is the row for level +
                    // 1; for level 5 that is index 4, the row showing level 6.
                    StartCoroutine(DelayedScrollToGuildLevel(level - 1));
                }
            }
        });
    }

    public override void ScreenDidAppear()
    {
        EventManager.addListener<StoreManager.Updated>(OnStoreUpdated);
    }

    public override void ScreenWillDisappear()
    {
        EventManager.removeListener<StoreManager.Updated>(OnStoreUpdated);
    }

    public override void ScreenDidHideDialog()
    {
        base.ScreenDidHideDialog();
    }

    public override void EndScreen()
    {
        base.EndScreen();

        EventManager.removeListener<PlayerGuildInformationChanged>(OnGuildInfoChanged);
    }

    void OnGuildInfoChanged(PlayerGuildInformationChanged msg)
    {
        if (ClientAccountData.LocalPlayer.guildData == null)
        {
            return;
        }

        guildNameText.text = ClientAccountData.LocalPlayer.guildData.name;
        guildLevelText.text = GameDataManager.getLocalizedString("guild_contribute_level", GameDataManager.GuildLevelForXP(ClientAccountData.LocalPlayer.guildData.xp));

        float fractionTowardsNextLevel = GameDataManager.FractionTowardsNextGuildLevel();
        guildXPSlider.value = fractionTowardsNextLevel;

        int xp = ClientAccountData.LocalPlayer.guildData.xp;
        int level = GameDataManager.GuildLevelForXP(xp);
        // Worked example: xp 12,000 at level 5 with GuildXPForLevel(6) = 15,500 shows 3,500 still
        // needed.
        int xpRequired = GameDataManager.GuildXPForLevel(level + 1);
        guildXPText.text = GameDataManager.getLocalizedString("guild_contribute_progress", xpRequired - xp);

        // "Contribute 3,500 Guild Xp to reach level 17 and earn 10,000 Gold, 55 Iron, and 25 Scout Ring"
        List<InventoryItem> nextLevelRewards = new List<InventoryItem>();

        // Rewards row index level is the row buildRewardsData labels level + 1, so this reads the
        // next level's rewards; past the last row the all-earned text is shown and every panel is
        // hidden.
        if (level < GameDataManager.guildLevelsRewardsData.Count)
        {
            // "rewardItems" = "20 gem,75 merc_tickets,50 iron,100000 gold"
            string rewardItemsString = GameDataManager.guildLevelsRewardsData[level].GetStringWithDefault("rewardItems");
            if (!rewardItemsString.IsNullOrEmpty())
            {
                string[] rewardItemPairs = rewardItemsString.Split(',');
                foreach (string pair in rewardItemPairs)
                {
                    // Each comma-separated entry must be an amount and a currency ID separated by
                    // one space; a non-numeric amount makes int.Parse throw and a missing ID
                    // throws IndexOutOfRangeException.
                    string[] itemPair = pair.Split(' ');

                    int amount = int.Parse(itemPair[0]);
                    string currencyID = itemPair[1];

                    InventoryItem rewardItem = new CurrencyItem(currencyID, amount);
                    nextLevelRewards.Add(rewardItem);
                }
            }

            // "Contribute 3,500 Guild Xp to reach level 17 and earn:"
            nextLevelRewardsText.text = GameDataManager.getLocalizedString("guildContributeScreen_nextLvlTxt");
        }
        else
        {
            // "Congratulations! You have earned all available rewards."
            nextLevelRewardsText.text = GameDataManager.getLocalizedString("guildContributeRewards_all_earned");
        }

        // Panels past the reward count are hidden, and rewards past the panel count are not shown.
        for (int i = 0; i < rewardPanels.Count; i++)
        {
            if (nextLevelRewards.Count <= i)
            {
                rewardPanels[i].NullSafeSetActive(false);
            }
            else
            {
                rewardPanels[i].NullSafeSetActive(true);
                rewardPanels[i].setItem(nextLevelRewards[i], true);
            }
        }
    }

    public void Update()
    {
 
    }

    private void OnStoreUpdated(StoreManager.Updated arg)
    {
        contributeFree.OnStoreUpdated(arg);
        contributeGold.OnStoreUpdated(arg);
        contributeHonor.OnStoreUpdated(arg);
        contributeGems.OnStoreUpdated(arg);
    }

    private bool AnyContributionInProgress()
    {
        return contributeFree.ContributionInProgress() ||
               contributeGold.ContributionInProgress() ||
               contributeHonor.ContributionInProgress() ||
               contributeGems.ContributionInProgress();
    }

    private void OnStartContribution()
    {
        // Tells every controller, not only the one that started, that a contribution began.
        contributeFree.OnStartContribution();
        contributeGold.OnStartContribution();
        contributeHonor.OnStartContribution();
        contributeGems.OnStartContribution();
    }

    void buildRewardsData()
    {
        // Skipped when rows already exist, so a second call adds no duplicates.
        if (xpRewards.Count == 0)
        {
            //get xp thresholds, and the rewards by guild level
            for (int i = 1; i < GameDataManager.guildLevelsData.Count; i++)
            {
                XPLeaderboardInfo info = new XPLeaderboardInfo();
                info.threshold = GameDataManager.guildLevelsData[i].GetIntWithDefault("xpRequired");
                // Level-data index 0 is skipped; index i gets level i + 1 and its own xpRequired
                // as the threshold.
                info.level = i + 1;
                // guildLevelsRewardsData must have at least as many rows as guildLevelsData, or
                // this index throws.
                string rewards = GameDataManager.guildLevelsRewardsData[i].GetStringWithDefault("rewardItems");
                if (!rewards.IsNullOrEmpty())
                {
                    string[] itemPairs = rewards.Split(',');
                    foreach (string pair in itemPairs)
                    {
                        string[] itemPair = pair.Split(' ');

                        int amount = int.Parse(itemPair[0]);
                        string currencyID = itemPair[1];

                        CurrencyItem rewardItem = new CurrencyItem(currencyID, amount);
                        info.rewards.Add(rewardItem);
                    }
                }
                string rewardsTextID = GameDataManager.guildLevelsRewardsData[i].GetStringWithDefault("rewardsText");
                if (!rewardsTextID.IsNullOrEmpty())
                {
                    string[] rewardsTextIDs = rewardsTextID.Split(',');
                    foreach (string id in rewardsTextIDs)
                    {
                        info.rewardsTextIds.Add(id);
                    }
                }
                xpRewards.Add(info);
            }
        }
    }

    IEnumerator delayedRewardsRefresh()
    {
        // Polls every 0.1 s until the rewards list has no asynchronous cell loading, then rebuilds
        // the cells so each slider uses the new guildPoints.
        while (!rewardsScrollViewContentController.CellsAreNotLoadingAsynchronously())
        {
            yield return new WaitForSeconds(0.1f);
        }
        rewardsScrollViewContentController.RecreateAllCells();
        ScreenDirector.Director.ReleaseWaitingShield();
    }

    public void CellSelected(ScrollViewContentCell cell, int index)
    {

    }

    public void ConfigureCellForIndex(ScrollViewContentCell cell, int index)
    {
        ViewGuildXPContentCell contentcell = cell as ViewGuildXPContentCell;
        // The last two flags mark the first row and whether another row follows it.
        contentcell.init(xpRewards[index].level, xpRewards[index].threshold, xpRewards[index].rewards, xpRewards[index].rewardsTextIds, index == 0, index != (xpRewards.Count - 1));

        // Each slider spans from the midpoint below its threshold to the midpoint above, with 0.5
        // at the threshold itself. Thresholds 100, 200, 400 and 175 points: row 0 passed 100 and
        // 175 reaches its 150 midpoint, so 1.0; row 1 runs from 150 to 200, giving (175 - 150) /
        // 50 / 2 = 0.25; row 2 starts at 300, so 0.
        if (guildPoints != -1)
        {
            float lowerThreshold = 0;
            float upperThreshold = 0;

            float lowBump = 0;
            float highBump = 0;

            if (guildPoints >= xpRewards[index].threshold)
            {
                lowBump = xpRewards[index].threshold;
                highBump = xpRewards[index].threshold;
                if (index < (xpRewards.Count - 1))
                {
                    highBump = xpRewards[index].threshold + (xpRewards[index + 1].threshold - xpRewards[index].threshold) / 2;
                }
            }
            else
            {
                if (index > 0)
                {
                    lowerThreshold = xpRewards[index - 1].threshold + (xpRewards[index].threshold - xpRewards[index - 1].threshold) / 2;
                }

                upperThreshold = xpRewards[index].threshold;
            }

            float value = 0;
            // upperThreshold stays 0 only on the reached branch, which fills the upper half; the
            // last row stops at 0.5 because no midpoint lies above it.
            if (upperThreshold == 0)
            {
                if (guildPoints >= highBump || lowBump == highBump)
                {
                    if (index < (xpRewards.Count - 1))
                    {
                        value = 1.0f;
                    }
                    else
                    {
                        value = 0.5f;
                    }
                }
                else
                {
                    value += 0.5f;
                    // Example with 125 points on row 0: 0.5 + (125 - 100) / (150 - 100) / 2 =
                    // 0.75.
                    value += ((guildPoints - lowBump) / (highBump - lowBump)) / 2;
                }
            }
            else
            {
                // Below the lower midpoint the value stays 0; row 0 starts from 0 points, so there
                // the value is guildPoints / threshold / 2.
                if (guildPoints >= lowerThreshold)
                {
                    value = (guildPoints - lowerThreshold) / (upperThreshold - lowerThreshold) / 2;
                }
            }
            // The second argument is true once the threshold is reached, since only that case
            // gives 0.5 or more.
            contentcell.configureSlider(value, value >= 0.5f);
        }
    }

    public int NumberOfCellsInTable()
    {
        // One fewer than the level rows, matching xpRewards, which skips index 0.
        return GameDataManager.guildLevelsData.Count - 1;
    }

    IEnumerator DelayedScrollToGuildLevel(int guildLevel)
    {
        yield return new WaitForSeconds(0.1f);
        rewardsScrollViewContentController.ScrollToIndex(guildLevel);
    }
}
