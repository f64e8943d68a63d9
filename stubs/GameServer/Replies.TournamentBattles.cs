// Stand-in of the game's server.
// The server's answers for an entered tournament's battles: the opponent (the first of the server's
// other players, the players table, with their team), the battle's ticket, and its result scored: a win
// pays the tournament tier's reward for that win (tournament_rewards, a row a win in order) and the
// tournament ends at the schedule's wins or losses, becoming the player's last tournament until the
// player returns to the tournaments' list.
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.Network;
using Messages.account;
using Messages.currency;
using Messages.mission;
using Messages.pvp;
using Messages.reward;
using Messages.tournament;

namespace GameServer
{
	public sealed partial class Replies
	{
		/// <summary>The opponent the player was last given for the tournament's next battle, and that battle's ticket once begun.</summary>
		RxAccount_PlayerSummary m_tournamentOpponent;
		RxGukey m_tournamentTicket;

		bool TournamentUnderWay()
		{
			RxTournament active = m_player.tournaments.activeTournament;
			return !string.IsNullOrEmpty(active.tournamentKey) && active.tournamentEnded == 0;
		}

		RxNetMessageBase On(RxPVP_GetTournamentOpponentRequest request)
		{
			Dictionary<string, string> row = m_tables.Rows("players").FirstOrDefault();
			if (!TournamentUnderWay() || row == null) return Failed<RxPVP_GetTournamentOpponentResponse>("tournament_failed_to_get_opponent");
			m_tournamentOpponent = OtherPlayer(row);
			RxPVP_FullTeam team = OtherPlayerTeam(row);
			team.teamType = RxPVP_TeamType.LADDER_DEFENSE;
			return new RxPVP_GetTournamentOpponentResponse { success = true, opponent = m_tournamentOpponent, team = team };
		}

		RxNetMessageBase On(RxMission_BeginTournamentBattleRequest request)
		{
			if (!TournamentUnderWay() || m_tournamentOpponent == null)
			{
				return Failed<RxMission_BeginTournamentBattleResponse>("tournament_failed_to_get_opponent");
			}
			if (request.characterIDs.Count == 0 || request.characterIDs.Any(id => m_player.Hero(id) == null))
			{
				return Failed<RxMission_BeginTournamentBattleResponse>("error_no_such_hero");
			}
			m_tournamentTicket = RxGukey.NewRandom();
			return new RxMission_BeginTournamentBattleResponse
			{
				success = true,
				missionInfo = new RxMission_MissionInfo
				{
					missionName = "tournament",
					ticket = new RxMission_Ticket { ticket = m_tournamentTicket, characterIDs = request.characterIDs, airshipID = request.airshipID, dateTime = DateTime.UtcNow, nodeKey = "tournament" }
				}
			};
		}

		IEnumerable<RxNetMessageBase> On(RxMission_TournamentBattleResultsRequest request)
		{
			if (request.ticket == default(RxGukey) || request.ticket != m_tournamentTicket || !TournamentUnderWay())
			{
				yield return new RxMission_MissionResultsResponse { success = false, failReasonStr = "error_bad_ticket", failReasonCode = RxMission_FailReasonCode.InvalidTicketNumber };
				yield break;
			}
			RxTournament active = m_player.tournaments.activeTournament;
			Dictionary<string, string> schedule = m_tables.Row("tournament_schedule", active.tournamentKey);
			bool won = request.result == RxMission_MissionResult.Victory;
			RxTournamentBattle battle = new RxTournamentBattle { result = won ? 1 : 0, opponentGukey = m_tournamentOpponent.playerID };
			RxReward_RewardDefinition rewards = DataBinder.Fill(new RxReward_RewardDefinition());
			if (won)
			{
				// The reward of the tier's row for this win: "amount currency" each, space separated pairs.
				List<Dictionary<string, string>> table = m_tables.Group("tournament_rewards", schedule["rewardTier"]);
				battle.rewardInd = active.wins;
				if (active.wins < table.Count)
				{
					string[] items = table[active.wins]["rewardItems"].Split(' ', StringSplitOptions.RemoveEmptyEntries);
					for (int i = 0; i + 1 < items.Length; i += 2) Award(rewards, items[i + 1], long.Parse(items[i]));
				}
				active.wins++;
			}
			else
			{
				active.losses++;
			}
			active.battles.Add(battle);
			m_tournamentTicket = default(RxGukey);
			m_tournamentOpponent = null;
			yield return new RxTournamentCompleted { result = battle.result, tournamentKey = active.tournamentKey, wins = active.wins, losses = active.losses };
			// The schedule's wins or losses end it: it is the player's last tournament, its results to be seen.
			if (active.wins >= GameTables.Number(schedule, "winCountMax") || active.losses >= GameTables.Number(schedule, "lossCountMax"))
			{
				m_player.tournaments.lastTournament = active;
				m_player.tournaments.activeTournament = DataBinder.Fill(new RxTournament());
			}
			yield return new RxAccount_CurrencyUpdateMessage { accountCurrencyData = m_player.CurrencyData() };
			yield return TournamentStatus();
			yield return new RxMission_MissionResultsResponse { success = true, rewards = rewards, result = request.result };
		}

		/// <summary>The player has seen the last tournament's results: it counts as ended, and the tournaments' list shows.</summary>
		IEnumerable<RxNetMessageBase> On(RxTournament_ReturnSelectViewRequest request)
		{
			if (string.IsNullOrEmpty(m_player.tournaments.lastTournament.tournamentKey) || TournamentUnderWay())
			{
				yield return Failed<RxTournament_ReturnSelectViewResponse>("tournament_not_ended");
				yield break;
			}
			m_player.tournaments.lastTournament.tournamentEnded = 1;
			yield return TournamentStatus();
			yield return new RxTournament_ReturnSelectViewResponse { success = true };
		}
	}
}
