/*
 * Shows one hero from the hero collection as a clickable portrait with stars and a name, and opens
 * the hero info dialog for it when tapped. Awake wires the button once. The click reads the
 * template field at click time, so init must set it first, and later init calls change which hero
 * the dialog shows.
 */
using Assets.Scripts.Core_Library.Screen_Management;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class HeroCollectionPortraitContainer : MonoBehaviour
{
	public GameDataManager.HeroCollectionTemplate template;

	public Image heroImage;

	public StarRankWidget2 starWidget;

	public TMPro.TextMeshProUGUI nameText;

	public void Awake()
	{
		Button button = base.gameObject.GetComponent<Button>();
		if (button == null)
		{
			button = base.gameObject.AddComponent<Button>();
		}
		button.onClick.AddListener(delegate
		{
			ScreenDirector.Director.PushDialogWithKey("HeroCollectionHeroInfo", delegate(ScreenDialogController sdc)
			{
				HeroCollectionCharacterSummaryDialog heroCollectionCharacterSummaryDialog = sdc as HeroCollectionCharacterSummaryDialog;
				heroCollectionCharacterSummaryDialog.SetCharacterFromTemplate(template, true, true);
			});
		});
	}

	public void init(GameDataManager.HeroCollectionTemplate template, string displayNameKey, bool ascended)
	{
		this.template = template;
		// Star colour is Normal when the hero has an ascended form and LowRank otherwise, then
		// HighRank below when shown ascended; ascended true with an ascended name ends on
		// HighRank.
		if (template.ascendedXMLName != string.Empty)
		{
			starWidget.SetStars(template.natStars, 1, StarRankWidgetColor.Normal);
		}
		else
		{
			starWidget.SetStars(template.natStars, 1, StarRankWidgetColor.LowRank);
		}
		heroImage.NullSafeSetActive(true);
		starWidget.NullSafeSetActive(true);
		if (nameText != null)
		{
			// This name is then replaced by the localized name or hidden, depending on
			// displayNameKey.
			nameText.text = template.xmlName;
		}
		if (ascended && !template.ascendedXMLName.IsNullOrEmpty())
		{
			heroImage.SafeSetSpriteAsync("atlas-avatars", template.ascendedBundleName.ToLower(), null);
		}
		else
		{
			heroImage.SafeSetSpriteAsync("atlas-avatars", template.bundleName.ToLower(), null);
		}
		if (ascended && !template.ascendedXMLName.IsNullOrEmpty())
		{
			starWidget.SetStars(template.natStars, 1, StarRankWidgetColor.HighRank);
		}
		// An empty displayNameKey hides the name; otherwise the name shows the localized text for
		// that key.
		if (displayNameKey == string.Empty)
		{
			nameText.NullSafeSetActive(false);
			return;
		}
		nameText.NullSafeSetActive(true);
		nameText.text = GameDataManager.getLocalizedString(displayNameKey);
	}
}
