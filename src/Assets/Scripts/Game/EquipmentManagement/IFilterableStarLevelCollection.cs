/// <summary>
/// A list that star level filter buttons narrow: with no level enabled every level shows.
/// </summary>
public interface IFilterableStarLevelCollection
{
    void EnableStarLevel(int starLevel);

    void DisableStarLevel(int starLevel);
}
