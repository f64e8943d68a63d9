/*
 * Fills one reward slot: the trimmed image name is loaded as a sprite from the item atlas, the
 * name and any title are localized, and the level badge and stars show only for positive values.
 */
using UnityEngine;
using TMPro;

using Assets.Scripts.Game.Shared;
using UnityEngine.UI;

namespace Assets.Scripts.Game.Combat {
	public class TutorialRewardItemPanel : MonoBehaviour {
		public Image itemImage;
		public TextMeshProUGUI itemNameText;
		public TextMeshProUGUI titleTMP;
		public StarRankWidget starRankWidget;
		public StarRankWidget2 starRankWidget2;
		
		public Image levelBadgeImage;
		public TextMeshProUGUI levelText;

		public void setItemImage(string imageName, string backgroundImageName, string itemName, int numStars, int levelNum, string title) {
			
			string localizedReward = imageName.Trim();
			itemImage.SafeSetSpriteAsync("atlas-items", localizedReward);
			
			itemNameText.text = GameDataManager.getLocalizedString(itemName);
			
			// A level of zero or less hides the badge and leaves the old level text in place.
			if (levelNum > 0) {
				levelBadgeImage.gameObject.SetActive(true);
				levelText.text = levelNum.ToString();
			}
			else {
				levelBadgeImage.gameObject.SetActive(false);
			}
			
			// Either star widget may be missing, and each one present shows the count. With zero
			// stars, both are hidden through the null-safe call.
			if (numStars > 0) {
				if (starRankWidget.NonNull()) {
					starRankWidget.gameObject.SetActive(true);
					starRankWidget.SetStars(numStars, 1, StarRankWidgetColor.Normal);
				}
				if (starRankWidget2.NonNull()) {
					starRankWidget2.gameObject.SetActive(true);
					starRankWidget2.SetStars(numStars, 1, StarRankWidgetColor.Normal);
				}
			}
			else {
				starRankWidget.NullSafeSetActive(false);
				starRankWidget2.NullSafeSetActive(false);
			}
			// An empty or null title leaves whatever text titleTMP already had.
			if (!title.IsNullOrEmpty()) {
				titleTMP.text = GameDataManager.getLocalizedString(title);
			}
		}
		
	}
}
