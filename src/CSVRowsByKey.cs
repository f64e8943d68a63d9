using System.Collections.Generic;

/// <summary>
/// A CSV table grouped by the text of one column: every key maps to its rows, in file order.
/// </summary>
public class CSVRowsByKey : Dictionary<string, CSVRowList>
{
}
