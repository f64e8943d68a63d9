/*
 * Wraps inventory message objects in game-side item classes and keeps a record of the last-used
 * hero teams. InventoryItem holds a reference to an RxItem_InventoryItem and exposes its ID, type
 * and quantity. The two factory overloads first turn a JSON string into a typed message item,
 * using each subclass's Populate...FromJSON helper, and then wrap that message in the matching
 * class through its fromInventoryItem. Jewel derives its stat amount, name, prices and power score
 * from GameDataManager tables keyed by stars and level. LastUsedTeamManager keeps static
 * per-identifier team and attack-order maps, loads them lazily from PlayerPrefs as JSON and saves
 * them back through LastUsedTeamData and LastUsedAttackOrderData.
 */
using System.Collections.Generic;
using Assets.Scripts.Game.Battleships;
using Engine.Network;
using Messages.battleship;
using Messages.building;
using Messages.equipment;
using Messages.hero;
using Messages.item;
using Messages.voucher;

/// <summary>
/// Base wrapper over an inventory message item. Its core properties read and write through to
/// _item, so any change shows up in the wrapped message object.
/// </summary>
public class InventoryItem
{
    /// <summary>
    /// The wrapped message. Subclasses pass their typed message here and cast it back when they
    /// need type-specific fields.
    /// </summary>
    protected RxItem_InventoryItem _item;

    protected InventoryItem(RxItem_InventoryType type)
    {
        // Builds a brand-new message with a random unique ID and a quantity of 1, for items
        // created locally rather than received as a message.
        _item = new RxItem_InventoryItem();
        _item.uniqueID = RxGukey.NewRandom();
        _item.quantity = 1;
        _item.type = type;
    }

    public InventoryItem(RxItem_InventoryItem item)
    {
        // Keeps the given object itself, not a copy, so the property setters below modify the
        // caller's message.
        _item = item;
    }

    public RxGukey uniqueID { get { return _item.uniqueID; } set { _item.uniqueID = value; } }
    public RxItem_InventoryType type { get { return (_item.type); } }
    public RxItem_InventoryItem item { get { return (_item); } }

    public int quantity { get { return _item.quantity; } set { _item.quantity = value; } }

    /// <summary>
    /// Repeats the default star text num times, so 3 gives three copies. Zero or a negative count
    /// gives an empty string.
    /// </summary>
    public static string starsFromInt(int num)
    {
        string starString = string.Empty;
        string singleStarText = GameManager.DEFAULT_STAR_TEXT;

        for (int i = 0; i < num; i++)
        {
            starString += singleStarText;
        }

        return starString;
    }

    /// <summary>
    /// Base items have no sell price and return an empty currency-to-amount map. Jewel overrides
    /// this.
    /// </summary>
    public virtual Dictionary<string, int> getSellPrice()
    {
        return new Dictionary<string, int>();
    }

    public virtual string GetSellPriceString()
    {
        return string.Empty;
    }

    /// <summary>
    /// Fills the fields that every inventory type shares, and the type-specific Populate helpers
    /// call this first. Enum.Parse throws if the type string is not an exact enum name. When
    /// NonNull() is false for the ID string, uniqueID is left as default(RxGukey).
    /// </summary>
    public static void PopulateInventoryItemFieldsFromJSON(RxItem_InventoryItem item, JsonObject json)
    {
        item.quantity = json.GetInt("quantity");
        item.type = (RxItem_InventoryType)System.Enum.Parse(typeof(RxItem_InventoryType), json.GetString("type"));
        string uid = json.GetString("uniqueID");
        item.uniqueID = uid.NonNull() ? new RxGukey(uid) : default(RxGukey);
    }

    /// <summary>
    /// Builds an item in two steps. The type field selects which message subclass to allocate and
    /// which Populate helper fills it, and the other overload then wraps that message. Example:
    /// type "Jewel" creates an RxItem_JewelItem, fills it with PopulateJewelItemFieldsFromJSON and
    /// returns the Jewel made by Jewel.fromInventoryItem.
    /// </summary>
    public static InventoryItem factory(string itemJson)
    {
        JsonObject itemJsonObj = new JsonObject(itemJson);
        RxItem_InventoryType type = 
            (RxItem_InventoryType)System.Enum.Parse(typeof(RxItem_InventoryType), itemJsonObj.GetString("type"));
        RxItem_InventoryItem item = null;

        switch (type)
        {
            case RxItem_InventoryType.Hero:
                item = new RxItem_HeroItem();
                Character.PopulateHeroItemFieldsFromJSON((RxItem_HeroItem)item, itemJsonObj);
                break;
            case RxItem_InventoryType.Airship:
                item = new RxItem_AirshipItem();
                Airship.PopulateAirshipItemFieldsFromJSON((RxItem_AirshipItem)item, itemJsonObj);
                break;
            case RxItem_InventoryType.Jewel:
                item = new RxItem_JewelItem();
                Jewel.PopulateJewelItemFieldsFromJSON((RxItem_JewelItem)item, itemJsonObj);
                break;
            case RxItem_InventoryType.Equipment:
                item = new RxItem_EquipmentItem();
                Equipment.PopulateEquipmentItemFieldsFromJSON((RxItem_EquipmentItem)item, itemJsonObj);
                break;
            case RxItem_InventoryType.Voucher:
                item = new RxItem_VoucherItem();
                Voucher.PopulateVoucherItemFieldsFromJSON((RxItem_VoucherItem)item, itemJsonObj);
                break;
            case RxItem_InventoryType.Building:
                item = new RxItem_BuildingItem();
                Building.PopulateBuildingItemFieldsFromJSON((RxItem_BuildingItem)item, itemJsonObj);
                break;
            case RxItem_InventoryType.Battleship:
                item = new RxItem_BattleshipItem();
                Battleship.PopulateShipItemFieldsFromJSON((RxItem_BattleshipItem)item, itemJsonObj);
                break;
        }

        InventoryItem localItem = InventoryItem.factory(item);
        return (localItem);
    }

    /// <summary>
    /// Dispatches on the message's type field and casts to the subclass that type implies, so the
    /// object's runtime class must match its type value. Types without a case here, such as the
    /// Unknown type RewardItem uses, give null.
    /// </summary>
    public static InventoryItem factory(RxItem_InventoryItem item)
    {
        switch (item.type)
        {
            case RxItem_InventoryType.Hero:
                return Character.fromInventoryItem((RxItem_HeroItem)item, false);
            case RxItem_InventoryType.Airship:
                return Airship.fromInventoryItem((RxItem_AirshipItem)item);
            case RxItem_InventoryType.Equipment:
                return Equipment.fromInventoryItem((RxItem_EquipmentItem)item);
            case RxItem_InventoryType.Jewel:
                return Jewel.fromInventoryItem((RxItem_JewelItem)item);
            case RxItem_InventoryType.Voucher:
                return Voucher.fromInventoryItem((RxItem_VoucherItem)item);
            case RxItem_InventoryType.Building:
                return Building.fromInventoryItem((RxItem_BuildingItem)item, false);
            case RxItem_InventoryType.Battleship:
                return Battleship.fromInventoryItem((RxItem_BattleshipItem)item, false);
        }
        return null;
    }
}

/// <summary>
/// Jewel adds a shape, stars, level, a primary stat and an optional ability key. Its stat amount,
/// sell price and power score all come from the jewelLevelsData row keyed "stars_level".
/// </summary>
public class Jewel : InventoryItem
{
    public string name = string.Empty;
    public RxGukey equippedEquipmentID;
    public RxEquipment_JewelType jewelType;
    public int stars = 1;
    public int level = 1;

    public EquipmentStat primaryStat;
    public string abilityKey = string.Empty;


    static Dictionary<string, int> bkt;

    /// <summary>
    /// Copies the jewel fields from the message. Stars and level are assigned before primaryStat
    /// because getEquipmentStatMod reads them from this instance to find its table row.
    /// </summary>
    public Jewel(RxItem_InventoryItem item)
        : base(item)
    {
        RxItem_JewelItem jewelItem = item as RxItem_JewelItem;
        equippedEquipmentID = jewelItem.equippedEquipmentID;
        jewelType = jewelItem.jewelType;
        stars = jewelItem.stars;
        level = jewelItem.level;
        primaryStat = new EquipmentStat(jewelItem.primaryStat, Jewel.getEquipmentStatMod(this, jewelItem.primaryStat));
        abilityKey = jewelItem.abilityKey;

        // The jewel type's numeric value is reinterpreted as a shape through a byte cast, and the
        // shape's enum name is the key into jewelData. If that key is missing, the error is logged
        // and name stays empty.
        RxEquipment_JewelShape jewelShape = (RxEquipment_JewelShape)(byte)jewelType;
        if (GameDataManager.jewelData.ContainsKey(jewelShape.ToString()))
        {
            this.name = GameDataManager.getLocalizedString(GameDataManager.jewelData[jewelShape.ToString()].GetStringWithDefault("title", string.Empty));
        }
        else
        {
            RxLog.Error("Unknown jewel shape " + jewelShape);
        }
    }

    /// <summary>
    /// Creates a new jewel with a fresh random ID and quantity 1 through the protected base
    /// constructor. equippedEquipmentID is never set here, so IsEquipped reports false.
    /// </summary>
    public Jewel(int newStars, int newLevel, RxEquipment_JewelType newJewelType, RxEquipment_StatType primaryStatType, string newJewelAbilityKey) : base(RxItem_InventoryType.Jewel)
    {
        this.stars = newStars;
        this.level = newLevel;
        this.jewelType = newJewelType;
        this.primaryStat = new EquipmentStat(primaryStatType, Jewel.getEquipmentStatMod(this, primaryStatType));
        this.abilityKey = newJewelAbilityKey;

        RxEquipment_JewelShape jewelShape = (RxEquipment_JewelShape)(byte)jewelType;
        if (GameDataManager.jewelData.ContainsKey(jewelShape.ToString()))
        {
            this.name = GameDataManager.getLocalizedString(GameDataManager.jewelData[jewelShape.ToString()].GetStringWithDefault("title", string.Empty));
        }
        else
        {
            RxLog.Error("Unknown jewel shape " + jewelShape);
        }

    }

    /// <summary>
    /// Maps a jewel type to the character stat it affects. AimDodge maps to Dodge, Ability maps to
    /// None, and any other unlisted value throws.
    /// </summary>
    public static Character.StatType statTypeFromJewelType(RxEquipment_JewelType jewelType)
    {
        switch (jewelType)
        {
            case RxEquipment_JewelType.AimDodge:
                return Character.StatType.Dodge;
            case RxEquipment_JewelType.Amp:
                return Character.StatType.Amp;
            case RxEquipment_JewelType.Armor:
                return Character.StatType.Armor;
            case RxEquipment_JewelType.Crit:
                return Character.StatType.Crit;
            case RxEquipment_JewelType.HP:
                return Character.StatType.HP;
            case RxEquipment_JewelType.Power:
                return Character.StatType.Power;
            case RxEquipment_JewelType.Speed:
                return Character.StatType.Speed;
            case RxEquipment_JewelType.Ability:
                return Character.StatType.None;
            default:
                throw new System.Exception("statTypeFromJewelType found invalid RxEquipment_JewelType.  RxEquipment_JewelType was " + jewelType);
        }
    }

    /// <summary>
    /// Maps a stat back to a jewel type. The flat and percent variants of a stat share one type,
    /// and aim and dodge both give AimDodge. Unlisted stats throw.
    /// </summary>
    public static RxEquipment_JewelType jewelTypeFromPrimaryStat(RxEquipment_StatType statType)
    {
        switch (statType)
        {
            case RxEquipment_StatType.aimPercent:
            case RxEquipment_StatType.dodgePercent:
                return RxEquipment_JewelType.AimDodge;
            case RxEquipment_StatType.ampPercent:
                return RxEquipment_JewelType.Amp;
            case RxEquipment_StatType.critPercent:
                return RxEquipment_JewelType.Crit;
            case RxEquipment_StatType.speedFlat:
            case RxEquipment_StatType.speedPercent:
                return RxEquipment_JewelType.Speed;
            case RxEquipment_StatType.hpFlat:
            case RxEquipment_StatType.hpPercent:
                return RxEquipment_JewelType.HP;
            case RxEquipment_StatType.powerFlat:
            case RxEquipment_StatType.powerPercent:
                return RxEquipment_JewelType.Power;
            case RxEquipment_StatType.armorFlat:
            case RxEquipment_StatType.armorPercent:
                return RxEquipment_JewelType.Armor;
            case RxEquipment_StatType.ability:
                return RxEquipment_JewelType.Ability;
            default:
                throw new System.Exception("jewelTypeFromPrimaryStat found invalid RxEquipment_StatType in jewel.  RxEquipment_StatType was " + statType);
        }
    }

    /// <summary>
    /// Looks up the stat amount for the jewel's stars and level. Example: 3 stars, level 5 and
    /// hpFlat read jewelLevelsData["3_5"]["hpFlat"] and parse that value as an int. Ability stats
    /// skip the lookup and give 0. A value that does not parse as an integer makes int.Parse throw.
    /// </summary>
    public static int getEquipmentStatMod(Jewel jewel, RxEquipment_StatType statType)
    {
        int statMod = 0;
        if (statType != RxEquipment_StatType.ability)
        {
            string jewelMapid = jewel.stars + "_" + jewel.level;
            string statString = string.Empty + statType;
            statMod = int.Parse(GameDataManager.jewelLevelsData[jewelMapid][statString].ToString());
        }

        return statMod;
    }

    /// <summary>
    /// Factory from a Json Object.
    /// Will throw an exception if keys dont match.
    /// </summary>
    public static Jewel FactoryFromJson(JsonObject obj)
    {
        // Reads every key straight from obj and passes the result through the message-based
        // constructor, matching the key names that ToJson writes.
        return new Jewel(
            new RxItem_JewelItem
            {
                uniqueID = new RxGukey(obj.GetString("uniqueID")),
                equippedEquipmentID = new RxGukey(obj.GetString("equippedEquipmentID")),
                quantity = obj.GetInt("quantity"),
                stars = obj.GetInt("stars"),
                level = obj.GetInt("level"),
                type = GeneralUtils.convertToEnum<RxItem_InventoryType>(obj.GetString("type")),
                jewelType = GeneralUtils.convertToEnum<RxEquipment_JewelType>(obj.GetString("jewelType")),
                primaryStat = GeneralUtils.convertToEnum<RxEquipment_StatType>(obj.GetString("primaryStat")),
                abilityKey = obj.GetString("abilityKey")
            });
    }

    /// <summary>
    /// Writes the same keys that FactoryFromJson reads, so the two round-trip. The primary stat is
    /// stored only as its stat type, because the amount is recomputed from the table when the jewel
    /// is rebuilt.
    /// </summary>
    public JsonObject ToJson()
    {
        var obj = new JsonObject();

        obj.PutString("uniqueID", uniqueID.ToString());
        obj.PutString("equippedEquipmentID", equippedEquipmentID.ToString());
        obj.PutInt("quantity", quantity);
        obj.PutInt("stars", stars);
        obj.PutInt("level", level);
        obj.PutString("type", type.ToString());
        obj.PutString("jewelType", jewelType.ToString());
        obj.PutString("primaryStat", primaryStat.equipmentStatType.ToString());
        obj.PutString("abilityKey", abilityKey);

        return obj;
    }

    /// <summary>
    /// Refreshes stars, level, equipment and ability key from a newer message, then recomputes the
    /// stat amount at the new stars and level. jewelType and the primary stat type stay as they are
    /// on this instance rather than being taken from the message.
    /// </summary>
    public void update(RxItem_InventoryItem item)
    {
        RxItem_JewelItem jewelItem = item as RxItem_JewelItem;
        stars = jewelItem.stars;
        level = jewelItem.level;
        equippedEquipmentID = jewelItem.equippedEquipmentID;

        primaryStat = new EquipmentStat(primaryStat.equipmentStatType, Jewel.getEquipmentStatMod(this, primaryStat.equipmentStatType));

        abilityKey = jewelItem.abilityKey;

        RxEquipment_JewelShape jewelShape = (RxEquipment_JewelShape)(byte)jewelType;
        if (GameDataManager.jewelData.ContainsKey(jewelShape.ToString()))
        {
            this.name = GameDataManager.getLocalizedString(GameDataManager.jewelData[jewelShape.ToString()].GetStringWithDefault("title", string.Empty));
        }
        else
        {
            RxLog.Error("Unknown jewel shape " + jewelShape);
        }
    }

    /// <summary>
    /// Ability jewels sell for crown currency, using the crown_currency_sellPrice column. All other
    /// jewels sell for soft currency, using sellPrice. The map has a single entry, and a missing
    /// column gives 0.
    /// </summary>
    public override Dictionary<string, int> getSellPrice()
    {
        Dictionary<string, int> sellPriceDict = new Dictionary<string, int>();
        string currencyID = "soft_currency";
        string sellKey = "sellPrice";

        if (primaryStat.equipmentStatType == RxEquipment_StatType.ability)
        {
            currencyID = "crown_currency";
            sellKey = "crown_currency_sellPrice";
        }
        sellPriceDict[currencyID] = GameDataManager.jewelLevelsData[stars + "_" + level].GetIntWithDefault(sellKey, 0);
        return sellPriceDict;
    }

    /// <summary>
    /// Joins each currency's inline sprite text and amount, with a space between entries. Because
    /// Jewel's price map has one entry, the result is one sprite followed by the amount.
    /// </summary>
    public override string GetSellPriceString()
    {
        string local_SellPrice = string.Empty;
        foreach (KeyValuePair<string, int> entry in getSellPrice())
        {
            if (local_SellPrice.Length > 0)
            {
                local_SellPrice += " ";
            }

            string currencySymbol = GameDataManager.currencyData[entry.Key].GetStringWithDefault("inlineSpriteString", string.Empty);
            local_SellPrice += GameDataManager.getLocalizedString("inline_sprite", currencySymbol) + entry.Value ;
        }

        return (local_SellPrice);
    }

    /// <summary>
    /// Chooses the cost table by whether this is an Ability jewel, which matches the currency that
    /// GetUpgradeCurrency reports.
    /// </summary>
    public int GetUpgradePrice()
    {
        return GameDataManager.getUpgradeCostForJewel(stars, level, jewelType == RxEquipment_JewelType.Ability);
    }

    public string GetUpgradeCurrency()
    {
        if (jewelType == RxEquipment_JewelType.Ability)
        {
            return "crown_currency";
        }

        return "soft_currency";
    }

    /// <summary>
    /// Formats the upgrade currency's inline sprite, then a space, then the price.
    /// </summary>
    public string GetUpgradeCostString()
    {
        string currencySymbol = GameDataManager.currencyData[this.GetUpgradeCurrency()].GetStringWithDefault("inlineSpriteString", string.Empty);
        return GameDataManager.getLocalizedString("inline_sprite", currencySymbol) + " " + this.GetUpgradePrice();
    }

    public float getStatMod(Character.Stat stat)
    {
        return this.primaryStat.getStatMod(stat);
    }

    /// <summary>
    /// Reads powerScore from the same stars_level row, giving 0 if that column is absent.
    /// </summary>
    public int getPowerScore()
    {
        return GameDataManager.jewelLevelsData[stars + "_" + level].GetIntWithDefault("powerScore", 0);
    }

    /// <summary>
    /// Creates a jewel from an RxItem_InventoryItem.
    /// </summary>
    public static Jewel fromInventoryItem(RxItem_InventoryItem item)
    {
        return new Jewel(item);
    }

    /// <summary>
    /// Builds a level-1 jewel with no ability key from a shape name, and each shape fixes both the
    /// jewel type and the primary stat. Unrecognised keys fall through the default label into the
    /// triangle case, which gives a Power jewel with powerFlat.
    /// </summary>
    public static Jewel FromJewelKey(string jewelKey, int stars)
    {
        RxEquipment_JewelType jewelType = RxEquipment_JewelType.Power;
        RxEquipment_StatType statType = RxEquipment_StatType.powerFlat;

        switch (jewelKey)
        {
            default:
            case "triangle":
                jewelType = RxEquipment_JewelType.Power;
                statType = RxEquipment_StatType.powerFlat;
                break;
            case "square":
                jewelType = RxEquipment_JewelType.HP; 
                statType = RxEquipment_StatType.hpFlat;
                break;
            case "circle":
                jewelType = RxEquipment_JewelType.Armor;
                statType = RxEquipment_StatType.armorFlat;
                break;
            case "diamond":
                jewelType = RxEquipment_JewelType.Crit;
                statType = RxEquipment_StatType.critPercent;
                break;
            case "invTriangle":
                jewelType = RxEquipment_JewelType.Amp;
                statType = RxEquipment_StatType.ampPercent;
                break;
            case "pentagon":
                jewelType = RxEquipment_JewelType.Speed;
                statType = RxEquipment_StatType.speedFlat;
                break;
            case "oval":
                jewelType = RxEquipment_JewelType.AimDodge;
                statType = RxEquipment_StatType.aimPercent;
                break;
            case "crown":
                jewelType = RxEquipment_JewelType.Ability;
                statType = RxEquipment_StatType.ability;
                break;
        }
        return new Jewel(stars, 1, jewelType, statType, "");
    }

    /// <summary>
    /// Fills a message item from JSON and is the counterpart of FactoryFromJson that
    /// InventoryItem.factory uses. The shared base fields are filled first.
    /// </summary>
    public static void PopulateJewelItemFieldsFromJSON(RxItem_JewelItem item, JsonObject json)
    {
        InventoryItem.PopulateInventoryItemFieldsFromJSON(item, json);
        var equipGuid = json.GetString("equippedEquipmentID");

        // old packed data has this field missing, so we default to no equipment
        if (equipGuid.IsNullOrEmpty())
        {
            item.equippedEquipmentID = default(RxGukey);
        }
        else
        {
            item.equippedEquipmentID = new RxGukey(equipGuid);
        }
        item.jewelType = (RxEquipment_JewelType)System.Enum.Parse(typeof(RxEquipment_JewelType), json.GetString("jewelType"));
        item.level = json.GetInt("level");
        item.stars = json.GetInt("stars");
        item.abilityKey = json.GetString("abilityKey");
        item.primaryStat = (RxEquipment_StatType)System.Enum.Parse(typeof(RxEquipment_StatType), json.GetString("primaryStat"));
    }

    /// <summary>
    /// default(RxGukey) marks an unequipped jewel, which is the value the population code sets when
    /// no equipment ID is present.
    /// </summary>
    public bool IsEquipped()
    {
        return equippedEquipmentID != default(RxGukey);
    }

    public string GetLocalizedStatAndAmountText()
    {
        // Combines the localized stat name from the statname_ key for the target stat with the
        // stat's own text.
        return GameDataManager.getLocalizedString("statname_" + this.primaryStat.targetStat) + ' ' + this.primaryStat.getStatText();
    }

    /// <summary>
    /// Level 1 has no ability upgrade. Level 2 maps to Upgrades[0], level 3 to Upgrades[1], and so
    /// on. An empty ability key, or a level past the end of the array, gives null.
    /// </summary>
    public AbilityUpgrade GetCurrentAbilityUpgrade()
    {
        AbilityUpgrade abilityUpgrade = null;
        AbilityXML abilityData = null;
        if (!abilityKey.IsNullOrEmpty())
        {
            abilityData = GameDataManager.LoadXML<AbilityXML>(this.abilityKey);
            int level = this.level - 2;
            abilityUpgrade = level >= 0 && level < abilityData.Upgrades.Length ? abilityData.Upgrades[level] : null;
        }

        return abilityUpgrade;
    }

}

/// <summary>
/// Describes one jewel socket on a piece of equipment: the jewel type it accepts, the equipment
/// that owns it and its index. jewel stays null until it is assigned.
/// </summary>
public class JewelSlot
{
    public RxEquipment_JewelType slotType;
    public Jewel jewel;
    public Equipment equipment;
    public int slotNumber;

    public JewelSlot(RxEquipment_JewelType slotType, Equipment parent, int slotNumber)
    {
        this.equipment = parent;
        this.slotNumber = slotNumber;
        this.slotType = slotType;
    }
}

/// <summary>
/// A reward entry identified by a string key rather than a typed message. Its base type is Unknown,
/// and InventoryItem.factory has no case for that type.
/// </summary>
public class RewardItem : InventoryItem
{
    private string rewardDesc;
    public string rewardItemKey = string.Empty;

    public RewardItem(string itemKey, int quantity)
        : base(RxItem_InventoryType.Unknown)
    {
        this.rewardItemKey = itemKey;
        this.quantity = quantity;
    }

    public string rewardDescription
    {
        get
        {
            return this.rewardDesc;
        }
        set
        {
            this.rewardDesc = value;
        }
    }
}

/// <summary>
/// Voucher wraps an RxItem_VoucherItem and keeps no state of its own, so all its data lives in the
/// message.
/// </summary>
public class Voucher : InventoryItem
{

    /// <summary>
    /// Constructor, which takes an RxItem_VoucherItem.
    /// </summary>
    public Voucher(RxItem_VoucherItem item)
    : base(item)
    {
    }

    public void update(RxItem_VoucherItem item)
    {
    }

    /// <summary>
    /// Fills the base fields first, then the voucher-specific ones. expirationTime arrives as a
    /// long count of milliseconds, which TimeTools converts to a DateTime. Enum.Parse throws on an
    /// unknown voucher type name.
    /// </summary>
    public static void PopulateVoucherItemFieldsFromJSON(RxItem_VoucherItem item, JsonObject json)
    {
        InventoryItem.PopulateInventoryItemFieldsFromJSON(item, json);

        item.senderAccountName = json.GetString("senderAccountName");
        item.senderAccountGukey = new RxGukey(json.GetString("senderAccountGukey"));
        item.iconName = json.GetString("iconName");
        item.voucherType = (RxVoucher_VoucherType)System.Enum.Parse(typeof(RxVoucher_VoucherType), json.GetString("voucherType"));
        item.itemQuantity = json.GetInt("itemQuantity");
        item.serializedItemJSON = json.GetString("serializedItemJSON");
        item.subjectStringID = json.GetString("subjectStringID");
        item.expirationTime = TimeTools.JavaMillisecondsToDateTime(json.GetLong("expirationTime"));
        item.accountLevel = json.GetInt("accountLevel");
        item.offerDisplayID = json.GetString("offerDisplayID");
        item.vipLevel = json.GetInt("vipLevel");
        item.numRecurringDeliveriesDelivered = json.GetInt("numRecurringDeliveriesDelivered");
        item.numRecurringDeliveries = json.GetInt("numRecurringDeliveries");
        item.leaderboardLevel = json.GetInt("leaderboardLevel");
    }

    /// <summary>
    /// Creates a voucher from an RxItem_VoucherItem.
    /// </summary>
    public static Voucher fromInventoryItem(RxItem_VoucherItem item)
    {
        return new Voucher(item);
    }
}

/// <summary>
/// Keeps track of the hero teams that we used for monster fights, island fights, etc.
/// </summary>
public class LastUsedTeamManager
{
    /// <summary>
    /// All state is static and shared by every caller, and the public constructor adds nothing.
    /// Identifiers can nest with "|", as in "island|3|7".
    /// </summary>
    static Dictionary<string, LastUsedTeamData> _lastUsedTeamData = new Dictionary<string, LastUsedTeamData>();
    static Dictionary<string, LastUsedAttackOrderData> _lastUsedAttackOrderData = new Dictionary<string, LastUsedAttackOrderData>();

    /// <summary>
    /// Load sets this before it replays the saved entries, so the setters it calls do not trigger
    /// Load again.
    /// </summary>
    static bool loaded = false;

    public LastUsedTeamManager()
    { 
    }

    /// <summary>
    /// Stores the team for ident, or removes it when heroIDs is null. With rollUpTeam, each shorter
    /// prefix gets the same change: "island|3|7" updates "island|3|7", then "island|3", then
    /// "island", and only that last call saves, once. Without roll-up, needSave decides whether to
    /// write to PlayerPrefs.
    /// </summary>
    public static void SetLastUsedTeam(string ident, List<RxGukey> heroIDs, bool rollUpTeam, bool needSave = true)
    {
        if (!loaded)
        {
            Load();
        }

        if (heroIDs != null)
        {
            LastUsedTeamData data = new LastUsedTeamData();
            data.ident = ident;
            data.heroIDs = heroIDs;

            if (_lastUsedTeamData.ContainsKey(ident))
            {
                _lastUsedTeamData[ident] = data;
            }
            else
            {
                _lastUsedTeamData.Add(ident, data);
            }
        }
        else
        {
            if (_lastUsedTeamData.ContainsKey(ident))
            {
                _lastUsedTeamData.Remove(ident);
            }
        }

        if (rollUpTeam && ident.Contains("|"))
        {
            LastUsedTeamManager.SetLastUsedTeam(LastUsedTeamManager.nextIdentWithinString(ident), heroIDs, true, needSave);
        }
        else if (needSave)
        {
            Save();
        }
    }

    /// <summary>
    /// Drops the last "|" segment, so "a|b|c" becomes "a|b". An identifier with no "|" gives an
    /// empty string.
    /// </summary>
    static string nextIdentWithinString(string ident)
    {
        if (!ident.Contains("|"))
        {
            return (string.Empty);
        }

        return (ident.Substring(0, ident.LastIndexOf("|")));
    }

    /// <summary>
    /// Replays a saved entry without roll-up or saving, so loading neither spreads teams to
    /// prefixes nor writes back to PlayerPrefs.
    /// </summary>
    static void SetLastUsedTeamDuringLoad(LastUsedTeamData data)
    {
        SetLastUsedTeam(data.ident, data.heroIDs, false, false);
    }

    /// <summary>
    /// Reads the whole saved JSON at most once per session. A missing key yields empty text and
    /// leaves both maps empty, and each array section is optional.
    /// </summary>
    static void Load()
    {
        loaded = true;

        string savedData = UnityEngine.PlayerPrefs.GetString("lastUsedTeamManager", string.Empty);
        if (savedData != string.Empty)
        {
            JsonObject jsonObject = new JsonObject(savedData);

            if (jsonObject.ContainsKey("lastTeam"))
            {
                JsonArray lastTeam = jsonObject.GetJsonArray("lastTeam");
                for (int i = 0; i < lastTeam.Count; ++i)
                {
                    var obj = lastTeam.GetJsonObject(i);
                    SetLastUsedTeamDuringLoad(LastUsedTeamData.fromJsonObject(obj));
                }
            }

            if (jsonObject.ContainsKey("lastOrder"))
            {
                JsonArray lastOrder = jsonObject.GetJsonArray("lastOrder");
                for (int i = 0; i < lastOrder.Count; ++i)
                {
                    var obj = lastOrder.GetJsonObject(i);
                    SetLastUsedAttackOrderDuringLoad(LastUsedAttackOrderData.fromJsonObject(obj));
                }
            }
        }
    }

    /// <summary>
    /// Rewrites both maps in full into a single PlayerPrefs string on every call. Entry order
    /// follows dictionary enumeration.
    /// </summary>
    static void Save()
    {
        JsonObject jsonObject = new JsonObject();
        var jsonTeamObj = new JsonArray();
        foreach (LastUsedTeamData data in _lastUsedTeamData.Values)
        {
            jsonTeamObj.AddJsonObject(data.toJsonObject());
        }
        jsonObject.PutJsonArray("lastTeam", jsonTeamObj);

        var jsonOrderObj = new JsonArray();
        foreach (LastUsedAttackOrderData data in _lastUsedAttackOrderData.Values)
        {
            jsonOrderObj.AddJsonObject(data.toJsonObject());
        }
        jsonObject.PutJsonArray("lastOrder", jsonOrderObj);

        UnityEngine.PlayerPrefs.SetString("lastUsedTeamManager", jsonObject.ToString());
    }

    /// <summary>
    /// Tries an exact match first. Otherwise, when allowFallback is set, it retries with the last
    /// "|" segment removed until it reaches an identifier without "|". Example: a miss on
    /// "island|3|7" tries "island|3" and then "island", and returns null if none of them is stored.
    /// </summary>
    public static LastUsedTeamData GetLastUsedTeam(string ident, bool allowFallback = true)
    {
        if (!loaded)
        {
            Load();
        }

        if (_lastUsedTeamData.ContainsKey(ident))
        {
            return (_lastUsedTeamData[ident]);
        }
        else
        {
            if (!allowFallback || !ident.Contains("|"))
            {
                return (null);
            }

            string front = ident.Substring(0, ident.LastIndexOf("|"));

            return (LastUsedTeamManager.GetLastUsedTeam(front));
        }
    }

    /// <summary>
    /// Uses an exact match only, because attack orders have no prefix fallback.
    /// </summary>
    public static LastUsedAttackOrderData GetLastUsedAttackerOrder(string ident)
    {
        if (!loaded)
        {
            Load();
        }

        if (_lastUsedAttackOrderData.ContainsKey(ident))
        {
            return (_lastUsedAttackOrderData[ident]);
        }
        else
        {
            return (null);
        }
    }

    static void SetLastUsedAttackOrderDuringLoad(LastUsedAttackOrderData data)
    {
        SetLastUsedAttackOrder(data.ident, data.attackOrder, false);
    }

    /// <summary>
    /// Stores the attack order for ident, or removes it when order is null, and saves unless
    /// needSave is false. There is no roll-up to prefixes.
    /// </summary>
    public static void SetLastUsedAttackOrder(string ident, List<int> order, bool needSave = true)
    {
        if (!loaded)
        {
            Load();
        }

        if (order != null)
        {
            LastUsedAttackOrderData data = new LastUsedAttackOrderData();
            data.ident = ident;
            data.attackOrder = order;

            if (_lastUsedAttackOrderData.ContainsKey(ident))
            {
                _lastUsedAttackOrderData[ident] = data;
            }
            else
            {
                _lastUsedAttackOrderData.Add(ident, data);
            }
        }
        else
        {
            if (_lastUsedAttackOrderData.ContainsKey(ident))
            {
                _lastUsedAttackOrderData.Remove(ident);
            }
        }

        if (needSave)
        {
            Save();
        }
    }
}

/// <summary>
/// Serialized form of one team, using short keys: "id" for the identifier and "h" for the hero IDs
/// as strings.
/// </summary>
public class LastUsedTeamData
{
    public string ident = string.Empty;
    public List<RxGukey> heroIDs = new List<RxGukey>();

    public LastUsedTeamData()
    {
    }

    public JsonObject toJsonObject()
    {
        JsonObject jsonObject = new JsonObject();

        jsonObject.PutString("id", ident);

        JsonArray jsonArray = new JsonArray();
        foreach (RxGukey heroID in heroIDs)
        {
            jsonArray.AddString(heroID.ToString());
        }
        jsonObject.PutJsonArray("h", jsonArray);

        return jsonObject;
    }

    public static LastUsedTeamData fromJsonObject(JsonObject obj)
    {
        LastUsedTeamData data = new LastUsedTeamData();
        data.ident = obj.GetString("id");
        var jsonArray = obj.GetJsonArray("h");
        for (int i = 0; i < jsonArray.Count; i++)
        {
            data.heroIDs.Add(new RxGukey(jsonArray.GetString(i)));
        }

        return data;
    }
}

/// <summary>
/// Serialized form of one attack order: "id" for the identifier and "ao" for the integer sequence,
/// which is read back in the same order.
/// </summary>
public class LastUsedAttackOrderData
{
    public string ident = string.Empty;
    public List<int> attackOrder = new List<int>();

    public LastUsedAttackOrderData()
    {
    }

    public JsonObject toJsonObject()
    {
        JsonObject jsonObject = new JsonObject();

        jsonObject.PutString("id", ident);

        JsonArray jsonArray = new JsonArray();
        foreach (int o in attackOrder)
        {
            jsonArray.AddInt(o);
        }
        jsonObject.PutJsonArray("ao", jsonArray);

        return jsonObject;
    }

    public static LastUsedAttackOrderData fromJsonObject(JsonObject obj)
    {
        LastUsedAttackOrderData data = new LastUsedAttackOrderData();
        data.ident = obj.GetString("id");
        var jsonArray = obj.GetJsonArray("ao");
        for (int i = 0; i < jsonArray.Count; i++)
        {
            data.attackOrder.Add(jsonArray.GetInt(i));
        }

        return data;
    }
}
