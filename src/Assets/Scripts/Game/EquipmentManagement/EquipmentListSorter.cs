using System.Collections.Generic;

/// <summary>
/// An order for the equipment inventory lists.
/// </summary>
public abstract class EquipmentListSorter : IComparer<Equipment>
{
    public abstract int Compare(Equipment x, Equipment y);
}
