using System.Collections.Generic;

/// <summary>
/// A CSV table as its rows in file order.
/// </summary>
public class CSVRowList : List<CSVDataRow>
{
}
