/*
 * Extends EquipmentVis for one equipped slot of a fixed slot type on a character. After the base
 * fill, an empty slot shows a generic sprite for its type and hides the info button. It also
 * lights an indicator when the local player owns an unequipped item of that type that the stored
 * character can equip. A filled slot shows the info button and hides the indicator. SetSelected
 * switches the info background between selectedColor and originalColor, and Awake and OnDestroy
 * both apply originalColor.
 */
using UnityEngine;
using System.Collections.Generic;

using UnityEngine.UI;

using Assets.Scripts.Core_Library.Screen_Management;

using Messages.equipment;
using Messages.hero;

namespace Assets.Scripts.Game.EquipmentManagement
{
	public class EquippedItemSlot : EquipmentVis
	{
		/// <summary>
		/// Chooses the fallback sprite name, the owned items searched for the indicator and the
		/// match against the panel's filter.
		/// </summary>
		public RxEquipment_SlotType slotType = RxEquipment_SlotType.chest;

		[HideInInspector]
		public Button setSlotTypeFilterButton;

		public Button getInfoButton;

		public Image availableItemsIndicator;
		public Color selectedColor = Color.black;
		public Image equipmentInfoBackground;

		/// <summary>
		/// White by default; as a private field it is not serialized, so the inspector cannot
		/// change the unselected tint.
		/// </summary>
		private Color originalColor = Color.white;

		void Awake()
		{
			// The Button on this same GameObject, or null if none is attached.
			setSlotTypeFilterButton = GetComponent<Button>();

			if (equipmentInfoBackground != null)
			{
				equipmentInfoBackground.color = originalColor;
			}
		}

		void OnDestroy()
		{
			// repair the color of the equipment background
			if (equipmentInfoBackground != null)
			{
				equipmentInfoBackground.color = originalColor;
			}
		}

		public void SetSelected(bool selected)
		{
			if (equipmentInfoBackground != null)
			{
				if (selected)
				{
					equipmentInfoBackground.color = selectedColor;
				}
				else
				{
					equipmentInfoBackground.color = originalColor;
				}
			}
		}

		public override void setEquipment(Equipment e)
		{
			base.setEquipment(e);

			if (_currentEquipment == null)
			{
				// Empty slot falls back to "itemGeneric_" plus the slot type string, in place of
				// the image the base cleared for null.
				this.equipmentImage.SafeSetSpriteAsync("ui-equipment", "itemGeneric_" + slotType.convertToString());

				if (getInfoButton != null)
				{
					getInfoButton.gameObject.SetActive(false);
				}

				if (availableItemsIndicator != null)
				{
					// find if there's at least an unequipped item of this slot that's available to equip
					List<Equipment> itemsForSlot = ClientAccountData.LocalPlayer.getEquipmentBySlot(slotType);

					bool availableItemsToequip = false;
					foreach (Equipment item in itemsForSlot)
					{
						// An item counts as unequipped when its equipped hero ID equals the
						// default RxGukey value.
						if (item.equippedHeroID == default(RxGukey))
						{
							// Without a stored character no item can qualify, so the indicator
							// stays hidden; the loop stops at the first item the character can
							// equip.
							availableItemsToequip = _character != null && _character.CanEquipItem(item);
							if (availableItemsToequip)
							{
								break; // stop searching
							}
						}
					}

					if (availableItemsToequip)
					{
						availableItemsIndicator.gameObject.SetActive(true);
					}
					else
					{
						availableItemsIndicator.gameObject.SetActive(false);
					}
				}
			}
			else
			{
				if (getInfoButton != null)
				{
					getInfoButton.gameObject.SetActive(true);
				}

				if (availableItemsIndicator != null)
				{
					availableItemsIndicator.gameObject.SetActive(false);
				}
			}
		}
	}
}
