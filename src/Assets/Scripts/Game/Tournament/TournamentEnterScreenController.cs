/*
 * Shows the one tournament that the tournament manager offers for the local player's level: its
 * title, league and level range, a tier background, the reward list and the entry price, and lets
 * the player pay to enter. BeginScreen fills the view at once, subscribes RefreshView to
 * TournamentUpdateEvent so each update reloads the row through SetTournament, and starts a
 * coroutine that rewrites the countdown each second. SetTournament derives a TournamentState from
 * the manager's active and last tournament keys. Only in the Available state does it load the
 * reward table, entry cost and currency that the scroll view data source and EnterTournamentButton
 * then read.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Text;
using Assets.Scripts.Core_Library.Screen_Management;
using Engine.Network;
using Messages.tournament;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;
using Assets.Scripts.Core_Library.UI_Elements;

namespace Assets.Scripts.Game.Tournament
{
    public class TournamentEnterScreenController : ScreenController, IScrollViewContentControllerDataSource
    {
        [RequiredForScreen]public TextMeshProUGUI tournamentExpiresText;
        [RequiredForScreen]public ScrollViewContentController rewardsScrollview;
        private TournamentRewardTable rewardTable;
        [RequiredForScreen] public Button enterTournamentButton;
        public TextMeshProUGUI entryCostCurrencyAmountText;
        public TextMeshProUGUI titleLabel;
        public GameObject[] backGrounds;
        public TextMeshProUGUI leagueLabel;
        /// <summary>
        /// Recomputed by each SetTournament call. Available is the only state that shows the enter
        /// button and refreshes the price fields.
        /// </summary>
        private TournamentState state = TournamentState.Available;

        private CSVDataRow _availableTournament;
        private int _entryCost;
        private string _entryCurrency;
        private string _tournKey;
        
        /// <summary>
        /// A single WaitForSeconds instance is yielded on every pass, so the countdown loop does
        /// not allocate a new one each second.
        /// </summary>
        WaitForSeconds _secondWait = new WaitForSeconds(1f);


        public override void BeginScreen()
        {
            base.BeginScreen();
            // Fills the view before subscribing, so the screen has data without waiting for the
            // first TournamentUpdateEvent. RefreshView ignores its argument.
            RefreshView(null);
            EventManager.addListener<TournamentUpdateEvent>(RefreshView);
            StartCoroutine(RefreshTimeDisplay());
        }

        public override void EndScreen()
        {
            EventManager.removeListener<TournamentUpdateEvent>(RefreshView);
            base.EndScreen();
        }

        public void RefreshView(TournamentUpdateEvent evt)
        {
            _availableTournament = ClientAccountData.LocalPlayer.tournamentManager.GetAvailableTournamentForLevel();
            SetTournament(_availableTournament);
        }

        public void EnterTournamentButton()
        {
            // Uses the cost and currency stored by the last Available SetTournament. If the player
            // holds less than the cost, the store dialog for that currency opens instead of an
            // entry request.
            if(ClientAccountData.LocalPlayer.currency.getCurrency(_entryCurrency) < _entryCost)
            {
                StorePresenter.PresentStoreContextualDialogForCurrencyID("StoreContextual", _entryCurrency);
                return;
            }
            else
            {
                ClientAccountData.LocalPlayer.tournamentManager.RequestTournamentEntry(_tournKey);
            }
        }

        public void SetTournament(CSVDataRow row)
        {
            titleLabel.text = GameDataManager.getLocalizedString(row.GetStringWithDefault("title"));

            int accountLevelMin = row.GetIntWithDefault("accountLevelMin", 1);
            // accountLevelMin defaults to 1 and accountLevelMax to -1. A max above zero selects
            // the range text, otherwise only the minimum is shown. For example, min 5 and max 10
            // give the range string with 5 and 10.
            int accountLevelMax = row.GetIntWithDefault("accountLevelMax", -1);

            StringBuilder leagueLabelText = new StringBuilder();
            leagueLabelText.Append(GameDataManager.getLocalizedString(row.GetStringWithDefault("tournamentDisplayID")))
                .Append("\n");
            string levelRequirements = GameDataManager.getLocalizedString("tournament_account_level_requirements_min", accountLevelMin);
            if (accountLevelMax > 0)
            {
                levelRequirements = GameDataManager.getLocalizedString("tournament_account_level_requirements", accountLevelMin, accountLevelMax);
            }
            leagueLabelText.Append(levelRequirements);
            leagueLabel.text = leagueLabelText.ToString();

            // Maps rewardTier to a zero-based background slot: "tier3" becomes "3", parses to 3,
            // and index 2 is the only background switched on. If the rest does not parse, TryParse
            // yields 0, index becomes -1, and every background is hidden.
            string a = row.GetStringWithDefault("rewardTier");
            int index = 1;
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


            _tournKey = row.GetStringWithDefault("id", null);
            state = TournamentState.Available;
            // An active key decides first: this row is Active if it is that tournament and
            // Unavailable otherwise. With no active key, a row matching the last tournament that
            // has not ended is PendingRestart. Any other row stays Available.
            if (!String.IsNullOrEmpty(ClientAccountData.LocalPlayer.tournamentManager.GetActiveTournamentKey()))
            {
                if (_tournKey.Equals(ClientAccountData.LocalPlayer.tournamentManager.GetActiveTournamentKey()))
                {
                    state = TournamentState.Active;
                }
                else
                {
                    state = TournamentState.Unavailable;
                }
            }
            else if(!String.IsNullOrEmpty(ClientAccountData.LocalPlayer.tournamentManager.lastTournamentKey) && 
                    _tournKey.Equals(ClientAccountData.LocalPlayer.tournamentManager.lastTournamentKey)
                    && ! ClientAccountData.LocalPlayer.tournamentManager.tournamentEnded)
            {
                state = TournamentState.PendingRestart;
            }

            if (state == TournamentState.Available)
            {
                // rewardTable is replaced only in the Available state. In other states it keeps
                // what an earlier call loaded.
                rewardTable = TournamentRewardTable.getTable(row.GetStringWithDefault("rewardTier"));
                _entryCost = row.GetIntWithDefault("entryCost", 0);
                _entryCurrency = row.GetStringWithDefault("entryCurrency");
                if(_entryCost > 0)
                {
                    // Only a priced entry looks up the currency table by the row's entryCurrency,
                    // so that currency must exist in currencyData; a free row may name none.
                    string _priceIcon = GameDataManager.currencyData[_entryCurrency].GetStringWithDefault("iconString");
                    entryCostCurrencyAmountText.text = GameDataManager.getLocalizedString("tournament_enter_price", GameDataManager.getLocalizedString(_priceIcon), _entryCost);
                }
                else
                {
                    entryCostCurrencyAmountText.text = GameDataManager.getLocalizedString("store_purchases_label_free");
                }
                
            }
            enterTournamentButton.NullSafeSetActive(state == TournamentState.Available);
        }

        private IEnumerator RefreshTimeDisplay()
        {
            // Runs while the component is enabled. enabled is checked only after each one-second
            // wait, so the loop exits on the pass after the component is disabled.
            while (enabled)
            {
                if (tournamentExpiresText.NonNull())
                {
                    List<CSVDataRow> localTournaments = ClientAccountData.LocalPlayer.tournamentManager.GetAvailableTournaments();
                    if (localTournaments.NonNull() && localTournaments.Count > 0)
                    {
                        DateTime currentTime = ClientTime.CurrentTime();
                        // The countdown uses the first available tournament's activeTimespan, not
                        // necessarily the row shown by SetTournament. The label is hidden while
                        // client time is outside that timespan, but its text is still rewritten.
                        CSVDataRow localTourn = localTournaments[0];
                        string activeTimespan = localTourn.GetStringWithDefault("activeTimespan");
                        DateTime timespanEnd = GameDataManager.GetNextTimespanEnd(currentTime, activeTimespan);
                        TimeSpan endTime = timespanEnd - currentTime;
                        bool timespanContainsTime = GameDataManager.IsTimeWithinTimespan(currentTime, activeTimespan);
                        tournamentExpiresText.NullSafeSetActive(timespanContainsTime);
                        tournamentExpiresText.text = GameDataManager.getLocalizedString("tournament_expiration_label", TimeTools.GetPrettyStringForSeconds((float) endTime.TotalSeconds));
                    }
                }

                yield return _secondWait;
            }
        }

        public int NumberOfCellsInTable()
        {
            // Returns 0 until an Available SetTournament has loaded a reward table, so the rewards
            // list can be built before any data exists.
            return rewardTable != null ? rewardTable.GetRewardsLength() : 0;
        }

        public void CellSelected(ScrollViewContentCell cell, int index)
        {
        }

        /// <summary>
        /// Cells must be TournamentRewardContentCell. Each index goes straight to the reward table,
        /// so valid indexes run from 0 to GetRewardsLength minus one.
        /// </summary>
        public void ConfigureCellForIndex(ScrollViewContentCell cell, int index)
        {
            (cell as TournamentRewardContentCell).setInfo(index, rewardTable.getRewardByIndex(index));
        }
        
    }
}
