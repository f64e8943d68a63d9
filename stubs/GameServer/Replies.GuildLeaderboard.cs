// Stand-in of the game's server.
// The server's guild leaderboards: a leaderboard of leaderboard_data whose appendGuildToLeaderboardID
// is true is kept for each guild, its id the guild's id, "-" and the row's leaderboardID; it ranks the
// guild's members by the currency it watches (MemberScore). A leaderboard of guilds (keyType guild)
// ranks the guilds by their members' scores (Replies.Spire.cs).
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

		/// <summary>
		/// A player's score on a board watching the currency: the player's own balance, another player's their
		/// column of that name in the players table. The server holds no currency for the other players of
		/// player.json (their summaries only) and no conquest points for anyone (the temple and conquest boards
		/// watch no currency): there they score 0.
		/// </summary>
		long MemberScore(string playerID, string currency)
		{
			if (playerID == m_player.playerGukey) return m_player.GetCurrency(currency);
			Dictionary<string, string> row = m_tables.Rows("players").FirstOrDefault(r => IDForKey(r["playerKey"]).ToString() == playerID);
			return row != null && row.ContainsKey(currency) ? GameTables.Number(row, currency) : 0;
		}

		/// <summary>The guild's members by the watched currency, best first.</summary>
		List<RxLeaderboardRank> GuildStandings(string leaderboardID, string currency)
		{
			RxGuild guild = GuildOfLeaderboard(leaderboardID);
			List<RxLeaderboardRank> ranks = (guild == null ? new List<RxGuildMembership>() : guild.members)
				.Select(m => new RxLeaderboardRank { entityID = m.playerID, score = (int)MemberScore(m.playerID, currency) })
				.OrderByDescending(r => r.score).ToList();
			for (int i = 0; i < ranks.Count; i++) ranks[i].rank = i + 1;
			return ranks;
		}
	}
}
