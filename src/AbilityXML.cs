/*
 * Maps, through XmlSerializer attributes, an ability element in a data file onto an AbilityXML
 * object; the class holds data only and has no methods. Each array property maps the child tag
 * names of one list element to concrete subclasses, so the tag picks the type built for each
 * entry. A tag name only counts inside the list that declares it, as with standard or artifact.
 * List elements that are absent leave their property null, while fields with initializers keep
 * those values when their element is missing.
 */
using UnityEngine;
using System.Xml.Serialization;

/// <summary>
/// Deserializing this class directly requires the document root to be named ability.
/// </summary>
[XmlRoot("ability")]
public class AbilityXML
{
	[XmlElement("name")]
	public string Name { get; set; }

	/// <summary>
	/// XmlSerializer only knows the derived types listed here. An entry whose tag is not listed is
	/// skipped when reading, and an instance of an unlisted subclass makes serialization throw, so
	/// a new restriction type needs its own XmlArrayItem line.
	/// </summary>
	[XmlArray(ElementName = "activate_restrictions")]
	[XmlArrayItem("factor", typeof(AbilityActivationRestriction_Factor))]
	[XmlArrayItem("trait", typeof(AbilityActivationRestriction_Trait))]
    [XmlArrayItem("leader", typeof(AbilityActivationRestriction_Leader))]
	[XmlArrayItem("area", typeof(AbilityActivationRestriction_Area))]
	[XmlArrayItem("unlock", typeof(AbilityActivationRestriction_Unlock))]
	[XmlArrayItem("startinactive", typeof(AbilityActivationRestriction_StartInactive))]
	[XmlArrayItem("artifact", typeof(AbilityActivationRestriction_Artifact))]
    [XmlArrayItem("crown", typeof(AbilityActivationRestriction_Crown))]
	public AbilityActivationRestriction[] ActivateRestrictions { get; set; }
	
	/// <summary>
	/// Entries keep their document order in the resulting array, since XmlSerializer fills arrays
	/// in the order it reads the items.
	/// </summary>
	[XmlArray(ElementName = "targetting")]
	[XmlArrayItem("standard", typeof(AbilityTargettingFilter_Standard))]
	[XmlArrayItem("requirenumberofeffects", typeof(AbilityTargettingFilter_RequireNumberOfEffects))]
	[XmlArrayItem("requirespecificeffect", typeof(AbilityTargettingFilter_RequireSpecificEffect))]
	[XmlArrayItem("ainame", typeof(AbilityTargettingFilter_ByAIName))]
	[XmlArrayItem("sortbystat", typeof(AbilityTargettingFilter_SortByStatValue))]
	public TargettingFilter[] TargettingRestrictions { get; set; }

	/// <summary>
	/// Only the standard tag is mapped, yet the property is an array, so a data file may list
	/// several standard damagers.
	/// </summary>
	[XmlArray(ElementName = "base_damager")]
	[XmlArrayItem("standard", typeof(AbilityBaseDamager_Standard))]
	public AbilityBaseDamager[] BaseDamager { get; set; }

	/// <summary>
	/// The artifact tag here builds AbilityBaseDamagerMod_Standard_Artifact, a different type from
	/// the artifact entry under activate_restrictions.
	/// </summary>
	[XmlArray(ElementName = "base_damager_mods")]
	[XmlArrayItem("standard", typeof(AbilityBaseDamagerMod_Standard))]
	[XmlArrayItem("basedoneffect", typeof(AbilityBaseDamagerMod_Standard_BasedOnEffect))]
	[XmlArrayItem("basedoneffect_landed", typeof(AbilityBaseDamagerMod_Standard_BasedOnEffect_Landed))]
	[XmlArrayItem("basedoneffectcount", typeof(AbilityBaseDamagerMod_Standard_BasedOnNumberOfEffects))]
	[XmlArrayItem("basedoneffectcount_landed", typeof(AbilityBaseDamagerMod_Standard_BasedOnNumberOfEffects_Landed))]
	[XmlArrayItem("basedoncounter", typeof(AbilityBaseDamagerMod_Standard_BasedOnCounter))]
	[XmlArrayItem("basedonstat", typeof(AbilityBaseDamagerMod_Standard_BasedOnStat))]
	[XmlArrayItem("damagescaleonstat", typeof(AbilityBaseDamagerMod_Standard_DamageScaleOnStat))]
	[XmlArrayItem("randomhits", typeof(AbilityBaseDamagerMod_RandomHitsMod))]
	[XmlArrayItem("addmorehits", typeof(AbilityBaseDamagerMod_AddMoreHits))]
    [XmlArrayItem("shortencooldown", typeof(AbilityBaseDamagerMod_ShortenCooldown))]
	[XmlArrayItem("artifact", typeof(AbilityBaseDamagerMod_Standard_Artifact))]
	[XmlArrayItem("basedoninstanthealing", typeof(AbilityBaseDamagerMod_Standard_BasedOnInstantHealing))]
	[XmlArrayItem("basedonuses", typeof(AbilityBaseDamagerMod_Standard_BasedOnUses))]	
	public AbilityBaseDamagerMod[] BaseDamagerMods { get; set; }

	/// <summary>
	/// The four lists hit_effects, prehit_effects, predamager_effects and secondary_effects declare
	/// the same tag-to-type table. A new AbilitySecondaryEffect subclass must be added to each list
	/// that should accept it, or that list skips the tag.
	/// </summary>
	[XmlArray(ElementName = "hit_effects")]
	[XmlArrayItem("standard", typeof(AbilitySecondaryEffect_CombatEffect))]
	[XmlArrayItem("heal", typeof(AbilitySecondaryEffect_Heal))]
	[XmlArrayItem("directdamage", typeof(AbilitySecondaryEffect_DirectDamage))]
	[XmlArrayItem("statdamage", typeof(AbilitySecondaryEffect_StatDamage))]
	[XmlArrayItem("bomb", typeof(AbilitySecondaryEffect_Bomb))]
	[XmlArrayItem("shield", typeof(AbilitySecondaryEffect_Shield))]
	[XmlArrayItem("transmute", typeof(AbilitySecondaryEffect_TransmuteEffects))]
	[XmlArrayItem("leech", typeof(AbilitySecondaryEffect_Leech))]
	[XmlArrayItem("debufftransfer", typeof(AbilitySecondaryEffect_DebuffTransfer))]
	[XmlArrayItem("duplicateeffect", typeof(AbilitySecondaryEffect_DuplicateEffect))]
	[XmlArrayItem("normalizehp", typeof(AbilitySecondaryEffect_NormalizeHP))]
	[XmlArrayItem("normalizeinit", typeof(AbilitySecondaryEffect_NormalizeInit))]
	[XmlArrayItem("normalizestat", typeof(AbilitySecondaryEffect_NormalizeStat))]
	public AbilitySecondaryEffect[] HitEffects { get; set; }


	/// <summary>
	/// Same table as hit_effects; keep the two in step when adding effect types.
	/// </summary>
	[XmlArray(ElementName = "prehit_effects")]
	[XmlArrayItem("standard", typeof(AbilitySecondaryEffect_CombatEffect))]
	[XmlArrayItem("heal", typeof(AbilitySecondaryEffect_Heal))]
	[XmlArrayItem("directdamage", typeof(AbilitySecondaryEffect_DirectDamage))]
	[XmlArrayItem("statdamage", typeof(AbilitySecondaryEffect_StatDamage))]
	[XmlArrayItem("bomb", typeof(AbilitySecondaryEffect_Bomb))]
	[XmlArrayItem("shield", typeof(AbilitySecondaryEffect_Shield))]
	[XmlArrayItem("transmute", typeof(AbilitySecondaryEffect_TransmuteEffects))]
	[XmlArrayItem("leech", typeof(AbilitySecondaryEffect_Leech))]
	[XmlArrayItem("debufftransfer", typeof(AbilitySecondaryEffect_DebuffTransfer))]
	[XmlArrayItem("duplicateeffect", typeof(AbilitySecondaryEffect_DuplicateEffect))]
	[XmlArrayItem("normalizehp", typeof(AbilitySecondaryEffect_NormalizeHP))]
	[XmlArrayItem("normalizeinit", typeof(AbilitySecondaryEffect_NormalizeInit))]
	[XmlArrayItem("normalizestat", typeof(AbilitySecondaryEffect_NormalizeStat))]
	public AbilitySecondaryEffect[] PreHitEffects { get; set; }

	/// <summary>
	/// Same table again, read into PreDamagerEffects.
	/// </summary>
	[XmlArray(ElementName = "predamager_effects")]
	[XmlArrayItem("standard", typeof(AbilitySecondaryEffect_CombatEffect))]
	[XmlArrayItem("heal", typeof(AbilitySecondaryEffect_Heal))]
	[XmlArrayItem("directdamage", typeof(AbilitySecondaryEffect_DirectDamage))]
	[XmlArrayItem("statdamage", typeof(AbilitySecondaryEffect_StatDamage))]
	[XmlArrayItem("bomb", typeof(AbilitySecondaryEffect_Bomb))]
	[XmlArrayItem("shield", typeof(AbilitySecondaryEffect_Shield))]
	[XmlArrayItem("transmute", typeof(AbilitySecondaryEffect_TransmuteEffects))]
	[XmlArrayItem("leech", typeof(AbilitySecondaryEffect_Leech))]
	[XmlArrayItem("debufftransfer", typeof(AbilitySecondaryEffect_DebuffTransfer))]
	[XmlArrayItem("duplicateeffect", typeof(AbilitySecondaryEffect_DuplicateEffect))]
	[XmlArrayItem("normalizehp", typeof(AbilitySecondaryEffect_NormalizeHP))]
	[XmlArrayItem("normalizeinit", typeof(AbilitySecondaryEffect_NormalizeInit))]
	[XmlArrayItem("normalizestat", typeof(AbilitySecondaryEffect_NormalizeStat))]
	public AbilitySecondaryEffect[] PreDamagerEffects { get; set; }


	/// <summary>
	/// Same table again, read into SecondaryEffects.
	/// </summary>
	[XmlArray(ElementName = "secondary_effects")]
	[XmlArrayItem("standard", typeof(AbilitySecondaryEffect_CombatEffect))]
	[XmlArrayItem("heal", typeof(AbilitySecondaryEffect_Heal))]
	[XmlArrayItem("directdamage", typeof(AbilitySecondaryEffect_DirectDamage))]
	[XmlArrayItem("statdamage", typeof(AbilitySecondaryEffect_StatDamage))]
	[XmlArrayItem("bomb", typeof(AbilitySecondaryEffect_Bomb))]
	[XmlArrayItem("shield", typeof(AbilitySecondaryEffect_Shield))]
	[XmlArrayItem("transmute", typeof(AbilitySecondaryEffect_TransmuteEffects))]
	[XmlArrayItem("leech", typeof(AbilitySecondaryEffect_Leech))]
	[XmlArrayItem("debufftransfer", typeof(AbilitySecondaryEffect_DebuffTransfer))]
	[XmlArrayItem("duplicateeffect", typeof(AbilitySecondaryEffect_DuplicateEffect))]
	[XmlArrayItem("normalizehp", typeof(AbilitySecondaryEffect_NormalizeHP))]
	[XmlArrayItem("normalizeinit", typeof(AbilitySecondaryEffect_NormalizeInit))]
	[XmlArrayItem("normalizestat", typeof(AbilitySecondaryEffect_NormalizeStat))]
	public AbilitySecondaryEffect[] SecondaryEffects { get; set; }

	/// <summary>
	/// Element names are compared case-sensitively, so tags with underscores such as
	/// damage_reduction and counter_hit must match exactly.
	/// </summary>
	[XmlArray(ElementName = "passive_effects")]
	[XmlArrayItem("buff", typeof(AbilityPassiveEffect_BuffEffect))]
	[XmlArrayItem("hitreact", typeof(AbilityPassiveEffect_ReactToHit))]
	[XmlArrayItem("deathreact", typeof(AbilityPassiveEffect_ReactToDeath))]
	[XmlArrayItem("attackreact", typeof(AbilityPassiveEffect_ReactToAttack))]
	[XmlArrayItem("damagereact", typeof(AbilityPassiveEffect_ReactToDamage))]
	[XmlArrayItem("effectreact", typeof(AbilityPassiveEffect_ReactToEffect))]
	[XmlArrayItem("effectpurgedreact", typeof(AbilityPassiveEffect_ReactToEffectPurged))]
	[XmlArrayItem("statbuff", typeof(AbilityPassiveEffect_StatBuff))]
	[XmlArrayItem("statmod", typeof(AbilityPassiveEffect_StatMod))]
	[XmlArrayItem("phoenix", typeof(AbilityPassiveEffect_Phoenix))]
	[XmlArrayItem("damage_reduction", typeof(AbilityPassiveEffect_DamageReduction))]
	[XmlArrayItem("damage_limit", typeof(AbilityPassiveEffect_DamageLimit))]
	[XmlArrayItem("ferret", typeof(AbilityPassiveEffect_Ferret))]
	[XmlArrayItem("counter_hit", typeof(AbilityPassiveEffect_HitCounter))]
	[XmlArrayItem("counter_turn", typeof(AbilityPassiveEffect_TurnCounter))]
	[XmlArrayItem("health_threshold", typeof(AbilityPassiveEffect_HealthThreshold))]
	[XmlArrayItem("init_mod", typeof(AbilityPassiveEffect_InitiativeMod))]
	public AbilityPassiveEffect[] PassiveEffects { get; set; }

	/// <summary>
	/// The standard tag maps to the base AbilityExternalEffect itself, so every entry is built as
	/// that class; a subclass would need its own XmlArrayItem line to be created.
	/// </summary>
	[XmlArray(ElementName = "external_effects")]
	[XmlArrayItem("standard", typeof(AbilityExternalEffect))]
	public AbilityExternalEffect[] ExternalEffects { get; set; }

	/// <summary>
	/// The addeffects tag builds AbilityUpdate_AddEffects, whose name lacks the AbilityUpgrade_
	/// prefix the other entries use; search for that exact name when tracing it. The leech tag here
	/// builds an upgrade, not the leech secondary effect.
	/// </summary>
	[XmlArray(ElementName = "upgrades")]
	[XmlArrayItem("base_damager", typeof(AbilityUpgrade_Damager))]
	[XmlArrayItem("base_damager_mod", typeof(AbilityUpgrade_DamagerModStandard))]
	[XmlArrayItem("damagerhits", typeof(AbilityUpgrade_DamagerHits))]
	[XmlArrayItem("procchance", typeof(AbilityUpgrade_ProcChance))]
	[XmlArrayItem("cooldownreduce", typeof(AbilityUpgrade_CooldownReduce))]
	[XmlArrayItem("addeffects", typeof(AbilityUpdate_AddEffects))]
	[XmlArrayItem("initialcooldownreduce", typeof(AbilityUpgrade_InitialCooldownReduce))]
	[XmlArrayItem("duration", typeof(AbilityUpgrade_EffectDuration))]
	[XmlArrayItem("effectthreshold", typeof(AbilityUpgrade_EffectThreshold))]
	[XmlArrayItem("healscale", typeof(AbilityUpgrade_HealScale))]
	[XmlArrayItem("leech", typeof(AbilityUpgrade_Leech))]
	[XmlArrayItem("phoenix", typeof(AbilityUpgrade_Phoenix))]
	[XmlArrayItem("shieldscale", typeof(AbilityUpgrade_ShieldScale))]
	[XmlArrayItem("damagereduction", typeof(AbilityUpgrade_DamageReductionScale))]
	[XmlArrayItem("data1", typeof(AbilityUpgrade_Data1))]
	[XmlArrayItem("statbuff", typeof(AbilityUpgrade_StatBuff))]
	[XmlArrayItem("targetcount", typeof(AbilityUpgrade_TargetCount))]
	[XmlArrayItem("directdamage", typeof(AbilityUpgrade_DirectDamage))]
	public AbilityUpgrade[] Upgrades { get; set; }
	
	/// <summary>
	/// Cooldown and the next field are plain ints: a missing element leaves 0, and a non-integer
	/// value makes deserialization throw.
	/// </summary>
	[XmlElement("cooldown")]
	public int Cooldown = 0;
	[XmlElement("cooldown_initial")]
	public int InitialCooldown = 0;
	/// <summary>
	/// Anim falls back to an empty string when absent, whereas string properties such as Icon and
	/// AIName stay null, so the two kinds of missing value differ.
	/// </summary>
	[XmlElement("anim")]
	public string Anim = string.Empty;
	[XmlElement("icon")]
	public string Icon { get; set; }
	[XmlElement("ainame")]
	public string AIName { get; set; }
	
	/// <summary>
	/// Description, DynamicDescription and ShortDescription have no defaults, so each is null when
	/// its element is missing.
	/// </summary>
	[XmlElement("description")]
	public string Description { get; set; }

	[XmlElement("dynamic_description")]
	public string DynamicDescription { get; set; }

	[XmlElement("short_description")]
	public string ShortDescription { get; set; }


	/// <summary>
	/// Unlike the description properties above, this field falls back to an empty string.
	/// </summary>
	[XmlElement("dynamic_description_default")]
	public string DynamicDescriptionDefault = string.Empty;
	

	[XmlElement("action_cam_sequence")]
	public string ActionCamSequence { get; set; }
	
	/// <summary>
	/// Like Anim, this falls back to an empty string.
	/// </summary>
	[XmlElement("extraHitsAnim")]
	public string ExtraHitsAnim = string.Empty;

	[XmlElement("external_ref")]
	public string ExternalRef { get; set; }

	/// <summary>
	/// Both visibility flags default to true, so a data file has to write false to clear them.
	/// </summary>
	[XmlElement("show_in_combat")]
	public bool ShowInCombat = true;

	[XmlElement("show_in_ability_panel")]
	public bool ShowInAbilityPanel = true;

	
	/// <summary>
	/// Defaults to false; XmlSerializer reads booleans by XML Schema rules, accepting true, false,
	/// 1 and 0.
	/// </summary>
	[XmlElement("artifact_ability")]
	public bool ArtifactAbility = false;


	/// <summary>
	/// Defaults to true when the element is left out.
	/// </summary>
	[XmlElement("cooldown_reduce_allowed")]
	public bool CooldownReduceAllowed = true;


	/// <summary>
	/// Enum values are read by member name. A missing element keeps Ability.Facing.Target, and a
	/// name that matches no member makes deserialization throw.
	/// </summary>
	[XmlElement("face")]
	public Ability.Facing Face = Ability.Facing.Target;

	/// <summary>
	/// Data files write ai_priority while code reads TargettingFilterHint; the default is Low.
	/// </summary>
	[XmlElement(ElementName="ai_priority")]
    public Ability.AbilityAIPriority TargettingFilterHint = Ability.AbilityAIPriority.Low;

	/// <summary>
	/// This string and PredamagerEffectEvent keep the defaults secondaryFire and predamage whenever
	/// the file leaves their element out.
	/// </summary>
	[XmlElement("secondary_effect_event")]
	public string SecondaryEffectEvent = "secondaryFire";

	[XmlElement("predamager_effect_event")]
	public string PredamagerEffectEvent = "predamage";

	/// <summary>
	/// A single nested element, not a list; null when absent.
	/// </summary>
	[XmlElement("approach_data")]
	public ApproachData ApproachData { get; set; }

	/// <summary>
	/// Entries keep document order, and each entry's FXBaseDataBlock subclass is chosen by its tag:
	/// vfx, sfx, screenshake, component or lightdim.
	/// </summary>
	[XmlArray(ElementName = "fx_events")]
	[XmlArrayItem("vfx", typeof(VFXDataBlock))]
	[XmlArrayItem("sfx", typeof(SFXDataBlock))]
	[XmlArrayItem("screenshake", typeof(ShakeVFXDataBlock))]
	[XmlArrayItem("component", typeof(ComponentDataBlock))]
	[XmlArrayItem("lightdim", typeof(LightDimBlock))]
	public FXBaseDataBlock[] FXEvents { get; set; }
}
