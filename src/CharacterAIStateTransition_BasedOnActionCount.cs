/// <summary>
/// Fires when the character's actions in this battle (turns plus counter, free and revenge
/// attacks) compare to value.
/// </summary>
public class CharacterAIStateTransition_BasedOnActionCount : CharacterAIStateTransition
{
	protected override bool check(MissionInstance mission, CharacterAIState state, Character parent)
	{
		return Ability.DoCompare(compare, parent.actionsTaken, value);
	}
}
