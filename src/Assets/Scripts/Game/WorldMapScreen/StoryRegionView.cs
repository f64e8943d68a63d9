using System.Collections.Generic;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;
using Assets.Scripts.Game.MissionLaunch;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The panel of a story region on the world map: the region's name and its missions at the
/// region's current difficulty, the locked ones not playable. Playing a mission opens the mission
/// launch screen for it, and the battle starts once the player confirms a team.
/// </summary>
public class StoryRegionView : MonoBehaviour, IScrollViewContentControllerDataSource
{
	public TextMeshProUGUI titleText;

	[RequiredForScreen]
	public ScrollViewContentController scrollView;

	private StoryRegion _region;
	private List<NodeData> _nodes = new List<NodeData>();

	public void Init(StoryRegion region)
	{
		_region = region;
		_nodes = region.NodesForDifficulty(region.currentDifficulty) ?? new List<NodeData>();
		titleText.NullSafeSetText(GameDataManager.getLocalizedString(region.RegionTitleID()));
		scrollView.RecreateAllCells();
	}

	public int NumberOfCellsInTable()
	{
		return _nodes.Count;
	}

	/// <summary>
	/// A cell shows the mission's name and can be tapped only once the mission is unlocked.
	/// </summary>
	public void ConfigureCellForIndex(ScrollViewContentCell cell, int index)
	{
		NodeData node = _nodes[index];
		cell.GetComponentInChildren<TextMeshProUGUI>(true).NullSafeSetText(GameDataManager.getLocalizedString(GameDataManager.nodeTypesData[node.nodeKey].GetStringWithDefault("title")));
		cell.button.interactable = node.unlocked;
	}

	public void CellSelected(ScrollViewContentCell cell, int index)
	{
		if (_nodes[index].unlocked)
		{
			PlayMission(_nodes[index].nodeKey);
		}
	}

	/// <summary>
	/// Loads the mission and opens the launch screen on it. An unknown node key does nothing.
	/// </summary>
	public void PlayMission(string nodeKey)
	{
		NodeData node = _nodes.Find(n => n.nodeKey == nodeKey);
		if (node == null || _region == null)
		{
			return;
		}

		StoryRegion region = _region;
		CSVDataRow nodeData = GameDataManager.nodeTypesData[nodeKey];
		string missionFileName = nodeData.GetStringWithDefault("missionFixed");
		GameDataManager.LoadMissionXMLs(new List<string> { missionFileName }, (string filename, string missionXMLString) =>
		{
			MissionXML missionXML = GameDataManager.genericXmlDeserializer.Load<MissionXML>(filename, missionXMLString);
			ScreenDirector.Director.PushScreenWithKey("MissionLaunch", (ScreenController controller) =>
			{
				MissionLaunchScreenController missionLaunch = controller as MissionLaunchScreenController;
				missionLaunch.Initialize(region.IsRaidable() ? MissionType.StoryBattleOrRaid : MissionType.StoryBattle, ClientAccountData.BusyContext.None,
					missionXML, nodeData.GetStringWithDefault("itemDropsType"), missionFileName, node.nodeLevel, true, region.EnergyCostForNodeKey(nodeKey),
					region.lastUsedTeam, null, false, (bool missionLaunchSuccess, MissionLaunchScreenResult missionLaunchResponse) =>
					{
						if (missionLaunchSuccess)
						{
							// Raiding the node N times (or all) starts the region's raid; any other launch is one battle.
							if (missionLaunchResponse.raidType == Messages.raid.RxWorldMap_RaidType.NTimes || missionLaunchResponse.raidType == Messages.raid.RxWorldMap_RaidType.All)
							{
								BeginStoryRaid(region, nodeKey, missionLaunchResponse);
							}
							else
							{
								BeginStoryMission(region, nodeKey, missionLaunchResponse);
							}
						}
						else if (missionLaunchResponse.confirmFailReasonStr != string.Empty)
						{
							BasicDialogPresenter.PresentDefaultBasicDialog("error", missionLaunchResponse.confirmFailReasonStr);
						}
					}, region.IsRaidable());
				missionLaunch.setTitle(GameDataManager.getLocalizedString(nodeData.GetStringWithDefault("title")));
			});
		});
	}

	/// <summary>
	/// On success the mission launch screen is popped, and the region starts the raid with the
	/// server's participants and task; the region's place on the map then opens the raid.
	/// </summary>
	private static void BeginStoryRaid(StoryRegion region, string nodeKey, MissionLaunchScreenResult missionLaunchResponse)
	{
		region.UpdateLastUsedTeam(missionLaunchResponse.selectedHeroIDs);
		CommsManager.Instance.RequestServerResponse<Messages.raid.RxWorldMap_RaidRegionResponse>(
			new Messages.raid.RxWorldMap_RaidStoryRegionRequest()
			{
				regionID = region.regionID,
				nodeKey = nodeKey,
				heroParticipantIDs = missionLaunchResponse.selectedHeroIDs,
				airshipID = missionLaunchResponse.selectedAirshipID,
				raidType = missionLaunchResponse.raidType,
				raidAmount = missionLaunchResponse.raidType == Messages.raid.RxWorldMap_RaidType.NTimes ? missionLaunchResponse.raidAmount : 0,
				attackOrder = missionLaunchResponse.lastStageAttackOrder ?? new List<int>()
			},
			new CommsManagerNetMessageResponse<Messages.raid.RxWorldMap_RaidRegionResponse>((bool receivedResponse, Messages.raid.RxWorldMap_RaidRegionResponse response) =>
			{
				if (receivedResponse && response.success)
				{
					ScreenDirector.Director.PopScreen();//mission launch screen
					region.BeginRaid(response.participants, response.raidTask);
				}
				else if (receivedResponse)
				{
					BasicDialogPresenter.PresentDefaultBasicDialog("Error", GameDataManager.getLocalizedString(response.failReasonStr));
				}
				else
				{
					BasicDialogPresenter.PresentBasicConnectionErrorDialog(LoginManager.ConditionallyLocalizeFailMessage("errormessage_serverfailedrespond"));
				}
			}));
	}

	private static void BeginStoryMission(StoryRegion region, string nodeKey, MissionLaunchScreenResult missionLaunchResponse)
	{
		region.UpdateLastUsedTeam(missionLaunchResponse.selectedHeroIDs);
		CommsManager.Instance.RequestServerResponse<Messages.mission.RxMission_BeginStoryMissionResponse>(
			new Messages.mission.RxMission_BeginStoryMissionRequest()
			{
				regionKey = region.regionKey,
				nodeKey = nodeKey,
				characterIDs = missionLaunchResponse.selectedHeroIDs,
				allyIDs = missionLaunchResponse.allyHeroIDs,
				airshipID = missionLaunchResponse.selectedAirshipID,
			},
			new CommsManagerNetMessageResponse<Messages.mission.RxMission_BeginStoryMissionResponse>((bool receivedResponse, Messages.mission.RxMission_BeginStoryMissionResponse response) =>
			{
				if (receivedResponse && response.success)
				{
					ClientAccountData.LocalPlayer.MissionManager.BeginCombat(response.missionInfo, GameDataManager.getLocalizedString(region.RegionTitleID()), missionLaunchResponse.visualize, missionLaunchResponse.lastStageAttackOrder, () =>
					{
						ScreenDirector.Director.PopScreen(); // the mission launch screen
					}, -1, MissionType.StoryBattle);
				}
				else if (receivedResponse)
				{
					BasicDialogPresenter.PresentDefaultBasicDialog("Error", GameDataManager.getLocalizedString(response.failReasonStr));
				}
				else
				{
					BasicDialogPresenter.PresentBasicConnectionErrorDialog(LoginManager.ConditionallyLocalizeFailMessage("errormessage_serverfailedrespond"));
				}
			}));
	}
}
