/*
 * Models a story region whose node list comes from game data rather than server node JSON. The
 * region's row names node1, node2 and so on, each with a level, a difficulty and an extra-buttons
 * flag. BuildNodeKeysDict groups these by difficulty and marks them unlocked relative to the
 * server's highest node index. The constructor and UpdateRegion both copy the current difficulty,
 * completed difficulties and highest node before rebuilding that grouping. Difficulty unlocks
 * depend on completed difficulties, and only raid participants count as occupied items.
 */
using System.Collections.Generic;
using Engine.Network;
using Messages.region;
using Messages.raid;
using Messages.node;

/// <summary>
/// One story node as listed under a difficulty: its key, its level from the region row and whether
/// it is unlocked.
/// </summary>
public class NodeData
{
    public string nodeKey;
    public int nodeLevel;
    public bool unlocked;
}

public class StoryRegion : BaseRiftRegion
{
    public List<string> completedDifficulties { get; protected set; }
    public int highestNodeIndex { get; protected set; }

    public string currentDifficulty;
    /// <summary>
    /// Filled by BuildNodeKeysDict and read by NodesForDifficulty; it maps difficulty keys to nodes
    /// in table order.
    /// </summary>
    private Dictionary<string, List<NodeData>> _nodesByDifficulty;

    public override void UpdateRegion(RxWorldMap_BaseServerRegion region)
    {
        base.UpdateRegion(region);
        RxWorldMap_ServerStoryRegion storyRegion = region as RxWorldMap_ServerStoryRegion;
        currentDifficulty = storyRegion.currentDifficulty;
        // An empty or missing server difficulty falls back to the key in the first row of the
        // story difficulty table.
        if(currentDifficulty.IsNullOrEmpty()) {
            currentDifficulty = GameDataManager.storyDifficultyData[0].GetStringWithDefault("difficulty", string.Empty);
        }
        // Null becomes an empty list, so the later Contains calls never see null.
        completedDifficulties = storyRegion.completedDifficulties ?? new List<string>();
        highestNodeIndex = storyRegion.highestNode;
        BuildNodeKeysDict();
    }

    public StoryRegion(RxWorldMap_BaseServerRegion region) : base(region) {
        RxWorldMap_ServerStoryRegion storyRegion = region as RxWorldMap_ServerStoryRegion;
        currentDifficulty = storyRegion.currentDifficulty;
        if(currentDifficulty.IsNullOrEmpty()) {
            currentDifficulty = GameDataManager.storyDifficultyData[0].GetStringWithDefault("difficulty", string.Empty);
        }

        if(storyRegion.completedDifficulties == null) {
            completedDifficulties = new List<string>();
        } else {
            completedDifficulties = storyRegion.completedDifficulties;
        }
        highestNodeIndex = storyRegion.highestNode;

        BuildNodeKeysDict();
    }

    protected override RxRaidTask UpdateRaidTask(RxWorldMap_RaidTask raidTask)
    {
        // A non-null message creates a story raid task or updates the current one in place. A null
        // message stops the current task and drops it.
        if (!raidTask.isNull)
        {
            if (this.raidTask == null)
            {
                this.raidTask = new RxStoryRaidTask(raidTask);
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

    public override void BeginRaid(List<RxGukey> participants, RxWorldMap_RaidTask newRaidTask)
    {
        // An existing task only triggers a warning and is then replaced. The region moves to the
        // raiding state.
        if(this.raidTask != null) {
            RxLog.Warning("Begin raid task: previous raid task exists", RxLog.ReportingMethod.LocalAndRemote);
        }

        regionState = RxWorldMap_ServerRegionState.RiftRegionRaiding;
        raidTask = new RxStoryRaidTask(newRaidTask);
    }

    public override bool IsItemOccupied(RxGukey item)
    {
        bool containedItem = false;
        if(raidTask != null) {
            containedItem = raidTask.GetParticipants().Contains(item);
        }
        return containedItem;
    }

    public override bool HasOccupiedItems()
    {
        return (raidTask != null && raidTask.GetParticipants().Count > 0);
    }

    public override List<RxGukey> GetOccupiedItemIDs(List<RxGukey> ret)
    {
        if(ret == null)
        {
            ret = new List<RxGukey>();
        }

        if (raidTask != null)
        {
            ret.AddRange(raidTask.GetParticipants());
        }
        return ret;
    }

    private void BuildNodeKeysDict()
    {
        _nodesByDifficulty = new Dictionary<string, List<NodeData>>();
        // count nodes
        int nodeCount = 1;
        // The count starts at 1 without checking node1 and stops at the first missing nodeN key,
        // so nodes after a gap are not listed.
        while(StoryNodeKeyForNodeNum(nodeCount + 1) != null)
        {
            nodeCount++;
        }

        for(int nodeNum = 1; nodeNum <= nodeCount; nodeNum++)
        {
            string currentNode = StoryNodeKeyForNodeNum(nodeNum);
            string currentDiff = StoryNodeDifficultyForNodeNum(nodeNum);
            int currentLevel = StoryNodeLevelForNodeNum(nodeNum);
            if(!_nodesByDifficulty.ContainsKey(currentDiff)) {
                _nodesByDifficulty[currentDiff] = new List<NodeData>();
            }
            // A node is unlocked when nodeNum - 1 <= highestNodeIndex. For example,
            // highestNodeIndex 2 unlocks nodes 1 to 3.
            _nodesByDifficulty[currentDiff].Add(new NodeData { nodeKey = currentNode, nodeLevel = currentLevel, unlocked = highestNodeIndex >= (nodeNum - 1)});
        }
    }

    private string StoryNodeKeyForNodeNum(int nodeNum)
    {
        // Node columns are named node<N>, with the suffixes Level, Difficulty and ShowExtraButtons
        // for the related values.
        return RegionTypeData().GetStringWithDefault("node" + nodeNum.ToString(), null);
    }

    private int StoryNodeLevelForNodeNum(int nodeNum)
    {
        return RegionTypeData().GetIntWithDefault("node" + nodeNum.ToString() + "Level", 0);
    }

    private string StoryNodeDifficultyForNodeNum(int nodeNum)
    {
        return RegionTypeData().GetStringWithDefault("node" + nodeNum.ToString() + "Difficulty", null);
    }

    private bool ShowExtraButtonsForNodeNum(int nodeNum)
    {
        return RegionTypeData().GetBoolWithDefault("node" + nodeNum.ToString() + "ShowExtraButtons", true);
    }

    protected override CSVDataRow RegionTypeData()
    {
        // Story regions read their row from the story region table by regionKey instead of using
        // the base lookup.
        return GameDataManager.storyRegionData[regionKey];
    }

    public List<NodeData> NodesForDifficulty(string difficultyKey)
    {
        // Returns null for a difficulty that has no nodes.
        if(_nodesByDifficulty.ContainsKey(difficultyKey)) {
            return _nodesByDifficulty[difficultyKey];
        }
        return null;
    }

    public override List<Difficulty> GetDifficulties()
    {
        List<Difficulty> diffs = new List<Difficulty>();

        for (var i = 0; i < GameDataManager.storyDifficultyData.Count; i++)
        {
            CSVDataRow difficultyData = GameDataManager.storyDifficultyData[i];
            Difficulty newDiff;
            newDiff = new Difficulty();
            newDiff.key = difficultyData.GetStringWithDefault("difficulty", string.Empty);
            newDiff.displayString = GameDataManager.getLocalizedString(difficultyData.GetStringWithDefault("title", string.Empty));
            // Story difficulties always report level 0.
            newDiff.level = 0;
            string unlockKey = difficultyData.GetStringWithDefault("unlockedKey", string.Empty);
            // A difficulty with no unlock key is always unlocked. Otherwise its unlock key must
            // appear in completedDifficulties.
            newDiff.unlocked = completedDifficulties.Contains(unlockKey) || unlockKey == string.Empty;

            diffs.Add(newDiff);
        }

        return diffs;
    }

    int IndexForDifficulty(string difficultyKey)
    {
        for(int i = 0; i < GameDataManager.storyDifficultyData.Count; i++)
        {
            CSVDataRow difficultyData = GameDataManager.storyDifficultyData[i];
            if(difficultyKey == difficultyData.GetStringWithDefault("difficulty", string.Empty))
            {
                return i;
            }
        }
        // Returns int.MaxValue when no row matches the key.
        return int.MaxValue;
    }

    public override bool IsRaidable()
    {
        // The region can be raided only after its current difficulty has been completed.
        return completedDifficulties.Contains(currentDifficulty);
    }

    public override int EnergyCostForNodeKey(string nodeKey)
    {
        CSVDataRow node = GameDataManager.nodeTypesData[nodeKey];
        if(node == null) {
            return 0;
        }

        // Cost is the current difficulty's energyCost (default 1) times the node's
        // currencyCostMult (default 0 here), truncated. Example: 4 * 1.5 gives 6.
        int energyCost = GameDataManager.storyDifficultyData[IndexForDifficulty(currentDifficulty)].GetIntWithDefault("energyCost", 1);
        return (int)(energyCost * node.GetFloatWithDefault("currencyCostMult", 0f));
    }

    public int NodeLevelForNodeKey(string nodeKey)
    {
        // Scans node1, node2 and so on until a key is missing. The first match wins, and a key
        // that is not found gives level 1.
        for(int nodeNum = 1; StoryNodeKeyForNodeNum(nodeNum) != null; nodeNum++)
        {
            if(StoryNodeKeyForNodeNum(nodeNum) == nodeKey) {
                return StoryNodeLevelForNodeNum(nodeNum);
            }
        }
        return 1;
    }

    public string NextNode(string nodeKey)
    {
        for (int nodeNum = 1; StoryNodeKeyForNodeNum(nodeNum) != null; nodeNum++)
        {
            if (StoryNodeKeyForNodeNum(nodeNum) == nodeKey)
            {
                // Steps to the following node and returns it only if it has the same difficulty,
                // so the last node of a difficulty yields null.
                nodeNum++;
                if(StoryNodeDifficultyForNodeNum(nodeNum) == StoryNodeDifficultyForNodeNum(nodeNum - 1)) {
                    return StoryNodeKeyForNodeNum(nodeNum);
                } else {
                    return null;
                }
            }
        }
        return null;
    }

    public override bool ShowExtraButtons(string nodeKey)
    {
        // The first matching node decides; an unknown key shows the buttons.
        for (int nodeNum = 1; StoryNodeKeyForNodeNum(nodeNum) != null; nodeNum++)
        {
            if (StoryNodeKeyForNodeNum(nodeNum) == nodeKey)
            {
                return ShowExtraButtonsForNodeNum(nodeNum);
            }
        }
        return true;
    }
}
