/// <summary>
/// Best first: stars, then level, both descending; the jewel type and the id break ties so the
/// order is total.
/// </summary>
public class JewelList_SortByBest : JewelListSorter
{
    public override int Compare(Jewel x, Jewel y)
    {
        if (x.stars != y.stars)
        {
            return y.stars.CompareTo(x.stars);
        }
        if (x.level != y.level)
        {
            return y.level.CompareTo(x.level);
        }
        if (x.jewelType != y.jewelType)
        {
            return x.jewelType.CompareTo(y.jewelType);
        }
        return string.CompareOrdinal(x.uniqueID.ToString(), y.uniqueID.ToString());
    }
}
