/*
 * Fills one tournament card on the selection screen from the schedule row for a given key: title,
 * tier background, entry price, reward preview and a lock overlay. SetTournament starts the card
 * as Available and lets SatisfyAccountLevels mark it Unavailable when the player's account level
 * is out of range. The manager's active and last tournament keys can then override that state. The
 * final state decides which controls are visible and whether selecting the cell calls
 * EnterTournamentButton, which uses the cost and currency stored by the same call.
 */
using UnityEngine;
using Assets.Scripts.Core_Library.UI_Elements;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;
using Assets.Scripts.Core_Library.Screen_Management;
using Messages.tournament;
using System;

namespace Assets.Scripts.Game.Tournament
{
    public class TournamentOpenCell : ScrollViewContentCell
    {
        public GameObject[] backGrounds;
        public Button enterTournamentButton;
        public TextMeshProUGUI titleLabel;
        public GameObject unavailableOverlay;
        public Image lockIcon;
        public TextMeshProUGUI lockMsg;
        /// <summary>
        /// Set by each SetTournament call and read by OnContentCellSelected. Only Available allows
        /// entering.
        /// </summary>
        private TournamentState state = TournamentState.Available;

        public TextMeshProUGUI entryCostCurrencyAmountText;

        public Button showRewardsButton;
        public TextMeshProUGUI rewardTierText;

        public List<RewardItemVis> rewardPanels;
        private CSVDataRow row;
        private string _tournKey;
        private string _priceIcon;
        private int _entryCost;
        private string _entryCurrency;

        public void SetTournament(string tournKey)
        {
            row = GameDataManager.tournamentScheduleData[tournKey];
            titleLabel.text = GameDataManager.getLocalizedString(row.GetStringWithDefault("tournamentDisplayID"));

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
            
            _tournKey = tournKey;

            state = TournamentState.Available;
            // Cleared first because SatisfyAccountLevels writes a message only when the level
            // check fails.
            lockMsg.text = string.Empty;

            //show unavailable if account level is off
            SatisfyAccountLevels();
            //we overrides states if the player has an active tournament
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
                SetRewards();
                _entryCost = row.GetIntWithDefault("entryCost", 0);
                _entryCurrency = row.GetStringWithDefault("entryCurrency");
                // The currency row is read for every Available card, free or not, so the row's
                // entryCurrency must be a key in currencyData.
                _priceIcon = GameDataManager.currencyData[_entryCurrency].GetStringWithDefault("iconString");
                if(_entryCost > 0)
                {
                    entryCostCurrencyAmountText.text = GameDataManager.getLocalizedString("tournament_enter_price", GameDataManager.getLocalizedString(_priceIcon), _entryCost);
                }
                else
                {
                    entryCostCurrencyAmountText.text = GameDataManager.getLocalizedString("store_purchases_label_free");
                }
                
            }
            else
            {
                // Same effect as the Available branch, since -1 is the default argument, so every
                // card previews the last reward entry.
                SetRewards(-1);
            }
            enterTournamentButton.NullSafeSetActive(state == TournamentState.Available);
            unavailableOverlay.NullSafeSetActive(state == TournamentState.Unavailable);
            lockMsg.NullSafeSetActive(state == TournamentState.Unavailable);
            lockIcon.NullSafeSetActive(state == TournamentState.Unavailable);
        }


        public override void OnContentCellSelected()
        {
            base.OnContentCellSelected();
            // Selecting an Available card acts like pressing its enter button. Other states do
            // nothing beyond the base selection.
            if (state == TournamentState.Available)
            {
                EnterTournamentButton();
            }
        }


        public void EnterTournamentButton()
        {
            // If the player's balance of the entry currency is below the cost, the store dialog
            // for that currency opens. Otherwise entry is requested with this card's key.
            if (ClientAccountData.LocalPlayer.currency.getCurrency(_entryCurrency) < _entryCost)
            {
                StorePresenter.PresentStoreContextualDialogForCurrencyID("StoreContextual", _entryCurrency);
                return;
            }
            ClientAccountData.LocalPlayer.tournamentManager.RequestTournamentEntry(_tournKey);
        }

        private void SetRewards(int curWin = -1)
        {
            TournamentRewardTable rewardTable = TournamentRewardTable.getTable(row.GetStringWithDefault("rewardTier"));
            int i = 0;

            // curWin -1 selects the last reward entry, any other value the entry for that win
            // count. With 5 entries, -1 gives index 4 and a subtitle of 5, and curWin 3 gives
            // index 2. An empty table gives -1, so no panel is filled and the subtitle shows 0.
            int curWinIndex = (curWin == -1) ? rewardTable.GetRewardsLength() - 1 : curWin - 1;
            if (curWinIndex >= 0)
            {
                List<RewardItem> rewardItems = rewardTable.getRewardByIndex(curWinIndex).rewardItems;
                // Each reward item takes the next panel in order. Panels after the last item are
                // hidden by the loop below.
                foreach (RewardItem thisReward in rewardItems)
                {
                    rewardPanels[i].NullSafeSetActive(true);
                    rewardPanels[i].SetRewardByKey(thisReward.rewardItemKey, ItemManager.GetItemStarLevel(thisReward.rewardItemKey), thisReward.quantity);
                    i++;
                }
            }
            for (; i < rewardPanels.Count; i++)
            {
                rewardPanels[i].NullSafeSetActive(false);
            }
            // Old listeners are removed first, so repeated SetTournament calls on a reused cell
            // leave only one click handler.
            showRewardsButton.onClick.RemoveAllListeners();
            showRewardsButton.onClick.AddListener( () =>
            {
                ScreenDirector.Director.PushDialogWithKey("TournamentRewards",
                    (controller =>
                    {
                        TournamentRewardPanel trp = controller as TournamentRewardPanel;
                        // The row and the timespan end are read at click time, so the dialog's
                        // remaining time is measured from when it opens.
                        string activeTimespan = row.GetStringWithDefault("activeTimespan");
                        DateTime timespanEnd = GameDataManager.GetNextTimespanEnd(ClientTime.CurrentTime(), activeTimespan);
                        trp.SetRewards(rewardTable, timespanEnd);
                    }));
            } );
            rewardTierText.text = GameDataManager.getLocalizedString("tournament_reward_subtitle", curWinIndex + 1);
        }

        private void SatisfyAccountLevels()
        {
            bool accountLevelForTourn = false;

            int accountLevelMin = row.GetIntWithDefault("accountLevelMin", 1);
            int accountLevelMax = row.GetIntWithDefault("accountLevelMax", -1);

            // The player qualifies when the level is at least accountLevelMin and either
            // accountLevelMax is -1 or the level is at most the max. For example, min 5 and max 10
            // pass levels 5 through 10 and fail 4 and 11.
            if (ClientAccountData.LocalPlayer.AccountLevel >= accountLevelMin)
            {
                if (accountLevelMax == -1 || ClientAccountData.LocalPlayer.AccountLevel <= accountLevelMax)
                {
                    accountLevelForTourn = true;
                }
            }
            else
            {
                accountLevelForTourn = false;
            }
            
            if (!accountLevelForTourn)
            {
                state = TournamentState.Unavailable;
                // A failing card shows the range text when the max is above zero and the
                // minimum-only text otherwise.
                if (accountLevelMax > 0)
                {
                    lockMsg.text = GameDataManager.getLocalizedString("tournament_account_level_requirements", accountLevelMin, accountLevelMax);
                }
                else
                {
                    lockMsg.text = GameDataManager.getLocalizedString("tournament_account_level_requirements_min", accountLevelMin);
                }
                
            }
        }
    }
}
