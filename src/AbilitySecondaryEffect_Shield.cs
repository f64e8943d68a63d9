using System.Xml.Serialization;

/// <summary>
/// Puts a Shield effect on the target that absorbs damage worth scale times a stat of the
/// attacker (or of the target when stat_source is "target") before any HP is lost. str1 "true"
/// makes every absorbed hit extend the shield by a turn.
/// </summary>
public class AbilitySecondaryEffect_Shield : AbilitySecondaryEffect
{
	[XmlAttribute("scale")]
	public float scalingFactor = 1f;
	[XmlAttribute("stat")]
	public Character.StatType stat = Character.StatType.Power;
	[XmlAttribute("stat_source")]
	public string statSource = "attacker";

	public float getShieldAmount(Character attacker, Character target)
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

		packet.effectType = CombatEffect.EffectType.Shield;
		packet.effectData = getShieldAmount(attacker, target);
		packet.effectStr = str1;
		packet.actualProcChance = actualChance;
		return packet;
	}

	/// <summary>
	/// Only allies are worth shielding; a weaker ally scores higher and one already shielded lower.
	/// </summary>
	protected override int evaluateTarget(Character attacker, Character target, Ability parentAbility, MissionInstance mission)
	{
		if (!Character.IsSameTeam(attacker.teamType, target.teamType) || target.dead)
		{
			return 0;
		}
		if (target.hasEffectOfType(CombatEffect.EffectType.Cursed))
		{
			return 0;
		}
		int weight = 10 + (int)(50 * target.getStatValue(Character.StatType.HPPercentLost));
		if (target.hasEffectOfType(CombatEffect.EffectType.Shield))
		{
			weight /= 2;
		}
		return weight;
	}
}
