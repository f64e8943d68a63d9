/*
 * Shows the focused character's equipped items and highlights the slot that matches the current
 * equipment filter. Refresh only sets a flag, and LateUpdate redraws once per frame in which the
 * flag is set. Several Refresh calls in one frame therefore cost one redraw, and
 * SetFocusedCharacter must be called before that redraw. The crown has its own empty and filled
 * slots plus a view for its ability jewel. The slots in equippedItemSlots each look up their own
 * slot type on the character.
 */
using System.Collections.Generic;
using Messages.equipment;
using UnityEngine;

namespace Assets.Scripts.Game.EquipmentManagement
{
	public class EquippedItemsPanel : MonoBehaviour
	{
		public List<EquippedItemSlot> equippedItemSlots = new List<EquippedItemSlot>();
		public EquippedItemSlot crownSlot;
		public JewelVis crownJewelSlot;
		public EquippedItemSlot crownEmptySlot;

		private Character focusedCharacter;

		/// <summary>
		/// Starts at the enum's default value; choosing the same type twice clears the filter to
		/// none.
		/// </summary>
		private RxEquipment_SlotType currentEquipmentFilterType;

		private bool _needsRefresh;

		public void SetFocusedCharacter(Character c)
		{
			this.focusedCharacter = c;
		}
		public Character GetFocusedCharacter()
		{
			return this.focusedCharacter;
		}

		public void Refresh()
		{
			this._needsRefresh = true;
		}

		void LateUpdate()
		{
			if (this._needsRefresh == true) 
			{
				// The crown is handled apart from the list; when it is empty, the empty slot still
				// receives the character so it can show its fallback sprite and available-items
				// indicator.
				Equipment crown = this.focusedCharacter.getEquipmentInSlot (RxEquipment_SlotType.crown);

				if (crown == null) {

					if (this.crownEmptySlot != null) {
						this.crownEmptySlot.NullSafeSetActive(true);
						this.crownEmptySlot.setEquipment (this.focusedCharacter, crown);
					}
					if (this.crownSlot != null) {
						this.crownSlot.NullSafeSetActive(false);
					}

					if (this.crownJewelSlot != null) {
						this.crownJewelSlot.NullSafeSetActive(false);
					}

				} else {
					Jewel abilityJewel = null;
					// Takes the first slot that holds an Ability jewel, skipping null slots and
					// slots with no jewel.
					foreach (JewelSlot slot in crown.jewelSlots) {
						if (slot == null) {
							continue;
						}

						if (slot.jewel == null) {
							continue;
						}
						if (slot.jewel.jewelType == RxEquipment_JewelType.Ability) {
							abilityJewel = slot.jewel;
							break;
						}
					}


					if (this.crownEmptySlot != null) {
						this.crownEmptySlot.NullSafeSetActive(false);
					}
					if (this.crownSlot != null) {
						this.crownSlot.NullSafeSetActive(true);
						this.crownSlot.setEquipment (this.focusedCharacter, crown);
					}

					if (this.crownJewelSlot != null) {
						if (abilityJewel != null) {
							// The jewel view is shown only when such a jewel was found and is
							// hidden otherwise.
							this.crownJewelSlot.setJewel (abilityJewel, RxEquipment_JewelType.Ability);
							this.crownJewelSlot.NullSafeSetActive (true);
						} else {
							this.crownJewelSlot.NullSafeSetActive (false);
						}
					}
				}

				foreach (EquippedItemSlot slot in this.equippedItemSlots) {
					slot.setEquipment (this.focusedCharacter, this.focusedCharacter.getEquipmentInSlot (slot.slotType));
				}

				this._needsRefresh = false;
			}
		}

		public void SetEquipmentFilterType(RxEquipment_SlotType slotType)
		{
			// Acts as a toggle: choosing chest then chest gives none, and choosing chest then
			// crown gives crown.
			if (slotType != this.currentEquipmentFilterType) {
				this.currentEquipmentFilterType = slotType;
			} else {
				this.currentEquipmentFilterType = RxEquipment_SlotType.none;
			}

			this.UpdateSlotButtons();
		}

		private void UpdateSlotButtons()
		{
			if (this.crownEmptySlot != null) {
				// Both crown slots follow the crown filter, since either of them may be the one on
				// show.
				this.crownEmptySlot.SetSelected (this.currentEquipmentFilterType == RxEquipment_SlotType.crown);
			}
			if (this.crownSlot != null) {
				this.crownSlot.SetSelected(this.currentEquipmentFilterType == RxEquipment_SlotType.crown);
			}

			for (int i = 0; i < this.equippedItemSlots.Count; i++) {
				this.equippedItemSlots [i].SetSelected (this.equippedItemSlots [i].slotType == this.currentEquipmentFilterType);
			}
		}
	}
}
