/// <summary>
/// This message is used whenever a rift region has been added to the world map
/// </summary>
public class AddRegionMessage : EventManagerEvent {
	public RiftRegion region;

	public AddRegionMessage(RiftRegion region) {
		this.region = region;
	}
}
