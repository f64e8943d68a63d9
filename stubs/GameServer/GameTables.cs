// Stand-in of the game's server.
// The game's own tables (the CSV files of the gamedata bundle), which the server reads for the rules
// the client shows and the server applies, such as upgrade costs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

namespace GameServer
{
	public sealed class GameTables
	{
		readonly string m_folder;
		readonly Dictionary<string, Dictionary<string, Dictionary<string, string>>> m_tables = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();
		readonly Dictionary<string, List<string>> m_headers = new Dictionary<string, List<string>>();

		/// <param name="bundleFolder">The folder of the asset bundles; the tables are in its gamedata bundle.</param>
		public GameTables(string bundleFolder)
		{
			m_folder = bundleFolder == null ? null : Path.Combine(bundleFolder, "gamedata");
		}

		/// <summary>A table's row by its key (the first column), or null if the table or the row is missing.</summary>
		public Dictionary<string, string> Row(string table, string key)
		{
			Dictionary<string, string> row;
			return Table(table).TryGetValue(key, out row) ? row : null;
		}

		/// <summary>A number of the game's definitions (game_defs.json), or the default when it has none.</summary>
		public double Definition(string key, double defaultValue)
		{
			string file = m_folder == null ? null : Path.Combine(m_folder, "game_defs.json");
			if (file == null || !File.Exists(file)) return defaultValue;
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
			{
				JsonElement value;
				return doc.RootElement.TryGetProperty(key, out value) && value.ValueKind == JsonValueKind.Number ? value.GetDouble() : defaultValue;
			}
		}

		/// <summary>Every row of a table in file order, for tables whose first column repeats; none if the table is missing.</summary>
		public List<Dictionary<string, string>> Rows(string table)
		{
			List<Dictionary<string, string>> rows = new List<Dictionary<string, string>>();
			string file = m_folder == null ? null : Path.Combine(m_folder, table + ".csv");
			if (file == null || !File.Exists(file)) return rows;
			string[] lines = File.ReadAllLines(file);
			List<string> header = Split(lines[0]);
			for (int i = 1; i < lines.Length; i++)
			{
				List<string> cells = Split(lines[i]);
				if (cells.Count == 0 || cells[0].Length == 0) continue;
				Dictionary<string, string> row = new Dictionary<string, string>();
				for (int c = 0; c < header.Count && c < cells.Count; c++) row[header[c]] = cells[c];
				rows.Add(row);
			}
			return rows;
		}

		/// <summary>A JSON file of the gamedata bundle (such as the loot tables), or null if it is missing.</summary>
		public Engine.Network.JsonObject Json(string name)
		{
			string file = m_folder == null ? null : Path.Combine(m_folder, name + ".json");
			return file != null && File.Exists(file) ? new Engine.Network.JsonObject(File.ReadAllText(file)) : null;
		}

		/// <summary>
		/// The rows whose first column is <paramref name="key"/>, in the file's order: for a table that groups
		/// rows under one key (a calendar's days), as the client's grouped lists read it.
		/// </summary>
		public List<Dictionary<string, string>> Group(string table, string key)
		{
			return Read(table).FindAll(row => row[m_headers[table][0]] == key);
		}

		/// <summary>The text of a game data XML file by its name (in any folder of the gamedata_xmldata bundle), or null.</summary>
		public string XmlText(string name)
		{
			string folder = m_folder == null ? null : Path.Combine(Path.GetDirectoryName(m_folder), "gamedata_xmldata");
			if (folder == null || !Directory.Exists(folder)) return null;
			foreach (string file in Directory.EnumerateFiles(folder, name + ".xml", SearchOption.AllDirectories)) return File.ReadAllText(file);
			return null;
		}

		/// <summary>A row's whole-number value, 0 when the cell is empty or missing.</summary>
		public static long Number(Dictionary<string, string> row, string column)
		{
			string cell;
			long value;
			return row.TryGetValue(column, out cell) && long.TryParse(cell, out value) ? value : 0;
		}

		Dictionary<string, Dictionary<string, string>> Table(string name)
		{
			lock (m_tables)
			{
				Dictionary<string, Dictionary<string, string>> table;
				if (m_tables.TryGetValue(name, out table)) return table;
				table = new Dictionary<string, Dictionary<string, string>>();
				foreach (Dictionary<string, string> row in Read(name)) table[row[m_headers[name][0]]] = row;
				m_tables[name] = table;
				return table;
			}
		}

		/// <summary>Every row of a table with a first cell, in the file's order.</summary>
		List<Dictionary<string, string>> Read(string name)
		{
			List<Dictionary<string, string>> rows = new List<Dictionary<string, string>>();
			string file = m_folder == null ? null : Path.Combine(m_folder, name + ".csv");
			if (file == null || !File.Exists(file)) return rows;
			string[] lines = File.ReadAllLines(file);
			List<string> header = Split(lines[0]);
			lock (m_headers) m_headers[name] = header;
			for (int i = 1; i < lines.Length; i++)
			{
				List<string> cells = Split(lines[i]);
				if (cells.Count == 0 || cells[0].Length == 0) continue;
				Dictionary<string, string> row = new Dictionary<string, string>();
				for (int c = 0; c < header.Count && c < cells.Count; c++) row[header[c]] = cells[c];
				rows.Add(row);
			}
			return rows;
		}

		/// <summary>One CSV line's cells; a quoted cell may hold commas and doubled quotes.</summary>
		static List<string> Split(string line)
		{
			List<string> cells = new List<string>();
			StringBuilder cell = new StringBuilder();
			bool quoted = false;
			for (int i = 0; i < line.Length; i++)
			{
				char ch = line[i];
				if (quoted)
				{
					if (ch == '"' && i + 1 < line.Length && line[i + 1] == '"') { cell.Append('"'); i++; }
					else if (ch == '"') quoted = false;
					else cell.Append(ch);
				}
				else if (ch == '"') quoted = true;
				else if (ch == ',') { cells.Add(cell.ToString()); cell.Clear(); }
				else cell.Append(ch);
			}
			cells.Add(cell.ToString());
			return cells;
		}
	}
}
