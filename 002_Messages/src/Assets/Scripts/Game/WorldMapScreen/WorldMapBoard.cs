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
