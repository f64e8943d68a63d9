/*
 * Drives the summon screen's offer selector: each serialized button, when clicked, resolves its
 * configured key to a store offer id, stores it as the current selection, and then tells the
 * registered OnSelect listener whether multi-summon is allowed and whether to summon at once.
 * Awake wires all the listeners, prices the currency buttons from the store's offer list (fetching
 * that list first if needed), and preselects the first basic button. The hero shard button goes
 * through a dialog, and the shard picked there is stored with summon set to true.
 * SetEnableSelection locks or unlocks every button together.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core_Library.Screen_Management;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Game.Summon
{
    public class SummonScreen_ItemsPanel : MonoBehaviour
    {
        /// <summary>
        /// Basic summon buttons; the first one becomes the default selection at the end of Awake.
        /// </summary>
        [UnityEngine.SerializeField]
        public List<SummonButtonOffer> summonButtons;
        /// <summary>
        /// Buttons priced from live store offers; ConfigureCurrencyOffers sets their labels and
        /// whether they can be clicked.
        /// </summary>
        [UnityEngine.SerializeField]
        public List<CurrencySummonButtonOffer> currencySummonButtons;

        /// <summary>
        /// Optional; every use is null-checked, and it is shown only when HasShards reports shards.
        /// </summary>
        public Button heroShardButton;

        private OnSelect _onSelectCallback;

        /// <summary>
        /// Current store offer id; it is null after the shard button is clicked and stays null
        /// until a shard is picked in the dialog.
        /// </summary>
        private string _storeOfferId;

        public delegate void OnSelect(bool allowMulti, bool summon);

        #region Lifecycle
        void Awake()
        {
            for (int i = 0; i < summonButtons.Count; i++)
            {
                // Copy the index so each closure keeps its own value; capturing i would leave
                // every listener reading the final i, equal to Count, and indexing past the end of
                // the list.
                int temp = i;
                summonButtons[i].button.onClick.AddListener(() =>
                {
                    SetSummonOfferId(
                        GameDataManager.gameDefs.GetString(summonButtons[temp].offerID),
                        summonButtons[temp].allowsMultiSummon
                    );
                });
            }

            for (int i = 0; i < currencySummonButtons.Count; i++)
            {
                int temp = i;
                currencySummonButtons[i].button.onClick.AddListener(() =>
                {
                    // Currency buttons rely on the default arguments, so they always report
                    // allowMulti and summon as false.
                    SetSummonOfferId(GameDataManager.gameDefs.GetString(currencySummonButtons[temp].offerID));
                });
            }

            if (heroShardButton.NonNull())
            {
                heroShardButton.NullSafeSetActive(HeroShardsDialogController.HasShards());
                heroShardButton.onClick.AddListener(() =>
                {
                    SetSummonOfferId(null);
                    ScreenDirector.Director.PushDialogWithKey("HeroShardsDialog", sdc =>
                    {
                        HeroShardsDialogController dialog = (HeroShardsDialogController)sdc;  // we just pushed this as an HeroShardsDialogController so this should hold true
                        dialog.SetSelectedCallback((shardOfferId) =>
                        {
                            RxLog.Log("selected " + shardOfferId);
                            ScreenDirector.Director.PopDialog();
                            // The dialog is popped before the selection is stored, and summon is
                            // true so the listener is asked to summon right away.
                            SetSummonOfferId(shardOfferId, false, true);
                        });
                    });
                });
            }

            if (ClientAccountData.IsLocalPlayerInitialized)
            {   // we are doing an async cal to get the offerIds if we dont already have them
                // if we do have them, then it is sync and we would set them right now
                // also, we are off in the future called back from request (who knows which screen is up when this happens)
                if (!ClientAccountData.LocalPlayer.storeManager.HasAvailableOffers) 
                {   
                    // The success flag is ignored; any offers still missing after the request
                    // leave their buttons showing "..." and disabled.
                    ClientAccountData.LocalPlayer.storeManager.RequestOffers(success => { ConfigureCurrencyOffers(); });
                } 
                else 
                {
                    ConfigureCurrencyOffers(); 
                }
            }

            // set with default btn
            if (summonButtons.Count > 0)
            {   // this should be off, since they should always have enough currency for at least one
                // of the basic summon types, but whatcha gonna do
                SetSummonOfferId(GameDataManager.gameDefs.GetString(summonButtons[0].offerID), summonButtons[0].allowsMultiSummon);
            }
        }

        /// <summary>
        /// Only the first currency pair of each offer is read. For an offer priced at 250 of a
        /// currency whose iconString is set, the label becomes the localized store_purchases_price
        /// text filled with the localized icon and 250. With no iconString, the old label stays but
        /// the button is still enabled.
        /// </summary>
        private void ConfigureCurrencyOffers()
        {
            foreach (CurrencySummonButtonOffer sbo in currencySummonButtons)
            {
                Messages.store.RxStore_OfferItem offer = ClientAccountData.LocalPlayer.storeManager.GetStoreOfferForOfferID(GameDataManager.gameDefs.GetString(sbo.offerID));
                if (offer != null)
                {
                    string currencyKey = offer.price.currencyPairs[0].currencyKey;
                    int currencyAmount = (int)offer.price.currencyPairs[0].currencyAmount;
                    var currencyData = GameDataManager.currencyData[currencyKey];
                    string currencyString = currencyData.GetStringWithDefault("iconString");
                    if (!currencyString.IsNullOrEmpty())
                    {
                        sbo.summonPriceText.text = GameDataManager.getLocalizedString("store_purchases_price", GameDataManager.getLocalizedString(currencyString), currencyAmount);
                    }
                    sbo.button.interactable = true;
                }
                else
                {
                    sbo.summonPriceText.text = "...";
                    sbo.button.interactable = false;
                }
            }
        }
        #endregion

        #region Get/Set OfferID
        public string GetSummonOfferId()
        {
            return _storeOfferId;
        }

        public void OnSetSummonOfferId()
        {
        }

        /// <summary>
        /// Every selection path goes through here; the id is stored before the listener runs, so
        /// GetSummonOfferId already returns the new value inside the callback.
        /// </summary>
        private void SetSummonOfferId(string storeOfferId, bool allowMulti = false, bool summon = false)
        {
            _storeOfferId = storeOfferId;

            if (_onSelectCallback.NonNull())
            {
                _onSelectCallback.Invoke(allowMulti, summon);
            }
        }

        /// <summary>
        /// Fires the new listener at once so it can sync with whatever selection is already stored,
        /// without waiting for a click.
        /// </summary>
        public void SetOnSelectCallback(OnSelect callback)
        {
            _onSelectCallback = callback;

            if (_onSelectCallback.NonNull())
            {
                _onSelectCallback.Invoke(true, false); // passing in true relies on our first button always allowing multi draws, which historically was safe, but is there a better place for this invocation?
            }
        }
        #endregion

        /// <summary>
        /// Sets all buttons to the same state, so enabling also re-enables currency buttons that
        /// ConfigureCurrencyOffers disabled because their offers were missing.
        /// </summary>
        public void SetEnableSelection(bool enable)
        {
            foreach (SummonButtonOffer summonButton in summonButtons)
            {
                summonButton.button.interactable = enable;
            }

            foreach (SummonButtonOffer summonButton in currencySummonButtons)
            {
                summonButton.button.interactable = enable;
            }

            if (heroShardButton.NonNull())
            {
                heroShardButton.interactable = enable;
            }
        }
    }

    /// <summary>
    /// offerID is a key looked up through gameDefs.GetString, not the store offer id itself.
    /// </summary>
    [Serializable]
    public class SummonButtonOffer
    {
        public Button button;
        public string offerID;
        public bool allowsMultiSummon;
    }
    
    [Serializable]
    public class CurrencySummonButtonOffer : SummonButtonOffer
    {
        public TextMeshProUGUI summonPriceText;
    }
}
