/*
 * Fills one jewel slot's UI from a Jewel and the slot's jewel type, covering stars, level, stat or
 * ability text, name, badge and sprite. setJewel stores the jewel, then either writes every
 * assigned widget from it or, for a null jewel, clears them all. Every widget except jewelImage is
 * null-checked, so a prefab may leave any of the others unassigned. In both cases the sprite name
 * is built from "jewel" plus the type, gets "Empty" appended for an empty slot, and is loaded from
 * the "jewels" bundle as the last step.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using TMPro;
using Messages.equipment;

namespace Assets.Scripts.Game.EquipmentManagement{
	public class JewelVis : MonoBehaviour {

		public Image jewelImage;
		public Image badgeImage;
		public StarRankWidget starsWidget;
		public StarRankWidget2 starsWidget2;
		public StarRankWidget3 starsWidget3;
		public TextMeshProUGUI levelTextTMP;
		public TextMeshProUGUI statTextTMP;
		// This is an optional secondary text to allow for two separate columns
		public TextMeshProUGUI statAmountTextTMP;

		public TextMeshProUGUI nameTextTMP;
		public TextMeshProUGUI abilityDescriptionTextTMP;
		public bool useAbilityShortDescription;
		
		/// <summary>
		/// Backing field for the read-only jewel property; only setJewel assigns it, and it may be
		/// null for an empty slot.
		/// </summary>
		protected Jewel _jewel;
		public Jewel jewel{
			get{ return _jewel; }
		}
		
		public virtual void setJewel(Jewel jewel, RxEquipment_JewelType jewelType){
			_jewel = jewel;

			// For an empty slot this name gets "Empty" appended further down before the sprite is
			// requested.
			string jewelSpriteName = "jewel" + jewelType;

			if(_jewel != null){
				AbilityXML abilityXML = null;
				// The ability row is loaded only for a non-null, non-empty key. Whether it exists
				// decides both the stat text and the description below.
				if(_jewel.abilityKey != null &&
				   _jewel.abilityKey != string.Empty){
					abilityXML = GameDataManager.LoadXML<AbilityXML>(_jewel.abilityKey);
				}

				if(starsWidget != null ){
					starsWidget.SetStars(jewel.stars, 1, StarRankWidgetColor.Normal);
				}
				if(starsWidget2 != null ){
					starsWidget2.SetStars(jewel.stars, 1, StarRankWidgetColor.Normal);
				}
				if(starsWidget3 != null ){
					starsWidget3.SetStars(jewel.stars, 1, StarRankWidgetColor.Normal);
				}
				if(levelTextTMP != null ){
					levelTextTMP.text = GameDataManager.getLocalizedString("label_number", jewel.level);
				}
				if(statTextTMP != null ){
					// An ability jewel shows the localized ability name in place of a stat line.
					// The separate amount column is blanked because an ability has no amount to
					// show.
					if(abilityXML != null){
						statTextTMP.text = GameDataManager.getLocalizedString(abilityXML.Name);
						if(statAmountTextTMP != null){
							statAmountTextTMP.text = string.Empty;
						}
					}
					else{
						statTextTMP.text = GameDataManager.getLocalizedString("statname_" + jewel.primaryStat.targetStat);
						// With no separate amount field, or with both fields pointing at the same
						// object, the bonus is appended to the stat name. Otherwise the name and
						// the amount go to their own columns.
						if(statAmountTextTMP == null || ( statAmountTextTMP != null && statAmountTextTMP == statTextTMP)){
							statTextTMP.text += GameDataManager.getLocalizedString("equipment_bonus_vis", jewel.primaryStat.getStatText());
						}
						else{
							if(statAmountTextTMP != null){
								statAmountTextTMP.text = GameDataManager.getLocalizedString("equipment_bonus_vis", jewel.primaryStat.getStatText());
							}
						}
					}
				}
				if(abilityDescriptionTextTMP != null){
					if(abilityXML != null){
						// Description priority: the short text when the flag is set and the row
						// has one. Next is the dynamic text filled with the current upgrade's
						// attribute. The plain description is the fallback.
						if(useAbilityShortDescription && abilityXML.ShortDescription != null){
							abilityDescriptionTextTMP.text = GameDataManager.getLocalizedString(abilityXML.ShortDescription);
						}
						else{
							AbilityUpgrade upgrade = jewel.GetCurrentAbilityUpgrade();
							if(upgrade != null && abilityXML.DynamicDescription != null){
								abilityDescriptionTextTMP.text = GameDataManager.getLocalizedString(abilityXML.DynamicDescription, upgrade.dynamicAttribute);
							}
							else{
								abilityDescriptionTextTMP.text = GameDataManager.getLocalizedString(abilityXML.Description);
							}
						}
					}
					else{
						// A jewel without an ability has no description, so the field is blanked
						// rather than left showing the previous jewel's text.
						abilityDescriptionTextTMP.text = string.Empty;
					}
				}
				if(nameTextTMP != null ){
					nameTextTMP.text = jewel.name;
				}
				if(badgeImage != null ){
					// The badge is hidden whenever a jewel fills the slot.
					badgeImage.gameObject.SetActive(false);
				}
			}
			else {
				if(starsWidget != null ){
					starsWidget.SetStars(0, 1, StarRankWidgetColor.Normal);
				}
				if(starsWidget2 != null ){
					starsWidget2.SetStars(0, 1, StarRankWidgetColor.Normal);
				}
				if(starsWidget3 != null ){
					starsWidget3.SetStars(0, 1, StarRankWidgetColor.Normal);
				}
				if(levelTextTMP != null ){
					levelTextTMP.text = String.Empty;
				}
				if(statTextTMP != null ){
					statTextTMP.text = String.Empty;
				}
				if(statAmountTextTMP != null){
					statAmountTextTMP.text = String.Empty;
				}
				if(nameTextTMP != null ){
					nameTextTMP.text = String.Empty;
				}
				if(badgeImage != null ){
					// On an empty slot, the badge is shown only when the local player's
					// getJewelsByType list for this type is non-empty.
					badgeImage.gameObject.SetActive(ClientAccountData.LocalPlayer.getJewelsByType(jewelType, true).Count>0);
				}
				jewelSpriteName += "Empty";
			}

			// jewelImage is used without a null check, so it must be assigned on every prefab
			// using this component.
			jewelImage.SafeSetSpriteAsync("jewels", jewelSpriteName);
		}
	}
}
