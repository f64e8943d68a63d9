/*
 * Byte-backed team roles, implicitly numbered 0 to 3 starting from FRIENDLY_DUEL.
 */
namespace Messages.pvp
{
	public enum RxPVP_TeamType : byte
	{
		FRIENDLY_DUEL = 0,
		AREA_OFFENSE,
		LADDER_DEFENSE,
		TOURNAMENT_OFFENSE
	}
}
