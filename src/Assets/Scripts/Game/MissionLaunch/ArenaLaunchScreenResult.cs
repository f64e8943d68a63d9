/*
 * Holds the outcome of an arena launch: whether it was confirmed and why not, the chosen airship
 * and heroes, a mission info and attack order.
 */
namespace Assets.Scripts.Game.MissionLaunch
{
	using System.Collections.Generic;

	public class ArenaLaunchScreenResult
	{
		public bool						confirmed = true;
		public string					confirmFailReasonStr = string.Empty;

		public RxGukey					selectedAirshipID;
		public List<RxGukey>			selectedHeroIDs = new List<RxGukey>();
		public MissionInfo				fakeMissionInfo;
		public List<int>				lastStageAttackOrder = null;
	}
}
