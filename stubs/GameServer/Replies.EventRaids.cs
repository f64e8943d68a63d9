// Stand-in of the game's server.
// The server's answers for raids of the event regions' nodes (a temple's, a hero event region's): a
// node beaten before is raided a number of times for its price each time (the temple's keys, or the
// dungeon keys where the region's schedule overrides its currency; the hero event energy), without a
// battle the player watches. The raid then runs as a story raid does (Replies.Raid): the game plays the
// battles, the server lays them out and ends the raid, whose won battles pay the node's rewards.
using System.Collections.Generic;
using System.Linq;
using Engine.Network;
using Messages.account;
using Messages.raid;
using Messages.region;
using Messages.worldmap;

namespace GameServer
{
	public sealed partial class Replies
	{
		IEnumerable<RxNetMessageBase> On(RxWorldMap_RaidRegionRequest request)
		{
			RxWorldMap_ServerRegion temple = m_player.worldMap.dailyRegions.FirstOrDefault(r => r.regionID == request.regionID);
			RxWorldMap_HeroEventRegion heroRegion = m_player.worldMap.heroEventRegions.FirstOrDefault(r => r.regionID == request.regionID);
			RxWorldMap_ServerRegion region = temple ?? heroRegion;
			List<JsonObject> nodes = region == null ? new List<JsonObject>() : RegionNodes(region);
			int nodeIndex = nodes.FindIndex(n => new RxGukey(n.GetString("nodeID")) == request.startNodeID);
			if (region == null || nodeIndex < 0)
			{
				yield return Failed<RxWorldMap_RaidRegionResponse>("error_no_such_node");
				yield break;
			}
			// As the game offers it (TempleRegionCell, HeroEventNodeVis): a node the player has beaten, one raid at a time.
			int beaten = temple != null ? TempleProgress(temple.regionKey).currentNodeIndex : heroRegion.highestNode;
			if (nodeIndex >= beaten || !region.raidTask.isNull)
			{
				yield return Failed<RxWorldMap_RaidRegionResponse>("error_region_not_raidable");
				yield break;
			}
			string refused = RaidRefused(request);
			if (refused != null)
			{
				yield return Failed<RxWorldMap_RaidRegionResponse>(refused);
				yield break;
			}
			// Each battle is priced as the node's battle is (its cost multiplier, whole units of the region's currency).
			string nodeKey = nodes[nodeIndex].GetString("nodeKey");
			Dictionary<string, string> schedule = m_tables.Row("region_schedule", region.regionKey);
			string currency = heroRegion != null ? "hero_event_energy" : schedule != null && schedule.ContainsKey("currency_override") && schedule["currency_override"] == "dungeon_event_key" ? "dungeon_event_key" : "temple_key";
			long cost = (long)Decimal(m_tables.Row("node_types", nodeKey) ?? new Dictionary<string, string>(), "currencyCostMult") * request.raidAmount;
			if (!m_player.AlterCurrency(currency, -cost))
			{
				yield return Failed<RxWorldMap_RaidRegionResponse>(heroRegion != null ? "error_not_enough_currency" : "worldmap_not_enough_temple_keys");
				yield break;
			}

			foreach (RxNetMessageBase message in BeginRaid(region, nodeKey, request.startNodeID, request)) yield return message;
		}
	}
}
