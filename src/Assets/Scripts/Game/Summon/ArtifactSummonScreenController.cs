/*
 * Drives the artifact summon screen. It registers inventory, store and currency event listeners,
 * wires the summon, undead-summon and convert-to-dust buttons, and shifts the camera to suit the
 * screen's aspect ratio. Every path reads the summon offer ID currently selected in the items
 * panel, and SetSummonButtonVisibility uses how many times that offer can be afforded to choose
 * between the normal summon button and the undead one. Summon checks inventory limits and sends a
 * purchase request; a successful response becomes a list of inventory items that the results panel
 * reveals one by one. A contextual-offer callback can set _summonButtonsLocked, which holds back
 * button updates and disables selection and closing until the delayed offer handling has run.
 */
using Assets.Scripts.Core_Library.Screen_Management;
using Engine.Network;
using Messages.store;
using Messages.equipment;
using Messages.item;
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using TMPro;

using Assets.Scripts.Game.EquipmentManagement;
using System.Linq;

namespace Assets.Scripts.Game.Summon
{
    /// <summary>
    /// Screen controller whose BeginScreen/EndScreen pair adds and removes the event listeners, so
    /// event handlers only run while the screen is up.
    /// </summary>
    public class ArtifactSummonScreenController : ScreenController
    {
        /// <summary>
        /// Supplies the selected summon offer ID and reports selections through the callback set in
        /// BeginScreen.
        /// </summary>
        public EquipmentSummonScreen_ItemsPanel itemsPanel;
        /// <summary>
        /// Reveals summoned items; its current item is the one convert-to-dust sells.
        /// </summary>
        public ArtifactSummonScreen_ResultsPanel resultsPanel;
        public TextMeshProUGUI equipmentCountText;
        public TextMeshProUGUI jewelCountText;

        [RequiredForScreen]
        public Button closeButton;

        /// <summary>
        /// Shown when the selected offer can be afforded at least once.
        /// </summary>
        public Button summon1Button;
        public TextMeshProUGUI summon1ButtonText;
        /// <summary>
        /// Shown in place of summon1Button when the offer cannot be afforded; its click explains
        /// which currency is short.
        /// </summary>
        public Button undeadSummon1Button;
        public TextMeshProUGUI undeadSummon1ButtonText;

        /// <summary>
        /// Only visible while summon results are on screen, because it sells the item the results
        /// panel is showing.
        /// </summary>
        public Button convertToDustButton;

        public Animator summonVFXAnimator;
        public GameObject coreSelectVFX;

        public Camera summonCamera;

        /// <summary>
        /// True while a contextual offer is pending; while set, a summon response leaves button
        /// visibility alone so the offer flow can restore it afterwards.
        /// </summary>
        private bool _summonButtonsLocked = false;
        
        public override void BeginScreen()
        {
            // Listeners must match the removals in EndScreen one for one, or handlers would keep
            // firing after the screen closes.
            EventManager.addListener<InventoryDataChangeMessage>(OnInventoryDataChangeMessage);
            EventManager.addListener<StoreOfferRequestCompletedMessage>(OnStoreOfferRequestCompletedMessage);
            EventManager.addListener<AccountCurrencyData.Updated>(OnAccountCurrencyUpdated);

            // The summon button always requests at most one summon.
            summon1Button.onClick.AddListener(() => Summon(1) );
            undeadSummon1Button.onClick.AddListener(OnUndeadSummonButtonClicked);
            convertToDustButton.onClick.AddListener(OnConvertToDust);

            // Hidden at start because there is no result item to convert yet.
            convertToDustButton.NullSafeSetActive(false);

            resultsPanel.gameObject.SetActive(false);
            // After the player confirms the results, the buttons are recomputed, since the
            // purchase may have changed what can be afforded.
            resultsPanel.SetConfirmCallback(() =>
            {
                SetSummonButtonVisibility();
            });

            // The second flag decides between summoning at once and just selecting an offer for
            // preview.
            itemsPanel.SetOnSelectCallback((allowMulti, summon) =>
            {
                if (summon)
                {
                    Summon(1);
                }
                else
                {
                    string offerId = itemsPanel.GetSummonOfferId();
                    // With an offer selected, price text and buttons are refreshed and any earlier
                    // result display is torn down so the new selection starts from a clean state.
                    if (offerId.NonNull())
                    {
                        RefreshSummonButtonText();
                        SetSummonButtonVisibility();
                        resultsPanel.StopShowingArtifactsInSequence();
                        resultsPanel.gameObject.SetActive(false);
                        convertToDustButton.NullSafeSetActive(false);

                        // The reset trigger returns the summon animation to idle, and Clear
                        // followed by Play restarts every particle system under the core-select
                        // effect from empty.
                        summonVFXAnimator.SetTrigger("summon_reset");
                        foreach (var ps in coreSelectVFX.GetComponentsInChildren<ParticleSystem>())
                        {
                            ps.Clear();
                            ps.Play();
                        }
                    }
                    else
                    {
                        SetSummonButtonVisibility();
                    }
                }
            });

            // Fills the count labels at once rather than waiting for the first inventory change
            // event.
            UpdateArtifactCounts();


            // Adjust camera based on aspect ratio
            float ratio = Screen.width / (float)Screen.height;
            float basePosition = 120f;
            float baseRotation = 8f;
            float targetResRatio = 1.77f;

            Vector3 lookAt = summonCamera.transform.forward;

            // Forward is negated so a positive factor, which comes from narrower screens, pulls
            // the camera backwards.
            lookAt *= -1;

            {
                // The offset is added to the current local position, not to a stored base
                // position.
                summonCamera.transform.localPosition += lookAt * (basePosition) * (1.0f - ratio / targetResRatio);

                summonCamera.transform.localRotation = Quaternion.Euler(summonCamera.transform.localRotation.eulerAngles - new Vector3(0, baseRotation, 0) * (1.0f - ratio / targetResRatio));

            }
        }

        /// <summary>
        /// Only the event listeners are removed here; the button and panel callbacks stay attached
        /// to their components.
        /// </summary>
        public override void EndScreen()
        {
            EventManager.removeListener<InventoryDataChangeMessage>(OnInventoryDataChangeMessage);
            EventManager.removeListener<StoreOfferRequestCompletedMessage>(OnStoreOfferRequestCompletedMessage);
            EventManager.removeListener<AccountCurrencyData.Updated>(OnAccountCurrencyUpdated);
        }

        /// <summary>
        /// Builds the price label from the first currency pair of the selected offer. If the
        /// currency has no icon string, the labels are left unchanged. Both summon buttons get
        /// identical text.
        /// </summary>
        private void RefreshSummonButtonText()
        {
            string offerId = itemsPanel.GetSummonOfferId();
            if (offerId.NonNull())
            {
                RxStore_OfferItem offer = ClientAccountData.LocalPlayer.storeManager.GetStoreOfferForOfferID(offerId);

                // Only pair zero is shown, even when the offer has a second price pair.
                string currencyKey = offer.price.currencyPairs[0].currencyKey;
                string currencyIconString = GameDataManager.currencyData[currencyKey].GetStringWithDefault("iconString");
                if (!currencyIconString.IsNullOrEmpty())
                {
                    summon1ButtonText.text = GameDataManager.getLocalizedString("summon_button_with_price", GameDataManager.getLocalizedString(currencyIconString), offer.price.currencyPairs[0].currencyAmount);
                    undeadSummon1ButtonText.text = GameDataManager.getLocalizedString("summon_button_with_price", GameDataManager.getLocalizedString(currencyIconString), offer.price.currencyPairs[0].currencyAmount);
                }
            }
        }

        /// <summary>
        /// Simulates a click on the first button under the items panel whose GameObject name
        /// matches exactly; if none matches, nothing happens.
        /// </summary>
        public void SelectSummonItem(string summonItemObjName)
        {

            Button[] buttons = itemsPanel.gameObject.GetComponentsInChildren<Button>();
            foreach (Button btn in buttons)
            {
                string buttonName = btn.gameObject.name;
                if (buttonName.Equals(summonItemObjName))
                {
                    btn.onClick.Invoke();
                    // Stops after the first match so duplicate names cannot trigger two
                    // selections.
                    break;
                }
            }
        }

        /// <summary>
        /// A finished store request can change affordability, so the visible summon button is
        /// recomputed.
        /// </summary>
        private void OnStoreOfferRequestCompletedMessage(StoreOfferRequestCompletedMessage msg)
        {
            SetSummonButtonVisibility();
        }

        private void OnInventoryDataChangeMessage(InventoryDataChangeMessage message)
        {
            UpdateArtifactCounts();
        }

        /// <summary>
        /// Currency changes only refresh the price text; button visibility is updated by the store
        /// and inventory paths.
        /// </summary>
        private void OnAccountCurrencyUpdated(AccountCurrencyData.Updated message)
        {
            RefreshSummonButtonText();
        }

        /// <summary>
        /// Writes "current/limit" style labels using the soft inventory limit; the jewel label is
        /// optional and skipped when not assigned.
        /// </summary>
        private void UpdateArtifactCounts()
        {
            InventoryData invData = ClientAccountData.LocalPlayer.GetInventoryData();
            equipmentCountText.NullSafeSetActive(true);
            equipmentCountText.text = GameDataManager.getLocalizedString("equipment_max", InventoryData.GetCurrentNumItems(RxItem_InventoryType.Equipment), invData.GetInventoryLimit(RxItem_InventoryType.Equipment));
            if (jewelCountText != null)
            {
                jewelCountText.NullSafeSetActive(true);
                jewelCountText.text = GameDataManager.getLocalizedString("jewel_max", InventoryData.GetCurrentNumItems(RxItem_InventoryType.Jewel), invData.GetInventoryLimit(RxItem_InventoryType.Jewel));
            }
        }

        /// <summary>
        /// Three states: no offer selected hides both buttons; an offer affordable at least once
        /// shows the normal button, made interactable again after a summon disabled it; an
        /// unaffordable offer shows only the undead button.
        /// </summary>
        private void SetSummonButtonVisibility()
        {
            string offerId = itemsPanel.GetSummonOfferId();
            if (!offerId.IsNullOrEmpty())
            {
                int timesUsable = GetTimesUsableForSummonArtifactRequest(offerId);
                if (timesUsable > 0)
                {
                    summon1Button.NullSafeSetActive(true);
                    summon1Button.interactable = true;
                    undeadSummon1Button.NullSafeSetActive(false);
                }
                else
                {
                    summon1Button.NullSafeSetActive(false);
                    undeadSummon1Button.NullSafeSetActive(true);
                }
            }
            else
            {
                summon1Button.NullSafeSetActive(false);
                undeadSummon1Button.NullSafeSetActive(false);
            }
        }

        /// <summary>
        /// Runs the whole summon request. It resets earlier results, checks affordability, then the
        /// hard inventory limit, then the soft limit, and only sends the purchase when all pass.
        /// The checks fail in that order with different dialogs, and an empty offer ID does nothing
        /// at all.
        /// </summary>
        private void Summon(int maxQuantity)
        {
            resultsPanel.StopShowingArtifactsInSequence();
            resultsPanel.gameObject.SetActive(false);
            // Cleared at the start of each summon so a lock from an earlier contextual offer
            // cannot block button updates for this response.
            _summonButtonsLocked = false;
            string offerId = itemsPanel.GetSummonOfferId();
            if(offerId.NonNull())
            {
                int timesUsable = GetTimesUsableForSummonArtifactRequest(offerId);
                if(timesUsable > 0)
                {
                    // Clamps the count to maxQuantity. Math.Max(timesUsable, 2) is at least 2, so
                    // with maxQuantity 1, as every caller passes, quantity is always 1 and the
                    // single-purchase branch below is taken with a 10 second timeout.
                    int quantity = Math.Min(Math.Max(timesUsable, 2), maxQuantity);
                    // Check capacity
                    int currentEquipment = InventoryData.GetCurrentNumItems(RxItem_InventoryType.Equipment);
                    int inventoryHardLimit = ClientAccountData.LocalPlayer.GetInventoryData().GetInventoryHardLimit(RxItem_InventoryType.Equipment);
                    // At or above the hard limit, no purchase of extra capacity is offered and the
                    // inventory-full dialog is shown instead.
                    if (currentEquipment < inventoryHardLimit)
                    {
                        int inventoryLimit = ClientAccountData.LocalPlayer.GetInventoryData().GetInventoryLimit(RxItem_InventoryType.Equipment);
                        // Between the soft and hard limits, the player is offered more capacity
                        // when the inventory allows it, otherwise gets the full-inventory dialog.
                        if (currentEquipment < inventoryLimit)
                        {
                            summonVFXAnimator.SetTrigger("summon_activate");

                            // Track the summon purchase offer ID
                            RxLog.Log("summon purchase offer " + offerId, RxLog.ReportingMethod.LocalOnly);

                            // Single or multi purchase
                            RxStore_PurchaseOfferRequest purchaseRequest;
                            // Single summons take 10 seconds, need to scale the server timeout with the quantity
                            float timeout = 10;
                            // A multi request carries purchaseCount and the MultiSummon
                            // transaction type and doubles the timeout to 20 seconds.
                            if (quantity > 1)
                            {
                                // Multi summon will always have double the animation time so multiply by 2
                                timeout *= 2.0f;
                                purchaseRequest = new RxStore_MultiPurchaseOfferRequest()
                                {
                                    offerID = offerId,
                                    transactionType = RxItem_TransactionType.MultiSummon,
                                    telemetryContext = Messages.telemetry.RxTelemetry_TelemetryPurchaseContext.SUMMON,
                                    purchaseCount = quantity
                                };
                            }
                            else
                            {
                                purchaseRequest = new RxStore_PurchaseOfferRequest()
                                {
                                    offerID = offerId,
                                    transactionType = RxItem_TransactionType.Summon,
                                    telemetryContext = Messages.telemetry.RxTelemetry_TelemetryPurchaseContext.SUMMON
                                };
                            }

                            // Registered before the request is sent so a contextual offer raised
                            // by this purchase is caught. It locks the buttons, item selection and
                            // close button, then handles the offer after a delay.
                            ClientAccountData.LocalPlayer.storeManager.SetContextualOfferTriggeredCallback((contextualOfferID) =>
                            {
                                _summonButtonsLocked = true;
                                itemsPanel.SetEnableSelection(false);
                                closeButton.interactable = false;

                                StartCoroutine(WaitThenHandleContextualOffer(contextualOfferID));
                            });

                            // The callback's first flag is transport success, while resp.success
                            // is the server's own verdict; each failure gets its own dialog.
                            CommsManager.Instance.RequestServerResponse(
                            purchaseRequest,
                            (bool success, RxStore_PurchaseOfferResponse resp) =>
                            {
                                if (success)
                                {
                                    if (resp.success)
                                    {
                                        // The delivered count is equipment plus jewel rewards. A
                                        // mismatch with the requested quantity is reported
                                        // remotely, but the rewards are still shown.
                                        int responseQuantity = resp.rewards.equipmentRewards.Count + resp.rewards.jewelRewards.Count;
                                        RxLog.Log("summon quantity request " + quantity + "  response " + responseQuantity);

                                        if (quantity != responseQuantity)
                                        {
                                            Dictionary<string, string> logParams = new Dictionary<string, string>();
                                            logParams["requestQuantity"] = quantity.ToString();
                                            logParams["responseQuantty"] = responseQuantity.ToString();
                                            RxLog.Error("summon quantity mismatch", RxLog.ReportingMethod.LocalAndRemote, logParams);
                                        }
                                        OnSummonArtifactResponseMessage(resp);
                                    }
                                    else
                                    {
                                        BasicDialogPresenter.PresentDefaultBasicDialog("error", resp.failReasonStr);
                                    }
                                }
                                else
                                {
                                    BasicDialogPresenter.PresentBasicConnectionErrorDialog();
                                }
                            }, true, timeout);

                            // Disabled right after sending to block repeat taps;
                            // SetSummonButtonVisibility turns it back on once a response arrives
                            // or the results are confirmed.
                            summon1Button.interactable = false;
                            resultsPanel.StopShowingArtifactsInSequence();
                            undeadSummon1Button.NullSafeSetActive(false);
                        }
                        else if(ClientAccountData.LocalPlayer.GetInventoryData().CanAddInventoryCapacity(RxItem_InventoryType.Equipment))
                        {
                            // The dialog is set up for equipment capacity through the callback
                            // that receives the created dialog controller.
                            ScreenDirector.Director.PushDialogWithKey("BuyInventoryCapacityDialog",
                                (ScreenDialogController sdc) =>
                                {
                                    BuyInventoryCapacityDialogController buyInventoryController = (BuyInventoryCapacityDialogController)sdc;
                                    buyInventoryController.SetInventoryType(RxItem_InventoryType.Equipment);
                                }
                            );
                        }
                        else
                        {
                            BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString("inactive_hero_inventory_full_title"), GameDataManager.getLocalizedString("inactive_hero_inventory_full_message"));
                        }
                    }
                    else
                    {
                        BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString("inactive_hero_inventory_full_title"), GameDataManager.getLocalizedString("inactive_hero_inventory_full_message"));
                    }
                }
                else
                {
                    BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString("insufficient_currency"), GameDataManager.getLocalizedString("summon_error_insufficient_currency_generic"));
                }
            }
        }

        /// <summary>
        /// Converts reward data into inventory items, equipment first then jewels, hands them to
        /// the results panel and plays the burst animation. A response that is null, failed, or has
        /// no rewards produces a generic error dialog.
        /// </summary>
        void OnSummonArtifactResponseMessage(RxStore_PurchaseOfferResponse msg)
        {
            if (msg.NonNull() && msg.success)
            {
                // If response is empty...something has gone horribly wrong
                if (msg.rewards.equipmentRewards.Count == 0 && msg.rewards.jewelRewards.Count == 0)
                {
                    BasicDialogPresenter.PresentDefaultBasicDialog("Error", "Something went wrong");
                    return;
                }

                bool foundNemeanArtifact = false;
                List<InventoryItem> items = new List<InventoryItem>();
                foreach (var equipment in msg.rewards.equipmentRewards)
                {
                    InventoryItem item = InventoryItem.factory(equipment);
                    items.Add(item);
                }

                foreach (var jewel in msg.rewards.jewelRewards)
                {
                    InventoryItem item = InventoryItem.factory(jewel);
                    items.Add(item);
                }

                // The dust button only appears once there are items on display to sell.
                if(items.Count > 0)
                {
                    resultsPanel.Show(items);
                    convertToDustButton.NullSafeSetActive(true);
                }

                // Skipped while a contextual offer holds the lock; WaitThenHandleContextualOffer
                // restores visibility through its completion callback.
                if (!_summonButtonsLocked)
                {
                    SetSummonButtonVisibility();
                }

                if (foundNemeanArtifact)
                {
                    summonVFXAnimator.SetTrigger("summon_burst_sp");
                }
                else
                {
                    summonVFXAnimator.SetTrigger("summon_burst");
                }

                // Counts are refreshed here as well as on inventory events so the labels match the
                // rewards just shown.
                UpdateArtifactCounts();
            }
            else
            {
                BasicDialogPresenter.PresentDefaultBasicDialog("Error", "Something went wrong");
            }
        }

        private void CheckForContextualOfferTrigger(Character hero)
        {
            if (!_summonButtonsLocked)
            {
                List<RxStore_ContextualOffer> contextualOffers = ClientAccountData.LocalPlayer.storeManager.ContextualOffers();
                foreach (var offer in contextualOffers)
                {
                    string actionTriggers = offer.actionTriggers;

                    if (actionTriggers.NonNull())
                    {
                        string[] triggers = actionTriggers.Split(',');
                        foreach (var trigger in triggers)
                        {
                            string[] elements = trigger.Split(' ');
                            string type = elements[0];
                            if (type == "AddHero")
                            {
                                string element = elements[2];
                                Character.Element heroElement = Character.elementFromString(element);
                                if (heroElement == hero.element)
                                {
                                    string stars = elements[1];
                                    int numStars = int.Parse(stars);
                                    if (hero.stars >= numStars)
                                    {
                                        _summonButtonsLocked = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Waits a configurable delay (default 2 seconds) so the summon animation can play, then
        /// passes the offer to the store manager.
        /// </summary>
        private IEnumerator WaitThenHandleContextualOffer(string contextualOfferID)
        {
            // give enough time to play summon animation
            float delaySeconds = GameDataManager.gameDefs.GetFloat("summon_contextual_offer_delay_seconds", 2.0f);
            yield return new WaitForSeconds(delaySeconds);

            ClientAccountData.LocalPlayer.storeManager.HandleContextualOffer(
                contextualOfferID,
                () =>
                {
                    SetSummonButtonVisibility();
                }
            );

            // The lock and the disabled controls are released as soon as HandleContextualOffer
            // returns, not when its completion callback runs.
            _summonButtonsLocked = false;
            itemsPanel.SetEnableSelection(true);
            closeButton.interactable = true;
        }

        /// <summary>
        /// The number of times the offer can be afforded, as reported by the store manager; zero or
        /// less means it cannot be bought now.
        /// </summary>
        private static int GetTimesUsableForSummonArtifactRequest(string storeOfferId)
        {
            int usage = ClientAccountData.LocalPlayer.storeManager.GetNumberOfTimesStoreOfferCanBeAfforded(storeOfferId);

            return usage;
        }

        /// <summary>
        /// Handles a click while the offer is unaffordable by working out what is short. If the
        /// primary currency is short and there is a second price pair that is also short, it names
        /// the second currency; if only the primary is short, it opens the store dialog for that
        /// currency; if the primary is enough, it reports the second pair's currency as the missing
        /// items.
        /// </summary>
        private void OnUndeadSummonButtonClicked()
        {
            // Determine the currency needed for the purchase.
            string summonOfferId = itemsPanel.GetSummonOfferId();
            if (summonOfferId.NonNull())
            {
                RxStore_OfferItem offer = ClientAccountData.LocalPlayer.storeManager.GetStoreOfferForOfferID(summonOfferId);
                string primaryOfferCurrencyKey = offer.price.currencyPairs[0].currencyKey;
                // The original magnitude of the currency cost will never change.
                long offerMagnitude = offer.price.currencyPairs[0].currencyAmount;
                long primaryCurrencyMagnitude = ClientAccountData.LocalPlayer.currency.getCurrency(primaryOfferCurrencyKey);

                // Determine how to handle the dialog - prompt for more items or prompt for more currency.
                if (primaryCurrencyMagnitude < offerMagnitude)
                {
                    // Offers with a single price pair skip this check and go straight to the store
                    // dialog.
                    if (offer.price.currencyPairs.Count > 1)
                    {
                        string secondaryOfferCurrencyKey = offer.price.currencyPairs[1].currencyKey;
                        long secondaryOfferMagnitude = offer.price.currencyPairs[1].currencyAmount;
                        long secondaryCurrencyMagnitude = ClientAccountData.LocalPlayer.currency.getCurrency(secondaryOfferCurrencyKey);
                        if (secondaryCurrencyMagnitude < secondaryOfferMagnitude)
                        {
                            // Complain about insufficient secondary items.
                            string currencyTitleKey = GameDataManager.currencyData[secondaryOfferCurrencyKey].GetStringWithDefault("titlePlural");
                            string localizedCurrencyTitle = GameDataManager.getLocalizedString(currencyTitleKey);
                            BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString("summon_error_insufficient_items_title"),
                                GameDataManager.getLocalizedString("summon_error_insufficient_items_message", localizedCurrencyTitle),
                                null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
                            // Returns so the store dialog is not stacked on top of this message.
                            return;
                        }
                    }
                    // Fallthrough -- assume the secondary currency is sufficient and display the purchase popup.
                    StorePresenter.PresentStoreContextualDialogForCurrencyID("StoreContextual", primaryOfferCurrencyKey);
                }
                else
                {
                    // Complain about the insufficient secondary items.
                    string currencyTitleKey = GameDataManager.currencyData[offer.price.currencyPairs[1].currencyKey].GetStringWithDefault("titlePlural");
                    string localizedCurrencyTitle = GameDataManager.getLocalizedString(currencyTitleKey);
                    BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString("summon_error_insufficient_items_title"),
                        GameDataManager.getLocalizedString("summon_error_insufficient_items_message", localizedCurrencyTitle),
                        null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
                }
            }
        }
        
        /// <summary>
        /// Sells the item the results panel is currently showing, after a confirmation dialog. The
        /// detail text depends on whether the item is an artifact (equipment with an artifact key),
        /// a crown, or a jewel; other items get empty details.
        /// </summary>
        private void OnConvertToDust()
        {
            if (resultsPanel.isActiveAndEnabled)
            {
                InventoryItem item = resultsPanel.GetCurrentItem();
                if (item != null)
                {
                    string sellPrice = item.GetSellPriceString();
                    string confirmText = GameDataManager.getLocalizedString("dust_crown_confirm", sellPrice);
                    string details = string.Empty;
                    if (item is Equipment)
                    {
                        Equipment e = item as Equipment;
                        if (!e.artifactKey.IsNullOrEmpty())
                        {
                            details = GameDataManager.getLocalizedString("dust_artifact_for", sellPrice);
                        }
                        else if (e.IsCrown())
                        {
                            details = GameDataManager.getLocalizedString("dust_crown_for", sellPrice);
                        }
                    }
                    else if (item is Jewel)
                    {
                        details = GameDataManager.getLocalizedString("dust_crown_jewel_for", sellPrice);
                    }

                    BasicDialogPresenter.PresentBasicDialog("BasicDialog02",
                        "convert_to_dust", details, false, true, confirmText,
                        "default_dialog_cancel_button_title", true, (BasicDialogController basicDialog) =>
                        {
                            basicDialog.onDialogConfirmed.AddListener((ScreenDialogController sdc) =>
                            {
                                // The sell request holds just the one unique ID captured when the
                                // dialog was built, so it sells that item even if the panel has
                                // moved on to another.
                                var request = new RxItem_SellItemsRequest();

                                request.itemIDs = new List<RxGukey>();
                                request.itemIDs.Add(item.uniqueID);

                                CommsManager.Instance.RequestServerResponse(request, (bool success, RxItem_SellItemsResponse response) =>
                                {
                                    // Both the transport and the server must succeed before the
                                    // results and dust button are hidden; otherwise an error is
                                    // logged and shown.
                                    if (success && response.success)
                                    {
                                        resultsPanel.NullSafeSetActive(false);
                                        convertToDustButton.NullSafeSetActive(false);
                                    }
                                    else
                                    {
                                        RxLog.Error("** sell equipment error");
                                        BasicDialogPresenter.PresentBasicConnectionErrorDialog(GameDataManager.getLocalizedString("errormessage_failedsellingitem"));
                                    }
                                }, true, 30f);
                            });

                        },
                        false);
                }
            }
        }
    }
}
