using System.Xml.Serialization;

/// <summary>
/// Heals the target instantly by scale times a stat of the attacker (or of the target when
/// stat_source is "target"). The heal goes through the InstantHeal effect, so healing boosts,
/// crits and heal-reducing effects apply, and the target's HP never rises above its maximum.
/// </summary>
public class AbilitySecondaryEffect_Heal : AbilitySecondaryEffect
{
	[XmlAttribute("scale")]
	public float scalingFactor = 1f;
	[XmlAttribute("stat")]
	public Character.StatType stat = Character.StatType.Power;
	[XmlAttribute("stat_source")]
	public string statSource = "attacker";

	public AbilitySecondaryEffect_Heal()
	{
		duration = CombatEffect.INSTANT_DURATION;
	}

	public float getHealAmount(Character attacker, Character target)
	{
		Character source = statSource == "target" ? target : attacker;
		return source.getStatValue(stat) * scalingFactor;
	}

	public override AttackPacket apply(Character attacker, Character target, AttackPacket packet, MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord)
	{
		initPacket(packet);
		if (applyMods != null)
		{
			foreach (EffectApplyMod mod in applyMods)
			{
				packet = mod?.apply(attacker, target, packet, attackRecord) ?? packet;
			}
		}

		float actualChance = 0f;
		if (!checkForProc(mission, attacker, target, packet, out actualChance, seqItem, attackRecord))
		{
			return null;
		}

		packet.effectType = CombatEffect.EffectType.InstantHeal;
		packet.effectDuration = CombatEffect.INSTANT_DURATION;
		packet.effectData = getHealAmount(attacker, target);
		packet.actualProcChance = actualChance;
		if (MissionInstance.verboseAttackDebug)
		{
			RxLog.Log("heal effect on " + target.xmlName + " for " + packet.effectData);
		}
		return packet;
	}

	/// <summary>
	/// Worth the share of HP the target has lost, so an unhurt ally or an enemy scores 0.
	/// </summary>
	protected override int evaluateTarget(Character attacker, Character target, Ability parentAbility, MissionInstance mission)
	{
		if (!Character.IsSameTeam(attacker.teamType, target.teamType) || target.dead)
		{
			return 0;
		}
		if (target.hasEffectOfType(CombatEffect.EffectType.HealBlock))
		{
			return 0;
		}
		return (int)(100 * target.getStatValue(Character.StatType.HPPercentLost));
	}
}
