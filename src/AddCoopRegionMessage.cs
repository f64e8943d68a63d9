/// <summary>
/// This message is used whenever a co-op dungeon region has been added to the world map
/// </summary>
public class AddCoopRegionMessage : EventManagerEvent {
	public RiftRegion region;

	public AddCoopRegionMessage(RiftRegion region) {
		this.region = region;
	}
}
