/*
 * Temple-style rift region. Its nodes are DailyNode objects kept in server order, and its raids
 * are RxTempleRaidTask instances. A node is playable when its position in the list does not exceed
 * the player's temple progress. Per-region flags and the currency override come from the daily
 * regions data table. Subclasses swap in their own node types by overriding the two JSON loaders.
 */
using System.Collections.Generic;
using Engine.Network;
using Messages.raid;
using Messages.region;
using UnityEngine;

public class DailyRegion : RiftRegion
{
    public DailyRegion(RxWorldMap_ServerRegion region) : base(region)
    {
    }

    /// <summary>
    /// Creates a temple raid task the first time the server reports one, and afterwards updates the
    /// same instance. When the server reports none, the existing raid is stopped before its
    /// reference is dropped.
    /// </summary>
    protected override RxRaidTask UpdateRaidTask(RxWorldMap_RaidTask raidTask)
    {
        if (!raidTask.isNull)
        {
            if (this.raidTask == null)
            {
                this.raidTask = new RxTempleRaidTask(raidTask);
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

    protected override void LoadNodesFromJson(JsonObject nodesJson)
    {
        if (nodesJson.ContainsKey("nodes") && nodesJson.GetJsonArray("nodes") != null)
        {
            foreach (JsonObject jsonObject in nodesJson.GetJsonArray("nodes"))
            {
                this._nodes.Add(new DailyNode(jsonObject));
            }
        }
    }

    /// <summary>
    /// Reuses existing nodes by nodeID, adds new ones, and drops those the JSON no longer lists.
    /// The resulting order follows the JSON.
    /// </summary>
    protected override void UpdateNodesFromJson(JsonObject nodesJson)
    {
        if (nodesJson.ContainsKey("nodes") && nodesJson.GetJsonArray("nodes") != null)
        {
            var newNodes = new List<BaseRiftNode>();
            foreach (JsonObject nodeLayout in nodesJson.GetJsonArray("nodes"))
            {
                var key = new RxGukey(nodeLayout.GetString("nodeID"));
                if (!_nodes.ContainsNodeWithID(key))
                {
                    newNodes.Add(new DailyNode(nodeLayout));
                }
                else
                {
                    var node = this._nodes.GetNodeWithID(key);
                    node.UpdateNode(nodeLayout);
                    newNodes.Add(node);
                }
            }
            this._nodes.Clear();
            this._nodes = newNodes;
        }
    }

    public override List<Difficulty> GetDifficulties()
    {
        // Temples do not have difficulties
        return null;
    }

    public override void SetRegionLevel(int level)
    {
        if (level != this.regionLevel)
        {
            this.regionLevel = level;
        }
    }

    /// <summary>
    /// Warns when replacing an existing raid, sets the raiding state and new task, and only then
    /// fires RaidBeganMessage, so listeners see the updated region.
    /// </summary>
    public override void BeginRaid(List<RxGukey> participants, RxWorldMap_RaidTask newRaidTask)
    {
        if (raidTask != null)
        {
            RxLog.Warning("Begin raid task: previous raid task exists", RxLog.ReportingMethod.LocalAndRemote, true, null);
        }
        regionState = RxWorldMap_ServerRegionState.RiftRegionRaiding;
        raidTask = new RxTempleRaidTask(newRaidTask);

        EventManager.fire(new RaidBeganMessage( this));
    }

    public override int EnergyCostForNodeKey(string nodeKey)
    {
        return 0;
    }

    /// <summary>
    /// Walks the nodes counting positions. For example, with temple progress 2 the first three
    /// nodes are playable. An ID not in the list returns false.
    /// </summary>
    public override bool IsNodePlayable(RxGukey nodeID)
    {
        var progressIndex = 0;
        foreach(var node in this._nodes)
        {
            if(node.nodeID == nodeID)
            {
                return ClientAccountData.LocalPlayer.worldMap.GetTempleProgress(this.regionKey) >= progressIndex;
            }
            progressIndex += 1;
        }
        return false;
    }

    public virtual bool IsAlwaysActive()
    {
        return GameDataManager.dailyRegionsData[regionKey].GetBoolWithDefault("alwaysActive", false);
    }

    public virtual string GetCurrencyOverride()
    {
        return GameDataManager.dailyRegionsData[regionKey].GetStringWithDefault("currency_override", string.Empty);
    }

    /// <summary>
    /// Linear search that returns the first node with a matching key, or null when there is none.
    /// </summary>
    public BaseRiftNode GetNodeForKey(string nodeKey)
    {
        for (int i = 0; i < _nodes.Count; i++)
        {
            if (_nodes[i].nodeKey == nodeKey)
            {
                return _nodes[i];
            }
        }
        return null;
    }
}
