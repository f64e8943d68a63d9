/*
 * Passive effects that react to game events: the base class holds the shared gates, counters and
 * firing logic, and subclasses decide when to call trigger. ReactToDeath filters deaths by whose
 * death it was, by team and by the number of living characters. Phoenix filters deaths on the
 * parent's own team and, instead of applying effects, queues a delayed resurrection and stores
 * converted effects for after it. The shared state is _usesThisTurn, which turnBegin clears,
 * _reactCount, which grows until reactThreshold is met, maxUses, which each firing lowers, and the
 * ability cooldown, which each firing restarts. The order is ShouldReact, then the subclass
 * filters, then trigger's threshold, proc roll and target check, and only then are uses consumed
 * and effects applied.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

public class AbilityPassiveEffect_React : AbilityPassiveEffect
{
	// Xml serialized attributes
    [XmlAttribute("self_only")]
	public bool selfOnly = true;
    [XmlAttribute("floaty_text")]
    public string floatyTextStr = string.Empty;
    /// <summary>
    /// Each firing lowers this by one, and ShouldReact refuses once it is 0 or below.
    /// </summary>
    [XmlAttribute("max_uses")]
	public int maxUses = 100000;
	/// <summary>
	/// This is compared with _usesThisTurn, which turnBegin clears.
	/// </summary>
	[XmlAttribute("max_uses_per_turn")]
	public int maxUsesPerTurn = 100;
	/// <summary>
	/// This is the number of trigger calls needed before a proc roll. For example, with 3, the
	/// third call rolls. The counter resets only when the effect fires, so after a failed roll at
	/// count 3, the fourth call rolls again with a count of 4.
	/// </summary>
	[XmlAttribute("react_threshold")]
	public int reactThreshold = 1;
	[XmlAttribute ("crit_count")]
	public int critCount;
	[XmlAttribute ("kill_count")]
	public int killCount;
	[XmlAttribute ("exclude_self")]
	public bool excludeSelf;
	[XmlAttribute ("active_when_dead")]
	public bool activeWhenDead;
	[XmlAttribute ("phase_restrict")]
	public Ability.AttackPhase phaseRestrict;

	public AbilityPassiveEffect_React()
	{
	}

	// Xml serialized nodes
	[XmlArray(ElementName = "effects")]
    [XmlArrayItem("standard", typeof(AbilitySecondaryEffect_CombatEffect))]
    [XmlArrayItem("heal", typeof(AbilitySecondaryEffect_Heal))]
    [XmlArrayItem("directdamage", typeof(AbilitySecondaryEffect_DirectDamage))]
    [XmlArrayItem("statdamage", typeof(AbilitySecondaryEffect_StatDamage))]
    [XmlArrayItem("bomb", typeof(AbilitySecondaryEffect_Bomb))]
    [XmlArrayItem("shield", typeof(AbilitySecondaryEffect_Shield))]
	[XmlArrayItem("leech", typeof(AbilitySecondaryEffect_Leech))]
    [XmlArrayItem("debufftransfer", typeof(AbilitySecondaryEffect_DebuffTransfer))]
    [XmlArrayItem("normalizehp", typeof(AbilitySecondaryEffect_NormalizeHP))]
    [XmlArrayItem("normalizeinit", typeof(AbilitySecondaryEffect_NormalizeInit))]
	[XmlArrayItem("normalizestat", typeof(AbilitySecondaryEffect_NormalizeStat))]
	public AbilitySecondaryEffect[] effects { get; set; }
	/// <summary>
	/// procTotal sums these with proc to give the chance for the whole reaction.
	/// </summary>
	[XmlArray(ElementName = "proc_mods"), XmlArrayItem("basedoneffect", typeof(EffectProcMod_BasedOnEffect)), XmlArrayItem("basedonstat", typeof(EffectProcMod_BasedOnStat)),
	XmlArrayItem("basedoneffectcount", typeof(EffectProcMod_BasedOnNumberOfEffects)), XmlArrayItem("scaleonstat", typeof(EffectProcMod_ScaleOnStat)), XmlArrayItem("basedonteammembercount", typeof(EffectProcMod_BasedOnTeamMemberCount)),
	XmlArrayItem("artifact", typeof(EffectProcMod_HasArtifactEquipped)), XmlArrayItem("guardedally", typeof(EffectProcMod_IsGuardedAlly)), XmlArrayItem("immunetoeffect", typeof(EffectProcMod_IsImmuneToEffect)),
	XmlArrayItem("basedontargetting", typeof(EffectProcMod_BasedOnAbilityTargetting))]
	public EffectProcMod[] procMods { get; set; }

	/// <summary>
	/// For example, a proc of 50 with mods returning +10 and -5 gives 55. When procMods is absent,
	/// the result is proc alone.
	/// </summary>
	protected float procTotal(MissionInstance mission, Character attacker, Character target, AttackRecord attackRecord)
	{
		float total = proc;
		if (procMods != null)
		{
			foreach(EffectProcMod mod in procMods)
				total += mod.getAppliedMod(mission, attacker, target, attackRecord);
		}
		return total;
	}

    /// <summary>
    /// Counts firings since the last turnBegin and is compared against maxUsesPerTurn.
    /// </summary>
    protected int _usesThisTurn;
    /// <summary>
    /// Counts trigger calls since the last firing and is compared against reactThreshold.
    /// </summary>
    protected int _reactCount = 0;

    // Overrides
    public override bool turnBegin(MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord)
    {
        // This clears the per-turn use count and always returns true without calling the base
        // class.
        _usesThisTurn = 0;
        return true;
    }

    /// <summary>
    /// The gates run in this order: ability active, parent alive or activeWhenDead, no cooldown,
    /// uses left in total, and uses left this turn. The first failing gate stops the reaction.
    /// </summary>
    protected virtual bool ShouldReact()
    {
        if (!_parentAbility.active)
        {
			if (MissionInstance.verboseAttackDebug) RxLog.Log("  aborting because the parent ability is not active", RxLog.ReportingMethod.LocalOnly, true, null);
			return false;
        }
		if (_parent.dead && !activeWhenDead)
		{
			if (MissionInstance.verboseAttackDebug) RxLog.Log("  aborting because the parent character is dead and activeWhenDead is not true", RxLog.ReportingMethod.LocalOnly, true, null);
			return false;
		}
		if (_parentAbility.cooldownRemaining > 0)
        {
			if (MissionInstance.verboseAttackDebug) RxLog.Log("  aborting because the parent ability is on cooldown", RxLog.ReportingMethod.LocalOnly, true, null);
            return false;
        }
        if (maxUses <= 0)
        {
			if (MissionInstance.verboseAttackDebug) RxLog.Log("  aborting because maxUses <= 0", RxLog.ReportingMethod.LocalOnly, true, null);
            return false;
        }
        if (_usesThisTurn >= maxUsesPerTurn)
        {
			if (MissionInstance.verboseAttackDebug) RxLog.Log("  aborting because maxUsesPerTurn reached", RxLog.ReportingMethod.LocalOnly, true, null);
            return false;
        }
		return true;
    }

	protected virtual void trigger(MissionInstance mission, Character attacker, Character target, AttackPacket packet, AnimationSequenceItem seqItem, AttackRecord attackRecord)
	{
		_reactCount++;
		// _reactCount is incremented before this check, so calls that fail later still count
		// toward the threshold.
		if (_reactCount >= reactThreshold)
		{
            float chance = procTotal(mission, attacker, target, attackRecord);
            float roll = BaseMissionData.rollPercent();
			// Ties go against firing: a chance of 30 with a roll of 30 aborts.
			if (chance <= roll)
			{
				if (MissionInstance.verboseAttackDebug) RxLog.Log("  aborting because proc chance was " + chance + " and we rolled " + roll, RxLog.ReportingMethod.LocalOnly, true, null);
				return;
			}
            // When no targets are found, the reaction aborts without consuming cooldown or uses.
            List<Character> targets = getTargets(mission, attacker, target);
            if (targets.Count == 0)
			{
				if (MissionInstance.verboseAttackDebug) RxLog.Log("  aborting because there were no valid targets", RxLog.ReportingMethod.LocalOnly, true, null);
				return;
			}
            // The cooldown, the uses and the counter reset are consumed here, before any effect is
            // applied. They are spent even if every effect is then skipped or the effects list is
            // absent.
            _parentAbility.cooldownRemaining = _parentAbility.cooldown;
            maxUses--;
            _usesThisTurn++;
            _reactCount = 0;

			if (!effects.IsNull())
            {
				// Keyed by the target's unique ID so that the floaty text is fired at most once
				// per target, however many effects that target receives.
				Dictionary<RxGukey, bool> hasFloatied = new Dictionary<RxGukey, bool>();
                foreach (Character character in targets)
                {
                    foreach (AbilitySecondaryEffect effect in effects)
                    {
						// Free-attack effects are skipped while the parent is already free
						// attacking, and each one rolls its own chance from the effect's proc plus
						// its mods, with the parent as attacker and the current character as
						// target. CounterAttackInstant effects apply against the attacker only
						// when a packet exists and is neither a free attack nor a reflect.
						if (effect is AbilitySecondaryEffect_CombatEffect && (effect as AbilitySecondaryEffect_CombatEffect).effectType == CombatEffect.EffectType.FreeAttack)
                        {
                            // make sure we're not already free attacking
                            if (_parent.hasEffectOfType(CombatEffect.EffectType.FreeAttacking))
                            {
                                if (MissionInstance.verboseAttackDebug) RxLog.Log(" aborting free attack because we're already free attacking ", RxLog.ReportingMethod.LocalOnly, true, null);
                                continue;
                            }
                            // make sure we generate a chance
                            float freeAttackChance = (effect).proc;
                            if ((effect).procMods != null)
                            {
                                foreach(EffectProcMod mod in (effect).procMods)
                                    freeAttackChance += mod.getAppliedMod(mission, _parent, character, attackRecord);
                            }
                            float roll2 = BaseMissionData.rollPercent();
                            if (freeAttackChance <= roll2)
                                continue;

							// The free attack's target follows the ability's targetting setting
							// (the attacker, the triggering target, or null) rather than the
							// loop's current character. The effect's str1 is passed along.
							if (targetting == Ability.Targetting.Attacker)
								mission.queueSpecialAction(_parent, BaseMissionData.SpecialActionType.FreeAttack, attacker, MissionInstance.SpecialActionContainer.INVALID_DATA1, (effect as AbilitySecondaryEffect_CombatEffect).str1, true, MissionInstance.SpecialActionContainer.INVALID_DATA1);
							else if (targetting == Ability.Targetting.Target)
								mission.queueSpecialAction(_parent, BaseMissionData.SpecialActionType.FreeAttack, target, MissionInstance.SpecialActionContainer.INVALID_DATA1, (effect as AbilitySecondaryEffect_CombatEffect).str1, true, MissionInstance.SpecialActionContainer.INVALID_DATA1);
							else
								mission.queueSpecialAction(_parent, BaseMissionData.SpecialActionType.FreeAttack, null, MissionInstance.SpecialActionContainer.INVALID_DATA1, (effect as AbilitySecondaryEffect_CombatEffect).str1, true, MissionInstance.SpecialActionContainer.INVALID_DATA1);
                        }
						else if (effect is AbilitySecondaryEffect_CombatEffect && ((effect as AbilitySecondaryEffect_CombatEffect).effectType == CombatEffect.EffectType.CounterAttackInstant))
						{
							// check to see if we have an attacker packet (i.e. this was triggered from an attack complete) and the packet isn't a free attack
							if (packet != null && !packet.isFreeAttack && !packet.isReflect)
								_parentAbility.applyEffect(mission, effect, _parent, attacker, seqItem, attackRecord);
							else
								continue;
						}
						else
						{
							// Any other effect is applied to the current target, with the parent
							// as source.
							_parentAbility.applyEffect(mission, effect, _parent, character, seqItem, attackRecord);
						}
						// This is reached only for effects that were not skipped by a continue.
						if (!hasFloatied.ContainsKey(character.uniqueID))
						{
							hasFloatied.Add(character.uniqueID, true);
							// An empty string turns the text off. The key is localized, and the
							// message is shown on the parent, not on the target.
							if (floatyTextStr != string.Empty)
								seqItem.addEffect(new EffectSequence_FireEvent(new FloatyTextMessage(_parent, GameDataManager.getLocalizedString(floatyTextStr), FloatyTextManager.FloatyTextType.Status), 0));
						}
                    }
                }
            }
		}
	}
}

/// <summary>
/// Reacts to a character's death, filtered by whose death it was, by team and by how many
/// characters are alive on the checked team, then fires through trigger.
/// </summary>
public class AbilityPassiveEffect_ReactToDeath : AbilityPassiveEffect_React
{
	// Xml serialized attributes
	[XmlAttribute("team")]
	public string team = string.Empty;
	[XmlAttribute ("max_living_count")]
	public int maxLivingCount = -1;
	[XmlAttribute ("min_living_count")]
	public int minLivingCount = -1;

	public AbilityPassiveEffect_ReactToDeath()
	{
	}

    // Overrides
    public override void characterDied(MissionInstance mission, Character deceased, Character killer, AnimationSequenceItem seqItem, AttackRecord attackRecord)
	{
		if (MissionInstance.verboseAttackDebug) RxLog.Log("AbilityPassiveEffect_ReactToDeath " + this + " called.  Parent is " + _parent.xmlName + " and parent ability is " + _parent.xmlName, RxLog.ReportingMethod.LocalOnly, true, null);

        // ShouldReact runs before the death filters, so a parent on cooldown ignores every death.
        if (!ShouldReact())
			return;

        // selfOnly defaults to true, so by default only the parent's own death reacts. excludeSelf
        // is the opposite filter and is meant for use with selfOnly turned off.
        if (selfOnly && deceased != _parent)
		{
			if (MissionInstance.verboseAttackDebug) RxLog.Log("  aborting because it is flagged self only and the killed character was " + deceased.xmlName, RxLog.ReportingMethod.LocalOnly, true, null);
			return;
		}
        if (excludeSelf && deceased == _parent)
		{
			if (MissionInstance.verboseAttackDebug) RxLog.Log("  aborting because it is flagged excludeSelf and the killed character was self", RxLog.ReportingMethod.LocalOnly, true, null);
			return;
		}
		if (team != string.Empty)
		{
			// "ally" requires the deceased to share the parent's team, and "enemy" requires a
			// different team.
			if (team == "ally" && deceased.teamType != _parent.teamType)
			{
				if (MissionInstance.verboseAttackDebug) RxLog.Log("  aborting because team was ally but the killed character wasn't an ally", RxLog.ReportingMethod.LocalOnly, true, null);
				return;
			}
			else if (team == "enemy" && deceased.teamType == _parent.teamType)
			{
				if (MissionInstance.verboseAttackDebug) RxLog.Log("  aborting because team was enemy but the killed character was an ally", RxLog.ReportingMethod.LocalOnly, true, null);
				return;
			}

			List<Character> characters = null;
			if (team == "ally")
				characters = mission.getCharactersFromTeam(_parent.teamType, false, true);
			else if (team == "enemy")
				characters = mission.getCharactersFromTeam(MissionInfo.opposingTeam(_parent.teamType), false, true);
			// For example, with team set to "ally" and minLivingCount 2, a team list holding 1
			// character aborts.
			if (minLivingCount != -1 && characters.Count < minLivingCount)
			{
				if (MissionInstance.verboseAttackDebug) RxLog.Log("  aborting because minLivingCount was " + minLivingCount + " but the checked team has " + characters.Count, RxLog.ReportingMethod.LocalOnly, true, null);
				return;
			}
			if (maxLivingCount != -1 && characters.Count > maxLivingCount)
			{
				if (MissionInstance.verboseAttackDebug) RxLog.Log("  aborting because maxLivingCount was " + maxLivingCount + " but the checked team has " + characters.Count, RxLog.ReportingMethod.LocalOnly, true, null);
				return;
			}
		}

		// The killer is passed as attacker and the deceased as target. The packet is null, so
		// CounterAttackInstant effects are always skipped on this route.
		trigger(mission, killer, deceased, null, seqItem, attackRecord);
    }
}

/// <summary>
/// Reacts to a same-team death by queuing a delayed resurrection, rather than applying the effects
/// directly.
/// </summary>
public class AbilityPassiveEffect_Phoenix : AbilityPassiveEffect_ReactToDeath
{
	// Xml serialized attributes
	[XmlAttribute("health_perc")]
	public float healthPerc = 0.01f;

	public AbilityPassiveEffect_Phoenix()
	{
	}

	// Overrides
	public override void characterDied(MissionInstance mission, Character deceased, Character killer, AnimationSequenceItem seqItem, AttackRecord attackRecord)
	{
		// A deceased character that already has a delayed resurrection queued is ignored, so one
		// death cannot queue two resurrections.
		if (mission.characterHasSpecialActionType(deceased, BaseMissionData.SpecialActionType.DelayedResurrection))
			return;
		if (!ShouldReact())
			return;

        if (selfOnly && deceased != _parent)
            return;
        if (!selfOnly && _parent.dead && !activeWhenDead)
            return;
		// Only deaths on the parent's own team can be resurrected, whatever team is set to.
		if (deceased.teamType != _parent.teamType)
			return;

        if (excludeSelf && deceased == _parent)
		{
			if (MissionInstance.verboseAttackDebug) RxLog.Log("  aborting because it is flagged excludeSelf and the killed character was self", RxLog.ReportingMethod.LocalOnly, true, null);
			return;
		}
		// Here team is not checked for empty first; an empty or other value leaves characters
		// null, and the living-count checks are then skipped.
		List<Character> characters = null;
		if (team == "ally")
			characters = mission.getCharactersFromTeam(_parent.teamType, false, true);
		else if (team == "enemy")
			characters = mission.getCharactersFromTeam(MissionInfo.opposingTeam(_parent.teamType), false, true);
		if (characters != null && minLivingCount != -1 && characters.Count < minLivingCount)
		{
			if (MissionInstance.verboseAttackDebug) RxLog.Log("  aborting because minLivingCount was " + minLivingCount + " but the checked team has " + characters.Count, RxLog.ReportingMethod.LocalOnly, true, null);
			return;
		}
		if (characters != null && maxLivingCount != -1 && characters.Count > maxLivingCount)
		{
			if (MissionInstance.verboseAttackDebug) RxLog.Log("  aborting because maxLivingCount was " + maxLivingCount + " but the checked team has " + characters.Count, RxLog.ReportingMethod.LocalOnly, true, null);
			return;
		}

		trigger(mission, killer, deceased, null, seqItem, attackRecord);
	}

	/// <summary>
	/// Unlike the base trigger, targets are chosen with the parent as source and only dead targets
	/// are processed. The effects are turned into combat effects stored for after resurrection,
	/// instead of being applied now.
	/// </summary>
	protected override void trigger(MissionInstance mission, Character attacker, Character target, AttackPacket packet, AnimationSequenceItem seqItem, AttackRecord attackRecord)
	{
		_reactCount++;
		if (_reactCount >= reactThreshold)
		{
			float chance = procTotal(mission, attacker, target, attackRecord);
			float roll = BaseMissionData.rollPercent();
			if (chance <= roll)
			{
				if (MissionInstance.verboseAttackDebug) RxLog.Log("  aborting because proc chance was " + chance + " and we rolled " + roll, RxLog.ReportingMethod.LocalOnly, true, null);
				return;
			}
			List<Character> targets = getTargets(mission, _parent, target);
			if (targets.Count == 0)
			{
				if (MissionInstance.verboseAttackDebug) RxLog.Log("  aborting because there were no valid targets", RxLog.ReportingMethod.LocalOnly, true, null);
				return;
			}
			_parentAbility.cooldownRemaining = _parentAbility.cooldown;
			maxUses--;
			_usesThisTurn++;
			_reactCount = 0;
			foreach (Character character in targets)
			{
				if (!character.dead)
					continue;

				// The resurrection is queued on the dead character, with the ability's owner as
				// the other character and healthPerc as the data value (0.01 by default).
				mission.queueSpecialAction(character, BaseMissionData.SpecialActionType.DelayedResurrection, _parentAbility.parent, healthPerc, string.Empty, true, MissionInstance.SpecialActionContainer.INVALID_DATA1, string.Empty);
				// Effects that are not persistent get a duration of 0, and effectsDirty then
				// reports the change to the mission.
				foreach(CombatEffect eff in character.effects)
				{
					if (!eff.persistent)
						eff.duration = 0;
				}
				character.effectsDirty(mission, seqItem);

				if (effects != null)
				{
					foreach(AbilitySecondaryEffect effect in effects)
					{
						// Each effect gets a pooled packet with the character as both source and
						// target. apply may return a packet or null, and only a returned packet
						// becomes a stored combat effect.
						AttackPacket packet2 = mission.GetOrCreatePacket(character, character, Character.Element.None, Character.Faction.None, _parentAbility, "phoenix");
						packet2 = effect.apply(character, character, packet2, mission, seqItem, attackRecord);
						if (packet2 != null)
						{
							CombatEffect effect2 = CombatEffect.factory(character, character, packet2.effectType, packet2.effectDuration, packet2.effectForceCrit, packet2.effectData, packet2.effectStr, packet2.effectCaresAboutDisenchant, packet2.effectData2, packet2.effectStr2);
							// This effect is held on the character for use after the resurrection,
							// rather than being applied now.
							character.postResurrectEffects.Add(effect2);
						}
						mission.ReleasePacketToPool(packet2);
					}
				}
			}
		}
	}
}
