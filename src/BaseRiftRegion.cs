/*
 * Keeps a region of rift nodes on the client, building and refreshing itself from a server region
 * message. Node parsing goes to the LoadNodesFromJson and UpdateNodesFromJson hooks that
 * subclasses fill in, and display data comes from GameDataManager.regionTypesData by regionKey. It
 * also tracks the region's raid: UpdateRaidTask keeps one RxRaidTask in step with the server,
 * BeginRaid and EndRaid move regionState, and StopRaid fails node battles still in progress.
 * Raidability is a cached count that UpdateRaidableNodes recomputes after the node list changes.
 */
using UnityEngine;
using Messages.node;
using System.Collections.Generic;
using System.Globalization;
using Engine.Network;
using Messages.region;
using Messages.raid;

public abstract class BaseRiftRegion
{
    #region constructor
    public BaseRiftRegion(RxWorldMap_BaseServerRegion region)
    {
        regionKey = region.regionKey;
        lastUsedTeam = region.lastUsedTeam;
        // The list must exist before LoadNodesFromJson, since overrides add the parsed nodes to
        // it.
        _nodes = new List<BaseRiftNode>();
        JsonObject nodesJson = new JsonObject(region.nodesJsonData);
        LoadNodesFromJson(nodesJson);
        regionLevel = region.regionLevel;
        regionID = region.regionID;
		_worldMapLocation = region.worldMapLocation;
        regionState = region.regionState;
        // UpdateRaidTask already stores the task in raidTask; on a fresh region raidTask is still
        // null, so a non-null server task yields a new RxRaidTask.
        raidTask = UpdateRaidTask(region.raidTask);
    }
    #endregion
    #region public methods
    public virtual void UpdateRegion(RxWorldMap_BaseServerRegion region)
    {
        // A different ID only logs a warning; the update still goes ahead and overwrites regionID
        // with the incoming one.
        if (regionID != region.regionID)
        {
            Debug.LogWarning("Updating existing region with different region ID");
        }
        regionKey = region.regionKey;
        lastUsedTeam = region.lastUsedTeam;
        JsonObject nodesJson = new JsonObject(region.nodesJsonData);
        UpdateNodesFromJson(nodesJson);
        regionLevel = region.regionLevel;
        regionID = region.regionID;
		_worldMapLocation = region.worldMapLocation;
        regionState = region.regionState;
        raidTask = UpdateRaidTask(region.raidTask);
    }

    //This is basically done so RxRaidTask doesn't get threaded through all of the node types
    protected virtual RxRaidTask UpdateRaidTask(RxWorldMap_RaidTask raidTask)
    {
        // There are three cases. A server task with no local one creates a task, and a server task
        // with a local one updates it in place. A null server task calls StopRaid(false) on any
        // local task and then drops it.
        if (!raidTask.isNull)
        {
            if (this.raidTask == null)
            {
                this.raidTask = new RxRaidTask(raidTask);
            }
            else
            {
                this.raidTask.UpdateTask(raidTask);
            }
        }
        else if (this.raidTask != null)
        {
            this.raidTask.StopRaid(false);
            this.raidTask = null;
        }
        return this.raidTask;
    }
    protected virtual void LoadNodesFromJson(JsonObject nodesJson)
    { }
    protected virtual void UpdateNodesFromJson(JsonObject nodesJson)
    { }


    public virtual BaseRiftNode GetNodeByID(RxGukey nodeID)
    {
        // Returns null when no node has the ID.
        if (_nodes.ContainsNodeWithID(nodeID))
        {
            return _nodes.GetNodeWithID<BaseRiftNode>(nodeID);
        }
        return null;
    }

    public virtual void CleanUp()
    {
    }

    public void RemoveNode(RxGukey nodeID)
    {
        BaseRiftNode node = GetNodeByID(nodeID);
        if (node != null)
        {
            // The node is removed before CleanUp, and the raidable count is recounted afterwards
            // so IsRaidable reflects the shorter list.
            _nodes.Remove(node);
            node.CleanUp();
            UpdateRaidableNodes();
        }
    }

    public virtual bool IsNodePlayable(RxGukey nodeID)
    {
        if (_nodes != null && _nodes.Count > 0)
        {
            if (_nodes.ContainsNodeWithID(nodeID))
            {
                if(_nodes.GetNodeWithID(nodeID).NodeType() == "treasure")
                {
                    return true; //treasures are always playable
                }
                // Any other node is playable only if it is the first entry in _nodes; e.g. with
                // nodes [A, B], B becomes playable only once A is no longer in the list.
                return _nodes[0].nodeID == nodeID;
            }
        }

        return false;
    }

    /// <summary>
    /// This version adds nothing; it returns the caller's list or a new empty one.
    /// </summary>
    public virtual List<RxGukey> GetOccupiedItemIDs(List<RxGukey> ret = null)
    {
        if(ret == null)
        {
            ret = new List<RxGukey>();
        }
        return ret;
    }

    public void UpdateLastUsedTeam(List<RxGukey> participants)
    {
        lastUsedTeam = participants;
    }

    public virtual List<BaseRiftNode> GetNodes()
    {
        // Returns a copy, so callers can add or remove entries without changing the region's own
        // list.
        return new List<BaseRiftNode>(_nodes);
    }
    
    public int GetNodeCount()
    {
        return _nodes.Count;
    }

    #endregion
    #region private methods
    protected virtual CSVDataRow RegionTypeData()
    {
        return GameDataManager.regionTypesData[regionKey];
    }

    public string RegionTitleID()
    {
        return RegionTypeData()["title"].ToString();
    }

    public string Element()
    {
        return RegionTypeData()["nodeElement"].ToString();
    }

    public string RegionViewPrefab()
    {
        return RegionTypeData()["regionViewPrefab"].ToString();
    }

    public string WorldViewPrefab()
    {
        return RegionTypeData()["worldViewPrefab"].ToString();
    }

    public string RegionImage()
    {
        return RegionTypeData()["regionImage"].ToString();
    }

    public float GetWorldViewScale()
    {
        if (RegionTypeData().ContainsKey("worldViewScale"))
        {
            // Parsed with the invariant culture so a value such as 1.5 reads the same under any
            // device locale; a missing key gives scale 1.
            return float.Parse(RegionTypeData()["worldViewScale"].ToString(), CultureInfo.InvariantCulture);
        }
        return 1f;
    }
    #endregion
    #region public params
    public string regionKey {get; protected set;}
    public List<RxGukey> lastUsedTeam
    {
        get
        {
            // An unset or empty team falls back to the local player's last used team.
            if (_lastUsedTeam == null || _lastUsedTeam.Count == 0)
            {
                return ClientAccountData.LocalPlayer.lastTeamUsed;
            }
            return _lastUsedTeam;
        }
        protected set
        {
            _lastUsedTeam = value;
        }
    }
    private List<RxGukey> _lastUsedTeam;
    public int regionLevel {get; protected set;}
    public RxGukey regionID {get; protected set;}

	/// <summary>
	/// Starts at -1, so the WorldMapLocation setter can place a region once; the constructor and
	/// UpdateRegion write this field directly.
	/// </summary>
	protected int _worldMapLocation = -1;
    public int WorldMapLocation
    {
        get
        {
            return _worldMapLocation;
        }
        set
        {
            if (_worldMapLocation != -1)
            {
                Debug.LogError("Can not move already placed region");
            }
            else
            {
                _worldMapLocation = value;
            }
        }
    }
    public RxWorldMap_ServerRegionState regionState {get; protected set;}

    protected List<BaseRiftNode> _nodes;
    public RxRaidTask raidTask {get; protected set;}
    public virtual List<Difficulty> GetDifficulties()
    {
        return null;
    }

    public virtual void SetRegionLevel(int level)
    {
        // Setting the same level does nothing; otherwise each node gets the new level, which
        // treasure and story nodes ignore.
        if(level != regionLevel)
        {
            regionLevel = level;
            foreach(BaseRiftNode node in _nodes)
            {
                node.SetNodeLevel(regionLevel);
            }
        }
    }
    #endregion

    #region Raids
    public virtual void BeginRaid(List<RxGukey> participants, RxWorldMap_RaidTask newRaidTask)
    {
        // After the warning, the existing task is replaced by the new one.
        if (raidTask != null)
        {
            RxLog.Warning("Begin raid task: previous raid task exists");
        }
        regionState = RxWorldMap_ServerRegionState.RiftRegionRaiding;
        raidTask = new RxRaidTask(newRaidTask);
        // The event fires after regionState and raidTask are set, so listeners see the raiding
        // state.
        EventManager.fire(new RaidBeganMessage(this));
    }

    public void StopRaid()
    {
        if (raidTask == null)
        {
            RxLog.Warning("StopRaid: missing raid task");
            return;
        }
        // The loop casts each entry to RiftNode, so every node in _nodes must be a RiftNode when
        // this runs.
        foreach (RiftNode node in _nodes)
        {
            // Only nodes in mid-battle are failed, which returns them to NotCompleted; raidTask
            // and regionState are left as they are.
            if (node.nodeState == RxWorldMap_ServerNodeState.RiftNodeStateInProgressSubstate)
            {
                node.CompleteNodeTask(false);
            }
        }
    }

    public virtual void EndRaid()
    {
        if (raidTask == null)
        {
            RxLog.Warning("EndRaid: missing raid task");
            return;
        }
        // Ending a raid marks the region as explored with rewards claimed and drops the task
        // reference.
        regionState = RxWorldMap_ServerRegionState.RiftRegionStateExploredRewardsClaimed;
        raidTask = null;
    }

    public virtual bool IsRaidable()
    {
        // Reads the cached count, which is only as current as the last UpdateRaidableNodes call.
        return _raidableNodes > 0;
    }

    protected void UpdateRaidableNodes()
    {
        _raidableNodes = 0;
        foreach(BaseRiftNode node in _nodes)
        {
            if(node.IsRaidable())
            {
                _raidableNodes++;
            }
        }
    }

    protected int _raidableNodes = 0;
    #endregion

    public virtual int EnergyCostForNodeKey(string nodeKey)
    {
        return 0;
    }

    public virtual bool ShowExtraButtons(string nodeKey)
    {
        return true;
    }

    public abstract bool IsItemOccupied(RxGukey item);    
    public abstract bool HasOccupiedItems();
}
