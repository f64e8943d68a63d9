/*
 * Displays one raid segment. After SetSegment binds it to a task and a segment index, Update polls
 * the segment's status every TICK_FRAME_DELAY frames and switches between the spinner, waiting
 * text, progress bar, result text and reward panels. The reward panels are filled only once, the
 * first time a victory is displayed. The owning raid screen reads the sell choices through
 * rewardItemPanels and GetSell.
 */
using Assets.Scripts.Core_Library.UI_Elements;
using Assets.Scripts.Game.Combat;
using Assets.Scripts.Game.Replay;
using Messages;
using Messages.item;
using Messages.mission;
using Messages.raid;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RaidScrollViewContentCell : ScrollViewContentCell
{
    private int TICK_FRAME_DELAY = 15;
    public TextMeshProUGUI headerText;

    public GameObject rewardsContainer;
    public List<RewardItemPanel> rewardItemPanels;

    public GameObject progessContainer;
    public Slider progressSlider;
    public TextMeshProUGUI progressText;

    public TextMeshProUGUI waitingText;

    public GameObject updatingSpinner;
    public TextMeshProUGUI defeatText;

    public Button replayButton;

    private RxWorldMap_RaidTaskSegment _segment;
    private RxRaidTask _raidTask;

    private int _nextItemPanel;
    private bool _rewardsShown;
    private int _frameCounter;

    /// <summary>
    /// All sub-views start hidden, and the first status tick decides which of them to show.
    /// </summary>
    protected override void Awake()
    {
        waitingText.gameObject.SetActive(false);
        defeatText.gameObject.SetActive(false);
        rewardsContainer.SetActive(false);
        progessContainer.SetActive(false);
        updatingSpinner.SetActive(false);
    }
    
    public void SetSegment(RxRaidTask raidTask, int num)
    {
        _raidTask = raidTask;
        // Header numbers are one-based, so segment index 0 shows 1. Preloading the frame counter
        // makes the first Update refresh at once.
        headerText.text = GameDataManager.getLocalizedString("worldmap_raid_header", num + 1);
        _segment = _raidTask.GetSegments()[num];
        _frameCounter = TICK_FRAME_DELAY;
    }

    private int GetSortScoreForCurrencyKey(string currencyKey)
    {
        // Lower scores sort first: hard_currency -3, conquest_points -2, soft_currency -1, and any
        // other or empty key 0.
        int sortScore = 0;
        if (!currencyKey.IsNullOrEmpty())
        {
            switch (currencyKey)
            {
                case "conquest_points": sortScore = -2; break;
                case "soft_currency": sortScore = -1; break;
                case "hard_currency": sortScore = -3; break;
            }
        }

        return sortScore;
    }

    private void ShowRewards(Messages.reward.RxReward_RewardDefinition rewards)
    {
        _rewardsShown = true;
        rewardsContainer.SetActive(true);

        int totalRewards = 0;
        int maxItemPanels = rewardItemPanels.Count;
        totalRewards += rewards.equipmentRewards.Count;
        totalRewards += rewards.jewelRewards.Count;
        totalRewards += rewards.heroRewards.Count;

        if (rewards.currencyAwarded != null && rewards.currencyAwarded.Count > 0)
        {
            // The reward definition's own list is sorted in place.
            rewards.currencyAwarded.Sort((x, y) =>
            {
                int xResult = GetSortScoreForCurrencyKey(x.currencyKey);
                int yResult = GetSortScoreForCurrencyKey(y.currencyKey);

                // When either key has a nonzero score, the scores decide; two unlisted keys fall
                // back to string comparison. For example, hard_currency, soft_currency, b and a
                // sort as hard_currency, soft_currency, a, b.
                if (xResult != 0 || yResult != 0)
                {
                    return xResult.CompareTo(yResult);
                }
                else
                {
                    return x.currencyKey.CompareTo(y.currencyKey);
                }
            });

            foreach (Messages.currency.RxCurrency_Pair currencyPair in rewards.currencyAwarded)
            {
                CurrencyItem currencyItem = new CurrencyItem(currencyPair.currencyKey, (int)currencyPair.currencyAmount);
                if (currencyItem.quantity > 0)
                {
                    totalRewards += 1;
                }
            }

            foreach (Messages.currency.RxCurrency_Pair currencyPair in rewards.currencyAwarded)
            {
                CurrencyItem currencyItem = new CurrencyItem(currencyPair.currencyKey, (int)currencyPair.currencyAmount);
                // Only positive amounts get a panel, and conquest points never get one here.
                if (currencyItem.quantity > 0)
                {
                    if (currencyPair.currencyKey == "conquest_points")
                    {
                        //Don't show conquest points
                        continue;
                    }
                    addReward(currencyItem);
                }
            }
        }

        // Items are added after the currencies, in equipment, jewel, hero order.
        foreach (RxItem_InventoryItem potentialReward in rewards.equipmentRewards)
        {
            addReward(InventoryItem.factory(potentialReward));
        }

        foreach (RxItem_InventoryItem potentialReward in rewards.jewelRewards)
        {
            addReward(InventoryItem.factory(potentialReward));
        }

        foreach (RxItem_InventoryItem potentialReward in rewards.heroRewards)
        {
            addReward(InventoryItem.factory(potentialReward));
        }

        // Panels after the last filled one are hidden.
        for (int i = _nextItemPanel; i < rewardItemPanels.Count; i++)
        {
            rewardItemPanels[i].gameObject.SetActive(false);
        }
    }

    private void addReward(InventoryItem item)
    {
        // Rewards beyond the number of panels are dropped without error. _nextItemPanel is never
        // reset, so together with _rewardsShown each cell fills its panels once;
        // RaidScreenController destroys and rebuilds the cells when it shows another raid.
        if (_nextItemPanel < rewardItemPanels.Count)
        {
            RewardItemPanel rewardPanel = rewardItemPanels[_nextItemPanel++];
            rewardPanel.gameObject.SetActive(true);
            rewardPanel.setItem(item, _raidTask.IsComplete());
        }
    }

    private void Update()
    {
        // Same throttle as the raid screen: one status refresh every TICK_FRAME_DELAY frames.
        if (_frameCounter >= TICK_FRAME_DELAY)
        {
            _frameCounter = 0;
            if (_raidTask != null)
            {
                RaidSegmentStatus status = _raidTask.GetRaidSegmentStatus(_segment);
                // REQUESTED shows the spinner with updating text and leaves the other views as
                // they are.
                if (status == RaidSegmentStatus.REQUESTED)
                {
                    updatingSpinner.NullSafeSetActive(true);
                    waitingText.gameObject.SetActive(true);
                    waitingText.text = GameDataManager.getLocalizedString("worldmap_raid_updating");
                }
                else if (status == RaidSegmentStatus.UNRAIDED)
                {
                    updatingSpinner.NullSafeSetActive(false);
                    waitingText.gameObject.SetActive(true);
                    progessContainer.SetActive(false);
                    // An unraided segment shows stopped text once the raid is complete and waiting
                    // text before that.
                    if (_raidTask.IsComplete())
                    {
                        waitingText.text = GameDataManager.getLocalizedString("worldmap_raid_stopped");
                    }
                    else
                    {
                        waitingText.text = GameDataManager.getLocalizedString("worldmap_raid_waiting");
                    }
                }
                else if (status == RaidSegmentStatus.INPROGRESS)
                {
                    if (_raidTask.IsComplete())
                    {
                        updatingSpinner.NullSafeSetActive(false);
                        waitingText.gameObject.SetActive(true);
                        progessContainer.SetActive(false);
                        waitingText.text = GameDataManager.getLocalizedString("worldmap_raid_stopped");
                    }
                    else
                    {
                        updatingSpinner.NullSafeSetActive(false);
                        waitingText.gameObject.SetActive(false);
                        progessContainer.SetActive(true);
                        // Progress is elapsed time over total segment time: 180 seconds into a
                        // 600-second segment gives 0.3 on the slider and 30 in the text.
                        double totalTime = (_segment.endDate - _segment.beginDate).TotalSeconds;
                        float progress = (float)((ClientTime.CurrentTime() - _segment.beginDate).TotalSeconds / totalTime);
                        progressSlider.value = progress;
                        progressText.text = GameDataManager.getLocalizedString("worldmap_raid_progress", (int)(progress * 100));
                    }
                }
                else if (status == RaidSegmentStatus.RAIDED)
                {
                    progessContainer.SetActive(false);
                    // Defeat, Timeout and Error each show their own text. Victory shows the
                    // rewards, and any other result shows the spinner with updating text.
                    if (_segment.result == RxMission_MissionResult.Defeat)
                    {
                        updatingSpinner.NullSafeSetActive(false);
                        defeatText.gameObject.SetActive(true);
                        waitingText.gameObject.SetActive(false);

                        defeatText.text = GameDataManager.getLocalizedString("worldmap_raid_defeat");
                    }
                    else if (_segment.result == RxMission_MissionResult.Timeout)
                    {
                        updatingSpinner.NullSafeSetActive(false);
                        defeatText.gameObject.SetActive(true);
                        waitingText.gameObject.SetActive(false);

                        defeatText.text = GameDataManager.getLocalizedString("worldmap_raid_timeout");
                    }
                    else if (_segment.result == RxMission_MissionResult.Error)
                    {
                        updatingSpinner.NullSafeSetActive(false);
                        defeatText.gameObject.SetActive(true);
                        waitingText.gameObject.SetActive(false);

                        defeatText.text = GameDataManager.getLocalizedString("worldmap_raid_error");
                    }
                    else if (_segment.result == RxMission_MissionResult.Victory)
                    {
                        updatingSpinner.NullSafeSetActive(false);
                        defeatText.gameObject.SetActive(false);
                        waitingText.gameObject.SetActive(false);
                        rewardsContainer.SetActive(true);
                        // _rewardsShown keeps the panels from being filled again on later ticks.
                        if (!_rewardsShown)
                        {
                            ShowRewards(_segment.rewards);
                        }
                    }
                    else
                    {
                        updatingSpinner.NullSafeSetActive(true);
                        defeatText.gameObject.SetActive(false);
                        waitingText.gameObject.SetActive(true);
                        waitingText.text = GameDataManager.getLocalizedString("worldmap_raid_updating");
                    }

                    // The replay button appears only when a stored replay matches the segment's
                    // ticket.
                    replayButton.NullSafeSetActive(ReplayManager.instance.HasEntryForUniqueID(_segment.ticket));
                }
            }
        }
        _frameCounter++;
    }

    public void OnReplayButtonClicked()
    {
        ReplayManager.instance.PlayEntryWithGukey(_segment.ticket);
    }

    public bool GetSell(RxItem_InventoryType itemType)
    {
        // True when any panel reports a sale of that item type.
        foreach (RewardItemPanel rewardPanel in rewardItemPanels)
        {
            if (rewardPanel.GetSell(itemType))
            {
                return true;
            }
        }
        return false;
    }
}
