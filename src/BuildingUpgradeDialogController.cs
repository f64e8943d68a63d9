/*
 * Shows the offer for building a building's next level and sends the build request. SetData must
 * run before display: it reads the next level's upgradeOffer ID, fills the texts and image from
 * that store offer, and shows either the confirm button or the alternate button depending on
 * affordability. The confirm button asks the server to upgrade the building by its uniqueID, and
 * the alternate button sends a player short on currency to the contextual store.
 */
using Assets.Scripts.Core_Library.Screen_Management;
using Messages.building;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BuildingUpgradeDialogController : ScreenDialogController
{
    public TextMeshProUGUI DialogTitleText;
    public TextMeshProUGUI DialogSubTitleText;
    public TextMeshProUGUI DialogMessage;
    public Image DialogImage;
    public Button CancelButton;
    public Button ConfirmButton;
    /// <summary>
    /// Shown in place of ConfirmButton when the offer cannot be afforded; its click leads to the
    /// store rather than to an upgrade request.
    /// </summary>
    public Button UndeadConfirmButton;
    public TextMeshProUGUI CancelButtonText;
    public TextMeshProUGUI ConfirmButtonText;
    public TextMeshProUGUI UndeadConfirmButtonText;

    /// <summary>
    /// Set by SetData and read again on each click, so both handlers look the building up afresh
    /// rather than holding it.
    /// </summary>
    private string _buildingKey;

    protected virtual void Start()
    {
        ConfirmButton.onClick.AddListener(() => OnConfirmButtonClicked());
        UndeadConfirmButton.onClick.AddListener(() => OnUndeadConfirmButtonClicked());
    }

    public void SetData(string buildingKey)
    {
        _buildingKey = buildingKey;
        Building building = ClientAccountData.LocalPlayer.GetBuildingByBuildingKey(_buildingKey);

        if (building.IsNull())
        {
            RxLog.Error("invalid bulding key",
                RxLog.ReportingMethod.LocalAndRemote
            );
            return;
        }

        int buildingLevel = building.GetLevel();
        // The offer belongs to the level the building would reach, so a level 0 building reads the
        // upgradeOffer column of the level 1 row.
        string levelKey = _buildingKey + "_" + (buildingLevel + 1);
        CSVDataRow buildingLevelData = GameDataManager.buildingLevelsData[levelKey];

        string offerID = buildingLevelData.GetStringWithDefault("upgradeOffer");

        int canBeAffordedTimes = ClientAccountData.LocalPlayer.storeManager.GetNumberOfTimesStoreOfferCanBeAfforded(offerID);
        // Affordability is the store's count of how many times the offer could be bought; any
        // count above zero shows the normal confirm button.
        bool canAfford = canBeAffordedTimes > 0;

        var offer = ClientAccountData.LocalPlayer.storeManager.GetStoreOfferForOfferID(offerID);
        // Only the price's first currency pair is used, both for the icon lookup and for the
        // amount, and both buttons get the same text. When the currency has no icon string, the
        // button texts are left unchanged.
        var currencyKey = offer.price.currencyPairs[0].currencyKey;
        var currencyIconKey = GameDataManager.currencyData[currencyKey].GetStringWithDefault("iconString");
        if (!currencyIconKey.IsNullOrEmpty())
        {
            ConfirmButtonText.text = GameDataManager.getLocalizedString("building_build_button_with_price",
                GameDataManager.getLocalizedString(currencyIconKey),
                offer.price.currencyPairs[0].currencyAmount
            );
            UndeadConfirmButtonText.text = GameDataManager.getLocalizedString("building_build_button_with_price",
                GameDataManager.getLocalizedString(currencyIconKey),
                offer.price.currencyPairs[0].currencyAmount
            );
        }

        ConfirmButton.NullSafeSetActive(canAfford);
        UndeadConfirmButton.NullSafeSetActive(!canAfford);

        // set title
        DialogTitleText.text = GameDataManager.getLocalizedString(offer.displayID);
        DialogSubTitleText.text = GameDataManager.getLocalizedString(offer.displaySubtitle);
        DialogMessage.text = GameDataManager.getLocalizedString(offer.displayDesc);
        // When the offer names no image bundle, the sprite is loaded from outpost-dynamic, the
        // same bundle the building slots use.
        DialogImage.SafeSetSpriteAsync(offer.displayImageBundle.IsNullOrEmpty() ? "outpost-dynamic" : offer.displayImageBundle, offer.displayImage);
    }

    private void OnConfirmButtonClicked()
    {
        // we don't want to send the store purchase, we want the server
        // to validate this purchase for free with higher level auth

        // send the upgrade building message
        Building building = ClientAccountData.LocalPlayer.GetBuildingByBuildingKey(_buildingKey);

        if (building.IsNull())
        {
            RxLog.Error("invalid bulding key",
                RxLog.ReportingMethod.LocalAndRemote
            );
            return;
        }

        var manager = CommsManager.Instance;

        RxBuilding_UpgradeRequest request = new RxBuilding_UpgradeRequest();
        // The request carries only the building's uniqueID. The callback separates three outcomes:
        // no response leads to a connection error dialog, success closes this dialog, and
        // rejection shows a failure dialog.
        request.targetId = building.uniqueID;
        manager.RequestServerResponse<RxBuilding_UpgradeResponse>(
            request,
            new CommsManagerNetMessageResponse<RxBuilding_UpgradeResponse>(
                (bool responseReceived, RxBuilding_UpgradeResponse response) =>
                {
                    if (responseReceived)
                    {
                        if (response.success)
                        {
                            // pop ourselves
                            ScreenDirector.Director.PopDialog();
                            // This dialog has already been popped, so the success dialog replaces
                            // it on screen.
                            BasicDialogPresenter.PresentDefaultBasicDialog("building_build_success_title", "building_build_success_message", (basicDialog) =>
                            {
                            }, false);
                        }
                        else
                        {
                            // On rejection this dialog stays open beneath the failure dialog, and
                            // the failure is only logged locally.
                            RxLog.Log("upgrade failure",
                                RxLog.ReportingMethod.LocalOnly
                            );

                            // display failure dialog
                            BasicDialogPresenter.PresentDefaultBasicDialog("building_build_failure_title", "building_build_failure_message", null);
                        }
                    }
                    else
                    {
                        RxLog.Log("upgrade timeout",
                            RxLog.ReportingMethod.LocalOnly
                        );

                        // display failure dialog
                        BasicDialogPresenter.PresentBasicConnectionErrorDialog(null);
                    }
                }
            )
        );
    }

    private void OnUndeadConfirmButtonClicked()
    {
        Building building = ClientAccountData.LocalPlayer.GetBuildingByBuildingKey(_buildingKey);

        if (building.IsNull())
        {
            RxLog.Error("invalid bulding key",
                RxLog.ReportingMethod.LocalAndRemote
            );
            return;
        }

        int buildingLevel = building.GetLevel();
        string levelKey = _buildingKey + "_" + (buildingLevel + 1);
        CSVDataRow buildingLevelData = GameDataManager.buildingLevelsData[levelKey];

        string offerID = buildingLevelData.GetStringWithDefault("upgradeOffer");

        int canBeAffordedTimes = ClientAccountData.LocalPlayer.storeManager.GetNumberOfTimesStoreOfferCanBeAfforded(offerID);
        bool canAfford = canBeAffordedTimes > 0;
        // Affordability is checked again at click time, so if the offer has become affordable
        // since SetData, this click does nothing.
        if (!canAfford)
        {
            var offer = ClientAccountData.LocalPlayer.storeManager.GetStoreOfferForOfferID(offerID);
            var currencyKey = offer.price.currencyPairs[0].currencyKey;

            // Only the first currency pair is compared with the balance in that currency. With a
            // price of 500 and 320 on hand, the contextual store opens for that currency. If that
            // pair is covered but the offer is still unaffordable, the click does nothing.
            long pricePerCurrency = offer.price.currencyPairs[0].currencyAmount;
            long currencyOnHand = ClientAccountData.LocalPlayer.currency.getCurrency(currencyKey);

            // display the contextual store dialog
            if (currencyOnHand < pricePerCurrency)
            {
                // need more currency, display contextual iap dialog
                StorePresenter.PresentStoreContextualDialogForCurrencyID("StoreContextual", currencyKey);
            }
        }
    }
}
