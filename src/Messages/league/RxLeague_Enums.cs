/*
 * Byte-backed league tiers, Bronze 0 through Supremacy3 at 7, and league event kinds.
 */
namespace Messages.league
{
	public enum RxLeague_LeagueType : byte
	{
		Bronze = 0,
		Silver,
		Gold,
		Platinum,
		Master,
		Supremacy1,
		Supremacy2,
		Supremacy3
	}

	public enum RxLeague_EventType : byte
	{
		Contribution = 0,
		NodesDefeated
	}
}
