/*
 * Client-side state for a rift region: the exploration timer, the expiration timer and the
 * requested zone copied from the server region, plus a node list rebuilt from JSON. Exploration
 * begins with BeginExploringRegion and can be cancelled while unexplored. ClaimExplorationRewards
 * moves the region to the rewards-claimed state and reloads its nodes and level. A hero counts as
 * occupied while it is in the exploration task, the raid task or any node. Times and costs come
 * from game data: explore time reduced by a perk, a hard-currency speed-up price, and per-node
 * energy chosen by region level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Messages.node;
using Messages.worldmap;
using Messages.region;
using Messages.account;
using Messages.raid;
using Engine.Network;

public class RiftRegion : BaseRiftRegion
{
    public RiftRegion(RxWorldMap_BaseServerRegion region) : base(region) {
        RxWorldMap_ServerRegion riftRegion = region as RxWorldMap_ServerRegion;
        // A null task in the server message becomes a null field, and each non-null one becomes a
        // new RxTimedTask.
        explorationTask = riftRegion.explorationTask.isNull ? null : new RxTimedTask(riftRegion.explorationTask);
        expirationTask = riftRegion.expirationTask.isNull ? null : new RxTimedTask(riftRegion.expirationTask);  

        requestedZone = riftRegion.requestedZone;
    }

    public RxTimedTask explorationTask { get; protected set; }
    public RxTimedTask expirationTask { get; protected set; }
    public int requestedZone { get; protected set; }

    public override void UpdateRegion(RxWorldMap_BaseServerRegion region)
    {
        // The base update runs first. The timers are then rebuilt from the message, replacing any
        // local task objects.
        base.UpdateRegion(region);

        RxWorldMap_ServerRegion riftRegion = region as RxWorldMap_ServerRegion;
        explorationTask = riftRegion.explorationTask.isNull ? null : new RxTimedTask(riftRegion.explorationTask);
        expirationTask = riftRegion.expirationTask.isNull ? null : new RxTimedTask(riftRegion.expirationTask);

        requestedZone = riftRegion.requestedZone;
    }

    protected override void LoadNodesFromJson(JsonObject nodesJson)
    {
        if(nodesJson.ContainsKey("nodes") && nodesJson.GetJsonArray("nodes") != null) {
            foreach(JsonObject nodeJson in nodesJson.GetJsonArray("nodes")) {
                _nodes.Add(new RiftNode(nodeJson));
            }
            // Raidable nodes are recomputed after each load, so they match the new node list.
            UpdateRaidableNodes();
        }
    }

    protected override void UpdateNodesFromJson(JsonObject nodesJson)
    {
        if(nodesJson.ContainsKey("nodes") && nodesJson.GetJsonArray("nodes") != null) {
            List<BaseRiftNode> updatedNodes = new List<BaseRiftNode>();
            foreach(JsonObject curNodeJson in nodesJson.GetJsonArray("nodes")) {
                RxGukey nodeId = new RxGukey(curNodeJson.GetString("nodeID"));
                // A node with a known ID is updated in place; an unknown ID gets a new RiftNode.
                // Known nodes missing from the array are dropped when the list is swapped below.
                if(!_nodes.ContainsNodeWithID(nodeId)) {
                    updatedNodes.Add(new RiftNode(curNodeJson));
                } else {
                    BaseRiftNode node = _nodes.GetNodeWithID(nodeId);
                    node.UpdateNode(curNodeJson);
                    updatedNodes.Add(node);
                }
            }

            _nodes.Clear();
            _nodes = updatedNodes;
            // Recomputed after the swap so that it sees only the nodes the server still sends.
            UpdateRaidableNodes();
        }
    }

    public void EnterExploredState()
    {
        regionState = RxWorldMap_ServerRegionState.RiftRegionStateExplored;
    }

    public void EnterRewardsClaimedState()
    {
        // Dropping the exploration task frees its participants in IsItemOccupied, HasOccupiedItems
        // and GetOccupiedItemIDs.
        explorationTask = null;
        regionState = RxWorldMap_ServerRegionState.RiftRegionStateExploredRewardsClaimed;
    }

    public void BeginExploringRegion(List<RxGukey> participants)
    {
        // Starts only while the region is unexplored and no exploration is running, so a repeated
        // call does nothing.
        if(regionState == RxWorldMap_ServerRegionState.RiftRegionStateUnexplored && explorationTask == null) {
            explorationTask = new RxTimedTask(ExplorationSecondsTotalForHeroes(participants), participants);
            RxLog.Log("beginExploringRegion " + participants.Count, RxLog.ReportingMethod.LocalOnly);
            UpdateLastUsedTeam(participants);
        }
    }

    public void CancelExploringRegion()
    {
        // Cancel works only while the region is still unexplored. It drops the task, which frees
        // its heroes.
        if(regionState == RxWorldMap_ServerRegionState.RiftRegionStateUnexplored && explorationTask != null) {
            explorationTask = null;
        }
    }

    public virtual void ClaimExplorationRewards(string nodesJsonData, int regionLevel, Messages.task.RxWorldMap_TimedTask expirationTaskData)
    {
        EnterRewardsClaimedState();

        // The rewards carry the full node set, so the list is replaced rather than merged.
        _nodes = new List<BaseRiftNode>();
        JsonObject nodesJson = new JsonObject(nodesJsonData);
        LoadNodesFromJson(nodesJson);

        this.regionLevel = regionLevel;

        // Replaces the expiration task whenever the server sends expiration task data.
        if(!expirationTaskData.isNull)
        {
            expirationTask = new RxTimedTask(expirationTaskData);
        }
    }

    public long ExplorationSecondsTotalForHeroes(List<RxGukey> participants)
    {
        // Example: a base time of 3600 with a perk value of 0.25 gives RoundToInt(3600 * 0.75) =
        // 2700.
        return Mathf.RoundToInt(BaseExploreTime() * (1.0f - ClientAccountData.LocalPlayer.perkManager.getPerkData(RxAccount_PerkType.ExploreTimeDecrease)));
    }

    private long BaseExploreTime()
    {
        // Instant debug explores force a zero base time, which makes the total zero whatever the
        // perk.
        if(DebugManager.InstantExploresAllowed) {
            return 0;
        }

        // The region type row names an explore-time key, defaulting to empty, and GameDataManager
        // turns that key into the time.
        return GameDataManager.GetExploreTimeForKey(RegionTypeData().GetStringWithDefault("baseExploreTime", string.Empty));
    }

    public override bool HasOccupiedItems()
    {
        bool containedItems = false;
        // Checks exploration participants, then raid participants, then each node, and stops at
        // the first hit.
        if(explorationTask != null && explorationTask.GetParticipants().Count > 0) {
            containedItems = true;
        } else if(raidTask != null && raidTask.GetParticipants().Count > 0) {
            containedItems = true;
        } else {
            for(int i = 0; i < _nodes.Count; i++) {
                BaseRiftNode curNode = _nodes[i];
                if(curNode.HasOccupiedItems()) {
                    containedItems = true;
                    break;
                }
            }
        }
        return containedItems;
    }

    public override bool IsItemOccupied(RxGukey item)
    {
        bool containedItem = false;
        if(explorationTask != null) {
            containedItem |= explorationTask.GetParticipants().Contains(item);
        }
        // Each later source is checked only if the item has not been found yet.
        if(!containedItem && raidTask != null) {
            containedItem |= raidTask.GetParticipants().Contains(item);
        }
        if(!containedItem) {
            for(int i = 0; i < _nodes.Count; i++) {
                BaseRiftNode curNode = _nodes[i];
                if(curNode.IsItemOccupied(item)) {
                    containedItem = true;
                    break;
                }
            }
        }
        return containedItem;
    }

    public override List<RxGukey> GetOccupiedItemIDs(List<RxGukey> ret)
    {
        // Adds to the caller's list rather than replacing it, so one list can gather results;
        // duplicates are kept.
        if(ret == null)
        {
            ret = new List<RxGukey>();
        }

        if (explorationTask != null)
        {
            ret.AddRange(explorationTask.GetParticipants());
        }
        if (raidTask != null)
        {
            ret.AddRange(raidTask.GetParticipants());
        }
        foreach (RiftNode curNode in _nodes)
        {
            curNode.GetOccupiedItemIDs(ret);
        }
        return ret;
    }

    bool IsReadyToExpire()
    {
        bool isReadyToExpire = false;
        // A missing or unfinished expiration task means the region is not ready.
        if(expirationTask != null && expirationTask.IsComplete()) {
            isReadyToExpire = true;

            foreach(RiftNode curNode in _nodes) {
                // Any node with a running task or in the victory state holds the region back from
                // expiring.
                if(curNode.nodeTask != null || curNode.nodeState == RxWorldMap_ServerNodeState.RiftNodeStateVictory) {
                    isReadyToExpire = false;
                    break;
                }
            }
        }
        return isReadyToExpire;
    }

    public int ExplorationSpeedUpHardCurrencyCost()
    {
        int speedUpCost = 0;
        if(explorationTask != null) {
            float speedupLimitCap = GameDataManager.gameDefs.GetFloat("exploration_speed_up_limit");
            float speedupModifier = GameDataManager.gameDefs.GetFloat("exploration_speed_up_factor");
            int secondsRemaining = (int)explorationTask.SecondsRemainingOnTask();
            // The cost is cap * m / (cap + m), with m = seconds / 60 / factor. Example: cap 100,
            // factor 1 and 6000 seconds give m = 100 and a cost of 100 * (1 - 100/200) = 50. The
            // cost is 0 at zero seconds and approaches the cap as the time grows.
            speedUpCost = (int)Math.Round(speedupLimitCap * (1.0 - (speedupLimitCap / (speedupLimitCap + secondsRemaining / 60.0 / speedupModifier))));
        }

        return speedUpCost;
    }

    public int ExplorationSpeedUpThresholdSeconds()
    {
        // The threshold is rounded first and then multiplied by 60. For example, 4.6 gives 5 * 60
        // = 300 seconds.
        return (int)Math.Round(GameDataManager.gameDefs.GetFloat("explore_free_threshold")) * 60;
    }

    public override List<Difficulty> GetDifficulties()
    {
        List<Difficulty> diffs = new List<Difficulty>();

        // Builds one entry per row of the difficulty table. A missing level defaults to 1.
        foreach (CSVDataRow difficultyData in GameDataManager.difficultyData)
        {
            Difficulty newDiff;
            newDiff = new Difficulty();
            newDiff.key = difficultyData.GetStringWithDefault("difficulty", string.Empty);
            newDiff.displayString = GameDataManager.getLocalizedString(difficultyData.GetStringWithDefault("title", string.Empty));
            newDiff.level = difficultyData.GetIntWithDefault("level", 1);
            
            int unlockLevel = difficultyData.GetIntWithDefault("accountLevelUnlocked", 0);
            // A missing unlock level defaults to 0, so the difficulty unlocks at account level 0
            // or higher.
            newDiff.unlocked = (unlockLevel <= ClientAccountData.LocalPlayer.AccountLevel);

            diffs.Add(newDiff);
        }

        return diffs;
    }

    public override int EnergyCostForNodeKey(string nodeKey)
    {
        if (GameDataManager.nodeTypesData.ContainsKey(nodeKey))
        {
            // Uses the first difficulty row whose level equals this region's level, and truncates
            // energyCost times currencyCostMult. Example: 5 * 1.5 = 7.5 gives 7. No matching row
            // gives 0.
            for (var i = 0; i < GameDataManager.difficultyData.Count; i++)
            {
                if (GameDataManager.difficultyData[i].GetIntWithDefault("level", 0) == this.regionLevel)
                {
                    return (int)(GameDataManager.difficultyData[i].GetIntWithDefault("energyCost", 0) * GameDataManager.nodeTypesData[nodeKey].GetFloatWithDefault("currencyCostMult", 1f));
                }
            }

            return 0;
        }
        else
        {
            // An unknown node key is reported both locally and remotely, and it costs 0.
            RxLog.Error("EnergyCostForNodeKey: unable to find node key in node types csv", RxLog.ReportingMethod.LocalAndRemote, new Dictionary<string, string>() { { "node key", nodeKey } });
            return 0;
        }
    }

    public override bool ShowExtraButtons(string nodeKey)
    {
        bool showExtraButtons = true;

        if (GameDataManager.nodeTypesData.ContainsKey(nodeKey))
        {
            // A missing column counts as true. Any value other than "true", in any letter case,
            // hides the buttons.
            showExtraButtons = (GameDataManager.nodeTypesData[nodeKey].GetStringWithDefault("showExtraButtons", "true")).ToLower() == "true";
        }
        else
        {
            showExtraButtons = base.ShowExtraButtons(nodeKey);
        }
        return showExtraButtons;
    }
}
