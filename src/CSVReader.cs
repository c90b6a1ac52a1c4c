using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Splits comma-separated text. Fields may be quoted ("a, b"), a doubled quote inside quotes is one
/// quote.
/// </summary>
public static class CSVReader
{
	/// <summary>
	/// Grid indexed [column, row], one column and one row larger than the text, so GetUpperBound
	/// gives the count of columns and rows.
	/// </summary>
	public static string[,] SplitCsvGrid(string csvText)
	{
		string[] lines = csvText.Split('\n');
		var rows = new List<string[]>();
		int width = 0;
		foreach (var line in lines)
		{
			string[] row = SplitCsvLine(line);
			rows.Add(row);
			width = Mathf.Max(width, row.Length);
		}

		var grid = new string[width + 1, lines.Length + 1];
		for (int y = 0; y < rows.Count; y++)
		{
			for (int x = 0; x < rows[y].Length; x++)
			{
				grid[x, y] = rows[y][x];
			}
		}
		return grid;
	}

	public static string[] SplitCsvLine(string line)
	{
		var fields = new List<string>();
		line = line.TrimEnd('\r');
		if (line.Length == 0)
		{
			return fields.ToArray();
		}

		var field = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i < line.Length; i++)
		{
			char c = line[i];
			if (quoted)
			{
				if (c == '"' && i + 1 < line.Length && line[i + 1] == '"')
				{
					field.Append('"');
					i++;
				}
				else if (c == '"')
				{
					quoted = false;
				}
				else
				{
					field.Append(c);
				}
			}
			else if (c == '"')
			{
				quoted = true;
			}
			else if (c == ',')
			{
				fields.Add(field.ToString());
				field.Length = 0;
			}
			else
			{
				field.Append(c);
			}
		}
		fields.Add(field.ToString());
		return fields.ToArray();
	}
}
