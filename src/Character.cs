/*
 * Represents one hero as an inventory item: it reads its CSV hero row and XML definition, keeps a
 * Stat object for every stat type, loads abilities from the definition and from equipped items and
 * jewels, and tracks combat state such as HP, initiative and timed combat effects. Every factory
 * (JSON, hero key, inventory item, hero string, clone) goes through the private constructor and
 * then update, which applies stars, xp and rank, recomputes base stats, reloads XML data and
 * equipment, and refills HP. A stat is recomputed on every read from its base value plus effect,
 * equipment, set-bonus, passive and ascension modifiers. Combat callbacks set effectsLocked while
 * they walk the effect list; effectsDirty removes expired effects and re-sorts them, and while the
 * list is locked it defers that work through delayedDirty until checkDelayedDirty runs.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Xml.Serialization;
using Engine.Network;   // for JsonObject
using Messages;
using Messages.hero;
using Messages.item;
using Messages.equipment;
using Messages.account;
using Messages.currency;
using Messages.@base;

	public class Character : InventoryItem
	{
		/// <summary>
		/// Colors chosen by getStarsColor: bronze when the hero has no ascended XML name, gold when
		/// ascended, silver otherwise.
		/// </summary>
		public static Color BRONZE_COLOR = new Color32(167, 120, 18, 255);
		public static Color SILVER_COLOR = new Color32(199, 198, 189, 255);
		public static Color GOLD_COLOR = new Color32(236, 223, 16, 255);

		/// <summary>
		/// Shared by all instances and filled by the first constructor call. The table values are
		/// percentages divided by 100, and the disadvantage value is negated: a table entry of 25
		/// gives 0.25 for advantage and -0.25 for disadvantage.
		/// </summary>
		private static bool _loadedDamageMods = false;
		private static float _elementAdvantageDamageMod = 0f;
		private static float _shadowAdvantageDamageMod = 0f;
		private static float _elementDisadvantageDamageMod = 0f;

		private bool _isAscended;
		private bool _isLocked;

		public float visualScale = 1f;
		public float approachMult = 1f;
		public int rank = 1;
		public string aiName = string.Empty;

		/// <summary>
		/// Each constructor call takes the current value and increments it, so every instance made
		/// in this process (clones included) gets a distinct DEBUG_ID.
		/// </summary>
		public static int NEXT_DEBUG_ID = 1;

		// STATS
		// StatType doesn't provide an IEqualityComparer by default and ToString boxes (generates garbage too),
		// so use a custom struct to optimize perf with 0 garbage creation
		private List<Equipment> equipment = new List<Equipment>();
		/// <summary>
		/// The constructor adds one entry for every StatType value, so lookups by any enum member
		/// find a Stat.
		/// </summary>
		protected Dictionary<StatType, Stat> stats = new Dictionary<StatType, Stat> (new StatTypeComparer());

		/// <summary>
		/// Upgrade level per ability index, used by addAbility for abilities from the definition.
		/// The constructor seeds six zeros; update replaces the list when an incoming value
		/// differs.
		/// </summary>
		public List<int> abilityUpgradeCount = new List<int>();
		// StatType doesn't provide an IEqualityComparer by default and ToString boxes (generates garbage too),
		// so use a custom struct to optimize perf with 0 garbage creation
		public Dictionary<StatType, int> statAscensionCount = new Dictionary<StatType, int> (new StatTypeComparer());

		public int teamPosition;

		public int stars;
		/// <summary>
		/// Total accumulated xp; level is derived from it through levelForXP and the xp table for
		/// the current star count.
		/// </summary>
		public long xp;
		public Faction faction = Faction.None;
		public string baseXMLName;
		public bool resurrectable = true;
		public bool boss;

		public string bundle = string.Empty;
		/// <summary>
		/// update copies the current level and stars here before applying the new values, so
		/// callers can compare before and after.
		/// </summary>
		public int prevLevel;
		public int prevStars;

		public Element element;
		public bool leader;
		/// <summary>
		/// Set by refreshSetBonuses and by update's equipment loop; while true, Stat.getBaseValue
		/// adds the hero's artifact bonus columns.
		/// </summary>
		public bool artifactEquipped;
		/// <summary>
		/// Every ability built by addAbility lands here; those with passive effects are also added
		/// to passives, and set-bonus passives go only to passives.
		/// </summary>
		public List<Ability> abilities = new List<Ability>();
		public List<Ability> passives = new List<Ability>();

		public List<PersistentVFXDataBlock> persistentVFXData = new List<PersistentVFXDataBlock>();
		public List<EffectSequence_VFX_Standard> activePersistentVFX = new List<EffectSequence_VFX_Standard>();

		/// <summary>
		/// Rebuilt when update reloads the XML; Dictionary.Add throws if the definition repeats an
		/// animation name.
		/// </summary>
		public Dictionary<string, CharacterXML.AnimationEntry> animationDataByName = new Dictionary<string, CharacterXML.AnimationEntry>();

		public Team.TeamType teamType;
		public bool dead;

		public string archetype = string.Empty;

		private string m_localizedName;

		public bool approachUsesRootPos = false;

		public float billboardOffset = 1f;
		public AbilityHitData.Locator billboardLocator = AbilityHitData.Locator.none;

		public string attachParent = string.Empty;
		public AbilityHitData.Locator attachParentLocator = AbilityHitData.Locator.none;

		public Vector3 vfxScale = Vector3.one;
		public bool showBillboardArrow = true;

		public string recoilAnimName = "recoil";
		public string recoilParentName = string.Empty;

		/// <summary>
		/// update parses the characterType column with Enum.Parse on member names, which here are
		/// spelled the same as the XML names.
		/// </summary>
		public enum CharacterType {
			[XmlEnum(Name="hero")] hero,
			[XmlEnum(Name="tower")] tower,
			[XmlEnum(Name="airship")] airship
		}
		public CharacterType characterType = CharacterType.hero;

		/// <summary>
		/// The constructor fills heroType from the heroType column, defaulting to attack.
		/// </summary>
		public enum HeroType
		{
			defense = 0,
			support,
			attack,
			material
		}
		public HeroType heroType = HeroType.attack;
		/// <summary>
		/// Builds a localization key from the member name, e.g. support gives "hero_type_support".
		/// </summary>
		public string heroTypeStr { get { return GameDataManager.getLocalizedString("hero_type_" + heroType); }
		}

		public CharacterActionInfo cachedAction = null;

		protected CSVDataRow heroData;
		/// <summary>
		/// Empty when the hero row has no ascendHint column.
		/// </summary>
		public string ascensionHint { get { return heroData.GetStringWithDefault("ascendHint", string.Empty); } }

		public int DEBUG_ID;
		/// <summary>
		/// selfTurnBegin adds to actionsTaken on every call but to turnsTaken only when no counter,
		/// free or revenge attack effect is active.
		/// </summary>
		public int turnsTaken;
		public int actionsTaken;
		/// <summary>
		/// update sets this only when the XML AI block has at least one state, and starts it in the
		/// first state.
		/// </summary>
		public CharacterAIXML characterAI;

		public CharacterAIHints aiHints = new CharacterAIHints();

		/// <summary>
		/// The XmlEnum names also drive the static string maps used to read the element column;
		/// compareElement defines which element beats which.
		/// </summary>
		public enum Element
		{
			[XmlEnum(Name="fire")] Fire, 
			[XmlEnum(Name="nature")] Nature, 
			[XmlEnum(Name="water")] Water,  
			[XmlEnum(Name="light")] Light,
			[XmlEnum(Name="dark")] Dark,
			[XmlEnum(Name="shadow")] Shadow,
			[XmlEnum(Name="none")] None
		}

		public enum ElementCompare
		{
			Disadvantage,
			Neutral, 
			Advantage
		}

		public enum Faction
		{
			[XmlEnum(Name="imperium")] Imperium,
			[XmlEnum(Name="enlightened")] Enlightened,
			[XmlEnum(Name="berserker")] Berserker,
			[XmlEnum(Name="nomad")] Nomad,
			[XmlEnum(Name="fae")] Fae,
			[XmlEnum(Name="mechborn")] Mechborn,
			[XmlEnum(Name="voidspawn")] Voidspawn,
			[XmlEnum(Name="none")] None
		}

		/// <summary>
		/// Hashes by the underlying integer so the element-to-string map needs no boxing default
		/// comparer.
		/// </summary>
		public class ElementComparer : IEqualityComparer<Element>
		{
			public bool Equals(Element x, Element y)
			{
				return x == y;
			}

			public int GetHashCode(Element obj)
			{
				return (int)obj;
			}
		}

		public class FactionComparer : IEqualityComparer<Faction>
		{
			public bool Equals(Faction x, Faction y)
			{
				return (x == y);
			}

			public int GetHashCode(Faction obj)
			{
				return (int)obj;
			}
		}
		
		/// <summary>
		/// Flag values are single bits so traits can be combined, e.g. Human | Beast is 5.
		/// </summary>
		[Flags]
		public enum Traits
		{
			None	 = 0,
			[XmlEnum(Name="human")] Human = 1 << 0,
			[XmlEnum(Name="magician")] Magician = 1 << 1,
			[XmlEnum(Name="beast")] Beast = 1 << 2,
			[XmlEnum(Name="demon")] Demon = 1 << 3,
			[XmlEnum(Name="elf")] Elf = 1 << 4
		}

		/// <summary>
		/// The XmlEnum names double as CSV column prefixes through statTypeToString, e.g. Power
		/// reads "powerBase", "powerMod" and "powerBonusArtifact".
		/// </summary>
		public enum StatType 
		{
			[XmlEnum(Name="power")] Power, 
			[XmlEnum(Name="armor")] Armor,
			[XmlEnum(Name="hp")] HP,
			[XmlEnum(Name="speed")] Speed,
			[XmlEnum(Name="dodge")] Dodge,
			[XmlEnum(Name="aim")] Aim,
			[XmlEnum(Name="crit")] Crit,
			[XmlEnum(Name="amp")] Amp,
			[XmlEnum(Name="critresist")] CritResist,
			[XmlEnum(Name="counterattack")] CounterAttack,
			[XmlEnum(Name="glance_chance")] WeakHitChance,
			[XmlEnum(Name="vamp")] Lifesteal,
			[XmlEnum(Name="armor_penetration")] ArmorPenetration,
			[XmlEnum(Name="reflection")] Reflection,
			[XmlEnum(Name="healing_received")] HealingReceivedBoost,
			[XmlEnum(Name="healing_output")] HealingOutputBoost,
			[XmlEnum(Name="crit_bonus")] CritBonus,
			[XmlEnum(Name="super_crit_chance")] SuperCritChance,
			[XmlEnum(Name="guardian")] Guardian,
			[XmlEnum(Name="crit_effect_chance")] CritEffectChance,

			[XmlEnum(Name="currenthp")] CurrentHP,
			[XmlEnum(Name="hppercent")] HPPercent,
			[XmlEnum(Name="hppercentlost")] HPPercentLost,
			[XmlEnum(Name="damagetaken")] DamageTaken,
			[XmlEnum(Name="initiative")] Initiative,
			[XmlEnum(Name="stealth")] Stealth,
			[XmlEnum(Name="attackorder")] AttackOrder,
			[XmlEnum(Name="powerScore")] PowerScore,
			[XmlEnum(Name="alldamage")] AllDamage,
			[XmlEnum(Name="damage_reduction")] DamageReduction,
			[XmlEnum(Name="elemental_advantage_damage")] ElementalAdvantageDamage,
			[XmlEnum(Name="elemental_disadvantage_damage")] ElementalDisadvantageDamage,
			[XmlEnum(Name="none")] None
		}
		/// <summary>
		/// Compares by value and hashes by the underlying integer; being a struct, it is passed to
		/// the dictionaries by value.
		/// </summary>
		public struct StatTypeComparer : IEqualityComparer<StatType>
		{
			public bool Equals(StatType x, StatType y) { return x == y; }
			public int GetHashCode(StatType obj) { return (int)obj; }
		}
		/// <summary>
		/// Holds one stat's base value and a back reference to the owning character, whose effects,
		/// equipment, enhancement bonuses and passives are read again on every getValue call.
		/// </summary>
		public class Stat
		{
			public StatType statType;
			protected float _baseValue;
			protected Character _character;

			public Stat(Character c, StatType type)
			{
				statType = type;
				_character = c;
			}

			/// <summary>
			/// Sums only the negative flat modifiers from active effects: effects giving -10 and +5
			/// yield -10.
			/// </summary>
			public virtual float getStatDamage()
			{
				float damage  = 0;
				for (int i = 0; i < _character.effects.Count; i++) {
					CombatEffect eff = _character.effects[i];
					float val  = eff.getStatMod(this);
					if (val < 0) {
						damage += val;
					}
				}
				return damage;
			}

			/// <summary>
			/// Order of combination: base value, plus flat effect modifiers (while summing effect
			/// multipliers onto 1), plus equipment, enhancement bonuses, passive stat mods and
			/// ascension, then the total is multiplied once. Example: base 100, an effect of +20
			/// flat and +0.1 mult, equipment +30 gives (100+20+30) × 1.1 = 165.
			/// </summary>
			public virtual float getValue()
			{
				float val = getBaseValue();
				float mult = 1f;
				for (int i = 0; i < _character.effects.Count; i++) {
					CombatEffect eff = _character.effects[i];
					val += eff.getStatMod(this);
					mult += eff.getStatMult(this);
				}

				for (int i = 0; i < _character.equipment.Count; i++) {
					Equipment equip = _character.equipment[i];
					if (equip != null) {
						val += equip.getStatMod(this);
					}
				}
				
				for (int i = 0; i < _character.enhancementBonuses.Count; i++) {
					EnhancementBonus eBonus = _character.enhancementBonuses[i];
					val += eBonus.getStatMod(this);
				}
				
				for (int i = 0; i < _character.passives.Count; i ++) {
					Ability ability = _character.passives[i];
					foreach (AbilityPassiveEffect passive in ability.passiveEffects) {
						if (passive is AbilityPassiveEffect_StatMod) {
							val += (passive as AbilityPassiveEffect_StatMod).getStatMod(this);
						}
					}
				}

				// Percentage stats gain level × mult / 100 as a flat amount; other stats gain that
				// fraction of the base value (with artifact bonus). With ascension level 2 and
				// mult 5, Crit gains 0.1 while Power with base 1000 gains 100.
				int areaLevel = _character.getAscensionLevelForStat(statType);
				if(areaLevel > 0)
				{
					if (isStatPercentage(statType))
					{
						val += areaLevel * GameDataManager.getStatAscensionMult(statType) / 100f;
					} else {
						val += getBaseValue() * ((areaLevel * GameDataManager.getStatAscensionMult(statType)) / 100f);
					}
				}

				// Applied after every addition, so effect multipliers also scale equipment, bonus
				// and ascension amounts.
				val *= mult;

				return val;
			}

			/// <summary>
			/// With an artifact equipped, percentage stats add the "&lt;stat&gt;BonusArtifact"
			/// column and other stats multiply by one plus it: Power 1000 with bonus 0.2 gives
			/// 1200, Crit 0.1 with bonus 0.05 gives 0.15. Passing true returns the raw stored base.
			/// </summary>
			public float getBaseValue(bool ignoreArtifactBonuses = false)
			{
				if (_character.artifactEquipped && !ignoreArtifactBonuses) {
					if (isStatPercentage(statType)) {
						return _baseValue + _character.heroData.GetFloatWithDefault(statTypeToString(statType) + "BonusArtifact", 0f);
					} else {
						return _baseValue * ( 1f + (_character.heroData.GetFloatWithDefault(statTypeToString(statType) + "BonusArtifact", 0f)));
					}
				} else {
					return _baseValue;
				}
			}
			
			public virtual void setBaseValue(float val)
			{
				_baseValue = val;
			}
		}
		
		/// <summary>
		/// Computed on read as max HP minus current HP; getValue never uses the stored base value.
		/// </summary>
		public class SpecialStat_DamageTaken : Stat
		{
			public SpecialStat_DamageTaken(Character c) : base(c, StatType.DamageTaken) {}
		
			public override float getValue()
			{
				return _character.getStatValue(StatType.HP) - _character.getStatValue(StatType.CurrentHP);
			}
		}

		/// <summary>
		/// Copy of the effect list from the last queued update, compared in effectsDirty when the
		/// eliminate_same_effect_update_replays game def is on.
		/// </summary>
		private List<CombatEffect> last_updateEffects;

		public string OwnerGukey { get; set; }

		/// <summary>
		/// When true, update does not look equipment up in the local player's account and leaves
		/// every slot empty.
		/// </summary>
		public bool NotOwnedByLocalPlayer { get; private set; }

		/// <summary>
		/// Throws when the hero row, element or faction is unknown; the factory methods catch this
		/// and return null. The heroData row must exist before any stat or ability work.
		/// </summary>
		private Character(string baseName, int stars, long xp, bool ascended, bool isLocked, bool notOwnedByLocalPlayer = false) : base(RxItem_InventoryType.Hero)
		{
			if(!_loadedDamageMods)
			{
				_loadedDamageMods = true;
				_elementAdvantageDamageMod = GameDataManager.effectsData["factorAdvantageDamageMod"]/100f;
				_shadowAdvantageDamageMod = GameDataManager.effectsData["shadowFactorAdvantageDamageMod"]/100f;
				_elementDisadvantageDamageMod = -GameDataManager.effectsData["factorDisadvantageDamageMod"]/100f;
			}
			this.DEBUG_ID = Character.NEXT_DEBUG_ID++;
			this.NotOwnedByLocalPlayer = notOwnedByLocalPlayer;
			this.baseXMLName = baseName;
			this._isAscended = ascended;
			this._isLocked = isLocked;

			this.heroData = GameDataManager.heroData[baseXMLName];
			heroType = GeneralUtils.convertToEnum<Character.HeroType>(
					this.heroData.GetStringWithDefault("heroType", "attack") );
			this.stars = stars;

			this.xp = xp;

			// Both lookups lower-case the cell and throw for values not in the static maps.
			this.element = elementFromString(this.heroData["element"].ToString());
			this.faction = factionFromString(this.heroData["faction"].ToString());
			this.archetype = this.heroData.GetStringWithDefault("archetype", string.Empty);
			// Without an archetype column the base name is cut at its last underscore, so
			// "knight_fire" gives "knight"; a name with no underscore, or whose only underscore is
			// its first character, is used whole.
			if (this.archetype == string.Empty) {
				if (baseName.LastIndexOf("_") > 0) {
					this.archetype = baseName.Substring(0, baseName.LastIndexOf("_"));
				} else {
					this.archetype = baseName;
				}
			}

			// Six zero entries so upgradesForAbilityByIndex has values for the first six
			// definition abilities before update supplies real counts.
			for(int i = 0; i < 6; i++)
			{
				this.abilityUpgradeCount.Add(0);
			}

			// One plain Stat per enum value, including None; DamageTaken is then swapped for the
			// derived subclass.
			foreach (StatType st in Enum.GetValues(typeof(StatType)))
			{
				Stat nStat = new Stat(this, st);
				this.stats.Add(st, nStat);
			}
			stats[StatType.DamageTaken] = new SpecialStat_DamageTaken(this);
		}
		
		/// <summary>
		/// Writes the keys FactoryFromJson reads back; a null equipment entry is written as a JSON
		/// null, which the reader skips.
		/// </summary>
		public Engine.Network.JsonObject ToJson()
		{
			Engine.Network.JsonObject o = new Engine.Network.JsonObject();
			o.PutString("uniqueID", this.uniqueID.ToString());
			o.PutString("baseXMLName", this.baseXMLName);
			o.PutInt("stars", this.stars);
			o.PutInt("xp", (int)this.xp);
			o.PutBool("ascended", this.isAscended);
			o.PutFloat("visualScale", this.visualScale);
			o.PutBool("boss", this.boss);

			Engine.Network.JsonArray equipmentMap = new Engine.Network.JsonArray();
			foreach (var item in this.equipment)
			{
			   if (item != null)
			   {
				equipmentMap.AddJsonObject(item.ToJson());
			   }
			   else
			   {
				equipmentMap.Add(null);
			   }
			}
			o.PutJsonArray("equipment", equipmentMap);

			o.PutIntArray("abilityUpgradeCount", this.abilityUpgradeCount.ToArray() );

			return o;
		}
		
		private static Dictionary<string, int> bko;

		/// <summary>
		/// Rebuilds from the same key, stars, xp, rank, upgrades and ascension counts with no slot
		/// list, so update leaves equipment alone; each item is then equipped without reloading and
		/// abilities are reloaded once at the end.
		/// </summary>
		public static Character clone(Character c)
		{
			Character clone_c = Character.factoryFullCharacter(
					c.baseXMLName, c.stars, c.xp, c.isAscended, 
					c.rank, c.IsLocked, 
					null, c.abilityUpgradeCount, c.statAscensionCount, 
					c.uniqueID, c.NotOwnedByLocalPlayer
					);
			clone_c.teamType = c.teamType;

			foreach(Equipment e in c.equipment)
			{
				clone_c.equipEquipment(e, e.slot, false );
			}

			clone_c.reloadAbilities();

			// must happen after we've recalc the abilities from equipemnt
			foreach (Character.StatType statType in Enum.GetValues(typeof(Character.StatType)) )
			{
				// Copies raw stored bases, ignoring artifact bonuses, so the bonus is applied only
				// once on read; this also carries over combat values such as CurrentHP, Initiative
				// and any NPC stat mods.
				float baseValue = c.getStatValue(statType, true, true);
				clone_c.setStatBaseValue(statType, baseValue);
			}

			// special stat updates
			clone_c.dead = c.dead;
			clone_c.boss = c.boss;

			clone_c.visualScale = c.visualScale;
			clone_c.rank = c.rank;
			clone_c.aiName = c.aiName;

			clone_c._nodeLevel = c._nodeLevel;

			clone_c.OwnerGukey = c.OwnerGukey;

			// Active flags are matched by list position and copied only where the clone has an
			// ability at that index.
			for (int i = 0; i < c.abilities.Count; i++) {
				Ability abil = clone_c.abilities.Count > i ? clone_c.abilities[i] : null;
				if (abil != null) {
					abil.active = c.abilities[i].active;
				}
			}
			return clone_c;
		}

		/// <summary>
		/// Equipment is rebuilt from the JSON first and keyed by unique ID (a repeated ID throws).
		/// Because the character is created as not owned locally, update fills every slot with
		/// null, and the JSON-built items are equipped afterwards followed by one ability reload.
		/// </summary>
		public static Character FactoryFromJson(Engine.Network.JsonObject obj)
		{
            List<RxEquipment_EquipmentSlot> slots = new List<RxEquipment_EquipmentSlot>();
			Dictionary<RxGukey, Equipment> equipByGukey = new Dictionary<RxGukey, Equipment>();
			Engine.Network.JsonArray equipmentList = obj.GetJsonArray("equipment");
			for (int i = 0; i < equipmentList.Count; i++)
			{
				Engine.Network.JsonObject equipObj = equipmentList.GetJsonObject(i);
				if (equipObj == null)
				{
				  continue;
				}
				Equipment equip = Equipment.FactoryFromJson(equipObj);
				equipByGukey.Add(equip.uniqueID, equip);
				RxEquipment_EquipmentSlot newSlot = new RxEquipment_EquipmentSlot();
				newSlot.itemID = equip.uniqueID;
				newSlot.slotType = equip.slot;
				slots.Add(newSlot);
			}
			// Not locked, no stat ascension counts, rank defaulting to 1 when absent, and marked
			// as not owned by the local player.
			Character c = Character.factoryFullCharacter(
					obj.GetString("baseXMLName"), 
					obj.GetInt("stars"), 
					obj.GetInt("xp"),
					obj.GetBool("ascended"), 
					obj.GetInt("rank", 1),
					false, 
					slots, 
					new List<int>(obj.GetIntArray("abilityUpgradeCount")), 
					null, 
					new RxGukey(obj.GetString("uniqueID")),
					true
					);
			c.boss = obj.GetBool("boss", false);
			foreach (RxEquipment_EquipmentSlot slot in slots)
			{
				c.equipEquipment(equipByGukey[slot.itemID], slot.slotType, false);
			}
			c.reloadAbilities();

			c.visualScale = obj.GetFloat("visualScale", 1f);

			return c;
		}

		/// <summary>
		/// A trailing "_a" marks the ascended form and is stripped, so "X_a" looks up row "X". A
		/// natStars value of 0 is logged and replaced by 1. XP and evo heroes start at the maximum
		/// level for their natural stars; others start at level 1.
		/// </summary>
		public static Character FromHeroKey(string heroKey)
		{
			// Parse to get the ascension state
			bool isAscended = false;
			if(heroKey.EndsWith("_a")) {
				isAscended = true;
				heroKey = heroKey.Substring(0, heroKey.Length - 2);
			}

			int natStars = GameDataManager.heroData[heroKey].GetIntWithDefault("natStars", 0);
			if(natStars == 0) {
				RxLog.Error("Could not parse natStars value for " + heroKey, RxLog.ReportingMethod.LocalAndRemote, true, null);
				natStars = 1;
			}

			int level = 1;
			if(GameDataManager.heroData[heroKey].GetBoolWithDefault("xpHero", false) ||
			   GameDataManager.heroData[heroKey].GetBoolWithDefault("evoHero", false)) {
				level = GameDataManager.heroStarsData[natStars].GetIntWithDefault("maxLevel", 1);
			}

			return factoryBaseCharacterWithLevel(heroKey, natStars, level, isAscended, 1, false, RxGukey.NewRandom(), true);
		}

		/// <summary>
		/// The factory receives no stat ascension counts; updateFromInventoryItem then runs update
		/// a second time with the item's counts.
		/// </summary>
		public static Character fromInventoryItem(RxItem_InventoryItem item, bool notOwnedByLocalPlayer = false)
		{
			RxItem_HeroItem heroItem = item as RxItem_HeroItem;
			var c = Character.factoryFullCharacter(heroItem.heroKey,
												   heroItem.stars, heroItem.xp, heroItem.isAscended,
												   heroItem.rank, heroItem.isLocked,
												   heroItem.equippedSlots, 
												   new List<int>(heroItem.abilityUpgradeCount),
												   null,
												   heroItem.uniqueID,
												   notOwnedByLocalPlayer
												   );
			if (c == null)
			{
				return null;
			}
			c.updateFromInventoryItem(heroItem);
			return c;
		}
		
		/// <summary>
		/// Each float property becomes an integer count keyed by statTypeFromString; an unknown key
		/// throws, a repeated key throws from Add, and an empty key maps to StatType.None.
		/// </summary>
		public void updateFromInventoryItem(RxItem_InventoryItem c)
		{
			RxItem_HeroItem heroItem = c as RxItem_HeroItem;
			Dictionary<StatType, int> ascensionCounts = new Dictionary<StatType, int>();
			foreach(RxFloatProperty prop in heroItem.statAscensionCount) {
				ascensionCounts.Add(Character.statTypeFromString(prop.key), (int)prop.value);
			}
			this.update(heroItem.isAscended, heroItem.stars, heroItem.xp, 
						heroItem.equippedSlots, 
						new List<int>(heroItem.abilityUpgradeCount), 
						ascensionCounts,
						heroItem.isLocked,
						heroItem.rank
						);
		}

		/// <summary>
		/// Lists are appended to rather than replaced, so populating the same item twice duplicates
		/// ability upgrades and slots. Slot types are parsed with Enum.Parse on member names and
		/// throw on unknown text.
		/// </summary>
		public static void PopulateHeroItemFieldsFromJSON(RxItem_HeroItem item, Engine.Network.JsonObject json)
		{
			InventoryItem.PopulateInventoryItemFieldsFromJSON(item, json);
			if (json.ContainsKey("abilityUpgradeCount")) {
				item.abilityUpgradeCount.AddRange(json.GetIntArray("abilityUpgradeCount"));
			}
			if(json.ContainsKey("equippedSlots")) {
				Engine.Network.JsonArray slots = json.GetJsonArray("equippedSlots");
				foreach(Engine.Network.JsonObject slot in slots) {
					RxEquipment_EquipmentSlot temp = new RxEquipment_EquipmentSlot();
					temp.itemID = new RxGukey(slot.GetString("itemID"));
					temp.slotType = (RxEquipment_SlotType)System.Enum.Parse(typeof(RxEquipment_SlotType), slot.GetString("slotType"));
					item.equippedSlots.Add(temp);
				}
			}
			item.heroKey = json.GetString("heroKey");
			item.isAscended = json.GetBool("isAscended");
			item.stars = json.GetInt("stars");
			item.xp = json.GetInt("xp");
			item.rank = json.GetInt("rank");
		}
		
		/// <summary>
		/// Turns a level into the total xp required for it at those stars; a missing table entry
		/// gives long.MaxValue.
		/// </summary>
		public static Character factoryBaseCharacterWithLevel(string baseXMLName, int stars, int level, bool ascended, int rank, bool isLocked = false, RxGukey uniqueID = default(RxGukey), bool notOwnedByLocalPlayer = false)
		{
			return Character.factoryBaseCharacter(
					baseXMLName, stars, Character.xpRequiredForLevelAtStars(level, stars),
					ascended, rank, isLocked, uniqueID, notOwnedByLocalPlayer
					);
		}

		/// <summary>
		/// Fields are space separated: name, stars, a number passed on as a level, "true" for
		/// ascended (exact, case sensitive) and an optional rank. Fewer than four fields, or
		/// non-numeric numbers, throw.
		/// </summary>
		public static Character factoryFromHeroString(string heroString)
		{
			if (heroString.IsNullOrEmpty()) {
				return null;
			}

			string[] splitHero = heroString.Split(new char[] { ' ' });
			// the first element of the line is the hero xmlName
			// the second element is the current star level
			// the third element is the current xp of the hero
			// the fourth element is whether or not the hero is ascended
			int rank = 1;

			// Check to see if we have the rank.  This is for updating older save data purposes
			if(splitHero.Length >= 5) {
				rank = Int32.Parse(splitHero[4]);
			}

			return Character.factoryBaseCharacterWithLevel(splitHero[0], Int32.Parse(splitHero[1]), Int32.Parse(splitHero[2]), splitHero[3] == "true", rank, false);
		}

		/// <summary>
		/// On a constructor exception it logs and returns null; update then runs with no slots,
		/// upgrades or ascension counts.
		/// </summary>
		public static Character factoryBaseCharacter(string baseXMLName, int stars, long xp, bool ascended, int rank = 1, bool isLocked = false, RxGukey uniqueID = default(RxGukey), bool notOwnedByLocalPlayer = false)
		{
			Character c = null;
			try {
				c = new Character(baseXMLName, stars, xp, ascended, isLocked, notOwnedByLocalPlayer);
			} catch(Exception) {
				RxLog.Error("Exception creating character", RxLog.ReportingMethod.LocalAndRemote, new Dictionary<string, string>() { {"xmlname", baseXMLName} , {"ascended", string.Empty + ascended} });
				// We are throwing these characters away, so there is no point in doing further calculations. Just return null.
				return null;
			}
			c.uniqueID = uniqueID;

			c.update(ascended, stars, xp, null, null, null, isLocked, rank);

			return c;
		}
		
		/// <summary>
		/// Same as factoryBaseCharacter but forwards slots, upgrade counts and stat ascensions to
		/// update and includes the exception text in the log.
		/// </summary>
		public static Character factoryFullCharacter(string baseXMLName, int stars, long xp, bool ascended, int rank, bool isLocked, List<RxEquipment_EquipmentSlot> equippedSlots, List<int> abilityUpgrades, Dictionary<Character.StatType, int> statAscensions, RxGukey uniqueID = default(RxGukey), bool notOwnedByLocalPlayer = false)
		{
			Character c = null;
			try {
				c = new Character(baseXMLName, stars, xp, ascended, isLocked, notOwnedByLocalPlayer);
			} catch(Exception e) {
				RxLog.Error("Exception creating character", RxLog.ReportingMethod.LocalAndRemote, new Dictionary<string, string>() { {"exception", e.ToString()} , {"xmlname", baseXMLName} , {"ascended", string.Empty + ascended} });
				// We are throwing these characters away, so there is no point in doing further calculations. Just return null.
				return null;
			}
			
			c.uniqueID = uniqueID;
			
			c.update(ascended, stars, xp, equippedSlots, abilityUpgrades, statAscensions, isLocked, rank);

			return c;
		}
		
		/// <summary>
		/// Against a 4-star level 30 template, a 5-star of the same hero at level 1 passes and a
		/// 4-star at level 29 fails; an ascended template also requires this hero to be ascended.
		/// </summary>
		public bool meetsOrExceedsTemplate(Character template)
		{
			// If the base xml names match, check to see if we have at least the number of stars specified
			if(this.baseXMLName != template.baseXMLName) {
				return false;
			}
			
			// If we don't have enough stars, not a match
			if(this.stars < template.stars) {
				return false;
			}
			
			// If our star levels are the same, check our levels
			if(this.stars == template.stars) {
				if(this.level < template.level) {
					return false;
				}
			}
			
			if(template.isAscended) {
				if(!this.isAscended) {
					return false;
				}
			}
			
			return true;
		}
		
		/// <summary>
		/// Needs SetNodeLevel to have been called; otherwise it returns at once. The node level row
		/// names a stat mod row, and each of the hero's statMod1..statMod6 cells selects a stat
		/// whose stored base is then scaled or offset by that row's value.
		/// </summary>
		public void applyNPCStatMods()
		{
			// Get the level this NPC hero is created for
			int levelKey = _nodeLevel;
			if (levelKey == INVALID_NODE_LEVEL)
			{
				return;
			}


			CSVDataRow nodeLevel = GameDataManager.nodeLevelsData[levelKey];
			string statModKey = nodeLevel.GetStringWithDefault("statModKey", string.Empty);
			
			// There are levels where we want no stat mods applied, so the stat mod key can be empty
			if(statModKey == string.Empty) {
				return;
			}
			
			// Get the NPC stats table row that corresponds to the row passed in
			CSVDataRow statMods = GameDataManager.npcStatModData[statModKey];
			if(statMods == null) {
				RxLog.Error("Invalid row requested from npc_stat_mods: " + statModKey, RxLog.ReportingMethod.LocalAndRemote, true, null);
				return;
			}
			
			CSVDataRow heroRow = GameDataManager.heroData[this.baseXMLName];
			
			// There are 6 stat mods we can apply to an NPC.
			for(int i = 1; i <= 6; ++i)
			{
				// Get the stat.  If we get an empty string it means no stat mod defined this slot (stat row)
				string token = heroRow.GetStringWithDefault("statMod" + i);
				if(token == string.Empty) {
					continue;
				}
				
				// Tokens without a difficulty prefix default to "med-"
				if (!token.Contains("-"))
				{
					token = "med-" + token;
				}
				// Parse the identifier from the cell
				int difficulty = 0;
				Character.StatType statType = Character.StatType.Power;
				// Names ending in Percent for power, armor and hp use formula 0, crit, amp, dodge
				// and speed use formula 1, and aimFlat uses formula 3; aimPercent throws, ending
				// the whole method.
				switch(token.Substring(token.IndexOf("-")+1)) {
				case "powerPercent":
					difficulty = 0;
					statType = Character.StatType.Power;
					break;
				case "armorPercent":
					difficulty = 0;
					statType = Character.StatType.Armor;
					break;
				case "hpPercent":
					difficulty = 0;
					statType = Character.StatType.HP;
					break;
				case "critPercent":
					difficulty = 1;
					statType = Character.StatType.Crit;
					break;
				case "ampPercent":
					difficulty = 1;
					statType = Character.StatType.Amp;
					break;
				case "dodgePercent":
					difficulty = 1;
					statType = Character.StatType.Dodge;
					break;
				case "aimPercent":
					difficulty = 1;
					statType = Character.StatType.Aim;
					throw new Exception("aimPercent is no longer a supported NPC stat mod type, use aimFlat instead");
				case "speedPercent":
					difficulty = 1;
					statType = Character.StatType.Speed;
					break;
				case "aimFlat":
					difficulty = 3;
					statType = Character.StatType.Aim;
					break;
				}

				// Get the stat mod modifier
				float statMod = statMods.GetFloatWithDefault(token, 0.0f);
				
				// Set the new stat value
				switch(difficulty) {
				// Formula 0 raises by a percentage: stat mod 20 turns a base of 1000 into 1200.
				// Formula 1 sets the base to that percentage of itself: 150 turns 0.1 into 0.15.
				case 0: // med enemy
					setStatBaseValue(statType, getStatValue(statType, true) * (1f + statMod/100f));
					break;
				case 1: // hard enemy
					setStatBaseValue(statType, getStatValue(statType, true) * statMod/100f);
					break;
				case 2:
					setStatBaseValue(statType, getStatValue(statType, true) * statMod);
					break;
				// Adds a flat amount in hundredths: a value of 5 adds 0.05.
				case 3:
					setStatBaseValue(statType, getStatValue(statType, true) + statMod/100f);
					break;
				case 4:
					setStatBaseValue(statType, getStatValue(statType, true) + statMod/100f);
					break;
				}
				
				// Keeps the current HP ratio after HP changes: with HPPercent 0.5 and a new base
				// HP of 1200, CurrentHP becomes 600.
				if (statType == StatType.HP) {
					float effectiveHP    =    getStatValue(StatType.HP, true);
					float hpPercent      =    getStatValue(StatType.HPPercent);
					float currentEffectiveHP = hpPercent*effectiveHP; 
					setStatBaseValue(StatType.CurrentHP, currentEffectiveHP);
				}
			}
		}
		
		/// <summary>
		/// Linear search by the ability's own indexID; returns null when none matches.
		/// </summary>
		public Ability getAbilityByIndexID(int indexID)
		{
			foreach(Ability a in this.abilities) {
				if(a.indexID == indexID) {
					return a;
				}
			}
			return null;
		}

		/// <summary>
		/// Indices past the end of the upgrade list count as zero upgrades.
		/// </summary>
		public int upgradesForAbilityByIndex(int index) {
			if(this.abilityUpgradeCount.Count <= index) {
				return 0;
			}
			return this.abilityUpgradeCount[index];
		}
		
		/// <summary>
		/// Stays at the -1 sentinel until SetNodeLevel is called, which makes applyNPCStatMods do
		/// nothing; clone copies the value.
		/// </summary>
		private int _nodeLevel = INVALID_NODE_LEVEL;
		private const int INVALID_NODE_LEVEL = -1;

		public void SetNodeLevel(int nodeLevel)
		{
			this._nodeLevel = nodeLevel;
		}

		/// <summary>
		/// Called by every factory. XML data is reloaded on the first call (no abilities yet), when
		/// ascension changes, or when an incoming ability upgrade differs; base stats are always
		/// recomputed, abilities always reloaded and HP always refilled.
		/// </summary>
		private void update(bool ascended, int newStars, long newXP, List<RxEquipment_EquipmentSlot> equippedSlots, List<int> abilityUpgrades, Dictionary<Character.StatType, int> statAscensions, bool isLocked, int newRank)
		{
			bool needsXMLUpdate = false;

			if(this.abilities.Count == 0) {
				needsXMLUpdate = true;
			}

			if(_isAscended != ascended) {
				// The localized name depends on ascension, so the cache is cleared to be rebuilt
				// on next read.
				m_localizedName = string.Empty;
				needsXMLUpdate = true;
			}
			this._isAscended = ascended;

			this.heroData = GameDataManager.heroData[baseXMLName];

			this.prevLevel = this.level;
			this.prevStars = this.stars;

			// Called so that we can save off our original level and stars for use with the level up screen
			this.xp = newXP;
			this.stars = newStars;

			this._isLocked = isLocked;

			this.rank = newRank;
			// Ranks below 1 are raised to 1.
			if(this.rank < 1) {
				this.rank = 1;
			}

			bool oldArtifactEquipped = artifactEquipped;

			// Must run after xp and stars are set, because base stats depend on level and the star
			// row.
			this.InitializeStats();
			
			// check abilityUpgradesCount to see if reload is needed or safe to skip
			if (abilityUpgrades != null && abilityUpgrades != this.abilityUpgradeCount)
			{
				// Now go through our abilitys and make sure we have a clean list
				for (int i = 0; i < abilityUpgrades.Count; i++)
				{
					if (this.abilityUpgradeCount.Count > i && this.abilityUpgradeCount[i] != abilityUpgrades[i])
					{
						needsXMLUpdate = true;
					}
				}

				if (needsXMLUpdate)
				{
					this.abilityUpgradeCount.Clear();

					for (int i = 0; i < abilityUpgrades.Count; i++)
					{
						this.abilityUpgradeCount.Add(abilityUpgrades[i]);
					}				
				}
			}			

			// A non-null dictionary replaces all counts; null keeps the existing ones.
			if (statAscensions != null)
			{
				this.statAscensionCount.Clear();

				foreach (StatType key in statAscensions.Keys)
				{
					this.statAscensionCount.Add(key, statAscensions[key]);
				}
			}

			if (needsXMLUpdate) {

				// xmlName picks the ascended definition when ascended and an ascended name exists;
				// the bundle column follows the same ascension choice.
				CharacterXML baseXMLn = GameDataManager.LoadXML<CharacterXML>(this.xmlName);

				string bundleKey = _isAscended == true ? "bundleAscended" : "bundle";
				bundle = heroData.GetStringWithDefault(bundleKey, string.Empty);

				if(baseXMLn.AttachParent != null) {
					this.attachParent = baseXMLn.AttachParent;
					this.attachParentLocator = baseXMLn.AttachParentLocator;
				}
				approachUsesRootPos = baseXMLn.ApproachUsesRootPos;			

				this.vfxScale = baseXMLn.VFXScale;
				this.showBillboardArrow = baseXMLn.BillboardArrow;

				if(!string.IsNullOrEmpty(baseXMLn.RecoilAnimName)) {
					this.recoilAnimName = baseXMLn.RecoilAnimName;
				}

				if(!string.IsNullOrEmpty(baseXMLn.RecoilParentName)) {
					this.recoilParentName = baseXMLn.RecoilParentName;
				}

				// Enum.Parse is case sensitive on member names and throws for unknown text; an
				// absent column gives hero.
				this.characterType = (CharacterType)Enum.Parse(typeof(CharacterType), heroData.GetStringWithDefault("characterType", "hero"));

				this.billboardOffset = baseXMLn.BillboardOffset;
				if(baseXMLn.BillboardLocator != AbilityHitData.Locator.none) {
					this.billboardLocator = baseXMLn.BillboardLocator;
				}

				// Load and the values from the base definition
				this.persistentVFXData.Clear();
				if(!baseXMLn.PersistentVFX.IsNull()) {
					foreach(PersistentVFXDataBlock data in baseXMLn.PersistentVFX) {
						this.persistentVFXData.Add(data);
					}
				}

				// Load the animations
				this.animationDataByName.Clear();
				if(!baseXMLn.AnimationEntries.IsNull()) {
					foreach(CharacterXML.AnimationEntry ae in baseXMLn.AnimationEntries) {
						this.animationDataByName.Add(ae.Name, ae);
					}
				}

				if(!baseXMLn.AI.IsNull() && baseXMLn.AI.states.GetCount() > 0) {
					this.characterAI = baseXMLn.AI;
					this.characterAI.currentState = this.characterAI.states[0];
				}
			}

			// Now load up the equipped items
			if(equippedSlots != null) {
				Dictionary<RxEquipment_SlotType, RxGukey> slots = new Dictionary<RxEquipment_SlotType,RxGukey>();
				foreach(RxEquipment_EquipmentSlot slot in equippedSlots) {
					slots[slot.slotType] = slot.itemID;
				}
				foreach (RxEquipment_SlotType slot in Enum.GetValues(typeof(RxEquipment_SlotType)))
				{
					if (slots.ContainsKey(slot) && slots[slot] != default(RxGukey) && !NotOwnedByLocalPlayer)
					{
						Equipment e = ClientAccountData.LocalPlayer.getEquipmentByID(slots[slot]);
						if (e.artifactKey != string.Empty) {
							artifactEquipped = true;
						}

						this.equipEquipment(e, slot, false);
					} else {
						// If we don't have the slot defined in the list, make sure it's an empty slot
						this.equipEquipment(null, slot, false);
					}
				}
			}

			// Base stats are recomputed a second time when the equipment loop changed
			// artifactEquipped.
			if (oldArtifactEquipped != artifactEquipped) {
				this.InitializeStats();
			}

			// The ability reload also runs refreshSetBonuses, and the refill sets CurrentHP to the
			// full computed HP after all modifiers.
			this.reloadAbilities();
			this.setCurrentHP(this.getStatValue(StatType.HP));
		}

		/// <summary>
		/// Numbering is positional: definition abilities take indices 0..n-1, then each equipped
		/// item adds its own ability followed by its jewels' abilities. With four definition
		/// abilities, the first equipment ability becomes index 4 at upgrade level item level minus
		/// one.
		/// </summary>
		public void reloadAbilities()
		{
			// init base xml data
			CharacterXML baseXMLn = GameDataManager.LoadXML<CharacterXML>(this.xmlName);

			int abilityIndex = 0;
			this.abilities.Clear();
			this.passives.Clear();
			// Add in the base definition's abilitys
			if(!baseXMLn.Abilities.IsNull()) {
				foreach(AbilityXML characterAbilityXML in baseXMLn.Abilities) {
					// Load any external ref abilitys as if they are straight defined in the character XML
					AbilityXML externalAbilityXML = characterAbilityXML;
					// An external reference replaces the inline entry with the referenced ability
					// file, loaded as though it were written in the definition.
					if(characterAbilityXML.ExternalRef != null) {
						externalAbilityXML = GameDataManager.LoadXML<AbilityXML>(characterAbilityXML.ExternalRef);
					}
					this.addAbility(externalAbilityXML, abilityIndex);
					abilityIndex++;
				}
			}
			
			// Now add in the equipment abilities
			foreach (Equipment e in equipment) {
				if(e != null && !e.abilityKey.IsNullOrEmpty()) {
					AbilityXML eAbility = GameDataManager.LoadXML<AbilityXML>(e.abilityKey);
					if(eAbility != null) {
						int eAbilityLevel = e.level-1;
						addAbility(eAbility, abilityIndex, eAbilityLevel, Ability.Source.Equipment, e.stars);
						abilityIndex++;
					}
				}
				
				if (e == null) {
					continue;
				}
				foreach (JewelSlot slot in e.jewelSlots)
				{
					if (slot.jewel != null)
					{
						Jewel j = slot.jewel;
						if (j != null && !j.abilityKey.IsNullOrEmpty())
						{
							AbilityXML eAbility = GameDataManager.LoadXML<AbilityXML>(j.abilityKey);
							if(eAbility != null) {
								int eAbilityLevel = j.level-1;
								addAbility(eAbility, abilityIndex, eAbilityLevel, Ability.Source.Jewel, j.stars);
								abilityIndex++;
							}
						}
					}
				}
			}
			
			// Must follow the ability rebuild because it appends set-bonus passives to the freshly
			// cleared passives list.
			this.refreshSetBonuses();
		}

		/// <summary>
		/// An upgradeCount below zero means look the count up by index in abilityUpgradeCount.
		/// Construction failures are logged with the character and ability names and rethrown.
		/// </summary>
		protected void addAbility(AbilityXML abilityXML, int index, int upgradeCount = -1, Ability.Source src = Ability.Source.Xml, int sourceStars = 1)
		{
			Ability ability;
			try {
				if (upgradeCount < 0) {
					upgradeCount = this.upgradesForAbilityByIndex(index);
				}
				ability = new Ability(abilityXML, this, upgradeCount, index);
			} catch(Exception e) {
				RxLog.Error("Unable to create ability for character", RxLog.ReportingMethod.LocalAndRemote, new Dictionary<string, string>() { {"characterXMLName", this.xmlName} , {"ability", abilityXML.Name} });
				throw e;
			}
			ability.source = src;
			ability.sourceStars = sourceStars;
			this.abilities.Add(ability);
			// Abilities with passive effects sit in both lists; missionBegin and stageBegin check
			// for this so they are not notified twice.
			if (ability.passiveEffects.Count > 0) {
				this.passives.Add(ability);
			}
		}

		/// <summary>
		/// Returns the live list, so changes by callers affect stat calculation directly.
		/// </summary>
		public List<Equipment> GetEquipment()
		{
			return equipment;
		}

		public List<Ability> getEquipmentAbilities()
		{
			return getAbilitiesForSource(Ability.Source.Equipment);
		}
		
		public List<Ability> getJewelAbilities()
		{
			return getAbilitiesForSource(Ability.Source.Jewel);
		}

		/// <summary>
		/// Scans abilities and then passives; since an ability with passive effects is in both, it
		/// is returned twice.
		/// </summary>
		public List<Ability> getAbilitiesForSource(Ability.Source src)
		{
			List<Ability> sources = new List<Ability>();
			foreach(Ability a in this.abilities) {
				if(a.source == src) {
					sources.Add(a);
				}
			}
			foreach(Ability a in this.passives) {
				if(a.source == src) {
					sources.Add(a);
				}
			}
			return sources;
		}

		/// <summary>
		/// Looks for a leader-only ability from the definition; a match in passives replaces one
		/// found in abilities.
		/// </summary>
		public Ability getLeaderAbility()
		{
			Ability leaderAbility = null;
			foreach(Ability a in this.abilities) {
				if(a.leaderOnly && a.source == Ability.Source.Xml) {
					leaderAbility = a;
					break;
				}
			}
			foreach(Ability a in this.passives) {
				if(a.leaderOnly && a.source == Ability.Source.Xml) {
					leaderAbility = a;
					break;
				}
			}
			return leaderAbility;
		}

		/// <summary>
		/// Updates xp, recomputes level-based base stats and refills HP; abilities and equipment
		/// are untouched.
		/// </summary>
		public void updateFromServerXpMessage(RxHero_XpUpdateMessage msg)
		{
			xp = msg.newXp;
			this.InitializeStats();
			this.setCurrentHP(this.getStatValue(StatType.HP));
		}

		
		public string xmlName
		{
			get {
				// Non-bronze ascended heroes use the ascendedXmlName column; everything else uses
				// the base name.
				string ascendedName = this.ascendedXmlName;
				string retVal = this.baseXMLName;
				if (this.isAscended && !this.isBronzeHero) {
					retVal = ascendedName;
				}
				return retVal;
			}
		}
		
		/// <summary>
		/// Only these eleven stats get values from the tables; stats such as Aim, CritResist or
		/// Initiative keep whatever was last stored.
		/// </summary>
		protected void InitializeStats()
		{
			this.setStatBaseValue(StatType.Power, this.getBaseStatValueForStatType(StatType.Power));
			this.setStatBaseValue(StatType.Armor, this.getBaseStatValueForStatType(StatType.Armor));
			this.setStatBaseValue(StatType.HP, this.getBaseStatValueForStatType(StatType.HP));
			this.setStatBaseValue(StatType.PowerScore, this.getBaseStatValueForStatType(StatType.PowerScore));
			this.setStatBaseValue(StatType.Speed, this.getBaseStatValueForStatType(StatType.Speed));
			this.setStatBaseValue(StatType.Crit, this.getBaseStatValueForStatType(StatType.Crit));
			this.setStatBaseValue(StatType.Amp, this.getBaseStatValueForStatType(StatType.Amp));
			this.setStatBaseValue(StatType.Dodge, this.getBaseStatValueForStatType(StatType.Dodge));
			this.setStatBaseValue(StatType.AllDamage, this.getBaseStatValueForStatType(StatType.AllDamage));
			this.setStatBaseValue(StatType.HealingReceivedBoost, this.getBaseStatValueForStatType(StatType.HealingReceivedBoost));
			this.setStatBaseValue(StatType.HealingOutputBoost, this.getBaseStatValueForStatType(StatType.HealingOutputBoost));
		}

		public void equipEquipment(Equipment equipment, RxEquipment_SlotType slot, bool shouldReloadAbilities = true)
		{
			// SetEquipmentWithSlot places the item (or null) in the list position for that slot.
			this.equipment.SetEquipmentWithSlot(slot, equipment);

			if(shouldReloadAbilities) {
				// Reloads when the slot was emptied or the new item carries an ability key; an
				// item with no ability key does not trigger a reload.
				if(equipment == null || equipment.abilityKey != null && equipment.abilityKey != string.Empty) {
					this.reloadAbilities();
				}
			}
		}

		public Equipment getEquipmentInSlot(RxEquipment_SlotType slot)
		{
			return this.equipment.GetEquipmentWithSlot(slot);
		}

		public int getAscensionLevelForStat(StatType statType)
		{
			// Stats never ascended report level 0.
			if (this.statAscensionCount.ContainsKey(statType)) {
				return this.statAscensionCount[statType];
			}

			return 0;
		}

		public int getMaxAscensionLevelForStat(StatType statType)
		{
			// The cap comes from the local player's MaxAscensionLevel perk and is the same for
			// every stat.
			return (int)ClientAccountData.LocalPlayer.perkManager.getPerkData(RxAccount_PerkType.MaxAscensionLevel);
		}

		public int level
		{
			// Uses the cached lookup in levelForXP, so repeated reads at the same xp skip the
			// table scan.
			get { return this.levelForXP(this.xp); }
		}

		public void setCurrentHP(float value)
		{
			// HP is clamped from 0 to max
			stats[StatType.CurrentHP].setBaseValue(Math.Max(0,Math.Min(value, this.stats[StatType.HP].getValue())));
			stats[StatType.HPPercent].setBaseValue(getStatValue(StatType.CurrentHP) / getStatValue(StatType.HP));
			stats[StatType.HPPercentLost].setBaseValue(getStatValue(StatType.DamageTaken) / getStatValue(StatType.HP));
		}

		/// <summary>
		/// Last xp value and the level computed for it; levelForXP rescans only when asked about a
		/// different xp.
		/// </summary>
		private long _lastKnownXpAtLevelCalc = 0;
		private int _lastKnownLevelAtCalc = 1;		

		protected int levelForXP(long xp)
		{
			// Scans levels 2..max_hero_level (default 200) and keeps the highest one whose
			// required xp is at most xp. If levels 2 and 3 need 100 and 250, xp 249 gives level 2;
			// a missing table entry returns long.MaxValue and stops the scan.
			int retVal = _lastKnownLevelAtCalc;
			if (_lastKnownXpAtLevelCalc != xp) {				
				_lastKnownXpAtLevelCalc = xp;
				retVal = _lastKnownLevelAtCalc = 1;
				int maxLevel = GameDataManager.gameDefs.GetInt("max_hero_level", 200);
				for (int i = 2; i <= maxLevel; ++i) {
					if (xp < xpRequiredForLevelAtStars(i, stars)) {
						break;
					}
					retVal = _lastKnownLevelAtCalc = i;
				}
			}
			return retVal;
		}

		/// <summary>
		/// Total XP required to reach a level at the given number of stars
		/// </summary>
		/// <returns>
		/// The XP required, or long.MaxValue if unknown.
		/// </returns>
		/// <param name='level'>
		/// Level.
		/// </param>
		/// <param name='stars'>
		/// Stars.
		/// </param>
		public static long xpRequiredForLevelAtStars(int level, int stars){
			// Level 0 needs no xp.
			if (level == 0) return 0L;
			// Use cached data
			if(!GameDataManager.heroLevelXPRequired.ContainsKey(Character.xpKeyForLevelAndStars(level, stars))) {
				RxLog.Warning("Unable to find xpRequired for Lvl and Stars", RxLog.ReportingMethod.LocalAndRemote, new Dictionary<string, string>() { {"level", level.ToString()} , {"star", stars.ToString()} });
				return long.MaxValue;
			} else {
				return GameDataManager.heroLevelXPRequired[Character.xpKeyForLevelAndStars(level, stars)];
			}
		}

		/// <summary>
		/// Get the max level for Stars
		/// </summary>
		/// <returns>
		/// The max level for stars.
		/// </returns>
		/// <param name='stars'>
		/// Stars.
		/// </param>
		public static int GetMaxLevelForStars(int stars)
		{
			// Returns 0 when the star row lacks a maxLevel column.
			return GameDataManager.heroStarsData[stars].GetIntWithDefault("maxLevel", 0);
		}

		// **** WARNING ****
		// THIS STRING IS CACHED, IF YOU CHANGE IT EXPECT BAD THINGS
		public static string xpKeyForLevelAndStars(int level, int stars)
		{
			// The same key format indexes heroLevelXPRequired and heroLevelsData.
			return string.Format("{0}_{1}", stars, level);
		}


		public static int GetMaxStars()
		{
			// Reads starCount from the row at position Count - 1 of the star table.
			return GameDataManager.heroStarsData[GameDataManager.heroStarsData.Count - 1].GetIntWithDefault("starCount", 0);
		}
		
		static Dictionary<string, Element> _stringToElement = new Dictionary<string, Element>();
		static Dictionary<Element, string> _elementToString = new Dictionary<Element, string>(new ElementComparer());
		
		static Dictionary<string, Faction> _stringToFaction = new Dictionary<string, Faction>();
		static Dictionary<Faction, string> _factionToString = new Dictionary<Faction, string>(new FactionComparer());

		#region String conversion

		/// <summary>
		/// Builds the element and faction maps from each member's XmlEnum name; a member without
		/// that attribute would fail at attribs[0].
		/// </summary>
		static Character()
		{
			foreach(Element e in Enum.GetValues(typeof(Element))) {
				FieldInfo fieldInfo = typeof(Element).GetField(e.ToString());
				XmlEnumAttribute[] attribs = fieldInfo.GetCustomAttributes(typeof(XmlEnumAttribute), false) as XmlEnumAttribute[];
				_stringToElement.Add(attribs[0].Name, e);
				_elementToString.Add(e, attribs[0].Name);
			}
			
			foreach(Faction e in Enum.GetValues(typeof(Faction))) {
				FieldInfo fieldInfo = typeof(Faction).GetField(e.ToString());
				XmlEnumAttribute[] attribs = fieldInfo.GetCustomAttributes(typeof(XmlEnumAttribute), false) as XmlEnumAttribute[];
				_stringToFaction.Add(attribs[0].Name, e);
				_factionToString.Add(e, attribs[0].Name);
			}
			// NOTE:  An empty faction string also maps to Faction.None
			_stringToFaction.Add(string.Empty, Faction.None);
		}

		public static string stringFromElement(Element element)
		{
			string retVal;
			if (_elementToString.TryGetValue(element, out retVal))
			{
				return retVal;
			}
			throw new System.Exception("stringFromElement got invalid element: " + element);
		}
		
		public static Element elementFromString(string name)
		{
			Element retVal;
			// Input is lower-cased first, so "Fire" and "fire" both give Fire; unknown names
			// throw.
			if (_stringToElement.TryGetValue(name.ToLower(), out retVal))
			{
				return retVal;
			}
			throw new System.Exception("elementFromString got invalid string: " + name);
		}

		public static Faction factionFromString(String name)
		{
			Faction retVal = Faction.None;
			// Lower-cased like elementFromString; the empty string is accepted as None.
			if (!_stringToFaction.TryGetValue(name.ToLower(), out retVal))
			{
				throw new System.Exception("factionFromString got invalid string: " + name);
			}
			return retVal;
		}

		protected static Dictionary<string, StatType> _stringToStatType;
		protected static Dictionary<StatType, string> _statTypeToString;

		private static void initStatTypes()
		{
			// Built lazily on first use. Keys are the XmlEnum names exactly, and
			// statTypeFromString does not lower-case, so "powerScore" must match its capitals.
			if (_stringToStatType == null || _statTypeToString == null) {
				_stringToStatType = new Dictionary<string, StatType>();
				_statTypeToString = new Dictionary<StatType, string>();
				foreach(StatType e in Enum.GetValues(typeof(StatType))) {
					FieldInfo fieldInfo = typeof(StatType).GetField(e.ToString());
					XmlEnumAttribute[] attribs = fieldInfo.GetCustomAttributes(typeof(XmlEnumAttribute), false) as XmlEnumAttribute[];

					_stringToStatType.Add(attribs[0].Name, e);
					_statTypeToString.Add(e, attribs[0].Name);
				}
			}
		}
		public static StatType statTypeFromString(string str)
		{
			initStatTypes();

			// Null or empty input yields None instead of throwing.
			if (string.IsNullOrEmpty(str)) {
				return StatType.None;
			}

			StatType retVal;
			if (_stringToStatType.TryGetValue(str, out retVal))
			{
				return retVal;
			}
			throw new Exception("statTypeFromString got invalid string: " + str);
		}
		
		public static string statTypeToString(StatType statType)
		{
			initStatTypes();

			string retVal;
			if (_statTypeToString.TryGetValue(statType, out retVal))
			{
				return retVal;
			}
			throw new Exception("statTypeToString got invalid StatType: " + statType);
		}

		#endregion

		public static bool isStatPercentage(StatType statType)
		{
			// Only these five stats are flat amounts; every other type, None included, is treated
			// as a fraction by the artifact and ascension math.
			switch (statType)
			{
				case StatType.Power:
				case StatType.Armor:
				case StatType.HP:
				case StatType.Speed:
				case StatType.PowerScore:
					return false;
				default: 
					return true;
			}
		}

		public static string StatNameStringIDFromStatType(StatType statType)
		{
			// Uses the C# member name, not the XML name: CritResist gives "statname_CritResist".
			return "statname_"+statType.ToString();
		}

		public float getStatValue(StatType stat, bool baseOnly = false, bool ignoreArtifactBonuses = false)
		{
			// baseOnly returns the stored base (optionally without artifact bonus) instead of the
			// full modifier chain; a type not in stats gives 0.
			if (this.stats.ContainsKey(stat))
			{
				if(!baseOnly) {
					return this.stats[stat].getValue();
				} else {
					return this.stats[stat].getBaseValue(ignoreArtifactBonuses);
				}
			}
			return 0;
		}

		public float getStatDamage(StatType stat)
		{
			if (this.stats.ContainsKey(stat)) {
				return this.stats[stat].getStatDamage();
			}
			return 0;
		}

		public void setStatBaseValue(StatType stat, float val)
		{
			// Types not in stats are ignored without error.
			if (this.stats.ContainsKey(stat))
			{
				this.stats[stat].setBaseValue(val);
			}
		}

		public Stat getStatByType(StatType statType)
		{
			// Uses the indexer, so a type not in stats throws.
			return this.stats[statType];
		}
		#region Effects

		/// <summary>
		/// Kept sorted by sortEffects each time effectsDirty runs, so getEffectOfType finds the
		/// highest-priority match first.
		/// </summary>
		public List<CombatEffect> effects = new List<CombatEffect>();
		/// <summary>
		/// Held until resurrect, which starts them and moves them into effects.
		/// </summary>
		public List<CombatEffect> postResurrectEffects = new List<CombatEffect>();
		/// <summary>
		/// Given a new GUID each time effectsDirty runs or checkDamage sees the damage changed, so
		/// readers can detect a change by comparison.
		/// </summary>
		public string effectsSig = string.Empty;
		/// <summary>
		/// Effects waiting for this character's next regular turn start.
		/// </summary>
		private List<CombatEffect> queuedEffects = new List<CombatEffect>();
		/// <summary>
		/// While effectsLocked is true, effectsDirty leaves expired effects in place and sets
		/// delayedDirty; checkDelayedDirty then repeats the cleanup once the lock is released.
		/// </summary>
		private bool effectsLocked = false;
		private bool delayedDirty = false;
		public bool isSilenced = false;
		public string localizedClassName
		{
			get
			{
				string centralizedValue = null;
				string unresolvedString = this.heroData.GetStringWithDefault("className");
				// Null when the hero row has no className.
				if (unresolvedString.NonNull())
				{
					centralizedValue = GameDataManager.getLocalizedString(unresolvedString);
				}

				return centralizedValue;
			}
		}

		// Sorts effects by priority (highest first), then by type
		private int sortEffects(CombatEffect p1, CombatEffect p2) {
			// Higher priority first, then lower type value, then hash code: priority 5 comes
			// before 2. The hash code tie-break depends on the object instances.
			if(p1.priority != p2.priority) {
				return p2.priority.CompareTo(p1.priority);
			}
			if(p1.type != p2.type) {
				return p1.type.CompareTo(p2.type);
			}
			return p1.GetHashCode().CompareTo(p2.GetHashCode());
		}

		/// <summary>
		/// Whether stun or sleep was present is captured before expired effects are removed, so the
		/// stun-clear event is queued only when one of them actually ended here.
		/// </summary>
		public void effectsDirty(MissionInstance mission, AnimationSequenceItem seq)
		{
			isSilenced = false;
			bool wasStunedOrSleeping = (this.hasEffectOfType(CombatEffect.EffectType.Stun) == true ||
			                            this.hasEffectOfType(CombatEffect.EffectType.Sleep) == true);
			for (int i=0; i<effects.Count;)
			{
				CombatEffect eff = effects[i];
				if (eff.duration <= 0) {
					// Removal would disturb a loop walking effects, so the expired entry is
					// skipped and the cleanup is deferred.
					if (effectsLocked) {
						delayedDirty = true;
						i++;
						continue;
					}
					// Finishing happens before removal and is passed true as its last argument.
					eff.finish(mission, seq, null, true);
					effects.RemoveAt(i);
				} else {
					i++;
					if (eff.type == CombatEffect.EffectType.Silence) {
						isSilenced = true;
					}
				}
			}
			// effect order determines if some are consumed or not
			effects.Sort(sortEffects);
			effectsSig = System.Guid.NewGuid().ToString();
			bool eliminate_same_effect_update = false;
			// When the game def is on and the list equals the last snapshot, no update event is
			// queued and the snapshot is kept.
			if (GameDataManager.gameDefs.GetBoolWithDefault("eliminate_same_effect_update_replays", false))
			{
				eliminate_same_effect_update = eliminate_same_effect_update || RxExtensions.SameAsOther(last_updateEffects, effects);
			}
			
			if (!eliminate_same_effect_update)
			{
				last_updateEffects = new List<CombatEffect>(effects);
				seq.addEffect(new EffectSequence_UpdateEffects(this));
			}

			bool isStunedOrSleeping = (this.hasEffectOfType(CombatEffect.EffectType.Stun) == true ||
			                           this.hasEffectOfType(CombatEffect.EffectType.Sleep) == true);

			if(wasStunedOrSleeping && !isStunedOrSleeping)
			{
				EffectSequence_SetStunned clearStunEffect = new EffectSequence_SetStunned(this.uniqueID, false);
				seq.addEffect(clearStunEffect);
			}
		}

		public int naturalStars
		{
			get
			{
				// Defaults to 1; used for the base stat row and the power score row.
				return heroData.GetIntWithDefault("natStars", 1);
			}
		}

		public string ascendedXmlName
		{
			get
			{
				return this.heroData.GetStringWithDefault("ascendedXmlName");
			}
		}

		public bool isBronzeHero
		{
			get
			{
				// A hero with no ascended XML name counts as bronze and cannot ascend.
				return string.IsNullOrEmpty(ascendedXmlName);
			}
		}

		public Color getStarsColor()
		{
			// Bronze is checked before ascension.
			if (isBronzeHero)
			{
				return Character.BRONZE_COLOR;
			}
			else if (isAscended)
			{
				return Character.GOLD_COLOR;
			}
			return Character.SILVER_COLOR;
		}

		public bool IsLocked
		{
			get
			{
				return _isLocked;
			}
		}

		public bool isAscended
		{
			get {
				return this._isAscended;
			}
		}

		public bool canBeAscended 
		{ 
			get { return !isBronzeHero && !isAscended; }
		}

		public bool CanLocalPlayerAffordAscension
		{
			get
			{
				// Uses the first row of the hero's ascension cost table; every currency pair must
				// be affordable, and an empty cost list counts as affordable.
				bool isAffordable = true;

				string costType = GameDataManager.heroData[baseXMLName].GetStringWithDefault("ascensionCostTable");
				CSVDataRow costTableData = GameDataManager.statAscensionCosts[costType][0];

				List<RxCurrency_Pair> costList = GameDataManager.getCurrencyPairsFromString(costTableData.GetStringWithDefault("cost"));

				foreach(var pair in costList)
				{
					if (ClientAccountData.LocalPlayer.currency.CanAffordCurrencyPair(pair) == false)
					{
						isAffordable = false;
						break;
					}
				}

				return isAffordable;
			}
		}

		public void clearEffects(MissionInstance mission, AnimationSequenceItem seqItem, bool allowBuffsToStay = false)
		{
			// Non-persistent effects are removed directly, without finish; with allowBuffsToStay,
			// positive-polarity effects stay. The effectsDirty call afterwards finishes and
			// removes any remaining expired ones.
			for (int i = 0; i < effects.Count;) {
				if (!(effects[i].persistent)) {
					if(allowBuffsToStay == true && CombatEffect.getEffectPolarity(effects[i].type) == CombatEffect.EffectPolarity.Positive) {
						++i;
					} else {
						effects.RemoveAt(i);
					}
				} else {
					++i;
				}
			}
			this.effectsDirty(mission, seqItem);
		}

		#endregion

		#region Name

		public string getName(bool forceAscended = false, bool forceUnascended = false)
		{
			string retVal = null;
			// Non-ascended heroes, or forceUnascended, get the plain heroName key; ascended ones
			// get heroName, underscore, lower-case element and "_a", e.g. "X_water_a".
			if (forceUnascended || isAscended == false) {
				retVal = this.heroData.GetStringWithDefault("heroName", unknownHeroName);
			} else if (isAscended || forceAscended) {
				retVal  = this.heroData.GetStringWithDefault("heroName", unknownHeroName) + "_"+element.ToString().ToLower() + "_a";
			} else {
				retVal = this.heroData.GetStringWithDefault("heroName", unknownHeroName);
			}
			return retVal;
		}

		public string localizedName {
			get {
				// Cached after the first lookup; update clears it when ascension changes.
				if (m_localizedName.IsNullOrEmpty()) {
					m_localizedName = GameDataManager.getLocalizedString(this.getName());
				}
				return m_localizedName;
			}
		}
		const string unknownHeroName = "unknown_hero_name";
		#endregion

		public bool actionAllowed(MissionInstance mission, AnimationSequenceItem seqItem, out CombatEffect denier)
		{
			denier = null;
			// Dead characters are refused with a null denier.
			if (this.hp <= 0) {
				return false;
			}
			bool retVal = true;
			// The first effect whose turnAllowed returns false becomes the denier and stops the
			// scan.
			effectsLocked = true;
			for (int i = 0; i<effects.Count; ++i)
			{
				CombatEffect eff = effects[i];
				if(!eff.turnAllowed(mission, seqItem)) {
					retVal = false;
					denier = eff;
					break;
				}
			}
			effectsLocked = false;
			checkDelayedDirty(mission, seqItem);
			return retVal;
		}


		public int getLevelAfterAddingXp(int addedXp, out long expAfterLevel)
		{
			int maxLevel = GetMaxLevelForStars(this.stars);
			// Xp is capped at the requirement for the star count's maximum level; leftover xp is
			// measured from the new level's requirement. With the cap at 5000, xp 4800 plus 500
			// gives the max level and 0 leftover.
			long newXP = System.Math.Min(xpRequiredForLevelAtStars(maxLevel, this.stars), (this.xp + addedXp));

			// This call also overwrites the level cache with the hypothetical xp; the level
			// property rescans on its next read.
			int newLevel = levelForXP(newXP);
			expAfterLevel = newXP - xpRequiredForLevelAtStars(newLevel, this.stars);
			return newLevel;
		}

		public int GetLevelForXp(int xp)
		{
			int maxLevel = GetMaxLevelForStars(this.stars);

			// Same capping as getLevelAfterAddingXp, without the leftover output.
			long newXP = System.Math.Min(xpRequiredForLevelAtStars(maxLevel, this.stars), xp);
			int newLevel = levelForXP(newXP);

			return newLevel;
		}

		public bool isLevelMaxLevel(int lvl)
		{
			return lvl >= GetMaxLevelForStars(this.stars);
		}
		
		public bool isMaxLevel()
		{
			return this.level >= GetMaxLevelForStars(this.stars);
		}

		public bool isMaxStar()
		{
			return this.stars >= GetMaxStars();
		}

		public bool isMaxRank()
		{
			// The maximum comes from the max_hero_rank game def.
			if(this.rank >= Character.getMaxRank()) {
				return true;
			}

			return false;
		}

		static public int getMaxRank()
		{
			return GameDataManager.gameDefs.GetInt("max_hero_rank");
		}

		public bool isMaxSkilled()
		{
			// Checks every ability index, equipment ones included; indices past the end of
			// abilityUpgradeCount count as maxed.
			for (int i = 0; i < this.abilities.Count; ++i)
			{
				if (!this.isMaxSkilled(i))
				{
					return false;
				}
			}
			return true;
		}

		public bool isMaxSkilled(int abilityIndex)
		{
			if (this.abilityUpgradeCount.Count > abilityIndex )
			{
				var upgradeCount = this.GetMaxAbilityUpgrades(abilityIndex);
				if ( upgradeCount > this.abilityUpgradeCount[abilityIndex])
				{
					return false;
				}
			}
			return true;
		}

		public int GetCurrentAbilityUpgrades()
		{
			int numUpgrades = 0;
			for (var i = 0; i < this.abilities.Count; ++i)
			{
				var ability = this.abilities[i];
				// Only definition abilities count, matched by their position in abilities;
				// positions with no stored count add 0.
				if (ability != null && ability.source == Ability.Source.Xml )
				{
					numUpgrades += i < this.abilityUpgradeCount.Count? this.abilityUpgradeCount[i] : 0;
				}
			}
			return numUpgrades;
		}

		public int GetTotalAbilityUpgrades() 
		{
			int total = 0;

			for (var i = 0; i < this.abilities.Count; ++i)
			{
				var ability = this.abilities[i];
				if (ability != null && ability.source == Ability.Source.Xml )
				{
				  total += this.GetMaxAbilityUpgrades(i);
				}
			}
			return total;
		}

		/// <summary>
		/// Total upgrades allowed for a specific Ability in this character
		/// </summary>
		/// <returns>
		/// The max ability upgrades.
		/// </returns>
		public int GetMaxAbilityUpgrades(int abilityIndex)
		{
			if (_isAscended) {
				// Column names use a one-based index and an "A" suffix when ascended: index 0 on
				// an ascended hero reads "ability1upgradesA"; missing columns allow 0 upgrades.
				return GameDataManager.heroData[baseXMLName].GetIntWithDefault("ability"+(abilityIndex+1)+"upgradesA", 0);
			}
			return GameDataManager.heroData[baseXMLName].GetIntWithDefault("ability"+(abilityIndex+1)+"upgrades", 0);
		}

		// how much xp will the hero need at the next level? 
		// returns 0 if hero is already at max
		public long getXpMaxForCurrentLevel()
		{
			long expMax = 0L;
			// Returns the total xp required for the next level, not the xp still missing; 0 at max
			// level.
			if (!isMaxLevel()) {
				expMax = xpRequiredForLevelAtStars(level + 1, stars);
			}
			return expMax; // (expMax - xp) << how much xp left until next level
		}

		protected CSVDataRow heroLevelsData {
			// Row for the current stars and level, keyed the same way as the xp table.
			get { return GameDataManager.heroLevelsData[Character.xpKeyForLevelAndStars(level, stars)]; }
		}

		public int GetSacrificeXP(float bonus)
		{
			int sacrificeXp = 0;
				// The level row's sacrificeXp is multiplied by the hero's fusion bonus plus the
				// caller's bonus and rounded: 300 × (1.0 + 0.5) gives 450. Missing columns are
				// logged locally.
				if (!heroLevelsData.TryGetIntValue("sacrificeXp", out sacrificeXp)) {
					RxLog.Error("missing sacrificeXp entry hero @" + xmlName + " " + stars + "*" + level, RxLog.ReportingMethod.LocalOnly, true, null);
				} else {
					float fusionXpBonus = 1.0f;
					if (isAscended) {
						if (!heroData.TryGetFloatValue("ascendedFusionXpBonus", out fusionXpBonus)) {
							RxLog.Error("missing fusionXpBonus entry for ascended hero @" + xmlName + " " + stars + "*" + level, RxLog.ReportingMethod.LocalOnly, true, null);
						}
					} else if (!heroData.TryGetFloatValue("fusionXpBonus", out fusionXpBonus)) {
						RxLog.Error("missing fusionXpBonus entry for hero @" + xmlName + " " + stars + "*" + level, RxLog.ReportingMethod.LocalOnly, true, null);
					}
					sacrificeXp = (int)Math.Round(sacrificeXp * (fusionXpBonus + bonus));
				}

			return sacrificeXp;
		}

		public bool isXpHero 
		{ 
			get { return this.heroData.GetBoolWithDefault("xpHero", false); }
		}

		public bool isEvoHero 
		{ 
			get { return this.heroData.GetBoolWithDefault("evoHero", false); }
		}

		public bool isSkillHero 
		{ 
			get { return this.heroData.GetBoolWithDefault("skillHero", false); }
		}

		public bool isRankHero 
		{ 
			get { return this.heroData.GetBoolWithDefault("rankHero", false); }
		}

		public bool isCombatHero
		{
			// A hero is a combat hero only when none of the four material flags is set.
			get { return !isXpHero && !isEvoHero && !isSkillHero && !isRankHero; }
		}

		public bool IsCollectible()
		{
			var heroData = GameDataManager.heroData[baseXMLName];
			// The column may hold a boolean or a timespan start; a missing column means false.
			return ClientAccountData.IsAfterOrAtEarliestTimespanStartOrBoolean(heroData.GetStringWithDefault("collectibleTimespanStartOrBool", "false"));
		}

		public bool IsReleased()
		{
			var heroData = GameDataManager.heroData[baseXMLName];
			return ClientAccountData.IsAfterOrAtEarliestTimespanStartOrBoolean(heroData.GetStringWithDefault("releasedTimespanStartOrBool", "false"));
		}

		public bool isSameElementAsHero(Character hero)
		{
			return hero.element.Equals(element);
		}

		public int sacrificeXPFusingIntoHero(Character hero, float bonus)
		{
			int sacrificeXp = GetSacrificeXP(bonus);
			// Same-element XP heroes get the additional sameElementNonBattleHeroFusionBonus
			// multiplier, rounded again.
			if (isXpHero && hero.NonNull() && isSameElementAsHero(hero))
			{
				sacrificeXp = (int)Math.Round(sacrificeXp * GameDataManager.gameDefs.GetFloat("sameElementNonBattleHeroFusionBonus"));
			}
			return sacrificeXp;
		}

		public string GetTelemetryContextString()
		{
			// Comma-separated xml name, stars and level, e.g. "name,4,27".
			return xmlName + "," + stars.ToString() + "," + level.ToString();
		}

		public void missionBegin(MissionInstance mission, AbilityActivationRestriction.AreaRestriction area, Team team, AnimationSequenceItem seqItem)
		{
			// Every mission starts at full computed HP.
			this.setCurrentHP(this.getStatValue(StatType.HP));

			// Let abilitys reset their global attributes
			foreach(Ability a in this.abilities) {
				a.missionBegin(mission, area, team, seqItem);
			}
			// Set-bonus passives are only in passives, so this notifies them without repeating
			// abilities already called above.
			foreach(Ability p in this.passives) {
				if(!this.abilities.Contains(p)) {
					p.missionBegin(mission, area, team, seqItem);
				}
			}
			foreach(Equipment e in this.equipment) {
				if(e != null) {
					e.missionBegin(mission, team);
				}
			}
			foreach(EnhancementBonus b in this.enhancementBonuses) {
				b.missionBegin(mission, this);
			}
		}

		public void stageBegin(MissionInstance mission, int stageNum, AbilityActivationRestriction.AreaRestriction area, AnimationSequenceItem seqItem)
		{
			if(MissionInstance.verboseAttackDebug) {
				RxLog.Log("stageBegin for " + this.xmlName, RxLog.ReportingMethod.LocalOnly, true, null);
			}

			// Self-referencing record shared by all stage-begin callbacks for this character.
			AttackRecord ar = new AttackRecord(this, null, this);

			foreach(Ability a in this.abilities) {
				a.stageBegin(mission, stageNum, area, seqItem, ar);
			}
			
			foreach(Ability p in this.passives) {
				if(!this.abilities.Contains(p)) {
					p.stageBegin(mission, stageNum, area, seqItem, ar);
				}
			}
			
			foreach(Equipment e in this.equipment) {
				if(e != null) {
					e.stageBegin(mission, stageNum, area, seqItem);
				}
			}

			foreach(CombatEffect eff in this.effects) {
				eff.stageBegin(mission, stageNum, area, seqItem);
			}
		}
		
		public void generalTurnTaken(MissionInstance mission, AnimationSequenceItem seqItem) {
			// Locked so an effect expiring during the walk is not removed mid-loop; cleanup runs
			// after unlocking.
			effectsLocked = true;
			for (int i = 0; i < effects.Count; i++) {
				effects[i].generalTurnTaken(mission, seqItem);
			}
			effectsLocked = false;
			checkDelayedDirty(mission, seqItem);
		}
		
		public bool selfTurnBegin(MissionInstance mission, Team team, AnimationSequenceItem seqItem)
		{
			if(MissionInstance.verboseAttackDebug) {
                RxLog.Warning("Turn begins for " + this.xmlName + " ID(" + this.uniqueID + ")", RxLog.ReportingMethod.LocalOnly, true, null);
            }
            // Every call counts as an action, extra attacks included.
            this.actionsTaken += 1;

            AttackRecord ar = new AttackRecord(this, null, this);


			// Counter, free and revenge attacks skip turn-start work: no turn count, no AI, no
			// ability or effect ticking and no equipment turn begin.
			if (!hasEffectOfType(CombatEffect.EffectType.CounterAttacking) && !hasEffectOfType(CombatEffect.EffectType.FreeAttacking) && !hasEffectOfType(CombatEffect.EffectType.RevengeAttacking)) {
                this.turnsTaken += 1;

				if(this.characterAI != null) {
					if(MissionInstance.verboseAttackDebug) {
						RxLog.Log("running boss ai", RxLog.ReportingMethod.LocalOnly, true, null);
					}
					this.characterAI.turnBegin(mission, this);
				}

				foreach(Ability a in this.abilities) {
					a.selfTurnBegin(mission, seqItem, ar);
				}

				mission.reportTurnBegin(mission, seqItem, ar);

				this.effectsLocked = true;

				// Iterates a copy because tick and finish can change the effect list.
				List<CombatEffect> t_effects = new List<CombatEffect>(this.effects);
				for(int i = 0; i < t_effects.Count; ++i) {
					CombatEffect eff = t_effects[i];
					if(MissionInstance.verboseAttackDebug) {
						RxLog.Log("  has effect " + eff.type + " " + eff.tickAtFront + " " + eff.duration, RxLog.ReportingMethod.LocalOnly, true, null);
					}
					// Clearing fresh here is what lets turnEnds tick end-of-turn effects added
					// before this turn.
					eff.fresh = false;
					if(eff.tickAtFront)
					{
						eff.tick(mission, seqItem);
					}
					if(eff.duration <= 0) {
						eff.finish(mission, seqItem, ar, false);
					}
				}

				// Queued effects go through addEffect, so they can still be vetoed, and those that
				// tick at the front tick once right away.
				foreach(CombatEffect data in this.queuedEffects) {
					data.fresh = false;
					this.addEffect(mission, null, data, seqItem, ar);
					if(data.tickAtFront)
					{
						data.tick(mission, seqItem);
					}
					if(data.duration <= 0) {
						data.finish(mission, seqItem, ar, false);
					}
				}
				this.queuedEffects.Clear();
				
				this.effectsLocked = false;
				
				this.effectsDirty(mission, seqItem);

				foreach(Equipment e in this.equipment) {
					if(e != null) {
						e.turnBegin(mission, team, seqItem);
					}
				}
			}

			CombatEffect turnlostEffect = null;
			string turnlost_floaty_text = "turnlost_floaty_text";
			if(!actionAllowed(mission, seqItem, out turnlostEffect)) {

				// actionAllowed gives a null denier only for dead characters, so inside this check
				// turnlostEffect is always set.
				if(this.hp > 0) {
					if(turnlostEffect.type == CombatEffect.EffectType.Stun) {
						turnlost_floaty_text = "turnlost_stun_floaty_text";
					}
					if(turnlostEffect.type == CombatEffect.EffectType.Sleep) {
						turnlost_floaty_text = "turnlost_sleep_floaty_text";
					}

					seqItem.addEffect(new EffectSequence_FireEvent(new FloatyTextMessage(this, GameDataManager.getLocalizedString(turnlost_floaty_text),
					                                                                     FloatyTextManager.FloatyTextType.Status)));
				}

				return false;
			}

			return true;
		}

		public void turnEnds(MissionInstance mission, AnimationSequenceItem seqItem)
		{
			this.effectsLocked = true;

			for(int i = 0; i < this.effects.Count; ++i) {
				CombatEffect eff = this.effects[i]; 
				// Effects still marked fresh skip their end-of-turn tick until selfTurnBegin has
				// cleared the flag.
				if(!eff.tickAtFront && !eff.fresh) {
					eff.tick(mission, seqItem);
				}
				if(eff.duration <= 0) {
					eff.finish(mission, seqItem, new AttackRecord(null, null, this), false);
				}
			}
			this.effectsLocked = false;
			
			this.effectsDirty(mission, seqItem);
		}

		public void checkDamage(MissionInstance mission, AttackPacket packet, AnimationSequenceItem seqItem)
		{
			// Start with the damage from the packet, but first let the effects have a chance to modify it.
			float dmg = packet.actualDamageDealt;

			this.effectsLocked = true;
			for(int i = 0; i < this.effects.Count; ++i) {
				this.effects[i].checkDamage(mission, packet, seqItem);
			}

			if(!this.hasEffectOfType(CombatEffect.EffectType.Amnesia)) {
				for(int i = 0; i < this.passives.Count; ++i) {
					this.passives[i].checkDamage(mission, packet, seqItem);
				}
			}

			dmg = dmg * (1.0f - this.getStatValue(StatType.DamageReduction));

			this.effectsLocked = false;
			checkDelayedDirty (mission, seqItem);
			if(packet.actualDamageDealt != dmg) {
				this.effectsSig = System.Guid.NewGuid().ToString();
			}
		}

		public void checkCharacterDied(MissionInstance mission, Character target, Character attacker, AnimationSequenceItem seqItem, AttackRecord attackRecord)
		{
			this.effectsLocked = true;

			// Amnesia suppresses the passive effects of all abilities; active effects and the AI
			// are still notified.
			if(!this.hasEffectOfType(CombatEffect.EffectType.Amnesia)) {
				foreach(Ability a in this.abilities) {
					foreach(AbilityPassiveEffect passiveAbility in a.passiveEffects) {
						passiveAbility.characterDied(mission, target, attacker, seqItem, attackRecord);
					}
				}
			}

			for(int i = 0; i < this.effects.Count; ++i) {
				this.effects[i].characterDied(mission, target, attacker, seqItem);
			}

			if(this.characterAI != null) {
				this.characterAI.characterDied(mission, this, target, attacker, seqItem, attackRecord);
			}
			this.effectsLocked = false;
			checkDelayedDirty(mission, seqItem);
		}

		public void lockEffects(bool locked)
		{
			// Unlike the combat callbacks, unlocking here does not run checkDelayedDirty.
			effectsLocked = locked;
		}

		public float checkHealing(MissionInstance mission, float healAmt, AnimationSequenceItem seqItem)
		{
			// Start with the amount from the packet, but first let the effects have a chance to modify it.
			float newHealAmt = healAmt;

			this.effectsLocked = true;
			for(int i = 0; i < this.effects.Count; ++i) {
				newHealAmt = this.effects[i].checkHealing(mission, newHealAmt, seqItem);
			}
			this.effectsLocked = false;
			checkDelayedDirty (mission, seqItem);

			if(!this.hasEffectOfType(CombatEffect.EffectType.Amnesia)) {
				for(int i = 0; i < this.passives.Count; ++i) {
					newHealAmt = this.passives[i].checkHealing(mission, newHealAmt, seqItem);
				}
			}

			newHealAmt = newHealAmt * this.getStatValue(StatType.HealingReceivedBoost);

			return newHealAmt;
		}

		public float checkInit(MissionInstance mission, float amt, AnimationSequenceItem seqItem) 
		{
			// Chained like checkHealing: each effect, then each passive unless Amnesia is active,
			// receives the previous result.
			float ret = amt;

			this.effectsLocked = true;
			for(int i = 0; i < this.effects.Count; ++i) {
				ret = this.effects[i].checkInit(mission, ret, seqItem);
			}
			this.effectsLocked = false;
			checkDelayedDirty (mission, seqItem);

			if(!this.hasEffectOfType(CombatEffect.EffectType.Amnesia)) {
				for(int i = 0; i < this.passives.Count; ++i) {
					ret = this.passives[i].checkInit(mission, ret, seqItem);
				}
			}

			return ret;
		}
		
		public void addInitiative(float amt)
		{
			float newVal = this.getStatValue(StatType.Initiative) + amt;
			// Only the upper bound is clamped, at the speedBarMax game def.
			if(newVal > GameDataManager.gameDefs.GetFloat("speedBarMax")) { 
				newVal = GameDataManager.gameDefs.GetFloat("speedBarMax"); 
			}
			this.setStatBaseValue(StatType.Initiative, newVal);
		}

		public void queueAddEffect(CombatEffect eff)
		{
			// Applied at the start of this character's next regular turn, not during extra
			// attacks.
			this.queuedEffects.Add(eff);
		}

		public bool addEffect(MissionInstance mission, Character attacker, CombatEffect effect, AnimationSequenceItem seqItem, AttackRecord attackRecord)
		{
			effectsLocked = true;

			CombatEffect eff;
			// Any existing effect can refuse the new one; then nothing is stored or reported and
			// false is returned.
			for(int i = 0; i < this.effects.Count; ++i) {
				eff = this.effects[i];
				if(!eff.allowEffect(mission, effect, seqItem)) {
					effectsLocked = false;
					return false;
				}
			}

			effectsLocked = false;

			checkDelayedDirty(mission, seqItem);

			// Effects with zero or negative duration are not stored but are still reported to the
			// mission.
			if(effect.duration > 0) {
				// Apart from Cursed, Evasion, EvasionBoss and Immunity, a new effect may cancel
				// existing ones by zeroing their duration; the effectsDirty call below finishes
				// and removes them.
				if(effect.type != CombatEffect.EffectType.Cursed &&
				   effect.type != CombatEffect.EffectType.Evasion &&
				   effect.type != CombatEffect.EffectType.EvasionBoss &&
				   effect.type != CombatEffect.EffectType.Immunity 
				    ) {

					effectsLocked = true;
					for(int i = 0; i < this.effects.Count; ++i) {
						eff = this.effects[i];
						if(!effect.allowEffect(mission, eff, seqItem)) {
							eff.duration = 0;
						}
					}
					effectsLocked = false;
				}

				this.effects.Add(effect);
			} 
			mission.reportEffect(mission, attacker, this, effect, seqItem, attackRecord);

			this.effectsDirty(mission, seqItem);
			if(MissionInstance.verboseAttackDebug) {
				RxLog.Log("added effect " + effect.type + " " + effect.tickAtFront + " " + effect.duration, RxLog.ReportingMethod.LocalOnly, true, null);
			}

			return true;
		}

		public void respawn(MissionInstance mission, AnimationSequenceItem seqItem) {
			// Unlike resurrect, respawn restores full HP and sets initiative to the current Speed
			// value.
			this.dead = false;
			setCurrentHP(getStatValue(StatType.HP));
			setStatBaseValue(Character.StatType.Initiative, getStatValue(StatType.Speed));
			for(int i = 0; i < effects.Count; ++i) {
				if(!effects[i].persistent) {
					effects[i].duration = 0;
				}
			}
			effectsDirty(mission, seqItem);
		}
		
		public float baseStatForStatType(StatType statType)
		{
			// These three stats are multipliers whose neutral value is 1.
			if (statType == StatType.AllDamage || 
			    statType == StatType.HealingReceivedBoost || 
			    statType == StatType.HealingOutputBoost) {
				return 1f;
			}
			// Reads "<stat>Base" from the natural-stars row, e.g. "powerBase"; missing columns
			// give 0.
			return GameDataManager.heroStarsData[naturalStars].GetFloatWithDefault(statTypeToString(statType) + "Base", 0f);
		}
		
		public float getHeroSpecificStatMultiplierForType(StatType statType)
		{	
			// Reads "<stat>Mod", or "<stat>ModA" when ascended; missing columns give 1.
			float modifier = heroData.GetFloatWithDefault(statTypeToString(statType) + "Mod" + (isAscended ? "A" : string.Empty), 1f);
			return (float)modifier;
		}
		
		public float getBaseStatValueForStatType(StatType statType)
		{
			float heroMod = getHeroSpecificStatMultiplierForType(statType);
			float val = 0f;

			// These stats take the natural-stars base times the hero multiplier, unaffected by
			// level.
			if (statType == StatType.Speed || statType == StatType.Aim || statType == StatType.Crit || statType == StatType.Dodge || statType == StatType.Amp ||
			    statType == StatType.AllDamage || statType == StatType.HealingReceivedBoost || statType == StatType.HealingOutputBoost)
			{
				val = this.baseStatForStatType(statType);
			} else {
				float baseForType = this.baseStatForStatType(statType);
				float levelMod = GameDataManager.heroStarsData[stars].GetFloatWithDefault("levelPowerScoreMultiplier", 1f);
				float starMod = GameDataManager.heroStarsData[stars].GetFloatWithDefault("starPowerScoreMultiplier", 0f);

				// Other stats grow with the current star row and level: base 100, starMod 2,
				// levelMod 0.1 and level 11 give 200 + 10 × 0.1 × 100 = 300, which a hero
				// multiplier of 1.5 turns into 450.
				val = (baseForType * starMod) + ((level - 1) * levelMod * baseForType);
			}

			return val * heroMod;
		}
		public string[] GetRecommendedEquipmentSets()
		{
			string equipSets = heroData.GetStringWithDefault("recommendedEquipmentSets", string.Empty);
			// Empty entries are dropped, so a missing column gives an empty array.
			return equipSets.Split(new char[]{','}, StringSplitOptions.RemoveEmptyEntries);

		}

		public string[] GetRecommendedStats()
		{
			string statsStr = heroData.GetStringWithDefault("recommendedStats", string.Empty);
			return statsStr.Split(new char[] { ','}, StringSplitOptions.RemoveEmptyEntries);
		}

		#region IAP FUSION OFFERS 
		public static string GetFuseOfferID(Character target, Character material)
		{
			// A 5-star target and a 3-star material give "fuse_target_5star_material_3star".
			return "fuse_target_"+target.stars.ToString()+"star_material_"+material.stars.ToString()+"star";
		}

		public static string GetTrainOfferID(Character target, Character material)
		{
			return "train_target_"+target.stars.ToString()+"star_material_"+material.stars.ToString()+"star";
		}

		public static string GetRankupOfferID(int rankFrom)
		{
			return "rankup_target_"+rankFrom.ToString();
		}
		#endregion

		/// <summary>
		/// Ally and None are treated as the player's side.
		/// </summary>
		public static bool IsSameTeam(Team.TeamType team1, Team.TeamType team2)
		{
			// Opponent matches only Opponent, and any other first team type is never on the same
			// side.
			if (team1 == Team.TeamType.Player || team1 == Team.TeamType.None || team1 == Team.TeamType.Ally)
			{
				return (team2 == Team.TeamType.Player || team2 == Team.TeamType.None || team2 == Team.TeamType.Ally);
			}
			else if (team1 == Team.TeamType.Opponent)
			{
				return (team2 == Team.TeamType.Opponent);
			}
			return false;
		}

		public string GetSpritePath()
		{
			return bundle.ToLower();
		}

		public string BundleParent
		{
			get {
				// The first underscore-separated part of the bundle name, e.g. "abc_def" gives
				// "abc".
				return bundle.Split(new char[] { '_' }).NullSafeGetFirstValue<string>();
			}
		}

		public bool HasLeaderSkill
		{
			get
			{
				// Same search as getLeaderAbility but stops at the first match and reports only
				// whether one exists.
				bool hasLeaderSkill = false;
				foreach(Ability a in abilities)
				{
					if(a.leaderOnly && a.source == Ability.Source.Xml)
					{
						hasLeaderSkill = true;
						break;
					}
				}
				
				if (!hasLeaderSkill)
				{
					foreach (Ability a in passives)
					{
						if(a.leaderOnly && a.source == Ability.Source.Xml)
						{
							hasLeaderSkill = true;
							break;
						}
					}
				
				}
				return hasLeaderSkill;
			}
		}

		/// <summary>
		/// Rebuilt by refreshSetBonuses and read by every Stat.getValue call.
		/// </summary>
		public List<EnhancementBonus> enhancementBonuses = new List<EnhancementBonus>();
		
		public bool CanEquipItem (Equipment equipment)
		{
			string reqArchetype = equipment.GetRequiredArchetype();
			// A null required archetype lets any hero equip the item.
			return (reqArchetype == null || reqArchetype == this.archetype);
		}

		public Ability GetArtifactAbility()
		{
			// Returns the first artifact-only ability, checking abilities before passives.
			foreach (Ability a in abilities)
			{
				if (a.artifactOnly)
				{
					return a;
				}
			}
			foreach (Ability a in passives)
			{
				if (a.artifactOnly)
				{
					return a;
				}
			}
			return null;
		}

		private void refreshSetBonuses()
		{
			// begin by examining and cataloging equipment
			artifactEquipped = false;
			// Both are recomputed from scratch, so removing an artifact item clears the flag on
			// the next ability reload.
			enhancementBonuses.Clear();
			
			// count the equipped items of each set type
			Dictionary<RxEquipment_SetType, int> setCount = new Dictionary<RxEquipment_SetType, int>();
			for (int i = 0, len = this.equipment.Count; i < len; i++)
			{
				Equipment eq = this.equipment[i];
				if (eq == null)
				{
					continue;
				}
				if (!setCount.ContainsKey(eq.setType))
				{
					setCount.Add(eq.setType, 1);
				}
				else
				{
					setCount[eq.setType]++;
				}
				if (!eq.artifactKey.IsNullOrEmpty()) {
					artifactEquipped = true;
				}
			}
			
			foreach (RxEquipment_SetType setType in setCount.Keys)
			{
				string setTypeName = GeneralUtils.convertToString(setType);
				CSVDataRow setData = GameDataManager.equipmentSetData [setTypeName];
				// Each full multiple of the required count adds one bonus: with 2 required and 5
				// items of a set, integer division gives 2 bonuses; a missing column requires 10.
				int matchQuantityRequired = setData.GetIntWithDefault("equipmentCountRequired", 10);
				if (setCount [setType] < matchQuantityRequired)
				{
					continue;
				}
				
				// integer division gives the number of full sets earned
				for (int levelCounter = setCount[setType] / matchQuantityRequired; levelCounter > 0; levelCounter--)
				{
					EnhancementBonus setBonus = EnhancementBonusSource_EquipmentSet.factory(setType, this);
					enhancementBonuses.Add(setBonus);
					// Passive set bonuses go to passives only, never to abilities.
					if (setBonus is EnhancementBonus_PassiveAbility)
					{
						EnhancementBonus_PassiveAbility passiveSetBonus = (setBonus as EnhancementBonus_PassiveAbility);
						if (passiveSetBonus.passive != null)
						{
							passives.Add(passiveSetBonus.passive);
						}
					}
				}
			}
		}

		public CombatEffect getEffectOfType(CombatEffect.EffectType effectType)
		{
			// Because effects are kept sorted, the first match is the highest-priority one of that
			// type.
			for (int i = 0; i < effects.Count; ++i) {
				if(effects[i].type == effectType) {
					return effects[i];
				}
			}
			return null;
		}
		
		public bool hasEffectOfType(CombatEffect.EffectType effectType)
		{
			return getEffectOfType(effectType) != null;
		}

		public bool hasEffectOfType(List<CombatEffect.EffectType> effectTypes)
		{
			for (int i = 0; i < effectTypes.Count; ++i) {
				if(getEffectOfType(effectTypes[i]) != null) {
					return true;
				}
			}
			
			return false;
		}

		public bool hasNegativeEffect()
		{
			for (int i = 0; i < effects.Count; ++i) {
				var polarity = CombatEffect.getEffectPolarity(effects[i].type);
				if (polarity == CombatEffect.EffectPolarity.Negative) {
					return true;
				}
			}
			return false;
		}

		public bool hasPositiveEffect()
		{
			for (int i = 0; i < effects.Count; ++i) {
				var polarity = CombatEffect.getEffectPolarity(effects[i].type);
				if (polarity == CombatEffect.EffectPolarity.Positive) {
					return true;
				}
			}
			return false;
		}
		
		public int enhancementBonusOfTypeCount(object type)
		{
			EnhancementBonus dummy_out_bonus;
			return enhancementBonusOfTypeCount(type, out dummy_out_bonus);
		}
		
		/// <summary>
		/// Counts matching bonuses; the out parameter receives the last match, or null when there
		/// is none.
		/// </summary>
		public int enhancementBonusOfTypeCount(object type, out EnhancementBonus setBonusOut)
		{
			int count = 0;
			setBonusOut = null;
			foreach (EnhancementBonus bonus in enhancementBonuses)
			{
				if (bonus.isBonusOfType(type))
				{
					setBonusOut = bonus;
					count++;
				}
			}
			return count;
		}
		public string getStarsText()
		{
			// Formatting of the star count is delegated to InventoryItem.starsFromInt.
			return InventoryItem.starsFromInt(this.stars);
		}

		public static ElementCompare compareElement(Element baseElement, Element targetElement)
		{
			// Fire beats Nature, Nature beats Water and Water beats Fire; Light and Dark each beat
			// the other; Shadow beats every element except Shadow; None is always neutral.
			// Example: Water against Fire is Advantage, Fire against Water is Disadvantage, and
			// Light against Shadow is Neutral.
			if(baseElement == Element.None || targetElement == Element.None) {
				return ElementCompare.Neutral;
			}

			switch(baseElement) {
			case Element.Fire: 
				if(targetElement == Element.Nature) {
					return ElementCompare.Advantage;
				} else if(targetElement == Element.Water) {
					return ElementCompare.Disadvantage;
				} else {
					return ElementCompare.Neutral;
				}

			case Element.Nature: 
				if(targetElement == Element.Water) { 
					return ElementCompare.Advantage;
				} else if(targetElement == Element.Fire) {
					return ElementCompare.Disadvantage;
				} else {
					return ElementCompare.Neutral;
				}

			case Element.Water:
				if(targetElement == Element.Fire) {
					return ElementCompare.Advantage;
				} else if(targetElement == Element.Nature) {
					return ElementCompare.Disadvantage;
				} else {
					return ElementCompare.Neutral;
				}

			case Element.Light: 
				if(targetElement == Element.Dark) {
					return ElementCompare.Advantage;
				} else {
					return ElementCompare.Neutral;
				}

			case Element.Dark:
				if(targetElement == Element.Light) {
					return ElementCompare.Advantage;
				} else {
					return ElementCompare.Neutral;
				}

			case Element.Shadow:
				if (targetElement == Element.Shadow) {
					return ElementCompare.Neutral;
				} else {
					return ElementCompare.Advantage;
				}
			}

			throw new System.Exception("compareElement didn't return a result comparing " + baseElement + " " + targetElement);
		}

		public float GetElementAdvantageDamageMod()
		{
			// Shadow heroes use the shadow advantage value; every other element uses the general
			// one.
			switch(element){
			case Element.Shadow: {
					return _shadowAdvantageDamageMod;
				}
			}
				return _elementAdvantageDamageMod;
		}

		public float GetElementDisadvantageDamageMod()
		{
			// Stored already negated by the constructor.
			return _elementDisadvantageDamageMod;
		}

		public bool hasTrait(Traits trait)
		{
			return false;
		}
		
		public void resurrect(MissionInstance mission, AnimationSequenceItem seq, AttackRecord attackRecord)
		{
			// Resurrects at 1 HP with zero initiative; non-persistent effects are expired and
			// removed by the effectsDirty call at the end.
			this.setCurrentHP(1);
			this.dead = false;
			this.setStatBaseValue(StatType.Initiative, 0);
			
			foreach (CombatEffect e in this.effects)
			{
				if (e.persistent == false) {
					e.duration = 0;
				}
			}

			foreach (Ability ability in this.passives) {
				foreach (var passive in ability.passiveEffects) {
					passive.resurrect(mission, seq, attackRecord);
				}
			}
			// Post-resurrect effects are started and added directly, bypassing addEffect's veto
			// checks and mission reporting.
			foreach (var e in this.postResurrectEffects)
			{
				effects.Add(e);
				e.start(mission, seq, null);
			}
			this.postResurrectEffects.Clear();

			if (this.hasEffectOfType (CombatEffect.EffectType.Stealth)) {
				MaterialVFXDataBlock vfxMat = new MaterialVFXDataBlock ();
				vfxMat.name = "character_stealth_mat";
				vfxMat.revertOnComplete = false;
				vfxMat.delay = 1.3f;
				// the material swap must be queued before the effectsDirty call below
				seq.addEffect(new EffectSequence_VFX_MaterialSwap (this.uniqueID, vfxMat));
			}
			
			this.effectsDirty(mission, seq);
		}

		public int healDamage(float heal, AnimationSequenceItem seqItem, bool showVFX = true, bool crit = false)
		{
			// Dead characters cannot be healed and report 0.
			if (this.hp <= 0) {
				return 0;
			}
			
			// No negative healing
			if(heal < 0) {
				RxLog.Error("healDamage was just called with a negative number. THIS IS NOT ACCEPTABLE", RxLog.ReportingMethod.LocalOnly, true, null);
				return 0;
			}

			float hpPercent = this.getStatValue(StatType.HPPercent);

			int actualHeal = 0;
			// The returned amount is truncated to whole HP and capped at the missing HP: current
			// 950.7, max 1000 and heal 80 give 1030, which exceeds 1000, so 1000 - 950 = 50 is
			// returned. The floaty text still shows the requested 80.
			int candidateHpValue = (int)getStatValue(StatType.CurrentHP) + (int)heal;
			int maximalHpValue = (int)getStatValue(StatType.HP);
			if(candidateHpValue > maximalHpValue)
			{
				actualHeal  = maximalHpValue - (int)getStatValue(StatType.CurrentHP);
			} else {
				actualHeal = (int)heal;
			}

			this.setCurrentHP(this.getStatValue(StatType.CurrentHP) + heal);

			if(seqItem != null) {
				string text = GameDataManager.getLocalizedString("heal_value_floaty_text", (int)heal);
				if(crit) {
					seqItem.addEffect(new EffectSequence_FireEvent(new FloatyTextMessage(this, text, FloatyTextManager.FloatyTextType.CritHeal))); 
				} else {
					seqItem.addEffect(new EffectSequence_FireEvent(new FloatyTextMessage(this, text, FloatyTextManager.FloatyTextType.Heal))); 
				}
				// The HP bar update carries the change in HP ratio rather than the absolute
				// amount.
				seqItem.addEffect(new EffectSequence_UpdateHP(this, this.getStatValue(StatType.HPPercent) - hpPercent));
			
				if (showVFX) {
					seqItem.addEffect(EffectSequence.factoryFromData(this.uniqueID, this.uniqueID, VisualScriptController.defaultHealOverTimeVFX));
				}
			}

			return actualHeal;
		}

		public float hp
		{
			get
			{
				// Current HP, clamped by setCurrentHP to between 0 and max HP.
				return this.getStatValue(StatType.CurrentHP);
			}
		}

		/// <summary>
		/// Gets the power score.
		/// </summary>
		/// <returns>
		/// The power score.
		/// </returns>
		public int getPowerScore()
		{
            // Evo and XP heroes always score 1.
            bool isSpecialOrXPBasedHero = isEvoHero ||
                                          isXpHero;
            if (isSpecialOrXPBasedHero == true)
            {
                return 1;
            }

			CSVDataRow starsData = GameDataManager.heroStarsData[naturalStars]; 
			int powerScoreBase = starsData.GetIntWithDefault("powerScoreBase", 0);
			int level = this.level;
			float starMod = starsData.GetFloatWithDefault("starPowerScoreMultiplier", 0f);
			float levelMod = starsData.GetFloatWithDefault("levelPowerScoreMultiplier", 0f);
			
			float ascendedMod = isAscended ? GameDataManager.gameDefs.GetFloat("ascensionPowerScoreMultiplier") : 1f;

			// Uses the natural-stars row: base 100, starMod 3, levelMod 0.05 and level 21 give 300
			// + 20 × 0.05 × 100 = 400 before the ascension multiplier; each equipped item's score
			// is then added.
			int score = (int)Math.Round(ascendedMod * (powerScoreBase * starMod + (level - 1) * levelMod * powerScoreBase));
			
			foreach(RxEquipment_SlotType slot in Enum.GetValues(typeof(RxEquipment_SlotType))) 
			{
			   if(getEquipmentInSlot(slot) != null)
			   {
				score += getEquipmentInSlot(slot).getPowerScore();
			   }
			}

			return score;
		}

		public bool targettable
		{
			// Any positive Stealth value makes the character untargetable.
			get { return this.getStatValue(Character.StatType.Stealth) <= 0; }
		}

		private void checkDelayedDirty(MissionInstance mission, AnimationSequenceItem seqItem)
		{
			// Runs the deferred effect cleanup at most once and clears the request.
			if (delayedDirty) {
				delayedDirty = false;
				effectsDirty(mission, seqItem);
			}
		}

		public void takeDamage(MissionInstance mission, AttackPacket packet, AnimationSequenceItem seqItem)
		{
			// Negative damage is logged and ignored; setCurrentHP clamps the result at 0.
			float dmg = packet.actualDamageDealt;

			if(dmg < 0) {
				RxLog.Error("takeDamage just got called with a negative number.  THIS IS NOT ACCEPTABLE.", RxLog.ReportingMethod.LocalOnly, true, null);
				return;
			}

			float hpPercent = this.getStatValue(StatType.HPPercent);

			this.setCurrentHP(this.getStatValue(StatType.CurrentHP) - dmg);
			
			this.effectsLocked = true;
			for(int i = 0; i < this.effects.Count; ++i) {
				CombatEffect eff = this.effects[i];
				eff.takeDamage(mission, packet, seqItem);
			}
			this.effectsLocked = false;
			checkDelayedDirty(mission, seqItem);

			mission.ReportDamageTaken(this, packet, seqItem);
		
			if(MissionInstance.verboseAttackDebug) {
				UnityEngine.Debug.Log(this.xmlName + " now has " + this.hp + " health of " + this.getStatValue(StatType.HP));
			}

			if(seqItem != null)
			{
				string text = GameDataManager.getLocalizedString("damage_value_floaty_text", (int)dmg);
				// Floaty text style priority: super crit, then crit, then weak hit, then normal.
				if(packet.isSuperCritical) {
					seqItem.addEffect(new EffectSequence_FireEvent(new FloatyTextMessage(this, text, FloatyTextManager.FloatyTextType.SuperCrit))); 
				} else if(packet.isCritical) {
					seqItem.addEffect(new EffectSequence_FireEvent(new FloatyTextMessage(this, text, FloatyTextManager.FloatyTextType.Crit))); 
				} else if (packet.isWeak) {
					seqItem.addEffect(new EffectSequence_FireEvent(new FloatyTextMessage(this, text, FloatyTextManager.FloatyTextType.Blocked))); 
				} else {
					seqItem.addEffect(new EffectSequence_FireEvent(new FloatyTextMessage(this, text, FloatyTextManager.FloatyTextType.Normal))); 
				}

				seqItem.addEffect(new EffectSequence_UpdateHP(this, this.getStatValue(StatType.HPPercent) - hpPercent));
			}
		}
	}
