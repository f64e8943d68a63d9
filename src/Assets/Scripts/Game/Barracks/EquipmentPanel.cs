/*
 * Shows the selected hero's equipment slots and set-bonus text, and offers inventory, auto-equip
 * and auto-upgrade actions that go through server requests. setCharacter stores the hero through
 * the base panel and calls refresh, which fills each slot item, rebuilds the bonus text and
 * decides again which buttons show. While the panel is enabled, equip and jewel responses from the
 * server trigger the same refresh. Awake wires the buttons once, and the slot buttons open the
 * inventory only when the local player's roster is being viewed. The auto-upgrade button shows
 * when the cheapest upgrade is affordable; otherwise a second button leads to a currency purchase
 * and then retries the auto-upgrade.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core_Library.Screen_Management;
using Messages.equipment;
using Messages.store;
using Messages.hero;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Assets.Scripts.Game.Barracks
{
	/// <summary>
	/// Tab showing a hero's equipment slots, set bonuses and the auto-equip and auto-upgrade
	/// actions.
	/// </summary>
	public class EquipmentPanel : PanelBase
	{
		public List<EquipmentPanelItem> equipment;
		public TextMeshProUGUI setText;
		public Button setRecommendButton;
		public Button inventoryButton;
		public Button autoEquipButton;
		public Button autoUpgradeButton;
		public Button undeadAutoUpgradeButton;
		public LeaderAbilityTabControl leaderAbilityPanel;

        /// <summary>
        /// Runs once per instance, so each listener added here is attached a single time; whether
        /// the slot buttons open the inventory is decided here, from the roster being viewed at
        /// that moment.
        /// </summary>
        private void Awake()
        {
            if (setRecommendButton != null)
            {
				setRecommendButton.gameObject.SetActive(false);
            }

            // setText is used without a null check, so it must be assigned, unlike the optional
            // buttons.
            setText.text = string.Empty;

			if (inventoryButton != null) {
				inventoryButton.onClick.AddListener (delegate() {
					goToInventory (RxEquipment_SlotType.none);
				});
			}

			// Forced visible here, but refresh hides it again whenever another player's roster is
			// viewed.
			autoEquipButton.NullSafeSetActive(true);
			if (autoEquipButton.NonNull ()) {
                autoEquipButton.onClick.AddListener(OnAutoEquipClicked);
            }

			// If no hero is set yet, the cheapest cost is Int32.MaxValue, so for the local player
			// only the currency-purchase button starts visible until refresh recomputes it.
			SetupAutoUpgradeButton ();

            if (autoUpgradeButton.NonNull()) {
                autoUpgradeButton.onClick.AddListener(OnAutoUpgradeClicked);
            }

            if (undeadAutoUpgradeButton.NonNull ()) {
                undeadAutoUpgradeButton.onClick.AddListener (OnUndeadAutoUpgradeClicked);
            }


            // Walks the slot items by index; a slot is clickable only if its GameObject carries a
            // Button component.
            for (int i = 0; i < equipment.Count; i++)
            {
                Button button = equipment[i].gameObject.GetComponent<Button>();
                if (button != null)
                {
					// Only the local player's slots open the inventory; for another player the
					// slot buttons are disabled.
					if (BarrackManager.Instance.ViewingLocalPlayer ()) {
						// viewing local player
						int index = i;
						// The delegate captures index, a fresh copy made on each pass, so each
						// button opens the inventory for its own slot rather than the slot at the
						// loop's final value of i.
						button.onClick.AddListener (delegate() {
							EquipmentPanelItem item = equipment [index];
							goToInventory (item.slot);
						});
					}
					else {
						// button does not do anything if viewing someone else's heroes
						button.NullSafeSetEnabled (false);
					}
                }
            }
        }

        void OnEnable()
        {
            // The first enable can come before any hero is set; refresh would dereference a null
            // hero.
            if (_currentCharacter != null)
            {
                refresh();
            }
            // These listeners are paired with the removals in OnDisable, so equip and jewel
            // responses refresh the panel only while it is enabled; changes made while it is
            // hidden are picked up by the refresh at the next enable.
            CommsManager.Instance.AddServerMessageListener<RxHero_EquipEquipmentResponse>(OnEquipEquipmentResponseMessage);
            CommsManager.Instance.AddServerMessageListener<RxHero_UnequipEquipmentResponse>(OnUnequipEquipmentResponseMessage);
            CommsManager.Instance.AddServerMessageListener<RxEquipment_EquipJewelResponse>(OnEquipJewelResponse);
            CommsManager.Instance.AddServerMessageListener<RxEquipment_UnequipJewelResponse>(OnUnequipJewelResponse);
        }

        void OnDisable()
        {
            CommsManager.Instance.RemoveServerMessageListener<RxHero_EquipEquipmentResponse>(OnEquipEquipmentResponseMessage);
            CommsManager.Instance.RemoveServerMessageListener<RxHero_UnequipEquipmentResponse>(OnUnequipEquipmentResponseMessage);
            CommsManager.Instance.RemoveServerMessageListener<RxEquipment_EquipJewelResponse>(OnEquipJewelResponse);
            CommsManager.Instance.RemoveServerMessageListener<RxEquipment_UnequipJewelResponse>(OnUnequipJewelResponse);
        }

        /// <summary>
        /// Returns the lowest positive upgrade cost over equipped items and their jewels.
        /// Int32.MaxValue means nothing is upgradable, including when there is no hero. Costs of
        /// zero or less are ignored.
        /// </summary>
        int GetCheapestUpgradeCost()
        {
            // Starts at Int32.MaxValue so any positive cost replaces it. Example: an item costing
            // 800 with jewels costing 300 and 0 yields 300, because the zero cost is skipped.
            int lowestCost = Int32.MaxValue;
            if (_currentCharacter.NonNull())
            {
                List<Equipment> equipment = _currentCharacter.GetEquipment();
                foreach (Equipment item in equipment)
                {
                    if (item.NonNull())
                    {
		                int cost = GameDataManager.getUpgradeCostForEquipment (item.stars, item.level, false, false);
		                if (cost > 0 && cost < lowestCost) {
			                lowestCost = cost;
		                }

		                foreach (JewelSlot slot in item.jewelSlots) {
			                if (slot.jewel.NonNull ()) {
				                // The last argument says whether the jewel is an ability jewel;
				                // empty jewel slots are skipped before the lookup.
				                cost = GameDataManager.getUpgradeCostForJewel (slot.jewel.stars, slot.jewel.level, slot.jewel.jewelType == RxEquipment_JewelType.Ability);
				                if (cost > 0 && cost < lowestCost) {
					                lowestCost = cost;
				                }
			                }
		                }
	                }
                }
            }

	        return lowestCost;
        }

		void SetupAutoUpgradeButton()
		{
            int lowestCost = GetCheapestUpgradeCost();

            int currencyAmount = (int)ClientAccountData.LocalPlayer.currency.getCurrency("soft_currency");
            // With nothing upgradable the cost is Int32.MaxValue, so this is false and the
            // currency-purchase button shows instead. Example: cheapest 500 with 300 soft currency
            // also shows the purchase button.
            bool canAffordJewel = lowestCost <= currencyAmount;
            // For the local player exactly one of the two buttons is visible; for another player's
            // roster neither is.
            autoUpgradeButton.NullSafeSetActive(canAffordJewel && BarrackManager.Instance.ViewingLocalPlayer());
            undeadAutoUpgradeButton.NullSafeSetActive( (!canAffordJewel) && BarrackManager.Instance.ViewingLocalPlayer());
		}

        private void OnEquipEquipmentResponseMessage(RxHero_EquipEquipmentResponse msg)
        {
            refresh();
        }

        private void OnUnequipEquipmentResponseMessage(RxHero_UnequipEquipmentResponse msg)
        {
            refresh();
        }

        private void OnEquipJewelResponse(RxEquipment_EquipJewelResponse msg)
        {
            refresh();
        }

        private void OnUnequipJewelResponse(RxEquipment_UnequipJewelResponse msg)
        {
            refresh();
        }

        public override bool CanDisplayHero(Character hero)
		{
            // Skill, evo, xp and rank heroes cannot wear equipment, so this tab is disabled for
            // them.
            return !(hero.isSkillHero || hero.isEvoHero || hero.isXpHero || hero.isRankHero );
        }
			
        /// <summary>
        /// Requires a current hero, because every step below dereferences _currentCharacter;
        /// setCharacter and the server response handlers both land here.
        /// </summary>
        public void refresh()
        {
            foreach (var equipmentPanelItem in equipment)
            {
                // Each slot item receives the hero and the hero's equipment for that item's slot
                // type.
                equipmentPanelItem.setEquipment(_currentCharacter, _currentCharacter.getEquipmentInSlot(equipmentPanelItem.slot));
            }

            // Only bonuses from equipment sets are listed, but the header appears whenever any
            // bonus exists.
            if (_currentCharacter.enhancementBonuses.Count > 0)
            {
                setText.text = GameDataManager.getLocalizedString("equipment_inventory_set_bonus_header");
                foreach (EnhancementBonus item in _currentCharacter.enhancementBonuses)
                {
                    if (item.source is EnhancementBonusSource_EquipmentSet)
                    {
                        // Each set bonus is appended on its own line after the header, so two set
                        // bonuses give the header plus two lines.
                        setText.text += (item.getDesc() + "\n");
                    }
                }
            }
            else
            {
                setText.text = string.Empty;
            }
			
			// Recomputed on each refresh, because equipping, unequipping or changing jewels alters
			// the cheapest upgrade cost.
			SetupAutoUpgradeButton ();
			SetupLeaderAbilityPanel ();

			// Hides the inventory and auto-equip buttons for another player's roster, overriding
			// the activation done in Awake.
			inventoryButton.NullSafeSetActive (BarrackManager.Instance.ViewingLocalPlayer ());
			autoEquipButton.NullSafeSetActive (BarrackManager.Instance.ViewingLocalPlayer ());
        }

        public override void setCharacter(Character c)
        {
            // The base call stores the hero in _currentCharacter before refresh reads it, so this
            // order must stay.
            base.setCharacter(c);
            refresh();
        }

        private void goToInventory(RxEquipment_SlotType slotType)
        {
			// The pushed screen is cast to EquipmentDialogControllerV2, so this key must map to
			// that controller.
			string screenKey = "Equipment";

            // Pushes the equipment screen over this one and, once it exists, passes it the hero
            // and the slot; the general inventory button passes RxEquipment_SlotType.none.
            ScreenDirector.Director.PushScreenWithKey(screenKey, delegate(ScreenController controller)
            {
                Assets.Scripts.Game.EquipmentManagement.EquipmentDialogControllerV2 enhanceController = controller as Assets.Scripts.Game.EquipmentManagement.EquipmentDialogControllerV2;
                enhanceController.InitializeEquipmentScreen(_currentCharacter, slotType);
            });

        }

        private void OnAutoEquipClicked()
        {
            RxEquipment_AutoEquipSetupRequest request = new RxEquipment_AutoEquipSetupRequest();
            // The request carries only the hero's unique ID; the reply's proposed equipment is
            // handed to the confirmation dialog.
            request.heroID = _currentCharacter.uniqueID;
            CommsManager.Instance.RequestServerResponse<RxEquipment_AutoEquipSetupResponse>(request, delegate(bool success, RxEquipment_AutoEquipSetupResponse response)
            {
                // The outer flag tells whether a reply arrived at all, and response.success is the
                // server's verdict; each of the three outcomes shows its own dialog.
                if (success)
                {
                    if (response.success)
                    {
                        // A successful reply with nothing to propose shows an information dialog
                        // instead of an empty confirmation.
                        if (response.proposedEquipment.Count > 0)
                        {
                            ScreenDirector.Director.PushDialogWithKey("AutoEquip", delegate (ScreenDialogController controller)
                            {
                                AutoEquipConfirmDialogController map = controller as AutoEquipConfirmDialogController;
                                map.SetData(_currentCharacter , response.proposedEquipment);
                            });
                        }
                        else
                        {
                            BasicDialogPresenter.PresentDefaultBasicDialog("equipment_inventory_auto_equip_no_equipment_title", "equipment_inventory_auto_equip_no_equipment_message");
                        }
                    }
                    else
                    {
                        RxLog.Log("auto equip failure");
                        BasicDialogPresenter.PresentDefaultBasicDialog("equipment_inventory_auto_equip_failure_title", "equipment_inventory_auto_equip_failure_message");
                    }
                }
                else
                {
                    RxLog.Log("auto equip timeout");
                    BasicDialogPresenter.PresentBasicConnectionErrorDialog();
                }
            });
        }

        private void OnAutoUpgradeClicked()
        {
            RxLog.Log("OnAutoUpgradeClicked");
            RxEquipment_AutoUpgradeSetupRequest request = new RxEquipment_AutoUpgradeSetupRequest();
            request.heroID = _currentCharacter.uniqueID;
            CommsManager.Instance.RequestServerResponse<RxEquipment_AutoUpgradeSetupResponse>(request, delegate(bool success, RxEquipment_AutoUpgradeSetupResponse response)
            {
                if (success)
                {
                    if (response.success)
                    {
                        RxLog.Log("auto upgrade success");
                        // The confirmation dialog opens when either equipment or jewel upgrades
                        // are proposed; with neither, an information dialog shows instead.
                        if (response.proposedEquipmentUpgrades.Count > 0 || response.proposedJewelUpgrades.Count > 0)
                        {
                            ScreenDirector.Director.PushDialogWithKey("AutoUpgradeEquipmentAndJewelsConfirmDialog", delegate (ScreenDialogController controller)
                            {
                                AutoUpgradeEquipmentAndJewelsConfirmDialogController map = controller as AutoUpgradeEquipmentAndJewelsConfirmDialogController;
                                map.SetData(_currentCharacter, response.proposedEquipmentUpgrades, response.proposedJewelUpgrades);
                            });
                        }
                        else
                        {
                            BasicDialogPresenter.PresentDefaultBasicDialog("equipment_inventory_auto_upgrade_no_proposed_upgrades_title", "equipment_inventory_auto_upgrade_no_proposed_upgrades_title");
                        }
                    }
                    else
                    {
                        RxLog.Log("auto upgrade failure");
                        BasicDialogPresenter.PresentDefaultBasicDialog("nope", "auto upgrade failed");
                    }
                }
                else
                {
                    RxLog.Log("auto equip timeout");
                    BasicDialogPresenter.PresentBasicConnectionErrorDialog();
                }
            });
        }

		private void OnUndeadAutoUpgradeClicked()
		{
			RxLog.Log ("EquipmentPanel.OnUndeadAutoUpgradeClicked");
			// Reached from the button shown when the cheapest upgrade is not affordable; it first
			// checks why before offering currency.
			if (_currentCharacter.NonNull ()) {
				int equipmentCount = 0;
				List<Equipment> heroEquipment = _currentCharacter.GetEquipment ();
				foreach (Equipment item in heroEquipment) {
					if (item.NonNull ()) {
						equipmentCount++;
          			}
				}

				// Only occupied equipment entries were counted, so a hero whose slots are all
				// empty gets the no-equipment dialog.
				if (equipmentCount == 0) {
					BasicDialogPresenter.PresentDefaultBasicDialog ("equipment_inventory_auto_upgrade_no_equipment_title", "equipment_inventory_auto_upgrade_no_equipment_message");
				} else {
					int lowestCost = GetCheapestUpgradeCost ();
					// Equipment exists but none has a positive upgrade cost, so buying currency
					// would not help.
					if (lowestCost == Int32.MaxValue) {
						BasicDialogPresenter.PresentDefaultBasicDialog ("equipment_inventory_auto_upgrade_no_upgrades_title", "equipment_inventory_auto_upgrade_no_upgrades_message");
					} else {
						
						// Opens the contextual store for soft currency; the callback receives the
						// purchase result.
						StorePresenter.PresentStoreContextualDialogForCurrencyID ("StoreContextual", "soft_currency", null, delegate(StoreContextualDialogController storeContextualDialogController, RxStore_OfferItem offer, bool purchaseSuccess) {
							RxLog.Log ("auto upgrade contextual purchase success " + purchaseSuccess);
							if (purchaseSuccess) {
								// check if we now have enough
								int currencyAmount = (int)ClientAccountData.LocalPlayer.currency.getCurrency ("soft_currency");
								// lowestCost was captured before the purchase; equipment changed
								// meanwhile is not re-checked.
								bool enoughForUpgrade = lowestCost <= currencyAmount;
								// Example: with a cheapest cost of 500, a purchase bringing the
								// balance to 800 makes this true; a balance of 450 pops nothing
								// and does not retry.
								if (enoughForUpgrade) {
									
									// Two pops close the store dialog and the dialog it opened
									// over, before the server is asked for an auto-upgrade.
									ScreenDirector.Director.PopDialog ();
									ScreenDirector.Director.PopDialog ();
									OnAutoUpgradeClicked ();
								}
							}
						});
					}
				}
			}
		}

		private void SetupLeaderAbilityPanel()
		{
			if (leaderAbilityPanel != null) {
				// Passes the current hero with a null second argument; the panel is optional and
				// is skipped when unassigned.
				leaderAbilityPanel.setCharacter (_currentCharacter, null);
			}
		}
    }
}
