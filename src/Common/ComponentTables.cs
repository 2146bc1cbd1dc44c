using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Common
{
    /// <summary>
    /// A petroleum pseudo component of the PETROLEUM statement: index, name, molecular weight,
    /// standard liquid density and normal boiling point.
    /// </summary>
    public class PETROLEUM
    {
        public int nIndex { get; set; }
        public string Name { get; set; }
        public double MW { get; set; }
        public DoubleValue StdLiqDensity { get; set; }
        public DoubleValue NBP { get; set; }
    }

    /// <summary>
    /// A library component renamed because an earlier library component maps to the same HYSYS
    /// component. Number counts the components renamed from one HYSYS name (1 for the first).
    /// </summary>
    public class ReNameLibComponent
    {
        public ReNameLibComponent(string p2Key, int index, int firstIndex, string hysysName, int number)
        {
            P2Key = p2Key;
            Index = index;
            FirstIndex = firstIndex;
            HYSYSName = hysysName;
            Number = number;
        }

        /// <summary>
        /// The component's name in the input.
        /// </summary>
        public string P2Key { get; private set; }

        /// <summary>
        /// The component's index in the input.
        /// </summary>
        public int Index { get; private set; }

        /// <summary>
        /// Index of the earlier component that maps to the same HYSYS component.
        /// </summary>
        public int FirstIndex { get; private set; }

        public string HYSYSName { get; private set; }
        public int Number { get; private set; }
    }

    /// <summary>
    /// The user component table: the plain text file UserComponents.txt in the program's folder,
    /// read when the object is made (no file: empty tables). Its lines:
    /// <list type="bullet">
    /// <item>"NOLIB name, MW, NBP, NBP unit, density, density unit": data for a library component
    /// that has no HYSYS counterpart; it is then converted as a hypothetical component.</item>
    /// <item>"LIB name[, MW, NBP, NBP unit, density, density unit]": a library component the user
    /// maps through this table.</item>
    /// <item>"[input file name]" starts the record of one input file, written by
    /// <see cref="WriteData"/>: "NOTCONVERTED name" for each component that was not converted,
    /// "NOTE text" for each note of its last conversion.</item>
    /// </list>
    /// Blank lines and lines starting with '#' are skipped.
    /// </summary>
    public class UserCompoent
    {
        public const string FileName = "UserComponents.txt";
        private const string NoLibKey = "NOLIB";
        private const string LibKey = "LIB";
        private const string NotConvertedKey = "NOTCONVERTED";
        private const string NoteKey = "NOTE";

        /// <summary>
        /// One component of the table.
        /// </summary>
        public class NotConvertedComp
        {
            public string Pro2Key { get; set; }
            public double MW { get; set; }
            public DoubleValue NBP { get; set; }
            public DoubleValue Density { get; set; }
        }

        private readonly string _Path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, FileName);
        private readonly List<string> _Lines = new List<string>();

        /// <summary>
        /// Every component the table holds (NOLIB, LIB and NOTCONVERTED lines), each once.
        /// </summary>
        public List<NotConvertedComp> AvailableComp { get; } = new List<NotConvertedComp>();

        /// <summary>
        /// The names of <see cref="AvailableComp"/>.
        /// </summary>
        public List<string> AvailableCompNames { get; } = new List<string>();

        /// <summary>
        /// The LIB lines.
        /// </summary>
        public List<NotConvertedComp> UserCompMapLib { get; } = new List<NotConvertedComp>();

        /// <summary>
        /// The NOLIB lines.
        /// </summary>
        public List<NotConvertedComp> UserCompMapNoLib { get; } = new List<NotConvertedComp>();

        /// <summary>
        /// Components of this conversion to record as not converted.
        /// </summary>
        public List<string> NotConvertedComps { get; } = new List<string>();

        /// <summary>
        /// Notes of this conversion.
        /// </summary>
        public List<string> Notes { get; } = new List<string>();

        public UserCompoent()
        {
            if (!File.Exists(_Path))
            {
                return;
            }
            _Lines.AddRange(File.ReadAllLines(_Path));
            foreach (string line in _Lines)
            {
                string value;
                string key = SplitLine(line, out value);
                if (key == NoLibKey)
                {
                    NotConvertedComp comp = ParseComponent(value);
                    UserCompMapNoLib.Add(comp);
                    AddAvailable(comp);
                }
                else if (key == LibKey)
                {
                    NotConvertedComp comp = ParseComponent(value);
                    UserCompMapLib.Add(comp);
                    AddAvailable(comp);
                }
                else if (key == NotConvertedKey)
                {
                    AddAvailable(new NotConvertedComp() { Pro2Key = value });
                }
            }
        }

        /// <summary>
        /// Records this conversion under the input file's name: its NOTCONVERTED lines gain
        /// <see cref="NotConvertedComps"/> (earlier ones are kept), its NOTE lines become
        /// <see cref="Notes"/>. The rest of the file is kept as it was.
        /// </summary>
        public void WriteData(string inputFileName)
        {
            string header = "[" + inputFileName + "]";
            int start = _Lines.FindIndex(l => l.Trim() == header);
            if (start < 0)
            {
                if (_Lines.Count == 0)
                {
                    _Lines.Add("# User component table. \"NOLIB name, MW, NBP, NBP unit, density, density unit\"");
                    _Lines.Add("# gives the data of a library component that was not converted.");
                }
                _Lines.Add(string.Empty);
                _Lines.Add(header);
                start = _Lines.Count - 1;
            }
            // The section runs to the next section; its blank lines are dropped and its other
            // lines (comments, NOLIB, LIB) kept.
            List<string> section = new List<string>();
            List<string> notConverted = new List<string>();
            int end = start + 1;
            for (; end < _Lines.Count && !_Lines[end].Trim().StartsWith("["); end++)
            {
                string value;
                string key = SplitLine(_Lines[end], out value);
                if (key == NotConvertedKey)
                {
                    notConverted.Add(value);
                }
                else if (key != NoteKey && _Lines[end].Trim().Length > 0)
                {
                    section.Add(_Lines[end]);
                }
            }
            notConverted.AddRange(NotConvertedComps.Where(n => !notConverted.Contains(n)));
            section.AddRange(notConverted.Select(n => NotConvertedKey + " " + n));
            section.AddRange(Notes.Select(n => NoteKey + " " + n.Replace("\r", " ").Replace("\n", " ")));
            if (end < _Lines.Count)
            {
                section.Add(string.Empty);
            }

            _Lines.RemoveRange(start + 1, end - start - 1);
            _Lines.InsertRange(start + 1, section);
            File.WriteAllLines(_Path, _Lines);
        }

        /// <summary>
        /// The line's keyword (upper case; null for a blank, comment or section line) and, in
        /// value, the trimmed text after it.
        /// </summary>
        private static string SplitLine(string line, out string value)
        {
            string text = line.Trim();
            value = string.Empty;
            if (text.Length == 0 || text.StartsWith("#") || text.StartsWith("["))
            {
                return null;
            }
            int blank = text.IndexOfAny(new char[] { ' ', '\t' });
            if (blank < 0)
            {
                return text.ToUpperInvariant();
            }
            value = text.Substring(blank + 1).Trim();
            return text.Substring(0, blank).ToUpperInvariant();
        }

        /// <summary>
        /// "name, MW, NBP, NBP unit, density, density unit". Fields may be left out from any
        /// point on; a field that is not a number leaves its property unset (MW 0, no NBP or
        /// density).
        /// </summary>
        private static NotConvertedComp ParseComponent(string value)
        {
            string[] fields = value.Split(',').Select(f => f.Trim()).ToArray();
            NotConvertedComp comp = new NotConvertedComp();
            comp.Pro2Key = fields[0];
            double number;
            if (fields.Length > 1 && TryParse(fields[1], out number))
            {
                comp.MW = number;
            }
            if (fields.Length > 3 && TryParse(fields[2], out number))
            {
                comp.NBP = new DoubleValue(fields[3], number);
            }
            if (fields.Length > 5 && TryParse(fields[4], out number))
            {
                comp.Density = new DoubleValue(fields[5], number);
            }
            return comp;
        }

        private static bool TryParse(string text, out double number)
        {
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
        }

        private void AddAvailable(NotConvertedComp comp)
        {
            if (!AvailableCompNames.Contains(comp.Pro2Key))
            {
                AvailableComp.Add(comp);
                AvailableCompNames.Add(comp.Pro2Key);
            }
        }
    }
}
