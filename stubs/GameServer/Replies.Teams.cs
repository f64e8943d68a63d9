// Stand-in of the game's server.
// The server's answers for the player's saved teams (the mission launch's save-team dialog, and the
// teams the launch screen removes as it closes): a team is kept under a name of the player's heroes,
// replacing the team of the same id, up to the game definitions' count of teams.
using System.Linq;
using Engine.Network;
using Messages.hero;
using Messages.team;

namespace GameServer
{
	public sealed partial class Replies
	{
		RxNetMessageBase On(RxTeam_AddTeamRequest request)
		{
			RxTeam_TeamData team = request.team;
			// As the game refuses it (CreateTeamDialogController): a team needs a name.
			if (string.IsNullOrWhiteSpace(team.teamName))
			{
				return Failed<RxTeam_AddTeamResponse>("save_team_empty_name");
			}
			if (team.heroes.Count == 0 || team.heroes.Any(id => m_player.Hero(id) == null))
			{
				return Failed<RxTeam_AddTeamResponse>("save_team_empty_hero");
			}
			int replaced = m_player.teams.FindIndex(t => t.teamID == team.teamID);
			if (replaced < 0 && m_player.teams.Count >= m_tables.Definition("player_max_team_count", 5))
			{
				return Failed<RxTeam_AddTeamResponse>("save_team_max_team_limit_reached");
			}
			RxTeam_TeamData kept = new RxTeam_TeamData { teamID = team.teamID, teamName = team.teamName.Trim() };
			kept.heroes.AddRange(team.heroes);
			kept.ships.AddRange(team.ships);
			if (replaced < 0) m_player.teams.Add(kept);
			else m_player.teams[replaced] = kept;
			return new RxTeam_AddTeamResponse { success = true, team = kept };
		}

		RxNetMessageBase On(RxTeam_RemoveTeamRequest request)
		{
			if (m_player.teams.RemoveAll(t => t.teamID == request.teamID) == 0)
			{
				return Failed<RxTeam_RemoveTeamResponse>("error_no_such_team");
			}
			return new RxTeam_RemoveTeamResponse { success = true };
		}
	}
}
