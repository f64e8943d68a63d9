/*
 * Works in two phases. apply sets the hit's initial power to the attacker's stat times data1, and
 * checkActualResults then heals the attacker from the packet's actualDamageDealt through
 * checkHealing. The AI scores only enemies, more highly the more HP the attacker has lost.
 */
using System.Xml.Serialization;

/// <summary>
/// Strikes the target for data1 times a stat of the attacker, then heals the attacker for the
/// damage that actually landed once the mission has evaluated the hit.
/// </summary>
public class AbilitySecondaryEffect_Leech : AbilitySecondaryEffect
{
	[XmlAttribute("stat")]
	public Character.StatType stat = Character.StatType.Power;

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

		// No AllDamage or DamageReduction factor is applied here; for example, Power 80 with data1
		// 0.5 gives 40.
		packet.initialPower = attacker.getStatValue(stat) * data1;
		packet.actualProcChance = actualChance;
		return packet;
	}

	public override void checkActualResults(Character attacker, Character target, MissionInstance mission, AnimationSequenceItem seqItem, AttackPacket packet, AttackRecord attackRecord)
	{
		// A dead attacker is not healed, and zero or negative damage dealt gives no heal.
		if (attacker.dead || packet.actualDamageDealt <= 0)
		{
			return;
		}

		// checkHealing can change the raw amount, so its result is checked before healing, and the
		// record takes what healDamage returns.
		float healAmt = attacker.checkHealing(mission, packet.actualDamageDealt, seqItem);
		if (healAmt > 0)
		{
			int healed = attacker.healDamage(healAmt, seqItem, true);
			if (attackRecord != null)
			{
				attackRecord.addToTotalInstantHealed(attacker, healed);
			}
		}
	}

	protected override int evaluateTarget(Character attacker, Character target, Ability parentAbility, MissionInstance mission)
	{
		if (Character.IsSameTeam(attacker.teamType, target.teamType))
		{
			return 0;
		}
		// Example: an attacker with 0.4 of its HP lost scores 10 + 20 = 30.
		return 10 + (int)(50 * attacker.getStatValue(Character.StatType.HPPercentLost));
	}
}
