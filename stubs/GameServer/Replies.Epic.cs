// Stand-in of the game's server.
// The epic regions of the world map (the world map's epic regions, opened by the operators when an
// epic's time comes): a boss node fought from the map, begun for the region's energy (difficulties
// energyCost by the region's level, node_types currencyCostMult); a victory pays the node's rewards
// (node_types) and clears the region. The epics' times to come (the player's timespans named epic_...)
// are what the game asks for to remind the player.
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.Network;
using Messages.account;
using Messages.mission;
using Messages.node;
using Messages.region;
using Messages.reward;
using Messages.task;
using Messages.worldmap;

namespace GameServer
{
	public sealed partial class Replies
	{
		/// <summary>The starts of the player's epic timespans still to come.</summary>
		List<DateTime> EpicStartTimes()
		{
			DateTime now = DateTime.UtcNow;
			return m_player.timeSpans.Where(t => t.key.StartsWith("epic_")).Select(t => TimespanDate(t.startTime)).Where(start => start > now).OrderBy(start => start).ToList();
		}

		/// <summary>The epic region whose time has come: its boss node, open until the epic's timespan ends.</summary>
		internal static RxWorldMap_ServerRegion OpenedEpic(DateTime now)
		{
			RxGukey regionID = new RxGukey("d8000000000000000000000000000001");
			JsonObject node = RegionNode("epic_fire_boss", 1, "d8100000000000000000000000000001", regionID, 0, "temple_nature_mission1");
			JsonArray nodes = new JsonArray();
			nodes.Add(node);
			return new RxWorldMap_ServerRegion
			{
				regionKey = "epic_fire",
				regionLevel = 1,
				regionID = regionID,
				regionState = RxWorldMap_ServerRegionState.RiftRegionStateExploredRewardsClaimed,
				nodesJsonData = new JsonObject("nodes", nodes).ToJson(),
				explorationTask = new RxWorldMap_TimedTask { isNull = true },
				expirationTask = new RxWorldMap_TimedTask { isNull = false, startTime = now, endTime = now.AddDays(1) },
				raidTask = new Messages.raid.RxWorldMap_RaidTask { isNull = true }
			};
		}

		/// <summary>
		/// A node of an epic region begun for the region's energy, as the client prices it
		/// (RiftRegion.EnergyCostForNodeKey); its result pays the node's rewards.
		/// </summary>
		IEnumerable<RxNetMessageBase> BeginEpicNode(RxMission_BeginNodeMissionRequest request)
		{
			RxWorldMap_ServerRegion region = m_player.worldMap.epicRegions.FirstOrDefault(r => r.regionID == request.regionID);
			JsonObject node = region == null ? null : RegionNodes(region).FirstOrDefault(n => new RxGukey(n.GetString("nodeID")) == request.nodeID);
			if (node == null)
			{
				yield return BeginNodeFailed(region == null ? RxMission_FailReasonCode.WorldMapRegionNotFound : RxMission_FailReasonCode.WorldMapNodeNotFound, "error_node_not_found");
				yield break;
			}
			if (request.characterIDs.Count == 0 || request.characterIDs.Any(id => m_player.Hero(id) == null))
			{
				yield return BeginNodeFailed(RxMission_FailReasonCode.InventoryVerifyHeroIDsFailure, "error_no_such_hero");
				yield break;
			}
			Dictionary<string, string> type = m_tables.Row("node_types", node.GetString("nodeKey")) ?? new Dictionary<string, string>();
			Dictionary<string, string> difficulty = m_tables.Rows("difficulties").FirstOrDefault(d => GameTables.Number(d, "level") == region.regionLevel);
			long energy = difficulty == null ? 0 : (long)(GameTables.Number(difficulty, "energyCost") * (type.ContainsKey("currencyCostMult") ? Decimal(type, "currencyCostMult") : 1));
			string missionName = node.GetString("missionFileName");
			string xml = m_tables.XmlText(missionName);
			if (xml == null)
			{
				yield return BeginNodeFailed(RxMission_FailReasonCode.CouldntCreateMissionInfo, "error_server");
				yield break;
			}
			if (!m_player.AlterCurrency("energy", -energy))
			{
				yield return BeginNodeFailed(RxMission_FailReasonCode.NotEnoughEnergy, "error_not_enough_energy");
				yield break;
			}
			RxMission_Ticket ticket = NodeTicket(region, request.nodeID, node.GetString("nodeKey"), request.characterIDs, request.airshipID);
			m_missionsBegun[ticket.ticket] = result => EndEpicMission(region, type, ticket, result);

			yield return new RxAccount_CurrencyUpdateMessage { accountCurrencyData = m_player.CurrencyData() };
			yield return new RxMission_BeginNodeMissionResponse
			{
				success = true,
				missionInfo = new RxMission_MissionInfo { ticket = ticket, missionName = missionName, missionXMLString = xml }
			};
		}

		/// <summary>A victory over an epic's boss pays the node's rewards and clears the epic region.</summary>
		IEnumerable<RxNetMessageBase> EndEpicMission(RxWorldMap_ServerRegion region, Dictionary<string, string> node, RxMission_Ticket ticket, RxMission_MissionResultsRequest result)
		{
			RxReward_RewardDefinition rewards = DataBinder.Fill(new RxReward_RewardDefinition());
			if (result.result == RxMission_MissionResult.Victory)
			{
				PayNodeRewards(node, ticket.characterIDs, rewards);
				m_player.worldMap.epicRegions.Remove(region);
				yield return new RxAccount_CurrencyUpdateMessage { accountCurrencyData = m_player.CurrencyData() };
				yield return new RxAccount_AccountUpdateMessage { accountName = m_player.account.accountName, accountXp = m_player.account.accountXp, accountVIPXp = m_player.account.accountVIPXp };
				yield return new RxWorldMap_RemoveRegionMessage { regionID = region.regionID, riftLocation = region.worldMapLocation, cleared = true };
			}
			yield return new RxMission_MissionResultsResponse { success = true, rewards = rewards, nodeID = ticket.nodeID, result = result.result, isFirstComplete = result.result == RxMission_MissionResult.Victory };
		}
	}
}
