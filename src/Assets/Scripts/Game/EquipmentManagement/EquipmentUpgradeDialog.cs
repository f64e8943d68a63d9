/*
 * Shows an equipment item in an upgrade dialog and asks the server to upgrade it when the player
 * confirms. SetItem stores the item and passes it to the EquipmentVis on the same GameObject,
 * which Awake finds. It also shows one jewel image per jewel slot, up to the number of images.
 * Last, it sets the confirm button from the item's max-level state and from the upgrade cost
 * against the player's soft currency. DialogDidConfirm raises the confirmed event, then sends the
 * upgrade request. On success it calls SetItem again with the same item object, may post a chat
 * event and fires a screen refresh event.
 */
using System.Collections.Generic;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.Shared;
using Messages.equipment;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Game.EquipmentManagement
{
	public class EquipmentUpgradeDialog : BasicDialogController
	{	
		public Image confirmButtonImage;
		public TextMeshProUGUI confirmButtonExtraText;
		public TextMeshProUGUI confirmButtonDisabledText;
		public List<Image> jewelImages = new List<Image>();

		/// <summary>
		/// Looked up on the same GameObject in Awake; when it is null, SetItem skips the visual
		/// update and still sets jewels and the button.
		/// </summary>
		private EquipmentVis equipmentVis;

		/// <summary>
		/// Set by SetItem and read by DialogDidConfirm, so SetItem must run before a confirm.
		/// </summary>
		private Equipment item;

		void Awake()
		{
			equipmentVis = this.gameObject.GetComponent<EquipmentVis>();
		}

		public void SetItem(Equipment forItem)
		{
			item = forItem;

			if (equipmentVis != null) {
				equipmentVis.setEquipment(item);
			}

			// Slots and images advance together, and the loop stops when either list runs out;
			// with 3 slots and 5 images, images 0 to 2 are shown and jewelImageIndex ends at 3 for
			// the hiding loop below.
			int jewelImageIndex = 0;
			for (int i=0; i<item.jewelSlots.Count && jewelImageIndex < jewelImages.Count; jewelImageIndex++, i++) {
				jewelImages[jewelImageIndex].gameObject.SetActive(true);
				JewelSlot jewelSlot = item.jewelSlots[i];
				// The sprite name is the slot type's enum name, with "Empty" appended when the
				// slot holds no jewel, and it is loaded from the "jewels" sprite set.
				string spriteName = jewelSlot.slotType.ToString();
				if (jewelSlot.jewel == null) {
					spriteName += "Empty";
				}

				jewelImages[jewelImageIndex].SafeSetSpriteAsync("jewels", spriteName);
			}

			// Disable the rest of the jewel images
			for (; jewelImageIndex < jewelImages.Count; jewelImageIndex++) {
				jewelImages[jewelImageIndex].gameObject.SetActive(false);
			}

			// handle confirm button state
			if (this.item.IsMaxLevel() == true) {
				this.ConfirmButton.interactable = false;
				this.ConfirmButtonText.gameObject.SetActive(false);
				this.confirmButtonImage.gameObject.SetActive(false);
				this.confirmButtonExtraText.gameObject.SetActive(false);
				this.confirmButtonDisabledText.gameObject.SetActive(true);
			} else {
				// When ConfirmButtonText is null, the button's interactable state is left as it
				// was before this call.
				if (this.ConfirmButtonText != null) {
					int upgradeCost = GameDataManager.getUpgradeCostForEquipment(item.stars, item.level);
					this.ConfirmButtonText.text = "" + upgradeCost;

					// A cost equal to the held soft currency still enables the button: a cost of
					// 500 with 500 coins is interactable, and a cost of 501 is not.
					if (upgradeCost <= ClientAccountData.LocalPlayer.currency.getCurrency("soft_currency")) {
						this.ConfirmButton.interactable = true;
					} else {
						this.ConfirmButton.interactable = false;
					}
				}

				this.confirmButtonDisabledText.gameObject.SetActive(false);
			}
		}
			
		public override void DialogDidConfirm()
		{		
			// Listeners hear the confirm before the server replies, so they cannot assume the
			// upgrade has gone through.
			this.onDialogConfirmed.Invoke(this);

			// This method request server check if apropiate amount of coins
			CommsManager.Instance.RequestServerResponse<RxEquipment_UpgradeEquipmentResponse>(
				new RxEquipment_UpgradeEquipmentRequest() { equipmentID = item.uniqueID },
				(bool success, RxEquipment_UpgradeEquipmentResponse response) =>
				{
					// When success is false, response may not be usable, so the else branch checks
					// it for null.
					if (success && response.success) {
						// save upgrade action succeeded, update UI flow
						this.SetItem(item);
						// A chat event goes out only when the upgraded item is at max level and
						// its stars reach the threshold taken from game defs.
						if (item.IsMaxLevel() && item.stars >= GameDataManager.gameDefs.GetInt("chatEvent_equipmentMaxStarsThreshold"))
						{
							ClientAccountData.LocalPlayer.ChatManager.SendSpecialEventToAllChats(ChatSpecialEvent.FactorySpecialEventforEquipmentMax(item, ClientAccountData.LocalPlayer.AccountName, ClientAccountData.LocalPlayer.RumplayerGukey.ToString()));
						}
						// Fired whether or not a chat event was sent, so the equipment screen
						// redraws after every successful upgrade.
						EventManager.fire(new RefreshEquipmentScreenEvent());
					} else {
						RxLog.Error("** Failed to upgrade item: " + item.name + "  reason = " + (response != null ? response.failReasonStr : "no response"));
					}
				});
		}
	}
}
