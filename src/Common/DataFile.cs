using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Common
{
    /// <summary>
    /// Reads the tables of the Data folder next to the program.
    /// </summary>
    internal static class DataFile
    {
        /// <summary>
        /// The trimmed lines of Data/&lt;name&gt;, without blank lines and '#' comment lines.
        /// </summary>
        public static IEnumerable<string> ReadLines(string name)
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", name);
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                if (line.Length > 0 && !line.StartsWith("#"))
                {
                    yield return line;
                }
            }
        }

        /// <summary>
        /// A number written as a decimal or as a ratio a/b ("1/3600").
        /// </summary>
        public static double ParseNumber(string text)
        {
            int slash = text.IndexOf('/');
            if (slash > 0)
            {
                return ParseNumber(text.Substring(0, slash)) / ParseNumber(text.Substring(slash + 1));
            }
            return double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The '|'-separated columns of a line, trimmed; "-" stands for an empty column. Missing
        /// trailing columns are empty, so the result has at least <paramref name="count"/> items.
        /// </summary>
        public static string[] Columns(string line, int count)
        {
            string[] parts = line.Split('|');
            string[] columns = new string[Math.Max(count, parts.Length)];
            for (int i = 0; i < columns.Length; i++)
            {
                string column = i < parts.Length ? parts[i].Trim() : string.Empty;
                columns[i] = column == "-" ? string.Empty : column;
            }
            return columns;
        }
    }
}
