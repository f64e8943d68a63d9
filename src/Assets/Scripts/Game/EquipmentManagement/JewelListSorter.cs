using System.Collections.Generic;

/// <summary>
/// An order for the jewel inventory list.
/// </summary>
public abstract class JewelListSorter : IComparer<Jewel>
{
    public abstract int Compare(Jewel x, Jewel y);
}
