/*
 * Shows one focused equipment item with its jewel cells, and its buttons send upgrade, equip and
 * unequip requests to the server. setEquipment stores the item, target slot and character, clears
 * the jewel selection and calls refresh. refresh redraws the card, the jewel cells and the upgrade
 * cost. Awake wires the buttons and subscribes to jewel update messages, which also call refresh,
 * and OnDestroy removes that subscription. The handlers read the stored fields at click time, so
 * they act on whatever setEquipment last stored.
 */
using System.Collections.Generic;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.Shared;
using Engine.Network;
using Messages.equipment;
using Messages.hero;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Game.EquipmentManagement
{
	public class FocusItemPanel : MonoBehaviour
	{
		public Button closeButton;
		public EquipmentVis equipmentVis;
		public Text upgradeLevelText;
		/// <summary>
		/// Cell i shows jewel slot i; cells past the item's slot count are hidden.
		/// </summary>
		public List<FocusItemPanel_JewelCell> jewels = new List<FocusItemPanel_JewelCell>();

		public Text upgradeText;
		public Button upgradeButton;
		public Button equipButton;
		public Button unequipButton;
		public Text upgradeButtonCostText;

		private Equipment equipment;
		private Character c;
		/// <summary>
		/// The target slot for equip requests, also used to find the item being replaced.
		/// </summary>
		private RxEquipment_SlotType slot;

		/// <summary>
		/// The RadioGroup on this GameObject; a selection change that leaves no member selected
		/// hides the jewel inventory.
		/// </summary>
		private RadioGroup _radioGroup;

		void Awake()
		{
			this._radioGroup = GetComponent<RadioGroup>();
			this._radioGroup.OnSelectionChanged.AddListener(delegate {
				if (this._radioGroup.selectedMember == null) {
					EventManager.fire (new HideJewelInventoryEvent());
				}
			});

			// We need to listen for some events
			if (this.upgradeButton != null) {
				// No response callback is registered, so this handler does not redraw the panel
				// after sending.
				this.upgradeButton.onClick.AddListener (delegate {

					// server messaging direct from UI. Breaking from norm here...
					CommsManager.Instance.SendServerMessage(new RxEquipment_UpgradeEquipmentRequest()
						{	
							equipmentID = equipment.uniqueID
						});
				});
			}

			if (this.equipButton != null) {
				// When a different item already fills the slot, a confirm dialog comes first and
				// the request carries destroyConfirmed; when the slot is empty or holds this same
				// item, the request is sent at once.
				this.equipButton.onClick.AddListener (delegate {

					// If something equioped...
					if (this.c.getEquipmentInSlot(this.slot) != null && this.c.getEquipmentInSlot(this.slot).uniqueID != this.equipment.uniqueID)
					{
						// Destroy item the user is replacing
						ScreenDirector.Director.PushDialogWithKey("EquipmentDestroyConfirm",
							(controller) =>
							{
								// send to server directly from ui. Breaking from norm here...
								var dial = controller as EquipmentDestroyConfirmDialog;
								dial.setEquipment(c.getEquipmentInSlot(slot), this.equipment, true);

								dial.onDialogConfirmed.AddListener((controller2) =>
									{
										// Sent only from the dialog's confirm listener, so closing
										// the dialog without confirming sends nothing.
										CommsManager.Instance.SendServerMessage(new RxHero_EquipEquipmentRequest()
											{ 
												heroId = this.c.uniqueID,
												equipmentId = this.equipment.uniqueID,
												slot = this.slot,
												destroyConfirmed = true
											});
									});
							});
					}
					else
					{
						// server messaging direct from UI. Breaking from norm here...
						CommsManager.Instance.SendServerMessage(new RxHero_EquipEquipmentRequest()
							{ 
								heroId = this.c.uniqueID,
								equipmentId = this.equipment.uniqueID,
								slot = this.slot
							});
					}
				});
			}

			if (this.unequipButton != null) {
				this.unequipButton.onClick.AddListener (delegate {

					// The cost shown depends on stars, level and whether the item is a crown, and
					// the unequip request goes out only after confirm.
					ScreenDirector.Director.PushDialogWithKey ("UnequipConfirm",
						(sdc) => {
							(sdc as UnequipConfirmDialog).setCost(GameDataManager.getUnequipCostForEquipment(this.equipment.stars, this.equipment.level, this.equipment.IsCrown()));

							sdc.onDialogConfirmed.AddListener((controller) => {
							// send to server directly from ui. Breaking from norm here...

									CommsManager.Instance.SendServerMessage(new RxHero_UnequipEquipmentRequest()
										{	heroId = this.c.uniqueID,
											equipmentId = this.equipment.uniqueID
										});
							});
						});
				});
			}

			// Paired with the removal in OnDestroy, so a destroyed panel no longer receives jewel
			// updates.
			CommsManager.Instance.AddServerMessageListener <RxEquipment_JewelUpdateMessage>(this.OnJewelUpdateMessage);
		}

		void OnDestroy()
		{
			CommsManager.Instance.RemoveServerMessageListener <RxEquipment_JewelUpdateMessage>(this.OnJewelUpdateMessage);
		}

		private void OnJewelUpdateMessage(RxEquipment_JewelUpdateMessage msg)
		{
			this.refresh ();
		}

		public void refresh()
		{
			// With no item stored there is nothing to draw, and each widget keeps its previous
			// state.
			if (this.equipment == null) {
				return;
			}

			equipmentVis.setEquipment(this.equipment);

			this.upgradeText.gameObject.SetActive(false);

			if (this.upgradeLevelText != null) {
				this.upgradeLevelText.text = GameDataManager.getLocalizedString("label_number", this.equipment.level);
			}

			for (int i = 0; i < jewels.Count; i++) {
				if (i < this.equipment.jewelSlots.Count) {
					this.jewels [i].gameObject.SetActive (true);
					this.jewels [i].setJewel (this.equipment.jewelSlots[i].jewel, this.equipment.jewelSlots [i] );
				} else {
					this.jewels [i].gameObject.SetActive (false);
				}
			}

			int upgradeCost = GameDataManager.getUpgradeCostForEquipment(this.equipment.stars, this.equipment.level);
			this.upgradeButtonCostText.text = GameDataManager.getLocalizedString("label_number", upgradeCost);
			// A cost of 0 hides the upgrade button; any other cost shows the button with that cost
			// as its label.
			if (upgradeCost == 0) {
				this.upgradeButton.gameObject.SetActive(false);
			}
			else {
				this.upgradeButton.gameObject.SetActive(true);
			}
		}

		public void setEquipment(Equipment equipment, RxEquipment_SlotType slot, Character c)
		{
			this.equipment = equipment;
			this.slot = slot;
			this.c = c;

			// Clears the jewel selection so that a cell picked for the previous item does not
			// carry over to this one.
			this.GetComponent<RadioGroup>().selectMember(null);

			this.refresh();
		}
	}
}
