using UnityEngine;
using UnityEngine.UI;
using System;
using TMPro;
using Assets.Scripts.Core_Library.Screen_Management;
using Messages.store;
using UnityEngine.Purchasing;

public class StorePurchaseConfirmDialog : ScreenDialogController
{
    [RequiredForScreen]
    public TextMeshProUGUI offerTitleText;
    [RequiredForScreen]
    public Button offerPurchaseButton;
    [RequiredForScreen]
    public TextMeshProUGUI offerCurrencyAmountText;
    [RequiredForScreen]
    public Image offerImage;
    [RequiredForScreen]
    public TextMeshProUGUI offerDescriptionText;
    [RequiredForScreen]
    public TextMeshProUGUI limitedOfferText;
    [RequiredForScreen]
    public TextMeshProUGUI limitedOfferAvailableText;
    [RequiredForScreen]
    public GameObject limitedOfferAvailable;

    public GameObject saleBanner;
    public TextMeshProUGUI saleText;

    private static StoreManager.OnStoreOfferRequestCompleted storeOfferRequestCompleted;
    private RxStore_OfferItem _offer;
    private ConfirmDialogCloseButtonClickedCallback _onCloseButtonClickedCallback;
    public delegate void ConfirmDialogCloseButtonClickedCallback();

    public override void BeginScreen()
    {
    }

    public override void EndScreen()
    {
    }

    public void SetOffer(RxStore_OfferItem offer)
    {
        _offer = offer;
        ConfigureForOffer();
    }

    private void ConfigureForOffer()
    {
        saleText.NullSafeSetActive(false);
        saleBanner.NullSafeSetActive(false);
        offerPurchaseButton.interactable = true;
        if (_offer != null)
        {
            var storeManager = ClientAccountData.LocalPlayer.storeManager;
            int redeemsRemaining = storeManager.GetRedeemsRemainingForLimitedOffer(_offer.offerID);
            bool isIAPOffer = !_offer.iapProductID.IsNullOrEmpty();
            if (isIAPOffer)
            {
                Product product = ClientAccountData.LocalPlayer.iapManager.ProductForProductID(_offer.iapProductID);
                if (product == null)
                {
                    offerPurchaseButton.interactable = false;
                    if (offerCurrencyAmountText.NonNull())
                    {
                        offerCurrencyAmountText.text = GameDataManager.getLocalizedString("store_prices_loading");
                    }
                }
                else
                {
                    offerTitleText.text = GameDataManager.getLocalizedString(_offer.displayID);

                    string originalPrice = storeManager.GetOriginalPriceForIAP(product.metadata, _offer);
                    bool hasOriginalPrice = originalPrice.NonNull();
                    string offerCurrencyAmountTextString = hasOriginalPrice ? "store_confirm_purchase_with_iap_price_with_original" : "store_confirm_purchase_with_iap_price";
                
#if UNITY_IOS
                    string fmt = GameDataManager.getLocalizedMarketPrice(product);
#else
                    string fmt = GameDataManager.getLocalizedIAPPrice(product);
#endif
                    
                    if (offerCurrencyAmountText.NonNull())
                    {
                        offerCurrencyAmountText.text = GameDataManager.getLocalizedString(offerCurrencyAmountTextString, fmt, originalPrice);
                    }
                }   
                offerDescriptionText.text = GameDataManager.getLocalizedString(_offer.displayDesc);
                offerImage.SafeSetSpriteAsync(StoreManager.GetBundleNameForStoreOffer(_offer), StoreManager.GetImageNameForStoreOfferImageString(_offer.displayImage));
                limitedOfferText.NullSafeSetActive(false);
                limitedOfferAvailableText.NullSafeSetActive(false);

                if (saleText.NonNull() && _offer.saleAmount > 0)
                {
                    int salePercentInt = (int)Math.Round(_offer.saleAmount * 100.0f);
                    saleText.text = GameDataManager.getLocalizedString("store_sale_with_amount", salePercentInt);
                    saleText.NullSafeSetActive(true);
                    saleBanner.NullSafeSetActive(true);
                }
            }
            else
            {
                offerTitleText.text = GameDataManager.getLocalizedString(_offer.displayID);
                offerDescriptionText.text = GameDataManager.getLocalizedString(_offer.displayDesc);

                string priceCurrencyKey = _offer.price.currencyPairs [0].currencyKey;
                long priceAmount = _offer.price.currencyPairs [0].currencyAmount;

                long originalPriceAmount = storeManager.GetOriginalPrice(_offer);
                bool hasOriginalPrice = originalPriceAmount != StoreManager.INVALID_ORIGINAL_PRICE_AMOUNT;
                
                string offerCurrencyAmountTextString = hasOriginalPrice ? "store_confirm_purchase_with_original_price" : 
                                                        (priceAmount > 0 ? "store_confirm_purchase_with_price" :
                                                            "store_confirm_purchase_free");

                if (offerCurrencyAmountText.NonNull())
                {
                    offerCurrencyAmountText.text = GameDataManager.getLocalizedString(offerCurrencyAmountTextString, GameDataManager.getLocalizedString(GameDataManager.currencyData[priceCurrencyKey].GetStringWithDefault("iconString")), priceAmount, originalPriceAmount);
                }
                if (_offer.displayImage.NonNull() && _offer.displayImage.NonEmpty())
                {
                    offerImage.SafeSetSpriteAsync(StoreManager.GetBundleNameForStoreOffer(_offer), StoreManager.GetImageNameForStoreOfferImageString(_offer.displayImage));
                    offerImage.NullSafeSetActive(true);
                }
                else
                {
                    offerImage.NullSafeSetActive(false);
                }

                string redeemsText = GameDataManager.getLocalizedString("store_purchases_remaining", redeemsRemaining);
                if (_offer.maxNumPurchases > 0)
                {
                    string refreshText = null;

                    if (_offer.refreshType == RxStore_OfferRefreshType.daily)
                    {
                        refreshText = GameDataManager.getLocalizedString("store_purchases_refresh_daily", _offer.maxNumPurchases);
                    }
                    else if (_offer.refreshType == RxStore_OfferRefreshType.weekly)
                    {
                        refreshText = GameDataManager.getLocalizedString("store_purchases_refresh_weekly", _offer.maxNumPurchases);
                    }
                    else if (_offer.refreshType == RxStore_OfferRefreshType.monthly)
                    {
                        refreshText = GameDataManager.getLocalizedString("store_purchases_refresh_monthly", _offer.maxNumPurchases);
                    }
                    else
                    {
                        if (storeManager.IsExclusiveOffer(_offer.offerID))
                        {
                            if (_offer.maxNumPurchases == 1)
                            {
                                refreshText = GameDataManager.getLocalizedString("store_purchases_exclusive");
                            }
                            else
                            {
                                refreshText = GameDataManager.getLocalizedString("store_purchases_exclusive_plural", _offer.maxNumPurchases);
                            }
                        }
                        else if (_offer.refreshDurationSeconds == 86400f)
                        {
                            refreshText = GameDataManager.getLocalizedString("store_purchases_per_day", _offer.maxNumPurchases);
                        }
                        else
                        {
                            if (_offer.refreshDurationSeconds > 86400f)
                            {
                                refreshText = GameDataManager.getLocalizedString("store_purchases_per_day_plural", _offer.maxNumPurchases, _offer.refreshDurationSeconds / 86400f);
                            }
                            else
                            {
                                refreshText = GameDataManager.getLocalizedString("store_purchases_per_day", _offer.maxNumPurchases * 86400 / _offer.refreshDurationSeconds);
                            }
                        }
                    }

                    limitedOfferText.text = GameDataManager.getLocalizedString("store_confirm_limited_offer", redeemsText, refreshText);
                }
                else
                {
                    limitedOfferText.NullSafeSetActive(false);
                }

                if (saleText.NonNull() && hasOriginalPrice)
                {
                    float salePercent = (float)(originalPriceAmount - priceAmount) / (float)originalPriceAmount;
                    int salePercentInt = (int)Math.Round(100.0f * salePercent);
                    saleText.text = GameDataManager.getLocalizedString("store_sale_with_amount", salePercentInt);
                    saleText.NullSafeSetActive(true);
                    saleBanner.NullSafeSetActive(true);
                }
            }
            UpdateTimeDisplays();
        }
    }

    private void UpdateTimeDisplays()
    {
        if (_offer != null)
        {
            var storeManager = ClientAccountData.LocalPlayer.storeManager;
            if (storeManager.IsLimitedOffer(_offer.offerID))
            {
                int redeemsRemaining = storeManager.GetRedeemsRemainingForLimitedOffer(_offer.offerID);
                string refreshText = null;
                if (redeemsRemaining == 0)
                {
                    // we've redeemed our max, see when we'll get another one
                    switch (_offer.refreshType)
                    {
                        case (RxStore_OfferRefreshType.none):
                            {
                                TimeSpan timeRemaining = storeManager.GetTimeRemainingForLimitedOffer(_offer.offerID);
                                if (TimeSpan.Compare(timeRemaining, TimeSpan.Zero) > 0)
                                {
                                    refreshText = GameDataManager.getLocalizedString("store_refresh_time_remaining", TimeTools.GetPrettyStringForTime(timeRemaining));
                                }
                                else
                                {
                                    // the refresh time has passed, so request the offers again
                                    ClientAccountData.LocalPlayer.storeManager.RequestOffers((success) => { });
                                }
                            }
                            break;
                        case (RxStore_OfferRefreshType.daily):
                        case (RxStore_OfferRefreshType.weekly):
                        case (RxStore_OfferRefreshType.monthly):
                            {
                                refreshText = GameDataManager.getLocalizedString("store_refresh_time_remaining", TimeTools.GetPrettyStringForTime(StoreManager.GetTimeUntilNextOfferRefresh(_offer.refreshType)));
                            }
                            break;
                    }

                    limitedOfferAvailableText.text = refreshText;
                    limitedOfferAvailable.NullSafeSetActive(true);
                }
                else
                {
                    limitedOfferAvailable.NullSafeSetActive(false);
                }
            }
        }
    }

    public void SetOnCloseButtonClickedCallback(ConfirmDialogCloseButtonClickedCallback callback)
    {
        _onCloseButtonClickedCallback = callback;
    }

    public void OnCloseButtonClicked()
    {
        if (_onCloseButtonClickedCallback.NonNull())
        {
            _onCloseButtonClickedCallback();
        }
        else
        {
            ScreenDirector.Director.PopDialog();
        }
    }
}
