/// <summary>
/// Sends the client-side quests completed so far to the server and holds the script until it
/// answers; with nothing to send the step is skipped.
/// </summary>
public class TutorialCommand_TutorialQuestCheckpoint : TutorialCommandBase
{
	public override bool IsBlocking()
	{
		return true;
	}
}
