using System;
using System.Collections.Generic;

namespace Common
{
    /// <summary>
    /// One DEFINE statement of a unit: a property of the unit set from another object's property,
    /// optionally combined with a constant or a second object's property. The text is the
    /// statement without its keyword, e.g. "DUTY(KJ/H) AS HX=E1, DUTY, TIMES, 0.5" or
    /// "DP AS STREAM=S1, PRES, MINUS, STREAM=S2, PRES".
    /// </summary>
    public class DEFINE
    {
        private static readonly string[] Operators = { "PLUS", "MINUS", "TIMES", "DIVIDE" };

        /// <summary>
        /// The statement text as given.
        /// </summary>
        public string P2DefineExpression { get; private set; }

        /// <summary>
        /// The defined property with its unit, upper case, e.g. "DUTY(KJ/H)"; empty when the text
        /// has none.
        /// </summary>
        public string MainProperty { get; private set; }

        /// <summary>
        /// ID of the object after AS (converted like every other name), or null when the define
        /// starts from a constant.
        /// </summary>
        public string FirstRefID { get; private set; }

        /// <summary>
        /// ID of the object after the operator, or null when there is no operator or the operand
        /// is a constant.
        /// </summary>
        public string SecondRefID { get; private set; }

        /// <summary>
        /// ownerType and ownerID name the unit the statement belongs to; they are not part of the
        /// parsed define, which the unit separates with its own UID and streams.
        /// </summary>
        public DEFINE(string text, string ownerType, string ownerID)
        {
            P2DefineExpression = text == null ? string.Empty : text.Trim();
            MainProperty = string.Empty;

            string source = P2DefineExpression;
            int asIndex = IndexOfWord(source, "AS");
            if (asIndex < 0)
            {
                MainProperty = source.ToUpper();
                return;
            }
            MainProperty = source.Substring(0, asIndex).Trim().ToUpper();

            List<string> tokens = SplitTopLevel(source.Substring(asIndex + 2));
            int operatorIndex = tokens.FindIndex(t => Array.IndexOf(Operators, t.ToUpper()) >= 0);
            if (operatorIndex < 0)
            {
                FirstRefID = GetReferenceID(tokens);
            }
            else
            {
                FirstRefID = GetReferenceID(tokens.GetRange(0, operatorIndex));
                SecondRefID = GetReferenceID(tokens.GetRange(operatorIndex + 1, tokens.Count - operatorIndex - 1));
            }
        }

        public override string ToString()
        {
            return P2DefineExpression;
        }

        /// <summary>
        /// True when every object the define reads is one of the given names, so the define can be
        /// kept with the unit that owns those names.
        /// </summary>
        internal bool RefersOnlyTo(ICollection<string> names)
        {
            return (string.IsNullOrEmpty(FirstRefID) || names.Contains(FirstRefID))
                && (string.IsNullOrEmpty(SecondRefID) || names.Contains(SecondRefID));
        }

        /// <summary>
        /// The ID of an operand "TYPE=ID, PROPERTY..." (a stream name for STREAM=, a unit UID
        /// otherwise), or null for a constant operand.
        /// </summary>
        private static string GetReferenceID(List<string> operand)
        {
            if (operand.Count == 0)
            {
                return null;
            }
            string head = operand[0];
            int equal = head.IndexOf('=');
            if (equal < 0)
            {
                return null;
            }
            string type = head.Substring(0, equal).Trim().ToUpper();
            string id = head.Substring(equal + 1).Trim();
            if (id.Length == 0)
            {
                return null;
            }
            return NameHelper.ConvertName(id, type == "STREAM");
        }

        /// <summary>
        /// Position of a whole word (bounded by blanks or the text ends), ignoring case; -1 if none.
        /// </summary>
        private static int IndexOfWord(string text, string word)
        {
            int start = 0;
            while (start <= text.Length - word.Length)
            {
                int index = text.IndexOf(word, start, StringComparison.OrdinalIgnoreCase);
                if (index < 0)
                {
                    return -1;
                }
                bool before = index == 0 || char.IsWhiteSpace(text[index - 1]);
                int end = index + word.Length;
                bool after = end == text.Length || char.IsWhiteSpace(text[end]);
                if (before && after)
                {
                    return index;
                }
                start = index + 1;
            }
            return -1;
        }

        /// <summary>
        /// Splits at the commas outside parentheses and trims each piece; empty pieces are dropped.
        /// "RATE(WT,KG/H), COMP=1" gives "RATE(WT,KG/H)" and "COMP=1".
        /// </summary>
        internal static List<string> SplitTopLevel(string text)
        {
            List<string> tokens = new List<string>();
            int depth = 0;
            int start = 0;
            for (int i = 0; i <= text.Length; i++)
            {
                char c = i < text.Length ? text[i] : ',';
                if (c == '(')
                {
                    depth++;
                }
                else if (c == ')' && depth > 0)
                {
                    depth--;
                }
                else if (c == ',' && (depth == 0 || i == text.Length))
                {
                    string token = text.Substring(start, i - start).Trim();
                    if (token.Length > 0)
                    {
                        tokens.Add(token);
                    }
                    start = i + 1;
                }
            }
            return tokens;
        }
    }
}
