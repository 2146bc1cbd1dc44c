using System;
using System.Collections.Generic;

namespace Common
{
    /// <summary>
    /// The conversion's message log.
    /// </summary>
    public static class DebugPrint
    {
        /// <summary>
        /// Every message written, in order.
        /// </summary>
        public static List<string> Messages { get; } = new List<string>();

        /// <summary>
        /// Keeps the message in <see cref="Messages"/> and writes it to standard error. The two
        /// levels only describe the message; every message is kept.
        /// </summary>
        public static void OutputDebugString(DebugLevel level, WarningLevel warning, string message)
        {
            Messages.Add(message);
            Console.Error.WriteLine(message);
        }
    }

    /// <summary>
    /// The English texts of the messages and notes, read once from Data/Strings.txt next to the
    /// program ("Key=Text" lines; blank lines and lines starting with '#' are skipped).
    /// </summary>
    public static class P2Globalization
    {
        private static Dictionary<string, string> _Texts;

        /// <summary>
        /// The text for the key, or the key itself when the file has no such key.
        /// </summary>
        public static string GetString(string key)
        {
            if (_Texts == null)
            {
                _Texts = Load();
            }
            string text;
            return _Texts.TryGetValue(key, out text) ? text : key;
        }

        private static Dictionary<string, string> Load()
        {
            Dictionary<string, string> texts = new Dictionary<string, string>();
            foreach (string line in DataFile.ReadLines("Strings.txt"))
            {
                int equal = line.IndexOf('=');
                if (equal >= 0)
                {
                    texts[line.Substring(0, equal).Trim()] = line.Substring(equal + 1).Trim();
                }
            }
            return texts;
        }
    }
}
