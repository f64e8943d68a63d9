/*
 * Byte-backed coop session states, numbered implicitly from PreComputing at 0.
 */
namespace Messages.coop
{
	public enum RxCoop_CoopState : byte
	{
		PreComputing = 0,
		ReplayCompleted,
		RewardsCollected
	}
}
