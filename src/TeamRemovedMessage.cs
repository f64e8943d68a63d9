/// <summary>
/// Sent when a team has been removed from the player's teams
/// </summary>
public class TeamRemovedMessage : EventManagerEvent {
	public RxGukey teamID;

	public TeamRemovedMessage(RxGukey teamID) {
		this.teamID = teamID;
	}
}
