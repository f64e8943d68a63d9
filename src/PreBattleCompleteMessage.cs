/// <summary>
/// Sent when the mission is won, before its results go out.
/// </summary>
public class PreBattleCompleteMessage : EventManagerEvent
{
    public MissionInstance mission;

    public PreBattleCompleteMessage(MissionInstance mission)
    {
        this.mission = mission;
        okToIgnoreJson = true;
    }
}
