/// <summary>
/// The mission_difficulty_table rows, kept in file order.
/// </summary>
public class MissionDifficultyTableData
{
    private CSVRowList _rows;

    public MissionDifficultyTableData(CSVRowList rows)
    {
        _rows = rows;
    }
}
