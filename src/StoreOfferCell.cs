/*
 * Scroll-view cell that draws one store offer and refreshes its time-dependent text. Setting offer
 * runs ConfigureForOffer, which fills in title, price, image, goal progress and new-count
 * tracking, then calls UpdateTimeDisplays. UpdateTimeSensitiveContent, from
 * IScrollViewCellTimeSensitiveContent, repeats that refresh. UpdateTimeDisplays builds the
 * purchase-limit, refresh and expiration lines, then redraws the subtitle and the sale banner.
 * When fireEventWhenReady is set, OfferCellIsReadyEvent is fired once the offer image finishes
 * loading.
 */
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;
using Messages.store;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Event carrying the offer ID of a cell whose image has finished loading.
/// </summary>
public class OfferCellIsReadyEvent : EventManagerEvent {
    public string offerID;

    public OfferCellIsReadyEvent(string offerID) {
        this.offerID = offerID;
    }
}

public class StoreOfferCell : ScrollViewContentCell, IScrollViewCellTimeSensitiveContent {
    private RxStore_OfferItem _offer;        
    public TMPro.TextMeshProUGUI offerTitleText;
    public TMPro.TextMeshProUGUI offerDescriptionText;
    public TMPro.TextMeshProUGUI offerExpirationText;
    public TMPro.TextMeshProUGUI offerCurrencyAmountText;
    public Image offerImage;
    public Image offerLockImage;
    public TMPro.TextMeshProUGUI goalDisplayText;

    public GameObject saleBanner;
    public TMPro.TextMeshProUGUI saleText;
    public StoreOfferNewCountControl newCount;
    /// <summary>
    /// When true, finishing the image load fires OfferCellIsReadyEvent; set it before assigning
    /// offer.
    /// </summary>
    public bool fireEventWhenReady = false;

    public RxStore_OfferItem offer {        
        get { 
            return _offer;
        }
        // Every assignment reconfigures the cell; null clears the new-count IDs and leaves the
        // other views as they were.
        set {
            _offer = value;
            ConfigureForOffer();
        }
    }
   
    public void UpdateTimeSensitiveContent()
    {
        // A null offer skips the refresh, because UpdateTimeDisplays dereferences _offer.
        if (_offer != null)
        {
            UpdateTimeDisplays();
        }
    }

    public void UpdateTimeDisplays()
    {
        // With no local player nothing is refreshed and the earlier text stays.
        if (ClientAccountData.LocalPlayer != null) {
            StoreManager storeManager = ClientAccountData.LocalPlayer.storeManager;

            int numLimitedRedeems = storeManager.GetRedeemsRemainingForLimitedOffer(_offer.offerID);

            // Active unless the offer is limited with no redeems left; for example, a limited
            // offer with 0 remaining hides this image.
            offerLockImage.NullSafeSetActive(!storeManager.IsLimitedOffer(_offer.offerID) || storeManager.GetRedeemsRemainingForLimitedOffer(_offer.offerID) > 0);

            // Display expiration for the offer, whether limited or contextual
            string endTimeStr = null;
            System.TimeSpan offerRemainingTS = System.TimeSpan.Zero;
            // Non-contextual offers count down to the offer's endTime. Contextual ones use the
            // matching contextual offer's endTime and stay at zero if there is none.
            if (!_offer.isContextual) {
                offerRemainingTS = _offer.endTime - ClientTime.CurrentTime();
            } else {
                if (storeManager.HasContextualOfferForOfferID(_offer.offerID)) {
                    RxStore_ContextualOffer contextual = storeManager.GetContextualOfferForOfferID(_offer.offerID);
                    offerRemainingTS = contextual.endTime - ClientTime.CurrentTime();

                    // If the contextual offer expired, but it hasn't been removed by the server yet, send the "expired" message to
                    // the client so it can clean itself up
                    if (offerRemainingTS < System.TimeSpan.Zero) {
                        // This fires on every refresh for as long as the expired offer remains.
                        EventManager.fire(new StoreContextualOfferExpiredMessage(contextual.contextualOfferID));                        
                    }
                }
            }
            // Zero or negative time leaves endTimeStr null, so no expiration line is shown.
            if (offerRemainingTS > System.TimeSpan.Zero) {
                endTimeStr = GameDataManager.getLocalizedString("store_expiration_time_remaining", TimeTools.GetPrettyStringForTime(offerRemainingTS));
            }

            // Limit wording: a fixed refresh type comes first, then exclusive offers, then
            // refreshDurationSeconds picks day, hour or multi-day text.
            if (_offer.maxNumPurchases > 0) {
                string allowedRedeemStr = null;
                if (_offer.refreshType == RxStore_OfferRefreshType.daily) {
                    allowedRedeemStr = GameDataManager.getLocalizedString("store_purchases_refresh_daily", _offer.maxNumPurchases);
                } else if (offer.refreshType == RxStore_OfferRefreshType.weekly) {
                    allowedRedeemStr = GameDataManager.getLocalizedString("store_purchases_refresh_weekly", _offer.maxNumPurchases);
                } else if (offer.refreshType == RxStore_OfferRefreshType.monthly) {
                    allowedRedeemStr = GameDataManager.getLocalizedString("store_purchases_refresh_monthly", _offer.maxNumPurchases);
                } else if (storeManager.IsExclusiveOffer(_offer.offerID)) {
                    if (_offer.maxNumPurchases == 1) {
                        allowedRedeemStr = GameDataManager.getLocalizedString("store_purchases_exclusive");
                    } else {
                        allowedRedeemStr = GameDataManager.getLocalizedString("store_purchases_exclusive_plural", _offer.maxNumPurchases);
                    }
                } else if (_offer.refreshDurationSeconds == 86400) {
                    allowedRedeemStr = GameDataManager.getLocalizedString("store_purchases_per_day", _offer.maxNumPurchases);
                } else if (_offer.refreshDurationSeconds < 86400) {
                    // Hours are whole numbers after the int cast: 43200 gives 12, and 5400 gives
                    // 1.
                    allowedRedeemStr = GameDataManager.getLocalizedString("store_purchases_per_hour", _offer.maxNumPurchases, (int)(_offer.refreshDurationSeconds / 3600));
                } else {                    
                    // Example: 172800 seconds gives 2 days.
                    allowedRedeemStr = GameDataManager.getLocalizedString("store_purchases_per_day_plural", _offer.maxNumPurchases, _offer.refreshDurationSeconds / 86400);
                }

                string refreshTimeStr = null;                
                // A refresh countdown appears only when no redeems remain and the offer has no
                // remaining end time.
                if (numLimitedRedeems == 0 && offerRemainingTS <= System.TimeSpan.Zero) {                    
                    
                    switch (_offer.refreshType) {
                        case RxStore_OfferRefreshType.none:                         
                            // Offers without a refresh type use the limited offer's own timer;
                            // once it runs out, offers are requested again and the result is
                            // ignored.
                            System.TimeSpan remainingTime = storeManager.GetTimeRemainingForLimitedOffer(_offer.offerID);
                            if (System.TimeSpan.Compare(remainingTime, System.TimeSpan.Zero) > 0) {
                                refreshTimeStr = GameDataManager.getLocalizedString("store_refresh_time_remaining", TimeTools.GetPrettyStringForTime(remainingTime));
                            }
                            else
                            {
                                ClientAccountData.LocalPlayer.storeManager.RequestOffers((bool success) => { });
                            }
                            break;
                        case RxStore_OfferRefreshType.daily:
                        case RxStore_OfferRefreshType.weekly:
                        case RxStore_OfferRefreshType.monthly:
                            // Daily, weekly and monthly offers share StoreManager's countdown for
                            // their refresh type.
                            refreshTimeStr = GameDataManager.getLocalizedString("store_refresh_time_remaining", TimeTools.GetPrettyStringForTime(StoreManager.GetTimeUntilNextOfferRefresh(_offer.refreshType)));                            
                            break;
                    }
                }

                // The lines are stacked in order: limit, refresh countdown, expiration, each on
                // its own line.
                string newExpireStr = allowedRedeemStr;
                if (refreshTimeStr != null) {
                    newExpireStr += "\n" + refreshTimeStr;
                }
                if (endTimeStr != null) {
                    newExpireStr += "\n" + endTimeStr;
                }

                offerExpirationText.text = newExpireStr;
                offerExpirationText.NullSafeSetActive(true);
            } else {
                if (endTimeStr != null) {
                    offerExpirationText.text = endTimeStr;
                    offerExpirationText.NullSafeSetActive(true);
                } else {
                    // Offers with no purchase limit and no running end time hide the expiration
                    // text.
                    offerExpirationText.NullSafeSetActive(false);
                }
            }

            ConfigureOfferSubtitle();
            ConfigureOfferSpecialBanner();
        }        
    }

    /// <summary>
    /// The subtitle is the localized displaySubtitle, plus a remaining-purchases line for limited
    /// offers only.
    /// </summary>
    private void ConfigureOfferSubtitle()
    {
        StoreManager storeManager = ClientAccountData.LocalPlayer.storeManager;
        int numLimitedRedeems = storeManager.GetRedeemsRemainingForLimitedOffer(_offer.offerID);
        string remainingPurchaseStr = GameDataManager.getLocalizedString("store_purchases_remaining", numLimitedRedeems);
        string basicDisplayStr = GameDataManager.getLocalizedString(_offer.displaySubtitle);            
        System.Text.StringBuilder sb = new System.Text.StringBuilder(basicDisplayStr);

        if (storeManager.IsLimitedOffer(_offer.offerID))
        {
            sb.Append("\n");
            sb.Append(remainingPurchaseStr);
        }        

        offerDescriptionText.text = sb.ToString();
    }

    private void ConfigureOfferSpecialBanner()
    {
        // The banner needs both the flag and a non-empty text ID; specialBannerTextId is read
        // through Length, so it must not be null.
        if(_offer.showSpecialBanner && _offer.specialBannerTextId.Length > 0)
        {
            saleBanner.NullSafeSetActive(true);
            saleText.text = GameDataManager.getPersonalizedLocalizedString(_offer.specialBannerTextId);
        }
        else
        {
            saleBanner.NullSafeSetActive(false);
        }
    }

    public void ConfigureForOffer() {
        if(newCount.NonNull())
        {
            // The new-count IDs are reset on every configure, so a reused cell stops tracking its
            // previous offer.
            newCount.offerIDs = new System.Collections.Generic.List<string>();
        }

        if (_offer != null) {

            if(newCount.NonNull())
            {
                newCount.offerIDs.Add(_offer.offerID);
            }

            StoreManager storeManager = ClientAccountData.LocalPlayer.storeManager;

            // NOTE: hack where we hide offers that are in the contextual store backlog
            if (_offer.isContextual && storeManager.ScheduledContextualOfferIDs().Contains(_offer.offerID))
            {
                // A contextual offer in the backlog hides the whole cell and is dropped from
                // new-count tracking, but the configuration below still runs.
                gameObject.SetActive(false);

                if(newCount.NonNull() && newCount.offerIDs.Contains(_offer.offerID))
                {
                    newCount.offerIDs.Remove(_offer.offerID);
                }
            }

            // Goal text starts hidden and is shown only when both goal keys are set.
            goalDisplayText.NullSafeSetActive(false);

            bool isIAPOffer = !offer.iapProductID.IsNullOrEmpty();

            if (isIAPOffer) {

                // Without a cached platform product the price shows a placeholder until the
                // dialog's product-available handler reconfigures the cells.
                UnityEngine.Purchasing.Product cachedProduct = ClientAccountData.LocalPlayer.iapManager.ProductForProductID(offer.iapProductID);
                if(cachedProduct == null)
                {
                    offerTitleText.text = GameDataManager.getPersonalizedLocalizedString(offer.displayID);
                    offerDescriptionText.text = GameDataManager.getLocalizedString("iap_loading_iaps");
                    offerCurrencyAmountText.text = "...";
                }
                else
                {
                    offerTitleText.text = GameDataManager.getPersonalizedLocalizedString(offer.displayID);                    
                    offerCurrencyAmountText.text = GameDataManager.getLocalizedIAPPrice(cachedProduct);                    
                }                
            }
            else {
                offerTitleText.text = GameDataManager.getPersonalizedLocalizedString(_offer.displayID);                
                offerCurrencyAmountText.text = ClientAccountData.LocalPlayer.storeManager.GetCurrencyPriceStringForOffer(_offer);
            }

            // A missing or empty image name hides the image view instead of loading anything.
            if (_offer.displayImage.NonNull() && _offer.displayImage.NonEmpty()) {

                if(fireEventWhenReady)
                {
                    // The ready event reads _offer when the load completes, so it reports the
                    // cell's current offer if the cell was reassigned during the load.
                    offerImage.SafeSetSpriteAsync(StoreManager.GetBundleNameForStoreOffer(_offer), StoreManager.GetImageNameForStoreOfferImageString(_offer.displayImage), SpriteExtensions.DEFAULT_PIVOT, false, (Image image) => {
                        OfferCellIsReadyEvent message = new OfferCellIsReadyEvent(_offer.offerID);
                        EventManager.fire(message);
                    });
                }
                else
                {
                    offerImage.SafeSetSpriteAsync(StoreManager.GetBundleNameForStoreOffer(_offer), StoreManager.GetImageNameForStoreOfferImageString(_offer.displayImage), SpriteExtensions.DEFAULT_PIVOT, false, null);
                }                
                offerImage.NullSafeSetActive(true);
            }
            else {                
                offerImage.NullSafeSetActive(false);
            }

            if (goalDisplayText.NonNull()) {                
                string goalCurrencyKey = offer.goalCurrencyKey;
                string goalOfferKey = offer.goalOfferKey;
                if (!goalCurrencyKey.IsNullOrEmpty() && !goalOfferKey.IsNullOrEmpty()) {
                    // Compares the player's balance in goalCurrencyKey with the goal offer's price
                    // in that currency; for example, 300 held against a price of 1000 shows 300
                    // and 1000. If the price has no such currency, the goal stays 0.
                    long currentAmount = ClientAccountData.LocalPlayer.currency.getCurrency(goalCurrencyKey);
                    RxStore_OfferItem goalOffer = storeManager.GetStoreOfferForOfferID(goalOfferKey);
                    long goalAmount = 0;
                    for (int i = 0; i < goalOffer.price.currencyPairs.Count; i++) {
                        if (goalOffer.price.currencyPairs[i].currencyKey == goalCurrencyKey) {
                            goalAmount = goalOffer.price.currencyPairs[i].currencyAmount;
                            break;
                        }
                    }
                    goalDisplayText.text = GameDataManager.getLocalizedString("store_purchase_goal", currentAmount, goalAmount);
                    goalDisplayText.NullSafeSetActive(true);
                }
            }

            // Time-dependent lines are drawn last, so the subtitle and banner reflect the new
            // offer.
            UpdateTimeDisplays();
        }
    }
}
