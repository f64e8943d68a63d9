/// <summary>
/// Ends the script at once, skipping every step after it.
/// </summary>
public class TutorialCommand_DebugEndScript : TutorialCommandBase
{
}
