/*
 * Shows a currency item's quantity, name and icon. The item's key is looked up in currency data
 * first and then in emblem data. If the key is in neither, the name and image are left unchanged.
 * The fragment icon is toggled by whether the key counts as a fragment item.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Assets.Scripts.Game.EquipmentManagement{
	public class ScrollVis : MonoBehaviour {

		public Image scrollImage;
		public TextMeshProUGUI nameText;
		public TextMeshProUGUI quantityText;

		public Image rewardFragmentIcon;

		public virtual void setScroll( CurrencyItem scroll) {


			if(quantityText != null ){
				quantityText.text = GameDataManager.getLocalizedString("scrollvis_quantity", scroll.quantity);
			}

			// The fragment marker is set before the key lookups, so it updates even when the key
			// matches neither data set.
			rewardFragmentIcon.NullSafeSetActive(ItemManager.IsCurrencyFragmentItem(scroll.scrollCurrencyKey));

			if(GameDataManager.currencyData.ContainsKey(scroll.scrollCurrencyKey)){
				if(nameText != null ){
					nameText.text = GameDataManager.getLocalizedString("scrollvis_name", scroll.localizedName, scroll.quantity);
				}

				// Fragment items load their sprite from their own asset bundle. Other currencies
				// load an icon path from the "atlas-items" atlas.
				if(ItemManager.IsCurrencyFragmentItem(scroll.scrollCurrencyKey)){
					scrollImage.SafeSetSpriteAsync(ItemManager.GetItemAssetBundleName(scroll.scrollCurrencyKey), ItemManager.GetItemAssetName(scroll.scrollCurrencyKey));
				}else{
					scrollImage.SafeSetSpriteAsync( "atlas-items", AccountCurrencyData.GetIconSpritePathForCurrencyKey(scroll.scrollCurrencyKey));
				}

			}
			else if(GameDataManager.emblemsData.ContainsKey(scroll.scrollCurrencyKey)){

				scrollImage.SafeSetSpriteAsync( "atlas-avatars", GameDataManager.emblemIDToPath(scroll.scrollCurrencyKey));
				CSVDataRow emblem = GameDataManager.emblemsData[scroll.scrollCurrencyKey];
				// An emblem's display name comes from the row's titleTextId column rather than
				// from the item's localized name.
				string titleTextId = (string)emblem["titleTextId"];

				if(nameText != null ){
					nameText.text = GameDataManager.getLocalizedString(titleTextId);
				}
			}
		}
	}
}
