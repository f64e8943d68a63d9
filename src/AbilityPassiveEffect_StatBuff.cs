using System.Xml.Serialization;

/// <summary>
/// Gives each of its targets (the owner's team by default) a lasting stat boost at every stage
/// begin: percentage stats gain perc outright, the others perc times their base value. A
/// character keeps at most one boost from the same owner.
/// </summary>
public class AbilityPassiveEffect_StatBuff : AbilityPassiveEffect
{
	[XmlAttribute("stat")]
	public Character.StatType stat = Character.StatType.None;
	[XmlAttribute("perc")]
	public float perc = 0f;

	public AbilityPassiveEffect_StatBuff()
	{
		targetting = Ability.Targetting.SelfTeam;
	}

	public override bool stageBegin(MissionInstance mission, int stageNum, AbilityActivationRestriction.AreaRestriction area, AnimationSequenceItem seqItem, AttackRecord attackRecord)
	{
		if (!base.stageBegin(mission, stageNum, area, seqItem, attackRecord) || _parent.dead)
		{
			return false;
		}

		foreach (Character target in getTargets(mission, _parent, null))
		{
			if (!canAttachToCharacter(mission, target, seqItem) || hasBuffFromParent(target))
			{
				continue;
			}

			CombatEffect buff = new CombatEffect.CombatEffect_StatMod(target, _parent, false, CombatEffect.EffectType.LeaderStatEffect, 999, perc, stat);
			buff.persistent = true;
			buff.dispellable = false;
			if (target.addEffect(mission, _parent, buff, seqItem, attackRecord))
			{
				buff.start(mission, seqItem, attackRecord);
			}
		}
		return true;
	}

	private bool hasBuffFromParent(Character target)
	{
		foreach (CombatEffect effect in target.effects)
		{
			if (effect.type == CombatEffect.EffectType.LeaderStatEffect && effect.attacker == _parent && effect.duration > 0)
			{
				return true;
			}
		}
		return false;
	}
}
