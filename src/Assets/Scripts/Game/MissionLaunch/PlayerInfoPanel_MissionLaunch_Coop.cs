/*
 * Co-op mission-launch panel whose setPlayer defaults to no long-press trigger and always turns
 * mirror-match naming off.
 */
using Messages.account;
using UnityEngine;

namespace Assets.Scripts.Game.MissionLaunch
{
	public class PlayerInfoPanel_MissionLaunch_Coop : PlayerInfoPanel_MissionLaunch
	{
		public override void setPlayer(RxAccount_PlayerSummary summary, bool showSummary = false)
		{
			base.setPlayer(summary, showSummary, false);
		}

	}
}
