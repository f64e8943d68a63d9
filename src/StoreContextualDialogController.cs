/*
 * Dialog that lists the offers of one shop, chosen by SetShopKey, and runs purchases for them.
 * When it appears, it loads offers if the store manager has none, then shows the shop's first
 * category through the scroll view, which asks this data source for a count and for each row.
 * Selecting a cell sends in-game-currency offers through affordability, limit and confirmation
 * checks to RequestPurchase, and IAP offers through a server eligibility check to the IAP manager.
 * Listeners are added in BeginScreen and ScreenDidAppear and removed in EndScreen and
 * ScreenWillDisappear, so those pairs must stay balanced.
 */
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;
using Messages.store;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

public class StoreContextualDialogController : ScreenDialogController, IScrollViewContentControllerDataSource {
    /// <summary>
    /// Invoked only from RequestPurchase, not after IAP purchases; success is true only when a
    /// response arrived and reported success.
    /// </summary>
    public delegate void OnStoreContextualPurchaseResponse(StoreContextualDialogController storeContextualDialogController, RxStore_OfferItem offer, bool success);
    
    [RequiredForScreen]
    public GameObject loadingIndicatorParent;

    [RequiredForScreen]
    public ScrollViewContentController offersScrollView;

    /// <summary>
    /// Stays null until a shop loads; while it is null, NumberOfCellsInTable returns zero.
    /// </summary>
    private string _selectedCategory = null;
    private string _selectedShopKey = null;
    /// <summary>
    /// Filtered offer IDs rebuilt by each NumberOfCellsInTable call; ConfigureCellForIndex indexes
    /// into this list, so row indexes match only the list from the latest count.
    /// </summary>
    private List<string> _selectedCategoryOfferIDs = new List<string>();

    private OnStoreContextualPurchaseResponse _responseCallback;

    /// <summary>
    /// ReloadOffersAndCategories reads this key, so set it before the dialog appears and loads the
    /// shop.
    /// </summary>
    public void SetShopKey(string shopKey)
    {
        this._selectedShopKey = shopKey;
    }

    public override void BeginScreen()
    {
        // Subscribes only when a local player exists; EndScreen repeats this check when it
        // unsubscribes.
        if(ClientAccountData.LocalPlayer != null)
        {
            ClientAccountData.LocalPlayer.iapManager.IAPProductsBecameAvailable += IAPProductsBecameAvailable;
        }
    }

    public override void EndScreen()
    {
        if(ClientAccountData.LocalPlayer != null)
        {
            ClientAccountData.LocalPlayer.iapManager.IAPProductsBecameAvailable -= IAPProductsBecameAvailable;
        }
    }

    public override void ScreenDidAppear() {
        // Removed again in ScreenWillDisappear.
        EventManager.addListener<StoreManager.Updated>(OnStoreUpdated);

        if(ClientAccountData.LocalPlayer.storeManager.HasAvailableOffers)
        {
            ConfigureInitialScreenStateWithLoadedOffers();
        }
        else
        {
            // The shield blocks input while offers load and is released in the callback whether or
            // not the request succeeded.
            ScreenDirector.Director.RequestWaitingShield();
            ClientAccountData.LocalPlayer.storeManager.RequestOffers((bool success) =>
            {
                ScreenDirector.Director.ReleaseWaitingShield();

                if(success)
                {
                    ConfigureInitialScreenStateWithLoadedOffers();
                }
                else
                {
                    // On failure the dialog pops itself before it shows the error.
                    ScreenDirector.Director.PopScreen();
                    BasicDialogPresenter.PresentBasicConnectionErrorDialog("Unable to load store offers. Please try again.");
                }
            });
        }
    }    

    public override void ScreenWillDisappear()
    {
        EventManager.removeListener<StoreManager.Updated>(OnStoreUpdated);
    }

    public void ConfigureInitialScreenStateWithLoadedOffers()
    {        
        ReloadOffersAndCategories();
    }

    private void IAPProductsBecameAvailable()
    {
        // IAP prices come from cached platform products, so every cell is reconfigured once those
        // products exist.
        offersScrollView.ReconfigureAllCells();
    }

    public void ReloadOffersAndCategories()
    {
        // Shop data maps each category name to its offer IDs in order; a null result leaves the
        // dialog unchanged.
        OrderedDictionary<string, List<string>> shopData = ClientAccountData.LocalPlayer.storeManager.GetShopForShopKey(_selectedShopKey);
        if (shopData != null)
        {
            // Only the shop's first category is shown; this dialog never switches categories.
            _selectedCategory = shopData.Keys.NullSafeGetFirstValue();
            offersScrollView.RecreateAllCells(false, false);
        }
    }

    public void SetPurchaseResponseCallback(OnStoreContextualPurchaseResponse responseCallback)
    {
        _responseCallback = responseCallback;
    }

    #region Collection View Data Source

    /// <summary>
    /// Rebuilds _selectedCategoryOfferIDs from the selected category on every call. It skips IDs
    /// that have no offer and exclusive offers that are used up, and returns the length of that
    /// list.
    /// </summary>
    public int NumberOfCellsInTable()
    {
        int cellCount = 0;
        _selectedCategoryOfferIDs = new List<string>();

        if (_selectedCategory != null)
        {
            OrderedDictionary<string, List<string>> shopData = ClientAccountData.LocalPlayer.storeManager.GetShopForShopKey(_selectedShopKey);

            List<string> offerIDs = shopData[_selectedCategory];

            StoreManager storeManager = ClientAccountData.LocalPlayer.storeManager;

            for (int i = 0; i < offerIDs.Count; ++i)
            {
                bool offerIsValidForDisplay = true;

                string offerID = offerIDs[i];

                RxStore_OfferItem offer = storeManager.GetStoreOfferForOfferID(offerID);
                // IDs with no matching offer are left out of the list.
                if(offer.NonNull())
                {
                    // don't show exclusive offers if they've been used up.  badly designed data here wrt to IAPs but this is the only way that 
                    // this feature can work.
                    if (offerIsValidForDisplay && offer.refreshType == RxStore_OfferRefreshType.none && storeManager.IsLimitedOffer(offerID) && storeManager.GetRedeemsRemainingForLimitedOffer(offerID) <= 0 && storeManager.IsExclusiveOffer(offerID))
                    {
                        // Hidden only when all four hold: no refresh type, limited, zero or fewer
                        // redeems left, and exclusive. Example: an exclusive offer with refresh
                        // type none and 0 redeems left is dropped, while the same offer with a
                        // daily refresh stays listed.
                        offerIsValidForDisplay = false;
                    }

                    if(offerIsValidForDisplay)
                        _selectedCategoryOfferIDs.Add(offerID);
                }
            }

            cellCount = _selectedCategoryOfferIDs.Count;
        }

        return cellCount;
    }

    /// <summary>
    /// Hands the row's offer to the cell; the cell's offer setter redraws it.
    /// </summary>
    public void ConfigureCellForIndex(ScrollViewContentCell cell, int index)
    {
        StoreOfferCell offerCell = cell as StoreOfferCell;
        if (cell != null)
        {
            string offerID = _selectedCategoryOfferIDs[index];
            RxStore_OfferItem offer = ClientAccountData.LocalPlayer.storeManager.GetStoreOfferForOfferID(offerID);            
            offerCell.offer = offer;
        }
    }

    /// <summary>
    /// Picks the purchase flow from the offer. An empty IAP product ID means an in-game currency
    /// purchase; otherwise the IAP branch below applies.
    /// </summary>
    public void CellSelected(ScrollViewContentCell cell, int index)
    {
        StoreOfferCell offerCell = cell as StoreOfferCell;
        if (cell != null)
        {            
            RxStore_OfferItem offer = offerCell.offer;
            StoreManager storeManager = ClientAccountData.LocalPlayer.storeManager;
            string offerDisplayText = GameDataManager.getLocalizedString(offer.displayID);

            // In-game currency path: a named confirm dialog is shown first. Without one, the
            // checks run at once and a basic confirmation dialog follows.
            if (offer.iapProductID.IsNullOrEmpty())
            {
                string confirmDialogName = offer.confirmDialogName;

                if (!confirmDialogName.IsNullOrEmpty())
                {
                    // The checks run when the user confirms, not when they tap, so balance changes
                    // made while the dialog was open are taken into account.
                    ScreenDirector.Director.PushDialogWithKey(confirmDialogName, (ScreenDialogController confirmDialog) =>
                    {

                        StorePurchaseConfirmDialog confirmController = confirmDialog as StorePurchaseConfirmDialog;
                        confirmController.SetOffer(offer);

                        confirmDialog.onDialogConfirmed.AddListener((ScreenDialogController confirmDialogController) =>
                        {
                            if (!storeManager.CanAffordStoreOffer(offer.offerID))
                            {
                                // Only the first currency in the price decides which contextual
                                // store opens.
                                string currencyID = offer.price.currencyPairs[0].currencyKey;
                                StorePresenter.PresentStoreContextualDialogForCurrencyID("StoreContextual", currencyID, (contextualStoreDialog) =>
                                {
                                    // When the callback gets no dialog, no contextual store opened
                                    // for that currency, so an insufficient-currency message is
                                    // shown instead.
                                    if (contextualStoreDialog.IsNull())
                                    {
                                        BasicDialogPresenter.PresentDefaultBasicDialog("store_purchase_failed", "store_insufficient_currency");
                                    }
                                });
                            }                           
                            else if(storeManager.IsLimitedOffer(offer.offerID) && storeManager.GetRedeemsRemainingForLimitedOffer(offer.offerID) <= 0)
                            {
                                // Limited offers with no redeems left are refused before any
                                // request is sent.
                                BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString("store_purchase_failed"), GameDataManager.getLocalizedString("store_no_purchases_remaining"));
                            }
                            else
                            {
                                // request purchase
                                RequestPurchase(offer);
                            }
                        });
                    });                    
                }
                else
                {
                    // The same affordability and redeem-limit checks as the confirm-dialog branch,
                    // run before the confirmation instead of after it.
                    if (!storeManager.CanAffordStoreOffer(offer.offerID))
                    {
                        string currencyID = offer.price.currencyPairs[0].currencyKey;
                        StorePresenter.PresentStoreContextualDialogForCurrencyID("StoreContextual", currencyID, (contextualStoreDialog) =>
                        {
                            if (contextualStoreDialog.IsNull())
                            {
                                BasicDialogPresenter.PresentDefaultBasicDialog("store_purchase_failed", "store_insufficient_currency");
                            }
                        });
                    }
                    else if (storeManager.IsLimitedOffer(offer.offerID) && storeManager.GetRedeemsRemainingForLimitedOffer(offer.offerID) <= 0)
                    {
                        BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString("store_purchase_failed"), GameDataManager.getLocalizedString("store_no_purchases_remaining"));
                    }
                    else
                    {
                        // present a confirmation dialog
                        BasicDialogPresenter.PresentDefaultBasicDialog("store_purchase_confirm_title", GameDataManager.getLocalizedString("store_purchase_confirm_message", offerDisplayText), (confirmDialog) =>
                        {
                            // RequestPurchase runs only if the user confirms the basic dialog.
                            confirmDialog.onDialogConfirmed.AddListener((ScreenDialogController arg0) =>
                            {
                                RequestPurchase(offer);
                            });
                        });
                    }                    
                }
            }
            else if (ClientAccountData.LocalPlayer.iapManager.HasValidProductsData() && !offer.confirmDialogName.IsNullOrEmpty())
            {
                StoreScreenController.DisplayConfirmOfferDialogWithOfferAndName(offer, offer.confirmDialogName, () => {

                    // After confirmation, the redeem limit is checked first, then login, then
                    // server eligibility, and only then the platform purchase.
                    if (storeManager.IsLimitedOffer(offer.offerID) && storeManager.GetRedeemsRemainingForLimitedOffer(offer.offerID) <= 0)
                    {
                        BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString("store_purchase_failed"), GameDataManager.getLocalizedString("store_no_purchases_remaining"));
                    }
                    else if (!LoginManager.Instance.IsLoggedIn)
                    {
                        BasicDialogPresenter.PresentDefaultBasicDialog("store_purchase_failed", "store_purchase_failed_not_loggedIn", null);
                    }
                    else
                    {
                        CommsManager.Instance.RequestServerResponse<RxStore_CheckOfferEligibilityResponse>(
                        new RxStore_CheckOfferEligibilityRequest() { storeOfferID = offer.offerID },
                        new CommsManagerNetMessageResponse<RxStore_CheckOfferEligibilityResponse>((bool respReceived, RxStore_CheckOfferEligibilityResponse eligibilyresponse) =>
                        {
                            if (respReceived)
                            {
                                if (eligibilyresponse.success)
                                {
                                    // The shield stays up through the platform purchase and is the
                                    // first thing released in its result callback.
                                    ScreenDirector.Director.RequestWaitingShield(true);

                                    // Try an in app purchase
                                    ClientAccountData.LocalPlayer.iapManager.PerformInAppPurchaseWithResult(offer, RxStore_PurchaseContext.StoreContextual, (RxStore_PurchaseResponseResult result, string purchasedItemID) =>
                                    {
                                        ScreenDirector.Director.ReleaseWaitingShield();

                                        if (result == RxStore_PurchaseResponseResult.RESPONSE_FAILURE_USER_CANCELLED_IN_APP_PURCHASE)
                                        {
                                            // Simply ignore. User is in control of their own fate.
                                            // Do not go into the else case here since that handles a failed client server validation
                                            // Simply return and leave the in-app purchase dialog active so they can try again.
                                        }
                                        else if (result != RxStore_PurchaseResponseResult.RESPONSE_SUCCESS)
                                        {
                                            // The result enum's name doubles as the localization
                                            // key for the failure text.
                                            string failResult = GameDataManager.getLocalizedString(result.ToString());
                                            BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString("store_purchase_failed"), failResult, null);
                                        }
                                        else
                                        {
                                            // IAP success uses its own message key; the response
                                            // callback is not invoked on this path.
                                            PresentPurchaseSuccessDialog(offer, offerDisplayText, "store_purchase_contextual_iap_success_message");

                                            offersScrollView.RecreateAllCells(false, false);
                                            EventManager.fire(new StoreOfferRequestCompletedMessage(true));
                                        }
                                    });
                                }
                                else
                                {
                                    BasicDialogPresenter.PresentDefaultBasicDialog("label_error", "store_purchase_offer_notavailable", null);
                                }
                            }
                        }), true);
                    }
                });
            }
        }
    }
    #endregion

    /// <summary>
    /// Sends an in-game currency purchase to the server and reports the outcome through dialogs,
    /// the completion event and _responseCallback.
    /// </summary>
    private void RequestPurchase(RxStore_OfferItem offer)
    {
        StoreManager storeManager = ClientAccountData.LocalPlayer.storeManager;
        string offerDisplayText = GameDataManager.getLocalizedString(offer.displayID);

        storeManager.RequestPurchaseWithOfferId(offer.offerID, true, (response) =>
        {
            if (response.NonNull())
            {
                if (response.success)
                {
                    // The updated offers from the response are applied before the cells are
                    // rebuilt, so rebuilt rows show the new state, such as fewer redeems left.
                    storeManager.HandleStoreOffersUpdatedMessage(response.updatedOffersMessage);
                    offersScrollView.RecreateAllCells(false, false);

                    PresentPurchaseSuccessDialog(offer, offerDisplayText);
                    EventManager.fire(new StoreOfferRequestCompletedMessage(true));
                }
                else
                {
                    BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString("store_purchase_failed"), GameDataManager.getLocalizedString(response.failReasonStr), null);
                }
            }
            else
            {
                // A null response is treated as a timeout.
                BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString("store_purchase_failed"), GameDataManager.getLocalizedString("store_purchase_failed_timeout_message"), null);
            }

            // The callback runs after every outcome, including failure and timeout.
            if(_responseCallback.NonNull())
            {
                _responseCallback(this, offer, response.NonNull() && response.success);
            }
        });
    }

    /// <summary>
    /// Shows the success dialog. If the offer grants items to guild members, it also posts a guild
    /// chat event naming the buyer's account.
    /// </summary>
    private void PresentPurchaseSuccessDialog(RxStore_OfferItem offer, string offerDisplayText, string messageStringID = "store_purchase_contextual_success_message")
    {
        string messageStr = GameDataManager.getLocalizedString(messageStringID, offerDisplayText);
        BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString("store_purchase_successful"), messageStr, null);

        if (offer.guildMemberItems.Count > 0)
        {
            ClientAccountData.LocalPlayer.ChatManager.SendSpecialEventToGuildChat(ChatSpecialEvent.FactorySpecialEventForGuildKickbackPurchase(ClientAccountData.LocalPlayer.AccountName, ClientAccountData.LocalPlayer.NorlarioGukey.ToString()));
        }
    }

    /// <summary>
    /// Reloads only after a shop and a category have loaded, so a store update before the first
    /// load does nothing.
    /// </summary>
    private void OnStoreUpdated(StoreManager.Updated arg)
    {
        if(_selectedShopKey.NonNull() && _selectedCategory.NonNull())
        {
            ReloadOffersAndCategories();
        }
    }
}
