/// <summary>
/// Starts the banner that opens a stage.
/// </summary>
public class StageTransitionBeginMessage : EventManagerEvent
{
    public int stage;
    public string missionName;

    public StageTransitionBeginMessage(int stage, string missionName)
    {
        this.stage = stage;
        this.missionName = missionName;
        okToIgnoreJson = true;
    }
}
