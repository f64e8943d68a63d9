/// <summary>
/// Pauses the combat that is showing.
/// </summary>
public class TutorialCommand_PauseCombat : TutorialCommandBase
{
}
