using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// One effect an ability applies to the targets picked by targetting, target_count and
/// target_data. apply fills the packet that the mission then evaluates; a null return means the
/// effect did not proc.
/// </summary>
public abstract class AbilitySecondaryEffect
{
	[XmlAttribute("tag")]
	public string tag = string.Empty;

	/// <summary>
	/// A proc of 1 or more always applies; below 1 it is the chance rolled against.
	/// </summary>
	[XmlAttribute("proc")]
	public float proc = 1f;

	[XmlAttribute("duration")]
	public int duration = 1;

	[XmlAttribute("data1")]
	public float data1 = 0;
	[XmlAttribute("data2")]
	public float data2 = 0;

	[XmlAttribute("str1")]
	public string str1 = "";
	[XmlAttribute("str2")]
	public string str2 = "";

	[XmlAttribute("target")]
	public Ability.Targetting targetting = Ability.Targetting.Target;

	[XmlAttribute("target_count")]
	public int targetCount = 1;

	/// <summary>
	/// "filter|extra" passed to Ability.getTargets, e.g. "mustHaveDebuff" or "sort|lowesthealth".
	/// </summary>
	[XmlAttribute("target_data")]
	public string targetData = string.Empty;

	/// <summary>
	/// The effect is dropped from the ability while fewer upgrades than this are owned.
	/// </summary>
	[XmlAttribute("upgrade_min")]
	public int upgradeMin = 0;

	[XmlAttribute("crit_count")]
	public int critCount = 0; // we only use this if > 0, and then the attack must have crit at least once
	[XmlAttribute("kill_count")]
	public int killCount = 0; // we only use this if > 0, and then the attack must have killed at least once

	[XmlAttribute("dispellable")]
	public bool dispellable = true;

	[XmlAttribute("cares_about_disenchant")]
	public bool caresAboutDisenchant = false;

	[XmlAttribute("override_cooldown_changes")]
	public bool overrideCooldownChanges = false;

	[XmlAttribute("no_ai_weight")]
	public bool noAIWeight = false;

	[XmlArray(ElementName = "hit_fx")]
	[XmlArrayItem("standard", typeof(AbilityHitData))]
	[XmlArrayItem("projectile", typeof(AbilityHitData_Projectile))]
	[XmlArrayItem("beam", typeof(AbilityHitData_Beam))]
	[XmlArrayItem("melee", typeof(AbilityHitData_Melee))]
	public AbilityHitData[] hitFX { get; set; }

	[XmlArray(ElementName = "apply_mods")]
	[XmlArrayItem("standard", typeof(EffectApplyMod))]
	[XmlArrayItem("aim", typeof(EffectApplyMod_Aim))]
	[XmlArrayItem("aimbasedoneffect", typeof(EffectApplyMod_AimBasedOnEffect))]
	[XmlArrayItem("aimbasedoneffect_landed", typeof(EffectApplyMod_AimBasedOnEffect_Landed))]
	[XmlArrayItem("artifact", typeof(EffectApplyMod_Artifact))]
	[XmlArrayItem("basedoncharacterlevel", typeof(EffectApplyMod_BasedOnCharacterLevel))]
	[XmlArrayItem("basedondamage", typeof(EffectApplyMod_BasedOnDamage))]
	[XmlArrayItem("basedoneffect", typeof(EffectApplyMod_BasedOnEffect))]
	[XmlArrayItem("basedoneffect_landed", typeof(EffectApplyMod_BasedOnEffectLanded))]
	[XmlArrayItem("basedoneffectcount_landed", typeof(EffectApplyMod_BasedOnEffectLandedCount))]
	[XmlArrayItem("basedoneffectcount", typeof(EffectApplyMod_BasedOnNumberOfEffects))]
	[XmlArrayItem("basedonstat", typeof(EffectApplyMod_BasedOnStat))]
	[XmlArrayItem("basedonuses", typeof(EffectApplyMod_BasedOnUses))]
	[XmlArrayItem("durationbasedoncharacterlevel", typeof(EffectApplyMod_DurationBasedOnCharacterLevel))]
	[XmlArrayItem("durationbasedoneffect", typeof(EffectApplyMod_DurationBasedOnEffect))]
	[XmlArrayItem("durationbasedoneffect_landed", typeof(EffectApplyMod_DurationBasedOnEffect_Landed))]
	public EffectApplyMod[] applyMods { get; set; }

	[XmlArray(ElementName = "proc_mods"), XmlArrayItem("basedoneffect", typeof(EffectProcMod_BasedOnEffect)), XmlArrayItem("basedonstat", typeof(EffectProcMod_BasedOnStat)),
	XmlArrayItem("basedoneffectcount", typeof(EffectProcMod_BasedOnNumberOfEffects)), XmlArrayItem("scaleonstat", typeof(EffectProcMod_ScaleOnStat)), XmlArrayItem("basedonteammembercount", typeof(EffectProcMod_BasedOnTeamMemberCount)),
	XmlArrayItem("artifact", typeof(EffectProcMod_HasArtifactEquipped)), XmlArrayItem("guardedally", typeof(EffectProcMod_IsGuardedAlly)), XmlArrayItem("immunetoeffect", typeof(EffectProcMod_IsImmuneToEffect)),
	XmlArrayItem("basedontargetting", typeof(EffectProcMod_BasedOnAbilityTargetting)), XmlArrayItem("effectlandedcount", typeof(EffectProcMod_EffectLandedCount)), XmlArrayItem("effectlanded", typeof(EffectProcMod_EffectLanded))]
	public EffectProcMod[] procMods { get; set; }

	protected Ability _parentAbility;

	public abstract AttackPacket apply(Character attacker, Character target, AttackPacket packet, MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord);

	/// <summary>
	/// Called once the owning ability has run its upgrades.
	/// </summary>
	public virtual void load(Ability ability)
	{
		_parentAbility = ability;
	}

	public virtual bool canTargetDead()
	{
		return false;
	}

	/// <summary>
	/// True when the target's dodge can stop the effect from landing, against the packet's aim.
	/// </summary>
	public virtual bool useAimBlock()
	{
		return false;
	}

	/// <summary>
	/// Called after the mission evaluated the packet this effect returned.
	/// </summary>
	public virtual void checkActualResults(Character attacker, Character target, MissionInstance mission, AnimationSequenceItem seqItem, AttackPacket packet, AttackRecord attackRecord)
	{
	}

	protected virtual int evaluateTarget(Character attacker, Character target, Ability parentAbility, MissionInstance mission)
	{
		return 0;
	}

	/// <summary>
	/// The effect's own score plus what its apply and proc mods add for this target.
	/// </summary>
	public int evaluateTargetFull(Character attacker, Character target, Ability parentAbility, MissionInstance mission)
	{
		int weight = evaluateTarget(attacker, target, parentAbility, mission);
		if (applyMods != null)
		{
			foreach (EffectApplyMod mod in applyMods)
			{
				weight += mod?.evaluateTarget(attacker, target) ?? 0;
			}
		}
		if (procMods != null)
		{
			foreach (EffectProcMod mod in procMods)
			{
				weight += mod.evaluateTarget(attacker, target);
			}
		}
		return weight;
	}

	/// <summary>
	/// Writes this effect's base values into the packet before the apply mods adjust them.
	/// </summary>
	protected void initPacket(AttackPacket packet)
	{
		packet.effectDuration = duration;
		packet.effectData = data1;
		packet.effectData2 = data2;
		packet.effectStr = str1;
		packet.effectStr2 = str2;
		packet.effectForceCrit = false;
		packet.effectCaresAboutDisenchant = caresAboutDisenchant;
		packet.dispellable = dispellable;
	}

	/// <summary>
	/// The crit and kill gates read the attack record, then the chance is proc plus the proc mods.
	/// An effect using the aim block is first stopped when the enemy's dodge beats the packet's aim
	/// by more than a roll.
	/// </summary>
	protected bool checkForProc(MissionInstance mission, Character attacker, Character target, AttackPacket packet, out float actualChance, AnimationSequenceItem seqItem, AttackRecord attackRecord)
	{
		actualChance = proc;

		if (critCount > 0 && (attackRecord == null || attackRecord.totalCrits() <= 0))
		{
			if (MissionInstance.verboseAttackDebug)
				RxLog.Log("  aborting because critCount is " + critCount + " but the attack did not crit", RxLog.ReportingMethod.LocalOnly, true);
			return false;
		}
		if (killCount > 0 && (attackRecord == null || attackRecord.totalKills() <= 0))
		{
			if (MissionInstance.verboseAttackDebug)
				RxLog.Log("  aborting because killCount is " + killCount + " but the attack did not kill", RxLog.ReportingMethod.LocalOnly, true);
			return false;
		}

		if (procMods != null)
		{
			foreach (EffectProcMod mod in procMods)
			{
				actualChance += mod.getAppliedMod(mission, attacker, target, attackRecord);
			}
		}

		if (useAimBlock() && attacker != null && !Character.IsSameTeam(attacker.teamType, target.teamType))
		{
			float blockChance = target.getStatValue(Character.StatType.Dodge) - packet.getStatValue(Character.StatType.Aim);
			if (blockChance > 0 && blockChance > BaseMissionData.rollPercent())
			{
				if (MissionInstance.verboseAttackDebug)
					RxLog.Log("  aborting because the target's dodge blocked the effect", RxLog.ReportingMethod.LocalOnly, true);
				return false;
			}
		}

		// A chance of 1 or more always passes without rolling.
		if (actualChance < 1f && actualChance <= BaseMissionData.rollPercent())
		{
			if (MissionInstance.verboseAttackDebug)
				RxLog.Log("  aborting because the proc chance " + actualChance + " failed", RxLog.ReportingMethod.LocalOnly, true);
			return false;
		}

		return true;
	}

	/// <summary>
	/// Resolves a target_char name: "attacker", "target", "original_target"; anything else is the
	/// target.
	/// </summary>
	public static Character getCharacter(string targetChar, Character attacker, Character target, Character originalTarget)
	{
		switch (targetChar)
		{
			case "attacker":
				return attacker;
			case "original_target":
				return originalTarget;
			default:
				return target;
		}
	}

	/// <summary>
	/// Counts the effects this attack landed on the character: only the given type when one is
	/// named, otherwise those passing the polarity and visual filters.
	/// </summary>
	public static int countEffectsOnCharacter_Landed(Character c, AttackRecord attackRecord, CombatEffect.EffectType effectType, bool includePositive, bool includeNegative, bool includeVisualEffectsOnly)
	{
		if (c == null || attackRecord == null)
		{
			return 0;
		}

		HeroAttackEntry entry = attackRecord.getEntryFor(c.uniqueID.ToString());
		if (entry == null)
		{
			return 0;
		}

		if (effectType != CombatEffect.EffectType.None)
		{
			return entry.landedEffectOfTypeCount(effectType);
		}

		int count = 0;
		foreach (EffectEntry effect in entry.effectEntries)
		{
			if (effect.rolled >= effect.baseProcChance)
			{
				continue;
			}
			if (includeVisualEffectsOnly && !CombatEffect.isVisualEffect(effect.effectType))
			{
				continue;
			}
			CombatEffect.EffectPolarity polarity = CombatEffect.getEffectPolarity(effect.effectType);
			if ((includePositive && polarity == CombatEffect.EffectPolarity.Positive) ||
			    (includeNegative && polarity == CombatEffect.EffectPolarity.Negative))
			{
				count++;
			}
		}
		return count;
	}
}
