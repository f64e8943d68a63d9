/*
 * Mission-launch variant of the player panel that, when mirror matching is on and the shown player
 * is the local player, replaces the name with the localized mirror-match text built from the
 * account name.
 */
using Messages.account;
using UnityEngine;

namespace Assets.Scripts.Game.MissionLaunch
{
	public class PlayerInfoPanel_MissionLaunch : PlayerInfoPanel
	{
		public override void setPlayer(RxAccount_PlayerSummary summary, bool showSummary = true)
        {
			setPlayer(summary,showSummary,true);
        }

		public virtual void setPlayer(RxAccount_PlayerSummary summary, bool showSummary = true, bool mirrorMatchOn = true)
		{
			base.setPlayer(summary, showSummary);

			if (mirrorMatchOn && summary != null)
			{
				if (summary.playerID == ClientAccountData.LocalPlayer.RumplayerGukey.ToString())
				{
					playerNameText.text = GameDataManager.getLocalizedString("mission_launch_mirror_match", summary.accountName);
				}
			}
		}
	}
}
