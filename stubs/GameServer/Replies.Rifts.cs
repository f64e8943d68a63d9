// Stand-in of the game's server.
// The rift regions of the world map (the world map's regions): a region is explored by a team and an
// airship for the time its region type names (region_types baseExploreTime, explore_times), the
// exploration cancelled or sped up for gems as the client prices it, and once explored its rewards are
// claimed (node_types <region>_explore: soft currency, hero xp to the explorers) and its nodes are
// revealed (the other node_types rows named <region>_...); a treasure node pays its node_types rewards when
// claimed and leaves the region.
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.Network;
using Messages.account;
using Messages.hero;
using Messages.node;
using Messages.region;
using Messages.reward;
using Messages.task;
using UnityEngine;

namespace GameServer
{
	public sealed partial class Replies
	{
		/// <summary>The game tells the server the player looks at a region; nothing answers it.</summary>
		RxNetMessageBase On(RxWorldMap_OpenRiftDialogMessage message)
		{
			return null;
		}

		IEnumerable<RxNetMessageBase> On(RxWorldMap_ExploreRegionRequest request)
		{
			RxWorldMap_ServerRegion region = RiftRegion(request.regionID);
			if (region == null || region.regionState != RxWorldMap_ServerRegionState.RiftRegionStateUnexplored || !region.explorationTask.isNull)
			{
				yield return Failed<RxWorldMap_ExploreRegionResponse>("error_region_not_found");
				yield break;
			}
			if (request.heroParticipantIDs.Count == 0 || request.heroParticipantIDs.Any(id => m_player.Hero(id) == null))
			{
				yield return Failed<RxWorldMap_ExploreRegionResponse>("error_no_such_hero");
				yield break;
			}
			if (!m_player.account.airships.Any(a => a.uniqueID == request.airshipID))
			{
				yield return Failed<RxWorldMap_ExploreRegionResponse>("no_available_airships_text");
				yield break;
			}
			DateTime now = DateTime.UtcNow;
			region.explorationTask = new RxWorldMap_TimedTask
			{
				isNull = false,
				startTime = now,
				endTime = now.AddSeconds(ExploreSeconds(region)),
				participantIDs = request.heroParticipantIDs.Concat(new[] { request.airshipID }).ToList()
			};
			region.lastUsedTeam = new List<RxGukey>(request.heroParticipantIDs);
			Debug.Log("GameServer: " + m_player.account.accountName + " explores " + region.regionKey);
			yield return new RxWorldMap_ExploreRegionResponse { success = true, regionID = region.regionID, heroParticipantIDs = request.heroParticipantIDs, airshipID = request.airshipID };
		}

		RxNetMessageBase On(RxWorldMap_CancelExploreRegionRequest request)
		{
			RxWorldMap_ServerRegion region = RiftRegion(request.regionID);
			if (region == null || region.regionState != RxWorldMap_ServerRegionState.RiftRegionStateUnexplored || region.explorationTask.isNull)
			{
				return Failed<RxWorldMap_CancelExploreRegionResponse>("error_region_not_found");
			}
			region.explorationTask = new RxWorldMap_TimedTask { isNull = true };
			return new RxWorldMap_CancelExploreRegionResponse { success = true, regionID = region.regionID };
		}

		/// <summary>
		/// Finishes an exploration at once, for the gems the client shows (RiftRegion.ExplorationSpeedUpHardCurrencyCost),
		/// free within the game definitions' threshold; the game is told the region is explored.
		/// </summary>
		IEnumerable<RxNetMessageBase> On(RxWorldMap_PurchaseSpeedUpExploreRequest request)
		{
			RxWorldMap_ServerRegion region = RiftRegion(request.regionID);
			if (region == null || region.regionState != RxWorldMap_ServerRegionState.RiftRegionStateUnexplored || region.explorationTask.isNull)
			{
				yield return Failed<RxWorldMap_PurchaseSpeedUpExploreResponse>("error_region_not_found");
				yield break;
			}
			double secondsLeft = Math.Max(0, (region.explorationTask.endTime - DateTime.UtcNow).TotalSeconds);
			long cost = 0;
			if (secondsLeft > Math.Round(m_tables.Definition("explore_free_threshold", 0)) * 60)
			{
				double limit = m_tables.Definition("exploration_speed_up_limit", 0);
				double factor = m_tables.Definition("exploration_speed_up_factor", 1);
				cost = (long)Math.Round(limit * (1.0 - (limit / (limit + (int)secondsLeft / 60.0 / factor))));
			}
			if (!m_player.AlterCurrency("hard_currency", -cost))
			{
				yield return Failed<RxWorldMap_PurchaseSpeedUpExploreResponse>("error_not_enough_currency");
				yield break;
			}
			region.explorationTask.endTime = DateTime.UtcNow;
			region.regionState = RxWorldMap_ServerRegionState.RiftRegionStateExplored;
			yield return new RxAccount_CurrencyUpdateMessage { accountCurrencyData = m_player.CurrencyData() };
			yield return new RxWorldMap_RegionExploredMessage { regionID = region.regionID };
			yield return new RxWorldMap_PurchaseSpeedUpExploreResponse { success = true };
		}

		/// <summary>An explored region's rewards: the explore row's gold and hero xp to the explorers; its nodes are revealed.</summary>
		IEnumerable<RxNetMessageBase> On(RxWorldMap_ClaimExploreRewardsRequest request)
		{
			RxWorldMap_ServerRegion region = RiftRegion(request.regionID);
			if (region == null || region.regionState != RxWorldMap_ServerRegionState.RiftRegionStateExplored)
			{
				yield return Failed<RxWorldMap_ClaimExploreRewardsResponse>("error_region_not_explored");
				yield break;
			}
			RxReward_RewardDefinition rewards = DataBinder.Fill(new RxReward_RewardDefinition());
			PayNodeRewards(m_tables.Row("node_types", region.regionKey + "_explore") ?? new Dictionary<string, string>(), region.explorationTask.participantIDs.Where(id => m_player.Hero(id) != null), rewards);

			JsonArray nodes = new JsonArray();
			int n = 0;
			foreach (string nodeKey in m_tables.Rows("node_types").Select(r => r["nodeKey"]).Where(k => k.StartsWith(region.regionKey + "_") && k != region.regionKey + "_explore"))
			{
				n++;
				nodes.Add(RegionNode(nodeKey, region.regionLevel, NodeID(region.regionID, n).ToString(), region.regionID, n - 1, ""));
			}
			region.nodesJsonData = new JsonObject("nodes", nodes).ToJson();
			region.explorationTask = new RxWorldMap_TimedTask { isNull = true };
			region.regionState = RxWorldMap_ServerRegionState.RiftRegionStateExploredRewardsClaimed;

			yield return new RxAccount_CurrencyUpdateMessage { accountCurrencyData = m_player.CurrencyData() };
			yield return new RxAccount_AccountUpdateMessage { accountName = m_player.account.accountName, accountXp = m_player.account.accountXp, accountVIPXp = m_player.account.accountVIPXp };
			yield return new RxWorldMap_ClaimExploreRewardsResponse { success = true, regionID = region.regionID, rewards = rewards, nodesJsonData = region.nodesJsonData, regionLevel = region.regionLevel, expirationTask = region.expirationTask };
		}

		/// <summary>A treasure node of a region pays its node_types rewards and leaves the region.</summary>
		IEnumerable<RxNetMessageBase> On(RxWorldMap_ClaimTreasureNodeRewardsRequest request)
		{
			RxWorldMap_ServerRegion region = RiftRegion(request.nodeIDInfo.regionID);
			List<JsonObject> nodes = region == null ? new List<JsonObject>() : RegionNodes(region);
			JsonObject node = nodes.FirstOrDefault(n => new RxGukey(n.GetString("nodeID")) == request.nodeIDInfo.nodeID);
			Dictionary<string, string> type = node == null ? null : m_tables.Row("node_types", node.GetString("nodeKey"));
			if (type == null || type["type"] != "treasure")
			{
				yield return Failed<RxWorldMap_ClaimTreasureNodeRewardsResponse>("error_node_not_found");
				yield break;
			}
			RxReward_RewardDefinition rewards = DataBinder.Fill(new RxReward_RewardDefinition());
			PayNodeRewards(type, new RxGukey[0], rewards);
			nodes.Remove(node);
			JsonArray left = new JsonArray();
			foreach (JsonObject n in nodes) left.Add(n);
			region.nodesJsonData = new JsonObject("nodes", left).ToJson();

			yield return new RxAccount_CurrencyUpdateMessage { accountCurrencyData = m_player.CurrencyData() };
			yield return new RxWorldMap_RemoveNodeMessage { nodeIDInfo = new RxWorldMap_NodeIDInfo { regionID = region.regionID, nodeID = request.nodeIDInfo.nodeID } };
			yield return new RxWorldMap_ClaimTreasureNodeRewardsResponse { success = true, nodeIDInfo = request.nodeIDInfo, rewards = rewards };
		}

		RxWorldMap_ServerRegion RiftRegion(RxGukey regionID)
		{
			return m_player.worldMap.regions.FirstOrDefault(r => r.regionID == regionID);
		}

		/// <summary>The exploration time of the region's type, in seconds (explore_times: minutes).</summary>
		long ExploreSeconds(RxWorldMap_ServerRegion region)
		{
			Dictionary<string, string> type = m_tables.Row("region_types", region.regionKey);
			Dictionary<string, string> time = type == null ? null : m_tables.Row("explore_times", type["baseExploreTime"]);
			return time == null ? 0 : GameTables.Number(time, "time") * 60;
		}

		/// <summary>A node of a region's node data (nodesJsonData), not yet completed.</summary>
		static JsonObject RegionNode(string nodeKey, int level, string nodeID, RxGukey regionID, int location, string missionFileName)
		{
			JsonObject node = new JsonObject();
			node.Add("nodeKey", nodeKey);
			node.Add("nodeLevel", level);
			node.Add("nodeID", nodeID);
			node.Add("ownerRegionID", regionID.ToString());
			node.Add("regionMapLocation", location);
			node.Add("nodeState", "RiftNodeStateNotCompleted");
			node.Add("nodeTask", null);
			node.Add("missionFileName", missionFileName);
			return node;
		}

		/// <summary>The id of a region's n-th revealed node: the region's id with its second digit set.</summary>
		static RxGukey NodeID(RxGukey regionID, int n)
		{
			string id = regionID.ToString();
			return new RxGukey(id.Substring(0, 1) + "1" + id.Substring(2, id.Length - 4) + n.ToString("00"));
		}
	}
}
