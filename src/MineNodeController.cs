/*
 * Node controller for mine nodes. A click either claims the yields that have built up or,
 * depending on who owns the mine, starts the requirements check or opens defender selection.
 * Defender selection uses the mission launch screen with the MineDefense type, sends the chosen
 * heroes and airship to the server, and on success updates the local node's defenders and raided
 * task. The public Click methods give the tutorial the same actions, each gated on the node state
 * it needs.
 */
using System.Collections.Generic;

using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library;
using Assets.Scripts.Game.MissionLaunch;

using UnityEngine;
using UnityEngine.UI;

using Engine.Network;

using Messages;
using Messages.mine;
public class MineNodeController : RiftNodeController
{

	/// <summary>
	/// The node's button is disabled as soon as it is assigned; an object without a Button sets the
	/// field to null.
	/// </summary>
	public override void setNodeButtonObject(GameObject obj)
	{
		if (obj != null)
		{
			button = obj.GetComponent<Button>();
			if (button != null)
			{
				button.NullSafeDisable();
			}
		}
	}

	protected virtual void OnChooseDefenders()
	{
		MineNode mineNode = _node as MineNode;

		RxGukey currentDefenderID = default(RxGukey);
		// defenderIDs hold heroes followed by an airship, so this scan picks the first entry that
		// resolves to one of the player's airships.
		foreach (RxGukey defender in mineNode.defenderIDs)
		{
			if (ClientAccountData.LocalPlayer.getAirshipByID(defender) != null)
			{
				currentDefenderID = defender;
				break;
			}
		}

		// The default RxGukey means no airship was found, so the first free airship for rift
		// exploring is tried; if that is also the default, a dialog says no airships are
		// available.
		if (currentDefenderID == default(RxGukey))
		{
			currentDefenderID = ClientAccountData.LocalPlayer.firstAvailableAirshipID(ClientAccountData.BusyContext.RiftExploreMission);
		}

		if (currentDefenderID == default(RxGukey))
		{
			BasicDialogPresenter.PresentDefaultBasicDialog(
				GameDataManager.getLocalizedString("no_available_airships_title"),
				GameDataManager.getLocalizedString("no_available_airships_text"),
				null,
				false,
				"default_dialog_confirm_button_title",
				"default_dialog_cancel_button_title", true, false, false);
		}
		else
		{
			MissionXML xml = new MissionXML();

			// Team size comes from the "max_team_size" game definition, with 4 when it is missing.
			xml.TeamSize = GameDataManager.gameDefs.GetInt("max_team_size", 4);

			ScreenDirector.Director.PushScreenWithKey("MissionLaunch", (ScreenController controller) =>
			{
				MissionLaunchScreenController mlsc = controller as MissionLaunchScreenController;
				mlsc.SetTargetPowerScore(mineNode.TargetPowerScore());

				// The energy cost comes from the parent region for this node key, and the current
				// defenders are preselected.
				mlsc.Initialize(	MissionType.MineDefense, 
									ClientAccountData.BusyContext.RiftExploreMission, 
									xml, 
									mineNode.ItemDropsType(),
									null,
									mineNode.nodeLevel,
									true,
									_parentRegion.EnergyCostForNodeKey(_node.nodeKey),
									mineNode.defenderIDs, 
									null,
									false,
				(bool missionLaunchSuccess, MissionLaunchScreenResult missionLaunchResponse) =>
				{
					if (missionLaunchSuccess)
					{
						if (mineNode == null)
						{
							return;
						}

						RxWorldMap_UpdateMineDefendersRequest request = new RxWorldMap_UpdateMineDefendersRequest();
						request.nodeID = mineNode.nodeID;
						request.defenders = missionLaunchResponse.selectedHeroIDs;
						request.airshipID = missionLaunchResponse.selectedAirshipID;
						CommsManager.Instance.RequestServerResponse<RxWorldMap_UpdateMineDefendersResponse>(request, (bool success, RxWorldMap_UpdateMineDefendersResponse response) => 
						{
							if (success)
							{
								if (response.success)
								{
									// The launch screen is popped only after the server confirms;
									// on failure it stays open.
									Assets.Scripts.Core_Library.Screen_Management.ScreenDirector.Director.PopScreen();
									// Local defenders are stored as the selected heroes followed
									// by the airship. For example, heroes [h1, h2] with airship a
									// give [h1, h2, a], while no heroes gives an empty list.
									List<RxGukey> combinedDefenders = new List<RxGukey>(missionLaunchResponse.selectedHeroIDs);
									if (missionLaunchResponse.selectedHeroIDs.Count > 0)
									{
										combinedDefenders.Add(missionLaunchResponse.selectedAirshipID);
									}
									mineNode.defenderIDs = combinedDefenders;
									mineNode.raidedTask = new RxTimedTask(response.raidTask);
								}
								else
								{
									BasicDialogPresenter.PresentBasicConnectionErrorDialog(response.failReasonStr, true);
									RxLog.Warning("MineNodeController got a failed RxWorldMap_UpdateDefendersRequest " + response.failReasonStr, RxLog.ReportingMethod.LocalAndRemote);
								}
							}
							else
							{
								BasicDialogPresenter.PresentBasicConnectionErrorDialog(string.Empty, true);
							}
						}, true);
					}
					else
					{
						Debug.LogError("MineNodeController got a failed update");
					}
				});
			});
		}
	}

	protected virtual void OnClaimRewards()
	{
		MineNode mineNode = _node as MineNode;
		CommsManager.Instance.RequestServerResponse<RxWorldMap_ClaimGemNodeRewardsResponse>(new RxWorldMap_ClaimGemNodeRewardsRequest() { nodeID = mineNode.nodeID },
			(bool success, RxWorldMap_ClaimGemNodeRewardsResponse response) =>
			{
				if (success)
				{
					if (response.success)
					{
						ScreenDirector.Director.PushDialogWithKey("ItemRewardDialog", (ScreenDialogController controller) =>
						{
							ItemRewardDialog itemRewardDialog = controller as ItemRewardDialog;
							itemRewardDialog.show(response.rewards, true, true, false, 1f);
							// The collection time is recorded inside the dialog setup, after the
							// rewards are handed to the dialog.
							mineNode.CollectRewards(response.lastCollectionTime);
						});
					}
					else
					{
						RxLog.Warning("claim gem node failed: " + response.failReasonStr, RxLog.ReportingMethod.LocalAndRemote);
					}
				}
				else
				{
					BasicDialogPresenter.PresentBasicConnectionErrorDialog("Claim Gem Node Failed", true);
				}
			}, requestsTapShield: false);
	}

	public override void onButtonClicked()
	{
		if (_node != null)
		{
			MineNode mineNode = _node as MineNode;
			// Yields take priority over ownership, so a mine with yields is claimed first; states
			// other than the two below do nothing.
			if (mineNode.NumberOfYields() > 0)
			{
				OnClaimRewards();
			}
			else
			{
				switch (mineNode.mineState)
				{
					case RxWorldMap_ServerMineNodeState.MineNodeStateOwnedByEnemy:
						CheckRequirements();
						break;
					case RxWorldMap_ServerMineNodeState.MineNodeStateOwnedByPlayer:
						OnChooseDefenders();
						break;
				}
			}
		}
		else
		{
			RxLog.Warning("Missing region for controller", RxLog.ReportingMethod.LocalOnly);
		}
	}


	//For Tutorial Arrow
	public RxWorldMap_ServerMineNodeState GetMineNodeState()
	{
		MineNode mineNode = _node as MineNode;
		return mineNode.mineState;
	}

	/// <summary>
	/// Each Click method runs one branch of onButtonClicked on its own and does nothing when the
	/// node is missing or its state doesn't match.
	/// </summary>
	public void ClickClaimRewards()
	{
		if (_node != null)
		{
			MineNode mineNode = _node as MineNode;
			if (mineNode.NumberOfYields() > 0)
			{
				OnClaimRewards();
			}
		}
	}

	public void ClickOpenMissionScreen()
	{
		if (_node != null)
		{
			MineNode mineNode = _node as MineNode;
			if (mineNode.mineState == RxWorldMap_ServerMineNodeState.MineNodeStateOwnedByEnemy)
			{
				CheckRequirements();
			}
		}
	}

	public void ClickChooseDefenders()
	{
		if (_node != null)
		{
			MineNode mineNode = _node as MineNode;
			if (mineNode.mineState == RxWorldMap_ServerMineNodeState.MineNodeStateOwnedByPlayer)
			{
				OnChooseDefenders();
			}
		}
	}
}
