using System.Collections.Generic;

/// <summary>
/// A CSV table keyed by the text of each row's first cell, in file order.
/// </summary>
public class CSVRowByKey : Dictionary<string, CSVDataRow>
{
}
