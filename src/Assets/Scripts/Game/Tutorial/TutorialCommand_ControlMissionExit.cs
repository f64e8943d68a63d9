/// <summary>
/// Tells the mission screens that this tutorial handles what happens after the mission exits, so
/// they leave their own exit steps out.
/// </summary>
public class TutorialCommand_ControlMissionExit : TutorialCommandBase
{
}
