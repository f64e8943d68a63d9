/*
 * Turns a successful proc into a damage packet. The base power comes from the chosen source's
 * stat, is scaled by the attacker's AllDamage and reduced by the target's DamageReduction. The
 * packet also gets extra armor penetration and, optionally, a damage source tag. The AI scores any
 * enemy without Invincibility at a flat 10.
 */
using System.Xml.Serialization;

/// <summary>
/// Strikes the target for scale times a stat of the attacker (or of the target when stat_source
/// is "target"). The packet then goes through the normal attack evaluation: crits, armor and the
/// target's damage checks.
/// </summary>
public class AbilitySecondaryEffect_DirectDamage : AbilitySecondaryEffect
{
	[XmlAttribute("scale")]
	public float scalingFactor = 1f;
	[XmlAttribute("stat")]
	public Character.StatType stat = Character.StatType.Power;
	[XmlAttribute("stat_source")]
	public string statSource = "attacker";
	[XmlAttribute("armor_penetration")]
	public float armorPenetration = 0f;
	[XmlAttribute("damage_source")]
	public CombatEffect.EffectType damageSource = CombatEffect.EffectType.None;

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

		// Any stat_source other than the exact string "target" uses the attacker, and the match is
		// case-sensitive.
		Character source = statSource == "target" ? target : attacker;
		// Example: Power 100 and scale 1.2 give 120; AllDamage 1.1 makes that 132; DamageReduction
		// 0.25 leaves 132 × 0.75 = 99.
		packet.initialPower = source.getStatValue(stat) * scalingFactor;
		packet.initialPower *= attacker.getStatValue(Character.StatType.AllDamage);
		packet.initialPower *= (1 - target.getStatValue(Character.StatType.DamageReduction));
		packet.addToStatValue(Character.StatType.ArmorPenetration, armorPenetration);
		// With None, the packet keeps whatever damage source it already had.
		if (damageSource != CombatEffect.EffectType.None)
		{
			packet.damageSource = damageSource;
		}
		packet.actualProcChance = actualChance;
		return packet;
	}

	protected override int evaluateTarget(Character attacker, Character target, Ability parentAbility, MissionInstance mission)
	{
		if (Character.IsSameTeam(attacker.teamType, target.teamType) || target.hasEffectOfType(CombatEffect.EffectType.Invincibility))
		{
			return 0;
		}
		return 10;
	}
}
