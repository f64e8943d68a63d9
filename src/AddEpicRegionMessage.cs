/// <summary>
/// This message is used whenever an epic region has been added to the world map
/// </summary>
public class AddEpicRegionMessage : EventManagerEvent {
	public RiftRegion region;

	public AddEpicRegionMessage(RiftRegion region) {
		this.region = region;
	}
}
