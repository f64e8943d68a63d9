using System.Collections.Generic;

/// <summary>
/// Evens out health: the target's HP is set to the average HP percent of the living members of
/// its team, times its own maximum. A badly hurt target gains and a healthy one loses.
/// </summary>
public class AbilitySecondaryEffect_NormalizeHP : AbilitySecondaryEffect
{
	public override AttackPacket apply(Character attacker, Character target, AttackPacket packet, MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord)
	{
		initPacket(packet);

		float actualChance = 0f;
		if (!checkForProc(mission, attacker, target, packet, out actualChance, seqItem, attackRecord))
		{
			return null;
		}

		List<Character> team = mission.getCharactersFromTeam(target.teamType, false, true);
		if (team.Count == 0 || target.dead)
		{
			return null;
		}

		float total = 0f;
		foreach (Character c in team)
		{
			total += c.getStatValue(Character.StatType.HPPercent);
		}
		float average = total / team.Count;

		float hpPercent = target.getStatValue(Character.StatType.HPPercent);
		target.setCurrentHP(average * target.getStatValue(Character.StatType.HP));
		if (seqItem != null)
		{
			seqItem.addEffect(new EffectSequence_UpdateHP(target, target.getStatValue(Character.StatType.HPPercent) - hpPercent));
		}
		return null;
	}

	protected override int evaluateTarget(Character attacker, Character target, Ability parentAbility, MissionInstance mission)
	{
		List<Character> team = mission.getCharactersFromTeam(target.teamType, false, true);
		if (team.Count == 0)
		{
			return 0;
		}
		float total = 0f;
		foreach (Character c in team)
		{
			total += c.getStatValue(Character.StatType.HPPercent);
		}
		float gain = total / team.Count - target.getStatValue(Character.StatType.HPPercent);
		if (!Character.IsSameTeam(attacker.teamType, target.teamType))
		{
			gain = -gain;
		}
		return gain > 0 ? (int)(100 * gain) : 0;
	}
}
