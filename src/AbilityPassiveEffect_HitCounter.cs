/// <summary>
/// Counts the hits its owner takes.
/// </summary>
public class AbilityPassiveEffect_HitCounter : AbilityPassiveEffect_Counter
{
	public override void reactToHit(MissionInstance mission, Character target, AttackPacket packet, Ability.AttackPhase attackPhase, AnimationSequenceItem seqItem, AttackRecord attackRecord)
	{
		// Only Hit-phase hits on the owner count; reflected damage is not counted.
		if (target != _parent || attackPhase != Ability.AttackPhase.Hit || packet.isReflect)
		{
			return;
		}
		addToCounter(mission, seqItem);
	}
}
