/// <summary>
/// Which group of temple regions a temple view lists; None lists the regions it is given.
/// </summary>
public enum TempleType
{
    None,
    ElementalTemple,
    EquipmentDungeon,
    LostDungeon
}
