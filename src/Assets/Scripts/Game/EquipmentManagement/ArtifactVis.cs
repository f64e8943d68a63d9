/*
 * Extends the base equipment view for artifacts. It finds the collectible Light-element hero whose
 * archetype matches the equipment's required archetype, then shows that hero's avatar, localized
 * class name and artifact ability. Equipment without a required archetype hides the character
 * widgets.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Game.EquipmentManagement
{
	public class ArtifactVis : EquipmentVis
	{
		public override void setEquipment(Equipment e)
		{
			// SetAbility later reads the base class's _currentEquipment, so the base call comes
			// first.
			base.setEquipment(e);
			if (e == null)
			{
				this.characterTextTMP.text = string.Empty;
			}
			else
			{
				string requiredArchetype = e.GetRequiredArchetype();
				if (requiredArchetype != null)
				{
					// Keeps the first row, in heroData's enumeration order, that matches all three
					// checks. When no row matches, heroRow stays null and the character and skill
					// widgets keep what they showed before.
					CSVDataRow heroRow = null;
					foreach (CSVDataRow candidateRow in GameDataManager.heroData.Values)
					{
						string archetype = candidateRow.GetStringWithDefault("archetype", null);
						bool isCollectible = candidateRow.GetBoolWithDefault("collectibleTimespanStartOrBool", false);
						if (archetype == requiredArchetype && isCollectible)
						{
							if (candidateRow.GetStringWithDefault("element", null) == Character.Element.Light.ToString())
							{
								heroRow = candidateRow;
								break;
							}
						}
					}
					if (heroRow != null)
					{
						if (this.characterImage.NonNull())
						{
							this.characterImage.gameObject.SetActive(true);
							this.characterImage.SafeSetSpriteAsync("atlas-avatars", heroRow.GetStringWithDefault("bundle", string.Empty), null);
						}
						if (this.characterTextTMP.NonNull())
						{
							this.characterTextTMP.gameObject.SetActive(true);
							this.characterTextTMP.text = GameDataManager.getLocalizedString(heroRow.GetStringWithDefault("className", string.Empty), new object[0]);
						}
						this.SetAbility(heroRow.GetStringWithDefault("heroKey", string.Empty));
					}
				}
				else
				{
					if (this.characterImage.NonNull())
					{
						this.characterImage.gameObject.SetActive(false);
					}
					if (this.characterTextTMP.NonNull())
					{
						this.characterTextTMP.gameObject.SetActive(false);
					}
				}
			}
		}

		private void SetAbility(string heroKey)
		{
			// A null character or ability leaves the skill fields unchanged.
			Character character = Character.FromHeroKey(heroKey);
			if (character != null)
			{
				Ability artifactAbility = character.GetArtifactAbility();
				if (artifactAbility != null)
				{
					if (this.skillNameTMP.NonNull())
					{
						this.skillNameTMP.text = artifactAbility.name;
					}
					if (this.skillDescTMP.NonNull())
					{
						this.skillDescTMP.text = artifactAbility.GetDescription(true, false, false, null);
					}
					// iconPath only gates the load; the sprite itself comes from the current
					// equipment's image name in the ui-equipment atlas.
					if (artifactAbility.iconPath != null && this.skillImage != null)
					{
						this.skillImage.SafeSetSpriteAsync("ui-equipment", this._currentEquipment.GetImageName(), null);
					}
				}
			}
		}

		public Image characterImage;

		public TextMeshProUGUI characterTextTMP;

		public Image skillImage;

		public TextMeshProUGUI skillNameTMP;

		public TextMeshProUGUI skillDescTMP;
	}
}
