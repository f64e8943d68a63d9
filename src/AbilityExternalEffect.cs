/*
 * Carries effect lists read from XML and, when init runs, appends them to other abilities of the
 * same character whose aiName appears in abilityNames. init first pads abilityNames with commas so
 * each name can be matched whole. It then walks parent.abilities, skips parentAbility, and hands
 * each match to attachToAbility. attachToAbility appends every array that was present in the XML
 * onto the ability's matching list, so the extra effects come after that ability's own entries.
 * parent and parentAbility are not read from XML and must be set by code before init is called.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

public class AbilityExternalEffect
{
	/// <summary>
	/// Comma-separated aiName values. After init it always starts and ends with a comma; an empty
	/// value becomes a single comma, which matches no ability.
	/// </summary>
	[XmlAttribute ("ability_names")]
	public string abilityNames = string.Empty;
	
	/// <summary>
	/// Owner whose abilities init scans; it is set by code, not by the XML.
	/// </summary>
	[XmlIgnore]
	public Character parent;
	
	/// <summary>
	/// Excluded from matching in init even when its own aiName is listed, so these effects are
	/// never appended to this ability.
	/// </summary>
	[XmlIgnore]
	public Ability parentAbility;
	
	/// <summary>
	/// Example: "fire,ice" becomes ",fire,ice,"; an ability named ice matches on ",ice," while one
	/// named ic does not, because ",ic," is absent. A second call leaves the string as it is but
	/// appends the arrays to the matched abilities again.
	/// </summary>
	public virtual void init()
	{
		// Padding both ends lets the first and last names be found with the same comma-delimited
		// search as the middle ones.
		if (!abilityNames.StartsWith(","))
		{
			abilityNames = "," + abilityNames;
		}
		
		if (!abilityNames.EndsWith(","))
		{
			abilityNames += ",";
		}
	
		// parent must be set before this point; with a null parent this line throws a
		// NullReferenceException.
		foreach (Ability a in parent.abilities)
		{
			if (a == parentAbility)
			{
				continue;
			}
		
			// Searching for the name wrapped in commas keeps one name from matching inside a
			// longer one, and the comparison is case-sensitive.
			if (abilityNames.Contains("," + a.aiName + ","))
			{
				attachToAbility(a);
			}
		}
	}
	
	/// <summary>
	/// Each array left null because its element was absent from the XML is skipped. The rest are
	/// added to the end of the ability's lists in the order they were read. PreDamagerEffects goes
	/// to the ability's preDamageEffects list.
	/// </summary>
	protected void attachToAbility(Ability ab)
	{
		if (BaseDamagerMods != null)
		{
			ab.baseDamagerMods.AddRange(BaseDamagerMods);
		}
        if (PreDamagerEffects != null)
        {
            ab.preDamageEffects.AddRange(PreDamagerEffects);
        }
		if (PreHitEffects != null)
        {
            ab.preHitEffects.AddRange(PreHitEffects);
        }
        if (HitEffects != null)
        {
            ab.hitEffects.AddRange(HitEffects);
        }
		if (SecondaryEffects != null)
		{
			ab.secondaryEffects.AddRange(SecondaryEffects);
		}
		if (PassiveEffects != null)
		{
			ab.passiveEffects.AddRange(PassiveEffects);
		}
	}

	/// <summary>
	/// The child element's name chooses which subclass is created; for example, a standard element
	/// becomes AbilityBaseDamagerMod_Standard.
	/// </summary>
	[XmlArray(ElementName="base_damager_mods")]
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
    public AbilityBaseDamagerMod[] BaseDamagerMods
    {
		get;
		set;
	}
	
	/// <summary>
	/// The hit, pre-hit, pre-damager and secondary arrays accept the same thirteen element names,
	/// each mapped to the same subclass, so an entry can move between these lists by changing only
	/// the enclosing element.
	/// </summary>
	[XmlArray(ElementName="hit_effects")]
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

    [XmlArray(ElementName="prehit_effects")]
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
	/// Read from predamager_effects and appended to the ability's preDamageEffects list by
	/// attachToAbility.
	/// </summary>
	[XmlArray(ElementName="predamager_effects")]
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
	
	[XmlArray(ElementName="secondary_effects")]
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
	/// Passive effects use their own element names, such as buff, hitreact or phoenix, and end up
	/// in the ability's passiveEffects list.
	/// </summary>
	[XmlArray(ElementName="passive_effects")]
    [XmlArrayItem("buff", typeof(AbilityPassiveEffect_BuffEffect))]
	[XmlArrayItem("hitreact", typeof(AbilityPassiveEffect_ReactToHit))]
	[XmlArrayItem("deathreact", typeof (AbilityPassiveEffect_ReactToDeath))]
	[XmlArrayItem("attackreact", typeof (AbilityPassiveEffect_ReactToAttack))]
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
}
