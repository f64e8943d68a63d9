/*
 * A team-manager row for a node the local player defends: it shows the territory name and a
 * countdown while the defense is still vulnerable. It also offers buttons to view the territory,
 * re-pick the team through the mission launch screen, or clear it. Editing and removal both send
 * an RxGuildWar_SetDefenseRequest that carries the node ID and version; only the edit request
 * fills in heroes and an airship. Both flows refuse to start once the war has ended and report
 * server failures in an error dialog.
 */
using Assets.Scripts.Core_Library.Screen_Management;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;
using System.Collections.Generic;
using Messages.guildwar;
using Messages.hero;
using Assets.Scripts.Core_Library.UI_Elements;
using Assets.Scripts.Game.MissionLaunch;

public class GuildWarTeamManagerContentCell : GuildWarTeamContentCell
{
	public TextMeshProUGUI territoryNameText;
	public Button editButton;
	public Button removeTeamButton;

	public override void configure(RxGuildWar_Node node)
	{
		base.configure(node);

		territoryNameText.text = ClientAccountData.LocalPlayer.guildWarManager.guildWar.getNameForTerritory(node.territoryID);
	}

	public override void UpdateTimeSensitiveContent()
	{
		// Both buttons start disabled each time, so the post-phase branch and the countdown branch
		// leave them locked. They unlock only after the wait is over.
		editButton.interactable = false;
		removeTeamButton.interactable = false;

		if (ClientAccountData.LocalPlayer.guildWarManager.guildWar.inPostPhase())
		{
			attackedInText.gameObject.NullSafeSetActive(false);
			return;
		}

		TimeSpan timePassedSinceTaken = DateTime.UtcNow - node.takenTimestamp;
		// Example: with a setting of 300 and a node taken 120 seconds ago, 180 seconds remain, so
		// the countdown is shown and the buttons stay locked. At 300 or more seconds elapsed, the
		// result is zero or below and the buttons unlock.
		int secondsUntilAttack = GameDataManager.gameDefs.GetInt("guild_war_seconds_after_set_defense") - (int)timePassedSinceTaken.TotalSeconds;

		// Content is updated onEnable, so we will turn off and on the edit buttons when vulnerability has passed.
		if (secondsUntilAttack > 0)
		{
			attackedInText.NullSafeSetActive(true);
			attackedInText.text = GameDataManager.getLocalizedString("guildwar_secondsUntilAttack", secondsUntilAttack);
		}
		else
		{
			editButton.interactable = true;
			removeTeamButton.interactable = true;
			attackedInText.gameObject.NullSafeSetActive(false);
		}
	}

	public void OnViewTerritoryClicked()
	{
		ScreenDirector.Director.PushDialogWithKey("GuildWarTerritory", (ScreenDialogController loadedController) =>
		{
			// The cast guards against the key loading a different controller type; in that case
			// nothing is set.
			var dialog = loadedController as GuildWarTerritoryDialog;
			if (dialog != null)
			{
				dialog.SetTerritory(ClientAccountData.LocalPlayer.guildWarManager.guildWar.getTerritoryByID(node.territoryID));
			}
		});
	}

	public void OnEditClicked()
	{
		if (ClientAccountData.LocalPlayer.guildWarManager.guildWar.hasEnded())
		{
			BasicDialogPresenter.PresentDefaultBasicDialog("label_error", GameDataManager.getLocalizedString("guildwar_over_message"));
			return;
		}

		MissionXML pseudoMissionXML = new MissionXML();
        // Guild Wars doesn't have the idea of primary / secondary teams, so just make sure we show enough slots to cover the max team size.
        pseudoMissionXML.TeamSize = GameDataManager.gameDefs.GetInt("max_team_size", 4);

		// Select the controlling heroes and airship by default
		List<RxGukey> initialIDs = new List<RxGukey>();
		// Pre-selection happens only when the local player is the current defender. Otherwise the
		// launch screen opens with nothing chosen.
		if (node.controllingPlayerID == ClientAccountData.LocalPlayer.RumplayerGukey)
		{
			initialIDs.AddRange(node.controllingTeamIDs);
			initialIDs.Add(node.controllingAirshipID);
		}

		ScreenDirector.Director.PushScreenWithKey("MissionLaunch", (ScreenController controller) =>
		{
			MissionLaunchScreenController missionLaunch = controller as MissionLaunchScreenController;

			// Runs as a friendly-defense setup in the guild war busy context. The callback pops
			// the launch screen before anything else, whether or not selection succeeded.
			missionLaunch.Initialize(MissionType.SetFriendlyDefense, ClientAccountData.BusyContext.GuildWar, pseudoMissionXML, string.Empty, null, 1, true, 0, initialIDs, null, false, (bool missionLaunchSuccess, MissionLaunchScreenResult missionLaunchResponse) =>
			{
				// Ya gotta shut that baby down to keep those memory leaks away.
				ScreenDirector.Director.PopScreen();

				if (missionLaunchSuccess)
				{
                    CommsManager commsMan = CommsManager.Instance;

                    // The node is read again here through the lookup property, so the ID and
                    // version sent are those current when the player confirms. They may differ
                    // from the values when the button was pressed.
                    RxGuildWar_SetDefenseRequest setDefenseRequest = new RxGuildWar_SetDefenseRequest()
                    {
                        nodeID = node.nodeID,
                        nodeVersionNumber = node.versionNumber,
                        characterIDs = missionLaunchResponse.selectedHeroIDs,
                        airshipID = missionLaunchResponse.selectedAirshipID
                    };

                    commsMan.RequestServerResponse<RxGuildWar_SetDefenseResponse>(setDefenseRequest, (bool receivedLaunchResponse, RxGuildWar_SetDefenseResponse missionResponse) =>
                    {
                        if (receivedLaunchResponse)
                        {
                            if (!missionResponse.success)
                            {
                                // The server's failure reason is used as a localization key for
                                // the dialog and is also logged remotely. On success nothing is
                                // updated locally.
                                BasicDialogPresenter.PresentDefaultBasicDialog("label_error", GameDataManager.getLocalizedString(missionResponse.failReasonStr));
                                RxLog.Error("Guild War SetDefense failed", RxLog.ReportingMethod.LocalAndRemote, new Dictionary<string, string>() { { "failReasonStr", missionResponse.failReasonStr } });
                                return;
                            }
                        }
                        else
                        {
                            BasicDialogPresenter.PresentBasicConnectionErrorDialog(LoginManager.ConditionallyLocalizeFailMessage("errormessage_serverfailedrespond"));
                        }
                    });
				}
			});
		});
	}

	public void OnRemoveTeamClicked()
	{
		if (ClientAccountData.LocalPlayer.guildWarManager.guildWar.hasEnded())
		{
			BasicDialogPresenter.PresentDefaultBasicDialog("label_error", GameDataManager.getLocalizedString("guildwar_over_message"));
			return;
		}

		CommsManager commsMan = CommsManager.Instance;

		// Same request type as editing, but only the node ID and version are set. The hero and
		// airship fields keep their defaults.
		RxGuildWar_SetDefenseRequest setDefenseRequest = new RxGuildWar_SetDefenseRequest()
		{
			nodeID = node.nodeID,
			nodeVersionNumber = node.versionNumber
		};

        commsMan.RequestServerResponse<RxGuildWar_SetDefenseResponse>(setDefenseRequest, (bool receivedLaunchResponse, RxGuildWar_SetDefenseResponse missionResponse) =>
		{
			if (receivedLaunchResponse)
			{
                if (!missionResponse.success)
                {
                    BasicDialogPresenter.PresentDefaultBasicDialog("label_error", GameDataManager.getLocalizedString(missionResponse.failReasonStr));
                    RxLog.Error("Guild War SetDefense failed", RxLog.ReportingMethod.LocalAndRemote, new Dictionary<string, string>() { { "failReasonStr", missionResponse.failReasonStr } });
                    return;
                }
            }
			else
			{
				BasicDialogPresenter.PresentBasicConnectionErrorDialog(LoginManager.ConditionallyLocalizeFailMessage("errormessage_serverfailedrespond"));
			}
		});
	}
}
