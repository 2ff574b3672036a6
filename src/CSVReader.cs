/*
 * Turns CSV text into a string grid indexed [column, row], using the regex in SplitCsvLine for
 * each line; DebugOutputGrid logs a grid as pipe-separated rows.
 */
using UnityEngine;

using System;
using System.Text.RegularExpressions;
using System.Linq;

using System.Collections.Generic;              // List

public class CSVReader : MonoBehaviour
{
    public static void DebugOutputGrid(string[,] grid)
    {
        string textOutput = string.Empty;
        // The grid has one spare column and one spare row, so GetUpperBound returns the column
        // count and the line count, and the loops cover exactly the filled cells.
        for (int y = 0; y < grid.GetUpperBound(1); y++)
        {
            for (int x = 0; x < grid.GetUpperBound(0); x++)
            {
                textOutput += grid[x, y];
                textOutput += "|";
            }
            textOutput += "\n";
        }
        Debug.Log(textOutput);
    }

    public static string[,] SplitCsvGrid(string csvText)
    {
        string[] lines = csvText.Split("\n"[0]);
        
        int width = 0;
        // The first pass finds the widest row; in shorter rows the cells past their end stay null.
        for(int i=0; i<lines.Length; i++)
        {
            string[] row = SplitCsvLine(lines[i]);
            width = Mathf.Max(width, row.Length);
        }
        
        string[,] outputGrid = new string[width + 1, lines.Length + 1];
        for (int y = 0; y < lines.Length; y++)
        {
            string[] row = SplitCsvLine(lines[y]);
            for (int x = 0; x < row.Length; x++)
            {
                outputGrid[x, y] = row[x];
                
                // A doubled quote inside a quoted field becomes a single quote.
                outputGrid[x, y] = outputGrid[x,y].Replace("\"\"", "\"");
            }
        }
        
        return outputGrid;
    }

    public static string[] SplitCsvLine(string line)
    {
        // ExplicitCapture makes the named group x group 1. For example, "a,,b" yields "a", "",
        // "b", because the lookahead turns the second comma into an empty field.
        return (from System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(line, 
        @"(((?<x>(?=[,\r\n]+))|""(?<x>([^""]|"""")+)""|(?<x>[^,\r\n]+)),?)",
        System.Text.RegularExpressions.RegexOptions.ExplicitCapture)
                select m.Groups[1].Value).ToArray();
    }
}
