// Stand-in of the game's server.
// The spire (the guild rating leagues): a guild leaderboard (leaderboard_data keyType guild) ranks the
// guilds by the currency it watches. The server holds no rating or conquest points of a guild's own: a
// guild's score is what its members hold of that currency (MemberScore), as the game reads a guild's
// conquest as the total of its members' temple board.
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
				ranks.Add(new RxLeaderboardRank { entityID = guild.guildID.ToString(), score = (int)guild.members.Sum(m => MemberScore(m.playerID, currency)) });
			}
			ranks = ranks.OrderByDescending(r => r.score).ToList();
			for (int i = 0; i < ranks.Count; i++) ranks[i].rank = i + 1;
			return ranks;
		}
	}
}
