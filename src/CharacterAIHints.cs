/// <summary>
/// Hints the player gives a hero's AI; focusTargetID is the enemy it should prefer, default when
/// none.
/// </summary>
public class CharacterAIHints
{
	public RxGukey focusTargetID = default(RxGukey);
}
