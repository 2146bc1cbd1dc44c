using System;
using System.Collections.Generic;
using System.Globalization;

namespace Common
{
    /// <summary>
    /// What a specification is: a stream property, a unit property (column, tray, exchanger...),
    /// or a controller's goal (the specs of controllers and flashes).
    /// </summary>
    public enum SpecificationType
    {
        STREAM,
        UNIT,
        CONTROLLER
    }

    /// <summary>
    /// One SPEC statement: a primary property of an object, optionally combined with a reference
    /// property by an operator, held at a value. The text is the statement without its keyword,
    /// e.g. "STREAM=P1, RATE(KGM/H), COMP=1, VALUE=10", "COLUMN=T1, TRAY=1, TEMP, VALUE=100" or
    /// "STREAM=S1, RATE, RATIO, STREAM=S2, RATE, VALUE=0.5". ATOL= and RTOL= tolerances are read
    /// over.
    /// </summary>
    public class Specification
    {
        /// <summary>
        /// How the primary is related to the reference: EQUAL (no reference), the operators of the
        /// input, or FACTOR (primary = value times reference), which the converter sets itself.
        /// </summary>
        public enum OperatorType
        {
            EQUAL,
            PLUS,
            MINUS,
            TIMES,
            DIVIDE,
            RATIO,
            FACTOR
        }

        public SpecificationType SpecType { get; set; }
        public OperatorType Operator { get; set; }

        /// <summary>
        /// The statement text after SPEC, as given.
        /// </summary>
        public string P2SpecExpression { get; set; }

        /// <summary>
        /// Keyword of the primary object, upper case ("STREAM", "COLUMN", "FLASH"...).
        /// </summary>
        public string PrimaryName { get; set; }

        /// <summary>
        /// ID of the primary object, converted like every other name.
        /// </summary>
        public string PrimaryID { get; set; }

        /// <summary>
        /// The property of the primary with its qualifiers, upper case, e.g. "RATE(KGM/H), COMP=1"
        /// or "TRAY=1, TEMP".
        /// </summary>
        public string PrimaryPropertyName { get; set; }

        /// <summary>
        /// Keyword of the reference object after the operator (or the reference's name set by the
        /// converter, e.g. "REFFEED").
        /// </summary>
        public string ReferenceName { get; set; }

        /// <summary>
        /// ID of the reference object after the operator, converted like every other name.
        /// </summary>
        public string ReferenceID { get; set; }

        /// <summary>
        /// The VALUE, with the unit given in parentheses after the primary property, if any.
        /// </summary>
        public DoubleValue Value { get; set; }

        /// <summary>
        /// True when the primary or the reference lies outside the unit (see SetGlobalProperty).
        /// </summary>
        public bool bGlobalSpec { get; set; }
        public bool bInactiveSpec { get; set; }

        // Parts of a stream calculator specification, filled by the calculator itself.
        public string STCASPECBASIS { get; set; }
        public string STCASPECUNIT { get; set; }
        public string STCASPECTYPE { get; set; }
        public string STCASPECFIRSTCOMP { get; set; }
        public string STCASPECLASTCOMP { get; set; }
        public string STCASPECVALUE { get; set; }

        public Specification()
        {
        }

        /// <summary>
        /// ownerType is the kind of unit the statement belongs to ("CONTROLLER" makes a controller
        /// goal) and ownerID its UID; a primary that names no object (e.g. "TRAY=1, TEMP") is a
        /// property of the owner.
        /// </summary>
        public Specification(string text, string ownerType, string ownerID)
        {
            P2SpecExpression = text == null ? string.Empty : text.Trim();
            Operator = OperatorType.EQUAL;

            List<string> primary = new List<string>();
            List<string> reference = null;
            foreach (string token in DEFINE.SplitTopLevel(P2SpecExpression))
            {
                string upper = token.ToUpper();
                OperatorType op;
                if (upper.StartsWith("VALUE") && upper.Contains("="))
                {
                    Value = new DoubleValue(string.Empty, ParseNumber(token.Substring(token.IndexOf('=') + 1)));
                }
                else if (upper.StartsWith("ATOL") || upper.StartsWith("RTOL"))
                {
                    continue;
                }
                else if (char.IsLetter(upper[0]) && Enum.TryParse(upper, out op)
                    && op != OperatorType.EQUAL && op != OperatorType.FACTOR)
                {
                    Operator = op;
                    reference = new List<string>();
                }
                else
                {
                    List<string> part = reference ?? primary;
                    // A component range "COMP=2,4" was split at its comma.
                    if (part.Count > 0 && part[part.Count - 1].ToUpper().StartsWith("COMP") && IsNumber(token))
                    {
                        part[part.Count - 1] += "," + token;
                    }
                    else
                    {
                        part.Add(token);
                    }
                }
            }

            string name, id, property;
            SplitOperand(primary, out name, out id, out property);
            if (name == null)
            {
                name = ownerType == null ? null : ownerType.ToUpper();
                id = ownerID;
            }
            PrimaryName = name;
            PrimaryID = id;
            PrimaryPropertyName = property;
            if (reference != null)
            {
                SplitOperand(reference, out name, out id, out property);
                ReferenceName = name;
                ReferenceID = id;
            }

            if (Value != null)
            {
                Value.Unit = UnitOf(PrimaryPropertyName);
            }

            if (string.Equals(ownerType, "CONTROLLER", StringComparison.OrdinalIgnoreCase))
            {
                SpecType = SpecificationType.CONTROLLER;
            }
            else if (PrimaryName == "STREAM")
            {
                SpecType = SpecificationType.STREAM;
            }
            else
            {
                SpecType = SpecificationType.UNIT;
            }
        }

        /// <summary>
        /// Marks the specification global when its primary or its reference is an object other
        /// than the unit itself (uid) or one of its inlet or outlet streams; a part that names no
        /// object counts as the unit's own.
        /// </summary>
        public void SetGlobalProperty(string uid, List<string> inletStreams, List<string> outletStreams)
        {
            bGlobalSpec = !IsLocal(PrimaryID, uid, inletStreams, outletStreams)
                || !IsLocal(ReferenceID, uid, inletStreams, outletStreams);
        }

        private static bool IsLocal(string id, string uid, List<string> inletStreams, List<string> outletStreams)
        {
            return string.IsNullOrEmpty(id) || id == uid
                || (inletStreams != null && inletStreams.Contains(id))
                || (outletStreams != null && outletStreams.Contains(id));
        }

        /// <summary>
        /// "STREAM=P1", "RATE(KGM/H)", "COMP=1" gives STREAM, P1 and "RATE(KGM/H), COMP=1". When the
        /// first token is not "KEY=ID" (or is a TRAY= or COMP= qualifier), name and id are null and
        /// every token is property.
        /// </summary>
        private static void SplitOperand(List<string> tokens, out string name, out string id, out string property)
        {
            name = null;
            id = null;
            int first = 0;
            if (tokens.Count > 0)
            {
                string head = tokens[0];
                int equal = head.IndexOf('=');
                string key = equal > 0 ? head.Substring(0, equal).Trim().ToUpper() : null;
                if (key != null && !key.StartsWith("TRAY") && !key.StartsWith("COMP"))
                {
                    name = key;
                    id = NameHelper.ConvertName(head.Substring(equal + 1).Trim(), key == "STREAM");
                    first = 1;
                }
            }
            property = string.Join(", ", tokens.GetRange(first, tokens.Count - first)).ToUpper();
        }

        /// <summary>
        /// The text in the parentheses of the property keyword, e.g. "C" of "TEMP(C)"; empty if
        /// none.
        /// </summary>
        private static string UnitOf(string property)
        {
            if (string.IsNullOrEmpty(property))
            {
                return string.Empty;
            }
            foreach (string token in DEFINE.SplitTopLevel(property))
            {
                if (token.Contains("="))
                {
                    continue;
                }
                int open = token.IndexOf('(');
                int close = token.LastIndexOf(')');
                return open >= 0 && close > open ? token.Substring(open + 1, close - open - 1).Trim() : string.Empty;
            }
            return string.Empty;
        }

        private static bool IsNumber(string text)
        {
            double value;
            return double.TryParse(text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }

        private static double ParseNumber(string text)
        {
            return double.Parse(text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);
        }
    }
}
