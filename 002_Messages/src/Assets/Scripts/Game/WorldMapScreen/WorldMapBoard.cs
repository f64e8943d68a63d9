using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The world map itself, loaded once from its bundle and kept while the game runs: the story
/// regions, rift regions and the map's special places (temples, dungeons, path of the ancients,
/// tournament, guild war, co-op), each with its own controller. The world map screen reaches the
/// places through it.
/// </summary>
public class WorldMapBoard : MonoBehaviour
{
	public TempleRegionsController elementalTemplesController;
	public TempleRegionsController equipmentDungeonController;
	public TempleRegionsController lostDungeonController;
	public RiftUnlockController potaController;
	public TournamentRegionController tournamentController;
	public GuildWarRegionController guildWarController;
	public CoopRegionController coopController;

	void OnEnable()
	{
		EventManager.addListener<RefreshBoardMessage>(OnRefreshBoard);
	}

	void OnDisable()
	{
		EventManager.removeListener<RefreshBoardMessage>(OnRefreshBoard);
	}

	/// <summary>
	/// Hands the player's rift regions to the controllers that show them, each time the world map
	/// screen loads or the map changes: a static controller the region with its regionKey (or none),
	/// the hero rift a hero event region (it gathers the others itself), an epic controller an epic
	/// region.
	/// </summary>
	void OnRefreshBoard(RefreshBoardMessage msg)
	{
		List<BaseRiftRegion> regions = ClientAccountData.LocalPlayer.worldMap.ActiveRegions();
		foreach (StaticRiftRegionController controller in GetComponentsInChildren<StaticRiftRegionController>(true))
		{
			controller.SetRegion(regions.Find(r => r is RiftRegion && r.regionKey == controller.regionKey) as RiftRegion);
		}
		List<BaseRiftRegion> heroRegions = regions.FindAll(r => r is HeroEventRegion);
		foreach (HeroEventRegionsController controller in GetComponentsInChildren<HeroEventRegionsController>(true))
		{
			if (heroRegions.Count > 0) controller.SetRegion((RiftRegion)heroRegions[0]);
		}
		List<BaseRiftRegion> epicRegions = regions.FindAll(r => r is EpicRegion);
		EpicRegionController[] epicControllers = GetComponentsInChildren<EpicRegionController>(true);
		for (int i = 0; i < epicControllers.Length && i < epicRegions.Count; i++)
		{
			epicControllers[i].SetRegion((RiftRegion)epicRegions[i]);
		}
	}

	/// <summary>
	/// The rift region controllers on the board showing a region with this key. With matchKeyPrefix
	/// a region whose key starts with regionKey counts too, as the numbered regions of a hero rift
	/// ("herorift_01", ...) do.
	/// </summary>
	public List<RiftRegionController> ControllersForRegionKey(string regionKey, bool matchKeyPrefix)
	{
		List<RiftRegionController> controllers = new List<RiftRegionController>();
		foreach (RiftRegionController controller in GetComponentsInChildren<RiftRegionController>(true))
		{
			if (controller.Region == null)
			{
				continue;
			}
			string key = controller.Region.regionKey;
			if (key == regionKey || (matchKeyPrefix && key != null && key.StartsWith(regionKey)))
			{
				controllers.Add(controller);
			}
		}
		return controllers;
	}

	/// <summary>
	/// Null when the board has no story region with this key.
	/// </summary>
	public StoryRegionController GetStoryRegionController(string storyKey)
	{
		foreach (StoryRegionController controller in GetComponentsInChildren<StoryRegionController>(true))
		{
			if (controller.storyKey == storyKey)
			{
				return controller;
			}
		}
		return null;
	}
}
