/// <summary>
/// Sent when a team has been added to the player's teams
/// </summary>
public class TeamAddedMessage : EventManagerEvent {
	public Team team;

	public TeamAddedMessage(Team team) {
		this.team = team;
	}
}
