using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Win32;

namespace Common
{
    /// <summary>
    /// Cuts and reads the statements of the P2 keyword input: "KEYWORD arg, arg, ..." where an arg
    /// is KEY=value, KEY(unit)=value, KEY(qualifier)=value, KEY=v1,v2,..., slash-separated
    /// "index,value" pairs and the like. Values that cannot be read throw (FormatException,
    /// IndexOutOfRangeException...), and the callers catch that to flag a parse error.
    /// </summary>
    public static class ParseUtilty
    {
        // Flow basis codes; any other word in a basis/unit qualifier is a unit.
        private static readonly string[] BasisCodes = { "M", "WT", "W", "LV", "V", "GV", "G" };

        // A number at the start of a token, with whatever follows glued to it (e.g. "9000BPD").
        private static readonly Regex LeadingNumber =
            new Regex(@"^([+-]?(?:\d+\.?\d*|\.\d+)(?:[eE][+-]?\d+)?)(.*)$");

        #region Heads

        /// <summary>
        /// The text before the first separator, trimmed; the whole (trimmed) text when there is no
        /// separator. A space separator also matches a tab.
        /// </summary>
        public static string GetHead(string text, char separator)
        {
            string rest;
            return SplitHead(text, separator, out rest);
        }

        /// <summary>
        /// The text after the first separator, trimmed; empty when there is no separator. With the
        /// default space this drops the leading keyword: "FEED S1,S2" gives "S1,S2".
        /// </summary>
        public static string RemoveHead(this string text, char separator = ' ')
        {
            string rest;
            SplitHead(text, separator, out rest);
            return rest;
        }

        /// <summary>
        /// Takes the head off text: returns the part before the first separator and leaves the
        /// part after it in text (both trimmed). Without a separator the whole text is returned
        /// and text becomes empty, so a loop "while (text.Length > 0)" walks all items.
        /// </summary>
        public static string RemoveHead(ref string text, char separator)
        {
            string rest;
            string head = SplitHead(text, separator, out rest);
            text = rest;
            return head;
        }

        private static string SplitHead(string text, char separator, out string rest)
        {
            string t = text.Trim();
            int index = separator == ' ' ? t.IndexOfAny(new[] { ' ', '\t' }) : t.IndexOf(separator);
            if (index < 0)
            {
                rest = string.Empty;
                return t;
            }
            rest = t.Substring(index + 1).Trim();
            return t.Substring(0, index).Trim();
        }

        #endregion

        #region Cutting

        /// <summary>
        /// Splits at every comma. Pieces are trimmed (callers test them with StartsWith) and empty
        /// pieces are dropped, so a trailing comma adds none; null gives null.
        /// </summary>
        public static string[] CutByComma(this string text)
        {
            return text?.Split(',').Select(piece => piece.Trim()).Where(piece => piece.Length > 0).ToArray();
        }

        /// <summary>
        /// Splits at every slash. Pieces are not trimmed and empty pieces are kept; null gives null.
        /// </summary>
        public static string[] CutBySlash(string text)
        {
            return text?.Split('/');
        }

        /// <summary>
        /// Splits at every '='. Pieces are not trimmed; a text without '=' gives one piece.
        /// </summary>
        public static string[] CutByEqual(string text)
        {
            return text?.Split('=');
        }

        /// <summary>
        /// Splits at runs of blanks; no empty pieces. null gives null.
        /// </summary>
        public static string[] CutBySpace(this string text)
        {
            return text?.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// Splits at runs of blanks and commas, so "A B, C" gives A, B and C; no empty pieces, and
        /// an empty text gives an empty array. null gives null.
        /// </summary>
        public static string[] CutBySpaceOrComma(string text)
        {
            return text?.Split(new[] { ' ', '\t', ',' }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// Cuts a statement into the pieces that start with one of the keys, in the order they
        /// appear; a piece runs to the start of the next one, so a comma list inside a key's value
        /// stays in that piece. A key is found (case-sensitive) where a word starts outside
        /// parentheses, so "UID" is not found in "LIQUID" nor "FT" in "AREA(FT2)". A key is not
        /// taken where it starts a value (the last non-blank before it is '=') or where it lies
        /// inside a longer key already taken; of keys starting at one place the longest wins. Text
        /// before the first key is dropped. Name is the key as listed, Content the piece trimmed,
        /// without the one comma that separated it from the next piece.
        /// </summary>
        public static List<PropertyPair> GetPropertySplit(this List<string> keys, string text)
        {
            var starts = new List<int>();
            var names = new List<string>();
            int takenEnd = 0;
            int depth = 0;
            for (int i = 0; i < text.Length; i++)
            {
                bool wordStart = depth == 0 && (i == 0 || !char.IsLetterOrDigit(text[i - 1]));
                depth = text[i] == '(' ? depth + 1 : text[i] == ')' && depth > 0 ? depth - 1 : depth;
                if (!wordStart)
                {
                    continue;
                }
                string best = null;
                foreach (string key in keys)
                {
                    if (!string.IsNullOrEmpty(key) && (best == null || key.Length > best.Length) &&
                        i + key.Length <= text.Length && string.CompareOrdinal(text, i, key, 0, key.Length) == 0)
                    {
                        best = key;
                    }
                }
                if (best == null || i < takenEnd || PreviousNonBlank(text, i) == '=')
                {
                    continue;
                }
                starts.Add(i);
                names.Add(best);
                takenEnd = i + best.Length;
            }

            var pairs = new List<PropertyPair>();
            for (int n = 0; n < starts.Count; n++)
            {
                int end = n + 1 < starts.Count ? starts[n + 1] : text.Length;
                string content = text.Substring(starts[n], end - starts[n]).Trim();
                if (content.EndsWith(","))
                {
                    content = content.Substring(0, content.Length - 1).TrimEnd();
                }
                pairs.Add(new PropertyPair { Name = names[n], Content = content });
            }
            return pairs;
        }

        private static char PreviousNonBlank(string text, int index)
        {
            for (int i = index - 1; i >= 0; i--)
            {
                if (!char.IsWhiteSpace(text[i]))
                {
                    return text[i];
                }
            }
            return '\0';
        }

        /// <summary>
        /// Where a slash-separated list ends when more items follow it on the line: the index of
        /// the n-th comma after the last slash (after the start when there is no slash), for
        /// "index,name" groups n is 2. "1,A/2,B,FILL=X" gives the index of the comma before FILL.
        /// The text length when there is no such comma.
        /// </summary>
        public static int GetSlashLength(string text, int n)
        {
            int index = text.LastIndexOf('/') + 1;
            for (int count = 0; count < n; count++)
            {
                index = text.IndexOf(',', index);
                if (index < 0)
                {
                    return text.Length;
                }
                index++;
            }
            return index - 1;
        }

        #endregion

        #region Brackets

        /// <summary>
        /// The trimmed text inside the first pair of parentheses, nested ones included:
        /// "OVHD(M,V)=S1" gives "M,V". null when the text has no '('. An unclosed '(' runs to the
        /// end of the text.
        /// </summary>
        public static string GetParentheses(string text)
        {
            int open = text.IndexOf('(');
            if (open < 0)
            {
                return null;
            }
            int depth = 0;
            for (int i = open; i < text.Length; i++)
            {
                if (text[i] == '(')
                {
                    depth++;
                }
                else if (text[i] == ')' && --depth == 0)
                {
                    return text.Substring(open + 1, i - open - 1).Trim();
                }
            }
            return text.Substring(open + 1).Trim();
        }

        /// <summary>
        /// The first two comma-separated words inside the first parentheses, trimmed:
        /// "COMP(WT,KG/H)=..." gives ["WT", "KG/H"]. Always two entries; a missing word is empty,
        /// so "COMP=(WT)0/..." gives ["WT", ""] and a text without parentheses ["", ""].
        /// </summary>
        public static string[] GetPairStringInBracket(string text)
        {
            string[] pair = { string.Empty, string.Empty };
            string inner = GetParentheses(text);
            if (inner != null)
            {
                string[] words = inner.Split(',');
                pair[0] = words[0].Trim();
                if (words.Length > 1)
                {
                    pair[1] = words[1].Trim();
                }
            }
            return pair;
        }

        /// <summary>
        /// All comma-separated words inside the first parentheses, trimmed and in order:
        /// "TPROFILE(HR,M,C) ..." gives ["HR", "M", "C"]. Empty when there are no parentheses.
        /// </summary>
        public static string[] GetStringsInBracket(string text)
        {
            string inner = GetParentheses(text);
            if (inner == null)
            {
                return new string[0];
            }
            string[] words = inner.Split(',');
            for (int i = 0; i < words.Length; i++)
            {
                words[i] = words[i].Trim();
            }
            return words;
        }

        #endregion

        #region Values

        /// <summary>
        /// The trimmed text after the first '='; without '=' the whole trimmed text, so a bare
        /// value ("3.0", "F") reads as itself and a bare keyword ("IPRINT") as its own name.
        /// </summary>
        public static string GetStringValue(this string text)
        {
            int index = text.IndexOf('=');
            return (index < 0 ? text : text.Substring(index + 1)).Trim();
        }

        /// <summary>
        /// Reads a number and its unit. Accepted forms: "KEY=100", "KEY(F)=100", "KEY=100 F"
        /// (also "100F" and "100 [F]"), "KEY=(F,100)" and a bare "100". A unit in the key's
        /// parentheses wins over one after the number. Throws FormatException when there is no
        /// number, e.g. for a bare keyword or an empty value.
        /// </summary>
        public static DoubleValue GetDoubleValue(this string text)
        {
            string head, valueText;
            SplitAtEqual(text, out head, out valueText);
            var result = new DoubleValue();
            result.Unit = GetParentheses(head) ?? string.Empty;
            string unitAfter;
            result.Value = ReadNumber(valueText, out unitAfter);
            if (result.Unit.Length == 0)
            {
                result.Unit = unitAfter;
            }
            return result;
        }

        /// <summary>
        /// Same as GetDoubleValue(text), the result going to value.
        /// </summary>
        public static void GetDoubleValue(string text, ref DoubleValue value)
        {
            value = GetDoubleValue(text);
        }

        /// <summary>
        /// Reads a number with a flow basis and a unit: "RATE(WT,KG/H)=100" gives Type "WT", Unit
        /// "KG/H", Value 100. Each word of the key's parentheses and a word after the number
        /// ("RATE=9000BPD", "RATE=(MM3/D,9000)") is a basis (Type, upper case) when it is one of
        /// M, WT, W, LV, V, GV, G, and the unit otherwise. Name stays empty. Throws
        /// FormatException when there is no number.
        /// </summary>
        public static TypeUnitValue GetTypeUnitValue(string text)
        {
            string head, valueText;
            SplitAtEqual(text, out head, out valueText);
            var result = new TypeUnitValue();
            string unitAfter;
            result.Value = ReadNumber(valueText, out unitAfter);
            string flowBasis = result.Type, unit = result.Unit;
            SortBasisAndUnit(unitAfter, ref flowBasis, ref unit);
            SortBasisAndUnit(GetParentheses(head), ref flowBasis, ref unit);
            result.Type = flowBasis;
            result.Unit = unit;
            return result;
        }

        /// <summary>
        /// Same as GetTypeUnitValue(text), the result going to value.
        /// </summary>
        public static void GetTypeUnitValue(string text, ref TypeUnitValue value)
        {
            value = GetTypeUnitValue(text);
        }

        /// <summary>
        /// Reads the basis and unit words in the parentheses of a property name such as
        /// "RATE(WT,KG/H)" (see GetTypeUnitValue) and, when the text has '=', the number after it.
        /// What the text does not give keeps the value passed in.
        /// </summary>
        public static void GetFlowbasisAndUnit(string text, ref string flowbasis, ref string unit, ref double value)
        {
            string head, valueText;
            SplitAtEqual(text, out head, out valueText);
            if (text.IndexOf('=') < 0)
            {
                SortBasisAndUnit(GetParentheses(text), ref flowbasis, ref unit);
                return;
            }
            SortBasisAndUnit(GetParentheses(head), ref flowbasis, ref unit);
            string unitAfter;
            value = ReadNumber(valueText, out unitAfter);
        }

        /// <summary>
        /// Reads a number whose unit has two parts: "UA(BTU/HR,F)=1000" gives FirstUnit "BTU/HR",
        /// SecondUnit "F" and Value 1000. Missing units are empty. Throws FormatException when
        /// there is no number.
        /// </summary>
        public static TwoUnitsDoubleValue GetTwoUnitsDoubleValue(string text)
        {
            string head, valueText;
            SplitAtEqual(text, out head, out valueText);
            var result = new TwoUnitsDoubleValue();
            string[] units = GetPairStringInBracket(head);
            result.FirstUnit = units[0];
            result.SecondUnit = units[1];
            string unitAfter;
            result.Value = ReadNumber(valueText, out unitAfter);
            return result;
        }

        /// <summary>
        /// Splits KEY(qualifier)=value: "SYSTEM(VLE)=SRK" gives Qualifier "VLE" and Value "SRK",
        /// "KVALUE=NRTL" an empty Qualifier. Both are trimmed; Value is empty without '='.
        /// </summary>
        public static QualifierValue GetQualifierValue(string text)
        {
            int index = text.IndexOf('=');
            string head = index < 0 ? text : text.Substring(0, index);
            string value = index < 0 ? string.Empty : text.Substring(index + 1).Trim();
            return new QualifierValue(GetParentheses(head) ?? string.Empty, value);
        }

        /// <summary>
        /// Reads "KEY=start,end" (or a bare "start,end"): "SECTION=1,10" gives 1 to 10. A single
        /// bound gives a range of one.
        /// </summary>
        public static RangeValue GetRangeValue(string text)
        {
            string[] bounds = CutByComma(GetStringValue(text));
            var range = new RangeValue();
            range.StartValue = bounds[0].Trim();
            range.EndValue = bounds.Length > 1 ? bounds[1].Trim() : range.StartValue;
            return range;
        }

        #endregion

        #region Tables

        /// <summary>
        /// Reads "KEY i,value/j,value/..." (also "KEY=...", or blanks instead of commas) keyed by
        /// component number: "MW 1,16.04/2,30.07" gives {1:16.04, 2:30.07}. Throws on a bad number,
        /// a missing value and a repeated number.
        /// </summary>
        public static Dictionary<int, double> GetIntDoubleDic(string text)
        {
            var result = new Dictionary<int, double>();
            string head;
            foreach (string[] entry in ReadEntries(text, out head))
            {
                result.Add(int.Parse(entry[0], CultureInfo.InvariantCulture), ParseDouble(entry[1]));
            }
            return result;
        }

        /// <summary>
        /// Same as GetIntDoubleDic, each value carrying the unit of the key's parentheses:
        /// "NBP(F) 1,300/2,400" gives {1:300 F, 2:400 F}.
        /// </summary>
        public static Dictionary<int, DoubleValue> GetDoubleValueDic(string text)
        {
            var result = new Dictionary<int, DoubleValue>();
            string head;
            List<string[]> entries = ReadEntries(text, out head);
            string unit = GetParentheses(head) ?? string.Empty;
            foreach (string[] entry in entries)
            {
                result.Add(int.Parse(entry[0], CultureInfo.InvariantCulture), new DoubleValue(unit, ParseDouble(entry[1])));
            }
            return result;
        }

        /// <summary>
        /// Same as GetIntDoubleDic, each value carrying the basis and unit of the key's parentheses
        /// (see GetTypeUnitValue): "VC(M,M3/KGMOL) 1,0.1" gives {1: M, M3/KGMOL, 0.1}. A
        /// qualifier without a basis leaves Type empty. Every entry is its own object.
        /// </summary>
        public static Dictionary<int, TypeUnitValue> GetTypeUniteDic(string text)
        {
            var result = new Dictionary<int, TypeUnitValue>();
            string head;
            List<string[]> entries = ReadEntries(text, out head);
            string flowBasis = string.Empty, unit = string.Empty;
            SortBasisAndUnit(GetParentheses(head), ref flowBasis, ref unit);
            foreach (string[] entry in entries)
            {
                result.Add(int.Parse(entry[0], CultureInfo.InvariantCulture), new TypeUnitValue(unit, flowBasis, ParseDouble(entry[1])));
            }
            return result;
        }

        /// <summary>
        /// Reads an x,y table "x1,y1/x2,y2/..." (commas or blanks inside a point) keyed by x; a
        /// repeated x keeps the last y. Throws on a bad number or a point without y.
        /// </summary>
        public static Dictionary<double, double> GetTableValues(string text)
        {
            var result = new Dictionary<double, double>();
            foreach (string point in CutBySlash(text))
            {
                string[] xy = CutBySpaceOrComma(point);
                if (xy.Length == 0)
                {
                    continue;
                }
                result[ParseDouble(xy[0])] = ParseDouble(xy[1]);
            }
            return result;
        }

        #endregion

        /// <summary>
        /// Whether the host simulator that runs the activity thermodynamics is installed here.
        /// </summary>
        public static bool IsAspenPlusInstalled()
        {
            // Outside program, absent here: true only where its registry key exists (not under Mono).
            try
            {
                foreach (string path in new[] { @"SOFTWARE\AspenTech\Aspen Plus", @"SOFTWARE\WOW6432Node\AspenTech\Aspen Plus" })
                {
                    using (RegistryKey key = Registry.LocalMachine.OpenSubKey(path))
                    {
                        if (key != null)
                        {
                            return true;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        #region Helpers

        private static void SplitAtEqual(string text, out string head, out string value)
        {
            int index = text.IndexOf('=');
            head = index < 0 ? string.Empty : text.Substring(0, index);
            value = (index < 0 ? text : text.Substring(index + 1)).Trim().TrimEnd(',').Trim();
        }

        private static double ParseDouble(string text)
        {
            return double.Parse(text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The number of a value text and the unit word that goes with it: "100 F", "100F",
        /// "100 [F]", "(F,100)" or "100" (unit empty). Throws FormatException without a number.
        /// </summary>
        private static double ReadNumber(string valueText, out string unit)
        {
            unit = string.Empty;
            if (valueText.StartsWith("("))
            {
                double? number = null;
                foreach (string word in CutBySpaceOrComma(GetParentheses(valueText)))
                {
                    double d;
                    if (number == null && double.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                    {
                        number = d;
                    }
                    else if (unit.Length == 0)
                    {
                        unit = word;
                    }
                }
                if (number == null)
                {
                    throw new FormatException("No number in \"" + valueText + "\".");
                }
                return number.Value;
            }

            string[] words = CutBySpace(valueText);
            Match match = LeadingNumber.Match(words.Length > 0 ? words[0] : string.Empty);
            string glued = match.Success ? match.Groups[2].Value : string.Empty;
            if (!match.Success || (glued.Length > 0 && !char.IsLetter(glued[0])))
            {
                throw new FormatException("\"" + valueText + "\" is not a number.");
            }
            unit = glued.Length > 0 ? glued : words.Length > 1 ? words[1].Trim('[', ']') : string.Empty;
            return ParseDouble(match.Groups[1].Value);
        }

        /// <summary>
        /// Puts each word of a basis/unit qualifier ("WT,KG/H") into flowBasis when it is a basis
        /// code, into unit otherwise; later words win. null or empty changes nothing.
        /// </summary>
        private static void SortBasisAndUnit(string qualifier, ref string flowBasis, ref string unit)
        {
            if (string.IsNullOrEmpty(qualifier))
            {
                return;
            }
            foreach (string word in CutBySpaceOrComma(qualifier))
            {
                if (Array.IndexOf(BasisCodes, word.ToUpperInvariant()) >= 0)
                {
                    flowBasis = word.ToUpperInvariant();
                }
                else
                {
                    unit = word;
                }
            }
        }

        /// <summary>
        /// Splits "KEY(qualifier) data" or "KEY(qualifier)=data" into the head (the keyword with
        /// its parentheses) and the slash-separated entries of data, each cut at blanks or commas
        /// into exactly two words (number, value). Empty entries are skipped; any other count
        /// throws FormatException.
        /// </summary>
        private static List<string[]> ReadEntries(string text, out string head)
        {
            string t = text.Trim();
            string data;
            int index = t.IndexOf('=');
            if (index >= 0)
            {
                head = t.Substring(0, index);
                data = t.Substring(index + 1);
            }
            else
            {
                head = RemoveHead(ref t, ' ');
                data = t;
                // "NBP (F) 1,300": the unit written apart from the keyword still belongs to it.
                if (data.StartsWith("("))
                {
                    int close = data.IndexOf(')');
                    if (close > 0)
                    {
                        head += data.Substring(0, close + 1);
                        data = data.Substring(close + 1);
                    }
                }
            }

            var entries = new List<string[]>();
            foreach (string entry in CutBySlash(data))
            {
                string[] words = CutBySpaceOrComma(entry);
                if (words.Length == 0)
                {
                    continue;
                }
                if (words.Length != 2)
                {
                    throw new FormatException("\"" + entry.Trim() + "\" is not \"number,value\".");
                }
                entries.Add(words);
            }
            return entries;
        }

        #endregion
    }
}
