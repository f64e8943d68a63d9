// Stand-in of the game's server.
// The server's answers for tournaments: the player's tournament status (the one entered, and the
// one before), the tournaments of the game data's schedule open now, and entering one for its entry
// price while the player's account level fits it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Engine.Network;
using Messages.account;
using Messages.copyserverdata;
using Messages.tournament;

namespace GameServer
{
	public sealed partial class Replies
	{
		RxNetMessageBase On(RxTournament_StatusRequest request)
		{
			return new RxTournament_StatusResponse { success = true, status = TournamentStatus() };
		}

		RxNetMessageBase On(RxTournament_RefreshBattleActive request)
		{
			return TournamentStatus();
		}

		IEnumerable<RxNetMessageBase> On(RxTournament_EntryRequest request)
		{
			Dictionary<string, string> tournament = request.tournamentKey == null ? null : m_tables.Row("tournament_schedule", request.tournamentKey);
			if (tournament == null || !TimespanContains(tournament["activeTimespan"], DateTime.UtcNow))
			{
				yield return Failed<RxTournament_EntryResponse>("tournament_not_available");
				yield break;
			}
			if (!string.IsNullOrEmpty(m_player.tournaments.activeTournament.tournamentKey))
			{
				yield return Failed<RxTournament_EntryResponse>("tournament_already_entered");
				yield break;
			}
			// As the game shows it (TournamentOpenCell): the account level within the tournament's, -1 no maximum.
			long level = AccountLevel();
			long levelMax = GameTables.Number(tournament, "accountLevelMax");
			if (level < GameTables.Number(tournament, "accountLevelMin") || (levelMax != -1 && level > levelMax))
			{
				yield return Failed<RxTournament_EntryResponse>("tournament_account_level");
				yield break;
			}
			if (!m_player.AlterCurrency(tournament["entryCurrency"], -GameTables.Number(tournament, "entryCost")))
			{
				yield return Failed<RxTournament_EntryResponse>("error_not_enough_currency");
				yield break;
			}
			m_player.tournaments.activeTournament = DataBinder.Fill(new RxTournament { tournamentKey = request.tournamentKey });
			yield return new RxAccount_CurrencyUpdateMessage { accountCurrencyData = m_player.CurrencyData() };
			yield return TournamentStatus();
			yield return new RxTournament_EntryResponse { success = true };
		}

		/// <summary>The player's tournaments, and the schedule's tournaments open now.</summary>
		RxTournamentStatusMessage TournamentStatus()
		{
			RxTournamentStatusMessage status = m_player.tournaments;
			status.availableTournaments = m_tables.Rows("tournament_schedule").Where(t => TimespanContains(t["activeTimespan"], DateTime.UtcNow)).Select(t => t["id"]).ToList();
			return status;
		}

		/// <summary>The player's account level: the last row of player_account whose xp the player has.</summary>
		long AccountLevel()
		{
			long level = 1;
			foreach (Dictionary<string, string> row in m_tables.Rows("player_account"))
			{
				if (m_player.account.accountXp >= GameTables.Number(row, "xpRequired")) level = GameTables.Number(row, "accountLevel");
			}
			return level;
		}

		/// <summary>Whether a timespan the game copies from the server (its dated form, "yyyyMMdd-H[-m]") holds the time.</summary>
		bool TimespanContains(string key, DateTime time)
		{
			RxTimeSpanData span = m_player.timeSpans.FirstOrDefault(t => t.key == key);
			return span != null && TimespanDate(span.startTime) <= time && time <= TimespanDate(span.endTime);
		}

		static DateTime TimespanDate(string text)
		{
			string[] parts = text.Split('-');
			DateTime date = DateTime.ParseExact(parts[0], "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
			return date.AddHours(int.Parse(parts[1])).AddMinutes(parts.Length > 2 ? int.Parse(parts[2]) : 0);
		}
	}
}
