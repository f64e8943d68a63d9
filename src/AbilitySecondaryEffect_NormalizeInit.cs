/// <summary>
/// Evens out the turn meter: the target's initiative becomes the average initiative of the living
/// members of its team.
/// </summary>
public class AbilitySecondaryEffect_NormalizeInit : AbilitySecondaryEffect_NormalizeStat
{
	public AbilitySecondaryEffect_NormalizeInit()
	{
		stat = Character.StatType.Initiative;
	}

	protected override void normalized(Character target, MissionInstance mission, AnimationSequenceItem seqItem)
	{
		if (seqItem != null)
		{
			seqItem.addEffect(new EffectSequence_UpdateAttackOrder(target));
		}
	}
}
