/// <summary>
/// Best first: stars, then level, then rarity, all descending; the key and the id break ties so
/// the order is total.
/// </summary>
public class EquipmentList_SortByBest : EquipmentListSorter
{
    public override int Compare(Equipment x, Equipment y)
    {
        if (x.stars != y.stars)
        {
            return y.stars.CompareTo(x.stars);
        }
        if (x.level != y.level)
        {
            return y.level.CompareTo(x.level);
        }
        if (x.rarity != y.rarity)
        {
            return y.rarity.CompareTo(x.rarity);
        }
        if (x.equipmentKey != y.equipmentKey)
        {
            return string.CompareOrdinal(x.equipmentKey, y.equipmentKey);
        }
        return string.CompareOrdinal(x.uniqueID.ToString(), y.uniqueID.ToString());
    }
}
