/*
 * Byte-backed states of a rift node, implicitly numbered 0 to 4.
 */
namespace Messages.node
{
	public enum RxWorldMap_ServerNodeState : byte
	{
		RiftNodeStateNotCompleted = 0,
		RiftNodeStateVictory,
		RiftNodeStateFailed,
		RiftNodeStateInProgressSubstate,
		RiftNodeStateFinished
	}
}
