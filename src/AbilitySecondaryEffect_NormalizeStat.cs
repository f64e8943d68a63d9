using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// Sets the target's stat to the average of that stat over the living members of its team.
/// </summary>
public class AbilitySecondaryEffect_NormalizeStat : AbilitySecondaryEffect
{
	[XmlAttribute("stat")]
	public Character.StatType stat = Character.StatType.None;

	public override AttackPacket apply(Character attacker, Character target, AttackPacket packet, MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord)
	{
		initPacket(packet);

		float actualChance = 0f;
		if (!checkForProc(mission, attacker, target, packet, out actualChance, seqItem, attackRecord))
		{
			return null;
		}

		List<Character> team = mission.getCharactersFromTeam(target.teamType, false, true);
		if (team.Count == 0 || target.dead || stat == Character.StatType.None)
		{
			return null;
		}

		float total = 0f;
		foreach (Character c in team)
		{
			total += c.getStatValue(stat);
		}
		float average = total / team.Count;

		// The base value is moved by the gap, so effect and equipment mods on top stay as they were.
		float gap = average - target.getStatValue(stat);
		target.setStatBaseValue(stat, target.getStatValue(stat, true) + gap);
		normalized(target, mission, seqItem);
		return null;
	}

	protected virtual void normalized(Character target, MissionInstance mission, AnimationSequenceItem seqItem)
	{
	}
}
