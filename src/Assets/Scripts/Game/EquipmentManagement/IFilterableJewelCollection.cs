using Messages.equipment;

/// <summary>
/// A jewel list that jewel shape filter buttons narrow: with no shape enabled every shape shows.
/// </summary>
public interface IFilterableJewelCollection
{
    void EnableJewelShape(RxEquipment_JewelShape shape);

    void DisableJewelShape(RxEquipment_JewelShape shape);
}
