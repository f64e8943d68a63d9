// Stand-in of the game's server.
// The server's answers for the leaderboards: a leaderboard of the game data's leaderboard_data ranks
// the player and the server's other players (the players table) by the currency it watches, the
// player's own from their state and the others' from their column of that name. Only the current
// period is kept.
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.Network;
using Messages.account;
using Messages.leaderboard;

namespace GameServer
{
	public sealed partial class Replies
	{
		/// <summary>The leaderboard's entries, best score first; none for a leaderboard the game data lacks or a past period.</summary>
		List<RxLeaderboardRank> Standings(string leaderboardID, int periodOffset)
		{
			List<RxLeaderboardRank> ranks = new List<RxLeaderboardRank>();
			Dictionary<string, string> board = LeaderboardRow(leaderboardID);
			if (board == null || periodOffset != 0) return ranks;
			if (board["keyType"] == "guild") return GuildStandings(board["currencyWatches"]);
			string currency = board["currencyWatches"];
			if (board["appendGuildToLeaderboardID"] == "true") return GuildStandings(leaderboardID, currency);
			ranks.Add(new RxLeaderboardRank { entityID = m_player.Gukey.ToString(), score = (int)m_player.GetCurrency(currency) });
			foreach (Dictionary<string, string> row in m_tables.Rows("players").Where(r => r.ContainsKey(currency)))
			{
				ranks.Add(new RxLeaderboardRank { entityID = IDForKey(row["playerKey"]).ToString(), score = (int)GameTables.Number(row, currency) });
			}
			ranks = ranks.OrderByDescending(r => r.score).ToList();
			for (int i = 0; i < ranks.Count; i++) ranks[i].rank = i + 1;
			return ranks;
		}

		/// <summary>The current period's start and end: the day, or the week from the game's weekly reset day.</summary>
		void Period(string period, out DateTime start, out DateTime end)
		{
			DateTime today = DateTime.UtcNow.Date;
			start = end = default(DateTime);
			if (period == "daily")
			{
				start = today;
				end = today.AddDays(1);
			}
			else if (period == "weekly")
			{
				start = today.AddDays(-(((int)today.DayOfWeek - (int)DayOfWeek.Monday + 7) % 7));
				end = start.AddDays(7);
			}
		}

		RxNetMessageBase On(RxLeaderboard_GetStatsRequest request)
		{
			Dictionary<string, string> board = LeaderboardRow(request.leaderboardID);
			if (board == null) return Failed<RxLeaderboard_GetStatsResponse>("error_no_such_leaderboard");
			List<RxLeaderboardRank> ranks = Standings(request.leaderboardID, request.periodOffset);
			DateTime start, end;
			Period(board["period"], out start, out end);
			RxLeaderboardStats stats = new RxLeaderboardStats
			{
				size = ranks.Count,
				total = ranks.Sum(r => r.score),
				mean = ranks.Count == 0 ? 0 : (int)ranks.Average(r => r.score),
				startDate = start == default(DateTime) ? 0 : JavaMilliseconds(start),
				endDate = end == default(DateTime) ? 0 : JavaMilliseconds(end)
			};
			return new RxLeaderboard_GetStatsResponse { success = true, stats = stats };
		}

		RxNetMessageBase On(RxLeaderboard_GetRankRequest request)
		{
			if (LeaderboardRow(request.leaderboardID) == null) return Failed<RxLeaderboard_GetRankResponse>("error_no_such_leaderboard");
			List<RxLeaderboardRank> ranks = Standings(request.leaderboardID, request.periodOffset);
			// Asked for an entity, the entity's own rank comes with the ranks; else the top ranks alone.
			RxLeaderboardRank own = string.IsNullOrEmpty(request.entityID) ? null : ranks.FirstOrDefault(r => r.entityID == request.entityID);
			return new RxLeaderboard_GetRankResponse
			{
				success = true,
				entityRank = own ?? new RxLeaderboardRank { entityID = request.entityID ?? "" },
				ranks = ranks.Take(request.limit > 0 ? request.limit : ranks.Count).ToList()
			};
		}
	}
}
