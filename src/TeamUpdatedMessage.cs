/// <summary>
/// Sent when one of the player's teams has been replaced by a newer copy
/// </summary>
public class TeamUpdatedMessage : EventManagerEvent {
	public Team team;

	public TeamUpdatedMessage(Team team) {
		this.team = team;
	}
}
