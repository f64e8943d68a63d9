/// <summary>
/// This message is used whenever a temple (daily or guild temple) region has been added to the world map
/// </summary>
public class AddTempleRegionMessage : EventManagerEvent {
	public RiftRegion region;

	public AddTempleRegionMessage(RiftRegion region) {
		this.region = region;
	}
}
