/// <summary>
/// Fires when the character's turns taken in this battle compare to value.
/// </summary>
public class CharacterAIStateTransition_BasedOnTurnCount : CharacterAIStateTransition
{
	protected override bool check(MissionInstance mission, CharacterAIState state, Character parent)
	{
		return Ability.DoCompare(compare, parent.turnsTaken, value);
	}
}
