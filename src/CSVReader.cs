/*
 * Loads a text asset, splits it character by character into rows of cells, then keys every later
 * row by its first cell, its other cells named by the first row's headers.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Reads a CSV text asset from Resources into rows keyed by their first column; each row maps
/// the header names of the other columns to the cell text. A cell may be quoted ("a, b") to hold
/// a comma.
/// </summary>
public static class CSVReader
{
    public static Dictionary<string, Dictionary<string, object>> Read(string file)
    {
        Dictionary<string, Dictionary<string, object>> data = new Dictionary<string, Dictionary<string, object>>();

        TextAsset asset = Resources.Load<TextAsset>(file);
        // A missing asset yields an empty table, never null.
        if (asset == null)
        {
            DrararioHelper.LogError("CSVReader: " + file + " not found in Resources.");
            return data;
        }

        List<List<string>> rows = parse(asset.text);
        if (rows.Count == 0)
        {
            return data;
        }

        List<string> header = rows[0];
        for (int r = 1; r < rows.Count; r++)
        {
            List<string> row = rows[r];
            // Rows with a blank or whitespace-only key cell, including blank lines, are skipped.
            if (row.Count == 0 || string.IsNullOrEmpty(row[0].Trim()))
            {
                continue;
            }

            Dictionary<string, object> entry = new Dictionary<string, object>();
            // Cells pair with header names by position, and the key column is left out. Cells past
            // the header are dropped, and a short row lacks the missing names: header
            // Id,Name,Price with row t1,Ice gives t1 → {Name: Ice}.
            for (int c = 1; c < header.Count && c < row.Count; c++)
            {
                entry[header[c].Trim()] = row[c];
            }
            // A repeated key replaces the earlier row.
            data[row[0].Trim()] = entry;
        }

        return data;
    }

    private static List<List<string>> parse(string text)
    {
        List<List<string>> rows = new List<List<string>>();
        List<string> row = new List<string>();
        StringBuilder cell = new StringBuilder();
        bool inQuotes = false;

        for (int i = 0; i < text.Length; i++)
        {
            char ch = text[i];

            // A quote mark only flips quoting and is never stored, so commas and newlines inside
            // quotes stay in the cell.
            if (ch == '"')
            {
                inQuotes = !inQuotes;
            }
            else if (inQuotes)
            {
                cell.Append(ch);
            }
            else if (ch == ',')
            {
                row.Add(cell.ToString());
                cell.Length = 0;
            }
            else if (ch == '\n')
            {
                row.Add(cell.ToString());
                cell.Length = 0;
                rows.Add(row);
                row = new List<string>();
            }
            else
            {
                cell.Append(ch);
            }
        }

        // A last row without a closing newline is still kept; a trailing newline adds no empty
        // row.
        if (cell.Length > 0 || row.Count > 0)
        {
            row.Add(cell.ToString());
            rows.Add(row);
        }

        return rows;
    }
}
