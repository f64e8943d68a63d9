/*
 * Tracks the local player's tournament state from server messages and picks which scheduled
 * tournament fits the player's account level and the current time. Login registers handlers for
 * status and completion messages, then requests a status reply whose payload is passed on through
 * CommsManager. Status messages overwrite the active and last tournament fields, and the other
 * methods read those fields. Tournament rows come from GameDataManager.tournamentScheduleData,
 * keyed by tournament key. Entry goes through a confirmation dialog and a server request before
 * the in-progress screen replaces the current one.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core_Library.Screen_Management;
using Engine.Network;
using Messages.tournament;
using UnityEngine;

namespace Assets.Scripts.Game.Tournament
{
    public class TournamentManager
    {
        /// <summary>
        /// Set by OnTournamentStatusMessage; used as the schedule lookup key for reward tables,
        /// mission names and completion events.
        /// </summary>
        public string activeTournamentKey;
        public string lastTournamentKey;
        public int losses { get; private set; }
        public int wins { get; private set; }
        public List<RxTournamentBattle> battles { get; private set; }

        /// <summary>
        /// Results of the previous tournament, copied from the status message's lastTournament in
        /// the same update as the active fields.
        /// </summary>
        public int lastlosses { get; private set; }
        public int lastwins { get; private set; }
        public List<RxTournamentBattle> lastbattles { get; private set; }

        /// <summary>
        /// True when the status message's lastTournament.tournamentEnded is greater than zero.
        /// </summary>
        public bool tournamentEnded { get; private set; }

        public string GetActiveTournamentKey()
        {
            return activeTournamentKey;
        }

        /// <summary>
        /// Prefers the active tournament's rewardTier; if that key has no schedule row it falls
        /// back to the last tournament's tier, and returns null when neither key matches a row.
        /// </summary>
        public TournamentRewardTable GetActiveTournamentRewardTable()
        {
            if (GameDataManager.tournamentScheduleData.ContainsKey(activeTournamentKey)){
                var tournamentData = GameDataManager.tournamentScheduleData[activeTournamentKey];
                return TournamentRewardTable.getTable(tournamentData.GetStringWithDefault("rewardTier"));
            }
            else if (GameDataManager.tournamentScheduleData.ContainsKey(lastTournamentKey))
            {
                var tournamentData = GameDataManager.tournamentScheduleData[lastTournamentKey];
                return TournamentRewardTable.getTable(tournamentData.GetStringWithDefault("rewardTier"));
            }
            return null;
        }

        /// <summary>
        /// Keeps every schedule row whose activeTimespan contains the current client time, in the
        /// order the schedule's Values enumerate.
        /// </summary>
        public List<CSVDataRow> GetAvailableTournaments()
        {
            var currentTime = ClientTime.CurrentTime();
            List<CSVDataRow> availableTournamentList = new List<CSVDataRow>();
            foreach (var tournament in GameDataManager.tournamentScheduleData.Values)
            {
		    	string activeTimespanString = tournament.GetStringWithDefault("activeTimespan");
		    	bool isNow = GameDataManager.IsTimeWithinTimespan(currentTime, activeTimespanString);
                if (isNow)
                {
                    availableTournamentList.Add(tournament);
                }
            }
            return availableTournamentList;
        }

        /// <summary>
        /// Returns the first level-eligible row that is either upcoming (when checkDisplayLimit is
        /// false) or within its display window before its next start, otherwise null.
        /// </summary>
        public CSVDataRow NextAvailableTournamentForLevel( bool checkDisplayLimit = true )
        {
            foreach (var tournament in GameDataManager.tournamentScheduleData.Values)
            {
                int minAcctLevel = tournament.GetIntWithDefault("accountLevelMin", 1);
                // A max of -1, or any value of 0 or below, means no upper level limit, because the
                // check below applies the cap only when it is greater than zero.
                int maxAcctLevel = tournament.GetIntWithDefault("accountLevelMax", -1);

                if (ClientAccountData.LocalPlayer.AccountLevel < minAcctLevel
                    || (maxAcctLevel > 0 && ClientAccountData.LocalPlayer.AccountLevel > maxAcctLevel))
                {
                    continue;
                }

                string activeTimespanString = tournament.GetStringWithDefault("activeTimespan");
                DateTime currentTime = ClientTime.CurrentTime();
                DateTime nextTournamentStartTime = GameDataManager.GetNextTimespanStart(currentTime, activeTimespanString);

                // GetNextTimespanStart returning DateTime.MaxValue is treated as no next start. If
                // this test fails, the row still goes through the display-limit check below.
                if ( !checkDisplayLimit &&  nextTournamentStartTime != DateTime.MaxValue && nextTournamentStartTime > currentTime)
                {
                    return tournament;
                }

                string displayLimitTimespanStr =  tournament.GetStringWithDefault("nextTournamentDisplayLimitTimespan");
                // Rows with no display limit string are never returned through this path.
                if ( displayLimitTimespanStr.Length > 0)
                {
                    TimeSpan displayLimitTimeSpan = TimeSpan.Parse(displayLimitTimespanStr);
                    // Example: a next start of 10:00 tomorrow with a limit of "12:00:00" gives a
                    // threshold of 22:00 today, so the row is returned only after 22:00.
                    DateTime displayLimitThresholdTime = nextTournamentStartTime - displayLimitTimeSpan;

                    if ( currentTime > displayLimitThresholdTime)
                    {
                        return tournament;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the first currently running tournament whose level range includes the player's
        /// account level, or null if none does.
        /// </summary>
        public CSVDataRow GetAvailableTournamentForLevel()
        {
            List<CSVDataRow> tournamentList = GetAvailableTournaments();
            foreach (var tournament in tournamentList)
            {
                int levelMin = tournament.GetIntWithDefault("accountLevelMin", 1);
                int levelMax = tournament.GetIntWithDefault("accountLevelMax", -1);
                if (ClientAccountData.LocalPlayer.AccountLevel >= levelMin)
                {
                    // Only a levelMax of exactly -1 means no upper bound here.
                    if (levelMax == -1 || ClientAccountData.LocalPlayer.AccountLevel <= levelMax)
                    {
                        return tournament;
                    }

                }
            }

            return null;
        }

        #region Client / Server Communications

        /// <summary>
        /// The listeners are registered before the status request, so they are already in place
        /// when the reply's status is passed to ReceiveForwardedServerMessage.
        /// </summary>
        public void PlayerDidLogin()
        {
            CommsManager.Instance.AddServerMessageListener<RxTournamentStatusMessage>(OnTournamentStatusMessage);
            CommsManager.Instance.AddServerMessageListener<RxTournamentCompleted>(OnTournamentResultMessage);
            CommsManager.Instance.RequestServerResponse<RxTournament_StatusResponse>( new RxTournament_StatusRequest(), (receivedResponse, response) => {
				if (receivedResponse && response.success)
				{
					RxLog.Log("** TournamentManager.PlayerDidLogin()", RxLog.ReportingMethod.LocalOnly);
		            CommsManager.Instance.ReceiveForwardedServerMessage(response.status);
				}
			}, false, 10f);
        }

        public void PlayerDidLogout()
        {
            // Removes the same two handlers registered in PlayerDidLogin; without this, they stay
            // subscribed after logout.
            CommsManager.Instance.RemoveServerMessageListener<RxTournamentStatusMessage>(OnTournamentStatusMessage);
            CommsManager.Instance.RemoveServerMessageListener<RxTournamentCompleted>(OnTournamentResultMessage);
        }


        public void OnTournamentStatusMessage(RxTournamentStatusMessage msg)
        {
			// The active and last tournament fields change only when an active tournament is
			// present, but the update event fires in every case.
			if( msg.activeTournament.NonNull() )
			{
	            activeTournamentKey = msg.activeTournament.tournamentKey;
	            losses = msg.activeTournament.losses;
	            wins = msg.activeTournament.wins;
	            battles = msg.activeTournament.battles;

	            lastTournamentKey = msg.lastTournament.tournamentKey;
	            lastlosses = msg.lastTournament.losses;
	            lastwins = msg.lastTournament.wins;
	            lastbattles = msg.lastTournament.battles;

	            tournamentEnded = (msg.lastTournament.tournamentEnded > 0);
			}
			
            EventManager.fire(new TournamentUpdateEvent());
        }

        public void OnTournamentResultMessage(RxTournamentCompleted msg)
        {
            // A result of 1 counts as a win. The event carries the stored totals plus this game,
            // because wins and losses are not changed here.
            if (msg.result == 1)
            {
                EventManager.fire(new TournamentCompletedEvent(activeTournamentKey, wins + 1, losses));
                // Example: with winCountMax 7 and msg.wins 7, a completion event goes to all
                // chats. A missing winCountMax defaults to 0.
                if(msg.wins == GameDataManager.tournamentScheduleData[msg.tournamentKey].GetIntWithDefault("winCountMax", 0))
                {
                    ClientAccountData.LocalPlayer.ChatManager.SendSpecialEventToAllChats(
                        ChatSpecialEvent.FactorySpecialEventForTournamentCompletion(
                            msg.tournamentKey,
                            ClientAccountData.LocalPlayer.AccountName, 
                            ClientAccountData.LocalPlayer.NorlarioGukey.ToString() ) );
                }
            }
            else
            {
                EventManager.fire(new TournamentCompletedEvent(activeTournamentKey, wins, losses + 1));
            }
        }

        /// <summary>
        /// Shows a localized confirmation with the entry cost and currency icon; the currency
        /// defaults to hard_currency. The entry request is sent only when the dialog is confirmed.
        /// </summary>
        public void RequestTournamentEntry(string tKey)
        {
            CSVDataRow tournamentData = GameDataManager.tournamentScheduleData[tKey];

            int entryCost = tournamentData.GetIntWithDefault("entryCost");
            string entryCurrency = tournamentData.GetStringWithDefault("entryCurrency", "hard_currency");
            
            var title = GameDataManager.getLocalizedString("tournament_entry_confirmation_title");
            var description = GameDataManager.getLocalizedString("tournament_entry_confirmation_msg", GameDataManager.getLocalizedString(tournamentData.GetStringWithDefault("tournamentDisplayID")));
            var confirmButtonTitle = GameDataManager.getLocalizedString("tournament_entry_confirmation_confirmButton", GameDataManager.currencyData[entryCurrency].GetStringWithDefault("inlineSpriteString", string.Empty), entryCost);
            var cancelButtonTitle = GameDataManager.getLocalizedString("tournament_entry_confirmation_cancelButton");

            BasicDialogPresenter.PresentDefaultBasicDialog(
                    title,
                    description,
                    delegate(BasicDialogController confirmationDialog)
                    {
                        confirmationDialog.onDialogConfirmed.AddListener(a =>
                        {
                            CommsManager.Instance.RequestServerResponse<RxTournament_EntryResponse>(new RxTournament_EntryRequest() { tournamentKey = tKey },
                                    (success, response) =>
                                    {
                                        if (success)
                                        {
                                            // A reply with success false shows the server's fail
                                            // reason as a localized string. No reply at all shows
                                            // the connection error dialog instead.
                                            if (response.success)
                                            {
                                                ScreenDirector.Director.ReplaceCurrentScreenWithKey("TournamentInProgress");
                                            }
                                            else
                                            {
                                                BasicDialogPresenter.PresentDefaultBasicDialog("worldmap_purchase_arena_energy_error", GameDataManager.getLocalizedString(response.failReasonStr));
                                            }
                                        }
                                        else
                                        {
                                            BasicDialogPresenter.PresentBasicConnectionErrorDialog("Something went wrong trying to enter tournament");
                                        }
                                    },
                                    true, 10f
                            );
                        }
                        );
                    },
                true,
                confirmButtonTitle,
                cancelButtonTitle);
        }
        #endregion

        /// <summary>
        /// For the default case, picks the smallest maxWins in the active tier's queue rows that is
        /// still above the current wins. Example: rows 3, 6, 9 and wins 4 give
        /// "pvp_tournament_&lt;tier&gt;_6".
        /// </summary>
        public string GetMissionXMLName(bool isDefault)
        {

            if (isDefault)
            {
                string rewardTierKey = GameDataManager.tournamentScheduleData[activeTournamentKey].GetStringWithDefault("rewardTier");
                List<CSVDataRow> tournamentConfigList = GameDataManager.tournamentQueueData[rewardTierKey];
                
                // If no row's maxWins exceeds wins, this stays Int32.MaxValue and that number ends
                // the returned name.
                int minWins = Int32.MaxValue;
                foreach(CSVDataRow data in tournamentConfigList)
                {
                    if (wins < data.GetIntWithDefault("maxWins", 0) && minWins > data.GetIntWithDefault("maxWins", 0))
                    {
                        minWins = data.GetIntWithDefault("maxWins", 0);
                    }

                }

                return "pvp_tournament_" + rewardTierKey + "_" + minWins;
            }
            else
            {
                return "tournament";
            }

        }

        /// <summary>
        /// Requests a refresh, then, on any received reply, chooses the screen from the stored keys
        /// rather than from the reply's contents. No screen is pushed when no reply arrives.
        /// </summary>
        public void ShowTournamentScreen()
        {
            CommsManager.Instance.RequestServerResponse<RxTournamentStatusMessage>(new RxTournament_RefreshBattleActive(), (success, response) =>
            {
                if (success)
                {
                    if( !activeTournamentKey.IsNullOrEmpty() || !lastTournamentKey.IsNullOrEmpty() )
                    {
                        ScreenDirector.Director.PushScreenWithKey("TournamentInProgress");
                    }
                    else
                    {
                        ScreenDirector.Director.PushScreenWithKey("Tournament");
                    }
                    
                }
            }, true, 10f);
        }
    }
}
