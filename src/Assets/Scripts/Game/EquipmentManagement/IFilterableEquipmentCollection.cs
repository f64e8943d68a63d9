using Messages.equipment;

/// <summary>
/// An equipment list that set and rarity filter buttons narrow: with none enabled every set or
/// rarity shows.
/// </summary>
public interface IFilterableEquipmentCollection
{
    void EnableSetType(RxEquipment_SetType setType);

    void DisableSetType(RxEquipment_SetType setType);

    void EnableRarity(RxEquipment_Rarity rarity);

    void DisableRarity(RxEquipment_Rarity rarity);
}
