// Stand-in of the game's server.
// The server's answers for the arena: an opponent from the server's other players (the game data's
// players table) with their team, the battle's ticket for one arena energy, the result's trophies
// (the rank) and blades by the player's arena tier, and the tier's bounty bought with blades. The
// same players' teams are there for a friendly duel (the dueling hall).
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.Network;
using Messages.account;
using Messages.hero;
using Messages.item;
using Messages.mission;
using Messages.pvp;
using Messages.reward;
using Messages.store;

namespace GameServer
{
	public sealed partial class Replies
	{
		/// <summary>The opponent the player was last given, whom the next arena battle is against.</summary>
		RxAccount_PlayerSummary m_arenaOpponent;

		/// <summary>The ticket of the arena battle begun and not yet reported.</summary>
		RxGukey m_arenaTicket;

		/// <summary>The player's arena tier: the last row of arena_tier_data whose minimum the trophies reach.</summary>
		Dictionary<string, string> ArenaTier()
		{
			long trophies = m_player.GetCurrency("trophy");
			Dictionary<string, string> tier = null;
			foreach (Dictionary<string, string> row in m_tables.Rows("arena_tier_data"))
			{
				if (tier == null || trophies >= GameTables.Number(row, "minTrophyCount")) tier = row;
			}
			return tier;
		}

		RxNetMessageBase On(RxPVP_GetArenaOpponentRequest request)
		{
			RxPVP_GetArenaOpponentResponse response = new RxPVP_GetArenaOpponentResponse();
			return FindArenaOpponent(response) ? response : Failed<RxPVP_GetArenaOpponentResponse>("arena_failed_to_get_opponent");
		}

		IEnumerable<RxNetMessageBase> On(RxPVP_RefreshArenaOpponentRequest request)
		{
			if (!m_player.AlterCurrency("soft_currency", -GameTables.Number(ArenaTier(), "refreshCost")))
			{
				yield return Failed<RxPVP_RefreshArenaOpponentResponse>("error_not_enough_currency");
				yield break;
			}
			RxPVP_RefreshArenaOpponentResponse response = new RxPVP_RefreshArenaOpponentResponse();
			FindArenaOpponent(response);
			yield return new RxAccount_CurrencyUpdateMessage { accountCurrencyData = m_player.CurrencyData() };
			yield return response;
		}

		/// <summary>Gives the response the first of the server's other players, with the team the players table names.</summary>
		bool FindArenaOpponent(RxPVP_GetArenaOpponentResponse response)
		{
			Dictionary<string, string> row = m_tables.Rows("players").FirstOrDefault();
			if (row == null) return false;
			m_arenaOpponent = OtherPlayer(row);
			response.success = true;
			response.opponent = m_arenaOpponent;
			response.team = OtherPlayerTeam(row);
			response.refreshCost = (int)GameTables.Number(ArenaTier(), "refreshCost");
			return true;
		}

		/// <summary>
		/// One of the server's other players from the players table. Their ID is fixed by their key, so
		/// the game finds the same player each time.
		/// </summary>
		RxAccount_PlayerSummary OtherPlayer(Dictionary<string, string> row)
		{
			Dictionary<string, string> level = m_tables.Row("player_account", row["accountLevel"]);
			RxAccount_PlayerSummary summary = new RxAccount_PlayerSummary
			{
				playerID = IDForKey(row["playerKey"]).ToString(),
				accountName = row["accountName"],
				accountEmblemID = "",
				lastGuildID = "",
				accountXP = level == null ? 0 : (int)GameTables.Number(level, "xpRequired"),
				trophyCount = (int)GameTables.Number(row, "trophy"),
				lastSessionStartDate = DateTime.UtcNow,
				representativeHeroID = ""
			};
			// The team the leaderboards show them with: their arena team.
			foreach (RxItem_PlatformHeroItem member in OtherPlayerTeam(row).heroes)
			{
				summary.lastArenaTeam.Add(new RxAccount_ArenaHeroSummary { heroKey = member.hero.heroKey, stars = member.hero.stars, isAscended = member.hero.isAscended, rank = member.hero.rank, xp = member.hero.xp });
			}
			return summary;
		}

		/// <summary>A member of one of the server's other players' arena team, as a leaderboard's long press on it asks.</summary>
		RxNetMessageBase On(RxAccount_GetPlayerArenaTeamMemberRequest request)
		{
			Dictionary<string, string> row = m_tables.Rows("players").FirstOrDefault(r => IDForKey(r["playerKey"]).ToString() == request.playerID);
			List<RxItem_PlatformHeroItem> team = row == null ? new List<RxItem_PlatformHeroItem>() : OtherPlayerTeam(row).heroes;
			if (request.teamMemberIndex < 0 || request.teamMemberIndex >= team.Count)
			{
				return new RxAccount_GetPlayerArenaTeamMemberResponse { success = false };
			}
			return new RxAccount_GetPlayerArenaTeamMemberResponse { success = true, memberInfo = team[request.teamMemberIndex] };
		}

		/// <summary>The team of the players table, "heroKey stars level ascended" a hero.</summary>
		RxPVP_FullTeam OtherPlayerTeam(Dictionary<string, string> row)
		{
			RxPVP_FullTeam team = new RxPVP_FullTeam { teamType = RxPVP_TeamType.LADDER_DEFENSE };
			int n = 0;
			foreach (string entry in row["team"].Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
			{
				string[] hero = entry.Split(' ');
				Dictionary<string, string> xp = m_tables.Row("hero_levels", hero[1] + "_" + hero[2]);
				RxItem_HeroItem item = DataBinder.Fill(new RxItem_HeroItem
				{
					type = RxItem_InventoryType.Hero,
					uniqueID = IDForKey(row["playerKey"] + "_" + n++),
					quantity = 1,
					heroKey = hero[0],
					stars = int.Parse(hero[1]),
					xp = xp == null ? 0 : GameTables.Number(xp, "xpRequired"),
					isAscended = bool.Parse(hero[3]),
					rank = 1
				});
				team.heroRefs.Add(item.uniqueID);
				team.heroes.Add(new RxItem_PlatformHeroItem { type = RxItem_InventoryType.Hero, uniqueID = item.uniqueID, quantity = 1, hero = item });
			}
			return team;
		}

		/// <summary>A team of one of the server's other players (the players table), such as their friendly duel team.</summary>
		RxNetMessageBase On(RxPVP_GetPVPTeamRequest request)
		{
			Dictionary<string, string> row = m_tables.Rows("players").FirstOrDefault(r => IDForKey(r["playerKey"]).ToString() == request.playerID);
			if (row == null) return Failed<RxPVP_GetPVPTeamResponse>("playerInfoDuel_error_desc");
			RxPVP_FullTeam team = OtherPlayerTeam(row);
			team.teamType = request.teamType;
			return new RxPVP_GetPVPTeamResponse { success = true, playerID = request.playerID, team = team };
		}

		IEnumerable<RxNetMessageBase> On(RxMission_BeginArenaBattleRequest request)
		{
			if (m_arenaOpponent == null)
			{
				yield return Failed<RxMission_BeginArenaBattleResponse>("arena_failed_to_get_opponent");
				yield break;
			}
			if (request.characterIDs.Count == 0 || request.characterIDs.Any(id => m_player.Hero(id) == null))
			{
				yield return Failed<RxMission_BeginArenaBattleResponse>("error_no_such_hero");
				yield break;
			}
			// An arena battle costs one arena energy, whatever the team.
			if (!m_player.AlterCurrency("arena_energy", -1))
			{
				yield return Failed<RxMission_BeginArenaBattleResponse>("error_not_enough_arena_energy");
				yield break;
			}
			m_arenaTicket = RxGukey.NewRandom();
			RxMission_MissionInfo info = new RxMission_MissionInfo
			{
				missionName = "arena",
				ticket = new RxMission_Ticket { ticket = m_arenaTicket, characterIDs = request.characterIDs, airshipID = request.airshipID, dateTime = DateTime.UtcNow, nodeKey = "arena" }
			};
			yield return new RxAccount_CurrencyUpdateMessage { accountCurrencyData = m_player.CurrencyData() };
			yield return new RxMission_BeginArenaBattleResponse { success = true, missionInfo = info };
		}

		IEnumerable<RxNetMessageBase> On(RxMission_ArenaBattleResultsRequest request)
		{
			if (request.ticket == default(RxGukey) || request.ticket != m_arenaTicket)
			{
				yield return new RxMission_MissionResultsResponse { success = false, failReasonStr = "error_bad_ticket", failReasonCode = RxMission_FailReasonCode.InvalidTicketNumber };
				yield break;
			}
			m_arenaTicket = default(RxGukey);
			m_arenaOpponent = null;
			// A win takes the tier's trophies and blades; a loss gives trophies up, down to none.
			Dictionary<string, string> tier = ArenaTier();
			RxReward_RewardDefinition rewards = DataBinder.Fill(new RxReward_RewardDefinition());
			if (request.result == RxMission_MissionResult.Victory)
			{
				Award(rewards, "trophy", GameTables.Number(tier, "winTrophies"));
				Award(rewards, "pvpblades", GameTables.Number(tier, "winBlades"));
			}
			else
			{
				m_player.AlterCurrency("trophy", -Math.Min(GameTables.Number(tier, "lossTrophies"), m_player.GetCurrency("trophy")));
			}
			yield return new RxAccount_CurrencyUpdateMessage { accountCurrencyData = m_player.CurrencyData() };
			yield return new RxMission_MissionResultsResponse { success = true, rewards = rewards, result = request.result };
		}

		void Award(RxReward_RewardDefinition rewards, string currency, long amount)
		{
			if (amount <= 0) return;
			m_player.AlterCurrency(currency, amount);
			rewards.currencyAwarded.Add(new Messages.currency.RxCurrency_Pair { currencyKey = currency, currencyAmount = amount });
		}

		IEnumerable<RxNetMessageBase> On(RxPVP_BladeTurninRequest request)
		{
			// The tier's bounty offer, bought with the blades it is priced in.
			RxStore_OfferItem offer = m_player.offers.FirstOrDefault(o => o.offerID == ArenaTier()["bountyOffer"]);
			if (offer == null)
			{
				yield return Failed<RxPVP_BladeTurninResponse>("error_offer_not_available");
				yield break;
			}
			if (!m_player.CanAfford(offer.price.currencyPairs))
			{
				yield return Failed<RxPVP_BladeTurninResponse>("error_not_enough_currency");
				yield break;
			}
			m_player.Pay(offer.price.currencyPairs);
			RxReward_RewardDefinition rewards = DataBinder.Fill(new RxReward_RewardDefinition());
			foreach (RxItem_ItemDefinition item in offer.items.Where(i => !string.IsNullOrEmpty(i.currencyKey)))
			{
				Award(rewards, item.currencyKey, item.quantity);
			}
			yield return new RxAccount_CurrencyUpdateMessage { accountCurrencyData = m_player.CurrencyData() };
			yield return new RxPVP_BladeTurninResponse { success = true, rewards = rewards };
		}
	}
}
