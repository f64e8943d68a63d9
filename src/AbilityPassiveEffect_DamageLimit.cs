using System.Xml.Serialization;

/// <summary>
/// No single hit can take more than perc of its owner's maximum HP.
/// </summary>
public class AbilityPassiveEffect_DamageLimit : AbilityPassiveEffect
{
	[XmlAttribute("perc")]
	public float perc = 1f;

	public override void checkDamage(MissionInstance mission, AttackPacket packet, AnimationSequenceItem seqItem)
	{
		if (!_parentAbility.active)
		{
			return;
		}

		float limit = _parent.getStatValue(Character.StatType.HP) * perc;
		if (packet.actualDamageDealt > limit)
		{
			if (MissionInstance.verboseAttackDebug)
			{
				RxLog.Log("  damage limit passive on " + _parent.xmlName + " capped " + packet.actualDamageDealt + " to " + limit);
			}
			packet.actualDamageDealt = limit;
		}
	}
}
