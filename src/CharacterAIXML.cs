using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// A boss's state machine, read with its character XML. Each state lists the abilities the AI may
/// pick from; at each of the boss's turns the current state's transitions are checked, and the
/// first that fires moves the AI to its target state and runs its results. A death on the field
/// checks the transitions again at once.
/// </summary>
public class CharacterAIXML
{
	[XmlArray(ElementName = "states")]
	[XmlArrayItem("state", typeof(CharacterAIState))]
	public List<CharacterAIState> states { get; set; }

	[XmlIgnore]
	public CharacterAIState currentState;

	public void turnBegin(MissionInstance mission, Character parent)
	{
		if (currentState == null)
		{
			return;
		}

		if (currentState.turnBegin(mission, parent))
		{
			changeState(mission, parent, null);
		}
	}

	public void characterDied(MissionInstance mission, Character parent, Character deceased, Character killer, AnimationSequenceItem seqItem, AttackRecord attackRecord)
	{
		if (currentState == null || currentState.transitions == null || parent.dead)
		{
			return;
		}

		bool newState = false;
		foreach (CharacterAIStateTransition t in currentState.transitions)
		{
			t.turnBegin(mission, currentState, parent);
			if (t.isTriggered())
			{
				newState = true;
			}
		}

		if (newState)
		{
			changeState(mission, parent, seqItem);
		}
	}

	private void changeState(MissionInstance mission, Character parent, AnimationSequenceItem seqItem)
	{
		foreach (CharacterAIStateTransition t in currentState.transitions)
		{
			if (!t.isTriggered())
			{
				continue;
			}

			CharacterAIState next = getState(t.targetState);
			if (next == null)
			{
				RxLog.Error("AI transition names an unknown state", RxLog.ReportingMethod.LocalAndRemote,
					new Dictionary<string, string>{{"character", parent.xmlName}, {"state", t.targetState}});
				t.reset();
				continue;
			}

			if (MissionInstance.verboseAIDebug)
			{
				RxLog.Log("AI of " + parent.xmlName + " moves from " + currentState.Name + " to " + next.Name);
			}

			if (seqItem == null)
			{
				AnimationSequence sequence = mission.animationGroup.getOrCreateSequenceForCharacter(parent);
				seqItem = new AnimationSequenceItem_WaitForTime(0f);
				sequence.addSequenceItem(seqItem);
			}

			foreach (CharacterAIStateTransition other in currentState.transitions)
			{
				other.reset();
			}
			currentState = next;
			currentState.activate();
			t.trigger(mission, seqItem, parent);
			return;
		}
	}

	private CharacterAIState getState(string name)
	{
		foreach (CharacterAIState state in states)
		{
			if (state.Name == name)
			{
				return state;
			}
		}
		return null;
	}
}
