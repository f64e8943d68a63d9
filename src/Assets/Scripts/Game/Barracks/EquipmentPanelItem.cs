/*
 * Shows one equipment slot of the barracks hero. When the slot is empty it shows a generic slot
 * image and, for the local player, lights an indicator if the inventory holds an unequipped item
 * the hero can wear.
 */
using System.Collections.Generic;
using Messages.equipment;
using TMPro;
using Assets.Scripts.Game.EquipmentManagement;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Assets.Scripts.Game.Barracks
{
	public class EquipmentPanelItem : EquipmentVis
	{
		public TextMeshProUGUI slotNameText;
		public RxEquipment_SlotType slot = RxEquipment_SlotType.chest;
		public Image availableItemsIndicator;

		private void Awake()
		{
            if (slotNameText != null)
            {
				// The key is built from the slot's enum name, e.g. chest gives
				// "equipment_slot_displayname_chest".
				slotNameText.text =  GameDataManager.getLocalizedString ("equipment_slot_displayname_" + slot);
            }
		}

		public override void setEquipment (Equipment e)
		{
			base.setEquipment (e);
			if (_currentEquipment == null) {
				equipmentImage.SafeSetSpriteAsync ("ui-equipment", "itemGeneric_" + GeneralUtils.convertToString (slot));
				if (availableItemsIndicator != null) {
					List<Equipment>  equipmentInInventory = ClientAccountData.LocalPlayer.getEquipmentBySlot (slot);

					bool showAvailableItemsIndicator = false;

					foreach (Equipment inventoryEquipment in equipmentInInventory) {
						// An item whose equippedHeroID is the default RxGukey counts as
						// unequipped; the loop stops at the first one the hero can equip.
						if (inventoryEquipment.equippedHeroID == default(RxGukey)) {
							// equipment is not equipped, make sure our hero can wear it
							showAvailableItemsIndicator = (_character != null && _character.CanEquipItem (inventoryEquipment));
							if (showAvailableItemsIndicator) {
								break;
							}
						}
					}

                    // The items come from the local player's inventory, so the indicator is kept
                    // off when another player's barracks is viewed.
                    if (showAvailableItemsIndicator && BarrackManager.Instance.ViewingLocalPlayer())
                    {
						availableItemsIndicator.gameObject.SetActive (true);
					} else {
						availableItemsIndicator.gameObject.SetActive (false);
					}
				}
			} else {
				// A filled slot always hides the indicator.
				if (availableItemsIndicator != null) {
					availableItemsIndicator.gameObject.SetActive (false);
				}
			}
		}
	}
}
