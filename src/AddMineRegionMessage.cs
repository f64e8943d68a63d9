/// <summary>
/// This message is used whenever a mine region has been added to the world map
/// </summary>
public class AddMineRegionMessage : EventManagerEvent {
	public RiftRegion region;

	public AddMineRegionMessage(RiftRegion region) {
		this.region = region;
	}
}
