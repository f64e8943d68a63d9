/*
 * Builds equipment-set bonuses for characters. The static factory on
 * EnhancementBonusSource_EquipmentSet picks a source class from the set type and wraps it in an
 * EnhancementBonus subclass. The source reads setBonusVar and setBonusVar2 from the set's CSV row.
 * Stat sources store those percentages as fractions per stat type, and getStatMod either returns
 * them as they are or scales them by the stat's base value. Passive sources load an Ability from
 * XML and overwrite its first passive effect's proc chance. Descriptions are localized strings
 * chosen by set type and filled with the CSV values.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using Messages.equipment;
using UnityEngine.Assertions;
using UnityEngine;



/// <summary>
/// Holds a source and forwards only getDesc and isBonusOfType to it. The base getStatMod returns 0,
/// and missionBegin and deactivate do nothing, so each subclass decides which source behaviour it
/// passes through.
/// </summary>
public class EnhancementBonus
{
	public EnhancementBonusSource source;

	public EnhancementBonus (EnhancementBonusSource source)
	{
		this.source = source;
	}

	public virtual float getStatMod (Character.Stat stat)
	{
		return 0f;
	}

	public virtual void missionBegin (MissionInstance mission, Character c)
	{
	}

	public virtual void deactivate ()
	{
	}

	public string getDesc ()
	{
		return source.getDesc ();
	}

	public bool isBonusOfType (System.Object typeID)
	{
		return source.isBonusOfType (typeID);
	}
}

public class EnhancementBonus_CharacterStatBonus : EnhancementBonus
{
	public EnhancementBonus_CharacterStatBonus (EnhancementBonusSource source) : base (source)
	{
	}

	/// <summary>
	/// Forwards the stat query to the source. For an EnhancementBonusSource_EquipmentSet_Stat this
	/// is a dictionary lookup; for the plain equipment-set source it is always 0.
	/// </summary>
	public override float getStatMod (Character.Stat stat)
	{
		return source.getStatMod (stat);
	}
}

public class EnhancementBonus_PassiveAbility : EnhancementBonus
{
	public Ability passive;

	/// <summary>
	/// The passive is built once, here, from the character given. With an
	/// EnhancementBonusSource_EquipmentSet_Passive source, a null character leaves passive null.
	/// </summary>
	public EnhancementBonus_PassiveAbility (Character c, EnhancementBonusSource source) : base (source)
	{
		passive = source.getPassiveAbility (c);
	}
}

/// <summary>
/// Combines the salvo passive ability, which comes from the source passed in, with a crit-bonus
/// stat taken from a separate stat source that this class creates itself.
/// </summary>
public class EnhancementBonus_Swiftsteel : EnhancementBonus_PassiveAbility
{
	private EnhancementBonusSource_EquipmentSet_Stat statSource;

	public EnhancementBonus_Swiftsteel (Character c, EnhancementBonusSource source) : base (c, source)
	{
		// The salvo branch of the stat constructor stores setBonusVar2 / 100 under CritBonus, so a
		// setBonusVar2 of 25 makes getStatMod return 0.25 for CritBonus.
		statSource = new EnhancementBonusSource_EquipmentSet_Stat (RxEquipment_SetType.salvo);
	}

	public override float getStatMod (Character.Stat stat)
	{
		return statSource.getStatMod (stat);
	}
}

public abstract class EnhancementBonusSource
{
	public abstract string getDesc ();

    public virtual string getAbilityXMLPath()
    {
        return string.Empty;
    }
	
    public virtual float getStatMod (Character.Stat stat)
	{
		return 0f;
	}

	public virtual void missionBegin (MissionInstance mission, Character c)
	{
	}

	public virtual void deactivate ()
	{
	}

	public virtual Ability getPassiveAbility (Character c)
	{
		return null;
	}

	/// <summary>
	/// The last Ability argument is 100 plus the character's current ability and passive counts.
	/// With 3 abilities and 2 passives it is 105, so the result depends on how many abilities were
	/// added before this call. The character must not be null, because its lists are read.
	/// </summary>
	protected static Ability factoryPassiveAbility (Character c, string abilityXMLPath)
	{
		AbilityXML abilityXml = GameDataManager.LoadXML<AbilityXML> (abilityXMLPath);
		return new Ability (abilityXml, c, 0, 100 + c.abilities.Count + c.passives.Count);
	}

	public virtual bool isBonusOfType (System.Object typeID)
	{
		return false;
	}
}

public class EnhancementBonusSource_EquipmentSet : EnhancementBonusSource
{
	public RxEquipment_SetType setType;
	protected CSVDataRow data;

	public EnhancementBonusSource_EquipmentSet (RxEquipment_SetType setType)
	{
		this.setType = setType;
		// The key is the enum name, so salvo looks up the row "salvo".
		data = GameDataManager.equipmentSetData [setType + string.Empty];
	}

	/// <summary>
	/// Reads the CSV row on every access, with 0 when the column has no value; nothing is cached.
	/// </summary>
	public float bonusData {
		get { 
			return data.GetFloatWithDefault ("setBonusVar", 0);
		}
	}

	public float bonusData2 {
		get {
			return data.GetFloatWithDefault ("setBonusVar2", 0);
		}
	}

	public override bool isBonusOfType (System.Object typeID)
	{
		// True only when typeID is a boxed set type equal to this one. A string or any other type
		// returns false.
		if (typeID is RxEquipment_SetType && (RxEquipment_SetType)typeID == setType) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// The plain set source adds no stats. The factory uses it for supercrit and criteffect, so
	/// those bonuses contribute 0 to every stat.
	/// </summary>
	public override float getStatMod (Character.Stat stat)
	{
		return 0f;
	}

	public override void missionBegin (MissionInstance mission, Character c)
	{
	}

	public override void deactivate ()
	{
	}

	public override string getDesc ()
	{
		// Set types without a case here, such as power or none, get an empty description.
		switch (setType) { 
				case RxEquipment_SetType.heal:
					return GameDataManager.getLocalizedString ("equipment_set_desc_heal", bonusData);
				case RxEquipment_SetType.counter:
					return GameDataManager.getLocalizedString ("equipment_set_desc_counter", bonusData);
				case RxEquipment_SetType.salvo:
					return GameDataManager.getLocalizedString ("equipment_set_desc_salvo", bonusData, bonusData2);
				case RxEquipment_SetType.supercrit:
					return GameDataManager.getLocalizedString ("equipment_set_desc_supercrit", bonusData);
				case RxEquipment_SetType.criteffect:
					return GameDataManager.getLocalizedString ("equipment_set_desc_criteffect", bonusData);
				case RxEquipment_SetType.aim:
				case RxEquipment_SetType.ancientaim:
					return GameDataManager.getLocalizedString ("equipment_set_desc_aim", bonusData, bonusData2);
				case RxEquipment_SetType.vamp:
					return GameDataManager.getLocalizedString ("equipment_set_desc_vamp", bonusData, bonusData2);
				case RxEquipment_SetType.guardian:
					return GameDataManager.getLocalizedString ("equipment_set_desc_guardian", bonusData, bonusData2);
				case RxEquipment_SetType.dodge:
				case RxEquipment_SetType.ancientblock:
					return GameDataManager.getLocalizedString ("equipment_set_desc_block", bonusData, bonusData2);
		}
		return string.Empty;
	}
	
	/// <summary>
	/// targetCharacter is used only by the salvo and counter branches, which build passive
	/// abilities. Values with no case are logged and yield null.
	/// </summary>
	public static EnhancementBonus factory (RxEquipment_SetType set, Character targetCharacter = null)
	{
		EnhancementBonusSource_EquipmentSet esSource = null;
		switch (set) {
				case RxEquipment_SetType.supercrit:
				case RxEquipment_SetType.criteffect:
					esSource = new EnhancementBonusSource_EquipmentSet (set);
					return new EnhancementBonus_CharacterStatBonus (esSource);
				case RxEquipment_SetType.power:
				case RxEquipment_SetType.armor:
				case RxEquipment_SetType.hp:
				case RxEquipment_SetType.crit:
				case RxEquipment_SetType.amp:
				case RxEquipment_SetType.speed:
				case RxEquipment_SetType.aim:
				case RxEquipment_SetType.dodge:
				case RxEquipment_SetType.vamp:
				case RxEquipment_SetType.ancientaim:
				case RxEquipment_SetType.ancientarmor:
				case RxEquipment_SetType.ancienthp:
				case RxEquipment_SetType.ancientcrit:
				case RxEquipment_SetType.ancientblock:
				case RxEquipment_SetType.ancientpower:
				case RxEquipment_SetType.heal:
				case RxEquipment_SetType.guardian:
				// none gets a stat source whose dictionary stays empty, so it adds 0 to every
				// stat.
				case RxEquipment_SetType.none:
					esSource = new EnhancementBonusSource_EquipmentSet_Stat (set);
					return new EnhancementBonus_CharacterStatBonus (esSource);
				case RxEquipment_SetType.salvo:
					esSource = new EnhancementBonusSource_EquipmentSet_Passive (set);
					return new EnhancementBonus_Swiftsteel (targetCharacter, esSource);
				case RxEquipment_SetType.counter:
					esSource = new EnhancementBonusSource_EquipmentSet_Passive (set);
					return new EnhancementBonus_PassiveAbility (targetCharacter, esSource);

				default:
					RxLog.Error ("tried to factory a set bonus for " + set + " but didn't respond");
					break;
		}
		return null;
	}
}

public class EnhancementBonusSource_EquipmentSet_Passive : EnhancementBonusSource_EquipmentSet
{
	public EnhancementBonusSource_EquipmentSet_Passive (RxEquipment_SetType setType) : base (setType)
	{
	}

	/// <summary>
	/// Loads the XML at "set_bonus_" plus the set name, for example "set_bonus_counter". The loaded
	/// ability must define at least one passive effect, because the first one's proc is replaced by
	/// setBonusVar / 100; a value of 30 gives a proc of 0.3.
	/// </summary>
	public override Ability getPassiveAbility (Character c)
	{
		Ability retVal = null;
		if (c != null) {
			retVal = factoryPassiveAbility (c, "set_bonus_" + setType);
			switch (setType) {
				case RxEquipment_SetType.counter:
					retVal.passiveEffects [0].proc = bonusData / 100f;
					break;
				case RxEquipment_SetType.salvo:
					retVal.passiveEffects [0].proc = bonusData / 100f;
					break;
			}
		}
		return retVal;
	}
}

public class EnhancementBonusSource_EquipmentSet_Stat : EnhancementBonusSource_EquipmentSet
{
    /// <summary>
    /// Maps stat types to fractions: each CSV percentage divided by 100. A set type with no case
    /// below leaves the map empty.
    /// </summary>
    protected Dictionary<Character.StatType, float> statMods = new Dictionary<Character.StatType, float>();
    /// <summary>
    /// Names the stat shown in the generic description. It stays HP for set types that never assign
    /// it.
    /// </summary>
    private Character.StatType statForDescriptionString = Character.StatType.HP;

    public EnhancementBonusSource_EquipmentSet_Stat(RxEquipment_SetType setType) : base(setType)
    {
        switch (setType)
        {
            case RxEquipment_SetType.aim:
            case RxEquipment_SetType.ancientaim:
                statMods.Add(Character.StatType.Aim, bonusData / 100f);
                // The second stat comes from setBonusVar2, read directly rather than through
                // bonusData2.
                statMods.Add(Character.StatType.ArmorPenetration, data.GetFloatWithDefault("setBonusVar2") / 100f);
                break;

            case RxEquipment_SetType.vamp:
                statMods.Add(Character.StatType.Lifesteal, bonusData / 100f);
                statMods.Add(Character.StatType.HealingReceivedBoost, data.GetFloatWithDefault("setBonusVar2") / 100f);
                break;

            // Guardian stores only setBonusVar2, as damage reduction; setBonusVar appears only in
            // its description.
            case RxEquipment_SetType.guardian:
                statMods.Add(Character.StatType.DamageReduction, data.GetFloatWithDefault("setBonusVar2") / 100f);
                break;

            // The below are bonuses that can be recorded as stats directly.
            case RxEquipment_SetType.hp:
            case RxEquipment_SetType.ancienthp:
                statForDescriptionString = Character.StatType.HP;
                statMods.Add(Character.StatType.HP, bonusData / 100f);
                break;

            case RxEquipment_SetType.armor:
            case RxEquipment_SetType.ancientarmor:
                statForDescriptionString = Character.StatType.Armor;
                statMods.Add(Character.StatType.Armor, bonusData / 100f);
                break;

            case RxEquipment_SetType.power:
            case RxEquipment_SetType.ancientpower:
                statForDescriptionString = Character.StatType.Power;
                statMods.Add(Character.StatType.Power, bonusData / 100f);
                break;

            case RxEquipment_SetType.crit:
            case RxEquipment_SetType.ancientcrit:
                statForDescriptionString = Character.StatType.Crit;
                statMods.Add(Character.StatType.Crit, bonusData / 100f);
                break;

            case RxEquipment_SetType.amp:
                statForDescriptionString = Character.StatType.Amp;
                statMods.Add(Character.StatType.Amp, bonusData / 100f);
                break;

            case RxEquipment_SetType.speed:
                statForDescriptionString = Character.StatType.Speed;
                statMods.Add(Character.StatType.Speed, bonusData / 100f);
                break;

            case RxEquipment_SetType.dodge:
            case RxEquipment_SetType.ancientblock:
                statForDescriptionString = Character.StatType.Dodge;
                statMods.Add(Character.StatType.Dodge, bonusData / 100f);
                break;

            // Unique stat mods:
            case RxEquipment_SetType.heal:
                statMods.Add(Character.StatType.HealingOutputBoost, bonusData / 100f);
                break;

            // Salvo stores its second value; its first value is used by the passive source as a
            // proc chance.
            case RxEquipment_SetType.salvo:
                statForDescriptionString = Character.StatType.CritBonus;
                statMods.Add(Character.StatType.CritBonus, bonusData2 / 100f);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Returns 0 for stats the set does not touch. For an armor set with setBonusVar 10 the stored
    /// mod is 0.1: if Armor is not a percentage stat and its base value is 200, this returns 20; a
    /// percentage stat gets 0.1 unchanged.
    /// </summary>
    public override float getStatMod(Character.Stat stat)
	{
		if (!statMods.ContainsKey (stat.statType)) {
			return 0f;
		}

		var mod = statMods [stat.statType];
		if (Character.isStatPercentage(stat.statType) == true) {
			return mod;
		} else {
			return stat.getBaseValue () * mod;
		}
	}

	public override string getDesc ()
	{
		// Set types with their own text are listed first; all others fall to the generic text
		// built from statForDescriptionString.
		switch (setType) {

			case RxEquipment_SetType.heal:
				return GameDataManager.getLocalizedString ("equipment_set_desc_heal", bonusData);
			case RxEquipment_SetType.aim:
			case RxEquipment_SetType.ancientaim:
				return GameDataManager.getLocalizedString ("equipment_set_desc_aim", bonusData, bonusData2);
			case RxEquipment_SetType.vamp:
				return GameDataManager.getLocalizedString ("equipment_set_desc_vamp", bonusData, bonusData2);
			case RxEquipment_SetType.guardian:
				return GameDataManager.getLocalizedString ("equipment_set_desc_guardian", bonusData, bonusData2);
			case RxEquipment_SetType.dodge:
			case RxEquipment_SetType.ancientblock:
				return GameDataManager.getLocalizedString ("equipment_set_desc_block", bonusData, bonusData2);

            default:
				// Builds a key from the stat enum name, for example "statname_Armor", and inserts
				// the localized name along with setBonusVar.
				var statnameLocalized = GameDataManager.getLocalizedString("statname_" + statForDescriptionString);
				return GameDataManager.getLocalizedString ("equipment_set_desc_genericstat", bonusData, statnameLocalized);
        }

	}
}
