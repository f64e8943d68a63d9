/*
 * Shows one raid at a time from a list, with left and right arrows to page between raids, hero
 * panels with their XP gain, and one cell per raid segment built from cellPrefab. Update refreshes
 * the button states every TICK_FRAME_DELAY frames rather than every frame. Reward panels inside
 * the cells report sell toggles through OnSellItemInfoUpdated, which collects the items for the
 * price text. The cells' own sell flags become the records sent with EndRaid. When the shown
 * raid's endRaidDelegate fires, OnEndRaid drops that raid from the list and shows a neighbour, or
 * closes the dialog when none are left.
 */
using Messages;
using Messages.hero;
using Messages.item;
using Messages.mission;
using Messages.raid;
using Messages.reward;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Game.Raid
{
    public class RaidScreenController : Core_Library.Screen_Management.ScreenDialogController, Core_Library.Screen_Management.IScreenControllerExportItem
    {
        /// <summary>
        /// Number of frames between status refreshes in Update. BeginScreen preloads _frameCounter
        /// with this value so the first frame refreshes at once.
        /// </summary>
        private int TICK_FRAME_DELAY = 15;
        public RaidScrollViewContentCell cellPrefab;
        public GameObject cellContainer;

        public Button stopRaidBtn;
        public TextMeshProUGUI stopButtonText;
        public Button claimRewardsBtn;
        public TextMeshProUGUI claimRewardsText;
        public Button closeDialogButton;

        public GuildConquestStatusPanel guildPanel;
        public List<RewardWindowCharacterPanel> heroContainers = new List<RewardWindowCharacterPanel>();

        public Button sellAllBtn;

        public TextMeshProUGUI titleText;

        public Button speedUpButton;
        public TextMeshProUGUI speedUpPriceText;

        public TextMeshProUGUI sellAmountText;

        public GameObject leftRaidContainer;
        public GameObject rightRaidContainer;

        /// <summary>
        /// Holds the list passed to Initialize, not a copy, so the removals in OnEndRaid also
        /// change the caller's list.
        /// </summary>
        private List<RxRaidTask> _raidTasks = new List<RxRaidTask>();
        private RxRaidTask _raidTask;
        private int _currentRaidIndex;
        /// <summary>
        /// Segment index seen at the last hero refresh. Update rebuilds the hero panels only when
        /// the task's current segment moves past it.
        /// </summary>
        private int _lastSegment;

        private List<RaidScrollViewContentCell> _cells = new List<RaidScrollViewContentCell>();

        /// <summary>
        /// Items currently marked for sale, without duplicates. The list is only used to build the
        /// price text.
        /// </summary>
        private List<InventoryItem> _sellingItems = new List<InventoryItem>();
        /// <summary>
        /// Set by sell toggles and cleared on the next tick, so many toggles within one interval
        /// cause a single text rebuild.
        /// </summary>
        private bool _updateSellText;

        public void Start()
        {
            // The close button is optional, but speedUpButton is used without a null check.
            if (closeDialogButton != null)
            {
                closeDialogButton.onClick.AddListener(OnCloseButtonClicked);
            }

            speedUpButton.onClick.AddListener(() =>
            {
                OnSpeedUp();
            });
        }

        public override void BeginScreen()
        {
            stopButtonText.text = GameDataManager.getLocalizedString("worldmap_raid_stop");
            claimRewardsText.text = GameDataManager.getLocalizedString("worldmap_raid_collect");
            _frameCounter = TICK_FRAME_DELAY;
        }

        public override void EndScreen()
        {
            // Detaching the callback stops the raid from calling OnEndRaid after the screen has
            // closed.
            if (_raidTask != null)
            {
                _raidTask.endRaidDelegate -= OnEndRaid;
            }
        }

        void OnCloseButtonClicked()
        {
            // A finished raid with nothing left to claim is ended on close; in every other case
            // the dialog only closes.
            if (_raidTask.IsComplete() && !_raidTask.HasRewards())
            {
                EndRaid();
            }
            DialogDidCancel();
        }

        public void Initialize(List<RxRaidTask> raidTasks, bool showConquest, int startRaidIndex = 0)
        {
            if (raidTasks.Count > 0)
            {
                _raidTasks = raidTasks;
                ShowRaid(startRaidIndex);
                guildPanel.NullSafeSetActive(showConquest);
            }
            else
            {
                // With an empty list, only a warning is logged and no raid is shown.
                RxLog.Warning("Can not initialize raid screen with 0 raids");
            }
        }

        private void ShowRaid(int index)
        {
            // The scroll position is reset before the range check, so an out-of-range index only
            // scrolls back to the top and keeps the current raid.
            cellContainer.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
            if (index >= 0 && index < _raidTasks.Count)
            {
                // Removing the previous task's callback before adding the new one means paging
                // between raids does not leave the old raid subscribed.
                if (_raidTask != null)
                {
                    _raidTask.endRaidDelegate -= OnEndRaid;
                }
                _raidTask = _raidTasks[index];
                _lastSegment = _raidTask.GetCurrentSegment();
                SetUpHeros(_raidTask, _raidTask.IsComplete());
                SetupTitle(_raidTask);
                _raidTask.endRaidDelegate += OnEndRaid;
                // Old cells are detached from their panels' sell delegate before they are
                // destroyed, then rebuilt for the new raid. Sell selections and the sell-all
                // button are reset along with them.
                foreach (RaidScrollViewContentCell cell in _cells)
                {
                    foreach (Combat.RewardItemPanel rewardItemPanel in cell.rewardItemPanels)
                    {
                        rewardItemPanel.updateItemSellInfoDelegate -= OnSellItemInfoUpdated;
                    }
                    Destroy(cell.gameObject);
                }
                _cells.Clear();
                CreateCells();
                _sellingItems.Clear();
                sellAllBtn.interactable = true;
                UpdateSellText();
                // The index is stored after the cells are built and before SetupArrows, which
                // reads it.
                _currentRaidIndex = index;
                SetupArrows();
            }
        }

        private void CreateCells()
        {
            if (_raidTask != null)
            {
                // One cell per segment, added to _cells in segment order; BuildSellInfos relies on
                // that order for segmentIndex.
                for (int i = 0; i < _raidTask.GetSegments().Count; i++)
                {
                    RaidScrollViewContentCell cell = Instantiate(cellPrefab);
                    cell.transform.SetParent(cellContainer.transform);
                    // SetParent keeps the world transform by default, which can change the local
                    // scale, so the scale is set back to one.
                    cell.transform.localScale = Vector3.one;
                    cell.SetSegment(_raidTask, i);
                    _cells.Add(cell);

                    foreach (Combat.RewardItemPanel rewardItemPanel in cell.rewardItemPanels)
                    {
                        rewardItemPanel.updateItemSellInfoDelegate += OnSellItemInfoUpdated;
                    }
                }
                // Sell toggles on the reward panels are shown only once the raid is complete.
                SetSellButtonVisibilty(_raidTask.IsComplete());
            }
        }

        private void SetupArrows()
        {
            // Example: with 3 raids, index 0 shows only the right arrow, index 1 shows both, and
            // index 2 shows only the left.
            leftRaidContainer.NullSafeSetActive(_currentRaidIndex > 0);
            rightRaidContainer.NullSafeSetActive(_currentRaidIndex < _raidTasks.Count - 1);
        }

        private void SetupTitle(RxRaidTask raidTask)
        {
            string titleKey = null;
            // A raid bound to a node key takes its title from the node type data. Otherwise the
            // title comes from the region node of the current segment, provided that segment index
            // still lies inside the segment list.
            if(raidTask.GetNodeKey() != null)
            {
                titleKey = GameDataManager.nodeTypesData[raidTask.GetNodeKey()].GetStringWithDefault("title", null);
            }
            else
            {
                BaseRiftRegion region = ClientAccountData.LocalPlayer.worldMap.GetActiveRegionForID(raidTask.regionID);
                if(region != null)
                {
                    int currentSegment = raidTask.GetCurrentSegment();
                    if (currentSegment < raidTask.GetSegments().Count)
                    {
                        BaseRiftNode region_Node = region.GetNodeByID(raidTask.GetSegments()[currentSegment].nodeID);
                        if(region_Node != null)
                        {
                            titleKey = region_Node.NodeTitle();
                        }
                    }
                }
            }

            // If no key or no localized text is found, the title text keeps whatever it showed
            // before.
            if(!titleKey.IsNullOrEmpty())
            {
                string localizedTitle = GameDataManager.getLocalizedString(titleKey);
                if(!localizedTitle.IsNullOrEmpty())
                {
                    titleText.text = localizedTitle;
                }
            }
        }

        private void SetUpHeros(RxRaidTask raidTask, bool showResults)
        {
            List<Character> participatingHeros = new List<Character>();
            // Participants that are not among the local player's heroes are skipped.
            foreach (RxGukey heroGukey in raidTask.GetParticipants())
            {
                if (ClientAccountData.LocalPlayer.checkHeroIDExists(heroGukey))
                {
                    Character hero = ClientAccountData.LocalPlayer.getHeroByID(heroGukey);
                    if (hero != null)
                    {
                        participatingHeros.Add(hero);
                    }
                }
            }

            // Panels beyond the number of heroes are hidden. heroStartXPs is indexed by the hero's
            // position in the filtered list, and every hero gets the same TotalHeroXpAquired. For
            // example, a start of 1000 XP with 250 acquired passes 250, 1000 and 1250 to
            // setCharacter.
            for (int i = 0; i < heroContainers.Count; i++)
            {
                if (i < participatingHeros.Count)
                {
                    heroContainers[i].gameObject.SetActive(true);
                    long expBefore = raidTask.heroStartXPs[i];
                    long xpAquired = raidTask.TotalHeroXpAquired();
                    // The XP bar and event text are shown only when showResults is true; callers
                    // pass the raid's completion state for it.
                    heroContainers[i].xpBarContainer.NullSafeSetActive(showResults);
                    heroContainers[i].eventTextTMP.NullSafeSetActive(showResults);
                    heroContainers[i].setCharacter(participatingHeros[i], xpAquired, expBefore, expBefore + xpAquired);
                }
                else
                {
                    heroContainers[i].gameObject.SetActive(false);
                }
            }
        }

        int _frameCounter;
        private void Update()
        {
            // The counter reaches 15, resets to 0, and the increment at the end makes it 1, so the
            // next refresh comes 15 frames later.
            if (_frameCounter >= TICK_FRAME_DELAY)
            {
                _frameCounter = 0;
                if (_raidTask != null)
                {
                    // Claim and sell-all buttons appear only for a complete raid. The claim label
                    // depends on whether any rewards remain.
                    claimRewardsText.text = _raidTask.HasRewards() ? GameDataManager.getLocalizedString("worldmap_raid_collect") : GameDataManager.getLocalizedString("worldmap_raid_complete_no_rewards");
                    claimRewardsBtn.NullSafeSetActive(_raidTask.IsComplete());
                    sellAllBtn.NullSafeSetActive(_raidTask.IsComplete());

                    // While the raid is still precomputing, stop and speed-up are hidden and
                    // segment progress is not checked.
                    if (_raidTask.raidState == RxWorldMap_RaidState.PreComputing)
                    {
                        stopRaidBtn.NullSafeSetActive(false);
                        speedUpButton.NullSafeSetActive(false);
                    }
                    else
                    {
                        stopRaidBtn.NullSafeSetActive(!_raidTask.IsComplete());
                        speedUpButton.NullSafeSetActive(!_raidTask.IsComplete());
                        int currentSegment = _raidTask.GetCurrentSegment();
                        // Hero panels are rebuilt only when the current segment advances. At that
                        // same tick, the sell toggles are revealed if the raid is complete.
                        if (_lastSegment < currentSegment)
                        {
                            SetUpHeros(_raidTask, _raidTask.IsComplete());
                            _lastSegment = currentSegment;
                            if (_raidTask.IsComplete())
                            {
                                SetSellButtonVisibilty(true);
                            }
                        }
                        speedUpPriceText.text = GameDataManager.getLocalizedString("worldmap_speedup_price_text", _raidTask.GetSpeedUpCost());
                    }

                    if (_updateSellText)
                    {
                        _updateSellText = false;
                        UpdateSellText();
                    }
                }
            }
            _frameCounter++;
        }

        private void OnEndRaid()
        {
            // Called by the shown task's endRaidDelegate. Example: with 3 raids and index 2
            // ending, 2 remain and 2 < 3, so the index becomes 1. With index 0 ending, the index
            // stays 0 and shows the raid that moved into that slot. An empty list closes the
            // dialog.
            _raidTasks.RemoveAt(_currentRaidIndex);
            _raidTask = null;

            if (_raidTasks.Count == 0)
            {
                DialogDidCancel();
            }
            else
            {
                if (_raidTasks.Count < _currentRaidIndex + 1)
                {
                    _currentRaidIndex -= 1;
                }
                ShowRaid(_currentRaidIndex);
            }
        }

        public void StopRaid()
        {
            _raidTask.StopRaid(true);
            // The sell toggles are shown at once instead of waiting for the next tick.
            SetSellButtonVisibilty(true);
        }

        public void EndRaid()
        {
            // Builds the per-segment sell records and sends the level-up chat events before
            // calling the task's EndRaid, which receives the records.
            List<RxWorldMap_RaidItemSellInfoRecord> sellInfos = new List<RxWorldMap_RaidItemSellInfoRecord>();
            BuildSellInfos(sellInfos);

            SendLevelUpMessages();
            _raidTask.EndRaid(sellInfos);
        }
        
        private void OnSpeedUp()
        {
            // Speed-up is ignored when no raid is shown or when the raid is already complete.
            if (_raidTask != null && !_raidTask.IsComplete())
            {
                _raidTask.SpeedUpRaid();
            }
        }

        public void OnLeftArrow()
        {
            // Stepping past either end is caught by ShowRaid's range check, apart from the scroll
            // reset.
            ShowRaid(_currentRaidIndex - 1);
        }

        public void OnRightArrow()
        {
            ShowRaid(_currentRaidIndex + 1);
        }

        private void SendLevelUpMessages()
        {
            List<Character> participatingHeros = new List<Character>();
            foreach (RxGukey heroGukey in _raidTask.GetParticipants())
            {
                if (ClientAccountData.LocalPlayer.checkHeroIDExists(heroGukey))
                {
                    Character hero = ClientAccountData.LocalPlayer.getHeroByID(heroGukey);
                    if (hero != null)
                    {
                        participatingHeros.Add(hero);
                    }
                }
            }

            // Filters participants the same way as SetUpHeros, so index i matches the same
            // heroStartXPs entry. Heroes below max star are skipped. A max-star hero whose level
            // changed and now equals the cap for its stars is announced to all chats; a hero
            // already at the cap before has equal levels and is not announced.
            for (int i = 0; i < participatingHeros.Count; i++)
            {
                long expBefore = _raidTask.heroStartXPs[i];
                long xpAquired = _raidTask.TotalHeroXpAquired();
                int levelBefore = participatingHeros[i].GetLevelForXp((int)expBefore);
                int levelNow = participatingHeros[i].GetLevelForXp((int)(expBefore + xpAquired));

                if(!participatingHeros[i].isMaxStar())
                {
                    continue;
                }

                if (levelBefore != levelNow)
                {
                    if (levelNow == Character.GetMaxLevelForStars(participatingHeros[i].stars))
                    {
                        ClientAccountData.LocalPlayer.ChatManager.SendSpecialEventToAllChats(ChatSpecialEvent.FactorySpecialEventForHeroMax(participatingHeros[i], ClientAccountData.LocalPlayer.AccountName, ClientAccountData.LocalPlayer.NorlarioGukey.ToString()));
                    }
                }
            }
        }

        /// <summary>
        /// Marks every visible reward panel for sale and disables the button; it becomes
        /// interactable again only when ShowRaid loads a raid.
        /// </summary>
        public void OnSetSellAllItems()
        {
            foreach (RaidScrollViewContentCell cell in _cells)
            {
                foreach (Combat.RewardItemPanel rewardItemPanel in cell.rewardItemPanels)
                {
                    if (rewardItemPanel.gameObject.activeSelf)
                    {
                        rewardItemPanel.SetSell(true);
                    }
                }
            }
            sellAllBtn.interactable = false;
        }

        private void SetSellButtonVisibilty(bool isVisible)
        {
            foreach (RaidScrollViewContentCell cell in _cells)
            {
                foreach (Combat.RewardItemPanel rewardItemPanel in cell.rewardItemPanels)
                {
                    // Only panels currently shown are touched; ShowRewards hides the unused ones.
                    if (rewardItemPanel.gameObject.activeSelf)
                    {
                        rewardItemPanel.SetSellBtnVisibilty(isVisible);
                    }
                }
            }
        }

        private void BuildSellInfos(List<RxWorldMap_RaidItemSellInfoRecord> sellInfos)
        {
            // i counts cells, which equals the segment index because CreateCells adds cells in
            // segment order. Only cells selling equipment or jewels produce a record. For example,
            // if only cell 1 sells jewels, a single record with segmentIndex 1 and sellJewel true
            // is sent.
            int i = 0;
            foreach (RaidScrollViewContentCell cell in _cells)
            {
                RxWorldMap_RaidItemSellInfoRecord sellInfoRecord = new RxWorldMap_RaidItemSellInfoRecord();
                sellInfoRecord.segmentIndex = i;
                sellInfoRecord.sellEquipment = cell.GetSell(RxItem_InventoryType.Equipment);
                sellInfoRecord.sellJewel = cell.GetSell(RxItem_InventoryType.Jewel);
                if (sellInfoRecord.sellEquipment || sellInfoRecord.sellJewel)
                {
                    sellInfos.Add(sellInfoRecord);
                }
                i++;
            }
        }

        private void OnSellItemInfoUpdated(InventoryItem item, bool sell)
        {
            // Adding an item already listed, or removing one that is absent, changes nothing and
            // leaves the text flag alone; otherwise the text is rebuilt on the next tick in
            // Update.
            if (sell)
            {
                if (!_sellingItems.Contains(item))
                {
                    _sellingItems.Add(item);
                    _updateSellText = true;
                }
            }
            else
            {
                if (_sellingItems.Remove(item))
                {
                    _updateSellText = true;
                }
            }
        }

        private void UpdateSellText()
        {
            // Prices are summed per currency key across all selected items, then written as
            // space-separated entries, each an inline sprite followed by the amount. One item uses
            // the singular text key; more use the plural key with the count.
            if (_sellingItems.Count > 0)
            {
                Dictionary<string, int> sellValue = new Dictionary<string, int>();
                foreach (InventoryItem item in _sellingItems)
                {
                    sellValue.SumDictionary(item.getSellPrice());
                }

                string priceString = string.Empty;
                foreach (KeyValuePair<string, int> value in sellValue)
                {
                    if (priceString.Length > 0)
                    {
                        priceString += " ";
                    }
                    string sprite = GameDataManager.currencyData[value.Key].GetStringWithDefault("inlineSpriteString", string.Empty);
                    priceString += GameDataManager.getLocalizedString("inline_sprite", sprite) + value.Value;
                }

                if (_sellingItems.Count == 1)
                {
                    sellAmountText.text = GameDataManager.getLocalizedString("raid_selling_1_item_for", priceString);
                }
                else
                {
                    sellAmountText.text = GameDataManager.getLocalizedString("raid_selling_X_items_for", _sellingItems.Count, priceString);
                }
            }
            else
            {
                // With nothing selected, a complete raid shows a no-items-sold message and an
                // unfinished raid shows no text.
                if (_raidTask.IsComplete())
                {
                    sellAmountText.text = GameDataManager.getLocalizedString("raid_no_items_sold");
                }
                else
                {
                    sellAmountText.text = string.Empty;
                }
            }
        }

        public void ItemWillBeExportedToScreenPrefab(Core_Library.Screen_Management.IScreenControllerExportData exportData) { }
    }
}
