/*
 * Wraps one piece of equipment in the inventory, built from a server item message, from JSON, from
 * a catalog key or from explicit values. Everything else is derived from stars, level, slot,
 * rarity, artifact key and ability key. The primary stat amount, sell price and power score are
 * read from the equipmentLevelsData table under a "stars_level" key, prefixed "crown_" for crown
 * slots; rarity and jewels then add to these values. Jewels in the jewel slots are either looked
 * up in the local player's account or parsed from JSON. Each constructor and update sets the
 * stat-table inputs before computing primaryStat, and finishes with updateName.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Engine.Network;
using Messages.item;
using Messages.equipment;


public class Equipment : InventoryItem
{
    /// <summary>
    /// Left at its default value to mean unequipped; IsEquipped compares against that default.
    /// </summary>
    public RxGukey equippedHeroID = default(RxGukey);

	/// <summary>
	/// Only the crown value changes behaviour: IsCrown switches stat, price and power lookups to
	/// "crown_" table keys and to the crown currency.
	/// </summary>
	public RxEquipment_SlotType slot = RxEquipment_SlotType.helm;
	public RxEquipment_SetType setType;
	public EquipmentStat primaryStat;
    public RxEquipment_Rarity rarity;
	/// <summary>
	/// Stars and level together form the equipmentLevelsData row key; for example, stars 3 and
	/// level 5 give "3_5".
	/// </summary>
	public int stars = 1;
	/// <summary>
	/// Also compared with the per-stars, per-slot cap in IsMaxLevel.
	/// </summary>
	public int level = 1;

    public string equipmentKey;
    /// <summary>
    /// Empty means a non-artifact item; a non-empty key changes the display name, image, sell
    /// currency and upgrade currency.
    /// </summary>
    public string artifactKey = String.Empty;

    /// <summary>
    /// Slot order matters: each JewelSlot receives its index, and FactoryFromJson and update match
    /// slots to incoming entries by position.
    /// </summary>
    public List<JewelSlot> jewelSlots = new List<JewelSlot>();
    /// <summary>
    /// Recomputed by updateName every time the item is built or updated.
    /// </summary>
    public string name = String.Empty;
    public string abilityKey = String.Empty;


    /// <summary>
    /// Gates the constructor's lookup of socketed jewels in the local player's account; items built
    /// from JSON pass false and get their jewels attached afterwards.
    /// </summary>
    private bool isOwnedByLocalPlayer;

    /// <summary>
    /// Constructors
    /// </summary>
    public Equipment(RxItem_EquipmentItem item, bool isOwnedByLocalPlayerParam = true)
		: base(item)
	{
        this.isOwnedByLocalPlayer = isOwnedByLocalPlayerParam;
        this.equipmentKey = item.equipmentKey;
        this.equippedHeroID = item.equippedHeroID;
        this.setType = item.setType;
		this.slot = item.slotType;
		this.stars = item.stars;
		this.level = item.level;
        this.artifactKey = item.artifactKey;
        this.rarity = item.rarity;
        this.abilityKey = item.abilityKey;
		
		// Must come after stars, level, slot and artifactKey are assigned above, because
		// getEquipmentStatMod reads them from this half-built object to choose the table row and
		// the artifact bonus.
		this.primaryStat = new EquipmentStat(item.statType, getEquipmentStatMod(this, item.statType));
		int jewelSlotIndex = 0;
		foreach (RxEquipment_JewelSlot jewelSlot in item.jewelSlots)
		{
            // The post-increment gives the first slot index 0, the second 1, and so on.
            JewelSlot newJewelSlot = new JewelSlot(jewelSlot.jewelType, this, jewelSlotIndex++);
            // A default jewel ID marks an empty socket; for items not owned by the local player no
            // lookup is made, so the slot's jewel stays as the JewelSlot constructor set it.
            if (jewelSlot.jewelID != default(RxGukey) && isOwnedByLocalPlayer)
            {
                Jewel foundJewel = ClientAccountData.LocalPlayer.getJewelByID(jewelSlot.jewelID);
                newJewelSlot.jewel = foundJewel;
            }
            jewelSlots.Add(newJewelSlot);
		}

        // Runs last because the name depends on artifactKey, abilityKey, rarity, setType and slot,
        // all assigned above.
        updateName();
    }

    /// <summary>
    /// Reached through factory and FromEquipmentKey. equippedHeroID stays default, so the item
    /// counts as unequipped. The given jewel slot list is stored by reference, so later changes to
    /// that list show up here.
    /// </summary>
    private Equipment(
        string EquipmentKey,
        int Stars,
        int Level,
		string ArtifactKey,
        string AbilityKey,
        RxEquipment_SlotType SlotType, 
		RxEquipment_SetType SetType,
        RxEquipment_Rarity Rarity,
		RxEquipment_StatType StatType,
		List<JewelSlot>JewelSlots)
	: base(RxItem_InventoryType.Equipment)
	{
		this.equipmentKey = EquipmentKey;
		this.stars = Stars;
		this.level = Level;
		this.slot = SlotType;
		this.setType = SetType;
        this.rarity = Rarity;
		this.artifactKey = ArtifactKey;
        this.abilityKey = AbilityKey;
		// Same ordering rule as the other constructor: the stat inputs are assigned first.
		this.primaryStat = new EquipmentStat(StatType, getEquipmentStatMod(this, StatType));
		this.jewelSlots = JewelSlots;
		this.updateName();
	}

    /// <summary>
    /// Static functions and callbacks to build this item
    /// </summary>

    static public int getEquipmentStatMod(Equipment equipment, RxEquipment_StatType statType)
    {
        // For example, stars 3 and level 5 give "3_5", or "crown_3_5" for a crown slot;
        // getSellPrice and getPowerScore build the same key.
        string equipLvlKey = equipment.stars + "_" + equipment.level;
        if (equipment.IsCrown())
        {
            equipLvlKey = "crown_" + equipLvlKey;
        }

        string statTypeStr = GeneralUtils.convertToString(statType);
        int statModifier = 0;
        // The ability stat type has no table value and always yields 0.
        if (statType != RxEquipment_StatType.ability)
        {
            // A table value that does not parse as an integer is logged locally and counts as 0
            // instead of throwing.
            if (!Int32.TryParse(GameDataManager.equipmentLevelsData[equipLvlKey][statTypeStr].ToString(), out statModifier))
            {
                RxLog.Error("Error parsing equipmentStatMod value: " + GameDataManager.equipmentLevelsData[equipLvlKey][statTypeStr].ToString() + " for Equipment: " + equipment + " and stat type: " + statType, RxLog.ReportingMethod.LocalOnly, true, null);
                statModifier = 0;
            }
            // Artifacts get a flat extra from equipmentArtifactStatData only at max level; for
            // example, a table value of 40 plus statIncreaseAtMaxLevel 10 gives 50. Below max
            // level an artifact gets the plain table value.
            if (equipment.artifactKey != String.Empty && equipment.IsMaxLevel() && GameDataManager.equipmentArtifactStatData.ContainsKey(statTypeStr))
            {
                CSVDataRow artifactStatRow = GameDataManager.equipmentArtifactStatData[statTypeStr];
                statModifier += artifactStatRow.GetIntWithDefault("statIncreaseAtMaxLevel");
            }
        }
        return statModifier;
    }

    /// <summary>
    /// Builds an item message from the same keys that ToJson writes, so the two round-trip. Jewels
    /// are parsed from embedded objects rather than looked up by ID.
    /// </summary>
    static public Equipment FactoryFromJson(JsonObject obj)
	{
		RxItem_EquipmentItem newItem = new RxItem_EquipmentItem();
		newItem.uniqueID = new RxGukey(obj.GetString("uniqueID"));
		newItem.type = GeneralUtils.convertToEnum<RxItem_InventoryType>(obj.GetString("type"));
		newItem.quantity = obj.GetInt("quantity");
        newItem.equippedHeroID = new RxGukey(obj.GetString("equippedHeroID"));
        newItem.stars = obj.GetInt("stars");
		newItem.level = obj.GetInt("level");
		newItem.setType = GeneralUtils.convertToEnum<RxEquipment_SetType>(obj.GetString("setType"));
		newItem.statType = GeneralUtils.convertToEnum<RxEquipment_StatType>(obj.GetString("statType"));
		newItem.slotType = GeneralUtils.convertToEnum<RxEquipment_SlotType>(obj.GetString("slotType"));
        newItem.rarity = GeneralUtils.convertToEnum<RxEquipment_Rarity>(obj.GetString("rarity"));
        newItem.equipmentKey = obj.GetString("equipmentKey");
        newItem.artifactKey = obj.GetString("artifactKey");
        newItem.abilityKey = obj.GetStringWithDefault("abilityKey", string.Empty);

        // Kept parallel to the slot list, with one entry per slot and null for an empty socket, so
        // the index used below lines up with the slot the constructor creates for each message
        // entry.
        List<Jewel> jewels = new List<Jewel>();
        JsonArray JewelSlots = obj.GetJsonArray("jewelSlotArray");
        for (int i = 0; i < JewelSlots.Count; i++)
        {
            JsonObject jewelSlotJsonObj = JewelSlots.GetJsonObject(i);
            RxEquipment_JewelSlot rxJewelSlot = new RxEquipment_JewelSlot();
            // parse and add jewel slot
            rxJewelSlot.jewelType = GeneralUtils.convertToEnum<RxEquipment_JewelType>(jewelSlotJsonObj.GetString("jewelType"));

            // parse and add jewels
            JsonObject jewelJsonObj = jewelSlotJsonObj.GetJsonObject("jewel"); 
            if (jewelJsonObj != null)
            {
                Jewel jewel = Jewel.FactoryFromJson(jewelJsonObj);
                jewels.Add(jewel);
                rxJewelSlot.jewelID = jewel.uniqueID;
            }
            else
            {
                jewels.Add(null);
            }

            // add to item
            newItem.jewelSlots.Add(rxJewelSlot);
        }

        // Passing false stops the constructor looking up jewels in the local player's account; the
        // parsed jewels are attached by index in the loop below instead.
        Equipment newEquipment = new Equipment(newItem, false);
        int idx = 0;
        foreach (JewelSlot jewelSlot in newEquipment.jewelSlots)
        {
            jewelSlot.jewel = jewels[idx];
            ++idx;
        }

        return newEquipment;
	}

	// can be used to return data back to the server
	public JsonObject ToJson()
	{
		// Writes the layout FactoryFromJson reads: the primary stat's type goes out as statType,
		// and each slot becomes an object with jewelType and a jewel object that is null for an
		// empty socket.
		JsonObject json = new JsonObject();
		json.PutString("uniqueID", uniqueID.ToString());
		json.PutString("type", type.ToString());
		json.PutInt("quantity", quantity);
		json.PutString("equippedHeroID", equippedHeroID.ToString());
        json.PutInt("stars", stars);
        json.PutInt("level", level);
        json.PutString("setType", setType.ToString());
        json.PutString("statType", primaryStat.equipmentStatType.ToString());
        json.PutString("slotType", slot.ToString());
        json.PutString("rarity", rarity.ToString());
        json.PutString("equipmentKey", equipmentKey);
        json.PutString("artifactKey", artifactKey);
        json.PutString("abilityKey", abilityKey);

        JsonArray jewels = new JsonArray(); 
        foreach (JewelSlot jewelSlot in this.jewelSlots)
        {
            JsonObject jewelSlotJsonObj = new JsonObject();
            jewelSlotJsonObj.PutString("jewelType", jewelSlot.slotType.ToString());
            if (jewelSlot.jewel != null)
            {
                jewelSlotJsonObj.PutJsonObject("jewel", jewelSlot.jewel.ToJson());
            }
            else
            {
                jewelSlotJsonObj.PutJsonObject("jewel", null);
            }
            jewels.AddJsonObject(jewelSlotJsonObj);
        }
        json.PutJsonArray("jewelSlotArray", jewels);

        return json;
	}

    /// <summary>
    /// Starts from GetNameWithoutLevel and prefixes a localized rarity name for non-artifact items
    /// above Normal rarity, looked up as "equipment_rarity_displayname_" plus the lower-cased
    /// rarity.
    /// </summary>
    private void updateName()
    {
        //If this is not an artifact need to calculate the appropriate rarity
        this.name = GetNameWithoutLevel();
        if (RxExtensions.IsNullOrEmpty(this.artifactKey) && rarity != RxEquipment_Rarity.Normal)
        {
            name = GameDataManager.getLocalizedString("equipment_rarity_displayname_" + rarity.ToString().ToLower()) + " " + name;
        }

        // Items with an ability key drop the rarity prefix again; artifacts never received one
        // from the branch above.
        if (!RxExtensions.IsNullOrEmpty(this.artifactKey) || !RxExtensions.IsNullOrEmpty(this.abilityKey))
        {
            this.name = GetNameWithoutLevel();
        }
        // Every localization key built here contains underscores, so an underscore left in the
        // result triggers a warning.
        if (name.Contains("_"))
        {
            RxLog.Warning("possible bad equipment name " + name);
        }
    }

    /// <summary>
    /// Picks the first case that applies: a crown's ability name when its ability XML loads, then
    /// set name plus artifact name, then a per-set-and-slot name keyed as "equipment_displayname_"
    /// + set + "_" + slot.
    /// </summary>
    public string GetNameWithoutLevel()
    {
        if (IsCrown() && abilityKey != null && abilityKey != string.Empty)
        {
            AbilityXML abilityData = GameDataManager.LoadXML<AbilityXML>(abilityKey);
            if (abilityData != null)
            {
                string abilityNameKey = abilityData.Name;
                return GameDataManager.getLocalizedString(abilityNameKey);
            }
        }

        if (!RxExtensions.IsNullOrEmpty(this.artifactKey))
        {
            return GameDataManager.getLocalizedString("equipment_set_displayname_" + this.setType.ToString()) + " " + 
                   GameDataManager.getLocalizedString("equipment_displayname_" + this.artifactKey);
        }

        return GameDataManager.getLocalizedString("equipment_displayname_" + setType + "_" + slot);
    }

    public string setBonusDesc
    {
        get
        {
            string bonusAmt = String.Empty;
            // Combines the localized required-piece count for the set (2 when the set row lacks
            // equipmentCountRequired) with the description of the set's enhancement bonus, if the
            // factory returns one.
            CSVDataRow setRow = GameDataManager.equipmentSetData[String.Empty + setType];
            bonusAmt += GameDataManager.getLocalizedString("equipment_set_count_desc", setRow.GetIntWithDefault("equipmentCountRequired", 2)) + " ";

            EnhancementBonus enhanceBonus = EnhancementBonusSource_EquipmentSet.factory(setType, null);
            if (enhanceBonus != null)
            {
                bonusAmt += enhanceBonus.getDesc();
            }

            return bonusAmt;
        }
    }

    public string GetImageName()
    {
        // An ability key takes priority even when its XML fails to load; in that case the artifact
        // branch is skipped and equipmentKey is returned.
        if (!RxExtensions.IsNullOrEmpty(abilityKey))
        {
            AbilityXML abilityData = GameDataManager.LoadXML<AbilityXML>(abilityKey);
            if (abilityData != null)
            {
                return abilityData.Icon;
            }
        }
        else if (!RxExtensions.IsNullOrEmpty(artifactKey))
        {
            // For example, archetype A and set S give "A_S".
            return GetRequiredArchetype()+"_"+this.setType;
        }

        return this.equipmentKey;
    }

    public override Dictionary<string, int> getSellPrice()
    {
        // Maps currency name to amount. The base price is the level-table price column times the
        // rarity row's sellPriceMod, truncated to an integer: 100 times 1.5 gives 150, and 75
        // times 1.5 gives 112. Crowns pay crown_currency, artifacts artifact_xp, and all others
        // soft_currency.
        Dictionary<string, int> unitsWithPrice = new Dictionary<string,int>();
        string equipLvlKey = stars + "_" + level;
        if (IsCrown())
        {
            equipLvlKey = "crown_" + equipLvlKey;
        }

        if (!IsCrown())
        {
            if (String.IsNullOrEmpty(artifactKey))
            {
                int sellPriceNum = (int)(float.Parse(GameDataManager.equipmentLevelsData[equipLvlKey]["sellPrice"].ToString()) * float.Parse(GameDataManager.equipmentRarityData["" + rarity]["sellPriceMod"].ToString()));
                unitsWithPrice["soft_currency"] = sellPriceNum;
            }
            else
            {
                int sellPriceNum = (int)(float.Parse(GameDataManager.equipmentLevelsData[equipLvlKey]["artifact_xp_sellPrice"].ToString()) * float.Parse(GameDataManager.equipmentRarityData["" + rarity]["sellPriceMod"].ToString()));
                unitsWithPrice["artifact_xp"] = sellPriceNum;
            }
        }
        else
        {
            int sellPriceNum = (int)(float.Parse(GameDataManager.equipmentLevelsData[equipLvlKey]["crown_currency_sellPrice"].ToString()) * float.Parse(GameDataManager.equipmentRarityData["" + rarity]["sellPriceMod"].ToString()));
            unitsWithPrice["crown_currency"] = sellPriceNum;
        }

        // Each socketed jewel's own price dictionary is folded in through SumDictionary.
        foreach (JewelSlot jewelSlot in this.jewelSlots)
        {
            Jewel jewel = jewelSlot.jewel;
            if (jewel != null)
            {
                unitsWithPrice.SumDictionary<string>(jewel.getSellPrice());
            }
        }

        return unitsWithPrice;
    }

    public override string GetSellPriceString()
    {
        StringBuilder sellStr = new StringBuilder();
        Dictionary<string, int> unitPriceDict = getSellPrice();
        // Each currency entry becomes the localized inline sprite for that currency followed by
        // the amount, separated by single spaces; every currency key in the price must exist in
        // currencyData.
        foreach (KeyValuePair<string, int> kvp in unitPriceDict)
        {
            if (sellStr.Length > 0)
            {
                sellStr.Append(" ");
            }
            string spriteStr = GameDataManager.currencyData[kvp.Key].GetStringWithDefault("inlineSpriteString");
            sellStr.Append(GameDataManager.getLocalizedString("inline_sprite", spriteStr) + kvp.Value);
        }
        return sellStr.ToString();
    }

    public int GetUpgradePrice()
    {
        // The cost is chosen by stars, level, whether the item is an artifact and whether it is a
        // crown; GetUpgradeCurrency names the matching currency.
        return GameDataManager.getUpgradeCostForEquipment(stars, level, !RxExtensions.IsNullOrEmpty(artifactKey), IsCrown());
    }

    public string GetUpgradeCurrency()
    {
        // Same currency precedence as getSellPrice: crown first, then soft currency for
        // non-artifacts, then artifact_xp.
        if (IsCrown())
        {
            return "crown_currency";
        }
        else if (RxExtensions.IsNullOrEmpty(artifactKey))
        {
            return "soft_currency";
        }
        else
        {
            return "artifact_xp";
        }
    }

    public string GetUpgradeCostString()
    {
        string spriteStr = GameDataManager.currencyData[GetUpgradeCurrency()].GetStringWithDefault("inlineSpriteString");
        return GameDataManager.getLocalizedString("inline_sprite", spriteStr) + " " + GetUpgradePrice();
    }

    public int getPowerScore()
    {
        string equipLvlKey = stars + "_" + level;
        if (IsCrown())
        {
            equipLvlKey = "crown_" + equipLvlKey;
        }

        // Base score is the level row's powerScore column, 0 when missing, plus each socketed
        // jewel's own score.
        int powerScore = GameDataManager.equipmentLevelsData[equipLvlKey].GetIntWithDefault("powerScore", 0);

        foreach (JewelSlot jewelSlot in this.jewelSlots)
        {
            if (jewelSlot.jewel != null)
            {
                powerScore += jewelSlot.jewel.getPowerScore();
            }
        }

        return powerScore;
    }


    /// <summary>
    /// Manipulation methods
    /// </summary>
    public void update(RxItem_InventoryItem item)
    {
        // Refreshes only the hero, stars, level, stat amount and jewels from a server item; slot,
        // set, rarity, artifact and ability keys keep their constructed values. The stat type is
        // kept, and its amount is recomputed for the new stars and level.
        RxItem_EquipmentItem equipItem = item as RxItem_EquipmentItem;
        this.equippedHeroID = equipItem.equippedHeroID;
        this.stars = equipItem.stars;
        this.level = equipItem.level;
        this.primaryStat = new EquipmentStat(primaryStat.equipmentStatType, getEquipmentStatMod(this, primaryStat.equipmentStatType));

        int jewelSlotIndex = 0;
        foreach (RxEquipment_JewelSlot jewelSlot in equipItem.jewelSlots)
        {
            // Slots are added when the message has more entries than this item, but never removed
            // when it has fewer, and existing slots keep their jewel type.
            if (jewelSlotIndex >= jewelSlots.Count)
            {
                //safety check that we actually have enough jewel slots
                jewelSlots.Add(new JewelSlot(jewelSlot.jewelType, this, jewelSlotIndex));
            }
            JewelSlot gemSlot = jewelSlots[jewelSlotIndex];
            if (jewelSlot.jewelID != default(RxGukey))
            {
                // Unlike in the constructor, this lookup happens whatever isOwnedByLocalPlayer
                // holds.
                Jewel foundJewel = ClientAccountData.LocalPlayer.getJewelByID(jewelSlot.jewelID);
                gemSlot.jewel = foundJewel;
            }
            else
            {
                gemSlot.jewel = null;
            }

            ++jewelSlotIndex;
        }

        updateName();
    }

    /// <summary>
    /// Effects methods
    /// </summary>

    // do effects block/stormtouch proc, etc.
    virtual public void stageBegin(MissionInstance mission, int stageNum, AbilityActivationRestriction.AreaRestriction area, AnimationSequenceItem seqItem) { }
    // do effects buff, etc.
    virtual public void missionBegin(MissionInstance mission, Team team) { }
    // do effects heal, shields, etc.
    virtual public void turnBegin(MissionInstance mission, Team team, AnimationSequenceItem seqItem) { }

    // Some abilities actually targent a specific character stat by a specifi amount
    public float getStatMod(Character.Stat stat)
    {
        // Sums the primary stat's modifier for the requested stat with every socketed jewel's
        // modifier for that stat.
        float statMod = primaryStat.getStatMod(stat);

        for (int idx = 0; idx < jewelSlots.Count; ++idx)
        {
            JewelSlot gemSlot = jewelSlots[idx];
            if (gemSlot.jewel != null)
            {
                statMod += gemSlot.jewel.getStatMod(stat);
            }
        }

        return statMod;
    }


    /// <summary>
    /// Support static methods
    /// </summary>

    static public Equipment fromInventoryItem(RxItem_EquipmentItem item)
	{
		// Uses the default isOwnedByLocalPlayer of true, so socketed jewels are looked up in the
		// local player's account.
		return new Equipment(item);
	}

	static public Equipment FromEquipmentKey(string equipmentKey, int stars)
	{
        // Enum.Parse throws if the catalog text, or the fallback "none" or "Unknown", is not a
        // member name of the enum.
        RxEquipment_SlotType slotType = (RxEquipment_SlotType)System.Enum.Parse(typeof(RxEquipment_SlotType), GameDataManager.equipmentData[equipmentKey].GetStringWithDefault("slotKey", "none"));
        RxEquipment_SetType setType = (RxEquipment_SetType)System.Enum.Parse(typeof(RxEquipment_SetType), GameDataManager.equipmentData[equipmentKey].GetStringWithDefault("setKey", "Unknown"));
        // Builds a catalog item at level 1, with no artifact or ability, Normal rarity, the hpFlat
        // stat and no jewel slots.
        return new Equipment(equipmentKey, stars, 1, string.Empty, string.Empty, slotType, setType, RxEquipment_Rarity.Normal, RxEquipment_StatType.hpFlat, new List<JewelSlot>());
    }

    static public void PopulateEquipmentItemFieldsFromJSON(RxItem_EquipmentItem item, JsonObject json)
    {
        // Fills a message item from a layout that differs from FactoryFromJson's: jewel slots sit
        // under "jewelSlots" and carry a jewelID string instead of an embedded jewel. Enum.Parse
        // throws on any enum text that is not an exact member name.
        InventoryItem.PopulateInventoryItemFieldsFromJSON(item, json);

        item.equipmentKey = json.GetString("equipmentKey");
        item.artifactKey = json.GetString("artifactKey");
        item.abilityKey = json.GetStringWithDefault("abilityKey", string.Empty);

        string heroId = json.GetString("equippedHeroID");
        // A missing or empty hero ID leaves the item unequipped; the same rule marks an empty
        // socket for each slot's jewelID below.
        if (string.IsNullOrEmpty(heroId))
        {
            item.equippedHeroID = default(RxGukey);
        }
        else
        {
            item.equippedHeroID = new RxGukey(heroId);
        }
        item.level = json.GetInt("level");
        item.stars = json.GetInt("stars");
        item.slotType = (RxEquipment_SlotType)System.Enum.Parse(typeof(RxEquipment_SlotType), json.GetString("slotType"));
        item.setType = (RxEquipment_SetType)System.Enum.Parse(typeof(RxEquipment_SetType), json.GetString("setType"));
        item.rarity = (RxEquipment_Rarity)System.Enum.Parse(typeof(RxEquipment_Rarity), json.GetString("rarity"));
        item.statType = (RxEquipment_StatType)System.Enum.Parse(typeof(RxEquipment_StatType), json.GetString("statType"));

        // The LocalAccountMgr constructs equipment from YAML, and this YAML has no jewelSlot value
        // ...So just skip if it's not there.
        if (json.ContainsKey("jewelSlots"))
        {
            JsonArray jewelSlots = json.GetJsonArray("jewelSlots");
            // Slots are appended, so any entries already in item.jewelSlots stay ahead of them.
            foreach (JsonObject jewelSlot in jewelSlots)
            {
                RxEquipment_JewelSlot rxJewelSlot = new RxEquipment_JewelSlot();
                string jewelID = jewelSlot.GetString("jewelID");
                if (string.IsNullOrEmpty(jewelID))
                {
                    rxJewelSlot.jewelID = default(RxGukey);
                }
                else
                {
                    rxJewelSlot.jewelID = new RxGukey(jewelID);
                }
                rxJewelSlot.jewelType = (RxEquipment_JewelType)System.Enum.Parse(typeof(RxEquipment_JewelType), jewelSlot.GetString("jewelType"));
                item.jewelSlots.Add(rxJewelSlot);
            }
        }
    }

    public bool IsEquipped()
    {
        return equippedHeroID != default(RxGukey);
    }

    static public Equipment factory(
        string equipmentKey,
        int stars,
        int level,
        string artifactKey,
        string abilityKey,
        RxEquipment_SlotType slotType,
		RxEquipment_SetType setType,
        RxEquipment_Rarity rarity,
		RxEquipment_StatType statType,
		List<JewelSlot>jewelSlots)
    {
        // Public entry to the private value constructor.
        return new Equipment(equipmentKey, stars, level, artifactKey, abilityKey, slotType, setType, rarity, statType, jewelSlots);
    }

    public bool IsMaxLevel()
    {
        // Uses >=, so a level above the cap still counts as max, which enables the artifact stat
        // bonus.
        return level >= GameDataManager.getMaxLevelForEquipmentOfStars(stars, slot);
    }

    public bool IsCrown()
    {
        return slot == RxEquipment_SlotType.crown;
    }

    public string GetRequiredArchetype()
    {
        if (!RxExtensions.IsNullOrEmpty(artifactKey) && GameDataManager.equipmentArtifactData.ContainsKey(artifactKey))
        {
            // Null when there is no artifact, no artifact row, or no required_archetype value.
            return GameDataManager.equipmentArtifactData[artifactKey].GetStringWithDefault("required_archetype", null);
        }
        return null;
    }

    public AbilityUpgrade GetCurrentAbilityUpgrade()
    {
        AbilityUpgrade abilityUpgradeLevel = null;

        AbilityXML equipAbilityData = null;
        if (!RxExtensions.IsNullOrEmpty(abilityKey))
        {
            equipAbilityData = GameDataManager.LoadXML<AbilityXML>(abilityKey);
            if (equipAbilityData != null)
            {
                int upgradeLevel = level - 2; // Level two is the first upgrade
                // For example, level 2 gives index 0, and level 1 gives -1 and so no upgrade; with
                // three upgrades, level 5 gives index 3, past the array, and also null.
                abilityUpgradeLevel = upgradeLevel >= 0 && upgradeLevel < equipAbilityData.Upgrades.Length ? equipAbilityData.Upgrades[upgradeLevel] : null;
            }
        }
        return abilityUpgradeLevel;
    }
}
