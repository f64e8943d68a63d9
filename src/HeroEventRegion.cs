/*
 * Daily region for hero events, with nodes built as HeroEventNode objects and the highest node
 * taken from the server message. Identity, equality, hashing and ordering all rely on regionKey
 * alone, so these regions can be deduplicated in sets or sorted by key. HasNextNode and NextNode
 * step through the node list in its stored order.
 */
using System;
using System.Collections.Generic;
using Engine.Network;
using Messages.region;
using UnityEngine;

public class HeroEventRegion : DailyRegion, IComparable<HeroEventRegion>, IEquatable<HeroEventRegion>
{
    /// <summary>
    /// Copied once from the server message in the constructor. Nothing in this class updates it
    /// afterwards.
    /// </summary>
    public int highestNode;

    public HeroEventRegion(RxWorldMap_HeroEventRegion region) : base(region)
    {
        highestNode = region.highestNode;
    }

    protected override void LoadNodesFromJson(JsonObject nodesJson)
    {
        if (nodesJson.ContainsKey("nodes") && nodesJson.GetJsonArray("nodes") != null)
        {
            foreach (JsonObject jsonObject in nodesJson.GetJsonArray("nodes"))
            {
                this._nodes.Add(new HeroEventNode(jsonObject));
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
                    newNodes.Add(new HeroEventNode(nodeLayout));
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

    /// <summary>
    /// Two regions are equal when their regionKey strings match, which is consistent with
    /// GetHashCode below.
    /// </summary>
    public override bool Equals(object other)
    {
        if (other == null)
        {
            return false;
        }
        if (!(other is HeroEventRegion))
        {
            return false;
        }
        return regionKey == (other as HeroEventRegion).regionKey;
    }

    public bool Equals(HeroEventRegion other)
    {
        if (other == null)
        {
            return false;
        }
        return regionKey == other.regionKey;
    }

    public override int GetHashCode()
    {
        return regionKey.GetHashCode();
    }

    /// <summary>
    /// Uses String.Compare, so the ordering follows the culture-sensitive comparison of the region
    /// keys.
    /// </summary>
    public int CompareTo(HeroEventRegion other)
    {
        return String.Compare(this.regionKey, other.regionKey);
    }

    /// <summary>
    /// Checks only against the last node. Any non-empty key other than the last node's key returns
    /// true.
    /// </summary>
    public bool HasNextNode(string nodeKey)
    {
        if (string.IsNullOrEmpty(nodeKey) || this._nodes == null || this._nodes.Count == 0)
        {
            return false;
        }
        var last = this._nodes[this._nodes.Count - 1];
        return last.nodeKey != nodeKey;
    }

    /// <summary>
    /// Returns the key after the first node that matches. For example, with nodes [a, b, c], "b"
    /// gives "c", while "c" and unknown keys give null, because the loop stops before the last
    /// node.
    /// </summary>
    public string NextNode(string nodeKey)
    {
        if (string.IsNullOrEmpty(nodeKey) || this._nodes == null || this._nodes.Count == 0)
        {
            return null;
        }
        BaseRiftNode elt = null;
        var i = 0;
        for (i = 0; i < this._nodes.Count - 1; i++)
        {
            elt = this._nodes[i];
            if (elt.nodeKey == nodeKey)
            {
                return this._nodes[i + 1].nodeKey;
            }
        }

        return null;
    }
}
