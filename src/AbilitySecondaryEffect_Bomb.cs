/*
 * Builds a packet that puts a Bomb effect on the target, storing the attacker's chosen stat times
 * the scale as the effect's value. The AI scores any enemy without Immunity at a flat 10, and aim
 * can block the effect.
 */
using System.Xml.Serialization;

/// <summary>
/// Plants a Bomb on the target that explodes when its duration runs out, for scale times a stat
/// of the attacker.
/// </summary>
public class AbilitySecondaryEffect_Bomb : AbilitySecondaryEffect
{
	[XmlAttribute("scale")]
	public float scalingFactor = 1f;
	[XmlAttribute("stat")]
	public Character.StatType stat = Character.StatType.Power;

	public override AttackPacket apply(Character attacker, Character target, AttackPacket packet, MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord)
	{
		initPacket(packet);
		if (applyMods != null)
		{
			foreach (EffectApplyMod mod in applyMods)
			{
				// Mods run in list order on the packet returned by the previous mod; a null mod,
				// or a mod that returns null, leaves the current packet in place.
				packet = mod?.apply(attacker, target, packet, attackRecord) ?? packet;
			}
		}

		float actualChance = 0f;
		if (!checkForProc(mission, attacker, target, packet, out actualChance, seqItem, attackRecord))
		{
			return null;
		}

		packet.effectType = CombatEffect.EffectType.Bomb;
		// The value is read from the attacker's stat at this moment; for example, Power 200 with
		// scale 1.5 stores 300.
		packet.effectData = attacker.getStatValue(stat) * scalingFactor;
		packet.actualProcChance = actualChance;
		return packet;
	}

	protected override int evaluateTarget(Character attacker, Character target, Ability parentAbility, MissionInstance mission)
	{
		if (Character.IsSameTeam(attacker.teamType, target.teamType) || target.hasEffectOfType(CombatEffect.EffectType.Immunity))
		{
			return 0;
		}
		return 10;
	}

	public override bool useAimBlock()
	{
		return true;
	}
}
