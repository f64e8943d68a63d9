/*
 * Shows one temple region row in a scrolling list, or a header row. SetTemple binds the cell to a
 * region key and starts listening for progress messages about that region. SetView then decides
 * whether the temple is locked, open, or waiting for its next opening time, and shows the matching
 * text, nodes or raid progress. SetUpNodes lays out the region's nodes from its data row, bottom
 * first, and runs again whenever a progress message names this region. Update refreshes countdowns
 * and raid progress every TICK_FRAME_DELAY frames, using the _timerDate, _unlocked and
 * _templeRegion values that SetView leaves behind.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Extends BasicRegionCell, whose fields such as _regionKey, _templeRegion, _timerDate and
/// _unlocked hold the state shared by SetView, SetUpNodes and Update here.
/// </summary>
public class TempleRegionCell : BasicRegionCell
{
    /// <summary>
    /// Holds the raid progress bar, text and buttons; it is shown in place of the nodes while the
    /// region has a raid task.
    /// </summary>
    public GameObject progressContainer;
    // buttons
    public Button viewProgressButton;
    public Button completeButton;
    public TextMeshProUGUI progressText;
    public TextMeshProUGUI dropsText;
    public Slider progressSlider;
    /// <summary>
    /// Hidden in Awake and turned on only by SetTemple, when the player holds the festival currency
    /// of this region's view.
    /// </summary>
    [SerializeField]
    public FestivalIndicator festivalIndicator;
    /// <summary>
    /// Counts frames since the last Update tick; SetTemple sets it to TICK_FRAME_DELAY so the very
    /// next frame ticks.
    /// </summary>
    private int _frameCounter = 0;
    /// <summary>
    /// Frames between Update ticks; the counter is reset to 0 and incremented after each check, so
    /// a tick happens every 30 frames.
    /// </summary>
    private int TICK_FRAME_DELAY = 30;
    
    protected override void Awake()
    {
        // Starts from a neutral state; the indicator, drop text and progress panel are turned on
        // later by SetTemple and SetView.
        festivalIndicator.NullSafeSetActive(false);
        if (dropsText != null)
        {
            dropsText.text = string.Empty;
        }

        progressContainer.NullSafeSetActive(false);
        SetDifficultiesLabel("worldmap_temple_difficulty");
        // Both buttons fire a ViewRaidsEvent with this region's ID, which
        // TempleRegionsView.OnViewRaids uses to pick the starting raid; they do nothing while no
        // temple region is bound.
        completeButton.onClick.AddListener(delegate {
            if (_templeRegion != null)
            {
                EventManager.fire(new ViewRaidsEvent(_templeRegion.regionID));
            }
        });
        
        viewProgressButton.onClick.AddListener(delegate {
            if (_templeRegion != null)
            {
                EventManager.fire(new ViewRaidsEvent(_templeRegion.regionID));
            }
        });
    }

    /// <summary>
    /// Unregisters the progress handler so OnTempleProgress is no longer registered once the cell
    /// is destroyed.
    /// </summary>
    void OnDestroy()
    {
        RemoveListeners();
    }

    private void AddListeners()
    {
        // The _addedListeners flag stops a second registration when SetTemple runs again on the
        // same cell; nothing is added for an empty key.
        if (!_regionKey.IsNullOrEmpty() && !_addedListeners)
        {
            EventManager.addListener<UpdateTempleProgressMessage>(new EventManager.GenericDelegate<UpdateTempleProgressMessage>(OnTempleProgress));
            _addedListeners = true;
        }
    }

    private void RemoveListeners()
    {
        if (_addedListeners)
        {
            // Removal passes a new delegate for the same method; C# delegates with the same target
            // and method compare equal.
            EventManager.removeListener<UpdateTempleProgressMessage>(new EventManager.GenericDelegate<UpdateTempleProgressMessage>(OnTempleProgress));
            _addedListeners = false;
        }
    }

    /// <summary>
    /// A reused cell that becomes a header no longer tracks a temple, so its progress listener is
    /// dropped.
    /// </summary>
    public override void SetHeader(string headerString)
    {
        base.SetHeader(headerString);
        RemoveListeners();
    }

    public override void SetTemple(string templeRegionKey, TempleRegionsView parent)
    {
        // Drops any listener from a previous binding before the cell is rebound to another region.
        RemoveListeners();
        base.SetTemple(templeRegionKey, parent);

        // Start listening for raid changes
        if (GameDataManager.dailyRegionsData.ContainsKey(templeRegionKey) && GameDataManager.regionTypesData.ContainsKey(templeRegionKey))
        {
            // Only regions present in both dailyRegionsData and regionTypesData get progress
            // updates.
            AddListeners();
        }
        // Forces Update to tick on the next frame, so timers and raid progress appear without
        // waiting up to 30 frames.
        _frameCounter = TICK_FRAME_DELAY;
        
        // Shows the festival indicator for the first view with this key whose festival currency
        // the player holds; the loop stops after that one match.
        foreach (var regionView in parent.templeRegionViews)
        {
            if (regionView.templeKey == templeRegionKey)
            {
                if (ClientAccountData.LocalPlayer.festivalManager.currentPersistentCurrency.Contains(regionView.festivalCurrency))
                {
                    string icon = regionView.festivalCurrency.GetAttribute<FestivalManager.FestivalAttr>().icon;
                    festivalIndicator.Init(icon);
                    festivalIndicator.NullSafeSetActive(true);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Progress messages for other regions are ignored; a match rebuilds the node states.
    /// </summary>
    void OnTempleProgress(UpdateTempleProgressMessage msg)
    {
        if (_regionKey == msg.templeKey)
        {
            SetUpNodes();
        }
    }

    /// <summary>
    /// Fills title, image and drops from the data tables, then works out the unlock state and the
    /// open or closed layout; every table lookup assumes _regionKey exists in regionTypesData and
    /// dailyRegionsData.
    /// </summary>
    protected override void SetView()
    {
        if (!_regionKey.IsNullOrEmpty())
        {
            titleText.text = GameDataManager.getLocalizedString(GameDataManager.regionTypesData[_regionKey].GetStringWithDefault("title"));
            statusText.text = GameDataManager.getLocalizedString("worldmap_temple_closed");
            templeImage.SafeSetSpriteAsync("ui-worldmap", GameDataManager.regionTypesData[_regionKey].GetStringWithDefault("regionImage"), null);
            if (dropsText != null)
            {
                dropsText.text = GameDataManager.getLocalizedString(GameDataManager.dailyRegionsData[_regionKey].GetStringWithDefault("dropsString",string.Empty));
            }
            CSVDataRow dataRow = GameDataManager.dailyRegionsData[_regionKey];
            string unlockKey = dataRow.GetStringWithDefault("unlockKey");
            string unlockDifficulty = dataRow.GetStringWithDefault("unlockDifficulty");
            // A region is unlocked when it has no unlockKey, or when the named story region lists
            // unlockDifficulty among its completed difficulties.
            _unlocked = false;
            if (unlockKey.IsNullOrEmpty())
            {
                // no unlock requirement
                _unlocked = true;
            }
            else
            {
                
                StoryRegion unlockRegion = ClientAccountData.LocalPlayer.worldMap.GetStoryRegionForKey(unlockKey);
                if (unlockRegion != null && unlockRegion.completedDifficulties.Contains(unlockDifficulty))
                {
                    // player has defeated the unlock region
                    _unlocked = true;
                }
            }
            // An unlocked region with a temple region record is open now; without one, it is
            // waiting for its next opening time.
            if (_unlocked)
            {
                nodesContainer.SetActive(true);
                _templeRegion = ClientAccountData.LocalPlayer.worldMap.GetTempleRegionForKey(_regionKey);
                DateTime currentTime = ClientTime.CurrentTime();
                if (_templeRegion != null)
                {
                    unlockText.gameObject.SetActive(false);
                    nodesContainer.SetActive(true);
                    // Always-active temples have no closing time, so the timer keeps the
                    // DEFAULT_TIME marker and the status line stays blank.
                    if (_templeRegion.IsAlwaysActive())
                    {
                        _timerDate = TimeTools.DEFAULT_TIME;
                        statusText.text = string.Empty;
                    }
                    else
                    {
                        // The timer becomes the expiration task's completion date, and Update
                        // later rewrites this countdown from the same date.
                        _timerDate = _templeRegion.expirationTask.CompleteDate();
                        statusText.text = GameDataManager.getLocalizedString("worldmap_temple_open_for", new object[]
                        {
                            TimeTools.GetPrettyStringForSeconds((float) (_timerDate - currentTime).TotalSeconds)
                        });
                    }
                    SetUpNodes();
                    // SetUpNodes has already run, so the node views are filled even while a
                    // running raid hides them behind the progress panel.
                    if (_templeRegion.raidTask != null)
                    {
                        nodesContainer.SetActive(false);
                        progressContainer.NullSafeSetActive(true);
                    }
                }
                else
                {
                    // A closed temple takes its next opening from activeTimespan when that column
                    // is set, and otherwise from active_times.
                    string activeTimespanString = dataRow.GetStringWithDefault("activeTimespan");
                    if (!activeTimespanString.IsNullOrEmpty())
                    {
                        // Starting from DEFAULT_TIME, each comma-separated timespan's next start
                        // replaces _timerDate when it is earlier, so the earliest of those starts
                        // is kept.
                        _timerDate = TimeTools.DEFAULT_TIME;
                        string[] timeStrings = activeTimespanString.Split(',');
                        foreach (string t in timeStrings)
                        {
                            DateTime date = GameDataManager.GetNextTimespanStart(currentTime, t);
                            if (date < _timerDate)
                            {
                                _timerDate = date;
                            }
                        }

                        // If _timerDate is still DEFAULT_TIME, no start replaced it, so the nodes,
                        // countdown and progress panel are all hidden.
                        if (_timerDate != TimeTools.DEFAULT_TIME)
                        {
                            unlockText.gameObject.SetActive(true);
                            nodesContainer.SetActive(false);
                            progressContainer.NullSafeSetActive(false);

                            unlockText.text = GameDataManager.getLocalizedString("worldmap_temple_closed");
                            unlockText.text = GameDataManager.getLocalizedString("worldmap_temple_opens_in", new object[]
                            {
                                TimeTools.GetPrettyStringForSeconds((float) (_timerDate - currentTime).TotalSeconds)
                            });
                        }
                        else
                        {
                            nodesContainer.SetActive(false);
                            unlockText.gameObject.SetActive(false);
                            progressContainer.NullSafeSetActive(false);
                        }
                    }
                    else
                    {
                        // Entries are Day-Hour pairs such as Monday-10: the day is parsed as a
                        // DayOfWeek name, the hour as an int, and the earliest next date is kept
                        // as in the timespan case.
                        string activeTimesString = dataRow.GetStringWithDefault("active_times");
                        // Split returns at least one element, so an empty active_times yields a
                        // single empty entry, which fails the two-part check and is logged.
                        string[] activeTimes = activeTimesString.Split(',');
                        if (activeTimes.Length > 0)
                        {
                            _timerDate = TimeTools.DEFAULT_TIME;
                            foreach (string activeTimesPattern in activeTimes)
                            {
                                string[] time = activeTimesPattern.Split('-');
                                if (time.Length == 2)
                                {
                                    // Only the part count is checked first; Enum.Parse and
                                    // int.Parse throw on a day name or hour they cannot parse.
                                    DayOfWeek day = (DayOfWeek) (Enum.Parse(typeof(DayOfWeek), time[0]));
                                    int hour = int.Parse(time[1]);
                                    DateTime date = TimeTools.GetNextDateForDayOfWeek(day, hour);
                                    if (date < _timerDate)
                                    {
                                        _timerDate = date;
                                    }
                                }
                                else
                                {
                                    RxLog.Error("Region Schedule: Invalid active time string " + activeTimesPattern, RxLog.ReportingMethod.LocalAndRemote);
                                }
                            }

                            if (_timerDate != TimeTools.DEFAULT_TIME)
                            {
                                unlockText.gameObject.SetActive(true);
                                nodesContainer.SetActive(false);
                                progressContainer.NullSafeSetActive(false);
                                
                                unlockText.text = GameDataManager.getLocalizedString("worldmap_temple_closed");
                                unlockText.text = GameDataManager.getLocalizedString("worldmap_temple_opens_in", new object[]
                                {
                                    TimeTools.GetPrettyStringForSeconds((float) (_timerDate - currentTime).TotalSeconds)
                                });
                            }
                        }
                        else
                        {
                            RxLog.Error("Region Schedule: No active times for string " + activeTimesString, RxLog.ReportingMethod.LocalAndRemote);
                        }
                    }
                }
            }
            else
            {
                // Locked: the text names the story region that must be beaten, and _templeRegion
                // is cleared so the raid buttons do nothing.
                progressContainer.NullSafeSetActive(false);
                nodesContainer.SetActive(false);
                unlockText.gameObject.SetActive(true);
                string regionName = GameDataManager.getLocalizedString(GameDataManager.storyRegionData[unlockKey].GetStringWithDefault("title",string.Empty));
                unlockText.text = GameDataManager.getLocalizedString("worldmap_temple_defeat_to_unlock",new object[]{regionName});
                statusText.text = GameDataManager.getLocalizedString("worldmap_temple_locked");
                _templeRegion = null;
            }
        }
    }

    /// <summary>
    /// Does nothing for a hidden cell or an empty key; otherwise it picks the currency and mission
    /// type, then fills each node view from the columns node1, node2 and so on.
    /// </summary>
    protected virtual void SetUpNodes()
    {
        if (templeCell.activeSelf)
        {
            if (!_regionKey.IsNullOrEmpty())
            {
                MissionType missionType = MissionType.TempleBattle;
                string currencyKey = "temple_key";
                // A currency override replaces temple_key; only the dungeon_event_key override
                // also switches the missions to DungeonEventBattle.
                string currencyOverride = _templeRegion.GetCurrencyOverride();
                if (!currencyOverride.IsNullOrEmpty())
                {
                    currencyKey = currencyOverride;
                    if (currencyKey == "dungeon_event_key")
                    {
                        missionType = MissionType.DungeonEventBattle;
                    }
                }
                int templeProgress = ClientAccountData.LocalPlayer.worldMap.GetTempleProgress(_regionKey);
                CSVDataRow dataRow = GameDataManager.dailyRegionsData[_regionKey];
                // fill in from the bottom up
                for (int i = 1; i <= nodeVisList.Count; i++)
                {
                    // Column node i goes to nodeVisList[Count - i]; with four views, node1 fills
                    // index 3 and node4 fills index 0.
                    string nodeKey = dataRow.GetStringWithDefault("node" + i);
                    if (nodeKey.IsNullOrEmpty())
                    {
                        // If there is no node here, deactivate it
                        nodeVisList[nodeVisList.Count - i].gameObject.SetActive(false);
                    }
                    else
                    {
                        nodeVisList[nodeVisList.Count - i].gameObject.SetActive(true);
                        // check if node is highlighted
                        bool isHighlighted = _unlocked && i - 1 <= templeProgress;
                        // The isHighlighted flag just above marks nodes up to one past the
                        // progress: with templeProgress 2 on an unlocked region, node1 to node3
                        // are highlighted.
                        if (this._templeRegion != null)
                        {

                            List<BaseRiftNode> nodes = this._templeRegion.GetNodes();
                            if (RxExtensions.NonNull(nodes) && nodes.Count >= i)
                            {
                                // nodes[i - 1] is the node for column node i; hasRaid needs a
                                // raidable node that progress has passed, so with templeProgress 2
                                // only node1 and node2 can show a raid.
                                BaseRiftNode nodeBeingSet = nodes[i - 1];
                                // Check if the node has a raid
                                bool hasRaid = nodeBeingSet.IsRaidable() && i <= templeProgress;
                                // The key cost is read from the same node taken as a DailyNode.
                                nodeVisList[nodeVisList.Count - i].SetUp(_parent, nodeBeingSet, isHighlighted, hasRaid, missionType, currencyKey, (this._templeRegion.GetNodes()[i - 1] as DailyNode).TempleKeysRequired());
                            }
                            else
                            {
                                // When the region has fewer nodes than columns, the extra views
                                // get no node, no raid and a key cost of 0.
                                this.nodeVisList[nodeVisList.Count - i].SetUp(this._parent, null, isHighlighted, false, missionType, currencyKey, 0);
                            }
                        }
                        else
                        {
                            nodeVisList[nodeVisList.Count - i].SetUp(_parent, null, isHighlighted, false, missionType, currencyKey, (this._templeRegion.GetNodes ()[i - 1] as DailyNode).TempleKeysRequired());
                        }

                        // Each view records its own list position, which is its visual slot, not
                        // its node number.
                        nodeVisList[nodeVisList.Count - i].index = nodeVisList.Count - i;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Does its work once every TICK_FRAME_DELAY frames; the counter is incremented after the
    /// check, so after a reset the next tick comes 30 frames later.
    /// </summary>
    protected virtual void Update()
    {
        if (_frameCounter >= TICK_FRAME_DELAY)
        {
            _frameCounter = 0;
            // Only visible, unlocked cells update their timers; every other cell falls through to
            // the closed status.
            if (templeCell.activeSelf && _unlocked)
            {
                if (this._templeRegion != null)
                {
                    // Open means always active, or a closing time that is set and still in the
                    // future; && binds tighter than ||, so the timer check applies only to regions
                    // that are not always active.
                    if (this._templeRegion.IsAlwaysActive() || this._timerDate != TimeTools.DEFAULT_TIME && this._timerDate > ClientTime.CurrentTime())
                    {
                        if (!this._templeRegion.IsAlwaysActive())
                        {
                            this.statusText.text = GameDataManager.getLocalizedString("worldmap_temple_open_for", new object[]
                            {
                                TimeTools.GetPrettyStringForSeconds((float)(this._timerDate - ClientTime.CurrentTime()).TotalSeconds)
                            });
                        }
                        if (this._templeRegion.raidTask != null)
                        {
                            this.progressContainer.NullSafeSetActive(true);
                            this.nodesContainer.NullSafeSetActive(false);
                            this.difficultiesLabel.NullSafeSetActive(false);
                            // A finished raid swaps the view-progress button for the complete
                            // button; both open the same raid view set up in Awake.
                            if (this._templeRegion.raidTask.IsComplete())
                            {
                                this.viewProgressButton.NullSafeSetActive(false);
                                this.completeButton.NullSafeSetActive(true);
                                this.progressText.text = "100%";
                                this.progressSlider.value = 1f;
                            }
                            else
                            {
                                this.viewProgressButton.NullSafeSetActive(true);
                                this.completeButton.NullSafeSetActive(false);
                                float raidProgress = this._templeRegion.raidTask.GetRaidProgress();
                                // Progress is a fraction from 0 to 1 and the percentage is
                                // truncated, so 0.456 shows as 45% while the slider gets 0.456.
                                this.progressText.text = ((int) (raidProgress * 100f)).ToString() + "%";
                                this.progressSlider.value = raidProgress;
                            }
                        }
                        else
                        {
                            this.progressContainer.NullSafeSetActive(false);
                            this.nodesContainer.NullSafeSetActive(true);
                            this.difficultiesLabel.NullSafeSetActive(true);
                        }
                    }
                    else
                    {
                        // The closing time has passed or was never set, so the countdown from
                        // _timerDate goes to the unlock text and the progress panel is hidden.
                        this.unlockText.text = GameDataManager.getLocalizedString("worldmap_temple_opens_in", new object[]
                        {
                            TimeTools.GetPrettyStringForSeconds((float)(this._timerDate - ClientTime.CurrentTime()).TotalSeconds)
                        });
                        this.progressContainer.NullSafeSetActive(false);
                    }
                }
                else
                {
                    // update unlock timer
                    unlockText.text = GameDataManager.getLocalizedString("worldmap_temple_opens_in", new object[]
                    {
                        TimeTools.GetPrettyStringForSeconds((float) (_timerDate - ClientTime.CurrentTime()).TotalSeconds)
                    });
                    progressContainer.NullSafeSetActive(false);
                    
                }
            }
            else
            {
                // Hidden or locked cells get the closed status text on every tick, which replaces
                // the locked label written by SetView.
                statusText.text = GameDataManager.getLocalizedString("worldmap_temple_closed");
            }
        }

        _frameCounter++;
    }
}
