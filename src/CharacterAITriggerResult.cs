/// <summary>
/// What happens to the AI's character when one of its state transitions fires.
/// </summary>
public abstract class CharacterAITriggerResult
{
	public abstract void trigger(MissionInstance mission, AnimationSequenceItem seqItem, Character parent);
}
