/*
 * Starts a temple or dungeon node's battle or repeat raid from the mission launch screen's
 * choices. For a battle, the begin-mission request goes first, and only its success sends the key
 * spend request. Both spend branches end in OnKeySpent, which hands the mission info from the
 * first response to the mission manager; a failure at any step shows a dialog and stops the chain.
 * For a raid, one request is sent, and on success the region records the raid before the start
 * dialog opens.
 */
using System.Collections.Generic;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.MissionLaunch;
using Assets.Scripts.Game.Raid;
using Messages.dailydungeon;
using Messages.mission;
using Messages.node;
using Messages.raid;

/// <summary>
/// Node button of a temple or dungeon region cell. A battle begins the node's mission and then
/// spends the region's key (a dungeon event key where the region overrides its currency, else a
/// temple key), as DailyNodeController does; combat starts only after the key is spent.
/// </summary>
public class TempleNodeVis : BasicNodeVis
{
	protected override void BeginBattle(MissionLaunchScreenResult missionLaunchResponse)
	{
		// The node is named by its owner region and node ID, and the heroes and airship come
		// straight from the launch screen result.
		CommsManager.Instance.RequestServerResponse(new RxMission_BeginNodeMissionRequest() { regionID = _node.ownerRegionID, nodeID = _node.nodeID,
			characterIDs = missionLaunchResponse.selectedHeroIDs, airshipID = missionLaunchResponse.selectedAirshipID },
			(bool receivedResponse, RxMission_BeginNodeMissionResponse response) =>
			{
				// When no response arrived, a localized connection error is shown; a refusal below
				// instead shows the server's own reason and is also logged remotely.
				if (!receivedResponse)
				{
					BasicDialogPresenter.PresentBasicConnectionErrorDialog(LoginManager.ConditionallyLocalizeFailMessage("errormessage_serverfailedrespond"), true);
					return;
				}
				if (!response.success)
				{
					BasicDialogPresenter.PresentBasicConnectionErrorDialog(response.failReasonStr, true);
					RxLog.Error("TempleNodeVis got a failed RxMission_BeginNodeMissionResponse", RxLog.ReportingMethod.LocalAndRemote, new Dictionary<string, string> { { "failReasonStr", response.failReasonStr } });
					return;
				}

				RxWorldMap_NodeIDInfo nodeIDInfo = new RxWorldMap_NodeIDInfo() { regionID = _node.ownerRegionID, nodeID = _node.nodeID };
				// Only the exact string dungeon_event_key picks the event key spend; any other
				// currency, temple_key included, spends a temple key.
				if (_currencyKey == "dungeon_event_key")
				{
					CommsManager.Instance.RequestServerResponse(new RxWorldMap_SpendDungeonEventKeyRequest() { nodeIDInfo = nodeIDInfo },
						(bool success, RxWorldMap_SpendDungeonEventKeyResponse keyResponse) =>
						{
							// The mission info comes from the begin-mission response captured by
							// this closure, not from the key response.
							OnKeySpent(success, keyResponse.success, keyResponse.failReasonStr, response.missionInfo, missionLaunchResponse);
						}, true);
				}
				else
				{
					CommsManager.Instance.RequestServerResponse(new RxWorldMap_SpendTempleKeyRequest() { nodeIDInfo = nodeIDInfo },
						(bool success, RxWorldMap_SpendTempleKeyResponse keyResponse) =>
						{
							OnKeySpent(success, keyResponse.success, keyResponse.failReasonStr, response.missionInfo, missionLaunchResponse);
						}, true);
				}
			}, true);
	}

	/// <summary>
	/// Starts combat once the key is spent; the launch screen goes when the battle's loading screen
	/// comes.
	/// </summary>
	private void OnKeySpent(bool receivedResponse, bool spent, string failReasonStr, RxMission_MissionInfo missionInfo, MissionLaunchScreenResult missionLaunchResponse)
	{
		// Both a missing key response and a refused spend use the temple key error text, even when
		// a dungeon event key was being spent.
		if (!receivedResponse)
		{
			BasicDialogPresenter.PresentBasicConnectionErrorDialog(LoginManager.ConditionallyLocalizeFailMessage("worldmap_spend_temple_key_error"), true);
		}
		else if (!spent)
		{
			BasicDialogPresenter.PresentDefaultBasicDialog(
				GameDataManager.getLocalizedString("worldmap_spend_temple_key_error"),
				GameDataManager.getLocalizedString(failReasonStr),
				null,
				false,
				"default_dialog_confirm_button_title",
				"default_dialog_cancel_button_title", true, false, false);
		}
		else
		{
			// The scene name joins the two names, so an account named Hero against a mission named
			// Crypt gives "Hero vs Crypt".
			var missionSceneName = ClientAccountData.LocalPlayer.AccountName + " vs " + missionInfo.missionName;
			ClientAccountData.LocalPlayer.MissionManager.BeginCombat(missionInfo, missionSceneName, missionLaunchResponse.visualize, missionLaunchResponse.lastStageAttackOrder,
				() =>
				{
					ScreenDirector.Director.PopScreen(); // the mission launch screen
				});
		}
	}

	/// <summary>
	/// Sends the raid request; the raid start dialog is shown only after the server accepts it.
	/// </summary>
	protected override void BeginRaid(MissionLaunchScreenResult missionLaunchResponse)
	{
		// raidAmount is sent only for NTimes raids and is 0 for every other raid type; a missing
		// attack order is sent as an empty list.
		CommsManager.Instance.RequestServerResponse<RxWorldMap_RaidRegionResponse>(new RxWorldMap_RaidRegionRequest()
		{
			regionID = _node.ownerRegionID,
			startNodeID = _node.nodeID,
			heroParticipantIDs = missionLaunchResponse.selectedHeroIDs,
			airshipID = missionLaunchResponse.selectedAirshipID,
			raidType = missionLaunchResponse.raidType,
			raidAmount = missionLaunchResponse.raidType == RxWorldMap_RaidType.NTimes ? missionLaunchResponse.raidAmount : 0,
			attackOrder = (missionLaunchResponse.lastStageAttackOrder == null ? new List<int>() : missionLaunchResponse.lastStageAttackOrder)
		}, (receivedResponse, response) =>
		{
			if (!receivedResponse)
			{
				BasicDialogPresenter.PresentBasicConnectionErrorDialog(LoginManager.ConditionallyLocalizeFailMessage("errormessage_serverfailedrespond"));
				return;
			}
			if (!response.success)
			{
				BasicDialogPresenter.PresentBasicConnectionErrorDialog(response.failReasonStr);
				RxLog.Error("TempleNodeVis got a failed RxWorldMap_RaidRegionResponse", RxLog.ReportingMethod.LocalAndRemote, new Dictionary<string, string> { { "failReasonStr", response.failReasonStr } });
				return;
			}
			ScreenDirector.Director.LoadDialogScreen("RaidStart", (controller) =>
			{
				// BeginRaid gets the participants and raid task from the server's response before
				// the dialog is initialized from region.raidTask, so this order is kept.
				RiftRegion region = ClientAccountData.LocalPlayer.worldMap.GetActiveRegionForID(_node.ownerRegionID) as RiftRegion;
				region.BeginRaid(response.participants, response.raidTask);

				RaidStartDialogController c = (RaidStartDialogController)controller;
				c.Init(region.raidTask, (() =>
				{
					// On confirm the launch screen and the start dialog close before the raid
					// progress dialog opens.
					ScreenDirector.Director.PopScreen();
					ScreenDirector.Director.PopDialog();
					ScreenDirector.Director.PushDialogWithKey("Raid", (raidScreenController) =>
					{
						RaidScreenController raidScreen = raidScreenController as RaidScreenController;
						// The raid screen receives a one-item list holding this region's raid
						// task.
						raidScreen.Initialize(new List<RxRaidTask>() { region.raidTask }, true);
					});
				}));
				// The start dialog is pushed only after Init has given it the confirm callback.
				ScreenDirector.Director.PushDialog(c);
			});
		});
	}
}
