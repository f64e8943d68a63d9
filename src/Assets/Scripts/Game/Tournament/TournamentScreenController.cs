/*
 * Tournament selection screen that fills a fixed array of TournamentOpenCell cards with the
 * available tournaments and shows a countdown for the current tournament period. RefreshView runs
 * once in BeginScreen and again on every TournamentUpdateEvent until EndScreen unsubscribes it.
 * Update recomputes the countdown each frame.
 */
using UnityEngine;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;
using Messages.tournament;
using System;

namespace Assets.Scripts.Game.Tournament
{
    public class TournamentScreenController : ScreenController
    {
        [RequiredForScreen] public TextMeshProUGUI tournamentExpiresText;

        [RequiredForScreen]
        public TournamentOpenCell[] tournamentCells;

        public override void BeginScreen()
        {
            base.BeginScreen();
            RefreshView(null);
            EventManager.addListener<TournamentUpdateEvent>(RefreshView);
        }

        public override void EndScreen()
        {
            EventManager.removeListener<TournamentUpdateEvent>(RefreshView);
            base.EndScreen();
        }

        public void RefreshView(TournamentUpdateEvent evt)
        {
            List<CSVDataRow> localTournaments = ClientAccountData.LocalPlayer.tournamentManager.GetAvailableTournaments();
            int lastIndex = 0;
            // Cards are filled in list order until either the cards or the tournaments run out,
            // and leftover cards are hidden. For example, three cards and two tournaments fill
            // cards 0 and 1 and hide card 2. Tournaments beyond the card count get no card.
            for (; lastIndex < this.tournamentCells.Length && lastIndex < localTournaments.Count; lastIndex++)
            {
                tournamentCells[lastIndex].SetTournament(localTournaments[lastIndex].GetStringWithDefault("id"));
            }
            for (; lastIndex < this.tournamentCells.Length; lastIndex++)
            {
                tournamentCells[lastIndex].NullSafeSetActive(false);
            }
        }



        private void Update()
        {
            RefreshTimeDisplay();
        }

        private void RefreshTimeDisplay()
        {
            if (tournamentExpiresText.NonNull())
            {
                // The countdown follows the first available tournament's activeTimespan. With an
                // empty list the label keeps its last text and visibility.
                List<CSVDataRow> localTournaments = ClientAccountData.LocalPlayer.tournamentManager.GetAvailableTournaments();
                if (localTournaments.NonNull() && localTournaments.Count > 0)
                {
                    DateTime currentTime = ClientTime.CurrentTime();
                    CSVDataRow localTourn = localTournaments[0];
                    string activeTimespan = localTourn.GetStringWithDefault("activeTimespan");
                    DateTime timespanEnd = GameDataManager.GetNextTimespanEnd(currentTime, activeTimespan);
                    TimeSpan endTime = timespanEnd - currentTime;
                    bool timespanContainsTime = GameDataManager.IsTimeWithinTimespan(currentTime, activeTimespan);
                    // Hidden while client time is outside the timespan, but the text is still
                    // updated.
                    tournamentExpiresText.NullSafeSetActive(timespanContainsTime);
                    tournamentExpiresText.text = GameDataManager.getLocalizedString("tournament_expiration_label", TimeTools.GetPrettyStringForSeconds((float)endTime.TotalSeconds));
                }
            }
        }

        
    }
}
