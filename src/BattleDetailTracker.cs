/// <summary>
/// Holds a mission damage summary message, created at construction and visible to subclasses.
/// </summary>
public class BattleDetailTracker
{

    protected Messages.mission.RxMission_MissionDamageSummary _damageSummary;

    public BattleDetailTracker()
    {
        _damageSummary = new Messages.mission.RxMission_MissionDamageSummary();
    }
}
