/*
 * Opens the mission launch screen for a daily-region node and, once the player confirms, starts
 * either a raid or a single battle. A battle start is a chain of server requests: begin the node
 * mission, then spend a key, then give the returned mission info to the mission manager to start
 * combat. The owning region's currency override picks the key kind: "dungeon_event_key" selects
 * the dungeon event key request and the DungeonEventBattle type, and any other value selects the
 * temple key request and TempleBattle. A failure at a server step shows a dialog and ends the
 * chain.
 */
using System.Collections.Generic;

using UnityEngine;
using Messages;
using Messages.mission;
using Messages.dailydungeon;
using Messages.node;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.MissionLaunch;

public class DailyNodeController : RiftNodeController
{
	protected override void OpenMissionScreen()
	{
		// The setup lambda runs once the MissionLaunch screen controller exists; it configures the
		// screen and supplies the callback that fires when the player confirms or leaves.
		ScreenDirector.Director.PushScreenWithKey("MissionLaunch", (ScreenController controller) =>
		{
			MissionLaunchScreenController mlsc = controller as MissionLaunchScreenController;
			mlsc.SetTargetPowerScore(_node.TargetPowerScore());
			// The cast assumes the node's owner region is a DailyRegion; any other region type
			// makes this cast throw.
			DailyRegion dailyRegion = (DailyRegion)ClientAccountData.LocalPlayer.worldMap.GetActiveRegionForID(_node.ownerRegionID);
			MissionType missionType = MissionType.TempleBattle;
			// A currency override of "dungeon_event_key" turns the launch into a dungeon event
			// battle; every other value keeps the temple battle type.
			if (dailyRegion.GetCurrencyOverride() == "dungeon_event_key")
			{
				missionType = MissionType.DungeonEventBattle;
			}
			// The key cost comes from the DailyNode's required temple keys, and the region's last
			// used team pre-fills the hero selection.
			mlsc.Initialize(missionType, ClientAccountData.BusyContext.RiftExploreMission, _node.missionXML,
				_node.ItemDropsType(), _node.missionFileName,
				_node.nodeLevel, true, ((DailyNode)_node).TempleKeysRequired(), dailyRegion.lastUsedTeam, null, false,
				(bool missionLaunchSuccess, MissionLaunchScreenResult missionLaunchResponse) =>
				{
					// The region is looked up again because it may be gone by the time the player
					// confirms; a success with a missing region falls through to the fail-reason
					// branch.
					if (missionLaunchSuccess && ClientAccountData.LocalPlayer.worldMap.GetActiveRegionForID(_node.ownerRegionID) != null)
					{
						if (_node == null)
						{
							return;
						}

						// Any raid type other than None goes down the raid path instead of a
						// single battle.
						if (missionLaunchResponse.raidType != Messages.raid.RxWorldMap_RaidType.None)
						{
							BeginRaid(missionLaunchResponse);
						}
						else
						{
							BeginBattle(missionLaunchResponse);
						}
					}
					else if (missionLaunchResponse.confirmFailReasonStr != string.Empty)
					{
						BasicDialogPresenter.PresentDefaultBasicDialog("error", 
							missionLaunchResponse.confirmFailReasonStr,
							null,
							false,
							"default_dialog_confirm_button_title",
							"default_dialog_cancel_button_title", true, false, false);
						
						Debug.LogError("DailyNodeController got a failed mission launch:" + missionLaunchResponse.confirmFailReasonStr);
					}
				});
			mlsc.setTitle(_node.NodeTitle());
		}
		);
	}

	protected override void BeginBattle(MissionLaunchScreenResult missionLaunchResponse)
	{
		// First server step: it registers the mission start with the chosen heroes and airship,
		// and a key is spent only after this step succeeds.
		CommsManager.Instance.RequestServerResponse(new RxMission_BeginNodeMissionRequest() { regionID = _node.ownerRegionID, nodeID = _node.nodeID, 
			characterIDs = missionLaunchResponse.selectedHeroIDs, airshipID = missionLaunchResponse.selectedAirshipID }, 
			(bool receivedResponse, RxMission_BeginNodeMissionResponse response) =>
			{
				if (receivedResponse)
				{
					if (response.success)
					{
						// The currency choice is read from the region again here, so this test and
						// the one in OpenMissionScreen must use the same "dungeon_event_key"
						// value.
						DailyRegion dailyRegion = (DailyRegion)ClientAccountData.LocalPlayer.worldMap.GetActiveRegionForID(_node.ownerRegionID);
						if (dailyRegion.GetCurrencyOverride() == "dungeon_event_key")
						{
							RxWorldMap_SpendDungeonEventKeyRequest request = new RxWorldMap_SpendDungeonEventKeyRequest();
							request.nodeIDInfo = new RxWorldMap_NodeIDInfo();
							request.nodeIDInfo.regionID = _node.ownerRegionID;
							request.nodeIDInfo.nodeID = _node.nodeID;
							CommsManager.Instance.RequestServerResponse(request, (bool success, RxWorldMap_SpendDungeonEventKeyResponse keyResponse) =>
							{
								if (success)
								{
									if (keyResponse.success)
									{
										// The scene name is "<account name> vs <mission name>",
										// for example "Ann vs Temple".
										var missionSceneName = ClientAccountData.LocalPlayer.AccountName + " vs " + response.missionInfo.missionName;
										ClientAccountData.LocalPlayer.MissionManager.BeginCombat(response.missionInfo, missionSceneName, missionLaunchResponse.visualize, missionLaunchResponse.lastStageAttackOrder,
											() =>
											{
												ScreenDirector.Director.PopScreen(); //Get rid of mission launch screen in case of battle crash
											});
									}
									else
									{
										BasicDialogPresenter.PresentDefaultBasicDialog(
											GameDataManager.getLocalizedString("worldmap_spend_temple_key_error"),
											GameDataManager.getLocalizedString(keyResponse.failReasonStr),
											null,
											false,
											"default_dialog_confirm_button_title",
											"default_dialog_cancel_button_title", true, false, false);
									}
								}
								else
								{
									BasicDialogPresenter.PresentBasicConnectionErrorDialog(LoginManager.ConditionallyLocalizeFailMessage("worldmap_spend_temple_key_error"), true);
								}
							}, true);
						}
						else
						{
							// Same flow as the dungeon branch, but it spends a temple key; the
							// combat start and error dialogs that follow are identical.
							RxWorldMap_SpendTempleKeyRequest request = new RxWorldMap_SpendTempleKeyRequest();
							request.nodeIDInfo = new RxWorldMap_NodeIDInfo();
							request.nodeIDInfo.regionID = _node.ownerRegionID;
							request.nodeIDInfo.nodeID = _node.nodeID;
							CommsManager.Instance.RequestServerResponse(request, (bool success, RxWorldMap_SpendTempleKeyResponse keyResponse) =>
							{
								if (success)
								{
									if (keyResponse.success)
									{

										var missionSceneName = ClientAccountData.LocalPlayer.AccountName + " vs " + response.missionInfo.missionName;
										ClientAccountData.LocalPlayer.MissionManager.BeginCombat(response.missionInfo, missionSceneName, missionLaunchResponse.visualize, missionLaunchResponse.lastStageAttackOrder,
											() =>
											{
												ScreenDirector.Director.PopScreen(); //Get rid of mission launch screen in case of battle crash
											});
									}
									else
									{
										BasicDialogPresenter.PresentDefaultBasicDialog(
											GameDataManager.getLocalizedString("worldmap_spend_temple_key_error"),
											GameDataManager.getLocalizedString(keyResponse.failReasonStr),
											null,
											false,
											"default_dialog_confirm_button_title",
											"default_dialog_cancel_button_title", true, false, false);
									}
								}
								else
								{
									BasicDialogPresenter.PresentBasicConnectionErrorDialog(LoginManager.ConditionallyLocalizeFailMessage("worldmap_spend_temple_key_error"), true);
								}
							}, true);
						}
					}
					else
					{
						// The server's fail reason is shown to the player as is and is also
						// reported remotely with the reason attached.
						BasicDialogPresenter.PresentBasicConnectionErrorDialog(response.failReasonStr, true);
						RxLog.Error("WorldMapScreenController got a failed RxMission_BeginNodeMissionResponse", RxLog.ReportingMethod.LocalAndRemote, new Dictionary<string, string> { { "failReasonStr", response.failReasonStr } });
					}
				}
				else
				{
					// receivedResponse false means no reply arrived at all, which is a different
					// case from a reply carrying success false.
					BasicDialogPresenter.PresentBasicConnectionErrorDialog(LoginManager.ConditionallyLocalizeFailMessage("errormessage_serverfailedrespond"), true);
				}
			}, true);
	}
}
