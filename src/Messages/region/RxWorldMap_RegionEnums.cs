/*
 * Byte-backed region states, implicitly numbered 0 to 4, and region kinds explicitly numbered from
 * RiftRegion 0 to HeroEventRegion 3.
 */
namespace Messages.region
{
	public enum RxWorldMap_ServerRegionState : byte
	{
		RiftRegionStateUnexplored = 0,
		RiftRegionStateExplored,
		RiftRegionStateExploredRewardsClaimed,
		RiftRegionRaiding,
		RiftRegionStateInactive
	}

	public enum RxWorldMap_RiftRegionType : byte
	{
		RiftRegion = 0,
		ScrollRegion = 1,
		EpicRegion = 2,
		HeroEventRegion = 3
	}
}
