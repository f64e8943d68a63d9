/*
 * Rift region variant that adds nothing beyond passing the server region to its base.
 */
using Messages.region;
using UnityEngine;

public class EpicRegion : RiftRegion
{
    public EpicRegion(RxWorldMap_ServerRegion region) : base(region)
    {
    }
}
