/*
 * Lists a set of temple regions in a scroll view, ordered open, then closed, then locked, with
 * header rows added when there are both open regions and other regions. Init supplies the region
 * keys and marks the list for refresh. The event handlers registered in ScreenDidAppear only set
 * _needsRefresh, so Update rebuilds the groups and cells at most once a frame. The scroll view
 * asks NumberOfCellsInTable and ConfigureCellForIndex for rows, and each row is bound with
 * SetHeader or SetTemple. Play requests wait in _pendingPlayMissionRequest until cells exist, and
 * raid requests open the Raid dialog with every running raid of these regions.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core_Library;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;
using Assets.Scripts.Game.Raid;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TempleRegionsView : ScreenController, IScrollViewContentControllerDataSource
{

    public TextMeshProUGUI title;
    public ScrollViewContentController scrollView;
    public GuildConquestStatusPanel guildPanel;
    public GameObject eventCurrencyContainer;
    [RequiredForScreen]
    public Button closeButton;

    /// <summary>
    /// Region views passed in through Init; each cell searches this list for its region's festival
    /// currency.
    /// </summary>
    public List<TempleRegionView> templeRegionViews { get; protected set; }
    
    /// <summary>
    /// The full set of keys given to Init; Refresh splits it into the three ordered groups below,
    /// which drive the row layout.
    /// </summary>
    protected List<string> _regionKeys = new List<string>();
    protected List<string> _activeRegionKeys = new List<string>();
    protected List<string> _inactiveRegionKeys = new List<string>();
    protected List<string> _lockedRegionKeys = new List<string>();
    /// <summary>
    /// Set by Init and by map and region messages; Update consumes it, so several messages in one
    /// frame cause only one rebuild.
    /// </summary>
    protected bool _needsRefresh = false;
    /// <summary>
    /// A play request that arrived before any cells existed; Update replays it once the scroll view
    /// has cells.
    /// </summary>
    protected ShowAndPlayTempleMessage _pendingPlayMissionRequest;
    private TempleType _type;

    void Awake()
    {
        closeButton.onClick.AddListener(delegate
        {
            OnCloseClicked();
        });
    }

    public override void ScreenDidAppear()
    {
        guildPanel.NullSafeSetActive(true);

        // A pending PlayMissionEvent is played here only if its region is one of this screen's
        // keys; otherwise it is added back to the notifications manager.
        var pendingEvent = ClientAccountData.LocalPlayer.clientNotifsManager.NextNotifWithType(new HashSet<Type>(){ typeof(PlayMissionEvent) });
        if (pendingEvent != null)
        {
            var playMissionEvent = pendingEvent as PlayMissionEvent;
            var region = ClientAccountData.LocalPlayer.worldMap.GetActiveRegionForID(playMissionEvent.regionID);
            if (_regionKeys.Contains(region.regionKey))
            {
                // play
                PlayMission(new ShowAndPlayTempleMessage(_regionKeys, templeRegionViews, string.Empty, region.regionKey, playMissionEvent.nodeKey));
            }
            else
            {
                // save for later
                ClientAccountData.LocalPlayer.clientNotifsManager.AddNotif(pendingEvent);
            }
        }
        // Every listener added here is removed in ScreenWillDisappear with the same message type
        // and handler, so the two lists must stay in step.
        EventManager.addListener<AddTempleRegionMessage>(new EventManager.GenericDelegate<AddTempleRegionMessage>(OnAddTempleRegion));
        EventManager.addListener<RemoveRegionMessage>(new EventManager.GenericDelegate<RemoveRegionMessage>(OnRemoveRegion));
        // track changes in the world map
        EventManager.addListener<WorldMapUpdatedMessage>(new EventManager.GenericDelegate<WorldMapUpdatedMessage>(OnMapUpdated));
        EventManager.addListener<WorldMapNodeUpdatedMessage>(new EventManager.GenericDelegate<WorldMapNodeUpdatedMessage>(OnMapNodeUpdated));
        // track changes in complete raids
        EventManager.addListener<ViewRaidsEvent>(new EventManager.GenericDelegate<ViewRaidsEvent>(OnViewRaids));
    }

    public override void ScreenWillDisappear()
    {
        EventManager.removeListener<AddTempleRegionMessage>(new EventManager.GenericDelegate<AddTempleRegionMessage>(OnAddTempleRegion));
        EventManager.removeListener<RemoveRegionMessage>(new EventManager.GenericDelegate<RemoveRegionMessage>(OnRemoveRegion));
        // track changes in the world map
        EventManager.removeListener<WorldMapUpdatedMessage>(new EventManager.GenericDelegate<WorldMapUpdatedMessage>(OnMapUpdated));
        EventManager.removeListener<WorldMapNodeUpdatedMessage>(new EventManager.GenericDelegate<WorldMapNodeUpdatedMessage>(OnMapNodeUpdated));
        // track changes in complete raids
        EventManager.removeListener<ViewRaidsEvent>(new EventManager.GenericDelegate<ViewRaidsEvent>(OnViewRaids));
    }

    protected virtual void OnCloseClicked()
    {
        
        // Closing pops this screen off the screen director's stack.
        ScreenDirector.Director.PopScreen();
    }

    private void OnMapUpdated(WorldMapUpdatedMessage msg)
    {
        _needsRefresh = true;
    }

    private void OnMapNodeUpdated(WorldMapNodeUpdatedMessage msg)
    {
        // A node update triggers a rebuild only when the node's region is one of this screen's
        // keys.
        var region = ClientAccountData.LocalPlayer.worldMap.GetActiveRegionForID(msg.GetNodeIDInfo().regionID);
        if (_regionKeys.Contains(region.regionKey))
        {
            _needsRefresh = true;
        }
    }

    private void OnAddTempleRegion(AddTempleRegionMessage msg)
    {
        _needsRefresh = true;
    }

    private void OnRemoveRegion(RemoveRegionMessage msg)
    {
        _needsRefresh = true;
    }

    /// <summary>
    /// Until Init runs, _regionKeys is empty and there are no rows. With showRaids set, the raid
    /// dialog opens at once, starting at index 0 unless some region ID equals the newly built key.
    /// </summary>
    public virtual void Init(List<string> regionKeys, List<TempleRegionView> templeRegionViews, TempleType type, bool showRaids)
    {
        _regionKeys = regionKeys;
        this.templeRegionViews = templeRegionViews;
        _needsRefresh = true;
        _type = type;
        title.text = type.GetTitle();

        if (showRaids)
        {
            OnViewRaids(new ViewRaidsEvent(new RxGukey()));
        }
    }

    public virtual void Init(List<string> regionKeys, List<TempleRegionView> templeRegionViews, string title, bool showRaids)
    {
        // Runs the typed Init with TempleType.None, which gives empty header keys, then replaces
        // that type's title with the given text.
        Init(regionKeys, templeRegionViews, TempleType.None, showRaids);
        this.title.text = title;
    }

    /// <summary>
    /// Requests with no node key are ignored. When cells exist, the first cell with a matching
    /// region plays the node, and the request is dropped even if no cell matches; only a missing
    /// cell list defers it.
    /// </summary>
    public virtual void PlayMission(ShowAndPlayTempleMessage msg)
    {
        if (msg.nodeKey != null)
        {
            if (scrollView.GetCells() != null)
            {
                foreach (TempleRegionCell cell in scrollView.GetCells())
                {
                    if (cell.GetRegionKey() == msg.regionKey)
                    {
                        cell.PlayMission(msg.nodeKey);
                        return;
                    }
                }
            }
            else
            {
                // try after the cells are recreated again
                _pendingPlayMissionRequest = msg;
            }
        }
    }

    /// <summary>
    /// The two headers are added only when there are open regions and at least one closed or locked
    /// one; for example, 2 open, 1 closed and 1 locked gives 2 + 1 + 1 + 2 = 6 rows.
    /// </summary>
    public virtual int NumberOfCellsInTable()
    {
        int numHeaders = 0;
        if (_activeRegionKeys.Count > 0 && _inactiveRegionKeys.Count + _lockedRegionKeys.Count > 0)
        {
            numHeaders = 2;
        }
        return _activeRegionKeys.Count + _inactiveRegionKeys.Count + _lockedRegionKeys.Count + numHeaders;
    }
    
    public virtual void ConfigureCellForIndex(ScrollViewContentCell cell, int index)
    {
        // With headers, row 0 is the open header, rows 1 to A are open regions, row A + 1 is the
        // closed header, and then come closed and locked regions; with A = 2, one closed and one
        // locked, row 4 is closed key 0 and row 5 is locked key 0.
        TempleRegionCell templeCell = cell as TempleRegionCell;

        if (_activeRegionKeys.Count > 0 && _inactiveRegionKeys.Count + _lockedRegionKeys.Count > 0)
        {
            // displaying headers since we have both active and inactive temples
            if (index == 0)
            {
                // open temples
                string headerKey = null;
                // TempleType values not listed here leave headerKey null; None uses an empty key.
                switch (_type)
                {
                    case TempleType.ElementalTemple:
                        headerKey = "worldmap_temple_open_header";
                        break;
                    case TempleType.EquipmentDungeon:
                    case TempleType.LostDungeon:
                        headerKey = "worldmap_dungeon_open_header";
                        break;
                    case TempleType.None:
                        headerKey = string.Empty;
                        break;
                }
                templeCell.SetHeader(GameDataManager.getLocalizedString(headerKey));
            }
            else if (index <= _activeRegionKeys.Count)
            {
                // active
                templeCell.SetTemple(_activeRegionKeys[index - 1], this);
            }
            else if (index == _activeRegionKeys.Count + 1)
            {
                // closed
                string headerKey = null;
                switch (_type)
                {
                    case TempleType.ElementalTemple:
                        headerKey = "worldmap_temple_closed_header";
                        break;
                    case TempleType.EquipmentDungeon:
                    case TempleType.LostDungeon:
                        headerKey = "worldmap_dungeon_closed_header";
                        break;
                    case TempleType.None:
                        headerKey = string.Empty;
                        break;
                }
                
                templeCell.SetHeader(GameDataManager.getLocalizedString(headerKey));
            }
            else if (index < _activeRegionKeys.Count + _inactiveRegionKeys.Count + 2)
            {
                // inactive
                templeCell.SetTemple(_inactiveRegionKeys[index - (_activeRegionKeys.Count + 2)], this);
            }
            else
            {
                // locked
                templeCell.SetTemple(_lockedRegionKeys[index - (_activeRegionKeys.Count + _inactiveRegionKeys.Count + 2)], this);
            }
        }
        else
        {
            // no headers
            if (index < _activeRegionKeys.Count)
            {
                // Without headers, rows map straight through: open keys first, then closed keys
                // offset by the open count, then locked keys.
                templeCell.SetTemple(_activeRegionKeys[index], this);
            }
            else if (index < _activeRegionKeys.Count + _inactiveRegionKeys.Count)
            {
                templeCell.SetTemple(_inactiveRegionKeys[index - _activeRegionKeys.Count], this);
            }
            else
            {
                templeCell.SetTemple(_lockedRegionKeys[index - (_activeRegionKeys.Count + _inactiveRegionKeys.Count)], this);
            }
        }
    }

    public virtual void CellSelected(ScrollViewContentCell cell, int index)
    {
    }

    protected virtual void Refresh()
    {
        // New lists are built, and order within each group follows _regionKeys.
        _activeRegionKeys = new List<string>();
        _inactiveRegionKeys = new List<string>();
        _lockedRegionKeys = new List<string>();
        bool hasEventTemple = false;
        foreach (var regionKey in _regionKeys)
        {
            // Regions with a temple region record are open; the others are closed when their
            // unlock story region has completed unlockDifficulty, and locked otherwise.
            DailyRegion templeRegion = ClientAccountData.LocalPlayer.worldMap.GetTempleRegionForKey(regionKey);
            if (templeRegion != null)
            {
                _activeRegionKeys.Add(regionKey);
                // Any open region using dungeon_event_key turns on the event currency display once
                // the cells are rebuilt.
                if (templeRegion.GetCurrencyOverride() == "dungeon_event_key")
                {
                    hasEventTemple = true;
                }
            }
            else
            {
                CSVDataRow dataRow = GameDataManager.dailyRegionsData[regionKey];
                string unlockKey = dataRow.GetStringWithDefault("unlockKey");
                string unlockDifficulty = dataRow.GetStringWithDefault("unlockDifficulty");
                StoryRegion unlockRegion = ClientAccountData.LocalPlayer.worldMap.GetStoryRegionForKey(unlockKey);
                if (unlockRegion != null && unlockRegion.completedDifficulties.Contains(unlockDifficulty))
                {
                    _inactiveRegionKeys.Add(regionKey);    
                }
                else
                {
                    _lockedRegionKeys.Add(regionKey);    
                }
            }
        }
        
        // Cells are rebuilt only after all three groups are filled, because the row count and row
        // mapping read them.
        scrollView.RecreateAllCells(false, false);
        eventCurrencyContainer.NullSafeSetActive(hasEventTemple);
    }

    protected virtual void Update()
    {
        // Refresh runs first in the frame; the pending play request is then retried whenever the
        // scroll view reports cells.
        if (_needsRefresh)
        {
            Refresh();
            _needsRefresh = false;
        }

        if (_pendingPlayMissionRequest != null && scrollView.GetCells() != null)
        {
            PlayMission(_pendingPlayMissionRequest);
            // Cleared after one attempt; PlayMission stores the request again only if the cell
            // list is missing.
            _pendingPlayMissionRequest = null;
        }
    }

    public List<string> GetRegionKeys()
    {
        return _regionKeys;
    }

    #region Raid Messages
    /// <summary>
    /// Collects the raid tasks of this screen's open regions in _regionKeys order; startIndex
    /// becomes the position of the region named by msg.startRegion, or stays 0 if none matches.
    /// </summary>
    public virtual void OnViewRaids(ViewRaidsEvent msg)
    {
        List<RxRaidTask> raidTasks = new List<RxRaidTask>();
		int startIndex = 0;
        for (int i = 0; i < _regionKeys.Count; i++)
        {
            DailyRegion region = ClientAccountData.LocalPlayer.worldMap.GetTempleRegionForKey(_regionKeys[i]);
            if (region != null && region.raidTask != null)
            {
                if (msg.startRegion == region.regionID)
                {
                    startIndex = raidTasks.Count;
                }
                raidTasks.Add(region.raidTask);
            }
        }
        // No dialog opens when none of the regions has a raid task.
        if (raidTasks.Count > 0)
        {
            int localStartIndex = startIndex;
            // The dialog callback receives the new controller and hands it the collected tasks and
            // the start position.
            ScreenDirector.Director.PushDialogWithKey("Raid", delegate(ScreenDialogController controller)
            {
                RaidScreenController raidScreenController = controller as RaidScreenController;
                raidScreenController.Initialize(raidTasks, true, localStartIndex);
            });
        }
    }
    #endregion
}
