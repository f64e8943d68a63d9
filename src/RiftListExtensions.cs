using System.Collections.Generic;

/// <summary>
/// Look-ups by id or key on the world map's region lists (any kind of region) and on a region's
/// node list. The Get methods return null when nothing matches, so callers check with the Contains
/// method first.
/// </summary>
public static class RiftListExtensions
{
    public static bool ContainsRegionWithID<T>(this List<T> regions, RxGukey regionID) where T : BaseRiftRegion
    {
        return regions.GetRegionWithID(regionID) != null;
    }

    public static T GetRegionWithID<T>(this List<T> regions, RxGukey regionID) where T : BaseRiftRegion
    {
        return regions.Find(region => region.regionID == regionID);
    }

    public static bool ContainsRegionWithKey<T>(this List<T> regions, string regionKey) where T : BaseRiftRegion
    {
        return regions.GetRegionWithKey(regionKey) != null;
    }

    public static T GetRegionWithKey<T>(this List<T> regions, string regionKey) where T : BaseRiftRegion
    {
        return regions.Find(region => region.regionKey == regionKey);
    }

    public static bool ContainsNodeWithID<T>(this List<T> nodes, RxGukey nodeID) where T : BaseRiftNode
    {
        return nodes.GetNodeWithID(nodeID) != null;
    }

    public static T GetNodeWithID<T>(this List<T> nodes, RxGukey nodeID) where T : BaseRiftNode
    {
        return nodes.Find(node => node.nodeID == nodeID);
    }
}
