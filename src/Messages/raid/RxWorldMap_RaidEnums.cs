/*
 * Byte-backed raid lifecycle states and raid modes, each starting at 0.
 */
namespace Messages.raid
{
	public enum RxWorldMap_RaidState : byte
	{
		PreComputing = 0,
		Active,
		Stopped,
		Ended
	}

	public enum RxWorldMap_RaidType : byte
	{
		None = 0,
		NTimes,
		All
	}
}
