// Stand-in of the game's server.
// The server's answers for the world map's event regions: a node of a temple (a daily region) is begun
// (a ticket and the mission's XML handed out), its temple key spent, fought on the client and its
// result reported against the ticket; a victory grants the node's rewards from the game data and moves
// the temple's progress past the node. A node of a hero event region is begun for its event energy and
// its victory opens the region's next node.
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.Network;
using Messages.account;
using Messages.currency;
using Messages.dailydungeon;
using Messages.hero;
using Messages.mission;
using Messages.region;
using Messages.reward;
using Messages.worldmap;

namespace GameServer
{
	public sealed partial class Replies
	{
		/// <summary>The temple nodes begun whose key is not spent yet, by node: the ticket the spend makes good.</summary>
		readonly Dictionary<RxGukey, RxMission_Ticket> m_templeNodesBegun = new Dictionary<RxGukey, RxMission_Ticket>();

		IEnumerable<RxNetMessageBase> On(RxMission_BeginNodeMissionRequest request)
		{
			RxWorldMap_ServerRegion region = m_player.worldMap.dailyRegions.FirstOrDefault(r => r.regionID == request.regionID);
			if (region == null && m_player.worldMap.epicRegions.Any(r => r.regionID == request.regionID))
			{
				foreach (RxNetMessageBase answer in BeginEpicNode(request)) yield return answer;
				yield break;
			}
			List<JsonObject> nodes = region == null ? new List<JsonObject>() : RegionNodes(region);
			int nodeIndex = nodes.FindIndex(n => new RxGukey(n.GetString("nodeID")) == request.nodeID);
			if (region == null || nodeIndex < 0)
			{
				yield return BeginNodeFailed(region == null ? RxMission_FailReasonCode.WorldMapRegionNotFound : RxMission_FailReasonCode.WorldMapNodeNotFound, "error_node_not_found");
				yield break;
			}
			// As the client plays them (DailyRegion.IsNodePlayable): a node is open once the temple's
			// progress reaches its index.
			if (nodeIndex > TempleProgress(region.regionKey).currentNodeIndex)
			{
				yield return BeginNodeFailed(RxMission_FailReasonCode.WorldMapNodeNotFound, "error_node_locked");
				yield break;
			}
			if (request.characterIDs.Count == 0)
			{
				yield return BeginNodeFailed(RxMission_FailReasonCode.EmptyCharacterList, "error_no_heroes");
				yield break;
			}
			if (request.characterIDs.Any(id => m_player.Hero(id) == null))
			{
				yield return BeginNodeFailed(RxMission_FailReasonCode.InventoryVerifyHeroIDsFailure, "error_no_such_hero");
				yield break;
			}
			string missionName = nodes[nodeIndex].GetString("missionFileName");
			string xml = m_tables.XmlText(missionName);
			if (xml == null)
			{
				yield return BeginNodeFailed(RxMission_FailReasonCode.CouldntCreateMissionInfo, "error_server");
				yield break;
			}
			RxMission_Ticket ticket = NodeTicket(region, request.nodeID, nodes[nodeIndex].GetString("nodeKey"), request.characterIDs, request.airshipID);
			m_templeNodesBegun[request.nodeID] = ticket;

			yield return new RxMission_BeginNodeMissionResponse
			{
				success = true,
				missionInfo = new RxMission_MissionInfo { ticket = ticket, missionName = missionName, missionXMLString = xml }
			};
		}

		/// <summary>
		/// Pays the key of a begun temple node, priced as the client prices it (DailyNode.TempleKeysRequired:
		/// the node's cost multiplier, whole keys); only then can the node's result be reported.
		/// </summary>
		IEnumerable<RxNetMessageBase> On(RxWorldMap_SpendTempleKeyRequest request)
		{
			RxMission_Ticket ticket;
			RxWorldMap_ServerRegion region = m_player.worldMap.dailyRegions.FirstOrDefault(r => r.regionID == request.nodeIDInfo.regionID);
			if (region == null || !m_templeNodesBegun.TryGetValue(request.nodeIDInfo.nodeID, out ticket) || ticket.regionID != region.regionID)
			{
				yield return new RxWorldMap_SpendTempleKeyResponse { success = false, failReasonStr = "error_node_not_found", nodeIDInfo = request.nodeIDInfo };
				yield break;
			}
			long cost = (long)Decimal(m_tables.Row("node_types", ticket.nodeKey) ?? new Dictionary<string, string>(), "currencyCostMult");
			if (!m_player.AlterCurrency("temple_key", -cost))
			{
				yield return new RxWorldMap_SpendTempleKeyResponse { success = false, failReasonStr = "worldmap_not_enough_temple_keys", nodeIDInfo = request.nodeIDInfo };
				yield break;
			}
			m_templeNodesBegun.Remove(request.nodeIDInfo.nodeID);
			m_missionsBegun[ticket.ticket] = result => EndTempleMission(region, ticket, result);

			yield return new RxAccount_CurrencyUpdateMessage { accountCurrencyData = m_player.CurrencyData() };
			yield return new RxWorldMap_SpendTempleKeyResponse { success = true, nodeIDInfo = request.nodeIDInfo };
		}

		/// <summary>
		/// A temple node's result: a victory pays the node's rewards (node_types: soft currency, hero xp to
		/// each hero of the ticket, account xp) and, the first time, opens the temple's next node.
		/// </summary>
		IEnumerable<RxNetMessageBase> EndTempleMission(RxWorldMap_ServerRegion region, RxMission_Ticket ticket, RxMission_MissionResultsRequest result)
		{
			RxReward_RewardDefinition rewards = DataBinder.Fill(new RxReward_RewardDefinition());
			bool firstComplete = false;
			if (result.result == RxMission_MissionResult.Victory)
			{
				PayNodeRewards(m_tables.Row("node_types", ticket.nodeKey) ?? new Dictionary<string, string>(), ticket.characterIDs, rewards);
				RxWorldMap_TempleProgress progress = TempleProgress(region.regionKey);
				int nodeIndex = RegionNodes(region).FindIndex(n => new RxGukey(n.GetString("nodeID")) == ticket.nodeID);
				firstComplete = nodeIndex == progress.currentNodeIndex;
				if (firstComplete)
				{
					progress.currentNodeIndex = nodeIndex + 1;
				}

				yield return new RxAccount_CurrencyUpdateMessage { accountCurrencyData = m_player.CurrencyData() };
				yield return new RxAccount_AccountUpdateMessage { accountName = m_player.account.accountName, accountXp = m_player.account.accountXp, accountVIPXp = m_player.account.accountVIPXp };
				if (firstComplete)
				{
					yield return new RxWorldMap_UpdateTempleProgressMessage { progress = progress };
				}
			}
			yield return new RxMission_MissionResultsResponse { success = true, rewards = rewards, nodeID = ticket.nodeID, result = result.result, isFirstComplete = firstComplete };
		}

		/// <summary>
		/// Begins a node of a hero event region (the hero rift), paying its event energy, priced as the
		/// client prices it (HeroEventNode.HeroEventEnergyRequired: the node's cost multiplier, whole units).
		/// </summary>
		IEnumerable<RxNetMessageBase> On(RxMission_BeginHeroEventNodeMissionRequest request)
		{
			RxWorldMap_HeroEventRegion region = m_player.worldMap.heroEventRegions.FirstOrDefault(r => r.regionID == request.regionID);
			List<JsonObject> nodes = region == null ? new List<JsonObject>() : RegionNodes(region);
			int nodeIndex = nodes.FindIndex(n => new RxGukey(n.GetString("nodeID")) == request.nodeID);
			if (region == null || nodeIndex < 0)
			{
				yield return BeginHeroEventNodeFailed(region == null ? RxMission_FailReasonCode.WorldMapRegionNotFound : RxMission_FailReasonCode.WorldMapNodeNotFound, "error_node_not_found");
				yield break;
			}
			// As the client opens them (HeroEventRegionCell): nodes up to the region's highest node.
			if (nodeIndex > region.highestNode)
			{
				yield return BeginHeroEventNodeFailed(RxMission_FailReasonCode.WorldMapNodeNotFound, "error_node_locked");
				yield break;
			}
			if (request.characterIDs.Count == 0 || request.characterIDs.Any(id => m_player.Hero(id) == null))
			{
				yield return BeginHeroEventNodeFailed(RxMission_FailReasonCode.InventoryVerifyHeroIDsFailure, "error_no_such_hero");
				yield break;
			}
			string missionName = nodes[nodeIndex].GetString("missionFileName");
			string xml = m_tables.XmlText(missionName);
			if (xml == null)
			{
				yield return BeginHeroEventNodeFailed(RxMission_FailReasonCode.CouldntCreateMissionInfo, "error_server");
				yield break;
			}
			string nodeKey = nodes[nodeIndex].GetString("nodeKey");
			long cost = (long)Decimal(m_tables.Row("node_types", nodeKey) ?? new Dictionary<string, string>(), "currencyCostMult");
			if (!m_player.AlterCurrency("hero_event_energy", -cost))
			{
				yield return BeginHeroEventNodeFailed(RxMission_FailReasonCode.NotEnoughEnergy, "worldmap_not_enough_hero_event_energy");
				yield break;
			}
			RxMission_Ticket ticket = NodeTicket(region, request.nodeID, nodeKey, request.characterIDs, request.airshipID);
			m_missionsBegun[ticket.ticket] = result => EndHeroEventMission(region, nodeIndex, ticket, result);

			yield return new RxAccount_CurrencyUpdateMessage { accountCurrencyData = m_player.CurrencyData() };
			yield return new RxMission_BeginHeroEventNodeMissionResponse
			{
				success = true,
				missionInfo = new RxMission_MissionInfo { ticket = ticket, missionName = missionName, missionXMLString = xml }
			};
		}

		/// <summary>A hero event node's result: a victory pays the node's rewards and, the first time, opens the region's next node.</summary>
		IEnumerable<RxNetMessageBase> EndHeroEventMission(RxWorldMap_HeroEventRegion region, int nodeIndex, RxMission_Ticket ticket, RxMission_MissionResultsRequest result)
		{
			RxReward_RewardDefinition rewards = DataBinder.Fill(new RxReward_RewardDefinition());
			bool firstComplete = false;
			if (result.result == RxMission_MissionResult.Victory)
			{
				PayNodeRewards(m_tables.Row("node_types", ticket.nodeKey) ?? new Dictionary<string, string>(), ticket.characterIDs, rewards);
				firstComplete = nodeIndex == region.highestNode;
				if (firstComplete)
				{
					region.highestNode = nodeIndex + 1;
				}

				yield return new RxAccount_CurrencyUpdateMessage { accountCurrencyData = m_player.CurrencyData() };
				yield return new RxAccount_AccountUpdateMessage { accountName = m_player.account.accountName, accountXp = m_player.account.accountXp, accountVIPXp = m_player.account.accountVIPXp };
				if (firstComplete)
				{
					yield return new RxWorldMap_UpdateHeroRegionProgressMessage { heroRegionKey = region.regionKey, currentNodeIndex = region.highestNode };
				}
			}
			yield return new RxMission_MissionResultsResponse { success = true, rewards = rewards, nodeID = ticket.nodeID, result = result.result, isFirstComplete = firstComplete };
		}

		/// <summary>The temple's progress (the index of its highest open node), started at its first node.</summary>
		RxWorldMap_TempleProgress TempleProgress(string regionKey)
		{
			RxWorldMap_TempleProgress progress = m_player.worldMap.templeProgress.FirstOrDefault(p => p.templeRegionKey == regionKey);
			if (progress == null)
			{
				progress = new RxWorldMap_TempleProgress { templeRegionKey = regionKey, currentNodeIndex = 0 };
				m_player.worldMap.templeProgress.Add(progress);
			}
			return progress;
		}

		/// <summary>The ticket of a region's node begun with the team, which the region keeps as its last used team.</summary>
		static RxMission_Ticket NodeTicket(RxWorldMap_ServerRegion region, RxGukey nodeID, string nodeKey, List<RxGukey> characterIDs, RxGukey airshipID)
		{
			region.lastUsedTeam = new List<RxGukey>(characterIDs);
			return new RxMission_Ticket { ticket = RxGukey.NewRandom(), characterIDs = characterIDs, airshipID = airshipID, dateTime = DateTime.UtcNow, regionID = region.regionID, nodeID = nodeID, nodeKey = nodeKey };
		}

		/// <summary>A daily region's (a temple's, a hero event region's) nodes in order, as its node data (DailyRegion.LoadNodesFromJson) lists them.</summary>
		static List<JsonObject> RegionNodes(RxWorldMap_ServerRegion region)
		{
			List<JsonObject> nodes = new List<JsonObject>();
			JsonObject data = new JsonObject(region.nodesJsonData);
			if (data.ContainsKey("nodes") && data.GetJsonArray("nodes") != null)
			{
				foreach (JsonObject node in data.GetJsonArray("nodes")) nodes.Add(node);
			}
			return nodes;
		}

		static RxMission_BeginHeroEventNodeMissionResponse BeginHeroEventNodeFailed(RxMission_FailReasonCode code, string reason)
		{
			RxMission_BeginHeroEventNodeMissionResponse response = Failed<RxMission_BeginHeroEventNodeMissionResponse>(reason);
			response.failReasonCode = code;
			return response;
		}

		static RxMission_BeginNodeMissionResponse BeginNodeFailed(RxMission_FailReasonCode code, string reason)
		{
			RxMission_BeginNodeMissionResponse response = Failed<RxMission_BeginNodeMissionResponse>(reason);
			response.failReasonCode = code;
			return response;
		}
	}
}
