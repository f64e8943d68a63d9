/*
 * Classifies an item key by which GameDataManager table contains it: currency, equipment, jewel,
 * consumable, hero, store equipment or store jewel. Each getter then maps the key to an asset
 * bundle, icon name, star level, localized name or set bonus. The getters test the categories in
 * different orders, so a key found in more than one table resolves by the first check that matches
 * in that getter. Keys in no table fall back to the "atlas-items" bundle or star level 0; the
 * other getters return null.
 */
using System;
using UnityEngine;
using Assets.Scripts.Game.Shared;
using Messages.account;

public class ItemManager {
    public ItemManager() {
    }

    public static bool IsCurrencyItem(string itemKey) {
        return GameDataManager.currencyData.ContainsKey(itemKey);
    }
    public static bool IsCurrencyFragmentItem(string itemKey) {
        // A currency counts as a fragment only when its row names an avatarBundle.
        return GameDataManager.currencyData.ContainsKey(itemKey) && GameDataManager.currencyData[itemKey].GetStringWithDefault("avatarBundle") != string.Empty;
    }
    public static bool IsEquipmentItem(string itemKey) {
        return GameDataManager.equipmentData.ContainsKey(itemKey);
    }
    public static bool IsJewelItem(string itemKey) {
        return GameDataManager.jewelData.ContainsKey(itemKey);
    }
    public static bool IsConsumableItem(string itemKey) {
        return GameDataManager.consumablesData.ContainsKey(itemKey);
    }
    public static bool IsHeroItem(string itemKey) {
        return GameDataManager.heroData.ContainsKey(itemKey);
    }
    public static bool IsStoreEquipmentItem(string itemKey) {
        return GameDataManager.storeEquipmentData.ContainsKey(itemKey);
    }
    public static bool IsStoreJewelItem(string itemKey) {
        return GameDataManager.storeJewelData.ContainsKey(itemKey);
    }

    public static string GetItemAssetBundleName(string itemKey) {
        // Fragments are tested first, so they use their own bundle rather than the generic
        // currency atlas.
        if(IsCurrencyFragmentItem(itemKey))
            return GameDataManager.currencyData[itemKey].GetStringWithDefault("avatarBundle");
        if(IsHeroItem(itemKey))
            return "atlas-avatars";
        if(IsEquipmentItem(itemKey) || IsStoreEquipmentItem(itemKey))
            return "ui-equipment";
        if(IsJewelItem(itemKey) || IsStoreJewelItem(itemKey))
            return "jewels";
        
        // Non-fragment currencies, consumables and unknown keys all land here.
        return "atlas-items";
    }
    public static string GetItemAssetName(string itemKey, int starLevel = 0) {
        if(IsCurrencyItem(itemKey)) {
            // Fragments use avatarIcon; other currencies use icon.
            if(IsCurrencyFragmentItem(itemKey))
                return GameDataManager.currencyData[itemKey].GetStringWithDefault("avatarIcon");
            return GameDataManager.currencyData[itemKey].GetStringWithDefault("icon");
        }
        if(IsConsumableItem(itemKey)) {
            // perk_type is parsed ignoring case, and Enum.Parse throws if the text names no enum
            // member. The name is the declared enum name, an underscore and the duration, so a
            // perk P lasting 60 minutes gives "P_60".
            RxAccount_PerkType type = (RxAccount_PerkType) Enum.Parse(typeof(RxAccount_PerkType), GameDataManager.consumablesData[itemKey].GetStringWithDefault("perk_type"), true);
            return type.ToString() + "_" + GameDataManager.consumablesData[itemKey].GetIntWithDefault("duration_in_minutes");
        }
        if(IsHeroItem(itemKey)) {
            Character c = Character.FromHeroKey(itemKey);
            // Heroes use their character bundle name in lower case.
            return c.bundle.ToLower();
        }
        if(IsEquipmentItem(itemKey))
            return itemKey;
        if(IsStoreEquipmentItem(itemKey)) {
            return GameDataManager.storeEquipmentData[itemKey].GetStringWithDefault("iconFallback");
        }
        if(IsJewelItem(itemKey)) {
            // The jewel is built at level 1 only to read its type, which becomes the asset name.
            Jewel j = Jewel.FromJewelKey(itemKey, 1);
            return GeneralUtils.convertToString(j.jewelType);
        }
        if (IsStoreJewelItem(itemKey)) {
            return GameDataManager.storeJewelData[itemKey].GetStringWithDefault("iconFallback");
        }        
        return null;
    }
    /// <summary>
    /// Only heroes get a star level, read from natStars; every other key gives 0.
    /// </summary>
    public static int GetItemStarLevel(string itemKey) {
        if(IsEquipmentItem(itemKey)) {
            return 0;
        } else if(IsJewelItem(itemKey)) {
            return 0;
        } else if(IsHeroItem(itemKey)) {
            return GameDataManager.heroData[itemKey].GetIntWithDefault("natStars");
        }
        return 0;
    }
    public static string GetItemLocalizedName(string itemKey, int starLevel, int quantity = -1) {
        if(IsEquipmentItem(itemKey)) {
            Equipment e = Equipment.FromEquipmentKey(itemKey, starLevel);
            return e.GetNameWithoutLevel();
        }
        // Store tables are checked before jewels, heroes and currencies, so a key present in both
        // a store table and one of those resolves to its store name.
        if(IsStoreEquipmentItem(itemKey))
            return GameDataManager.storeEquipmentData[itemKey].GetStringWithDefault("nameFallback");
        if(IsStoreJewelItem(itemKey))
            return GameDataManager.storeJewelData[itemKey].GetStringWithDefault("nameFallback");
        if(IsJewelItem(itemKey)) {
            Jewel j = Jewel.FromJewelKey(itemKey, starLevel);
            return j.name;
        }
        if(IsHeroItem(itemKey)) {
            Character c = Character.FromHeroKey(itemKey);
            return c.localizedName;
        }
        if(IsCurrencyItem(itemKey)) {
            // Plural when quantity exceeds 1 or starLevel is positive. The default quantity of -1
            // with starLevel 0 gives the singular; quantity 5 gives the plural.
            if(quantity > 1 || starLevel > 0)
                return GameDataManager.getLocalizedString(GameDataManager.currencyData[itemKey].GetStringWithDefault("titlePlural"));
            return GameDataManager.getLocalizedString(GameDataManager.currencyData[itemKey].GetStringWithDefault("titleSingular"));
        }
        if(IsConsumableItem(itemKey)) {
            RxAccount_PerkType type = (RxAccount_PerkType) Enum.Parse(typeof(RxAccount_PerkType), GameDataManager.consumablesData[itemKey].GetStringWithDefault("perk_type"), true);
            // The localization key is "item_name_", the enum name, an underscore and the duration
            // in minutes.
            return GameDataManager.getLocalizedString("item_name_" + type + "_" + GameDataManager.consumablesData[itemKey].GetIntWithDefault("duration_in_minutes"));
        }
        return null;
    }
    /// <summary>
    /// Only equipment has a set bonus; any other key returns null.
    /// </summary>
    public static string GetSetBonus(string itemKey, int starLevel) {
        if(IsEquipmentItem(itemKey)) {
            Equipment e = Equipment.FromEquipmentKey(itemKey, starLevel);
            return e.setBonusDesc;
        }
        return null;
    }
    public static string GetAirshipItemName() {
        return "airshipItem";
    }
}
