using System.Xml.Serialization;

/// <summary>
/// Cuts the damage its owner takes by amount (0.3 takes 30% off). With a threshold stat named, it
/// only works while the owner's stat passes threshold_compare against threshold_scale, e.g.
/// hppercent lte 0.5 for "while at half health or less".
/// </summary>
public class AbilityPassiveEffect_DamageReduction : AbilityPassiveEffect
{
	[XmlAttribute("amount")]
	public float amount = 0f;
	[XmlAttribute("threshold_stat")]
	public Character.StatType thresholdStat = Character.StatType.None;
	[XmlAttribute("threshold_compare")]
	public Ability.Compare thresholdCompare = Ability.Compare.LessThanOrEqual;
	[XmlAttribute("threshold_scale")]
	public float thresholdScalingFactor = 1f;

	public override void checkDamage(MissionInstance mission, AttackPacket packet, AnimationSequenceItem seqItem)
	{
		if (!_parentAbility.active || packet.actualDamageDealt <= 0)
		{
			return;
		}

		if (thresholdStat != Character.StatType.None &&
			!Ability.DoCompare(thresholdCompare, _parent.getStatValue(thresholdStat), thresholdScalingFactor))
		{
			return;
		}

		float reduction = UnityEngine.Mathf.Clamp01(amount);
		packet.actualDamageDealt *= (1f - reduction);
		if (MissionInstance.verboseAttackDebug)
		{
			RxLog.Log("  damage reduction passive on " + _parent.xmlName + " cut damage to " + packet.actualDamageDealt);
		}
	}
}
