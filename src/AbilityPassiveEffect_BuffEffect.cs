/*
 * Attaches a configured set of secondary effects from the parent character to the characters that
 * getTargets returns, at the moment the refresh setting names. The possible moments are the first
 * stage of a mission, each stage start, each of the parent's turn starts, or both stage and turn
 * starts. selfTurnBegin handles the turn-based settings and stageBegin handles the stage-based
 * ones. resurrect re-applies the effects when refreshOnResurrect is set. Every route that attaches
 * ends in attachToTargets, which applies each effect through the parent ability to each target
 * that passes the base class's attach check.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

public class AbilityPassiveEffect_BuffEffect : AbilityPassiveEffect
{
	/// <summary>
	/// The XML name in each value's attribute is the text expected in the "refresh" attribute. The
	/// chosen value decides which of the event handlers below actually attach.
	/// </summary>
	public enum RefreshInterval
	{
		[XmlEnum (Name = "mission_begin")]
		MissionBegin,
		[XmlEnum (Name = "stage_begin")]
		StageBegin,
		[XmlEnum (Name="turn_begin")]
		TurnBegin,
		[XmlEnum (Name = "stage_turn_begin")]
		StageTurnBegin
	}

	// Xml serialized attributes
	[XmlAttribute ("refresh")]
	public RefreshInterval refreshInterval;
	/// <summary>
	/// When false, resurrect does nothing and returns false.
	/// </summary>
	[XmlAttribute ("refresh_on_resurrect")]
	public bool refreshOnResurrect;

	// Xml serialized nodes
	[XmlArray (ElementName = "effects"), XmlArrayItem("standard", typeof(AbilitySecondaryEffect_CombatEffect)), XmlArrayItem("heal", typeof(AbilitySecondaryEffect_Heal)), XmlArrayItem("directdamage", typeof(AbilitySecondaryEffect_DirectDamage)),
	XmlArrayItem("statdamage", typeof(AbilitySecondaryEffect_StatDamage)), XmlArrayItem("bomb", typeof(AbilitySecondaryEffect_Bomb)), XmlArrayItem("shield", typeof(AbilitySecondaryEffect_Shield)), XmlArrayItem("debufftransfer", typeof(AbilitySecondaryEffect_DebuffTransfer))]
	public AbilitySecondaryEffect[] effects
    {
        // attachToTargets enumerates this array without a null check, so it must hold an array
        // before any handler that attaches is reached.
        get;
        set;
    }

    // Overrides
    public override bool selfTurnBegin(MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord)
	{
		if (MissionInstance.verboseAttackDebug) RxLog.Log ("AbilityPassiveEffect_BuffEffect got turnBegin", RxLog.ReportingMethod.LocalOnly, true, null);
		// The cooldown check runs before the dead check and the base call, and it returns false
		// without attaching anything.
		if (_parentAbility.cooldownRemaining > 0)
		{
			if (MissionInstance.verboseAttackDebug) RxLog.Log ("  aborting because the parent ability is on cooldown", RxLog.ReportingMethod.LocalOnly, true, null);
			return false;
		}
		// failsafe
		if (_parent.dead)
		{
			if (MissionInstance.verboseAttackDebug) RxLog.Log ("  failed because the parent character is dead", RxLog.ReportingMethod.LocalOnly, true, null);
			return false;
		}

		// The base class is consulted before the interval check, so it is called even when
		// refreshInterval is a stage-only value.
		if (!base.selfTurnBegin (mission, seqItem, attackRecord))
        {
            return false;
        }

		// With StageTurnBegin the effects attach here on each of the parent's turns and also in
		// stageBegin at every stage start.
		if (refreshInterval != RefreshInterval.TurnBegin && refreshInterval != RefreshInterval.StageTurnBegin)
        {
            if (MissionInstance.verboseAttackDebug) RxLog.Log ("  failed because the interval is set to " + refreshInterval, RxLog.ReportingMethod.LocalOnly, true, null);
            return false;
        }

		attachToTargets (mission, seqItem, attackRecord);
		return true;
	}

	public override bool resurrect (MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord)
	{
		if (refreshOnResurrect)
		{
			// For the two mission or stage settings, resurrection attaches at once and skips the
			// cooldown, dead and base checks. The turn settings go through selfTurnBegin and keep
			// all of its checks.
			if (refreshInterval == RefreshInterval.MissionBegin)
			{
				attachToTargets (mission, seqItem, attackRecord);
				return true;
			}
			if (refreshInterval == RefreshInterval.StageBegin)
			{
				attachToTargets (mission, seqItem, attackRecord);
				return true;
			}
			return selfTurnBegin (mission, seqItem, attackRecord);
		}
		return false;
	}

    public override bool stageBegin(MissionInstance mission, int stageNum, AbilityActivationRestriction.AreaRestriction area, AnimationSequenceItem seqItem, AttackRecord attackRecord)
    {
		if (MissionInstance.verboseAttackDebug) RxLog.Log ("AbilityPassiveEffect_BuffEffect got stageBegin", RxLog.ReportingMethod.LocalOnly, true, null);

		// failsafe
		if (_parent.dead)
		{
			if (MissionInstance.verboseAttackDebug) RxLog.Log ("  failed because the parent character is dead", RxLog.ReportingMethod.LocalOnly, true, null);
			return false;
		}

		if (!base.stageBegin (mission, stageNum, area, seqItem, attackRecord))
			return false;

		bool success = false;
		// For example, with MissionBegin and stageNum 2, success stays false, so only the log line
		// runs. TurnBegin falls to default and never attaches here, because selfTurnBegin handles
		// it.
		switch (refreshInterval)
		{
			case RefreshInterval.MissionBegin:
				if (stageNum == 1)
					success = true;
				break;
			case RefreshInterval.StageBegin:
			case RefreshInterval.StageTurnBegin:
				success = true;
				break;
			default:
				break;
		}
		if (success)
			attachToTargets (mission, seqItem, attackRecord);
		else if (MissionInstance.verboseAttackDebug) RxLog.Log ("  failed in stageBegin because we're in stage " + stageNum + "  and our refreshInterval is " + refreshInterval, RxLog.ReportingMethod.LocalOnly, true, null);
		// This returns true even when nothing was attached, unlike selfTurnBegin, which returns
		// false when the interval does not match.
		return true;
    }

	public void attachToTargets(MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord)
    {
        // Targets are chosen with the parent as source and no secondary character. Each target
        // that passes canAttachToCharacter receives every effect, with the parent as the applying
        // character.
        List<Character> targets = getTargets(mission, _parent, null);
        foreach (Character target in targets)
        {
            if (MissionInstance.verboseAttackDebug) RxLog.Log("  attempt to attachToTargets on " + target.xmlName, RxLog.ReportingMethod.LocalOnly, true, null);
            if (!base.canAttachToCharacter(mission, target, seqItem))
            {
				RxLog.Log("  failed because base.canAttachToCharacter failed ", RxLog.ReportingMethod.LocalOnly, true, null);
                continue;
            }

			foreach(AbilitySecondaryEffect effect in effects)
			{
				if (MissionInstance.verboseAttackDebug && effect is AbilitySecondaryEffect_CombatEffect) RxLog.Log("  effect is " + (effect as AbilitySecondaryEffect_CombatEffect).effectType, RxLog.ReportingMethod.LocalOnly, true, null);
	            _parentAbility.applyEffect(mission, effect, _parent, target, seqItem, attackRecord);
			}
        }
    }
}
