/*
 * Turns an ability definition loaded from XML into a live ability owned by one character and runs
 * it in combat. The constructor copies the XML data, drops entries that need more upgrades than
 * the character has, applies the unlocked upgrades and derives flags such as passive, leader,
 * artifact or crown only, and whether cooldown reduction is allowed. At mission start missionBegin
 * decides whether the ability is active, and selfTurnBegin counts its cooldown down each turn.
 * apply builds the attacker's animation sequence, resolves each damage hit and any AOE splash, and
 * routes pre-damage, pre-hit, hit and secondary effects through getTargets and applyEffect.
 * Passive effects get the stage, turn, damage, healing and initiative hooks forwarded to them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using UnityEngine;

public class Ability {
	/// <summary>
	/// Phase passed to mission.reportAttack: apply reports each single hit packet as Hit and the
	/// combined packet as Total once all hits are done.
	/// </summary>
	public enum AttackPhase {
		[XmlEnum(Name="hit")]Hit,
		[XmlEnum(Name="total")]Total,
		[XmlEnum(Name="any")]Any
    }
	/// <summary>
	/// AI priority hint whose XML names map to these fixed integers. The constructor only copies
	/// the XML value over the Low default when it is non-zero.
	/// </summary>
	public enum AbilityAIPriority {
		[XmlEnum(Name="never")]Never = -100,
		[XmlEnum(Name="high")]High = 10,
		[XmlEnum(Name="medium")]Medium = 20,
		[XmlEnum(Name="low")]Low = 30
	}

	/// <summary>
	/// Who an effect or targeting filter may pick. GetPossibleTargets gives each value its meaning,
	/// and the XmlEnum names are also the keys of the static lookup tables below.
	/// </summary>
	public enum Targetting {
		[XmlEnum(Name="all")]All, 
		[XmlEnum(Name="allnotme")]AllNotMe,
		[XmlEnum(Name="self")]Self,
		[XmlEnum(Name="self_team")]SelfTeam,
		[XmlEnum(Name="attacker")]Attacker,
		[XmlEnum(Name="attacker_team")]AttackerTeam,
		[XmlEnum(Name="attacker_team_exclusive")]AttackerTeamNotAttacker,
		[XmlEnum(Name="enemy")]Enemy,
		[XmlEnum(Name="enemy_team")]EnemyTeam,
		[XmlEnum(Name="target")]Target,
		[XmlEnum(Name="target_team")]TargetTeam,
		[XmlEnum(Name="target_team_exclusive")]TargetTeamNotTarget,
		[XmlEnum(Name="last_target_struck")]LastTargetStruck,
		[XmlEnum(Name="last_enemy_struck")]LastEnemyStruck,
		[XmlEnum(Name="debug_none_never_use_this")]DEBUG_None
	}

	public enum Facing {
		[XmlEnum(Name="target")]Target,
		[XmlEnum(Name="target_team")]TargetTeam,
		[XmlEnum(Name="stage_center")]StageCenter,
		[XmlEnum(Name="none")]None
	}

	/// <summary>
	/// Comparison operator read from XML and evaluated by DoCompare.
	/// </summary>
	public enum Compare {
		[XmlEnum(Name="gt")]GreaterThan,
		[XmlEnum(Name="gte")]GreaterThanOrEqual,
		[XmlEnum(Name="eq")]Equals,
		[XmlEnum(Name="lte")]LessThanOrEqual,
		[XmlEnum(Name="lt")]LessThan
	}

	public enum Source {
		Xml,
		Equipment,
		Jewel,
	}

	/// <summary>
	/// Two-way maps between Targetting values and their XmlEnum names. The static constructor fills
	/// both before any instance or static member is used.
	/// </summary>
	private static Dictionary<string, Targetting> _stringToTargetting = new Dictionary<string, Targetting>();
	private static Dictionary<Targetting, string> _targettingToString = new Dictionary<Targetting, string>();

	/// <summary>
	/// Reads the XmlEnum name of each Targetting member by reflection. If two members shared a
	/// name, Dictionary.Add would throw here and the type would fail to initialize.
	/// </summary>
	static Ability() {
		foreach(Targetting t in Enum.GetValues(typeof(Targetting))) {
			System.Reflection.FieldInfo fi = typeof( Targetting ).GetField( t.ToString() );
			XmlEnumAttribute[] attributes = fi.GetCustomAttributes( typeof(XmlEnumAttribute), false ) as XmlEnumAttribute[]; 

			_stringToTargetting.Add(attributes[0].Name, t);
			_targettingToString.Add(t, attributes[0].Name);
		}
	}

	/// <summary>
	/// Turns to wait after use. A value of 0 makes the constructor force allowsCooldownReduction to
	/// true.
	/// </summary>
	public int cooldown;
	/// <summary>
	/// Set from the XML initial cooldown plus one. The constructor only sets it; nothing else in
	/// this class reads it except the description text.
	/// </summary>
	public int initialCooldown;
	/// <summary>
	/// Turns left before the ability can be selected again. selfTurnBegin lowers it and
	/// ShortenCooldown mods in apply cut it further, both clamped at 0.
	/// </summary>
	public int cooldownRemaining;
	public Character.Element element;
	public Character.Faction faction;
	public Character parent;
	public int upgradeLevel;
	public bool leaderOnly;
    public bool artifactOnly;
    public bool crownOnly;
    public bool allowsCooldownReduction;
	/// <summary>
	/// True when the XML has passive or external effects. Passive abilities are never selectable
	/// and are described as passive instead of showing a cooldown.
	/// </summary>
	protected bool passive; 
	public string aiName = string.Empty;
	public string xmlName = string.Empty;
	private string _xmlDescription = string.Empty;
	private string _xmlDynamicDescription = string.Empty;
	private string _xmlDynamicDescriptionDefault = string.Empty;
	public string iconPath = string.Empty;
	public int unlockStars = 1;
	public int unlockLevel = 1;
	/// <summary>
	/// Reset by missionBegin, which leaves it true only when every activation restriction passes.
	/// When false, stageBegin and selfTurnBegin do nothing.
	/// </summary>
	public bool active = true;
	public bool actionCamChanceOverrideActive;
	public float actionCamChanceOverridePct;
	public string secondaryEffectEvent = string.Empty;
	public string predamageEffectEvent = string.Empty;
	public string actionCamSequence = string.Empty;
	public Source source;
	public int sourceStars = 1;
	public bool showInCombat = true;
	public bool showInAbilityPanel = true;
	/// <summary>
	/// Not read anywhere in this class. Upgrades or effects may adjust it through the reference
	/// passed to them.
	/// </summary>
	public float effectiveness = 1f;

	public AbilityBaseDamager baseDamager;

	public List<AbilityBaseDamagerMod> baseDamagerMods = new List<AbilityBaseDamagerMod>();
	public List<AbilitySecondaryEffect> preDamageEffects = new List<AbilitySecondaryEffect>();
	public List<AbilitySecondaryEffect> preHitEffects = new List<AbilitySecondaryEffect>();
	public List<AbilitySecondaryEffect> hitEffects = new List<AbilitySecondaryEffect>();
	public List<AbilitySecondaryEffect> secondaryEffects = new List<AbilitySecondaryEffect>();
	public List<AbilityPassiveEffect> passiveEffects = new List<AbilityPassiveEffect>();
	public List<AbilityUpgrade> upgrades = new List<AbilityUpgrade>();
	public List<TargettingFilter> targettingFilters = new List<TargettingFilter>();
	/// <summary>
	/// Starts at Low and is only overwritten when the XML supplies a non-zero hint.
	/// </summary>
	public AbilityAIPriority targettingFilterHint = AbilityAIPriority.Low;
	public List<AbilityActivationRestriction> activateRestrictions = new List<AbilityActivationRestriction>();

	public Facing facing;

	public string anim = string.Empty;
	public List<FXBaseDataBlock> fxEvents = new List<FXBaseDataBlock>();
	public string extraHitsAnim = string.Empty;
    public ApproachData approachData;
    public int indexID;

	/// <summary>
	/// upgradeCount is how many upgrade steps the owner has for this ability. It decides which
	/// upgrade-gated entries survive and how many upgrades are applied, in list order. indexID is
	/// this ability's slot, which the owner uses in IsMaxUpgraded and GetMaxUpgrades.
	/// </summary>
	public Ability(AbilityXML xml, Character owner, int upgradeCount, int indexID) {
		this.indexID = indexID;

		uses = 0;
		upgradeLevel = upgradeCount;
		showInCombat = xml.ShowInCombat;
		showInAbilityPanel = xml.ShowInAbilityPanel;
		this.element = owner.element;
		this.faction = owner.faction;
		this.xmlName = xml.Name;
		this.aiName = xml.AIName;
		this._xmlDescription = xml.Description;
		this._xmlDynamicDescription = xml.DynamicDescription;
		this._xmlDynamicDescriptionDefault = xml.DynamicDescriptionDefault;
		this.cooldown = xml.Cooldown;
		initialCooldown = 0;
		// An XML initial cooldown of 0 leaves initialCooldown at 0. Any other value is stored one
		// higher, so 2 becomes 3.
		if (xml.InitialCooldown != 0) {
			initialCooldown = xml.InitialCooldown + 1; // so that we count initial cooldown as a first turn of cooldown when used
			// The only special case is an XML value of 99. After the +1 it reads 100 and is
			// replaced by the regular cooldown.
			if (initialCooldown == 100) {
				initialCooldown = cooldown;
			}
		}
		this.iconPath = Path.GetFileNameWithoutExtension(xml.Icon);
		this.parent = owner;
		unlockStars = 1;
		unlockLevel = 1;
		leaderOnly = false;
        artifactOnly = false;
        crownOnly = false;
		this.secondaryEffectEvent = xml.SecondaryEffectEvent;
		this.predamageEffectEvent = xml.PredamagerEffectEvent;
		this.actionCamSequence = xml.ActionCamSequence;
		this.allowsCooldownReduction = xml.CooldownReduceAllowed;
		if(xml.TargettingFilterHint != 0) {
			targettingFilterHint = xml.TargettingFilterHint;
		}

		// Explicit XML restrictions replace the list. Without them a non-passive ability gets one
		// standard Enemy filter. An ability with passive effects keeps the empty list from the
		// field initializer.
		if(xml.TargettingRestrictions != null) {
			this.targettingFilters = new List<TargettingFilter>(xml.TargettingRestrictions);
		} else if(xml.PassiveEffects == null) { //we don't need one if we're a passive-only ability
			this.targettingFilters = new List<TargettingFilter>();
			TargettingFilter_Standard f = new TargettingFilter_Standard();
			f.filter = Targetting.Enemy;
			targettingFilters.Add(f);
		}

        if(xml.ArtifactAbility)
        {
			artifactOnly = true;
		}

		// Copies the restrictions and scans them once for the ones that set unlock requirements or
		// the leader, artifact and crown flags. With several Unlock restrictions, the last one
		// wins.
		if (xml.ActivateRestrictions != null && xml.ActivateRestrictions.Length > 0) {
			activateRestrictions = new List<AbilityActivationRestriction>(xml.ActivateRestrictions);
		
			foreach(AbilityActivationRestriction res in activateRestrictions) {
				if(res is AbilityActivationRestriction_Unlock) {
					unlockStars = ((AbilityActivationRestriction_Unlock)res).UnlockStars;
					unlockLevel = ((AbilityActivationRestriction_Unlock)res).UnlockLevel;
				}
				else if(res is AbilityActivationRestriction_Leader) {
					leaderOnly = true;
				}
                else if(res is AbilityActivationRestriction_Artifact) {
					artifactOnly = true;
				}
                else if(res is AbilityActivationRestriction_Crown) {
					crownOnly = true;
				}
			}
		}

		// Only the first damager in the XML array is used. When there is none, baseDamager stays
		// null and apply runs no damage hits.
		if (xml.BaseDamager != null && xml.BaseDamager.Length > 0) {
			baseDamager = xml.BaseDamager[0];
		}

		if(xml.BaseDamagerMods != null) {
			baseDamagerMods = new List<AbilityBaseDamagerMod>(xml.BaseDamagerMods);
		}

		if(xml.PreDamagerEffects != null) {
			preDamageEffects = new List<AbilitySecondaryEffect>(xml.PreDamagerEffects);
		}

		if(xml.PreHitEffects != null) {
			preHitEffects = new List<AbilitySecondaryEffect>(xml.PreHitEffects);
		}
		
		if(xml.SecondaryEffects != null) {
			secondaryEffects = new List<AbilitySecondaryEffect>(xml.SecondaryEffects);
		}

		if(xml.HitEffects != null) {
			hitEffects = new List<AbilitySecondaryEffect>(xml.HitEffects);
		}

		// A present but empty PassiveEffects array still marks the ability passive. Only a
		// non-empty one triggers the consistency check and initializes each effect with the owner
		// and this ability.
		if(xml.PassiveEffects != null) {
			passive = true;
			if(xml.PassiveEffects.Length > 0) {
				if(baseDamagerMods.Count > 0 || secondaryEffects.Count > 0 || preDamageEffects.Count > 0) {
					RxLog.Error("Abilities with Passive effects cannot have damagers, pre-damager effects or secondary effects.",
						RxLog.ReportingMethod.LocalAndRemote, new Dictionary<string, string>{{"ability", name}, {"character", owner.xmlName}});
				}
			
				passiveEffects = new List<AbilityPassiveEffect>(xml.PassiveEffects);
				foreach(AbilityPassiveEffect e in passiveEffects) {
					e.Init(owner, this);
				}
			}
		}

		// External effects are wired to this ability and owner and initialized here. The list
		// itself is not kept on the instance.
		if(xml.ExternalEffects != null) {
			passive = true;
			List<AbilityExternalEffect> remoteEffects = new List<AbilityExternalEffect>(xml.ExternalEffects);
			foreach(AbilityExternalEffect e in remoteEffects) {
				e.parentAbility = this;
				e.parent = owner;
				e.init();
			}
		}

		// Warns about a missing animation name only for non-passive abilities of combat heroes.
		if(!passive && (xml.Anim == string.Empty) && owner.isCombatHero) {
			RxLog.Warning("Ability has no anim name", 
				RxLog.ReportingMethod.LocalAndRemote, new Dictionary<string, string>{{"abilityName", name}, {"heroXML", owner.xmlName}});
		}

		this.facing = xml.Face;
		this.anim = xml.Anim;
		// FXEvents and ApproachData are tested with IsNull rather than != null. A missing approach
		// block leaves approachData null, which apply treats as "no approach move".
		if(!xml.FXEvents.IsNull()) {
			this.fxEvents = new List<FXBaseDataBlock>(xml.FXEvents);
		}

		if(!xml.ApproachData.IsNull()) {
			this.approachData = xml.ApproachData;
		}

		this.extraHitsAnim = xml.ExtraHitsAnim;

		// Upgrade gating runs only when the XML defines upgrades. Each loop removes entries whose
		// upgradeMin exceeds the owner's upgradeCount, and the index advances only when nothing
		// was removed. For example, with upgradeCount 1, a mod with upgradeMin 2 is dropped and
		// one with upgradeMin 1 stays. preHitEffects and hitEffects are not filtered here.
		if(xml.Upgrades != null) {
			if(baseDamagerMods != null) {
				for(int i = 0; i < baseDamagerMods.Count;) {
					if(baseDamagerMods[i].upgradeMin > upgradeCount) {
						baseDamagerMods.RemoveAt(i);
					} else {
						i++;
					}
				}
			}
			if(preDamageEffects != null) {
				for(int i = 0; i < preDamageEffects.Count;) {
					if(preDamageEffects[i].upgradeMin > upgradeCount) {
						preDamageEffects.RemoveAt(i);
					} else {
						i++;
					}
				}
			}
			if(secondaryEffects != null) {
				for(int i = 0; i < secondaryEffects.Count;) {
					if(secondaryEffects[i].upgradeMin > upgradeCount) {
						secondaryEffects.RemoveAt(i);
					} else {
						i++;
					}
				}
			}
			if(passiveEffects != null) {
				for(int i = 0; i < passiveEffects.Count;) {
					if(passiveEffects[i].upgradeMin > upgradeCount) {
						passiveEffects.RemoveAt(i);
					} else {
						i++;
					}
				}
			}

			// Applies upgrades 0 to upgradeCount-1 in order. The break stops early when the owner
			// has more upgrade steps than the XML defines, so upgradeCount 5 with 3 upgrades
			// applies only 3.
			this.upgrades = new List<AbilityUpgrade>(xml.Upgrades);
			for(int i = 0; i < upgradeCount; i++) {
				if(i >= upgrades.Count) {
					break;
				}
				upgrades[i].apply(this);
			}
		}

		// Each pre-damage effect is loaded against this ability. Cooldown decrease or reset combat
		// effects can then turn off allowsCooldownReduction.
		foreach(AbilitySecondaryEffect sec in preDamageEffects) {
			sec.load(this);
			if(sec is AbilitySecondaryEffect_CombatEffect) {
				if (!sec.overrideCooldownChanges &&
					((AbilitySecondaryEffect_CombatEffect)sec).effectType == CombatEffect.EffectType.CooldownDecrease ||
					((AbilitySecondaryEffect_CombatEffect)sec).effectType == CombatEffect.EffectType.CooldownReset) {
					allowsCooldownReduction = false;
				}
			}
		}

		// The same loading and cooldown-flag check for secondary effects. It runs after upgrades
		// so that upgraded effect values are the ones loaded.
		foreach(AbilitySecondaryEffect sec in secondaryEffects) {
			sec.load(this);
			if(sec is AbilitySecondaryEffect_CombatEffect) {
				if (!sec.overrideCooldownChanges && ((AbilitySecondaryEffect_CombatEffect)sec).effectType == CombatEffect.EffectType.CooldownDecrease ||
					((AbilitySecondaryEffect_CombatEffect)sec).effectType == CombatEffect.EffectType.CooldownReset) {
					allowsCooldownReduction = false;
				}
			}
		}

		// Runs last, so a zero-cooldown ability always ends up allowing cooldown reduction
		// whatever its effects set above.
		if (cooldown == 0) {
			allowsCooldownReduction = true;
		}
	}

	/// <summary>
	/// Equals uses exact float equality. An operator value outside the five cases is logged as an
	/// error and compares as false.
	/// </summary>
	public static bool DoCompare(Compare op, float val1, float val2) {
		switch(op) {
		case Compare.Equals:
			return val1 == val2;
		case Compare.GreaterThan:
			return val1 > val2;
		case Compare.GreaterThanOrEqual:
			return val1 >= val2;
		case Compare.LessThanOrEqual:
			return val1 <= val2;
		case Compare.LessThan:
			return val1 < val2;
		}

		RxLog.Error("bad Compare operator passed to DoCompare: " + op, RxLog.ReportingMethod.LocalAndRemote);
		return false;
	}

	/// <summary>
	/// Uses the dictionary indexer, so an XML name not among the Targetting XmlEnum names throws
	/// KeyNotFoundException.
	/// </summary>
	public static Targetting getTargettingTypeFromXMLName(string name) {
		return _stringToTargetting[name];
	}

	/// <summary>
	/// Looked up through the localization table on every access, with xmlName as the key.
	/// </summary>
	public string name {
		get {
			return GameDataManager.getLocalizedString(xmlName);
		}
	}

	/// <summary>
	/// Counts calls to apply during a mission. missionBegin resets it to 0 and only this class can
	/// set it.
	/// </summary>
	public int uses {
		get;
		protected set;
	}

	/// <summary>
	/// Each filter narrows the output of the previous one, so their order in targettingFilters
	/// matters. An empty filter list returns the input unchanged.
	/// </summary>
	public List<Character> filterTargets (List<Character> possibles, MissionInstance mission, bool isAI = false) {
		foreach(TargettingFilter tf in targettingFilters) {
			possibles = tf.filterTargets(possibles, mission, parent, isAI);
		}

		return possibles;
	}

    /// <summary>
    /// True as soon as any standard filter allows All, AllNotMe, Enemy, EnemyTeam or one of the
    /// Target kinds. Self, team-of-self, attacker and last-struck filters, and any non-standard
    /// filter, never make it true.
    /// </summary>
    public bool canHitEnemies() {
        foreach(TargettingFilter tf in targettingFilters) {
            if(tf is TargettingFilter_Standard) {
                TargettingFilter_Standard filter = tf as TargettingFilter_Standard;
                switch(filter.filter) {
                    case Targetting.All:
                    case Targetting.AllNotMe:
                    case Targetting.Enemy:
                    case Targetting.EnemyTeam:
                    case Targetting.Target:
                    case Targetting.TargetTeam:
                    case Targetting.TargetTeamNotTarget:
                        return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Passing -1 uses the owner's current stars or level. Stars are compared first and level only
    /// breaks a tie. For example, with unlockStars 2 and unlockLevel 10, a 2-star level 9 owner is
    /// locked, while a 3-star level 1 owner is unlocked. With no owner, the ability always counts
    /// as unlocked.
    /// </summary>
    public bool isUnlocked(int targetStars = -1, int targetLevel = -1) {
		if(parent == null) {
			return true;
		}

		if(targetStars == -1) {
			targetStars = parent.stars;
		}

		if(targetLevel == -1) {
			targetLevel = parent.level;
		}

		if((unlockStars > targetStars) || ((unlockStars == targetStars) && (unlockLevel > targetLevel))) {
			return false;
		}

		return true;
	}

	/// <summary>
	/// Forwards the stage start to each passive effect, but only while the ability is active.
	/// </summary>
	public virtual void stageBegin(MissionInstance mission, int stageNum, AbilityActivationRestriction.AreaRestriction area, AnimationSequenceItem seqItem, AttackRecord attackRecord) {
		if(!active) {
			return;
		}

		foreach(AbilityPassiveEffect eff in passiveEffects) {
			eff.stageBegin(mission, stageNum, area, seqItem, attackRecord);
		}
	}

	/// <summary>
	/// Unlike stageBegin, this and the next two hooks do not check active.
	/// </summary>
	public virtual void checkDamage(MissionInstance mission, AttackPacket packet, AnimationSequenceItem seqItem) {
		foreach(AbilityPassiveEffect eff in passiveEffects) {
			eff.checkDamage(mission, packet, seqItem);
		}
	}

	/// <summary>
	/// Chains the amount through the passive effects in list order, each receiving the previous
	/// effect's result. With no passive effects, amt comes back unchanged.
	/// </summary>
	public virtual float checkHealing(MissionInstance mission, float amt, AnimationSequenceItem seqItem) {
		foreach(AbilityPassiveEffect eff in passiveEffects) {
			amt = eff.checkHealing(mission, amt, seqItem);
		}

		return amt;
	}

	/// <summary>
	/// The same chaining as checkHealing, applied to the initiative amount.
	/// </summary>
	public virtual float checkInit(MissionInstance mission, float amt, AnimationSequenceItem seqItem) {
		foreach(AbilityPassiveEffect eff in passiveEffects) {
			amt = eff.checkInit(mission, amt, seqItem);
		}

		return amt;
	}
	/// <summary>
	/// Selectable only when active, not passive and off cooldown.
	/// </summary>
	public virtual bool isSelectable() {
		if(!active || passive) {
			return false;
		}

		if(cooldownRemaining > 0) {
			return false;
		}
		
		return true;
	}

	public bool isPassive() {
		return passive;
	}
	
	/// <summary>
	/// Level 0 parses the default dynamic value. Level n parses the dynamicAttribute of upgrade
	/// n-1. A text that fails to parse yields 0, because TryParse sets the out value to 0 on
	/// failure.
	/// </summary>
	float GetDynamicDescriptionAmountForLevel(int level)
	{
		float amt = 0;
		if(level == 0)
		{
			float.TryParse(_xmlDynamicDescriptionDefault, out amt);
		}
		else
		{
			int upgradeIndex = level - 1;
			AbilityUpgrade upgrade = upgrades[upgradeIndex];
			float.TryParse(upgrade.dynamicAttribute, out amt);
		}
		return amt;
	}
	/// <summary>
	/// Builds the tooltip. The dynamic description is filled with the current level's value,
	/// otherwise the static description is used. With includeExtras, status lines follow in a fixed
	/// order: cooldown-reduction note, remaining cooldown, cooldown, initial cooldown, passive,
	/// lock, leader, artifact and silenced.
	/// </summary>
	public string GetDescription(bool includeExtras = true, bool includeInitialCooldown = false, bool onlyShowBase = false, List<int> additionalInstanceLevels = null) {
		StringBuilder retVal = new StringBuilder();
		if (!onlyShowBase && !_xmlDynamicDescription.IsNullOrEmpty())
		{
			string bonusText = "" + GetDynamicDescriptionAmountForLevel(upgradeLevel);

			float nonLeaderUpgradeAmount = 0;
			// Only crown-only abilities add the other instances' levels. Each level is looked up
			// one step lower and the results are summed.
			if(additionalInstanceLevels != null && crownOnly)
			{
				foreach(int level in additionalInstanceLevels)
				{
					nonLeaderUpgradeAmount += GetDynamicDescriptionAmountForLevel(level - 1);
				}
			}

			// The sum is scaled by the first crown restriction's nonLeaderPercentage, which
			// defaults to 1. For example, two instances worth 4 each with a 0.5 percentage give 8
			// × 0.5 = 4, appended after the base value.
			if(nonLeaderUpgradeAmount > 0) {
				float nonLeaderPercentage = 1;
				foreach(AbilityActivationRestriction rest in activateRestrictions) {
					if(rest is AbilityActivationRestriction_Crown) {
						nonLeaderPercentage = (rest as AbilityActivationRestriction_Crown).nonLeaderPercentage;
						break;
					}
				}
				
				nonLeaderUpgradeAmount = nonLeaderUpgradeAmount * nonLeaderPercentage;

				bonusText = bonusText + "<space=2em>" + GameDataManager.getLocalizedString("heroinfo_speed_delta_value", nonLeaderUpgradeAmount);
			}

			string text = GameDataManager.getLocalizedString(_xmlDynamicDescription, bonusText);
			retVal.Append(text);
		}
		else
		{
			retVal.Append(GameDataManager.getLocalizedString(_xmlDescription));
		}
		if(!includeExtras) {
			return retVal.ToString();
		}
		if(!allowsCooldownReduction) {
			retVal.Append(GameDataManager.getLocalizedString("ability_desc_reduces_cooldown"));
		}
		if(cooldownRemaining > 0) {
			retVal.Append("\n" + GameDataManager.getLocalizedString("ability_cooldown_remaining_desc", cooldownRemaining));
		}
		if(cooldown > 0) {
			retVal.Append("\n" + GameDataManager.getLocalizedString("ability_cooldown_desc", cooldown));
            // The initial cooldown line needs both the caller's request and a stored value above
            // 1. Because of the +1 in the constructor, that means an XML initial cooldown of at
            // least 1.
            if (initialCooldown > 1 && includeInitialCooldown) {
				retVal.Append("\n" + GameDataManager.getLocalizedString("ability_cooldown_initial_desc", initialCooldown));
			}
		} else if(passive) {
			retVal.Append("\n" + GameDataManager.getLocalizedString("ability_passive_desc"));
		}
		if(!isUnlocked()) {
			retVal.Append("\n" + GameDataManager.getLocalizedString("ability_locked_desc", unlockStars, unlockLevel));
		}
		if(leaderOnly) {
			if(!active) {
				retVal.Append("\n" + GameDataManager.getLocalizedString("ability_leader_inactive_desc"));
			} else {
				retVal.Append("\n" + GameDataManager.getLocalizedString("ability_leader_active_desc"));
			}
		}
		
		if(artifactOnly) {
			if(!active) {
				retVal.Append("\n" + GameDataManager.getLocalizedString("ability_artifact_inactive_desc"));
			} else {
				retVal.Append("\n" + GameDataManager.getLocalizedString("ability_artifact_active_desc"));
			}
		}
		
		// Reads parent without a null check, unlike isUnlocked.
		if(parent.isSilenced && cooldown > 0 && !passive) {
			retVal.Append("\n" + GameDataManager.getLocalizedString("ability_silenced_desc"));
		}

		return retVal.ToString();
	}

	/// <summary>
	/// Called at the start of the owner's turn while active. It lowers the remaining cooldown by
	/// one, clamped at 0, before forwarding the turn to the passive effects.
	/// </summary>
	public void selfTurnBegin(MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord) {
		if(!active) {
			return;
		}

		cooldownRemaining--;
		if(cooldownRemaining < 0) {
			cooldownRemaining = 0;
		}

		foreach(AbilityPassiveEffect eff in passiveEffects) {
			eff.selfTurnBegin(mission, seqItem, attackRecord);
		}
	}

	/// <summary>
	/// Resets active and uses, then requires every activation restriction to pass for this area and
	/// team. The first failure returns with the ability left inactive, and passive effects then get
	/// no missionBegin call.
	/// </summary>
	public virtual void missionBegin(MissionInstance mission, AbilityActivationRestriction.AreaRestriction area, Team team, AnimationSequenceItem seqItem) {
		active = false;	//by default, abilities are not usable by AI/in the next mission unless an activation restriction makes us active
		this.uses = 0;

		foreach(AbilityActivationRestriction res in activateRestrictions) {
			if(!res.canActivate(this, parent, area, team)) {
				if(MissionInstance.verboseAttackDebug) {
				  RxLog.Log("  disabling ability " + name + " for failing to pass an activation restriction");
				}
				return;	//don't let the ability be active if we don't meet the requirements
			}
		}
		
		active = true;
		foreach(AbilityPassiveEffect eff in passiveEffects) {
			eff.missionBegin(mission, seqItem);
		}
	}

	public virtual void allySpawn(Character ally) {

	}

	/// <summary>
	/// Adds the wait-for-event items for one hit to seq and returns the last hit item created.
	/// Without hit FX data, a single "hit" event item is used, with the default hit VFX only on an
	/// opposing target. With data, each entry adds an optional launch item and then its own hit
	/// item. On an AOE hit, entries without aoeEnabled are skipped, and if all are skipped the
	/// method returns null.
	/// </summary>
	protected AnimationSequenceItem_WaitForEvent spawnHitFX(MissionInstance mission, int hits, AbilityBaseDamager damager, Character attacker, Character target, AnimationSequence seq, bool isAOEHit) {

		AnimationSequenceItem_WaitForEvent hitItem = null;
		if(damager == null || damager.hitFX.IsNull() || damager.hitFX.GetCount() == 0) {
			hitItem = new AnimationSequenceItem_WaitForEvent("hit", parent.uniqueID, hits);
			seq.addSequenceItem(hitItem);

			if(!Character.IsSameTeam(target.teamType, attacker.teamType)) {
				hitItem.addEffect(EffectSequence.factoryFromData(attacker.uniqueID, target.uniqueID, VisualScriptController.defaultHitVFX));
			}
			return hitItem;
		}

		foreach(AbilityHitData hitData in damager.hitFX) {
			if(!hitData.aoeEnabled && isAOEHit) {
				continue;
			}

			if(!hitData.launchEventName.IsNullOrEmpty()) {
        // A launch event count of -1 means wait for as many launch events as the current hit
        // number.
        int count = hitData.launchEventCount;
				if(count == -1) {
					count = hits;
				}
				AnimationSequenceItem_WaitForEvent launchItem = new AnimationSequenceItem_WaitForEvent(hitData.launchEventName, parent.uniqueID, count);
				seq.addSequenceItem(launchItem);
				
				if(!hitData.LaunchVFXData.IsNull() && hitData.LaunchVFXData.GetCount() > 0) {
					foreach(var vfxdata in hitData.LaunchVFXData) {
						launchItem.addEffect(EffectSequence.factoryFromData(attacker.uniqueID, attacker.uniqueID, vfxdata));
					}
				}
				// Beam and projectile entries add their travel visuals from attacker to target on
				// the launch item, on top of any generic launch VFX.
				if(hitData is AbilityHitData_Beam) {
					foreach(BeamVFXDataBlock vfxdata in ((AbilityHitData_Beam)hitData).BeamVFXData) {
						launchItem.addEffect(new EffectSequence_SingleTargetBeam(attacker, target, vfxdata));
					}
				} else if(hitData is AbilityHitData_Projectile) {
					foreach(ProjectileVFXDataBlock vfxdata in ((AbilityHitData_Projectile)hitData).ProjectileVFXData) {
						launchItem.addEffect(new EffectSequence_LaunchProjectile(attacker, target, vfxdata));
					}
					
				} else if(hitData is AbilityHitData_Melee) {

				}
			}

			// A hit event count of -1 likewise means the current hit number, so the third hit
			// waits for the third hit event.
			int hitEventCount = hitData.hitEventCount;
      if (hitEventCount == -1) {
				hitEventCount = hits;
			}
			hitItem = new AnimationSequenceItem_WaitForEvent(hitData.hitEventName, parent.uniqueID, hitEventCount);
			seq.addSequenceItem(hitItem);
			if(!hitData.HitFXData.IsNull() && hitData.HitFXData.GetCount() > 0) {
				foreach(var vfxdata in hitData.HitFXData) {
					hitItem.addEffect(EffectSequence.factoryFromData(attacker.uniqueID, target.uniqueID, vfxdata));
				}
			} else {
				if(!Character.IsSameTeam(target.teamType, attacker.teamType)) {
					hitItem.addEffect(EffectSequence.factoryFromData(attacker.uniqueID, target.uniqueID, VisualScriptController.defaultHitVFX));
				}
			}
		}
		return hitItem;
	}

	/// <summary>
	/// Builds the whole attack into the attacker's animation sequence and applies its results. The
	/// steps run in this order: animation and facing, FX events, pre-damage effects, one pass per
	/// damage hit with extra-hit mods and AOE, secondary effects, action camera, the Total report,
	/// return to root, and the completion event. The order matters because later items wait on
	/// events queued after the earlier ones.
	/// </summary>
	public virtual void apply(MissionInstance mission, Character attacker, Character target, AttackRecord attackRecord) {
		if(VisualScriptController.verboseVisualScriptDebug) {
			RxLog.Log("Ability " + name + " apply " + attacker.xmlName + " on " + target.xmlName);
		}

		AnimationSequence attackSequence = mission.animationGroup.getOrCreateSequenceForCharacter(attacker);

		AnimationSequenceItem_WaitForTime masterItem, attackSequenceMasterItem;
		// A zero-time item at the head of the sequence carries the attack animation, approach or
		// facing, and any action camera effect added later.
		masterItem = attackSequenceMasterItem = new AnimationSequenceItem_WaitForTime(0);
		attackSequence.addSequenceItem(attackSequenceMasterItem);
		EffectSequence_PlayAnimation attackAnimation = new EffectSequence_PlayAnimation(attacker.uniqueID, anim);
		attackSequenceMasterItem.addEffect(attackAnimation);
		
		// A damaging ability aimed at an ally is redirected to a random living opponent unless the
		// attacker is confused or provoked. With no opponents left, apply returns after only the
		// animation has been queued, and uses is not counted.
		if(Character.IsSameTeam(target.teamType, attacker.teamType) && baseDamager != null && !attacker.hasEffectOfType(CombatEffect.EffectType.Confuse) && !attacker.hasEffectOfType(CombatEffect.EffectType.Provoke)) {
			if(MissionInstance.verboseAttackDebug) {
				RxLog.Log("had a target on the same team and am not confused, so picking a random enemy");
			}
			List<Character> availableTargets = mission.getCharactersFromTeam(MissionInfo.opposingTeam(attacker.teamType), false);
			
			if(availableTargets.Count > 0) {
				target = availableTargets[UnityEngine.Random.Range(0, availableTargets.Count)];
			} else {
				return;
			}
		}
		
		// An approach move takes precedence over facing. Its distance is the XML percentage scaled
		// by the target's approachMult.
		if(approachData != null) {
			EffectSequence_ApproachTarget approach = new EffectSequence_ApproachTarget(anim);
			approach.charToMove = attacker.uniqueID;
			approach.destinationCharacter = target.uniqueID;
			approach.approachPerc = approachData.ApproachPerc * target.approachMult;

			attackSequenceMasterItem.addEffect(approach);
		} else if(this.facing != Facing.None) {
			switch(facing) {
				case Ability.Facing.Target:
					// Turning to face the target is skipped when the target is on the attacker's
					// own team.
					if(!Character.IsSameTeam(target.teamType, attacker.teamType)) {
						EffectSequence_FaceCharacter face = new EffectSequence_FaceCharacter(attacker.uniqueID, target.uniqueID);
						attackSequenceMasterItem.addEffect(face);
					}
					break;
				case Ability.Facing.TargetTeam:
					WorldPointSpawnController.WorldPointType dir = 
						WorldPointSpawnController.WorldPointType.OpponentTeam;

					// Non-player attackers face the player team's point and player attackers face
					// the opponents' point.
					if(!Character.IsSameTeam(attacker.teamType, Team.TeamType.Player)) {
						dir = WorldPointSpawnController.WorldPointType.PlayerTeam;
					}
					EffectSequence_FaceWorldPoint faceWorld = new EffectSequence_FaceWorldPoint(attacker.uniqueID, dir);
					attackSequenceMasterItem.addEffect(faceWorld);
					break;
				case Ability.Facing.StageCenter:
					EffectSequence_FaceWorldPoint faceWorldPoint = new EffectSequence_FaceWorldPoint(attacker.uniqueID, 
						WorldPointSpawnController.WorldPointType.StageCenter);
					attackSequenceMasterItem.addEffect(faceWorldPoint);
					break;
			}
		}
		
		if(fxEvents.Count > 0) {
		  if(VisualScriptController.verboseVisualScriptDebug) {
			  RxLog.Log("  adding fxEvents");
			}
			
			foreach(var fxEvent in fxEvents) {

				Character fxTarget;
				// An FX event aims at the target only when its target field is exactly "target".
				// Any other value aims it at the attacker.
				if(fxEvent.target != "target") {
					fxTarget = attacker;
				} else {
					fxTarget = target;
				}
				var fxItem = new AnimationSequenceItem_WaitForEvent(fxEvent.eventName, parent.uniqueID, fxEvent.eventTargetCount);
				attackSequence.addSequenceItem(fxItem);
				fxItem.addEffect(EffectSequence.factoryFromData(attacker.uniqueID, fxTarget.uniqueID, fxEvent));
				if(VisualScriptController.verboseVisualScriptDebug) {
					RxLog.Log("  " + fxEvent.eventName);
				}

			}
		}

		// With no damager, allHits is 0 and the hit loop never runs. nonExtraHits keeps the
		// original count so that hits added later can be told apart.
		int allHits = 0;
		if(baseDamager != null) {
			allHits = baseDamager.hits;
		}
		int realHits = 1;
		int nonExtraHits = allHits;
		// Accumulates damage, crits and kills across all hits and AOE splashes for the Total
		// report and the action camera odds.
		AttackPacket totalAttackPacket = mission.GetOrCreatePacket(attacker, target, attacker.element, attacker.faction, this, "ability apply");

		List<Character> possibleTargets = null;
		
		// Pre-damage effects all wait on one item keyed to predamageEffectEvent, queued before any
		// hit.
		if(preDamageEffects != null && preDamageEffects.Count > 0) {
			var preDamageEffectWait = new AnimationSequenceItem_WaitForEvent(predamageEffectEvent, attacker.uniqueID, 1);
			attackSequence.addSequenceItem(preDamageEffectWait);

			foreach(AbilitySecondaryEffect sec in preDamageEffects) {
				possibleTargets = getTargets(mission, target, attacker, sec.targetting, sec.targetCount, sec.canTargetDead(), sec.targetData, attackRecord);
				if(possibleTargets != null) {
					foreach(Character possibleTarget in possibleTargets) {
						applyEffect(mission, sec, attacker, possibleTarget, preDamageEffectWait, attackRecord);
					}
				} else {
					RxLog.Warning("WARN:  possible bad ability data - got no targets for predamage effect " + sec + "  from ability " + name + " on character " + parent.xmlName,
								RxLog.ReportingMethod.LocalAndRemote);
				}
			}
		}

		AnimationSequenceItem secondaryStart = null;
		AnimationSequenceItem_WaitForEvent hitItem = null;
		// allHits can grow inside the loop when AddMoreHits mods fire, and the condition is
		// rechecked each pass, so added hits run in the same loop.
		for(; realHits <= allHits; realHits++) {
			Character attackTarget = target;
			foreach(AbilityBaseDamagerMod mod in baseDamagerMods) {
				// A mod's hit window excludes its minimum and includes its maximum. With min 1 and
				// max 3 it can act on hits 2 and 3. A proc of 1 or more always fires, otherwise it
				// fires when proc beats the percent roll. RandomHitsMod retargets this hit to a
				// random living member of the original target's team.
				if(mod.minHitsForProc < realHits && mod.maxHitsForProc >= realHits && (mod.proc >= 1f || mod.proc > BaseMissionData.rollPercent())) {
					if(mod is AbilityBaseDamagerMod_RandomHitsMod) {
						possibleTargets = mission.getCharactersFromTeam(target.teamType, false, true);
						
						if(possibleTargets.Count > 0) {
							attackTarget = possibleTargets[UnityEngine.Random.Range(0, possibleTargets.Count)];
							attackRecord.originalTarget = attackTarget;
						}
					}
				}
			}
			
			// Hits past the original count replay extraHitsAnim. Each waits for the n-th
			// "attackLoop" event, so with 3 base hits, hits 4 and 5 wait for loop events 1 and 2.
			if(realHits > nonExtraHits && extraHitsAnim != string.Empty) {
				if(MissionInstance.verboseAttackDebug) {
					RxLog.Log("attackLoop " + parent.uniqueID + " " + (realHits - nonExtraHits));
				}

				var loopWait = new AnimationSequenceItem_WaitForEvent("attackLoop", parent.uniqueID, realHits - nonExtraHits);
				attackSequence.addSequenceItem(loopWait);
				loopWait.addEffect(new EffectSequence_PlayAnimation(attacker.uniqueID, extraHitsAnim));
			}

			hitItem = spawnHitFX(mission, realHits, baseDamager, attacker, attackTarget, attackSequence, false);

			// The last hit item becomes the anchor where secondary effects and the Total report
			// are queued.
			secondaryStart = hitItem;
			if(!Character.IsSameTeam(attackTarget.teamType, attacker.teamType)) {
				playHitSequence(mission, attackTarget, hitItem);
			}

			AttackPacket thisPacket = applyActual(mission, attacker, attackTarget, realHits, hitItem, attackRecord);

			totalAttackPacket.actualDamageDealt += thisPacket.actualDamageDealt;

			if(thisPacket.isCritical) {
				totalAttackPacket.isCritical = true;
				totalAttackPacket.crits++;
			}
			
			if(thisPacket.killedTarget) {
				totalAttackPacket.kills++;
				totalAttackPacket.killedTarget = true;
			}

			// Extra hits here
			foreach(AbilityBaseDamagerMod mod in baseDamagerMods) {
				if(mod.minHitsForProc >= realHits || mod.maxHitsForProc < realHits) {
					continue;
				}
				
				if(mod.proc < 1f && mod.proc <= BaseMissionData.rollPercent()) {
					continue;
				}

				if(mod.critCount > 0 && !thisPacket.isCritical) {
					continue;
				}
				if(mod.killCount > 0 && !thisPacket.killedTarget) {
					continue;
				}

				if(mod.artifactRequired && !attacker.artifactEquipped) {
					continue;
				}
				
				if(mod is AbilityBaseDamagerMod_AddMoreHits) {
	
					// More hits are refused past hit 30, past the original count when
					// capAtOriginalHits is set, or once the hits already added reach maxExtraHits.
					// For example, with 3 base hits and maxExtraHits 2, growth stops once allHits
					// reaches 5.
					if(realHits > 30 || ((mod as AbilityBaseDamagerMod_AddMoreHits).capAtOriginalHits && realHits > nonExtraHits) || 
					   (allHits - nonExtraHits) >=  (mod as AbilityBaseDamagerMod_AddMoreHits).maxExtraHits) {
						continue;
					}
					
					if(MissionInstance.verboseAttackDebug) {
						RxLog.Warning ("AbilityBaseDamagerMod_AddMoreHits adding another hit");
					}
					allHits += (mod as AbilityBaseDamagerMod_AddMoreHits).getHits(mission, attacker, attackTarget, totalAttackPacket, attackRecord);
				}
				else if(mod is AbilityBaseDamagerMod_ShortenCooldown) {
					if(MissionInstance.verboseAttackDebug) {
						RxLog.Warning ("AbilityBaseDamagerMod_ShortenCooldown check " + mod.killCount + " " + thisPacket.killedTarget);
					}
					int amt = (mod as AbilityBaseDamagerMod_ShortenCooldown).amt;
				
					if(MissionInstance.verboseAttackDebug) {
						RxLog.Warning ("AbilityBaseDamagerMod_ShortenCooldown shortening cooldown by " + amt);
					}
					// Lowers the remaining cooldown right away, clamped at 0.
					cooldownRemaining -= amt;
					if(cooldownRemaining < 0) {
						cooldownRemaining = 0;
					}
				}
			}

			mission.reportAttack(thisPacket, hitItem, AttackPhase.Hit, attackRecord);

			if (baseDamager != null) {
				// The splash hits every other living member of the original target's team, even if
				// this hit was redirected. Each splash gets its own hit FX and packet, and adds
				// its damage, crits and kills to the total.
				if(baseDamager.aoe == 1 || thisPacket.aoe) { //allow either the ability to be AOE or the packet itself to be AOE

					possibleTargets = mission.getCharactersFromTeam(target.teamType, false, true);
					foreach (Character aoeTarget in possibleTargets) {
						if(aoeTarget == target) {
							continue;
						}

						AnimationSequenceItem_WaitForEvent aoeHitItem = spawnHitFX(mission, realHits, baseDamager, attacker, aoeTarget, attackSequence, true);

						AttackPacket aoePacket = applyActual(mission, attacker, aoeTarget, realHits, aoeHitItem, attackRecord);
						
						totalAttackPacket.actualDamageDealt += aoePacket.actualDamageDealt;

						if(aoePacket.isCritical) {
							totalAttackPacket.crits++;
						}
						
						if(aoePacket.killedTarget) {
							totalAttackPacket.kills++;
						}

						playHitSequence(mission, aoeTarget, hitItem);
						
						mission.reportAttack(aoePacket, aoeHitItem, AttackPhase.Hit, attackRecord);
						
						mission.ReleasePacketToPool(aoePacket);
					}
				}
			}

			// Each hit's packet goes back to the mission pool after it is reported. The totals
			// live only in totalAttackPacket.
			mission.ReleasePacketToPool(thisPacket);

		}
		
		if(MissionInstance.verboseAttackDebug) {
			RxLog.Warning("checking secondary effects");
		}
		// When no hit ran, secondary effects wait on a zero-count item keyed to
		// secondaryEffectEvent instead.
		if(secondaryStart == null) {
			hitItem = new AnimationSequenceItem_WaitForEvent(secondaryEffectEvent, parent.uniqueID, 0);
			attackSequence.addSequenceItem(hitItem);
			secondaryStart = hitItem;
		}
		
		List<Character> secTargets = null;

		foreach(AbilitySecondaryEffect sec in secondaryEffects) {
			secTargets = getTargets(mission, target, attacker, sec.targetting, sec.targetCount, sec.canTargetDead(), sec.targetData, attackRecord);
			if(secTargets != null) {
				foreach(Character secTarget in secTargets) {
					applyEffect(mission, sec, attacker, secTarget, secondaryStart, attackRecord);
				}
			} else {
				RxLog.Warning("WARN:  possible bad ability data - got no targets for secondary effect " + sec + "  from ability " + name + " on character " + parent.xmlName,
				              RxLog.ReportingMethod.LocalAndRemote);
			}
		}
		
		// The action camera is considered only for player attacks by an attacker who is not
		// confused, and only when the mission allows it or camera debug is on.
		if(Character.IsSameTeam(attacker.teamType, Team.TeamType.Player) && !attacker.hasEffectOfType(CombatEffect.EffectType.Confuse) && 
		   (ActionCameraManager.verboseCameraDebug || mission.actionCamAllowed())) {
			if(!actionCamSequence.IsNull() && actionCamSequence != string.Empty) {

				// Camera debug forces the chance to 1. Otherwise an override percentage wins, then
				// the game-defined kill chance, then the crit chance, then the non-crit chance. A
				// kill takes precedence over a crit.
				float chance = 0;
				if(ActionCameraManager.verboseCameraDebug) {
					chance = 1f;
				} else if(actionCamChanceOverrideActive) {
					chance = actionCamChanceOverridePct;
				} else {
					chance = GameDataManager.gameDefs.GetFloat("actionCamNonCritChance");
					if(totalAttackPacket.kills > 0) {
						chance = GameDataManager.gameDefs.GetFloat("actionCamKillChance");
					} else if (totalAttackPacket.crits > 0) {
						chance = GameDataManager.gameDefs.GetFloat("actionCamCritChance");
					}
				}
				if(chance > BaseMissionData.rollPercent()) {
					// The camera is given the ids of the targets left from the last getTargets or
					// AOE list and from the last secondary effect.
					List<RxGukey> guids = new List<RxGukey>();
					if(possibleTargets != null) {
						for(int j = 0; j < possibleTargets.Count; j++) {
							guids.Add(possibleTargets[j].uniqueID);
						}
					}
					if(secTargets != null) {
						for(int j = 0; j < secTargets.Count; j++) {
							guids.Add(secTargets[j].uniqueID);
						}
					}
					mission.animationGroup.setPlaybackSpeed(BaseMissionData.AutoplaySpeedSettings.Normal);
					EffectSequence_ActionCameraSequence actionCamSequenceEffect = new EffectSequence_ActionCameraSequence(
						attacker, target, guids, actionCamSequence, 0);
					masterItem.addEffect(actionCamSequenceEffect);
				}
			}
		}

		// The Total report is anchored on secondaryStart, so it goes out with the secondary
		// effects rather than at animation end.
		mission.reportAttack(totalAttackPacket, secondaryStart, AttackPhase.Total, attackRecord);

		if(approachData != null) {
			hitItem = new AnimationSequenceItem_WaitForEvent("resetToRoot", parent.uniqueID, 0);
			attackSequence.addSequenceItem(hitItem);

			EffectSequence_MoveCharacterToRoot resetToRoot = new EffectSequence_MoveCharacterToRoot();
			resetToRoot.charToMove = attacker.uniqueID;
			resetToRoot.duration = approachData.ResetTime;

			hitItem.addEffect(resetToRoot);
		}

		uses++;
		
		hitItem = new AnimationSequenceItem_WaitForEvent("animComplete", parent.uniqueID, 0);
		attackSequence.addSequenceItem(hitItem);

		// Facing is reset on animation completion only when facing was applied without an
		// approach, which matches the branch taken at the start.
		if(approachData == null && facing != Facing.None) {
			EffectSequence_ResetFacing reset = new EffectSequence_ResetFacing(attacker.uniqueID);
			hitItem.addEffect(reset);
		}
		if(Character.IsSameTeam(attacker.teamType, Team.TeamType.Player)) {
			hitItem.addEffect(new EffectSequence_FireEvent(new TutorialCountPlayerAttackMessage(attacker)));
		} else {
			hitItem.addEffect(new EffectSequence_FireEvent(new TutorialCountEnemyAttackMessage(attacker)));
		}
	}

	/// <summary>
	/// For a target that names a recoil parent, the hit reaction plays on the first living teammate
	/// whose xmlName matches. If none matches, it plays on the target itself.
	/// </summary>
	private void playHitSequence(MissionInstance mission, Character target, AnimationSequenceItem hitItem) {
		if(target.recoilParentName != string.Empty) {
			//we want to combine hit recoil via both hands if this is a two-part character and the hard work has already been done
			List<Character> teamList = mission.getCharactersFromTeam(target.teamType, false, true);
			foreach(Character c in teamList) {
				if(c.xmlName == target.recoilParentName) {
					target = c;
					break;
				}
			}
		}
		EffectSequence_PlayHitSequence hitSeq = new EffectSequence_PlayHitSequence(target.uniqueID);
		hitItem.addEffect(hitSeq);
	}

	///
	/// MAIN TARGETTING METHOD
	///

	public static List<Character> GetPossibleTargets(MissionInstance mission, Character self, Character attacker, Character target, Targetting targetting, AttackRecord attackRecord, bool includeDead, bool includeAlive) {
		List<Character> retVal = new List<Character>();
		
		Team.TeamType attackerTeam = Team.TeamType.Player;
		
		if(attacker != null) {
			attackerTeam = attacker.teamType;
		} else {
			attackerTeam = MissionInfo.opposingTeam(target.teamType);
		}

		Team.TeamType targetTeam = Team.TeamType.Player;
		if(target != null) {
			targetTeam = target.teamType;
		} else {
			targetTeam = MissionInfo.opposingTeam(attackerTeam);
		}

		Team.TeamType selfTeam = Team.TeamType.Player;
		if(self != null) {
			selfTeam = self.teamType;
		} else {
			selfTeam = attackerTeam;
		}
		switch(targetting) {
			case Targetting.All:
				// All and AllNotMe copy mission.allCharacters, so removing the attacker does not
				// change the mission's list.
				retVal.AddRange(mission.allCharacters);
				break;
			case Targetting.AllNotMe:
				retVal.AddRange(mission.allCharacters);
				if(attacker != null) {
					retVal.Remove(attacker);
				}
				break;
			case Targetting.Self:
				if(self != null) {
					retVal.Add(self);
				}
				break;
			case Targetting.SelfTeam:
				retVal = mission.getCharactersFromTeam(selfTeam, includeDead, includeAlive);
				break;
			case Targetting.Attacker:
				if(attacker != null) {
					retVal.Add(attacker);
				}
				break;
			case Targetting.AttackerTeam:
				retVal = mission.getCharactersFromTeam(attackerTeam, includeDead, includeAlive);
				break;
			case Targetting.AttackerTeamNotAttacker:
				retVal = mission.getCharactersFromTeam(attackerTeam, includeDead, includeAlive);
				if(attacker != null) {
					retVal.Remove(attacker);
				}
				break;

			// Enemy and Target both resolve to the single given target.
			case Targetting.Enemy:
			case Targetting.Target:
				if(target != null) {
					retVal.Add(target);
				}
				break;
			case Targetting.EnemyTeam:
				retVal = mission.getCharactersFromTeam(MissionInfo.opposingTeam(attacker.teamType), includeDead, includeAlive);
				break;
			case Targetting.TargetTeam:
				retVal = mission.getCharactersFromTeam(targetTeam, includeDead, includeAlive);
				break;
			case Targetting.TargetTeamNotTarget:
				retVal = mission.getCharactersFromTeam(targetTeam, includeDead, includeAlive);
				if(target != null) {
					retVal.Remove(target);
				}
				break;
			case Targetting.LastEnemyStruck:
				// With no record of a last enemy struck, this falls back to every living member of
				// the team opposing the attacker.
				if(attackRecord == null || attackRecord.lastEnemyStruck == null) {
					retVal = mission.getCharactersFromTeam(MissionInfo.opposingTeam(attackerTeam), false, true);
				} else {
					retVal.Add(attackRecord.lastEnemyStruck);
				}
				break;
			case Targetting.LastTargetStruck:
				// A non-null record adds lastTargetStruck as it is.
				if(attackRecord != null) {
					retVal.Add(attackRecord.lastTargetStruck);
				} else {
					RxLog.Warning("bad info passed to Ability.getTargets(), attack record is null but we want LastTargetStruck",
						RxLog.ReportingMethod.LocalAndRemote);
				}
				break;
		}
		return retVal;
	}

	/// <summary>
	/// Resolves targets for one effect, with the attacker serving as self and only living
	/// characters. targetData has the form "key|extra". Only the part after the first bar is kept
	/// as extra, so "mustHaveBuff|x" filters by x and "sort|lowesthealth" orders by HP percent.
	/// </summary>
	public static List<Character> getTargets(MissionInstance mission, Character target, Character attacker, Targetting targetBase, int targetCount, bool includeDead, 
		string targetData, AttackRecord attackRecord) {

		List<Character> possibleTargets = GetPossibleTargets(mission, attacker, attacker, target, targetBase, attackRecord, includeDead, true);

		bool randomPull = true;
		if(targetData != string.Empty) {
			string targetDataEx = string.Empty;
			if(targetData.Contains("|")) {
				string[] parts = targetData.Split('|');
				targetData = parts[0];
				targetDataEx = string.Empty + parts[1];
			}
			switch(targetData) {
				case "mustHaveBuff":
					new CharacterFilter_MustHaveBuff(targetDataEx).filter(possibleTargets);
					break;
				case "mustHaveDebuff":
					new CharacterFilter_MustHaveDebuff(targetDataEx).filter(possibleTargets);
					break;
				case "mustHaveEffect":
					new CharacterFilter_MustHaveEffect(targetDataEx).filter(possibleTargets);
					break;
				case "mustBeHeroType":
					new CharacterFilter_MustBeOfHeroType(targetDataEx).filter(possibleTargets);
					break;
				default:
					break;
			}
			// For "sort" with lowesthealth or lowestinit the order is ascending, and for
			// highestinit it is descending. Any other case sorts by xmlName. Only a sort
			// comparison clears randomPull, and the list is then cut to the first targetCount.
			possibleTargets.Sort(delegate(Character p1, Character p2) { 
				if(targetData == "sort" && targetDataEx != null) {
					switch(targetDataEx) {
						case "lowesthealth":
							randomPull = false;
							return p1.getStatValue(Character.StatType.HPPercent).CompareTo(p2.getStatValue(Character.StatType.HPPercent));
						case "lowestinit":
							randomPull = false;
							return p1.getStatValue(Character.StatType.Initiative).CompareTo(p2.getStatValue(Character.StatType.Initiative));

						case "highestinit":
							randomPull = false;
							return p2.getStatValue(Character.StatType.Initiative).CompareTo(p1.getStatValue(Character.StatType.Initiative));
					}
				}
				return p1.xmlName.CompareTo(p2.xmlName);
			});
		}

		// A random pull takes up to targetCount distinct characters without replacement. With 5
		// candidates and a count of 2 it returns 2 different ones, and with a count of 0 or less
		// it returns none.
		if (randomPull) {
			List<Character> retVal = new List<Character>();

			while (possibleTargets.Count > 0 && targetCount > 0) {
				int index = UnityEngine.Random.Range(0, possibleTargets.Count);

				retVal.Add(possibleTargets[index]);
				possibleTargets.RemoveAt(index);

				targetCount--;
			}

			return retVal;
		}
		// Math.Max and Math.Min keep the range valid for counts that are negative or larger than
		// the list. For example, a count of 3 with 2 candidates returns both.
		return possibleTargets.GetRange(0, Math.Max(0, Math.Min(targetCount, possibleTargets.Count)));
	}

	/// <summary>
	/// Applies one secondary effect to one target. A guarded target is swapped for its defender
	/// when the defender is an opponent of the attacker, alive, and neither stunned nor asleep. A
	/// null result from the effect skips evaluation, result checks and hit FX, but the packet is
	/// always returned to the pool.
	/// </summary>
	public void applyEffect(MissionInstance mission, AbilitySecondaryEffect sec, Character attacker, Character target, AnimationSequenceItem seqItem, AttackRecord attackRecord) {
		if(MissionInstance.verboseAttackDebug) {
			if (sec == null) {
				RxLog.Log ("applyEffect sec is null!");
			}
			if (attacker == null) {
				RxLog.Log ("applyEffect attacker is null!");
			}
			if (target == null) {
				RxLog.Log ("applyEffect target is null!");
			}
			
			RxLog.Log("applyEffect " + sec + " " + attacker.xmlName + " " + target.xmlName);
		}

		CombatEffect effect =
			target.getEffectOfType (CombatEffect.EffectType.Guarded);

		if (effect != null) {
			Character defender = (effect as CombatEffect.CombatEffect_Guarded_Base).defender;
			if( !Character.IsSameTeam(attacker.teamType, defender.teamType) && 
			    (defender.dead == false) && (defender.hasEffectOfType (CombatEffect.EffectType.Stun) == false) && 
			    (defender.hasEffectOfType (CombatEffect.EffectType.Sleep) == false))
			{
				target = defender;
			}
		}

		AttackPacket attackPacket = mission.GetOrCreatePacket(attacker, target, element, faction, this, "applyEffect");

		AttackPacket resultAttack = sec.apply(attacker, target, attackPacket, mission, seqItem, attackRecord);
		if(resultAttack != null) {
			mission.evaluateAttack(attacker, target, resultAttack, seqItem, attackRecord);
			sec.checkActualResults(attacker, target, mission, seqItem, resultAttack, attackRecord);

			if(!sec.hitFX.IsNull()) {
				VisualScriptController.processFXList(new List<AbilityHitData>(sec.hitFX), attacker, target, mission, seqItem, true);
			}
		}
		
		mission.ReleasePacketToPool(attackPacket);
	}

	/// <summary>
	/// Fills arrowData with the target's predicted health fraction after the base damager alone,
	/// without mods or stat scaling. For example, 500 hp minus 100 power against 1000 max HP gives
	/// 0.4. Nothing is written when there is no damager or no power.
	/// </summary>
	public void getEstimateData(MissionInstance mission, Character attacker, Character target, ArrowData arrowData) {
		AttackPacket attackPacket = mission.GetOrCreatePacket(attacker, target, attacker.element, attacker.faction, this, "getEstimateData");
		
		if (baseDamager != null) {
			baseDamager.apply (attacker, target, attackPacket);
			if (attackPacket.initialPower > 0)
			{
				float newHealth = target.hp - attackPacket.initialPower;
				arrowData.estimatedHealthPerc = newHealth / target.getStatValue (Character.StatType.HP);
			}
		}
		mission.ReleasePacketToPool(attackPacket);
	}

	/// <summary>
	/// Scores a target for the AI. A damaging ability gets +30 against a non-invincible target. An
	/// AOE adds 30 for three or more living enemies, 15 for two, and -15 otherwise, plus the
	/// hit-effect weights. Secondary-effect weights are always added, and any effect flagged
	/// noAIWeight is skipped.
	/// </summary>
	public virtual int evaluateTarget(MissionInstance mission, Character target, Team targetTeam, Team opposingTeam) {
		int currWeight = 0;
		
		if (this.baseDamager != null) {
			if(!target.hasEffectOfType(CombatEffect.EffectType.Invincibility)) {
				currWeight += 30;
			}
			if(baseDamager.aoe > 0) {
				int charEval = targetTeam.livingCharacters;
				if(charEval >= 3) {
					currWeight += 30;
				} else if(charEval == 2) {
					currWeight += 15;
				} else {
					currWeight -= 15;
				}
			}
			if(!this.hitEffects.IsNull() && this.hitEffects.Count > 0) {
				foreach(AbilitySecondaryEffect sec in this.hitEffects) {
					if(sec.noAIWeight) {
						continue;
					}
					currWeight += sec.evaluateTargetFull(parent, target, this, mission);
				}
			}
		}
		
		if(!this.secondaryEffects.IsNull() && this.secondaryEffects.Count > 0) {
			foreach(AbilitySecondaryEffect sec in this.secondaryEffects) {
				if(sec.noAIWeight) {
					continue;
				}
				currWeight += sec.evaluateTargetFull(parent, target, this, mission);
			}
		}
		return currWeight;
	}

	/// <summary>
	/// Resolves a single hit on one target and returns its packet, which the caller must release to
	/// the pool. Pre-hit effects run first, then the damager and each mod fill the packet. Power is
	/// scaled by the attacker's AllDamage and by 1 minus the target's DamageReduction, so 100 × 1.2
	/// × (1 - 0.25) = 90, before the mission evaluates it. Hit effects are applied last.
	/// </summary>
	AttackPacket applyActual(MissionInstance mission, Character attacker, Character target, int hitNumber, AnimationSequenceItem seqItem, AttackRecord attackRecord) {


		if(preHitEffects != null && preHitEffects.Count > 0) {
			foreach(AbilitySecondaryEffect sec in preHitEffects) {
				List<Character> possibleTargets = getTargets(mission, target, attacker, sec.targetting, sec.targetCount, sec.canTargetDead(), sec.targetData, attackRecord);
				if(possibleTargets != null) {
					foreach(Character possibleTarget in possibleTargets) {
						applyEffect(mission, sec, attacker, possibleTarget, seqItem, attackRecord);
					}
				} else {
					RxLog.Warning("WARN:  possible bad ability data - got no targets for preHitEffects effect " + sec + "  from ability " + name + " on character " + parent.xmlName,
								RxLog.ReportingMethod.LocalAndRemote);
				}
			}
		}

		AttackPacket attackPacket = mission.GetOrCreatePacket(attacker, target, element, faction, this, "applyActual 1");

		if(baseDamager != null) {
			baseDamager.apply(attacker, target, attackPacket);
		}

		foreach(AbilityBaseDamagerMod mod in baseDamagerMods) {
			mod.apply(mission, attacker, target, hitNumber, attackPacket, attackRecord, seqItem);
		}

		attackPacket.initialPower *= attacker.getStatValue(Character.StatType.AllDamage);
		attackPacket.initialPower *= (1 - target.getStatValue(Character.StatType.DamageReduction));

		mission.evaluateAttack(attacker, target, attackPacket, seqItem, attackRecord);
		if(MissionInstance.verboseAttackDebug) {
			RxLog.Warning ("applying hit effects for " + name + " " + hitEffects.Count);
		}
		foreach(AbilitySecondaryEffect sec in hitEffects) {
			List<Character> possibleTargets = getTargets(mission, target, attacker, sec.targetting, sec.targetCount, sec.canTargetDead(), sec.targetData, attackRecord);
			if(possibleTargets != null) {
				foreach(Character possibleTarget in possibleTargets) {
					applyEffect(mission, sec, attacker, possibleTarget, seqItem, attackRecord);
				}
			}
			else {
				RxLog.Warning("WARN:  possible bad ability data - got no targets for predamage effect " + sec + "  from ability " + name + " on character " + parent.xmlName,
				              RxLog.ReportingMethod.LocalAndRemote);
			}
		}

		return attackPacket;
	}

	/// <summary>
	/// Both upgrade queries are answered by the owner using this ability's indexID slot.
	/// </summary>
	public bool IsMaxUpgraded()
	{
		return parent.isMaxSkilled(indexID);
	}

	public int GetMaxUpgrades()
	{
		return parent.GetMaxAbilityUpgrades(indexID);
	}
}
