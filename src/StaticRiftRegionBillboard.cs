/// <summary>
/// Adds nothing to RiftRegionBillboard and keeps all of its behavior under a separate type.
/// </summary>
public class StaticRiftRegionBillboard : RiftRegionBillboard {
}
