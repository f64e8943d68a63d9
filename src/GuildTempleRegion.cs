/*
 * Daily region whose nodes are built as GuildTempleNode objects. Initial loading appends one node
 * per "nodes" entry. Updates rebuild the list in JSON order, reuse nodes with a known nodeID and
 * drop the rest. Raid handling, playability and other behaviour come from DailyRegion unchanged.
 */
using System.Collections.Generic;
using Engine.Network;
using Messages;
using Messages.guild;
using Messages.region;
using UnityEngine;

public class GuildTempleRegion : DailyRegion
{
    public GuildTempleRegion(RxWorldMap_ServerRegion region) : base(region)
    {
    }

    protected override void LoadNodesFromJson(JsonObject nodesJson)
    {
        if (nodesJson.ContainsKey("nodes") && nodesJson.GetJsonArray("nodes") != null)
        {
            foreach (JsonObject jsonObject in nodesJson.GetJsonArray("nodes"))
            {
                this._nodes.Add(new GuildTempleNode(jsonObject));
            }
        }
    }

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
                    newNodes.Add(new GuildTempleNode(nodeLayout));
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
}
