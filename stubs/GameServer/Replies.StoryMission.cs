// Stand-in of the game's server.
// The server's answers for story missions: a node of a story region is begun (energy paid, a ticket
// and the mission's XML handed out), fought on the client, and its result reported against the
// ticket; a victory grants the node's rewards from the game data, scores the quests of defeating the
// node, and marks the node complete.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Engine.Network;
using Messages.account;
using Messages.currency;
using Messages.hero;
using Messages.mission;
using Messages.quest;
using Messages.region;
using Messages.reward;
using Messages.worldmap;

namespace GameServer
{
	public sealed partial class Replies
	{
		/// <summary>The missions begun and not yet reported, by ticket: what reporting each one's result does.</summary>
		readonly Dictionary<RxGukey, Func<RxMission_MissionResultsRequest, IEnumerable<RxNetMessageBase>>> m_missionsBegun = new Dictionary<RxGukey, Func<RxMission_MissionResultsRequest, IEnumerable<RxNetMessageBase>>>();

		IEnumerable<RxNetMessageBase> On(RxMission_BeginStoryMissionRequest request)
		{
			RxWorldMap_ServerStoryRegion region = m_player.worldMap.storyRegions.FirstOrDefault(r => r.regionKey == request.regionKey);
			int nodeIndex = region == null ? -1 : StoryNodeKeys(region.regionKey).IndexOf(request.nodeKey);
			Dictionary<string, string> node = m_tables.Row("node_types", request.nodeKey ?? "");
			if (region == null || nodeIndex < 0 || node == null)
			{
				yield return BeginFailed(region == null ? RxMission_FailReasonCode.WorldMapRegionNotFound : RxMission_FailReasonCode.WorldMapNodeNotFound, "error_node_not_found");
				yield break;
			}
			if (nodeIndex > region.highestNode)
			{
				yield return BeginFailed(RxMission_FailReasonCode.WorldMapNodeNotFound, "error_node_locked");
				yield break;
			}
			if (request.characterIDs.Count == 0)
			{
				yield return BeginFailed(RxMission_FailReasonCode.EmptyCharacterList, "error_no_heroes");
				yield break;
			}
			if (request.characterIDs.Any(id => m_player.Hero(id) == null))
			{
				yield return BeginFailed(RxMission_FailReasonCode.InventoryVerifyHeroIDsFailure, "error_no_such_hero");
				yield break;
			}
			string xml = m_tables.XmlText(node["missionFixed"]);
			if (xml == null)
			{
				yield return BeginFailed(RxMission_FailReasonCode.CouldntCreateMissionInfo, "error_server");
				yield break;
			}
			// Priced as the client prices it (StoryRegion.EnergyCostForNodeKey): the difficulty's energy
			// cost times the node's multiplier.
			long cost = (long)(GameTables.Number(m_tables.Row("storyDifficulties", region.currentDifficulty) ?? new Dictionary<string, string>(), "energyCost") * Decimal(node, "currencyCostMult"));
			if (!m_player.AlterCurrency("energy", -cost))
			{
				yield return BeginFailed(RxMission_FailReasonCode.NotEnoughEnergy, "error_not_enough_energy");
				yield break;
			}
			region.lastUsedTeam = new List<RxGukey>(request.characterIDs);

			RxMission_Ticket ticket = new RxMission_Ticket
			{
				ticket = RxGukey.NewRandom(),
				characterIDs = request.characterIDs,
				allyIDs = request.allyIDs,
				airshipID = request.airshipID,
				dateTime = DateTime.UtcNow,
				regionID = region.regionID,
				nodeKey = request.nodeKey
			};
			m_missionsBegun[ticket.ticket] = result => EndStoryMission(region, nodeIndex, node, ticket, result);

			yield return new RxAccount_CurrencyUpdateMessage { accountCurrencyData = m_player.CurrencyData() };
			yield return new RxMission_BeginStoryMissionResponse
			{
				success = true,
				missionInfo = new RxMission_MissionInfo { ticket = ticket, missionName = node["missionFixed"], missionXMLString = xml }
			};
		}

		IEnumerable<RxNetMessageBase> On(RxMission_MissionResultsRequest request)
		{
			Func<RxMission_MissionResultsRequest, IEnumerable<RxNetMessageBase>> end;
			if (!m_missionsBegun.TryGetValue(request.ticket, out end))
			{
				RxMission_MissionResultsResponse unknown = Failed<RxMission_MissionResultsResponse>("error_invalid_ticket");
				unknown.failReasonCode = RxMission_FailReasonCode.InvalidTicketNumber;
				return new RxNetMessageBase[] { unknown };
			}
			m_missionsBegun.Remove(request.ticket);
			return end(request).ToList();
		}

		/// <summary>
		/// A story node's result: a victory pays the node's rewards (node_types: soft currency, hero xp to
		/// each hero of the ticket, account xp) and, the first time, unlocks the next node, the last node
		/// completing the region's difficulty.
		/// </summary>
		IEnumerable<RxNetMessageBase> EndStoryMission(RxWorldMap_ServerStoryRegion region, int nodeIndex, Dictionary<string, string> node, RxMission_Ticket ticket, RxMission_MissionResultsRequest result)
		{
			RxReward_RewardDefinition rewards = DataBinder.Fill(new RxReward_RewardDefinition());
			bool firstComplete = false;
			if (result.result == RxMission_MissionResult.Victory)
			{
				List<RxNetMessageBase> updates = new List<RxNetMessageBase>();
				PayNodeRewards(node, ticket.characterIDs.Where(id => !ticket.allyIDs.Contains(id)), rewards, updates);
				bool questsMoved = ScoreQuests(RxQuest_ObjectiveType.NodeDefeat, ticket.nodeKey);

				firstComplete = nodeIndex == region.highestNode;
				string completedDifficulty = string.Empty;
				if (firstComplete)
				{
					region.highestNode = nodeIndex + 1;
					List<string> nodes = StoryNodeKeys(region.regionKey);
					bool lastOfDifficulty = nodeIndex + 1 >= nodes.Count || StoryNodeDifficulty(region.regionKey, nodeIndex + 1) != StoryNodeDifficulty(region.regionKey, nodeIndex);
					if (lastOfDifficulty && !region.completedDifficulties.Contains(region.currentDifficulty))
					{
						region.completedDifficulties.Add(region.currentDifficulty);
						completedDifficulty = region.currentDifficulty;
					}
				}

				yield return new RxAccount_CurrencyUpdateMessage { accountCurrencyData = m_player.CurrencyData() };
				foreach (RxNetMessageBase update in updates) yield return update;
				if (questsMoved)
				{
					QuestsDone();
					yield return QuestStatus(false);
				}
				yield return new RxWorldMap_UpdateStoryProgressMessage { storyKey = region.regionKey, storyRegion = region, completedDifficulty = completedDifficulty };
				if (firstComplete)
				{
					yield return new RxWorldMap_NodeCompletedMessage { nodeKey = ticket.nodeKey };
				}
			}
			yield return new RxMission_MissionResultsResponse { success = true, rewards = rewards, nodeID = ticket.nodeID, result = result.result, isFirstComplete = firstComplete };
		}

		/// <summary>
		/// A won node's rewards (node_types: soft currency, hero xp to each of these heroes, account xp),
		/// paid to the player and listed in the result's rewards. The account experience levels the account
		/// as a quest's does; the updates that tells the client (level-ups, then the account) go to
		/// <paramref name="updates"/>, else the caller sends the account.
		/// </summary>
		void PayNodeRewards(Dictionary<string, string> node, IEnumerable<RxGukey> heroIDs, RxReward_RewardDefinition rewards, List<RxNetMessageBase> updates = null)
		{
			long softCurrency = GameTables.Number(node, "softCurrencyReward");
			if (softCurrency > 0)
			{
				m_player.AlterCurrency("soft_currency", softCurrency);
				rewards.currencyAwarded.Add(new RxCurrency_Pair { currencyKey = "soft_currency", currencyAmount = softCurrency });
			}
			// A mission experience bonus (double XP) raises the heroes' experience by its percent.
			rewards.heroXPReward = GameTables.Number(node, "heroXpReward") * (100 + (long)ActivePerk(RxAccount_PerkType.MissionXPIncrease)) / 100;
			foreach (RxGukey id in heroIDs)
			{
				RxItem_HeroItem hero = m_player.Hero(id);
				hero.xp = Math.Min(hero.xp + rewards.heroXPReward, XpRequired(MaxLevel(hero.stars), hero.stars));
				rewards.updatedHeroes.Add(hero);
			}
			rewards.accountXPReward = GameTables.Number(node, "accountXpReward");
			GrantAccountXp(rewards.accountXPReward, updates ?? new List<RxNetMessageBase>());
		}

		static RxMission_BeginStoryMissionResponse BeginFailed(RxMission_FailReasonCode code, string reason)
		{
			RxMission_BeginStoryMissionResponse response = Failed<RxMission_BeginStoryMissionResponse>(reason);
			response.failReasonCode = code;
			return response;
		}

		/// <summary>A story region's nodes in order (story_regions: node1, node2, ... up to the first gap).</summary>
		List<string> StoryNodeKeys(string regionKey)
		{
			List<string> keys = new List<string>();
			Dictionary<string, string> row = m_tables.Row("story_regions", regionKey);
			string key;
			for (int n = 1; row != null && row.TryGetValue("node" + n, out key) && key.Length > 0; n++) keys.Add(key);
			return keys;
		}

		string StoryNodeDifficulty(string regionKey, int nodeIndex)
		{
			string difficulty;
			Dictionary<string, string> row = m_tables.Row("story_regions", regionKey);
			return row != null && row.TryGetValue("node" + (nodeIndex + 1) + "Difficulty", out difficulty) ? difficulty : null;
		}

		static double Decimal(Dictionary<string, string> row, string column)
		{
			string cell;
			double value;
			return row.TryGetValue(column, out cell) && double.TryParse(cell, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0;
		}
	}
}
