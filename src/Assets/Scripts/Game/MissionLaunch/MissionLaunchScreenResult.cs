/*
 * Carries a mission launch's outcome back to its caller: confirmation and failure reason, raid
 * type and amount, chosen airship, heroes and allies, attack order and visualization flag.
 */
using System.Collections.Generic;
using Messages.raid;

namespace Assets.Scripts.Game.MissionLaunch
{
  public class MissionLaunchScreenResult
  {
    public bool 					 confirmed = true;
    public string					 confirmFailReasonStr = string.Empty;

	public RxWorldMap_RaidType 		 raidType;
	public int						 raidAmount;
	public RxGukey					 selectedAirshipID;
	public List<RxGukey>			 selectedHeroIDs = new List<RxGukey>();
	/// <summary>
	/// Ally IDs also appear in selectedHeroIDs; this list marks which of them are allies.
	/// </summary>
	public List<RxGukey>			 allyHeroIDs = new List<RxGukey>();
	public List<int>				 lastStageAttackOrder = null;
	public bool 					 visualize = true;
  }
}
