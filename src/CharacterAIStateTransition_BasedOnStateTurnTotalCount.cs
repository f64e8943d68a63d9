/// <summary>
/// Fires when all the turns ever spent in the state compare to value.
/// </summary>
public class CharacterAIStateTransition_BasedOnStateTurnTotalCount : CharacterAIStateTransition
{
	protected override bool check(MissionInstance mission, CharacterAIState state, Character parent)
	{
		return Ability.DoCompare(compare, state.totalTurnsInThisState, value);
	}
}
