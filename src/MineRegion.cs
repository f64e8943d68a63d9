/*
 * Specializes the rift region for mines. Nodes are built as MineNode objects from the server's
 * node JSON. Playability, difficulties, raiding and energy cost are fixed answers here. The
 * expiration timer is set either when rewards are claimed or by a separate start message. Unlike
 * the rift region, loading or updating nodes does not recompute raidable nodes, and claiming
 * rewards does not store a region level.
 */
using System.Collections.Generic;
using Engine.Network;
using Messages.node;
using Messages.region;

public class MineRegion : RiftRegion
{
    public MineRegion(RxWorldMap_ServerRegion region) : base(region) { }

    protected override void LoadNodesFromJson(JsonObject nodesJson)
    {
        if(nodesJson.ContainsKey("nodes") && nodesJson.GetJsonArray("nodes") != null) {
            foreach(JsonObject nodeJson in nodesJson.GetJsonArray("nodes")) {
                // Appends to the current list without clearing it, so ClaimExplorationRewards
                // resets _nodes before calling this.
                _nodes.Add(new MineNode(nodeJson));
            }
        }
    }

    protected override void UpdateNodesFromJson(JsonObject nodesJson)
    {
        // A missing or null nodes array leaves the current node list as it is.
        if(nodesJson.ContainsKey("nodes") && nodesJson.GetJsonArray("nodes") != null) {
            List<BaseRiftNode> updatedNodes = new List<BaseRiftNode>();
            foreach(JsonObject nodeJson in nodesJson.GetJsonArray("nodes")) {
                RxGukey nodeId = new RxGukey(nodeJson.GetString("nodeID"));
                // A node whose ID is already known keeps its object and is updated in place; an
                // unknown ID gets a new MineNode.
                if(!_nodes.ContainsNodeWithID(nodeId)) {
                    updatedNodes.Add(new MineNode(nodeJson));
                } else {
                    BaseRiftNode node = _nodes.GetNodeWithID(nodeId);
                    node.UpdateNode(nodeJson);
                    updatedNodes.Add(node);
                }
            }

            // Reused nodes now live in updatedNodes, so clearing the old list only drops nodes
            // absent from the incoming array; the new order follows the array.
            _nodes.Clear();
            _nodes = updatedNodes;
        }
    }

    public override void ClaimExplorationRewards(string nodesJsonData, int regionLevel, Messages.task.RxWorldMap_TimedTask expirationTaskData)
    {
        EnterRewardsClaimedState();

        // Starts from an empty list because LoadNodesFromJson only appends, so nodes from before
        // the claim do not survive.
        _nodes = new List<BaseRiftNode>();
        JsonObject nodesJson = new JsonObject(nodesJsonData);
        LoadNodesFromJson(nodesJson);

        // Replaces the expiration task whenever the server sends expiration task data.
        if(!expirationTaskData.isNull) {
            expirationTask = new RxTimedTask(expirationTaskData);
        }
    }

    public void StartExpirationTask(Messages.mine.RxWorldMap_StartMineExpirationMessage msg)
    {
        // Only the first start takes effect: while a task exists, a later message is logged
        // locally and ignored. A null task in the message leaves the field null.
        if(expirationTask == null) {
            expirationTask = msg.expirationTask.isNull ? null : new RxTimedTask(msg.expirationTask);
        } else {
            RxLog.Error("StartExpirationTask: expiration task already exists", RxLog.ReportingMethod.LocalOnly);
        }
    }

    // ignores the base, since it cannot be explored without a mine crawl
    public override bool IsNodePlayable(RxGukey nodeID)
    {
        return true;
    }

    // mine doesn't have difficulty conditions
    public override List<Difficulty> GetDifficulties()
    {
        return null;
    }

    // mine can't be raided
    public override bool IsRaidable()
    {
        return false;
    }

    public override int EnergyCostForNodeKey(string nodeKey)
    {
        // Every mine node key costs zero energy.
        return 0;
    }
}
