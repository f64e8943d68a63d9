using System.Xml.Serialization;

/// <summary>
/// Stores healing its owner cannot use: the part of a heal beyond the owner's missing HP, times
/// perc, becomes a shield on the owner for duration turns.
/// </summary>
public class AbilityPassiveEffect_Ferret : AbilityPassiveEffect
{
	[XmlAttribute("perc")]
	public float perc = 1f;

	public override float checkHealing(MissionInstance mission, float amt, AnimationSequenceItem seqItem)
	{
		if (!_parentAbility.active || _parent.dead)
		{
			return amt;
		}

		float missing = _parent.getStatValue(Character.StatType.HP) - _parent.hp;
		float overheal = amt - missing;
		if (overheal > 0f && perc > 0f)
		{
			CombatEffect shield = CombatEffect.factory(_parent, _parent, CombatEffect.EffectType.Shield, duration, false, overheal * perc, string.Empty, false);
			if (_parent.addEffect(mission, _parent, shield, seqItem, null))
			{
				shield.start(mission, seqItem, null);
			}
		}
		return amt;
	}
}
