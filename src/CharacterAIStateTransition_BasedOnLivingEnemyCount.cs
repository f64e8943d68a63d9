/// <summary>
/// Fires when the number of living characters on the opposing team compares to value: the
/// living count with its team set to "enemy".
/// </summary>
public class CharacterAIStateTransition_BasedOnLivingEnemyCount : CharacterAIStateTransition_BasedOnLivingAllyCount
{
	public CharacterAIStateTransition_BasedOnLivingEnemyCount()
	{
		team = "enemy";
	}
}
