/// <summary>
/// Sent whenever one of the player's buildings has been updated from the server
/// </summary>
public class BuildingChangeMessage : EventManagerEvent {
	private Building _building;

	public BuildingChangeMessage(Building building) {
		this._building = building;
	}

	public Building GetBuilding() {
		return _building;
	}
}
