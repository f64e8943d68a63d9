using Assets.Scripts.Core_Library.Screen_Management;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A hero's portrait: the hero's image, level and the small markers (leader skill, busy, skill up)
/// that the screens switch on and off. A null character empties the portrait.
/// </summary>
public class CharacterPortraitContainer : MonoBehaviour
{
	public Image characterImage;
	public Image leaderSkillIndicatorImage;
	public Image busyImage;
	public Image skillUpIcon;
	public TextMeshProUGUI levelText;
	public Slider healthBar;

	[HideInInspector]
	public Character character;

	/// <summary>
	/// The markers start hidden; the screens show the ones that apply.
	/// </summary>
	public virtual void Awake()
	{
		leaderSkillIndicatorImage.NullSafeSetActive(false);
		busyImage.NullSafeSetActive(false);
		skillUpIcon.NullSafeSetActive(false);
	}

	/// <summary>
	/// rankModifier is the rank the subclasses show the hero at; callers pass 1.
	/// </summary>
	public virtual void setCharacter(Character c, int rankModifier = 1)
	{
		character = c;

		if (c == null)
		{
			characterImage.NullSafeSetActive(false);
			if (levelText != null)
			{
				levelText.text = string.Empty;
			}
			return;
		}

		characterImage.NullSafeSetActive(true);
		if (characterImage != null)
		{
			characterImage.SafeSetSpriteAsync("atlas-avatars", c.GetSpritePath(), SpriteExtensions.DEFAULT_PIVOT, false, (Image image) =>
			{
				// A portrait reused for another hero while loading ignores the older image.
				if (character == c)
				{
					CharacterImageLoaded();
				}
			});
		}

		if (levelText != null)
		{
			levelText.text = GameDataManager.getLocalizedString("hero_level", c.level);
		}
	}

	/// <summary>
	/// Called once the hero's image has loaded into characterImage.
	/// </summary>
	protected virtual void CharacterImageLoaded()
	{
	}

	public void showSkillUpIcon(bool show)
	{
		skillUpIcon.NullSafeSetActive(show);
	}

	/// <summary>
	/// Shows the hero's remaining health (0 to 1) on the health bar, which is shown only while the
	/// screen has health bars enabled.
	/// </summary>
	public void SetCharacterHealthFraction(float healthFraction, bool characterHealthBarsEnabled)
	{
		healthBar.NullSafeSetActive(characterHealthBarsEnabled);
		if (healthBar != null)
		{
			healthBar.value = healthFraction;
		}
	}

	/// <summary>
	/// Opens the character summary dialog on the hero.
	/// </summary>
	public static void PresentCharacterSummaryDialogForCharacter(Character c)
	{
		ScreenDirector.Director.PushDialogWithKey("CharacterSummaryDialog", (ScreenDialogController controller) =>
		{
			CharacterSummaryDialog summaryDialog = controller as CharacterSummaryDialog;
			if (summaryDialog != null)
			{
				summaryDialog.SetCharacter(c);
			}
		});
	}
}
