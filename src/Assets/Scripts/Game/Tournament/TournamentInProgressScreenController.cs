/*
 * Shows the tournament the player is playing or has just played: its name, tier background, wins
 * out of winCountMax, one marker per loss, a countdown and a scrollable list of battles.
 * RefreshView picks the active tournament with its current wins and losses, or else the last one
 * with its final counts, and passes them to SetupTournament. It then shows TournamentResultsView
 * only in the PendingRestart state. The battle list reads the manager's battles first and
 * lastbattles second. The countdown is rebuilt every frame from the schedule row that
 * SetupTournament stored, and TournamentResultsView calls RemoveEventListeners before leaving the
 * screen.
 */
using UnityEngine;
using System;
using Assets.Scripts.Core_Library.Screen_Management;
using Engine.Network;
using Messages.tournament;
using UnityEngine.UI;
using TMPro;
using Assets.Scripts.Core_Library.UI_Elements;

namespace Assets.Scripts.Game.Tournament
{
    public class TournamentInProgressScreenController : ScreenController, IScrollViewContentControllerDataSource
    {
        [RequiredForScreen] public TextMeshProUGUI tournamentExpiresText;
        [RequiredForScreen] public TextMeshProUGUI tournamentNameLabel;
        public GameObject[] backGrounds;
        [RequiredForScreen] public ScrollViewContentController battlesScrollView;
        [RequiredForScreen] public TextMeshProUGUI winsLabel;
        [RequiredForScreen] public TextMeshProUGUI lossesLabel;
        [RequiredForScreen] public GameObject[] lossCounts;
        [RequiredForScreen] public TournamentResultsView resultsView;

        /// <summary>
        /// Set only by SetupTournament with a non-empty key. RefreshTimeDisplay and the
        /// PendingRestart branch of RefreshView both read it, so it must be loaded before either
        /// runs.
        /// </summary>
        private CSVDataRow tournamentScheduleRow;
        private string _tournKey;
        private int maxWins;


        public void SetupTournament(string tournKey, int win, int loss)
        {
            // An empty key leaves every label, the stored row and _tournKey unchanged.
            if (!String.IsNullOrEmpty(tournKey))
            {
                tournamentScheduleRow = GameDataManager.tournamentScheduleData[tournKey];
                tournamentNameLabel.text = GameDataManager.getLocalizedString(tournamentScheduleRow.GetStringWithDefault("tournamentDisplayID"));
                
                string a = tournamentScheduleRow.GetStringWithDefault("rewardTier");
                int index = 1;
                // Same tier mapping as the entry screen: "tier2" switches on background 1 only,
                // and unparsable text gives -1 and hides them all.
                int.TryParse(a.Replace("tier", string.Empty), out index);
                index--;
                for (int i = 0; i < backGrounds.Length; i++)
                {
                    if(i == index)
                    {
                        backGrounds[i].NullSafeSetActive(true);
                    }
                    else
                    {
                        backGrounds[i].NullSafeSetActive(false);
                    }
                }

                _tournKey = tournKey;

                maxWins = tournamentScheduleRow.GetIntWithDefault("winCountMax", 0);

                winsLabel.text = GameDataManager.getLocalizedString("tournament_battleScreen_wins_label", win, maxWins);
                
                lossesLabel.text = GameDataManager.getLocalizedString("tournament_battleScreen_losses");
                
                // Markers below the loss count are shown. With loss 2 and three markers, markers 0
                // and 1 are on and marker 2 is off. A loss count at or above the array length
                // turns them all on.
                for(int i = 0; i < lossCounts.Length; i++)
                {
                    lossCounts[i].NullSafeSetActive((i < loss));
                }
            }
        }

        public override void BeginScreen()
        {
            base.BeginScreen();
            RefreshView(null);
            EventManager.addListener<TournamentUpdateEvent>(RefreshView);            
        }
        public override void EndScreen()
        {
            RemoveEventListeners();            
            base.EndScreen();
        }

        /// <summary>
        /// Public so TournamentResultsView can detach this screen from TournamentUpdateEvent before
        /// requesting the return to the selection view.
        /// </summary>
        public void RemoveEventListeners()
        {
            EventManager.removeListener<TournamentUpdateEvent>(RefreshView);
        }

        public void RefreshView(TournamentUpdateEvent evt)
        {
            // Active tournament first, then the last one. With neither, the key stays empty and
            // SetupTournament changes nothing.
            string tournKey = string.Empty;
            int win = 0;
            int loss = 0;
            if (!string.IsNullOrEmpty(ClientAccountData.LocalPlayer.tournamentManager.activeTournamentKey))
            {
                tournKey = ClientAccountData.LocalPlayer.tournamentManager.activeTournamentKey;
                win = ClientAccountData.LocalPlayer.tournamentManager.wins;
                loss = ClientAccountData.LocalPlayer.tournamentManager.losses;
            }
            else if (!string.IsNullOrEmpty(ClientAccountData.LocalPlayer.tournamentManager.lastTournamentKey))
            {
                tournKey = ClientAccountData.LocalPlayer.tournamentManager.lastTournamentKey;
                win = ClientAccountData.LocalPlayer.tournamentManager.lastwins;
                loss = ClientAccountData.LocalPlayer.tournamentManager.lastlosses;
            }
            SetupTournament(tournKey, win, loss);

            // Starts at Unavailable, so a shown tournament that is neither active nor a pending
            // last one gets no results view.
            TournamentState state = TournamentState.Unavailable;
            if (!String.IsNullOrEmpty(ClientAccountData.LocalPlayer.tournamentManager.GetActiveTournamentKey()))
            {
                // _tournKey is the key SetupTournament last stored. When an active key exists,
                // RefreshView chose it first, so this comparison matches.
                if (_tournKey.Equals(ClientAccountData.LocalPlayer.tournamentManager.GetActiveTournamentKey()))
                {
                    state = TournamentState.Active;
                }
            }
            else if (!String.IsNullOrEmpty(ClientAccountData.LocalPlayer.tournamentManager.lastTournamentKey)
                     && _tournKey.Equals(ClientAccountData.LocalPlayer.tournamentManager.lastTournamentKey)
                     && !ClientAccountData.LocalPlayer.tournamentManager.tournamentEnded)
            {
                state = TournamentState.PendingRestart;
            }

           
            // Results compare the last wins and losses against the row's winCountMax and
            // lossCountMax, each defaulting to 0.
            if (state == TournamentState.PendingRestart)
            {
            
                resultsView.SetupView(ClientAccountData.LocalPlayer.tournamentManager.lastwins, 
                    ClientAccountData.LocalPlayer.tournamentManager.lastlosses,
                    tournamentScheduleRow.GetIntWithDefault("winCountMax", 0),
                    tournamentScheduleRow.GetIntWithDefault("lossCountMax", 0));
            }
            resultsView.NullSafeSetActive(state == TournamentState.PendingRestart);
           
            // Rebuilds every battle cell so the list matches the battles or lastbattles counts as
            // they stand after this update.
            battlesScrollView.RecreateAllCells();
        }

        /// <summary>
        /// Recomputes the countdown once per rendered frame.
        /// </summary>
        void Update()
        {
            RefreshTimeDisplay();
        }

        private void RefreshTimeDisplay()
        {
            if (tournamentExpiresText.NonNull())
            {
                DateTime currentTime = ClientTime.CurrentTime();
                // Reads the stored schedule row, so SetupTournament must have run with a non-empty
                // key before the first frame.
                string activeTimespan = tournamentScheduleRow.GetStringWithDefault("activeTimespan");
                DateTime timespanEnd = GameDataManager.GetNextTimespanEnd(currentTime, activeTimespan);
                TimeSpan endTime = timespanEnd - currentTime;
                bool timespanContainsTime = GameDataManager.IsTimeWithinTimespan(currentTime, activeTimespan);
                tournamentExpiresText.NullSafeSetActive(timespanContainsTime);
                tournamentExpiresText.text = GameDataManager.getLocalizedString("tournament_expiration_label", TimeTools.GetPrettyStringForSeconds((float)endTime.TotalSeconds));
            }
        }

        public int NumberOfCellsInTable()
        {
            // With current battles the table has one cell more than the list, so 3 battles give 4
            // cells. Otherwise there is one cell per last battle. With both lists empty there is
            // still 1 cell.
            if (ClientAccountData.LocalPlayer.tournamentManager.battles.NonNull() && ClientAccountData.LocalPlayer.tournamentManager.battles.Count > 0)
            {
                return ClientAccountData.LocalPlayer.tournamentManager.battles.Count + 1;
            }
            else if (ClientAccountData.LocalPlayer.tournamentManager.lastbattles.NonNull() && ClientAccountData.LocalPlayer.tournamentManager.lastbattles.Count > 0)
            {
                return ClientAccountData.LocalPlayer.tournamentManager.lastbattles.Count;
            }
            
            return 1;
        }

        public void CellSelected(ScrollViewContentCell cell, int index)
        {
        }

        public void ConfigureCellForIndex(ScrollViewContentCell cell, int index)
        {
            TournamentBattleResultCell tbrc = cell as TournamentBattleResultCell;
            RxTournamentBattle battle = null;
            // An index past the current battles falls through to the same index in lastbattles. If
            // neither list reaches it, SetBattle gets null. This happens for the single cell when
            // both lists are empty, and for the extra cell after the current battles when
            // lastbattles is shorter.
            if (ClientAccountData.LocalPlayer.tournamentManager.battles.NonNull() &&
                ClientAccountData.LocalPlayer.tournamentManager.battles.Count > 0 &&
                index < ClientAccountData.LocalPlayer.tournamentManager.battles.Count)
            {
                battle = ClientAccountData.LocalPlayer.tournamentManager.battles[index];
            }
            else if (ClientAccountData.LocalPlayer.tournamentManager.lastbattles.NonNull() &&
                ClientAccountData.LocalPlayer.tournamentManager.lastbattles.Count > 0 &&
                index < ClientAccountData.LocalPlayer.tournamentManager.lastbattles.Count)
            {
                battle = ClientAccountData.LocalPlayer.tournamentManager.lastbattles[index];
            }

            tbrc.SetBattle(battle, index);
        }
    }
}
