using System.Xml.Serialization;

/// <summary>
/// Boss technique: raises the stat named in str1 by data1 per stack, duration giving the stacks
/// and data2 their cap. Further boosts of the same stat and size stack up.
/// </summary>
public class AbilitySecondaryEffect_BossTech_BoostStats : AbilitySecondaryEffect
{
	public override AttackPacket apply(Character attacker, Character target, AttackPacket packet, MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord)
	{
		initPacket(packet);

		float actualChance = 0f;
		if (!checkForProc(mission, attacker, target, packet, out actualChance, seqItem, attackRecord))
		{
			return null;
		}

		packet.effectType = CombatEffect.EffectType.StatBoostByStacks;
		packet.actualProcChance = actualChance;
		return packet;
	}
}
