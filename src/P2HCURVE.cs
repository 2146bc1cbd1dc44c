/*
 * Reads a heating/cooling curve block into curve records and turns the stream-based ones into
 * HYSYS property tables. The constructor runs SetValue and then registers the object in g_HCurves.
 * SetValue takes UID and NAME from the header line. For each child line it picks a curve type from
 * the leading keyword and builds either a StreamCurve or a UOCurve from the rest of the line, and
 * LinkedIDs gathers the stream and unit ids those curves refer to. Convert2HYSYSObj reads
 * StreamCurves only, so UnitCurves are parsed and linked but produce no HYSYS object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Common;
using HYSYSObjects;

namespace P2Objects
{
    public class P2HCURVE : P2UnitOperationBase
    {
        #region internal members
        /// <summary>
        /// Created on the first stream child line, so it stays null when the block has no stream
        /// curves; Convert2HYSYSObj relies on that null check.
        /// </summary>
        public List<P2HCURVE.StreamCurve> StreamCurves { get; set; }
        /// <summary>
        /// Holds each stream or unit id once, in the order first met across all child lines.
        /// </summary>
        public List<string> LinkedIDs { get; set; }
        /// <summary>
        /// Created on the first non-stream child line and null otherwise.
        /// </summary>
        public List<P2HCURVE.UOCurve> UnitCurves { get; set; }
        /// <summary>
        /// Raw header text, kept as typed so it can be copied into each table's ConvertNotes.
        /// </summary>
        public string HeadString { get; set; }
        #endregion
        #region constructor
        /// <summary>
        /// If SetValue throws, the object is not added to g_HCurves and only a warning is logged;
        /// UID then holds whatever was set before the failure.
        /// </summary>
        public P2HCURVE(P2BaseObject obj)
            : base()
        {
            try
            {
                SetValue(obj);
                P2BaseObject.g_HCurves.Add(this);
            }
            catch (Exception ex)
            {
                DebugPrint.OutputDebugString(DebugLevel.Level2, WarningLevel.Level4,
                   string.Format(P2Globalization.GetString("ParseUO"), "HCURVE", this.UID));
            }
        }
        /// <summary>
        /// The header is read first because UID is needed for logging and table names. The children
        /// are read next, and each one becomes exactly one StreamCurve or UOCurve unless it is
        /// skipped.
        /// </summary>
        private void SetValue(P2BaseObject obj)
        {
            //Note: Name may be lower or UPPER when read
            this.HeadString = obj.Name;
            // Drops the first space-separated token, the block keyword, so only the property text
            // is split.
            string line = ParseUtilty.RemoveHead(obj.Name, ' ').Trim();
            List<string> propertyKeyWords = new List<string>();
            propertyKeyWords.Add(CUnitOperation.UID);
            propertyKeyWords.Add(CUnitOperation.NAME);
            // PLOT is listed so that its text is cut into its own segment, even though the loop
            // below never reads it.
            propertyKeyWords.Add(CUnitOperation.PLOT);
            // The line is uppercased before splitting, so UID and NAME values are stored in upper
            // case.
            List<PropertyPair> pairs = ParseUtilty.GetPropertySplit(propertyKeyWords, line.ToUpper());
            List<string> props = new List<string>();
            foreach (PropertyPair item in pairs)
            {
                props.Add(item.Content);
            }
            foreach (string prop in props.ToArray())
            {
                if (prop.ToUpper().StartsWith(CUnitOperation.UID))
                {
                    this.UID = ParseUtilty.GetStringValue(prop);
                    // The UID is passed through NameHelper before it is stored, and
                    // AddedPropertyList records that the property was set.
                    Common.NameHelper.NotesName(this.UID, false);
                    this.UID = Common.NameHelper.ConvertName(this.UID, false);
                    this.AddedPropertyList.Add(Common.CUnitOperation.UID);
                    continue;
                }
                else if (prop.ToUpper().StartsWith(CUnitOperation.NAME))
                {
                    this.Name = ParseUtilty.GetStringValue(prop);
                    this.AddedPropertyList.Add(Common.CUnitOperation.NAME);
                    continue;
                }
            }
            this.LinkedIDs = new List<string>();

            foreach (P2BaseObject child in obj.Children)
            {
                string childStr = child.Name.ToUpper();
                // Child lines whose first character is a NUL are skipped.
                if (childStr.StartsWith(((char)0).ToString(), StringComparison.Ordinal)) continue;
                string head = ParseUtilty.GetHead(childStr, ' ');
                string value = ParseUtilty.RemoveHead(childStr, ' ');
                // PROP and METH child lines carry no curve and are skipped.
                if (head.StartsWith("PROP") || head.StartsWith("METH")) continue;
                CurveType type = CurveType.ISOTHERMAL;
                // GetCurveType always assigns the out value, so the ISOTHERMAL initializer only
                // satisfies definite assignment.
                GetCurveType(head, out type);
                // The text after the type keyword decides the record kind; anything not starting
                // with the STREAM keyword is treated as a unit-operation reference.
                if (value.StartsWith(Common.CUnitOperation.STREAM))
                {
                    StreamCurve sCur = new StreamCurve(value);
                    sCur.Type = type;
                    if (!this.LinkedIDs.Contains(sCur.StreamID)) this.LinkedIDs.Add(sCur.StreamID);
                    if (this.StreamCurves == null) this.StreamCurves = new List<StreamCurve>();
                    this.StreamCurves.Add(sCur);
                }
                else
                {
                    UOCurve uoCur = new UOCurve(value);
                    uoCur.Type = type;
                    if (!this.LinkedIDs.Contains(uoCur.UID)) this.LinkedIDs.Add(uoCur.UID);
                    if (this.UnitCurves == null) this.UnitCurves = new List<UOCurve>();
                    this.UnitCurves.Add(uoCur);
                }
            }
        }
        /// <summary>
        /// Matches by prefix in a fixed order. For example, a head of "DEWT" gives DEWT and an
        /// unrecognized head such as "ABCD" falls back to ISOTHERMAL, the same value as the
        /// caller's default.
        /// </summary>
        private void GetCurveType(string head, out CurveType type)
        {
            if (head.StartsWith(Common.CUnitOperation.ISOTHERMAL))
                type = CurveType.ISOTHERMAL;
            else if (head.StartsWith(Common.CUnitOperation.ADIABATIC))
                type = CurveType.ADIABATIC;
            else if (head.StartsWith("BUBT"))
                type = CurveType.BUBT;
            else if (head.StartsWith("BUBP"))
                type = CurveType.BUBP;
            else if (head.StartsWith("DEWT"))
                type = CurveType.DEWT;
            else if (head.StartsWith("DEWP"))
                type = CurveType.DEWP;
            else
                type = CurveType.ISOTHERMAL;
        }
        #endregion
        #region override methods
        /// <summary>
        /// Returns null, not an empty array, when there are no stream curves. If every curve is
        /// skipped, the result is an empty array.
        /// </summary>
        public override HYSYSObjects.HYSYSBaseObject[] Convert2HYSYSObj()
        {            
            List<HYSYSObjects.HYSYSBaseObject> ret = new List<HYSYSObjects.HYSYSBaseObject>();

            if (this.StreamCurves == null || this.StreamCurves.Count == 0) return null;

            try
            {
                // Advances only for curves that are converted, so table names stay consecutive. If
                // the first curve is skipped and the second is converted, the second becomes
                // UID_Prop1.
                int PropKeyNumber = 1;
                foreach (StreamCurve cur in this.StreamCurves)
                {
                    HYSYSObjects.HYSYSPropertyTableUtility table;
                    // A curve is skipped and logged if it is adiabatic with a DUTY, or if DT and
                    // DP are both zero and no temperature or pressure list was given. Because
                    // StreamCurve defaults DT and DP to 0, a line such as "STREAM=S1" with nothing
                    // else is skipped.
                    if ((cur.Type == CurveType.ADIABATIC && cur.DUTY != null) ||
                        (cur.DT != null && cur.DT.Value == 0 &&
                        cur.DP != null && cur.DP.Value == 0 &&
                        (cur.TEMPERATURE == null) && (cur.PRESSURE == null)))
                    {
                        string message = string.Format("HCURVE UID={0}, {1} {2} {3}", this.UID,
                        cur.Type.ToString(), cur.SourceString, P2Globalization.GetString("WasNotConverted"));
                        DebugPrint.OutputDebugString(DebugLevel.Level4, WarningLevel.Level2, message);
                        continue;
                    }
                    else
                    {
                        table = new HYSYSObjects.HYSYSPropertyTableUtility();
                        // The table is added before its fields are filled, so an exception below
                        // leaves a partly filled table in the result. The catch then stops all
                        // remaining curves.
                        ret.Add(table);
                        table.UID = this.UID + "_Prop" + PropKeyNumber.ToString();
                        table.IsHCurve = true;
                        table.ConvertNotes.Add(this.HeadString);
                        table.ConvertNotes.Add(cur.Type.ToString() + " " + cur.SourceString);
                        // Temperature and pressure lists are converted from the input units to
                        // HYSYS units; DT and DP use the delta unit classes.
                        table.TEMPERATUREs = UnitConverter.GetHysysValues(UnitClassEnum.TEMPERATURE,
                            cur.TEMPERATURE);
                        table.PRESSUREs = UnitConverter.GetHysysValues(UnitClassEnum.PRESSURE,
                            cur.PRESSURE);
                        table.DT = UnitConverter.GetHysysValue(UnitClassEnum.DELTATEMPERATURE, cur.DT);
                        table.DP = UnitConverter.GetHysysValue(UnitClassEnum.DELTAPRESSURE, cur.DP);
                        table.Points = cur.POINTS;
                        table.StreamID = cur.StreamID;
                        // GAMM and KPRI have no mapping and only appear in the notes.
                        if (!string.IsNullOrEmpty(cur.GAMM))
                            table.ConvertNotes.Add(cur.GAMM + " " + P2Globalization.GetString("WasNotConverted"));
                        if (!string.IsNullOrEmpty(cur.KPRI))
                            table.ConvertNotes.Add(cur.KPRI + " " + P2Globalization.GetString("WasNotConverted"));

                        // Dew curves get vapor fraction 1 and bubble curves get 0. The T variants
                        // set IsDewBubT and the P variants set IsDewBubP. ISOTHERMAL and ADIABATIC
                        // set neither flag.
                        if (cur.Type == P2HCURVE.CurveType.DEWT)
                        {
                            table.IsDewBubT = true;
                            table.VaporFraction = new DoubleValue("", 1);
                        }
                        else if (cur.Type == CurveType.BUBT)
                        {
                            table.IsDewBubT = true;
                            table.VaporFraction = new DoubleValue("", 0);
                        }
                        else if (cur.Type == CurveType.BUBP)
                        {
                            table.IsDewBubP = true;
                            table.VaporFraction = new DoubleValue("", 0);
                        }
                        else if (cur.Type == CurveType.DEWP)
                        {
                            table.IsDewBubP = true;
                            table.VaporFraction = new DoubleValue("", 1);
                        }
                        PropKeyNumber++;
                    }
                }
            }
            catch (Exception ex)
            {
                DebugPrint.OutputDebugString(DebugLevel.Level2, WarningLevel.Level4,
                       string.Format(P2Globalization.GetString("ConvertUO"), "HCURVE", this.UID));
            }
            return ret.ToArray();
        }
        #endregion

        #region internal class
        /// <summary>
        /// One stream curve spec parsed from the text after the type keyword.
        /// </summary>
        public class StreamCurve
        {
            #region public properties
            public CurveType Type { get; set; }
            public string StreamID { get; set; }
            public DoubleValue DP
            {
                get { return _dp; }
                set { _dp = value; }
            }
            public DoubleValue DT
            {
                get { return _dt; }
                set { _dt = value; }
            }
            public DoubleValues TEMPERATURE { get; set; }
            public DoubleValues PRESSURE { get; set; }
            public DoubleValue DUTY { get; set; }
            public int POINTS
            {
                get { return _points; }
                set { _points = value; }
            }
            /// <summary>
            /// The uppercased-before-parse source text is not stored here; it keeps the original
            /// case and is used in log and note text.
            /// </summary>
            public string SourceString { get; set; }
            public string GAMM { get; set; }
            public string KPRI { get; set; }
            #endregion
            #region members
            /// <summary>
            /// DT and DP start at 0 and POINTS at 11, so keywords missing from the line leave these
            /// values, and Convert2HYSYSObj's skip test depends on the zero defaults.
            /// </summary>
            DoubleValue _dp = new DoubleValue("", 0);
            DoubleValue _dt = new DoubleValue("", 0);
            int _points = 11;
            #endregion
            #region constructor
            public StreamCurve(string source)
            {
                this.SourceString = source;
                List<string> propertyKeyWords = new List<string>();
                propertyKeyWords.Add(CUnitOperation.STREAM);
                propertyKeyWords.Add(CUnitOperation.DT);
                propertyKeyWords.Add(CUnitOperation.TEMPERATURE);
                propertyKeyWords.Add("DP");
                propertyKeyWords.Add(CUnitOperation.PRESSURE);
                propertyKeyWords.Add(CUnitOperation.POINTS);
                propertyKeyWords.Add(CUnitOperation.DUTY);
                propertyKeyWords.Add("GAMM");
                propertyKeyWords.Add("KPRI");
                // Keywords are matched on the uppercased, trimmed source, so the parsed values are
                // uppercase.
                List<PropertyPair> pairs = ParseUtilty.GetPropertySplit(propertyKeyWords, source.ToUpper().Trim());
                List<string> props = new List<string>();
                foreach (PropertyPair item in pairs)
                {
                    props.Add(item.Content);
                }
                foreach (string prop in props.ToArray())
                {
                    if (prop.StartsWith(Common.CUnitOperation.STREAM))
                        this.StreamID = ParseUtilty.GetStringValue(prop.Trim());
                    else if (prop.StartsWith(Common.CUnitOperation.DT))
                    {
                        // A bare DT with no "=" keeps the default 0. DP below follows the same
                        // rule.
                        if(prop.Contains("="))
                            this.DT = ParseUtilty.GetDoubleValue(prop.Trim());
                    }
                    else if (prop.StartsWith("GAMM"))
                        this.GAMM = prop.Trim();
                    else if (prop.StartsWith("KPRI"))
                        this.KPRI = prop.Trim();
                    else if (prop.StartsWith(Common.CUnitOperation.DUTY))
                    {
                        this.DUTY = ParseUtilty.GetDoubleValue(prop.Trim());
                    }
                    else if (prop.StartsWith(Common.CUnitOperation.TEMPERATURE))
                    {
                        // The value text is split by CutBySpaceOrComma and each piece goes through
                        // double.Parse, so the array has one entry per piece. A non-numeric piece
                        // throws out of this constructor and, through SetValue, out of the
                        // P2HCURVE constructor.
                        string str = ParseUtilty.GetStringValue(prop.Trim());
                        if (!string.IsNullOrEmpty(str))
                        {
                            string[] array = ParseUtilty.CutBySpaceOrComma(str);
                            this.TEMPERATURE = new DoubleValues();
                            this.TEMPERATURE.Values = new double[array.Length];
                            for (int i = 0; i < array.Length; i++)
                            {
                                this.TEMPERATURE.Values[i] = double.Parse(array[i]);
                            }
                        }
                    }
                    else if (prop.StartsWith("DP"))
                    {
                        if (prop.Contains("="))
                            this.DP = ParseUtilty.GetDoubleValue(prop.Trim());
                    }
                    else if (prop.StartsWith(Common.CUnitOperation.PRESSURE))
                    {
                        string str = ParseUtilty.GetStringValue(prop.Trim());
                        if (!string.IsNullOrEmpty(str))
                        {
                            string[] array = ParseUtilty.CutBySpaceOrComma(str);
                            this.PRESSURE = new DoubleValues();
                            this.PRESSURE.Values = new double[array.Length];
                            for (int i = 0; i < array.Length; i++)
                            {
                                this.PRESSURE.Values[i] = double.Parse(array[i]);
                            }
                        }
                    }
                    else if (prop.StartsWith(CUnitOperation.POINTS) && prop.Contains("="))
                        this.POINTS = int.Parse(ParseUtilty.GetStringValue(prop.Trim()));
                }
            }
            #endregion
        }
        /// <summary>
        /// A curve taken from a unit operation rather than a stream. UID names the unit and
        /// ConnectSide names which side of it is used.
        /// </summary>
        public class UOCurve
        {
            #region public properties
            public CurveType Type { get; set; }
            public string UID { get; set; }
            public string ConnectSide { get; set; }
            public DoubleValues PRESSURE { get; set; }
            /// <summary>
            /// Has no initializer, unlike StreamCurve, so it is 0 when no POINTS value is given.
            /// </summary>
            public int POINTS { get; set; }
            #endregion
            #region constructor
            public UOCurve(string source)
            {
                List<string> propertyKeyWords = new List<string>();
                propertyKeyWords.Add("HX");
                propertyKeyWords.Add("HXRI");
                propertyKeyWords.Add("LNGH");
                propertyKeyWords.Add("AIRC");
                propertyKeyWords.Add("COLU");
                propertyKeyWords.Add("SIDE");
                propertyKeyWords.Add("FLAS");
                propertyKeyWords.Add("HOT");
                propertyKeyWords.Add("COLD");
                propertyKeyWords.Add("SHEL");
                propertyKeyWords.Add("TUBE");
                propertyKeyWords.Add("CELL");
                propertyKeyWords.Add("AIR");
                propertyKeyWords.Add("HEAT");
                propertyKeyWords.Add("COOL");
                propertyKeyWords.Add(CUnitOperation.PRESSURE);
                propertyKeyWords.Add(CUnitOperation.POINTS);
                propertyKeyWords.Add("GAMM");
                propertyKeyWords.Add("KPRI");
                List<PropertyPair> pairs = ParseUtilty.GetPropertySplit(propertyKeyWords, source.ToUpper().Trim());
                List<string> props = new List<string>();
                foreach (PropertyPair item in pairs)
                {
                    props.Add(item.Content);
                }
                foreach (string prop in props.ToArray())
                {
                    // The id group is tested before the side group, so "AIRC=..." sets UID even
                    // though it also starts with "AIR". "HXRI" is already covered by the "HX"
                    // prefix.
                    if (prop.StartsWith("HX") ||
                        prop.StartsWith("HXRI") ||
                        prop.StartsWith("LNGH") ||
                        prop.StartsWith("AIRC") ||
                        prop.StartsWith("COLU") ||
                        prop.StartsWith("SIDE") ||
                        prop.StartsWith("FLAS")
                        )
                        this.UID = ParseUtilty.GetStringValue(prop).Trim();
                    else if (prop.StartsWith("HOT") ||
                            prop.StartsWith("COLD") ||
                            prop.StartsWith("SHEL") ||
                            prop.StartsWith("TUBE") ||
                            prop.StartsWith("CELL") ||
                            prop.StartsWith("AIR") ||
                            prop.StartsWith("HEAT") ||
                            prop.StartsWith("COOL")
                        )
                        this.ConnectSide = ParseUtilty.GetStringValue(prop).Trim();
                    else if (prop.StartsWith(Common.CUnitOperation.PRESSURE))
                    {
                        // Parsed the same way as StreamCurve's pressure list, and it throws the
                        // same way on a non-numeric piece.
                        string str = ParseUtilty.GetStringValue(prop.Trim());
                        if (!string.IsNullOrEmpty(str))
                        {
                            string[] array = ParseUtilty.CutBySpaceOrComma(str);
                            this.PRESSURE = new DoubleValues();
                            this.PRESSURE.Values = new double[array.Length];
                            for (int i = 0; i < array.Length; i++)
                            {
                                this.PRESSURE.Values[i] = double.Parse(array[i]);
                            }
                        }
                    }
                    else if (prop.StartsWith(CUnitOperation.POINTS) && prop.Contains("="))
                        this.POINTS = int.Parse(ParseUtilty.GetStringValue(prop.Trim()));
                }
            }
            #endregion
        }
        #endregion

        #region Enumeration
        /// <summary>
        /// ISOTHERMAL is both the default and the fallback for unknown heads.
        /// </summary>
        public enum CurveType
        {
            ISOTHERMAL, ADIABATIC, BUBP, BUBT, DEWP, DEWT
        }
        #endregion
    }
}
