using System.Collections.Generic;

/// <summary>
/// One row of a CSV table: column name to cell value. CSVReader stores a whole number as an int
/// (a long when it is too large for an int), any other number as a float, and every other cell,
/// empty ones included, as its text; so (int)row["column"] works on a whole-number cell only.
/// The Get*WithDefault and TryGet*Value helpers come from GenericDictionaryExtensions.
/// </summary>
public class CSVDataRow : Dictionary<string, object>
{
}
