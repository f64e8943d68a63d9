// Stand-in of the game's server.
// The server's answer to the player's choice of a pvp team (the guild hall's friendly duel team): the
// player's own heroes, kept by the team's type.
using System.Collections.Generic;
using System.Linq;
using Engine.Network;
using Messages.pvp;

namespace GameServer
{
	public sealed partial class Replies
	{
		RxNetMessageBase On(RxPVP_UpdateTeamRequest request)
		{
			if (request.memberIDs.Count == 0 || request.memberIDs.Any(id => m_player.Hero(id) == null)) return Failed<RxPVP_UpdateTeamResponse>("error_no_such_hero");
			m_player.pvpTeams[request.teamType] = new List<RxGukey>(request.memberIDs);
			return new RxPVP_UpdateTeamResponse { success = true };
		}
	}
}
