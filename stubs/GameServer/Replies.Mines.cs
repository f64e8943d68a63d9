// Stand-in of the game's server.
// The gem mine of the world map (the world map's mine region, opened by the operators): its one node,
// owned by the player, yields each time its level's yield time passes (mines yieldTime, minutes) the
// rewards of its level (guild_mine_rewards rewardItems), which the player claims; the player sets the
// mine's defenders, which restarts its raid timer.
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.Network;
using Messages.account;
using Messages.currency;
using Messages.mine;
using Messages.reward;
using Messages.task;

namespace GameServer
{
	public sealed partial class Replies
	{
		/// <summary>
		/// The gem mine as it opens now: owned by the player since two yields ago, uncollected since, open
		/// until its expiration a day on.
		/// </summary>
		internal static RxWorldMap_ServerMineRegion OpenedMine(GameTables tables, DateTime now)
		{
			RxGukey regionID = new RxGukey("d7000000000000000000000000000001");
			long yieldSeconds = GameTables.Number(tables.Row("mines", "1"), "yieldTime") * 60;
			DateTime captured = now.AddSeconds(-2 * yieldSeconds - 30);
			JsonObject node = RegionNode("mine_gem_node1", 1, "d7100000000000000000000000000001", regionID, 0, "");
			node.Add("mineState", "MineNodeStateOwnedByPlayer");
			node.PutLong("captureTime", JavaMilliseconds(captured));
			node.PutLong("lastCollectionTime", JavaMilliseconds(captured));
			node.PutJsonObject("raidedTask", new JsonObject("isNull", true));
			node.PutStringArray("defenders", new string[0]);
			JsonArray nodes = new JsonArray();
			nodes.Add(node);
			return new RxWorldMap_ServerMineRegion
			{
				isNull = false,
				regionKey = "mine_gem",
				regionLevel = 1,
				regionID = regionID,
				regionState = Messages.region.RxWorldMap_ServerRegionState.RiftRegionStateExploredRewardsClaimed,
				nodesJsonData = new JsonObject("nodes", nodes).ToJson(),
				explorationTask = new RxWorldMap_TimedTask { isNull = true },
				expirationTask = new RxWorldMap_TimedTask { isNull = false, startTime = captured.AddSeconds(-60), endTime = now.AddDays(1) },
				raidTask = new Messages.raid.RxWorldMap_RaidTask { isNull = true },
				inactiveTask = new RxWorldMap_TimedTask { isNull = true }
			};
		}

		/// <summary>The yields waiting since the last collection (up to the mine's expiration) pay their rewards.</summary>
		IEnumerable<RxNetMessageBase> On(RxWorldMap_ClaimGemNodeRewardsRequest request)
		{
			RxWorldMap_ServerMineRegion mine = m_player.worldMap.mineRegion;
			JsonObject node = mine == null || mine.isNull ? null : RegionNodes(mine).FirstOrDefault(n => new RxGukey(n.GetString("nodeID")) == request.nodeID);
			if (node == null || node.GetString("mineState") != "MineNodeStateOwnedByPlayer")
			{
				yield return Failed<RxWorldMap_ClaimGemNodeRewardsResponse>("error_node_not_found");
				yield break;
			}
			string level = node.GetLong("nodeLevel").ToString();
			long yieldSeconds = GameTables.Number(m_tables.Row("mines", level), "yieldTime") * 60;
			DateTime last = FromJavaMilliseconds(node.GetLong("lastCollectionTime"));
			DateTime until = mine.expirationTask.isNull || mine.expirationTask.endTime > DateTime.UtcNow ? DateTime.UtcNow : mine.expirationTask.endTime;
			long yields = yieldSeconds > 0 ? (long)((until - last).TotalSeconds / yieldSeconds) : 0;
			if (yields <= 0)
			{
				yield return Failed<RxWorldMap_ClaimGemNodeRewardsResponse>("error_no_mine_yields");
				yield break;
			}
			RxReward_RewardDefinition rewards = DataBinder.Fill(new RxReward_RewardDefinition());
			Dictionary<string, string> row = m_tables.Row("guild_mine_rewards", level);
			foreach (string item in (row == null ? "" : row["rewardItems"]).Split(',').Where(i => i.Trim().Length > 0))
			{
				string[] parts = item.Trim().Split(' ');
				long amount = (parts.Length == 2 ? long.Parse(parts[0]) : 1) * yields;
				m_player.AlterCurrency(parts[parts.Length - 1], amount);
				rewards.currencyAwarded.Add(new RxCurrency_Pair { currencyKey = parts[parts.Length - 1], currencyAmount = amount });
			}
			DateTime collected = last.AddSeconds(yields * yieldSeconds);
			node.PutLong("lastCollectionTime", JavaMilliseconds(collected));
			SetMineNode(mine, node);

			yield return new RxAccount_CurrencyUpdateMessage { accountCurrencyData = m_player.CurrencyData() };
			yield return new RxWorldMap_ClaimGemNodeRewardsResponse { success = true, nodeID = request.nodeID, rewards = rewards, lastCollectionTime = collected };
		}

		/// <summary>The mine's defenders (the heroes and the airship) are set, and its raid timer starts again.</summary>
		RxNetMessageBase On(RxWorldMap_UpdateMineDefendersRequest request)
		{
			RxWorldMap_ServerMineRegion mine = m_player.worldMap.mineRegion;
			JsonObject node = mine == null || mine.isNull ? null : RegionNodes(mine).FirstOrDefault(n => new RxGukey(n.GetString("nodeID")) == request.nodeID);
			if (node == null || node.GetString("mineState") != "MineNodeStateOwnedByPlayer")
			{
				return Failed<RxWorldMap_UpdateMineDefendersResponse>("error_node_not_found");
			}
			if (request.defenders.Any(id => m_player.Hero(id) == null))
			{
				return Failed<RxWorldMap_UpdateMineDefendersResponse>("error_no_such_hero");
			}
			List<RxGukey> defenders = new List<RxGukey>(request.defenders);
			if (defenders.Count > 0)
			{
				if (!m_player.account.airships.Any(a => a.uniqueID == request.airshipID))
				{
					return Failed<RxWorldMap_UpdateMineDefendersResponse>("no_available_airships_text");
				}
				defenders.Add(request.airshipID);
			}
			DateTime now = DateTime.UtcNow;
			long yieldSeconds = GameTables.Number(m_tables.Row("mines", node.GetLong("nodeLevel").ToString()), "yieldTime") * 60;
			RxWorldMap_TimedTask raid = new RxWorldMap_TimedTask { isNull = false, startTime = now, endTime = now.AddSeconds(yieldSeconds), participantIDs = defenders };
			JsonObject raidJson = new JsonObject();
			raidJson.PutBool("isNull", false);
			raidJson.PutLong("startTime", JavaMilliseconds(raid.startTime));
			raidJson.PutLong("endTime", JavaMilliseconds(raid.endTime));
			raidJson.PutStringArray("participantIDs", defenders.Select(d => d.ToString()).ToArray());
			node.PutJsonObject("raidedTask", raidJson);
			node.PutStringArray("defenders", defenders.Select(d => d.ToString()).ToArray());
			SetMineNode(mine, node);
			return new RxWorldMap_UpdateMineDefendersResponse { success = true, raidTask = raid };
		}

		/// <summary>Writes a changed node back into the mine's nodes.</summary>
		static void SetMineNode(RxWorldMap_ServerMineRegion mine, JsonObject changed)
		{
			JsonArray nodes = new JsonArray();
			foreach (JsonObject node in RegionNodes(mine))
			{
				nodes.Add(node.GetString("nodeID") == changed.GetString("nodeID") ? changed : node);
			}
			mine.nodesJsonData = new JsonObject("nodes", nodes).ToJson();
		}

		static DateTime FromJavaMilliseconds(long milliseconds)
		{
			return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(milliseconds);
		}
	}
}
