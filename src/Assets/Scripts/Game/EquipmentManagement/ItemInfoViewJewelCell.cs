/*
 * Jewel slot row inside an item info view: SetInfo binds it to an owning ItemInfoView, a slot
 * number and a jewel type, and setJewel then decides which of the equip, replace, unequip and two
 * upgrade buttons apply to the slot's jewel. Equip and replace both fire an event that opens the
 * inventory jewel list for this slot. Unequip goes through a confirm dialog that checks soft
 * currency before a server request is sent. An upgrade is sent straight to the server, and on
 * success the cell refreshes the screen, floats a text with the gain and redraws itself. SetInfo
 * must be called before setJewel, because without an owner no buttons are shown.
 */
using Assets.Scripts.Core_Library;
using Assets.Scripts.Core_Library.Screen_Management;
using Engine.Network;
using Messages.equipment;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Game.EquipmentManagement
{
    public class ItemInfoViewJewelCell : JewelVis
    {
        // buttons
        public Button   equipButton;
        /// <summary>
        /// Shown only for a filled slot, it opens the same jewel list as equipButton and is
        /// interactable only when the player holds a jewel of this slot's type.
        /// </summary>
        public Button   replaceButton;
        public Button   unequipButton;
        /// <summary>
        /// For a filled slot exactly one of upgradeButton and undeadUpgradeButton is shown: this
        /// one when the jewel is below max level and the player can pay the upgrade price.
        /// </summary>
        public Button   upgradeButton;
        public TextMeshProUGUI upgradeButtonText;
        /// <summary>
        /// Shown instead of upgradeButton when the jewel is at max level or the price is
        /// unaffordable; it shows the same cost text.
        /// </summary>
        public Button undeadUpgradeButton;
        public TextMeshProUGUI undeadUpgradeButtonText;

        // remote response
        static CommsManagerNetMessageResponse<RxEquipment_UnequipJewelResponse>     onUnequipJewelResponse;

        // state
        private ItemInfoView                owner;
        /// <summary>
        /// Slot index within the owner's item, set by SetInfo and passed to the owner and the list
        /// event when equipping.
        /// </summary>
        private int                         slotNum;
        /// <summary>
        /// Type the slot accepts; used to count the player's matching jewels and to label an empty
        /// slot.
        /// </summary>
        private RxEquipment_JewelType       jewelType;

        // color
        public  Color       selectedColor = Color.black;
        /// <summary>
        /// Colour restored on deselection; it is a fixed white, not a value read from
        /// backgroundImage.
        /// </summary>
        private Color       originalColor = Color.white;
        public  Image       backgroundImage;

        /// <summary>
        /// Hides every button before wiring the listeners, so none shows until setJewel decides.
        /// replaceButton shares the equip handler because both open the jewel list for this slot.
        /// </summary>
        private void Awake()
        {
            resetButtons();

            if (equipButton != null)
            {
                equipButton.onClick.AddListener(onEquipButtonClicked);
            }
            if (unequipButton != null)
            {
                unequipButton.onClick.AddListener(onUnequipButtonClicked);
            }
            if (replaceButton != null)
            {
                replaceButton.onClick.AddListener(onEquipButtonClicked);
            }
            if (upgradeButton != null)
            {
                upgradeButton.onClick.AddListener(onUpgradeButtonClicked);
            }
            if (undeadUpgradeButton != null)
            {
                undeadUpgradeButton.onClick.AddListener(onUndeadUpgradeButtonClicked);
            }
        }

        /// <summary>
        /// Only stores the binding and redraws nothing, so setJewel has to run afterwards for the
        /// buttons to reflect the owner.
        /// </summary>
        public void SetInfo(ItemInfoView owner, int slotNum, RxEquipment_JewelType jewelType)
        {
            this.owner      = owner;
            this.slotNum    = slotNum;
            this.jewelType  = jewelType;
        }

        /// <summary>
        /// Runs first in setJewel so buttons left over from a previous jewel never stay visible;
        /// any button may be unassigned.
        /// </summary>
        private void resetButtons()
        {
            // deactivate all buttons
            if (equipButton != null)
            {
                equipButton.gameObject.SetActive(false);
            }
            if (unequipButton != null)
            {
                unequipButton.gameObject.SetActive(false);
            }
            if (replaceButton != null)
            {
                replaceButton.gameObject.SetActive(false);
            }
            if (upgradeButton != null)
            {
                upgradeButton.gameObject.SetActive(false);
            }
            if (undeadUpgradeButton != null)
            {
                undeadUpgradeButton.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Does nothing unless the owner returns an item. The slot is recorded on the owner before
        /// the event fires, so the selection is already set when the list opens.
        /// </summary>
        private void onEquipButtonClicked()
        {
            if (owner != null)
            {
                Equipment equipment = owner.GetItem();
                if (equipment != null)
                {
                    // set the selected jewel slot
                    owner.SetSelectedJewelSlot(slotNum);

                    // fire the view type change event
                    EventManager.fire(new ShowInventoryJewelScrollViewEvent(equipment, slotNum, jewelType));
                }
            }
        }

        private void onUnequipButtonClicked()
        {
            // show the confirm dialogue
            ScreenDirector.Director.PushDialogWithKey("UnequipConfirm", delegate (ScreenDialogController controller)
            {
                // Configures the dialog pushed under the UnequipConfirm key; the cast expects that
                // key to produce an UnequipConfirmDialog.
                UnequipConfirmDialog unequipConfirmDialog   = controller as UnequipConfirmDialog;
                int                  cost                   = 0;

                // show the deactivation cost
                cost = GameDataManager.getUnequipCostForJewel(_jewel.stars, _jewel.level);
                unequipConfirmDialog.setCost(cost);

                // check the client has enough currency to perform this action
                if (unequipConfirmDialog.confirmButton != null)
                {
                    // Equal amounts pass: with a cost of 50 and 50 soft currency held the confirm
                    // button is enabled, and with 49 held it is disabled.
                    if (cost <= ClientAccountData.LocalPlayer.currency.getCurrency(Currency.soft_currency))
                    {
                        unequipConfirmDialog.confirmButton.interactable = true;
                    }
                    else
                    {
                        unequipConfirmDialog.confirmButton.interactable = false;
                    }
                }

                // add the even listener
                unequipConfirmDialog.onDialogConfirmed.AddListener(delegate (ScreenDialogController controller2)
                {
                    // The request goes out only from the dialog's confirm event, never when the
                    // dialog is dismissed.
                    sendUnequipMessageToServer();
                });
            });
        }

        /// <summary>
        /// Builds the request from the inherited jewel's equipped equipment ID and unique ID. A
        /// timeout or a server refusal is only logged, while success fires
        /// RefreshEquipmentScreenEvent so the screen redraws.
        /// </summary>
        private void sendUnequipMessageToServer()
        {
            // create the net message
            RxEquipment_UnequipJewelRequest req = new RxEquipment_UnequipJewelRequest();
            req.equipmentID = _jewel.equippedEquipmentID;
            req.jewelID = _jewel.uniqueID;

            // send message
            onUnequipJewelResponse = new CommsManagerNetMessageResponse<RxEquipment_UnequipJewelResponse>(delegate (bool receivedResponse, RxEquipment_UnequipJewelResponse response)
            {
                // receivedResponse is false when no reply arrived in time; response is read only
                // when it is true.
                if (receivedResponse)
                {
                    if (response.success)
                    {
                        EventManager.fire(new RefreshEquipmentScreenEvent());
                    }
                    else
                    {
                        RxLog.Error("** unequip jewel error: " + response.failReasonStr);
                    }
                }
                else
                {
                    RxLog.Error("** unequip jewel error: timed out");
                }
            });

            // The handler lives in a static field, so it is shared by every cell and replaced by
            // each new request.
            CommsManager.Instance.RequestServerResponse(req, onUnequipJewelResponse);
        }

        /// <summary>
        /// Sends the upgrade without a confirm dialog. Before sending, it records the jewel's stat
        /// modifier for the hero wearing the item so the gain can be shown once the server accepts.
        /// baseMod stays at -1 when no hero is found, and that sentinel suppresses the stat part of
        /// the message.
        /// </summary>
        private void onUpgradeButtonClicked()
        {
            if (jewel != null)
            {
                // Get the character if there is one
                Character character = ClientAccountData.LocalPlayer.getHeroByID(ClientAccountData.LocalPlayer.getEquipmentByID(jewel.equippedEquipmentID).equippedHeroID);

                // Get the attribute base mod value before the upgrade
                float baseMod = -1.0f;
                if (character != null) {baseMod = jewel.getStatMod(character.getStatByType(jewel.primaryStat.targetStat));}

                // send the request to the server
                RxEquipment_UpgradeJewelRequest xMsg    = new RxEquipment_UpgradeJewelRequest();
                xMsg.jewelID                            = jewel.uniqueID;
                CommsManager.Instance.RequestServerResponse(xMsg, new CommsManagerNetMessageResponse<RxEquipment_UpgradeJewelResponse>(delegate (bool success, RxEquipment_UpgradeJewelResponse response)
                {
                    // Both the transport result and the server's own success flag must hold; on
                    // failure response may be null, which the log below handles.
                    if (success && response.success)
                    {
                        // refresh the equipment screen
                        EventManager.fire(new RefreshEquipmentScreenEvent());

                        // Present the upgraded ability and/or attribute value
                        string message = string.Empty;
                        // A jewel with an ability key contributes the name of its current ability
                        // upgrade as the first line of the message.
                        if (jewel.abilityKey != null && jewel.abilityKey != string.Empty)
                        {
                            AbilityUpgrade upgradedAbility = jewel.GetCurrentAbilityUpgrade();
                            if (upgradedAbility != null)
                            {
                                message = upgradedAbility.name + '\n';
                            }
                        }

                        // Present the stat upgrade
                        if (baseMod != -1.0f && jewel.primaryStat.equipmentStatType != RxEquipment_StatType.ability)
                        {
                            float upgradedMod = jewel.getStatMod(character.getStatByType(jewel.primaryStat.targetStat));
                            if (Character.isStatPercentage(jewel.primaryStat.targetStat))
                            {
                                // Percentage stats are shown as whole percent points: modifiers
                                // 0.10 before and 0.15 after give Math.Round(15 - 10) = 5, so the
                                // text reads +5% followed by the localized stat name.
                                int modValueDiff    = (int)Math.Round((upgradedMod * 100.0f) - (baseMod * 100.0f));
                                message             += "+" + modValueDiff + "% " + GameDataManager.getLocalizedString("statname_" + jewel.primaryStat.targetStat);
                            }
                            else
                            {
                                // Flat stats are truncated, not rounded: going from 10.0 to 12.7
                                // gives a difference of 2.7 and the text +2.
                                float modValueDiff  = upgradedMod - baseMod;
                                message             += "+" + ((int)modValueDiff) + " " + GameDataManager.getLocalizedString("statname_" + jewel.primaryStat.targetStat);
                            }
                        }

                        // No floating text appears when neither part applied, for example for a
                        // jewel with no ability key when no hero was found.
                        if (message != string.Empty)
                        {
                            // Create the floaty text
                            FloatyTextPrefab floatyText = FloatyTextManager.instance.factory(FloatyTextManager.FloatyTextType.Normal, message, -1.0f);

                            if (floatyText != null)
                            {
                                // Parent the floaty text to this element
                                floatyText.attachToGameObject(upgradeButton.gameObject, new Vector3(0.0f, 35.0f, 0.0f));
                                // Reparenting with worldPositionStays true keeps the text where it
                                // was attached, 35 units above the upgrade button, while it now
                                // belongs to this cell.
                                floatyText.transform.SetParent(transform, true);
                            }
                        }

                        // show the new jewel stats
                        this.setJewel(_jewel, _jewel.jewelType);

                        // reload the abilities on the held player if the upgrade has had any effect to the ability slot
                        if (jewel.abilityKey != null
                            && jewel.abilityKey != string.Empty
                            && character != null)
                        {
                            // Runs after the redraw above; only a jewel with an ability key on an
                            // item worn by a hero reaches it.
                            character.reloadAbilities();
                        }
                    }
                    else
                    {
                        // A null response is logged as a timeout, and in either failure case a
                        // connection error dialog is shown.
                        RxLog.Error("** Failed to upgrade jewel: " + jewel.name + "  reason = " + (response != null ? response.failReasonStr : "timed out"));
                        BasicDialogPresenter.PresentBasicConnectionErrorDialog();
                    }
                }));
            }
        }

        /// <summary>
        /// Only recolours backgroundImage; with no image assigned the call has no effect.
        /// </summary>
        public void SetSelected(bool selected)
        {
            if (backgroundImage != null)
            {
                if (selected)
                {
                    backgroundImage.color = selectedColor;
                }
                else
                {
                    backgroundImage.color = originalColor;
                }
            }
        }

        /// <summary>
        /// Handles the button that setJewel shows when a normal upgrade is not possible. If the
        /// player lacks enough of the jewel's upgrade currency, it opens the store for that
        /// currency. At max level with enough currency, nothing happens.
        /// </summary>
        private void onUndeadUpgradeButtonClicked()
        {
            // Get the upgrade price
            int upgradePrice = GameDataManager.getUpgradeCostForJewel(_jewel.stars, _jewel.level, _jewel.jewelType == RxEquipment_JewelType.Ability);

            // Fetch the currency to be used for the upgrade
            string currencyToBeUsed = _jewel.GetUpgradeCurrency();

            // check if the player has the correct upgrade currency
            long playersHeldCurrency = ClientAccountData.LocalPlayer.currency.getCurrency(currencyToBeUsed);

            bool isMaxLevel      = jewel.level >= GameDataManager.getMaxLevelForJewelOfStars(jewel.stars);
            bool hasEnoughBitgems = upgradePrice <= playersHeldCurrency;

            if (!hasEnoughBitgems)
            {
                StorePresenter.PresentStoreContextualDialogForCurrencyID("StoreContextual", currencyToBeUsed);
            }// if the jewel is not at max level
            else if (!isMaxLevel)
            {
                // setJewel shows this button only for a jewel that is at max level or
                // unaffordable, so reaching here below max level with enough currency is logged
                // locally and remotely as an invalid state.
                RxLog.Error("invalid jewel upgrade state", RxLog.ReportingMethod.LocalAndRemote);
            }
        }

        /// <summary>
        /// Order matters: buttons are hidden first, then the base view draws the jewel, then
        /// buttons are shown from the current state. For a filled slot with an owner, unequip and
        /// replace are shown along with exactly one upgrade button. For an empty slot the stat text
        /// shows the localized slot type, and the equip button appears if an owner is set.
        /// </summary>
        public override void setJewel(Jewel jewel, RxEquipment_JewelType jewelType)
        {
            // disable all buttons
            resetButtons();

            // fill in base data
            base.setJewel(jewel, jewelType);

            // cannot touch jewel if no jewel passed
            if (jewel != null)
            {
                // fill in new data
                if (owner != null)
                {
                    // cache values
                    int textAddition    = jewel.GetUpgradePrice();
                    string currencyToBeUsed = _jewel.GetUpgradeCurrency();
                    var playersHeldCurrency = ClientAccountData.LocalPlayer.currency.getCurrency(currencyToBeUsed);

                    // check whether its a max upgrade level
                    string upgradeCostText = null;
                    // Both upgrade buttons share one label, either the max-level text or the cost
                    // text formatted from the jewel's cost string.
                    if (jewel.level >= GameDataManager.getMaxLevelForJewelOfStars(jewel.stars))
                    {
                        upgradeCostText = GameDataManager.getLocalizedString("equipment_inventory_max_lvl");
                    }
                    else
                    {
                        upgradeCostText = GameDataManager.getLocalizedString("equipment_inventory_upgrade_cost", new object[]{ jewel.GetUpgradeCostString() });
                    }


                    bool isMaxLevel      = jewel.level >= GameDataManager.getMaxLevelForJewelOfStars(jewel.stars);
                    bool hasEnoughBitgems = textAddition <= playersHeldCurrency;
                    // Example: below max level, with a price of 200 and 150 held, canUpgrade is
                    // false, so undeadUpgradeButton shows instead of upgradeButton.
                    bool canUpgrade     = !isMaxLevel && hasEnoughBitgems;

                    // activate buttons
                    unequipButton.NullSafeSetActive(true);

                    if(upgradeButton != null)
                    {
                        upgradeButton.gameObject.SetActive(canUpgrade);
                    }               
                    if (undeadUpgradeButton != null)
                    {
                        undeadUpgradeButton.gameObject.SetActive(!canUpgrade);
                    }    

                    if (upgradeButtonText != null)
                    {
                        upgradeButtonText.text = upgradeCostText;
                    }
                    if (undeadUpgradeButtonText != null)
                    {
                        undeadUpgradeButtonText.text = upgradeCostText;
                    }

                    if(replaceButton != null)
                    {
                        replaceButton.gameObject.SetActive(true);
                        // Replacing needs at least one owned jewel of this slot's type; otherwise
                        // the button stays visible but cannot be pressed.
                        replaceButton.interactable = ClientAccountData.LocalPlayer.getJewelsByType(jewelType, true).Count > 0;
                    }
                }
            }
            else
            {
                if (statTextTMP != null)
                {
                    // The enum name is lower-cased into the key, so the Ability type gives
                    // jewel_slot_type_ability.
                    statTextTMP.text = GameDataManager.getLocalizedString("jewel_slot_type_" + ("" + jewelType).ToLower());
                }
            }

            if (equipButton != null)
            {
                // Equip is offered only for an empty slot bound to an owner, and it is greyed out
                // when the player owns no jewel of this type.
                if (owner != null && jewel == null)
                {
                    equipButton.gameObject.SetActive(true);
                    equipButton.interactable = ClientAccountData.LocalPlayer.getJewelsByType(jewelType, true).Count > 0;
                }
                else
                {
                    equipButton.gameObject.SetActive(false);
                }
            }
        }
    }
}
