/// <summary>
/// This message is used whenever a hero event region has been added to the world map
/// </summary>
public class AddHeroEventRegionMessage : EventManagerEvent {
	public RiftRegion region;

	public AddHeroEventRegionMessage(RiftRegion region) {
		this.region = region;
	}
}
