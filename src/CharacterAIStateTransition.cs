using System.Xml.Serialization;

/// <summary>
/// A way out of an AI state: at each of the character's turns turnBegin checks the condition, and
/// once it holds the AI moves to the state named by state and runs the results.
/// </summary>
public abstract class CharacterAIStateTransition
{
	[XmlAttribute("state")]
	public string targetState = string.Empty;

	[XmlAttribute("compare")]
	public Ability.Compare compare = Ability.Compare.GreaterThanOrEqual;
	[XmlAttribute("value")]
	public float value = 0f;

	[XmlArray(ElementName = "results")]
	[XmlArrayItem("addeffect", typeof(CharacterAITriggerResult_AddEffect))]
	[XmlArrayItem("activateability", typeof(CharacterAITriggerResult_ActivateAbility))]
	public CharacterAITriggerResult[] results { get; set; }

	protected bool _triggered = false;

	public virtual void turnBegin(MissionInstance mission, CharacterAIState state, Character parent)
	{
		_triggered = check(mission, state, parent);
	}

	protected abstract bool check(MissionInstance mission, CharacterAIState state, Character parent);

	public bool isTriggered()
	{
		return _triggered;
	}

	public void reset()
	{
		_triggered = false;
	}

	public void trigger(MissionInstance mission, AnimationSequenceItem seqItem, Character parent)
	{
		if (results == null)
		{
			return;
		}
		foreach (CharacterAITriggerResult result in results)
		{
			result.trigger(mission, seqItem, parent);
		}
	}
}
