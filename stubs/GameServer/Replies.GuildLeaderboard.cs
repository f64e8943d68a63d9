// Stand-in of the game's server.
// The server's guild leaderboards: a leaderboard of leaderboard_data whose appendGuildToLeaderboardID
// is true is kept for each guild, its id the guild's id, "-" and the row's leaderboardID; it ranks the
// guild's members by the currency it watches (the player's from their state, the others' 0). A
// leaderboard of guilds (keyType guild) ranks the guilds.
using System.Collections.Generic;
using System.Linq;
using Messages.guild;
using Messages.leaderboard;

namespace GameServer
{
	public sealed partial class Replies
	{
		/// <summary>The leaderboard_data row of a leaderboard id, a guild's leaderboard's included; null if none.</summary>
		Dictionary<string, string> LeaderboardRow(string leaderboardID)
		{
			Dictionary<string, string> row = m_tables.Row("leaderboard_data", leaderboardID ?? "");
			if (row != null || leaderboardID == null) return row;
			int dash = leaderboardID.IndexOf('-');
			if (dash < 0 || GuildOfLeaderboard(leaderboardID) == null) return null;
			row = m_tables.Row("leaderboard_data", leaderboardID.Substring(dash + 1));
			return row != null && row["appendGuildToLeaderboardID"] == "true" ? row : null;
		}

		RxGuild GuildOfLeaderboard(string leaderboardID)
		{
			int dash = leaderboardID.IndexOf('-');
			return dash < 0 ? null : m_player.guilds.FirstOrDefault(g => g.guildID.ToString() == leaderboardID.Substring(0, dash));
		}

		/// <summary>A leaderboard of guilds (keyType guild): the guilds the server knows, none of which has scored yet.</summary>
		List<RxLeaderboardRank> GuildsStandings()
		{
			List<RxLeaderboardRank> ranks = m_player.guilds.Select(g => new RxLeaderboardRank { entityID = g.guildID.ToString(), score = 0 }).ToList();
			for (int i = 0; i < ranks.Count; i++) ranks[i].rank = i + 1;
			return ranks;
		}

		/// <summary>The guild's members by the watched currency, best first.</summary>
		List<RxLeaderboardRank> GuildStandings(string leaderboardID, string currency)
		{
			RxGuild guild = GuildOfLeaderboard(leaderboardID);
			List<RxLeaderboardRank> ranks = (guild == null ? new List<RxGuildMembership>() : guild.members)
				.Select(m => new RxLeaderboardRank { entityID = m.playerID, score = m.playerID == m_player.playerGukey ? (int)m_player.GetCurrency(currency) : 0 })
				.OrderByDescending(r => r.score).ToList();
			for (int i = 0; i < ranks.Count; i++) ranks[i].rank = i + 1;
			return ranks;
		}
	}
}
