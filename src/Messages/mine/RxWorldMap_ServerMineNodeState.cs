/*
 * Byte-backed states of a mine node, implicitly numbered 0 to 2.
 */
namespace Messages.mine
{
	public enum RxWorldMap_ServerMineNodeState : byte
	{
		MineNodeStateInProgressSubstate = 0,
		MineNodeStateOwnedByEnemy,
		MineNodeStateOwnedByPlayer
	}
}
