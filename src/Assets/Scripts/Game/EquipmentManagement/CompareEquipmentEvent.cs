/// <summary>
/// Asks for a piece of equipment to be compared with what is equipped
/// </summary>
public class CompareEquipmentEvent : EventManagerEvent {
	public Equipment equipment;

	public CompareEquipmentEvent(Equipment equipment) {
		this.equipment = equipment;
	}
}
