/*
 * Fills one dropped-item tile from an item key. The key is looked up in the data tables in a fixed
 * order: heroes, equipment, jewels, currency, then emblems. The first table that holds the key
 * decides the sprite, the name text and which of the image, star widget and set-bonus text are
 * shown. Only heroes get a long-press action, which opens a character summary. A key found in none
 * of the tables leaves the widgets as the previous call set them, except that listeners are
 * cleared and the fragment icon is hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Assets.Scripts.Game.MissionLaunch
{
    public class ItemDropsItemCell : MonoBehaviour
    {
        [SerializeField]
        Image itemImage;
        [SerializeField]
        public StarRankWidget3 starRankWidget3;
        [SerializeField]
        TextMeshProUGUI itemNameDescText;
        [SerializeField]
        TextMeshProUGUI itemSetBonusText;
        public Image rewardFragmentIcon;

        /// <summary>
        /// starLevel is used only by the equipment and jewel branches.
        /// </summary>
        public void SetItemByKey(string itemKey, int starLevel = 1)
        {
            // The trigger is fetched or added and then cleared. Without this, a tile reused for a
            // different key would keep the previous hero's long-press action.
            var itemImageLongPressEventTrigger = itemImage.gameObject.AddMissingComponent<LongPressEventTrigger>();
            itemImageLongPressEventTrigger.onLongPress.RemoveAllListeners();
            // Hidden on every call; only the currency-fragment branch turns it back on.
            rewardFragmentIcon.NullSafeSetActive(false);

            if (GameDataManager.heroData.ContainsKey(itemKey))
            {
                itemImage.NullSafeSetActive(true);
                starRankWidget3.NullSafeSetActive(true);
                itemNameDescText.NullSafeSetActive(true);
                itemSetBonusText.NullSafeSetActive(false);

                Character droppedCharacter = Character.FromHeroKey(itemKey);
                starRankWidget3.SetHero(droppedCharacter);
                itemImage.SafeSetSpriteAsync("atlas-avatars", droppedCharacter.GetSpritePath(), SpriteExtensions.DEFAULT_PIVOT, true);
                itemNameDescText.text = droppedCharacter.localizedName;

                // The listener captures this call's character, so a long press opens the summary
                // for the hero that was shown.
                itemImageLongPressEventTrigger.onLongPress.AddListener(() => {
                    CharacterPortraitContainer.PresentCharacterSummaryDialogForCharacter(droppedCharacter);
                });
            }
            else if (GameDataManager.equipmentData.ContainsKey(itemKey))
            {
                itemImage.NullSafeSetActive(true);
                starRankWidget3.NullSafeSetActive(true);
                itemNameDescText.NullSafeSetActive(true);
                itemSetBonusText.NullSafeSetActive(true);

                Equipment itemDropEquipment = Equipment.FromEquipmentKey(itemKey, starLevel);
                if (starRankWidget3 != null)
                {
                    starRankWidget3.SetStars(itemDropEquipment.stars, 1);
                }
                itemImage.SafeSetSpriteAsync("ui-equipment", itemKey);
                itemNameDescText.text = itemDropEquipment.GetNameWithoutLevel();
                itemSetBonusText.text = itemDropEquipment.setBonusDesc;
            }
            else if (GameDataManager.jewelData.ContainsKey(itemKey))
            {
                itemImage.NullSafeSetActive(true);
                starRankWidget3.NullSafeSetActive(true);
                itemNameDescText.NullSafeSetActive(true);
                itemSetBonusText.NullSafeSetActive(false);

                Jewel itemDropJewel = Jewel.FromJewelKey(itemKey, starLevel);
                if (starRankWidget3 != null)
                {
                    starRankWidget3.SetStars(itemDropJewel.stars, 1);
                }
                itemImage.SafeSetSpriteAsync("jewels", "jewel" + GeneralUtils.convertToString(itemDropJewel.jewelType));
                itemNameDescText.text = itemDropJewel.name;
            }
            else if (GameDataManager.currencyData.ContainsKey(itemKey))
            {
                itemImage.NullSafeSetActive(true);
                starRankWidget3.NullSafeSetActive(false);
                itemNameDescText.NullSafeSetActive(true);
                itemSetBonusText.NullSafeSetActive(false);

                if (ItemManager.IsCurrencyFragmentItem(itemKey))
                {
                    itemImage.SafeSetSpriteAsync(ItemManager.GetItemAssetBundleName(itemKey), ItemManager.GetItemAssetName(itemKey));
                    rewardFragmentIcon.NullSafeSetActive(true);
                }
                else
                {
                    itemImage.SafeSetSpriteAsync("atlas-items", AccountCurrencyData.GetIconSpritePathForCurrencyKey(itemKey));
                }
                // The currency title is looked up for an amount of 1 and then localized.
                itemNameDescText.text = GameDataManager.getLocalizedString(AccountCurrencyData.GetCurrencyTitleForKeyAndAmount(itemKey, 1));
            }
            else if (GameDataManager.emblemsData.ContainsKey(itemKey))
            {
                // Unlike the other branches, this one does not call NullSafeSetActive on
                // itemImage, so the image keeps whatever active state it already had.
                itemImage.SafeSetSpriteAsync("atlas-avatars", GameDataManager.emblemIDToPath(itemKey));
                starRankWidget3.NullSafeSetActive(false);
                itemNameDescText.NullSafeSetActive(true);
                itemSetBonusText.NullSafeSetActive(false);

                CSVDataRow emblemData = GameDataManager.emblemsData[itemKey];
                // The emblem's display name comes from its "titleTextId" column, cast to a string
                // and localized.
                string titleKey = (string)emblemData["titleTextId"];
                itemNameDescText.text = GameDataManager.getLocalizedString(titleKey);
            }
        }
    }
}
