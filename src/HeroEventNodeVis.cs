/*
 * Drives launching a mission from a hero event map node. TryOpenMissionScreen reads the region's
 * comma-separated required hero list from daily region data, loads the node's mission XML if it is
 * missing, then calls OpenMissionScreen, which pushes the mission launch screen. That screen's
 * result callback saves the chosen attack order and calls BeginRaid or BeginBattle depending on
 * the chosen raid type; each sends a server request and reacts to its reply. CheckRequirements
 * blocks the launch unless at least one required hero type has an owned copy that is not busy, and
 * then defers to the base checks.
 */
using System.Collections.Generic;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game;
using Assets.Scripts.Game.MissionLaunch;
using Assets.Scripts.Game.Raid;
using Assets.Scripts.Game.WorldMapScreen;
using Messages.mission;
using Messages.raid;
using UnityEngine;


public class HeroEventNodeVis : BasicNodeVis
{
	public override void TryOpenMissionScreen()
	{
		// The region is looked up by the node's owner ID; a missing region, or one that is not a
		// hero event region, leaves the method doing nothing.
		BaseRiftRegion region = ClientAccountData.LocalPlayer.worldMap.GetActiveRegionForID(_node.ownerRegionID);
		if (region != null)
		{
			HeroEventRegion heroRegion = region as HeroEventRegion;
			if (heroRegion != null)
			{
				List<string> requiredHeroesList = null;
				CSVDataRow heroEventRegionData = GameDataManager.dailyRegionsData[heroRegion.regionKey];
				var requiredHeroesXMLStr = heroEventRegionData.GetStringWithDefault("requiredHeroes", string.Empty);
				if (!requiredHeroesXMLStr.IsNullOrEmpty())
				{
					// Spaces are stripped before splitting, so "a, b" yields "a" and "b"; a
					// trailing comma would add an empty entry.
					var split = requiredHeroesXMLStr.Replace(" ",string.Empty).Split(',');
					requiredHeroesList = new List<string>(split);
				}
				if (_node != null)
				{
					// A node is raidable once progress has passed it: with highestNode 3, indices
					// 0 to 2 are raidable and index 3 is not.
					bool isRaidable = this.index < heroRegion.highestNode;
					if (_node.missionXML == null)
					{
						// The XML is fetched asynchronously. The callback rechecks _node because
						// the view may lose its node before the load finishes, and it reuses the
						// hero list and raidable flag computed above.
						GameDataManager.LoadMissionXMLs(new List<string> { _node.missionFileName }, (filename, missionXMLString) =>
						{
							if (_node != null)
							{
								_node.SetMissionXMLString(missionXMLString);
								OpenMissionScreen(this._missionType, _currencyCost, requiredHeroesList, isRaidable);
							}
						});
					}
					else
					{
						// The XML is already loaded, so the screen opens at once with the same
						// arguments.
						OpenMissionScreen(this._missionType, _currencyCost, requiredHeroesList, isRaidable);
					}
				}
			}
		}
	}

	/// <summary>
	/// The launch screen is configured inside the push callback because the controller exists only
	/// at that point.
	/// </summary>
	protected override void OpenMissionScreen(MissionType missionType, int currencyCost, List<string> requiredHeroKeys = null, bool isRaidable = false)
	{
		if (this._node == null)
			return;

		BaseRiftRegion baseRegion = ClientAccountData.LocalPlayer.worldMap.GetActiveRegionForID(_node.ownerRegionID);
		if (baseRegion != null && baseRegion is HeroEventRegion)
		{
			ScreenDirector.Director.PushScreenWithKey("MissionLaunch", (controller) =>
			{
				var missionLaunch = controller as MissionLaunchScreenController;
				missionLaunch.SetTargetPowerScore(_node.TargetPowerScore());
				// Restores the attack order saved for this region, so the launch screen starts
				// with the ordering from the previous launch.
				var lastUsed = LastUsedTeamManager.GetLastUsedAttackerOrder(baseRegion.regionKey);
				if (lastUsed != null)
				{
					missionLaunch.setInitialAttackOrder(lastUsed.attackOrder);
				}
				// The final delegate runs when the player confirms or backs out; a launch counts
				// only if it succeeded and the region is still active.
				missionLaunch.Initialize(missionType, ClientAccountData.BusyContext.RiftExploreMission, _node.missionXML, _node.ItemDropsType(), _node.missionFileName, _node.nodeLevel, true, currencyCost, ClientAccountData.LocalPlayer.worldMap.GetActiveRegionForID(_node.ownerRegionID).lastUsedTeam, requiredHeroKeys, baseRegion, index, null, false, delegate(bool missionLaunchSuccess, MissionLaunchScreenResult missionLaunchResponse)
				{

					if (missionLaunchSuccess && ClientAccountData.LocalPlayer.worldMap.GetActiveRegionForID(_node.ownerRegionID) != null)
					{
						// The node may have been detached while the launch screen was open; in
						// that case nothing is saved or sent.
						if (this._node == null)
						{
							return;
						}

						// Saved before branching, so both raid and battle launches remember the
						// ordering.
						LastUsedTeamManager.SetLastUsedAttackOrder(baseRegion.regionKey, missionLaunchResponse.lastStageAttackOrder, true);
						if (missionLaunchResponse.raidType != RxWorldMap_RaidType.None)
						{
							BeginRaid(missionLaunchResponse);
						}
						else
						{
							BeginBattle(missionLaunchResponse);
							// After the battle request is sent, screens are popped until the world
							// map is on top, which dismisses the launch screen and anything else
							// above the map.
							while (ScreenDirector.Director.currentScreen is WorldMapScreenController == false)
							{
								ScreenDirector.Director.PopScreen();
							}
						}
					}
					else if (missionLaunchResponse.confirmFailReasonStr != string.Empty)
					{
						// An error dialog and log appear only when a failure reason is set; with
						// an empty reason the launch ends without any message.
						BasicDialogPresenter.PresentDefaultBasicDialog("error", missionLaunchResponse.confirmFailReasonStr);
						Debug.LogError("BasicNodeVis got a failed mission launch:" + missionLaunchResponse.confirmFailReasonStr);
					}
				}, isRaidable);
				missionLaunch.setTitle(_node.NodeTitle());

			});
		}
	}

	/// <summary>
	/// Passes when the region lists no required heroes, or when any listed hero type has an owned
	/// copy that is not busy. For example, with "a,b" required, "a" busy and "b" free, the check
	/// passes. On failure a dialog is shown and the base check is skipped.
	/// </summary>
	protected override bool CheckRequirements()
	{
		bool didPassCheck = true;
		BaseRiftRegion region = ClientAccountData.LocalPlayer.worldMap.GetActiveRegionForID(_node.ownerRegionID);
		if (region != null)
		{
			HeroEventRegion heroRegion = region as HeroEventRegion;
			if (heroRegion != null)
			{
				CSVDataRow heroEventRegionData = GameDataManager.dailyRegionsData[heroRegion.regionKey];
				var requiredHeroesXMLStr = heroEventRegionData.GetStringWithDefault("requiredHeroes", string.Empty);

				if (!requiredHeroesXMLStr.IsNullOrEmpty())
				{
					var split = requiredHeroesXMLStr.Replace(" ",string.Empty).Split(',');
					Dictionary<string, bool> requiredHeroesDict = new Dictionary<string, bool>();
					// Busy IDs are taken for every context, so a hero occupied by any other
					// activity does not count as available.
					var busyHeroIDs = ClientAccountData.LocalPlayer.getOccupiedItemIDsByContext(ClientAccountData.BusyContext.Any);
					var allHeroes = new List<Character>(ClientAccountData.LocalPlayer.getAllHeroes());
					foreach (var xmlName in split)
					{
						// Each name starts false and flips to true on the first free matching
						// hero; a name listed twice just overwrites the same entry.
						requiredHeroesDict[xmlName]=false;
						foreach (var character in allHeroes)
						{
							if (character.baseXMLName == xmlName && !busyHeroIDs.Contains(character.uniqueID))
							{
								requiredHeroesDict[xmlName] = true;
								break;
							}
						}
					}
					// One available required hero type is enough to pass.
					bool hasEnough = false;
					foreach (var key in requiredHeroesDict.Keys)
					{
						if (requiredHeroesDict[key])
						{
							hasEnough = true;
							break;
						}
					}
					didPassCheck = hasEnough;
				}
			}
		}
		if (didPassCheck == false)
		{
			BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString("hero_event_busy_heroes_error_title"), GameDataManager.getLocalizedString("hero_event_busy_heroes_error"));
		}
		else
		{
			didPassCheck = base.CheckRequirements();
		}
		return didPassCheck;
	}

	/// <summary>
	/// Sends a raid request starting at this node with the selected heroes, airship and attack
	/// order. raidAmount is sent only for NTimes raids and is zero otherwise, and a null attack
	/// order is replaced with an empty list.
	/// </summary>
	protected override void BeginRaid(MissionLaunchScreenResult missionLaunchResponse)
	{
		CommsManager.Instance.RequestServerResponse<RxWorldMap_RaidRegionResponse>(new RxWorldMap_RaidRegionRequest()
		{
			regionID = _node.ownerRegionID,
			startNodeID = _node.nodeID,
			heroParticipantIDs = missionLaunchResponse.selectedHeroIDs,
			airshipID = missionLaunchResponse.selectedAirshipID,
			raidType = missionLaunchResponse.raidType,
			raidAmount = missionLaunchResponse.raidType == RxWorldMap_RaidType.NTimes ? missionLaunchResponse.raidAmount : 0,
			attackOrder = (missionLaunchResponse.lastStageAttackOrder == null ? new List<int>(): missionLaunchResponse.lastStageAttackOrder)
		}, (receivedResponse, response) =>
		{
			if (receivedResponse)
			{
				if (response.success)
				{
					// On success, the region records the returned participants and raid task
					// before the RaidStart dialog is initialised with that task. The dialog's
					// continue callback pops the current screen and dialog, then opens the Raid
					// dialog for this single task.
					ScreenDirector.Director.LoadDialogScreen("RaidStart", (controller) =>
					{
						RiftRegion region = ClientAccountData.LocalPlayer.worldMap.GetActiveRegionForID(_node.ownerRegionID) as RiftRegion;
						region.BeginRaid(response.participants, response.raidTask);

						RaidStartDialogController c = (RaidStartDialogController)controller;
						c.Init(region.raidTask, (() =>
						{
							ScreenDirector.Director.PopScreen();
							ScreenDirector.Director.PopDialog();
							ScreenDirector.Director.PushDialogWithKey("Raid", (raidScreenController) =>
							{
								RaidScreenController raidScreen = raidScreenController as RaidScreenController;
								raidScreen.Initialize(new List<RxRaidTask>() { region.raidTask }, true);
							});
						}));
						ScreenDirector.Director.PushDialog(c);
					});
				}
				else
				{
					// The server answered with a failure, so the reason is shown to the player and
					// logged both locally and remotely.
					BasicDialogPresenter.PresentBasicConnectionErrorDialog(response.failReasonStr);
					RxLog.Error("HeroEventNodeVis got a failed RxWorldMap_RaidRegionResponse", RxLog.ReportingMethod.LocalAndRemote, new Dictionary<string, string> { { "failReasonStr", response.failReasonStr } });
				}
			}
			else
			{
				// When no response arrives at all, a generic localised connection error is shown.
				BasicDialogPresenter.PresentBasicConnectionErrorDialog(LoginManager.ConditionallyLocalizeFailMessage("errormessage_serverfailedrespond"));
			}
		});
	}

	/// <summary>
	/// Requests the hero event mission for this node. On success the returned mission info starts
	/// combat as a HeroEventBattle, using the launch screen's visualize flag and last stage attack
	/// order.
	/// </summary>
	protected override void BeginBattle(MissionLaunchScreenResult missionLaunchResponse)
	{
		CommsManager.Instance.RequestServerResponse<RxMission_BeginHeroEventNodeMissionResponse>(new RxMission_BeginHeroEventNodeMissionRequest()
		{
			regionID = _node.ownerRegionID,
			nodeID = _node.nodeID,
			characterIDs = missionLaunchResponse.selectedHeroIDs,
			airshipID = missionLaunchResponse.selectedAirshipID
		}, (receivedResponse, response) =>
		{
			if (receivedResponse)
			{
				if (response.success)
				{
					// The description combines the account name and the mission name and is passed
					// along with the combat start.
					string debugMissionDescription = "Hero Event:" + ClientAccountData.LocalPlayer.AccountName + " vs " + response.missionInfo.missionName;
					ClientAccountData.LocalPlayer.MissionManager.BeginCombat(response.missionInfo, debugMissionDescription, missionLaunchResponse.visualize, missionLaunchResponse.lastStageAttackOrder, null,-1,MissionType.HeroEventBattle);
				}
				else
				{
					BasicDialogPresenter.PresentBasicConnectionErrorDialog(response.failReasonStr);
					RxLog.Error("HeroEventNodeVis got a failed RxMission_BeginNodeMissionResponse", RxLog.ReportingMethod.LocalAndRemote, new Dictionary<string, string> { { "failReasonStr", response.failReasonStr } });
				}
			}
			else
			{
				BasicDialogPresenter.PresentBasicConnectionErrorDialog(LoginManager.ConditionallyLocalizeFailMessage("errormessage_serverfailedrespond"));
			}
		});
	}
}
