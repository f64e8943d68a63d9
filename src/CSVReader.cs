using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Reads the game's CSV tables. The first line names the columns and every later line is a row.
/// Cells are separated by commas; a cell in double quotes may hold commas, line breaks and
/// doubled quotes ("" for one "). Blank lines are skipped. A row shorter than the header has no
/// entry for the missing columns, and cells past the header's end are dropped.
/// An unquoted cell that reads as a number is stored as one: a whole number as an int (a long
/// when too large for an int), any other as a float, in the invariant culture. Every other cell,
/// and every quoted cell, is stored as its text.
/// </summary>
public static class CSVReader
{
    private static readonly Regex WholeNumber = new Regex(@"^[+-]?[0-9]+$");
    private static readonly Regex DecimalNumber = new Regex(@"^[+-]?([0-9]+\.?[0-9]*|\.[0-9]+)([eE][+-]?[0-9]+)?$");

    /// <summary>
    /// Rows keyed by the text of their first cell. A later row with the same key replaces the
    /// earlier one.
    /// </summary>
    public static CSVRowByKey LoadCSVDataAsDict(string csvText)
    {
        CSVRowByKey table = new CSVRowByKey();
        List<string> header;
        foreach (List<Cell> cells in ReadRows(csvText, out header))
        {
            table[cells[0].text] = MakeRow(header, cells);
        }
        return table;
    }

    private static CSVRowList LoadCSVDataAsList(string csvText)
    {
        CSVRowList table = new CSVRowList();
        List<string> header;
        foreach (List<Cell> cells in ReadRows(csvText, out header))
        {
            table.Add(MakeRow(header, cells));
        }
        return table;
    }

    /// <summary>
    /// Rows grouped by the text of the key column, each group in file order. Rows without that
    /// column are left out.
    /// </summary>
    private static CSVRowsByKey LoadCSVDataAsDictList(string csvText, string keyColumn)
    {
        CSVRowsByKey table = new CSVRowsByKey();
        List<string> header;
        foreach (List<Cell> cells in ReadRows(csvText, out header))
        {
            int keyIndex = header.IndexOf(keyColumn);
            if (keyIndex < 0 || keyIndex >= cells.Count)
            {
                continue;
            }
            string key = cells[keyIndex].text;
            if (!table.ContainsKey(key))
            {
                table[key] = new CSVRowList();
            }
            table[key].Add(MakeRow(header, cells));
        }
        return table;
    }

    // The file readers take the gamedata bundle's text assets by name; a missing table throws.
    public static CSVRowByKey LoadCSVFileAsDict(Dictionary<string, TextAsset> assets, string fileName)
    {
        return LoadCSVDataAsDict(assets[fileName].text);
    }

    public static CSVRowList LoadCSVFileAsList(Dictionary<string, TextAsset> assets, string fileName)
    {
        return LoadCSVDataAsList(assets[fileName].text);
    }

    public static CSVRowsByKey LoadCSVFileAsDictList(Dictionary<string, TextAsset> assets, string fileName, string keyColumn)
    {
        return LoadCSVDataAsDictList(assets[fileName].text, keyColumn);
    }

    private struct Cell
    {
        public string text;
        public bool quoted;
    }

    private static CSVDataRow MakeRow(List<string> header, List<Cell> cells)
    {
        CSVDataRow row = new CSVDataRow();
        for (int i = 0; i < header.Count && i < cells.Count; i++)
        {
            row[header[i]] = cells[i].quoted ? cells[i].text : ParseValue(cells[i].text);
        }
        return row;
    }

    private static object ParseValue(string text)
    {
        if (WholeNumber.IsMatch(text))
        {
            int intValue;
            if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out intValue))
            {
                return intValue;
            }
            long longValue;
            if (long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out longValue))
            {
                return longValue;
            }
        }
        if (DecimalNumber.IsMatch(text))
        {
            return float.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
        }
        return text;
    }

    /// <summary>
    /// Splits the text into rows of cells; the first row becomes the header and is not returned.
    /// </summary>
    private static List<List<Cell>> ReadRows(string csvText, out List<string> header)
    {
        List<List<Cell>> rows = new List<List<Cell>>();
        List<Cell> row = new List<Cell>();
        StringBuilder cell = new StringBuilder();
        bool quoted = false;
        bool inQuotes = false;
        int i = 0;
        while (i <= csvText.Length)
        {
            char c = i < csvText.Length ? csvText[i] : '\n';
            if (inQuotes)
            {
                if (c == '"' && i + 1 < csvText.Length && csvText[i + 1] == '"')
                {
                    cell.Append('"');
                    i++;
                }
                else if (c == '"')
                {
                    inQuotes = false;
                }
                else if (i < csvText.Length)
                {
                    cell.Append(c);
                }
            }
            else if (c == '"')
            {
                inQuotes = true;
                quoted = true;
            }
            else if (c == ',')
            {
                row.Add(new Cell { text = cell.ToString(), quoted = quoted });
                cell.Length = 0;
                quoted = false;
            }
            else if (c == '\n')
            {
                row.Add(new Cell { text = cell.ToString(), quoted = quoted });
                cell.Length = 0;
                quoted = false;
                // A blank line is one empty unquoted cell.
                if (row.Count > 1 || row[0].quoted || row[0].text.Length > 0)
                {
                    rows.Add(row);
                }
                row = new List<Cell>();
            }
            else if (c != '\r')
            {
                cell.Append(c);
            }
            i++;
        }

        header = new List<string>();
        if (rows.Count > 0)
        {
            foreach (Cell headerCell in rows[0])
            {
                header.Add(headerCell.text);
            }
            rows.RemoveAt(0);
        }
        return rows;
    }
}
