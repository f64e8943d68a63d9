/// <summary>
/// Artifacts best first, those the given archetype can use ahead of the rest.
/// </summary>
public class ArtifactList_SortByBest : EquipmentList_SortByBest
{
    private string _archetype;

    /// <summary>
    /// Null puts no archetype first.
    /// </summary>
    public void SetArchetype(string archetype)
    {
        _archetype = archetype;
    }

    public override int Compare(Equipment x, Equipment y)
    {
        if (_archetype != null)
        {
            bool xUsable = x.GetRequiredArchetype() == _archetype;
            bool yUsable = y.GetRequiredArchetype() == _archetype;
            if (xUsable != yUsable)
            {
                return xUsable ? -1 : 1;
            }
        }
        return base.Compare(x, y);
    }
}
