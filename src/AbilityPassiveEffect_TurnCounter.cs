/// <summary>
/// Counts its owner's turns.
/// </summary>
public class AbilityPassiveEffect_TurnCounter : AbilityPassiveEffect_Counter
{
	public override bool selfTurnBegin(MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord)
	{
		// A turn counts only when the base turn-begin succeeds, and its false is passed on.
		if (!base.selfTurnBegin(mission, seqItem, attackRecord))
		{
			return false;
		}
		addToCounter(mission, seqItem);
		return true;
	}
}
