using System.Xml.Serialization;

/// <summary>
/// Lowers one stat of the target by a fixed amount for the effect's lifetime: data1, plus scale
/// times scale_stat of the attacker when a scale stat is named. Repeated hits on the same stat add
/// up.
/// </summary>
public class AbilitySecondaryEffect_StatDamage : AbilitySecondaryEffect
{
	[XmlAttribute("target_stat")]
	public Character.StatType targetStat = Character.StatType.None;
	[XmlAttribute("scale")]
	public float scalingFactor = 0f;
	[XmlAttribute("scale_stat")]
	public Character.StatType scaleStat = Character.StatType.None;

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

		float amount = data1;
		if (scaleStat != Character.StatType.None)
		{
			amount += attacker.getStatValue(scaleStat) * scalingFactor;
		}

		packet.effectType = CombatEffect.EffectType.StatDamageAbsolute;
		packet.effectData = amount;
		packet.effectStr = Character.statTypeToString(targetStat);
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
