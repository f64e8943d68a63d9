/// <summary>
/// Leaves the mission that is showing, if any.
/// </summary>
public class TutorialCommand_ExitMission : TutorialCommandBase
{
}
