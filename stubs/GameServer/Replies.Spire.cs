// Stand-in of the game's server.
// The spire (the guild rating leagues): a guild leaderboard (leaderboard_data keyType guild) ranks the
// guilds by the currency it watches, a guild's score being its members' (the player's own from their
// state, the others' from their column of that name in the players table).
using System.Collections.Generic;
using System.Linq;
using Messages.guild;
using Messages.leaderboard;

namespace GameServer
{
	public sealed partial class Replies
	{
		/// <summary>The guilds' entries, best score first.</summary>
		List<RxLeaderboardRank> GuildStandings(string currency)
		{
			List<RxLeaderboardRank> ranks = new List<RxLeaderboardRank>();
			foreach (RxGuild guild in m_player.guilds)
			{
				long score = 0;
				foreach (RxGuildMembership member in guild.members)
				{
					if (member.playerID == m_player.playerGukey)
					{
						score += m_player.GetCurrency(currency);
						continue;
					}
					Dictionary<string, string> row = m_tables.Rows("players").FirstOrDefault(r => IDForKey(r["playerKey"]).ToString() == member.playerID);
					if (row != null && row.ContainsKey(currency)) score += GameTables.Number(row, currency);
				}
				ranks.Add(new RxLeaderboardRank { entityID = guild.guildID.ToString(), score = (int)score });
			}
			ranks = ranks.OrderByDescending(r => r.score).ToList();
			for (int i = 0; i < ranks.Count; i++) ranks[i].rank = i + 1;
			return ranks;
		}
	}
}
