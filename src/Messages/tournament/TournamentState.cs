/*
 * Byte-backed tournament availability states, implicitly numbered from Unavailable at 0.
 */
namespace Messages.tournament
{
	public enum TournamentState : byte
	{
		Unavailable = 0,
		Available,
		Active,
		PendingRestart
	}
}
