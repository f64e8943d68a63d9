/*
 * Drives one cell of an equipment info view, which shows an item's rarity and picks which equip,
 * unequip and upgrade buttons to show for a hero. setEquipment fills the cell and sets button
 * visibility and interactivity, and it runs again after a successful upgrade so the cell shows the
 * new level. The click handlers read the current item and hero back from equipmentVis and send
 * equip, unequip or upgrade requests through CommsManager. On success they fire refresh events and
 * update tutorial counters. Some flows first open a confirmation or store dialog through
 * ScreenDirector and act only when that dialog calls back.
 */
using Assets.Scripts.Core_Library.Screen_Management;
using static Assets.Scripts.Core_Library.Screen_Management.ScreenDirector;
using Assets.Scripts.Game.Tutorial;
using Messages.equipment;
using Messages.hero;
using System;
using UnityEngine;
using TMPro;
using Messages.store;
using UnityEngine.UI;

namespace Assets.Scripts.Game.EquipmentManagement {
    /// <summary>
    /// A MonoBehaviour cell; all button and text references are Inspector-assigned and may be left
    /// empty, so most uses are null-checked.
    /// </summary>
    public class ItemInfoViewItemCell : MonoBehaviour {
        /// <summary>
        /// Holds the displayed character and item; every click handler reads its data back from
        /// here, so setEquipment must run before any button is pressed.
        /// </summary>
        public EquipmentVis equipmentVis;
        public TextMeshProUGUI rarityText;

        public Button upgradeButton;
        public TextMeshProUGUI upgradeButtonText;
        /// <summary>
        /// Shown in place of upgradeButton when the player cannot afford the upgrade; its click
        /// opens the store flow for the upgrade currency.
        /// </summary>
        public Button undeadUpgradeButton;
        public TextMeshProUGUI undeadUpgradeButtonText;
        public Button equipButton;
        public Button unequipButton;

        /// <summary>
        /// Registers each click handler once, only for buttons that are assigned.
        /// </summary>
        private void Start() {
            if (equipButton != null) {
                equipButton.onClick.AddListener(onEquipButtonClicked);
            }

            if (unequipButton != null) {
                unequipButton.onClick.AddListener(onUnequipButtonClicked);
            }

            if (upgradeButton != null) {
                upgradeButton.onClick.AddListener(onUpgradeButtonClicked);
            }

            if (undeadUpgradeButton != null) {
                undeadUpgradeButton.onClick.AddListener(OnUndeadUpgradeButtonClicked);
            }

        }


        /// <summary>
        /// Refreshes the cell for a character and item, which may be null; it switches the equip
        /// and unequip buttons, sets the upgrade state and the rarity label.
        /// </summary>
        public void setEquipment(Character c, Equipment equipment) {
            if (equipmentVis != null) {
                equipmentVis.setEquipment(c, equipment);
            }

            if(equipment != null && equipment.equippedHeroID != default(RxGukey)) { // equipment is equipped, show unequip instead.
                if(equipButton != null) {
                    equipButton.gameObject.SetActive(false);
                }
                if(unequipButton != null) {
                    unequipButton.gameObject.SetActive(true);
                }
            }
            else { 
                if(equipButton != null) {
                    equipButton.gameObject.SetActive(true);
                    // Only artifacts are locked to an archetype; other items are always
                    // interactable, so a cell reused after an artifact does not keep its previous value.
                    if(equipment != null && !equipment.artifactKey.IsNullOrEmpty()) {
                        // An artifact can be equipped only when its required archetype matches
                        // this character's archetype; otherwise the button stays visible but
                        // disabled.
                        equipButton.interactable = (equipment.GetRequiredArchetype() == c.archetype);
                    }
                    else {
                        equipButton.interactable = true;
                    }
                }

                if(unequipButton != null) {
                    unequipButton.gameObject.SetActive(false);
                }
            }

            // A null item is treated like a maxed one, which also keeps equipment from being
            // dereferenced below. For example, if the max level for the item's stars and slot is
            // 20 and the item is level 20, upgrading is disabled.
            if(equipment == null || equipment.level >= GameDataManager.getMaxLevelForEquipmentOfStars(equipment.stars, equipment.slot)) { 
                // equipment is maxed, disable upgrading, setup for max level.
                if (upgradeButton != null) {
                    upgradeButton.interactable = false;
                }
                // At max level the normal button is kept visible, showing the max-level label, and
                // the undead button is hidden.
                upgradeButton.NullSafeSetActive(true);
                undeadUpgradeButton.NullSafeSetActive(false);
                if (upgradeButtonText != null) {
                    upgradeButtonText.text = GameDataManager.getLocalizedString("equipment_inventory_max_lvl");
                }
            }
            else {
                if (upgradeButton != null) {
                    upgradeButton.interactable = true;
                }

                // Display standard upgrade button or undead button based on player's currency.
                int undeadUnitCosts = equipment.GetUpgradePrice();
                string currencyViewType = equipment.GetUpgradeCurrency();
                // The currency balance is cast to int so it can be compared with the int price.
                int playerCurrencyTotal = (int) ClientAccountData.LocalPlayer.currency.getCurrency(currencyViewType);

                // Example: a price of 500 with a balance of 300 gives false, so the undead button
                // is shown and the normal one is hidden; with a balance of 500 the normal button
                // is shown.
                bool canUpgrade = undeadUnitCosts <= playerCurrencyTotal;
                upgradeButton.NullSafeSetActive(canUpgrade);
                undeadUpgradeButton.NullSafeSetActive(!canUpgrade);

                if (upgradeButtonText != null) {
                    // Both buttons show the same localized cost text, so whichever one is visible
                    // reads the same.
                    upgradeButtonText.text = GameDataManager.getLocalizedString("equipment_inventory_upgrade_cost", equipment.GetUpgradeCostString()) ;
                }
                if (undeadUpgradeButtonText != null) {
                    undeadUpgradeButtonText.text = GameDataManager.getLocalizedString("equipment_inventory_upgrade_cost", equipment.GetUpgradeCostString());
                }
            }

            if(rarityText != null) {
                // Concatenating with string.Empty turns rarity into its string form; a null item
                // clears the label.
                rarityText.text = equipment != null ? string.Empty + equipment.rarity : string.Empty;
            }

        }


        /// <summary>
        /// Opens the unequip confirmation dialog, fills in the cost once the dialog controller
        /// exists, and sends the request only after the player confirms.
        /// </summary>
        private void onUnequipButtonClicked() {
            ScreenDirector.Director.PushDialogWithKey("UnequipConfirm",
                controller => {
                    // The controller is cast with 'as', so this code relies on the
                    // "UnequipConfirm" key producing an UnequipConfirmDialog.
                    UnequipConfirmDialog unequipConfirmDialog = controller as UnequipConfirmDialog;

                    // If the cell has no item, the cost stays 0 and setCost is never called on the
                    // dialog.
                    int unequipCost = 0;
                    Equipment unequipItem = equipmentVis.GetEquipment();
                    if (unequipItem != null)
                    {
                        bool isCrown = unequipItem.IsCrown();
                        // The cost depends on the item's stars, its level and whether it is a
                        // crown.
                        unequipCost = GameDataManager.getUnequipCostForEquipment(unequipItem.stars, unequipItem.level, isCrown);
                        unequipConfirmDialog.setCost(unequipCost);
                    }

                    if (unequipConfirmDialog.confirmButton != null) {
                        // The cost is always checked against the "soft_currency" balance, whatever
                        // the item's upgrade currency is.
                        if (unequipCost <= ClientAccountData.LocalPlayer.currency.getCurrency("soft_currency")) {
                            unequipConfirmDialog.confirmButton.interactable = true;
                        } else {
                            unequipConfirmDialog.confirmButton.interactable = false;
                        }
                    }
                    
                    // The request is sent only from the confirm listener; closing the dialog any
                    // other way sends nothing.
                    unequipConfirmDialog.onDialogConfirmed.AddListener(controller2 => {
                        sendUnequipMessageToServer();
                    });
                });
        }


        /// <summary>
        /// Reads the item from equipmentVis when the player confirms, not when the dialog opened,
        /// and sends its hero and unique ID.
        /// </summary>
        private void sendUnequipMessageToServer() {
            if(equipmentVis.GetEquipment() != null) {
                var m = new RxHero_UnequipEquipmentRequest();
                m.heroId = equipmentVis.GetEquipment().equippedHeroID;
                m.equipmentId = equipmentVis.GetEquipment().uniqueID;

                CommsManager.Instance.RequestServerResponse<RxHero_UnequipEquipmentResponse>( m,
                    new CommsManagerNetMessageResponse<RxHero_UnequipEquipmentResponse>( (receivedResponse, response) => {
                            // receivedResponse false is logged as a timeout; a reply with success
                            // false is logged with the server's reason.
                            if (receivedResponse) { 
                                if(response.success) {
                                    // Fires EquipmentUnequippedEvent and then
                                    // RefreshEquipmentScreenEvent only after the server confirms
                                    // success; the cell is not changed locally.
                                    EventManager.fire(new EquipmentUnequippedEvent());
                                    EventManager.fire(new RefreshEquipmentScreenEvent());
                                }
                                else { 
                                    RxLog.Error("** unequip item error: " + response.failReasonStr);
                                }
                            }
                            else { 
                                RxLog.Error("** unequip item error: timed out");
                            }
                        }
                    )
                );
            }
        }


        /// <summary>
        /// Equips the cell's item on the cell's character. A different item already in the same
        /// slot leads to a confirmation dialog; otherwise the request is sent at once.
        /// </summary>
        private void onEquipButtonClicked() {

            if(equipmentVis.GetEquipment() != null && equipmentVis.GetCharacter() != null) {

                Equipment prevItem = equipmentVis.GetCharacter().getEquipmentInSlot(equipmentVis.GetEquipment().slot);
                // Comparing unique IDs means re-equipping the item already in the slot skips the
                // dialog and takes the direct path.
                if ( prevItem != null && prevItem.uniqueID != equipmentVis.GetEquipment().uniqueID) {
                    ScreenDirector.Director.PushDialogWithKey("EquipmentDestroyConfirm",
                        controller => {
                            EquipmentDestroyConfirmDialog equipmentDestroyConfirmDialog = controller as EquipmentDestroyConfirmDialog;

                            // The destroy option is offered only when the item being replaced has
                            // neither an artifact key nor an ability key.
                            bool showDestroyButton = prevItem.artifactKey.IsNullOrEmpty() && prevItem.abilityKey.IsNullOrEmpty();

                            equipmentDestroyConfirmDialog.setEquipment(prevItem, equipmentVis.GetEquipment(), showDestroyButton);

                            // Confirm path: one equip request with destroyConfirmed set, so the
                            // server deals with the item already in the slot.
                            equipmentDestroyConfirmDialog.onDialogConfirmed.AddListener(controller2 => {
                                CommsManager.Instance.RequestServerResponse<RxHero_EquipEquipmentResponse>( 
                                    new RxHero_EquipEquipmentRequest() { heroId = equipmentVis.GetCharacter().uniqueID, equipmentId = equipmentVis.GetEquipment().uniqueID, slot = equipmentVis.GetEquipment().slot, destroyConfirmed = true },
                                    new CommsManagerNetMessageResponse<RxHero_EquipEquipmentResponse>( (success, response) => {
                                        if (success && response.success) {
                                            TutorialManager.Instance.CountItemEquips();
                                        }
                                        else {
                                            // A null response is logged as "timed out"; otherwise
                                            // the server's reason is logged.
                                            RxLog.Error("** equip equipment error: " + (response != null ? response.failReasonStr : "timed out"));

                                            // The connection error dialog appears only while a
                                            // tutorial script is active; outside the tutorial the
                                            // failure is only logged.
                                            if (TutorialManager.Instance.ScriptIsActive())
                                            {
                                                BasicDialogPresenter.PresentBasicConnectionErrorDialog(LoginManager.ConditionallyLocalizeFailMessage("errormessage_serverfailedrespond"));
                                            }
                                        }
                                    })
                                );
                            });

                            // Replace path: unequip the previous item first, then equip the new
                            // one only if that unequip succeeded, so a failed unequip never leads
                            // to an equip attempt.
                            equipmentDestroyConfirmDialog.onDialogConfirmedReplace.AddListener(controller3 => {
                                CommsManager.Instance.RequestServerResponse<RxHero_UnequipEquipmentResponse>(
                                    new RxHero_UnequipEquipmentRequest() { heroId = equipmentVis.GetCharacter().uniqueID, equipmentId = prevItem.uniqueID },
                                    new CommsManagerNetMessageResponse<RxHero_UnequipEquipmentResponse>( (success1, response1) => {
                                        if (success1 && response1.success) {
                                            CommsManager.Instance.RequestServerResponse<RxHero_EquipEquipmentResponse>( 
                                                new RxHero_EquipEquipmentRequest() { heroId = equipmentVis.GetCharacter().uniqueID, equipmentId = equipmentVis.GetEquipment().uniqueID, slot = equipmentVis.GetEquipment().slot, destroyConfirmed = true },
                                                new CommsManagerNetMessageResponse<RxHero_EquipEquipmentResponse>( (success2, response2) => {
                                                    if (success2 && response2.success) {
                                                        // This is the only equip path in this method that
                                                        // fires RefreshEquipmentScreenEvent itself.
                                                        EventManager.fire(new RefreshEquipmentScreenEvent());
                                                        TutorialManager.Instance.CountItemEquips();
                                                    }
                                                    else {
                                                        RxLog.Error("** equip equipment error: " + (response2 != null ? response2.failReasonStr : "timed out"));

                                                        if (TutorialManager.Instance.ScriptIsActive())
                                                        {
                                                            BasicDialogPresenter.PresentBasicConnectionErrorDialog(LoginManager.ConditionallyLocalizeFailMessage("errormessage_serverfailedrespond"));
                                                        }
                                                    }
                                                })
                                            );
                                        }
                                        else {
                                            // If the unequip step fails, the chain stops here with
                                            // a log entry and no dialog is shown.
                                            RxLog.Error("** equip equipment error: " + (response1 != null ? response1.failReasonStr : "timed out"));
                                        }
                                    } )
                                );
                            });
                        });
                }
                else {
                    // Slot empty or holding this same item: plain equip request without
                    // destroyConfirmed.
                    CommsManager.Instance.RequestServerResponse<RxHero_EquipEquipmentResponse>( 
                        new RxHero_EquipEquipmentRequest() { heroId = equipmentVis.GetCharacter().uniqueID, equipmentId = equipmentVis.GetEquipment().uniqueID, slot = equipmentVis.GetEquipment().slot },
                        new CommsManagerNetMessageResponse<RxHero_EquipEquipmentResponse>( (success, response) => {
                            if (success && response.success) {
                                TutorialManager.Instance.CountItemEquips();
                            }
                            else {
                                // A server rejection is logged; a timeout (success false) is not
                                // logged but still shows the tutorial error dialog.
                                if(success && !response.success) {
                                    RxLog.Error("** equip equipment error: " + response.failReasonStr);
                                }

                                if (TutorialManager.Instance.ScriptIsActive()) {
                                    BasicDialogPresenter.PresentBasicConnectionErrorDialog( LoginManager.ConditionallyLocalizeFailMessage("errormessage_serverfailedrespond"));
                                }
                            }
                        })
                    );
                }
            }
        }


        /// <summary>
        /// Upgrades the cell's item. It records the primary stat value before the request so that
        /// it can show the gain as floating text after the server confirms.
        /// </summary>
        private void onUpgradeButtonClicked() {
            if (equipmentVis.GetEquipment() != null) {

                Equipment equipmentItem = equipmentVis.GetEquipment();
                Character equippedCharacter = null;
                // -1 is the starting value; both branches below overwrite it before the request.
                float baseMod = -1f;
                bool showFullStatMod = false;
                // A hero is looked up only when the item is equipped; otherwise equippedCharacter
                // stays null and the raw stat amount is used.
                if(equipmentItem.equippedHeroID != default(RxGukey)) {
                    equippedCharacter = ClientAccountData.LocalPlayer.getHeroByID(equipmentItem.equippedHeroID, true);
                }
                if(equippedCharacter != null) {
                    // When equipped, the value compared is the item's stat modifier against the
                    // hero's current value of the target stat, and showFullStatMod marks this
                    // case.
                    baseMod = equipmentItem.getStatMod(equippedCharacter.getStatByType(equipmentItem.primaryStat.targetStat));
                    showFullStatMod = true;
                }
                else {
                    baseMod = equipmentItem.primaryStat.statAmount;
                }
                var m = new RxEquipment_UpgradeEquipmentRequest();
                m.equipmentID = equipmentItem.uniqueID;
                CommsManager.Instance.RequestServerResponse<RxEquipment_UpgradeEquipmentResponse>( m,
                    new CommsManagerNetMessageResponse<RxEquipment_UpgradeEquipmentResponse>( (success, response) => {
                        // Only the success flag is checked here; response.success is not read.
                        if(success) {
                            // equipmentItem is the instance captured before the request; a chat
                            // event goes to all chats when it is now max level and its stars reach
                            // the threshold from game definitions.
                            if( equipmentItem.IsMaxLevel() && (equipmentItem.stars >= GameDataManager.gameDefs.GetInt("chatEvent_equipmentMaxStarsThreshold")) ) {
                                ClientAccountData.LocalPlayer.ChatManager.SendSpecialEventToAllChats(ChatSpecialEvent.FactorySpecialEventforEquipmentMax(equipmentItem, ClientAccountData.LocalPlayer.AccountName, ClientAccountData.LocalPlayer.NorlarioGukey.ToString()));
                            }
                            EventManager.fire(new RefreshEquipmentScreenEvent());
                            String floatyText = string.Empty;
                            if(!equipmentItem.abilityKey.IsNullOrEmpty()) {
                                AbilityUpgrade upgrade = equipmentItem.GetCurrentAbilityUpgrade();
                                if(upgrade != null) {
                                    // For ability items the current ability upgrade's name starts
                                    // the text, on its own line.
                                    floatyText = upgrade.name + "\n";
                                }
                            }
                            // Items whose primary stat is of type ability add no numeric gain.
                            if(baseMod != -1f && equipmentItem.primaryStat.equipmentStatType != RxEquipment_StatType.ability) {
                                float newMod = baseMod;
                                if(equippedCharacter != null) {
                                    newMod = equipmentItem.getStatMod(equippedCharacter.getStatByType(equipmentItem.primaryStat.targetStat));
                                }
                                else {
                                    newMod = equipmentItem.primaryStat.statAmount;
                                }
                                // A gain is shown as a percentage when the target stat is a
                                // percentage stat, or when the item is not equipped and its stat
                                // is a percentage of base.
                                if(Character.isStatPercentage(equipmentItem.primaryStat.targetStat) ||
                                    (showFullStatMod == false && equipmentItem.primaryStat.isStatPercentageOfBase())) {
                                    // Example: baseMod 0.12 and newMod 0.15 give Math.Round(15 -
                                    // 12) = 3, shown as "+3% " plus the localized stat name.
                                    int diff = (int) Math.Round(((newMod*100) - (baseMod*100)));
                                    floatyText += "+" + diff + "% " + GameDataManager.getLocalizedString("statname_" + equipmentItem.primaryStat.targetStat);
                                }
                                else {
                                    // Flat gains are truncated to int, so 40.0 to 47.6 shows "+7".
                                    float diff = newMod - baseMod;
                                    string diffStr = ""+((int) diff);
                                    // For Speed a gain under 1 would truncate to 0, so one decimal
                                    // is kept instead: a gain of 0.4 shows "+0.4".
                                    if(((int) diff) == 0 && equipmentItem.primaryStat.targetStat == Character.StatType.Speed) {
                                        diffStr = ""+Math.Round(diff, 1);
                                    }
                                    floatyText += "+" + diffStr + " " + GameDataManager.getLocalizedString("statname_" + equipmentItem.primaryStat.targetStat);
                                }
                            }
                            // Floating text is created only when there is an ability name or a
                            // stat gain to show.
                            if(floatyText != string.Empty) {
                                FloatyTextPrefab floaty = FloatyTextManager.instance.factory(FloatyTextManager.FloatyTextType.Normal, floatyText);
                                if(floaty != null) {
                                    // Placed 45 units above the upgrade button, then reparented to
                                    // this cell; the true argument keeps its world position.
                                    floaty.attachToGameObject(upgradeButton.gameObject, new Vector3(0f, 45f, 0f));
                                    floaty.transform.SetParent(transform, true);
                                }
                            }

                            Equipment reloadedEquip = equipmentItem;
                            // Re-runs setEquipment on the same item so the buttons, cost text and
                            // max-level state show the new level.
                            setEquipment(equipmentVis.GetCharacter(), reloadedEquip);

                            // check for any abilities, if there are any, reload.
                            if(equipmentItem.abilityKey != null && equipmentItem.abilityKey != string.Empty &&
                                equippedCharacter != null) {
                                // Abilities are reloaded only for ability items that are equipped
                                // on a hero.
                                equippedCharacter.reloadAbilities();
                            }

                            // Counts the upgrade for the tutorial only on the success path.
                            TutorialManager.Instance.CountItemUpgrades();
                        }
                        else {
                            // A null response is logged as "timed out"; in every failure case the
                            // basic connection error dialog is shown.
                            RxLog.Error("** Failed to upgrade item: " + equipmentVis.GetEquipment().name + "  reason = " + (response != null ? response.failReasonStr : "timed out"));
                            BasicDialogPresenter.PresentBasicConnectionErrorDialog();
                        }
                    })
                );
            }
        }

        /// <summary>
        /// Recomputes price and balance at click time instead of using the values from
        /// setEquipment.
        /// </summary>
        private void OnUndeadUpgradeButtonClicked() {
            String currencyViewType = equipmentVis.GetEquipment().GetUpgradeCurrency();
            long undeadUnitCosts = equipmentVis.GetEquipment().GetUpgradePrice();
            // An empty or null currency ID gives a balance of -1, so any non-negative price counts
            // as not enough.
            long playerCurrencyTotal = currencyViewType.IsNullOrEmpty() ? -1 : ClientAccountData.LocalPlayer.currency.getCurrency(currencyViewType);
            
            bool hasEnough = (playerCurrencyTotal >= undeadUnitCosts);
            if (!hasEnough) { // Some currencies don't have funds entered, exclude them from triggering purchase flow and go straight to fail flow.
                // Opens the contextual store for that currency; if no store dialog controller
                // comes back (null), a basic insufficient-currency dialog is shown instead.
                StorePresenter.PresentStoreContextualDialogForCurrencyID("StoreContextual", currencyViewType, (storeContextualDialogController) => {
                    if (storeContextualDialogController == null) {
                        BasicDialogPresenter.PresentDefaultBasicDialog("equipment_inventory_upgrade", "insufficient_currency", null);
                    }
                }, null);
            }
        }
    }

}
