using System;
using System.Collections.Generic;
using System.Text;

namespace Common
{
    /// <summary>
    /// Names of the HYSYS objects: input names made valid, and new unique names for the streams
    /// and units the conversion adds.
    /// </summary>
    public static class NameHelper
    {
        /// <summary>
        /// Every name handed out: converted input names and created names. A created name never
        /// takes one of them. HYSYS names don't tell case apart.
        /// </summary>
        private static readonly HashSet<string> _UsedNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The last number used after each base name.
        /// </summary>
        private static readonly Dictionary<string, int> _Counters = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Names already noted, so that a name written many times is noted once.
        /// </summary>
        private static readonly HashSet<string> _NotedNames = new HashSet<string>();

        /// <summary>
        /// Forgets the names of an earlier conversion.
        /// </summary>
        public static void Reset()
        {
            _UsedNames.Clear();
            _Counters.Clear();
            _NotedNames.Clear();
        }

        /// <summary>
        /// The input name as a valid HYSYS name: surrounding blanks removed, and each '@' (HYSYS
        /// joins a name to its flowsheet with it), double quote, blank or control character
        /// replaced by '_'. The same input always gives the same name, so a stream or unit gets
        /// one name wherever it is named; streams and units follow the same rule.
        /// </summary>
        public static string ConvertName(string name, bool isStream = true)
        {
            if (name == null)
            {
                return null;
            }
            StringBuilder valid = new StringBuilder(name.Trim());
            for (int i = 0; i < valid.Length; i++)
            {
                char c = valid[i];
                if (c == '@' || c == '"' || char.IsWhiteSpace(c) || char.IsControl(c))
                {
                    valid[i] = '_';
                }
            }
            string converted = valid.ToString();
            _UsedNames.Add(converted);
            return converted;
        }

        /// <summary>
        /// Notes, once, an input name that <see cref="ConvertName"/> changes (beyond trimming),
        /// with the name it becomes; the note goes to the conversion's messages.
        /// </summary>
        public static void NotesName(string name, bool isStream = true)
        {
            string converted = ConvertName(name, isStream);
            if (converted == name?.Trim() || !_NotedNames.Add((isStream ? "S:" : "U:") + name))
            {
                return;
            }
            DebugPrint.OutputDebugString(DebugLevel.Normal, WarningLevel.Message,
                string.Format("{0} \"{1}\" is named \"{2}\" in HYSYS.", isStream ? "Stream" : "Unit", name, converted));
        }

        /// <summary>
        /// A new stream (S_1, S_2...) or unit (U_1, U_2...) name.
        /// </summary>
        public static string CreateName(bool isStream = true)
        {
            return CreateName(isStream, isStream ? "S" : "U");
        }

        /// <summary>
        /// A new name made from a base name, usually the unit the new object serves: base_1,
        /// base_2... Streams and units count on together, so no two objects share a name.
        /// </summary>
        public static string CreateName(bool isStream, string baseName)
        {
            int count;
            _Counters.TryGetValue(baseName, out count);
            string name;
            do
            {
                count++;
                name = baseName + "_" + count;
            }
            while (_UsedNames.Contains(name));
            _Counters[baseName] = count;
            _UsedNames.Add(name);
            return name;
        }

        /// <summary>
        /// A new energy stream name: Q_1, Q_2...
        /// </summary>
        public static string CreateEnergyStreamName()
        {
            return CreateName(true, "Q");
        }
    }
}
