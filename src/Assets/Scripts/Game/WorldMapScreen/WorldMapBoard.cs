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
	/// The node a node place on the board shows: a rift region's nodes (revealed once it is explored, or
	/// an epic region's boss) go to the node places under its place, in order.
	/// </summary>
	private readonly Dictionary<RiftNodeController, RiftNode> _placedNodes = new Dictionary<RiftNodeController, RiftNode>();

	void OnEnable()
	{
		EventManager.addListener<RefreshBoardMessage>(OnRefreshBoard);
	}

	/// <summary>
	/// The node places follow their region's nodes as they are revealed and claimed; each shown node
	/// checks every frame whether its region lets it be played.
	/// </summary>
	void Update()
	{
		foreach (RiftRegionController place in GetComponentsInChildren<RiftRegionController>(true))
		{
			// A place may still hold a region the map has since removed (an epic region cleared).
			bool active = place.Region != null && ClientAccountData.LocalPlayer.worldMap.GetActiveRegionForID(place.Region.regionID) != null;
			List<BaseRiftNode> nodes = active ? place.Region.GetNodes() : new List<BaseRiftNode>();
			RiftNodeController[] nodePlaces = place.GetComponentsInChildren<RiftNodeController>(true);
			for (int i = 0; i < nodePlaces.Length; i++)
			{
				RiftNode node = i < nodes.Count ? nodes[i] as RiftNode : null;
				RiftNode placed;
				if (node == null)
				{
					_placedNodes.Remove(nodePlaces[i]);
					nodePlaces[i].gameObject.SetActive(false);
					continue;
				}
				if (!_placedNodes.TryGetValue(nodePlaces[i], out placed) || placed != node)
				{
					nodePlaces[i].setNode(node);
					_placedNodes[nodePlaces[i]] = node;
				}
				nodePlaces[i].gameObject.SetActive(true);
				nodePlaces[i].tick();
			}
		}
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
