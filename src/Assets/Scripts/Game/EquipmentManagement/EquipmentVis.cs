/*
 * Fills an equipment card's widgets from an Equipment, or clears them when it is given null. Each
 * widget is checked before use except the background rarity list, so a prefab can wire any subset
 * of the rest. setEquipment(Character, Equipment) stores the character, then calls the virtual
 * setEquipment(Equipment). Subclasses override that method and call the base before adding their
 * own handling. The protected fields keep the current item and character for subclasses and for
 * the getters.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

using UnityEngine.UI;


using TMPro;

using Messages.equipment;

using Assets.Scripts.Game.Shared;

namespace Assets.Scripts.Game.EquipmentManagement
{
	public class EquipmentVis : MonoBehaviour {

		#region ui-support vars
		public TextMeshProUGUI levelTextTMP;
		#endregion

		// -- this gameObject could be the background
		public Image backgroundImage; 

		// -- if you want to switch the background color based on the rarity of the item, then assign this list of sprites.
		public List<Sprite> equipmentRarityImages;

		// -- this is the reference to the inner image
		public Image equipmentImage;

		public StarRankWidget   starsWidget;
		public StarRankWidget2  starsWidget2;
		public StarRankWidget3  starsWidget3;

		/// <summary>
		/// One entry per jewel slot of the item; entries past the item's slot count are hidden.
		/// </summary>
		public List<JewelVis> jewels;

		public TextMeshProUGUI nameTextTMP;

		public TextMeshProUGUI statTextTMP;
		public TextMeshProUGUI statAmountTextTMP;

		public TextMeshProUGUI setBonusTextTMP;

		public TextMeshProUGUI abilityNameTextTMP;

		public TextMeshProUGUI abilityDescriptionTextTMP;

		/// <summary>
		/// When true and the ability has a short description, the short description is shown
		/// instead of the upgrade-based or full description.
		/// </summary>
		public bool useAbilityShortDescription;

		/// <summary>
		/// Assigned before any widget is touched, so it holds the latest argument even when that
		/// argument is null.
		/// </summary>
		protected Equipment _currentEquipment;
		public Equipment GetEquipment()
		{
			return this._currentEquipment;
		}

		/// <summary>
		/// Set only by the two-argument setEquipment; the one-argument form keeps whatever
		/// character was stored before.
		/// </summary>
		protected Character _character;
		public Character GetCharacter()
		{
			return this._character;
		}

		public void setEquipment(Character c, Equipment equipment)
		{
			this._character = c;
			this.setEquipment(equipment);
		}

		public virtual void setEquipment(Equipment e)
		{
			this._currentEquipment = e;

			// A null item clears each text widget, sets every star widget to 0, removes the item
			// sprite, hides the jewels and resets the background to the first rarity sprite.
			if (this._currentEquipment == null) {

				if (this.levelTextTMP != null) {
					this.levelTextTMP.text = string.Empty;
				}

				if (this.starsWidget != null) {
					this.starsWidget.SetStars(0);
				}
				if (this.starsWidget2 != null) {
					this.starsWidget2.SetStars(0);
				}
				if (this.starsWidget3 != null) {
					this.starsWidget3.SetStars(0);
				}

				if (this.nameTextTMP != null) {
					this.nameTextTMP.text = string.Empty;
				}

				if (statTextTMP != null) {
					statTextTMP.text = string.Empty;
				}

				if (statAmountTextTMP != null) {
					statAmountTextTMP.text = string.Empty;
				}

				if (this.abilityDescriptionTextTMP != null) {
					this.abilityDescriptionTextTMP.text = string.Empty;
				}

				if (setBonusTextTMP != null) {
					this.setBonusTextTMP.text = string.Empty;
				}

				if (abilityNameTextTMP != null) {
					abilityNameTextTMP.text = string.Empty;
				}

				if (this.equipmentImage != null) {
					this.equipmentImage.sprite = null;
				}

				if (this.jewels.NonNull() == true) {
					for (int i = 0; i < this.jewels.Count; i++) {
						if (this.jewels [i] != null && this.jewels [i].gameObject != null) {
							this.jewels [i].gameObject.SetActive (false);
						}
					}
				}

				// Index 0 of the rarity sprites serves as the no-item background.
				if (this.backgroundImage != null &&
					equipmentRarityImages.Count > 0) {
					this.backgroundImage.sprite = equipmentRarityImages [0];
				}

			} else {

				// The ability is loaded only for a non-null, non-empty key; otherwise it stays
				// null and both ability texts are blanked below.
				AbilityXML ability = null;
				if (this._currentEquipment.abilityKey != null &&
					this._currentEquipment.abilityKey != string.Empty) {
					ability = GameDataManager.LoadXML<AbilityXML>(this._currentEquipment.abilityKey);
				}
					
				if (this.nameTextTMP != null) {
					this.nameTextTMP.text = this._currentEquipment.name;
				}

				if (this.levelTextTMP != null) {
					// The level goes through the "label_number" localized format instead of being
					// shown as a raw number.
					this.levelTextTMP.text = GameDataManager.getLocalizedString("label_number", this._currentEquipment.level);
				}

				if (this.starsWidget != null) {
					this.starsWidget.SetStars(this._currentEquipment.stars);
				}
				if (this.starsWidget2 != null) {
					this.starsWidget2.SetStars(this._currentEquipment.stars);
				}
				if (this.starsWidget3 != null) {
					this.starsWidget3.SetStars(this._currentEquipment.stars);
				}

				if (this.statTextTMP != null) {
					// A primary stat of ability type has no number to show, so both stat texts are
					// cleared.
					if (this._currentEquipment.primaryStat.equipmentStatType == RxEquipment_StatType.ability) {
						statTextTMP.text = string.Empty;

						if (statAmountTextTMP != null) {
							statAmountTextTMP.text = string.Empty;
						}
					} else {     
						statTextTMP.text = GameDataManager.getLocalizedString ("statname_" + this._currentEquipment.primaryStat.targetStat);

						// With no separate amount widget, or with the same widget assigned to both
						// fields, the localized bonus is appended to the stat name; otherwise the
						// name and the amount go to their own texts.
						if (statAmountTextTMP == null || (statAmountTextTMP != null && statAmountTextTMP == statTextTMP)) {
							statTextTMP.text += GameDataManager.getLocalizedString("equipment_bonus_vis", this._currentEquipment.primaryStat.getStatText());
						} else if (statAmountTextTMP != null) {
							statAmountTextTMP.text = GameDataManager.getLocalizedString("equipment_bonus_vis", this._currentEquipment.primaryStat.getStatText());
						}
					}
				}

				if (abilityNameTextTMP != null) {
					if (ability != null) {
						abilityNameTextTMP.text = GameDataManager.getLocalizedString(ability.Name);
					} else {
						abilityNameTextTMP.text = string.Empty;
					}
				}

				if (this.abilityDescriptionTextTMP != null) {
					if (ability != null) {

						if (useAbilityShortDescription == true &&
						    ability.ShortDescription != null) {
							this.abilityDescriptionTextTMP.text = GameDataManager.getLocalizedString(ability.ShortDescription);
						} else {

							// When the short description is turned off or missing, a current
							// ability upgrade plus a dynamic description uses the upgrade's
							// dynamicAttribute as the format argument; if either is missing, the
							// plain description is used.
							AbilityUpgrade upgrade = this._currentEquipment.GetCurrentAbilityUpgrade();
							if (upgrade != null && ability.DynamicDescription != null) {
								this.abilityDescriptionTextTMP.text = GameDataManager.getLocalizedString(ability.DynamicDescription, upgrade.dynamicAttribute);
							} else {
								this.abilityDescriptionTextTMP.text = GameDataManager.getLocalizedString(ability.Description);
							}
						}
					} else {
						this.abilityDescriptionTextTMP.text = string.Empty;
					}
				}

				if (setBonusTextTMP != null) {
					// Uses e, which is the same object as _currentEquipment at this point.
					this.setBonusTextTMP.text = e.setBonusDesc;
				}

				if (this.equipmentImage.NonNull() == true) {
					// The sprite comes from the "ui-equipment" set under the item's image name and
					// is loaded asynchronously.
					this.equipmentImage.SafeSetSpriteAsync("ui-equipment", this._currentEquipment.GetImageName());
				}

				// The rarity is cast to byte and used as an index, and an index past the end keeps
				// the current background; rarity 3 with 3 sprites leaves it unchanged.
				if (this.backgroundImage != null &&
					equipmentRarityImages.Count > (byte)e.rarity) {
					this.backgroundImage.sprite = equipmentRarityImages [(byte)e.rarity];
				}

				// Jewel i shows slot i's jewel and slot type; with 2 slots and 4 jewel views,
				// views 2 and 3 are hidden.
				if (this.jewels.NonNull() == true) {
					for (int i = 0; i < this.jewels.Count; i++) {
						if (i < this._currentEquipment.jewelSlots.Count) {
							this.jewels [i].gameObject.SetActive (true);
							this.jewels [i].setJewel (this._currentEquipment.jewelSlots [i].jewel, this._currentEquipment.jewelSlots [i].slotType);
						} else {
							this.jewels [i].gameObject.SetActive (false);
						}
					}
				}
			}
		}
	}
}
