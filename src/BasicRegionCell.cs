/*
 * Base for a scroll-list cell that shows either a section header or one temple region with its
 * mission nodes. SetHeader switches to the header layout and clears the region state. SetTemple
 * switches to the temple layout only when both dailyRegionsData and regionTypesData contain the
 * key, then calls the subclass's SetView to fill it in. PlayMission passes a node key to the
 * matching active node in nodeVisList, as if that node had been clicked.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;
using Assets.Scripts.Game.MissionLaunch;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public abstract class BasicRegionCell : ScrollViewContentCell
{
    //
    // Fields
    //
    public GameObject templeCell;

    public Image templeImage;

    public TextMeshProUGUI titleText;

    public TextMeshProUGUI statusText;

    public TextMeshProUGUI unlockText;

    public TextMeshProUGUI difficultiesLabel;

    public GameObject nodesContainer;

    public List<BasicNodeVis> nodeVisList;

    public GameObject headerCell;

    public TextMeshProUGUI headerText;

    protected string _regionKey;

    protected TempleRegionsView _parent;

    protected bool _unlocked;

    protected DailyRegion _templeRegion;

    protected bool _addedListeners;

    protected DateTime _timerDate;

    /// <summary>
    /// PlayMission does nothing unless this sets _templeRegion and _unlocked, because no other code
    /// in this class sets them to usable values.
    /// </summary>
    protected abstract void SetView();

    public void SetDifficultiesLabel(string stringKey)
    {
        difficultiesLabel.text = GameDataManager.getLocalizedString(stringKey);
    }

    public virtual void SetHeader(string headerString)
    {
        templeCell.NullSafeSetActive(false);
        headerCell.NullSafeSetActive(true);
        headerText.text = headerString;
        // Clearing these makes GetRegionKey return null and makes PlayMission ignore the cell.
        _regionKey = null;
        _templeRegion = null;
        _unlocked = false;
    }

    public virtual void SetTemple(string regionKey, TempleRegionsView parent)
    {
        headerCell.NullSafeSetActive(false);
        if (GameDataManager.dailyRegionsData.ContainsKey(regionKey) && GameDataManager.regionTypesData.ContainsKey(regionKey))
        {
            templeCell.NullSafeSetActive(true);
            _parent = parent;
            _regionKey = regionKey;
            SetView();
        }
        else
        {
            // On a missing key, only the header is hidden; templeCell keeps its previous state and
            // no fields change.
            RxLog.Error("no data for region", RxLog.ReportingMethod.LocalAndRemote, new Dictionary<string, string>(){{"region key", regionKey}});
        }
    }

    public virtual void PlayMission(string nodeKey)
    {
        if (_templeRegion != null && _unlocked && nodeKey != null)
        {
            foreach (BasicNodeVis basicNodeVis in nodeVisList)
            {
                // Only the first active node whose key matches is clicked; inactive nodes are
                // skipped even if their key matches.
                if (basicNodeVis.isActiveAndEnabled && basicNodeVis.GetNodeKey() == nodeKey)
                {
                    basicNodeVis.OnNodeClicked();
                    break;
                }
            }
        }
    }

    public string GetRegionKey()
    {
        return _regionKey;
    }
}
