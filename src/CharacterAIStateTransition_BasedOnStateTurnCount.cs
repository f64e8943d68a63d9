/// <summary>
/// Fires when the turns spent in the state since it was last entered compare to value.
/// </summary>
public class CharacterAIStateTransition_BasedOnStateTurnCount : CharacterAIStateTransition
{
	protected override bool check(MissionInstance mission, CharacterAIState state, Character parent)
	{
		return Ability.DoCompare(compare, state.turnsInThisState, value);
	}
}
