using Messages.mission;

/// <summary>
/// The server accepted the results of a visible mission; results carries the rewards.
/// </summary>
public class MissionCompleteEvent : EventManagerEvent
{
    public RxMission_MissionResultsResponse results;
    public MissionInfo info;

    public MissionCompleteEvent(RxMission_MissionResultsResponse results, MissionInfo info)
    {
        this.results = results;
        this.info = info;
        okToIgnoreJson = true;
    }
}
