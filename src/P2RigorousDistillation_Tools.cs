/*
 * Turns keyword text into option objects for a rigorous distillation unit: rate-based print flags,
 * plot selections, tray sizing, tray rating and packing. Each parsing constructor splits its
 * source text with ParseUtilty.GetPropertySplit against a keyword list, then hands each piece to a
 * prefix-matching SetValue or SetSpecialValue. Parse failures inside those dispatchers are caught
 * and reported through a shared ref bool, so one bad entry does not stop the rest. The tray and
 * packing classes first let their base consume section text through ParseSection, pass keywords
 * they do not handle to the inherited SetValue, and run post-parse steps afterwards. Field
 * initializers hold the defaults, so any keyword left out of the text keeps its default.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;

namespace P2Objects
{
    //Internal variables and functions
    internal partial class P2RigorousDistillation
    {
        public partial class RateFracPrintOption
        {
            /// <summary>
            /// Reads and writes the flag that SetValue raises when it sees an MTCOEF-prefixed
            /// entry; the setter also lets callers set it directly.
            /// </summary>
            public bool MTCOEF
            {
                get { return _MTCOEF; }
                set { _MTCOEF = value; }
            }

            /// <summary>
            /// Both default to 3. SetValue replaces them only when an RFIEG= or RFCALC= entry holds
            /// a parsable integer; otherwise the default stays.
            /// </summary>
            private int _RFIEG = 3;
            private int _RFCALC = 3;

            /// <summary>
            /// Leaves every option at its field default.
            /// </summary>
            public RateFracPrintOption() { }
            /// <summary>
            /// Splits sSource on the listed keywords and applies each piece in turn; bParseError is
            /// only ever set to true here, never cleared, so the caller should reset it first.
            /// </summary>
            public RateFracPrintOption(string sSource, ref bool bParseError)
            {
                foreach (PropertyPair pp in ParseUtilty.GetPropertySplit
                    (
                        new List<string>() { CUnitOperation.RFIEG, CUnitOperation.RFCALC, CUnitOperation.SPLITFRAC, CUnitOperation.BULK, CUnitOperation.HETP, CUnitOperation.BUBBLE, CUnitOperation.DEW, CUnitOperation.INTERFACE, CUnitOperation.DPFLOOD, CUnitOperation.HTRATE, CUnitOperation.MTRATE, CUnitOperation.DCOEF, CUnitOperation.HTCOEF, CUnitOperation.MTCOEF},
                        sSource
                    ))
                {
                    // Only pieces containing '=' are applied; a keyword written without '=' is
                    // skipped, so even a flag keyword needs '=' to take effect.
                    if (pp.Content.Contains("="))
                    {
                        SetValue(pp.Content, ref bParseError);
                    }
                }
            }

            /// <summary>
            /// Tests prefixes in a fixed order and applies only the first match, so a keyword whose
            /// text begins with an earlier keyword's text is captured by the earlier branch.
            /// </summary>
            private void SetValue(string strProperty, ref bool bParseError)
            {
                try
                {
                    if (strProperty.StartsWith(CUnitOperation.RFIEG))
                    {
                        // int.Parse throws on empty or non-integer text; the catch below turns
                        // that into bParseError and leaves the previous value.
                        _RFIEG = int.Parse(ParseUtilty.GetStringValue(strProperty).Trim());
                    }
                    else if (strProperty.StartsWith(CUnitOperation.RFCALC))
                    {
                        _RFCALC = int.Parse(ParseUtilty.GetStringValue(strProperty).Trim());
                    }
                    else if (strProperty.StartsWith(CUnitOperation.SPLITFRAC))
                    {
                        // Flag entries do not read the text after '=': the entry's presence alone
                        // turns the flag on, and none of these branches sets a flag back to false.
                        _SPLITFRAC = true;
                    }
                    else if (strProperty.StartsWith(CUnitOperation.BULK))
                    {
                        _BULK = true;
                    }
                    else if (strProperty.StartsWith(CUnitOperation.HETP))
                    {
                        _HETP = true;
                    }
                    else if (strProperty.StartsWith(CUnitOperation.BUBBLE))
                    {
                        _BUBB = true;
                    }
                    else if (strProperty.StartsWith(CUnitOperation.DEW))
                    {
                        _DEW = true;
                    }
                    else if (strProperty.StartsWith(CUnitOperation.INTERFACE))
                    {
                        _INTERFACE = true;
                    }
                    else if (strProperty.StartsWith(CUnitOperation.DPFLOOD))
                    {
                        _DPFLOOD = true;
                    }
                    else if (strProperty.StartsWith(CUnitOperation.HTRATE))
                    {
                        _HTRATE = true;
                    }
                    else if (strProperty.StartsWith(CUnitOperation.MTRATE))
                    {
                        _MTRATE = true;
                    }
                    else if (strProperty.StartsWith(CUnitOperation.DCOEF))
                    {
                        _DCOFF = true;
                    }
                    else if (strProperty.StartsWith(CUnitOperation.HTCOEF))
                    {
                        _HTCOEF = true;
                    }
                    else if (strProperty.StartsWith(CUnitOperation.MTCOEF))
                    {
                        _MTCOEF = true;
                    }
                }
                catch (Exception)
                {
                    // Swallows the exception so that the constructor's loop goes on to the next
                    // property piece.
                    bParseError = true;
                }
            }
        }

        /// <summary>
        /// Holds the plot choices: a profile switch, lists of component ranges for liquid and
        /// vapour composition plots, a log-scale switch and a separation-factor switch.
        /// </summary>
        public class PlotResult
        {
            public bool bPlotProfile { get; set; } = false;
            public List<ComponentPair> XCOMP { get; set; }
            public List<ComponentPair> YCOMP { get; set; }
            public bool bPlotLogComposition { get; set; } = false;
            public bool bPlotSFactor { get; set; } = false;

            /// <summary>
            /// The component lists are not created here, so they are null until a caller assigns
            /// them.
            /// </summary>
            public PlotResult() { }
            /// <summary>
            /// Unlike RateFracPrintOption, passes every piece to SetValue whether or not it
            /// contains '=', because PROFILE, LOG and SFACTOR are bare switches.
            /// </summary>
            public PlotResult(string sSource, ref bool bParseError)
            {
                // The lists are created before parsing so SetValue can append to them; repeated
                // XCOMP or YCOMP entries add to the same list.
                XCOMP = new List<ComponentPair>();
                YCOMP = new List<ComponentPair>();
                List<string> lst = new List<string>();
                lst.Add(CUnitOperation.PROFILE);
                lst.Add(CUnitOperation.XCOMP);
                lst.Add(CUnitOperation.YCOMP);
                lst.Add(CUnitOperation.LOG);
                lst.Add(CUnitOperation.SFACTOR);
                foreach (PropertyPair pp in ParseUtilty.GetPropertySplit(lst, sSource))
                {
                    SetValue(pp.Content, ref bParseError);
                }
            }
            /// <summary>
            /// Matches prefixes in order; the first match wins, and a piece matching none of them
            /// is ignored.
            /// </summary>
            private void SetValue(string strProperty, ref bool bParseError)
            {
                try
                {
                    if (strProperty.StartsWith(CUnitOperation.PROFILE))
                    {
                        bPlotProfile = true;
                    }
                    else if (strProperty.StartsWith(CUnitOperation.XCOMP))
                    {
                        // The value is split on '/', and each piece becomes one ComponentPair; for
                        // example XCOMP=1,3/5 gives the ranges 1–3 and 5–5.
                        string[] strs = ParseUtilty.CutBySlash(ParseUtilty.GetStringValue(strProperty).Trim());
                        foreach (string ele in strs)
                        {
                            ComponentPair cp = new ComponentPair(ele);
                            // If a later piece fails to parse, the pairs already added stay in the
                            // list and the error flag is set.
                            XCOMP.Add(cp);
                        }
                    }
                    else if (strProperty.StartsWith(CUnitOperation.YCOMP))
                    {
                        string[] strs = ParseUtilty.CutBySlash(ParseUtilty.GetStringValue(strProperty).Trim());
                        foreach (string ele in strs)
                        {
                            ComponentPair cp = new ComponentPair(ele);
                            YCOMP.Add(cp);
                        }
                    }
                    else if (strProperty.StartsWith(CUnitOperation.LOG))
                    {
                        bPlotLogComposition = true;
                    }
                    else if (strProperty.StartsWith(CUnitOperation.SFACTOR))
                    {
                        bPlotSFactor = true;
                    }
                }
                catch (Exception)
                {
                    // A bad component number thrown from ComponentPair lands here, so it becomes
                    // bParseError rather than an exception.
                    bParseError = true;
                }
            }
        }

        /// <summary>
        /// An inclusive range of component numbers; 0,0 means unset.
        /// </summary>
        public class ComponentPair
        {
            public int StartComponent { get; set; } = 0;
            public int EndComponent { get; set; } = 0;
            public ComponentPair() { }
            /// <summary>
            /// Reads "a" or "a,b": "4" gives 4–4 and "2,6" gives 2–6. With three or more parts,
            /// only the first is used, for both ends.
            /// </summary>
            public ComponentPair(string sSource)
            {
                string[] strs = ParseUtilty.CutByComma(sSource);
                // An empty split leaves both ends at 0.
                if (strs.Length == 0) { return; }
                // int.Parse throws on non-numeric text; this constructor does not catch it, so the
                // caller's handler decides what happens.
                StartComponent = int.Parse(strs[0].Trim());
                if (strs.Length == 2)
                {
                    EndComponent = int.Parse(strs[1].Trim());
                }
                else
                {
                    EndComponent = int.Parse(strs[0].Trim());
                }
            }
        }

        /// <summary>
        /// Tray sizing input: tray type, minimum diameter, base segment and flood factor, plus
        /// whatever the TrayCommon base parses.
        /// </summary>
        public class TraySizing : TrayCommon
        {
            public TrayType TYPE
            {
                get { return _TYPE; }
                set { _TYPE = value; }
            }
            public DoubleValue DMIN
            {
                get { return _DMIN; }
                set { _DMIN = value; }
            }
            public string BASESEG { get; set; }
            public double FFACTOR
            {
                get { return _FFACTOR; }
                set { _FFACTOR = value; }
            }

            private TrayType _TYPE;
            /// <summary>
            /// Defaults: minimum diameter 15 in units of "IN" and a flood factor of 100.
            /// </summary>
            private DoubleValue _DMIN = new DoubleValue("IN", 15);
            private double _FFACTOR = 100;

            public TraySizing() { }
            /// <summary>
            /// ParseSection runs first, on sSource by reference, so the split below works on
            /// whatever text the base leaves.
            /// </summary>
            public TraySizing(string sSource, ref bool bParseError)
            {
                ParseSection(ref sSource);
                // Keywords such as SPAC, SPACING, V1, V4, PASS, DPCA and SF are listed only so the
                // splitter separates them; SetSpecialValue does not match them, so they go on to
                // the inherited SetValue.
                foreach (PropertyPair pp in ParseUtilty.GetPropertySplit
                (
                    new List<string>() { CUnitOperation.VALVE, CUnitOperation.SIEVE, CUnitOperation.CAP, CUnitOperation.DMIN, CUnitOperation.BASESEGMENT, "FF", "SPAC=", "SPACING=", "SPACING(", "SPAC(", CUnitOperation.V1, CUnitOperation.V4, "PASS", "DPCA", "SF" },
                    sSource
                ))
                {
                    SetSpecialValue(pp.Content, ref bParseError);
                }
                setDependentDefaultValue();
            }

            private void SetSpecialValue(string strProperty, ref bool bParseError)
            {
                try
                {
                    // Tray type keywords are matched by prefix, so any extra text after them is
                    // ignored.
                    if (strProperty.StartsWith(CUnitOperation.VALVE))
                    {
                        _TYPE = TrayType.VALVE;
                    }
                    else if (strProperty.StartsWith(CUnitOperation.SIEVE))
                    {
                        _TYPE = TrayType.SIEVE;
                    }
                    else if (strProperty.StartsWith(CUnitOperation.CAP))
                    {
                        _TYPE = TrayType.CAP;
                    }
                    else if (strProperty.StartsWith(CUnitOperation.DMIN))
                    {
                        // DMIN, BASESEG and FF are ignored when written without '='.
                        if (strProperty.Contains('=') == false) { return; }
                        _DMIN = ParseUtilty.GetDoubleValue(strProperty);
                    }
                    else if (strProperty.StartsWith(CUnitOperation.BASESEGMENT))
                    {
                        if (strProperty.Contains('=') == false) { return; }
                        BASESEG = ParseUtilty.GetStringValue(strProperty).Trim();
                    }
                    else if (strProperty.StartsWith("FF"))
                    {
                        if (strProperty.Contains('=') == false) { return; }
                        // double.Parse throws on non-numeric text; the catch below records that as
                        // bParseError and leaves the previous factor.
                        _FFACTOR = double.Parse(ParseUtilty.GetStringValue(strProperty).Trim());
                    }
                    else
                    {
                        // Anything not handled here is passed to TrayCommon's SetValue.
                        SetValue(strProperty);
                    }
                }
                catch (Exception)
                {
                    bParseError = true;
                }
            }

            private void setDependentDefaultValue()
            {
            }
        }
        /// <summary>
        /// Tray rating input: tray and internal diameters, deck and valve thickness, cap spacing,
        /// hole area, material, weir height, downcomer values and passes, parsed from keyword text.
        /// </summary>
        public class TrayRating : TrayCommon
        {
            public TrayType TYPE
            {
                get { return _TYPE; }
                set { _TYPE = value; }
            }
            public TypeUnitValue TrayDiameter { get; set; }
            public TypeUnitValue InternalDiameter { get; set; }
            public TypeUnitValue DECKTHICKNESS
            {
                get { return _DECKThickness; }
                set { _DECKThickness = value; }
            }
            public TypeUnitValue VALVETHICKNESS
            {
                get { return _VALVETHICKNESS; }
                set { _VALVETHICKNESS = value; }
            }

            /// <summary>
            /// The getters and setters here wrap the backing fields, so the defaults below apply
            /// until parsing or a caller replaces them.
            /// </summary>
            public QualifierValue NUMBER { get; set; }
            public DoubleValue CAPSPACING
            {
                get { return _CAPSPACING; }
                set { _CAPSPACING = value; }
            }
            public DoubleValue HOLEAREA
            {
                get { return _HOLEAREA; }
                set { _HOLEAREA = value; }
            }
            public QualifierValue MATERIAL
            {
                get { return _MaterialType; }
                set { _MaterialType = value; }
            }
            public DoubleValue DCC
            {
                get;
                set;
            }
            /// <summary>
            /// Keyed by a position number that setDCWValue derives from the pass count; created
            /// only in the parsing constructor.
            /// </summary>
            public Dictionary<int, DoubleValue> DCW { get; set; }
            public double FLAPPROACH
            {
                get { return _FLAPPROACH; }
                set { _FLAPPROACH = value; }
            }
            public DoubleValue WEIR
            {
                get { return _WEIRHEIGHT; }
                set { _WEIRHEIGHT = value; }
            }
            public string USID { get; set; }
            public string CASE { get; set; }

            /// <summary>
            /// Defaults: a V1 tray, deck 0.074 and valve 0.060 thick in "IN", cap spacing 1.00
            /// "IN", hole area 12 "PCT", material VALVE/SS, flood approach 0.5, weir 2.00 "IN".
            /// </summary>
            private TrayType _TYPE = TrayType.V1;
            private TypeUnitValue _DECKThickness = new TypeUnitValue("IN", "DECK", 0.074);
            private TypeUnitValue _VALVETHICKNESS = new TypeUnitValue("IN", "VALVE", 0.060);
            private DoubleValue _CAPSPACING = new DoubleValue("IN", 1.00);
            private DoubleValue _HOLEAREA = new DoubleValue("PCT", 12.0);
            private QualifierValue _MaterialType = new QualifierValue("VALVE", "SS");
            private double _FLAPPROACH = 0.5;
            private DoubleValue _WEIRHEIGHT = new DoubleValue("IN", 2.00);
            /// <summary>
            /// Holds the raw DCW entry during parsing, because turning it into values needs PASSES,
            /// which may appear later in the text.
            /// </summary>
            private string _DCWExpress = string.Empty;

            public TrayRating() { }
            public TrayRating(string sSource, ref bool bParseError)
            {
                // DCW must exist before setDCWValue adds to it.
                DCW = new Dictionary<int, DoubleValue>();
                ParseSection(ref sSource);
                // The many spellings, such as trailing spaces, commas and partial parentheses, are
                // listed as separators so each variant is split off as its own piece.
                foreach (PropertyPair pp in ParseUtilty.GetPropertySplit
                (
                    new List<string>() { "DCW", "VALVE,", "VALV,", "VALVE ", "VALV ", "V1 ", "V1,", "V4 ", "V4,", "SIEVE ", "SIEVE,", "SIEV ", "SIEV,", "CAP ", "CAP,", "PASS", "SPAC=", "SPACE=", "SPACING=", "SPAC(", "SPACE(", "SPACING(", "SPACING(T", "SPAC(T", "SPACE(T", "SPACING(CAP,", "SPAC(CAP,", "SPACE(CAP,", "DPCA", "DIAM=", "DIAMETER=", "DIAM(", "DIAMETER(", "DIAM(T", "DIAM(VALVE,", "DIAM(VALV,", "DIAM(SIEVE,", "DIAM(SIEVEHOLE,", "DIAM(SIEV,", "DIAM(CAP,", "DIAMETER(T", "DIAMETER(VALVE,", "DIAMETER(VALV,", "DIAMETER(SIEVE,", "DIAMETER(SIEVEHOLE,", "DIAMETER(SIEV,", "DIAMETER(CAP,", "THICKNESS(D", "THICKNESS(DECK)", "THICKNESS(V", "THICKNESS(VALVE)", "THICKNESS(VALVE,", "THICKNESS(DECK,", "THICKNESS(VALV,", "THICKNESS(", "THIC(D", "THIC(", "THIC(VALVE,", "THIC(VALV,", "THICK(D", "THICK(", "THICK(VALVE,", "THICK(VALV,", CUnitOperation.NUMBER, "SF", CUnitOperation.FLAPPROACH,"HOLEAREA=","HOLE=","HOLEAREA(","HOLE(", CUnitOperation.MATERIAL, CUnitOperation.WEIRHEIGHT, CUnitOperation.DCC, CUnitOperation.USID, CUnitOperation.CASE },
                    sSource
                ))
                {
                    SetSpecialValue(pp.Content, ref bParseError);
                }
                // Post-parse steps: gauge conversion comes after parsing so that user-given gauge
                // thicknesses are converted, and DCW is parsed last so that PASSES is final.
                // setDCWValue is outside any try block, so a value double.Parse rejects there
                // throws from this constructor.
                setDependentDefaultValue();
                transferThicknessfromGauge(ref _DECKThickness);
                transferThicknessfromGauge(ref _VALVETHICKNESS);
                setDCWValue();
            }

            private void SetSpecialValue(string strProperty, ref bool bParseError)
            {
                try
                {
                    // Reads words inside the parentheses: any word starting VAL, V1, V4, SIE or
                    // CAP sends the value to InternalDiameter, TRAY is ignored, and any other word
                    // becomes the unit (the last one wins). DIAM(VALVE,IN)=2 gives
                    // InternalDiameter 2 IN; DIAM(FT)=6 gives TrayDiameter 6 FT.
                    if (strProperty.StartsWith(CUnitOperation.DIAMETER))
                    {
                        string strUnit = string.Empty;       //Unit
                        bool bTower = true;
                        string strBracket = ParseUtilty.GetParentheses(strProperty);
                        if (string.IsNullOrEmpty(strBracket) == false)
                        {
                            string[] strSubs = ParseUtilty.CutBySpaceOrComma(strBracket.Trim());
                            foreach (string sub in strSubs)
                            {
                                if (sub.ToUpper().Trim().StartsWith("VAL") || sub.ToUpper().Trim().StartsWith("V1") || sub.ToUpper().Trim().StartsWith("V4") || sub.ToUpper().Trim().StartsWith("SIE") || sub.ToUpper().Trim().StartsWith("CAP"))
                                {
                                    bTower = false;
                                }
                                else if (sub.ToUpper().Trim() != "TRAY")
                                {
                                    strUnit = sub.Trim();
                                }
                            }
                        }
                        double dValue = Convert.ToDouble(ParseUtilty.GetStringValue(strProperty).Trim());
                        if (bTower)
                        {
                            TrayDiameter = new TypeUnitValue(strUnit, string.Empty, dValue);
                        }
                        else
                        {
                            InternalDiameter = new TypeUnitValue(strUnit, string.Empty, dValue);
                        }
                    }
                    else if (strProperty.StartsWith(CUnitOperation.THICKNESS))
                    {
                        // A word starting VAL picks the valve thickness, DEC is skipped, and any
                        // other word is the unit; without VAL, the deck thickness is set.
                        // THICK(VALVE,GAUGE)=16 stores 16 GAUGE, which later becomes 0.060 IN.
                        if (strProperty.Contains('=') == false) { return; }
                        string strUnit = string.Empty;       //Unit
                        bool bValve = false;
                        string strBracket = ParseUtilty.GetParentheses(strProperty);
                        if (string.IsNullOrEmpty(strBracket) == false)
                        {
                            string[] strSubs = ParseUtilty.CutBySpaceOrComma(strBracket.Trim());
                            foreach (string sub in strSubs)
                            {
                                if (sub.ToUpper().Trim().StartsWith("VAL"))
                                {
                                    bValve = true;
                                }
                                else if (sub.ToUpper().Trim().StartsWith("DEC") == false)
                                {
                                    strUnit = sub.Trim();
                                }
                            }
                        }
                        double dValue = Convert.ToDouble(ParseUtilty.GetStringValue(strProperty).Trim());
                        if (bValve)
                        {
                            VALVETHICKNESS = new TypeUnitValue(strUnit, string.Empty, dValue);
                        }
                        else
                        {
                            DECKTHICKNESS = new TypeUnitValue(strUnit, string.Empty, dValue);
                        }
                    }
                    else if (strProperty.StartsWith(CUnitOperation.DCW))
                    {
                        // Only the raw text is stored here; setDCWValue parses it after all
                        // properties are read.
                        _DCWExpress = strProperty.Trim();
                    }
                    else if (strProperty.StartsWith(CUnitOperation.NUMBER))
                    {
                        NUMBER = ParseUtilty.GetQualifierValue(strProperty);
                    }
                    else if (strProperty.StartsWith(CUnitOperation.SPACING) && strProperty.Contains("CAP"))
                    {
                        if (strProperty.Contains('=') == false) { return; }
                        string[] strs = ParseUtilty.CutBySpaceOrComma(ParseUtilty.GetParentheses(strProperty).Trim());
                        string strUnit = string.Empty;
                        // With exactly two words, whichever is not CAP is the unit;
                        // SPACING(CAP,IN)=1.5 gives 1.5 IN. One word leaves the unit empty.
                        if (strs.Length == 2)
                        {
                            if (strs[0].ToUpper().Trim() != "CAP")
                            {
                                strUnit = strs[0];
                            }
                            else
                            {
                                strUnit = strs[1];
                            }
                        }
                        double dValue = Convert.ToDouble(ParseUtilty.GetStringValue(strProperty).Trim());
                        CAPSPACING = new DoubleValue(strUnit, dValue);
                    }
                    else if (strProperty.StartsWith(CUnitOperation.FLAPPROACH))
                    {
                        if (strProperty.Contains('=') == false) { return; }
                        FLAPPROACH = double.Parse(ParseUtilty.GetStringValue(strProperty).Trim());
                    }
                    else if (strProperty.StartsWith(CUnitOperation.HOLEAREA))
                    {
                        if (strProperty.Contains('=') == false) { return; }
                        _HOLEAREA = ParseUtilty.GetDoubleValue(strProperty);
                    }
                    else if (strProperty.StartsWith(CUnitOperation.MATERIAL))
                    {
                        if (strProperty.Contains('=') == false) { return; }
                        _MaterialType = ParseUtilty.GetQualifierValue(strProperty);
                    }
                    else if (strProperty.StartsWith(CUnitOperation.WEIRHEIGHT))
                    {
                        if (strProperty.Contains('=') == false) { return; }
                        _WEIRHEIGHT = ParseUtilty.GetDoubleValue(strProperty);
                    }
                    else if (strProperty.StartsWith(CUnitOperation.DCC))
                    {
                        DCC = ParseUtilty.GetDoubleValue(strProperty);
                    }
                    else if (strProperty.StartsWith(CUnitOperation.USID))
                    {
                        USID = ParseUtilty.GetStringValue(strProperty);
                    }
                    else if (strProperty.StartsWith(CUnitOperation.CASE))
                    {
                        CASE = ParseUtilty.GetStringValue(strProperty);
                    }
                    else if (strProperty == "VALVE")
                    {
                        _TYPE = TrayType.VALVE;
                    }
                    else if (strProperty == "V1")
                    {
                        _TYPE = TrayType.V1;
                    }
                    else if (strProperty == "V4")
                    {
                        _TYPE = TrayType.V4;
                    }
                    else if (strProperty == "SIEVE")
                    {
                        _TYPE = TrayType.SIEVE;
                    }
                    else if (strProperty == "CAP")
                    {
                        _TYPE = TrayType.CAP;
                    }
                    else
                    {
                        // Unmatched pieces go to TrayCommon's SetValue.
                        SetValue(strProperty);
                    }
                }
                catch (Exception)
                {
                    bParseError = true;
                }
            }

            /// <summary>
            /// Spreads the comma-separated DCW values over position keys chosen by the pass count.
            /// </summary>
            private void setDCWValue()
            {
                // With no DCW entry, DCW stays empty.
                if (string.IsNullOrEmpty(_DCWExpress)) { return; }
                string strHead = ParseUtilty.GetHead(_DCWExpress, '=');
                string strs = ParseUtilty.GetStringValue(_DCWExpress);
                string strUnit = string.Empty;
                // A unit can be written in parentheses before '=', for example DCW(IN)=…;
                // otherwise the unit is empty.
                if (strHead.Contains("("))
                {
                    strUnit = ParseUtilty.GetParentheses(strHead).Trim();
                }
                string[] subs = ParseUtilty.CutByComma(strs);
                // PASSES comes from the TrayCommon base and has been set by the time this runs.
                int pass = PASSES;
                // With one pass and at most two values, the keys are 1 and 5.
                if (subs.Length <= 2 && pass == 1)
                {
                    for (int i = 1; i <= subs.Length; i++)
                    {
                        string strSub = subs[i - 1];
                        DoubleValue dv = new DoubleValue(strUnit, double.Parse(strSub.Trim()));
                        DCW.Add((i - 1) * 4 + 1, dv);
                    }
                    return;
                }
                switch (pass)
                {
                    // Two passes: values 1 and 2 go to keys 1 and 2, and values 3 and 4 go to keys
                    // 5 and 6.
                    case 2:
                        for (int i = 1; i <= subs.Length; i++)
                        {
                            string strSub = subs[i - 1];
                            DoubleValue dv = new DoubleValue(strUnit, double.Parse(strSub.Trim()));
                            int j = 0;
                            if (i > 2)
                            {
                                j = 2;
                            }
                            DCW.Add(i + j, dv);
                        }
                        break;
                    // Three passes: keys run 1, 3, 5, 7, so each value skips one position.
                    case 3:
                        for (int i = 1; i <= subs.Length; i++)
                        {
                            string strSub = subs[i - 1];
                            DoubleValue dv = new DoubleValue(strUnit, double.Parse(strSub.Trim()));
                            int j = (i - 1) * 2 + 1;
                            DCW.Add(j, dv);
                        }
                        break;
                    // Four passes: values 1–3 go to keys 1–3, and from value 4 on, keys shift by
                    // one, so value 4 goes to key 5.
                    case 4:
                        for (int i = 1; i <= subs.Length; i++)
                        {
                            string strSub = subs[i - 1];
                            DoubleValue dv = new DoubleValue(strUnit, double.Parse(strSub.Trim()));
                            int j = 0;
                            if (i > 3)
                            {
                                j = 1;
                            }
                            DCW.Add(i + j, dv);
                        }
                        break;
                    // Five passes: value 1 goes to key 1, values 2–4 to keys 3–5, and values from
                    // 5 on shift by two, so value 5 goes to key 7.
                    case 5:
                        for (int i = 1; i <= subs.Length; i++)
                        {
                            string strSub = subs[i - 1];
                            DoubleValue dv = new DoubleValue(strUnit, double.Parse(strSub.Trim()));
                            int j = 0;
                            if (i > 1 && i < 5)
                            {
                                j = 1;
                            }
                            else if (i >= 5)
                            {
                                j = 2;
                            }
                            DCW.Add(i + j, dv);
                        }
                        break;
                    // Other pass counts, and one pass with more than two values, add nothing to
                    // DCW.
                    default:
                        break;
                }
            }
            private void setDependentDefaultValue()
            {
                TrayType TempTray = TYPE;
            }
            /// <summary>
            /// Acts only when the unit starts with GAUG. It replaces the listed gauge numbers with
            /// inch values (3 becomes 0.25, 14 becomes 0.074, 20 becomes 0.037) and sets the unit
            /// to "IN". Defaults are already in IN, so they pass through unchanged.
            /// </summary>
            private void transferThicknessfromGauge(ref TypeUnitValue ThickValue)
            {
                if (ThickValue.Unit.ToUpper().Trim().StartsWith("GAUG") == false)
                {
                    return;
                }
                double dValue = ThickValue.Value;
                if (dValue == 3)
                {
                    ThickValue.Value = 0.25;
                }
                else if (dValue == 10)
                {
                    ThickValue.Value = 0.134;
                }
                else if (dValue == 12)
                {
                    ThickValue.Value = 0.104;
                }
                else if (dValue == 14)
                {
                    ThickValue.Value = 0.074;
                }
                else if (dValue == 16)
                {
                    ThickValue.Value = 0.060;
                }
                else if (dValue == 18)
                {
                    ThickValue.Value = 0.050;
                }
                else if (dValue == 20)
                {
                    ThickValue.Value = 0.037;
                }
                // Set for every GAUG unit, so the stored unit is "IN" after this call.
                ThickValue.Unit = "IN";
            }
        }

        public partial class Packing : Hydraulics
        {
            /// <summary>
            /// Packing input: type, size, heights, diameters, method choices, flood and capacity
            /// settings, mixing types and vendor-specific entries.
            /// </summary>
            public string TYPE { get; set; }
            public DoubleValue SIZE { get; set; }
            public DoubleValue HEIGHT { get; set; }
            public DoubleValue DIAMETER { get; set; }
            public DoubleValue ESTDIAM { get; set; }
            public string BASESEG { get; set; }
            public string DPMETHOD
            {
                get { return _DPMETHOD; }
                set { _DPMETHOD = value; }
            }
            public TwoUnitsDoubleValue DPSECTION { get; set; }
            public TwoUnitsDoubleValue DPPACK { get; set; }
            public QualifierValue FACTOR { get; set; }
            public DoubleValue HETP { get; set; }
            public string HMETHOD
            {
                get { return _HMETHOD; }
                set { _HMETHOD = value; }
            }
            public bool bFLMETHOD
            {
                get { return _bFLMETHOD; }
                set { _bFLMETHOD = value; }
            }
            public DoubleValue FLOOD { get; set; }
            public DoubleValue DesignVelocity { get; set; }
            public double FLAPPROACH
            {
                get { return _FLAPPROACH; }
                set { _FLAPPROACH = value; }
            }
            public bool CSMETHOD { get; set; }
            public DoubleValue CSMAX { get; set; }
            public DoubleValue CSDESIGN { get; set; }
            public double CSAPPROACH
            {
                get { return _CSAPPROACH; }
                set { _CSAPPROACH = value; }
            }
            public DoubleValue VOIDFRAC { get; set; }
            public LiqVapMixType LIQMIX
            {
                get { return _LIQMIX; }
                set { _LIQMIX = value; }
            }
            public LiqVapMixType VAPMIX
            {
                get { return _VAPMIX; }
                set { _VAPMIX = value; }
            }
            public DoubleValue CSURFACETENSION { get; set; }
            public string USID { get; set; }
            public string CASE { get; set; }
            public string SULZER { get; set; }
            public string FLEXE { get; set; }
            public string FLEXI { get; set; }
            public string INTALOX { get; set; }
            public string KGWIREGAUZE { get; set; }
            public DoubleValue CAPACITY { get; set; }

            /// <summary>
            /// Defaults for the pressure-drop and HETP method names, flood method on, flood
            /// approach 0.5 and capacity approach 0.88; the mix types keep the default value of
            /// LiqVapMixType.
            /// </summary>
            private string _DPMETHOD = "NORTON";
            private string _HMETHOD = "FRANK";
            private bool _bFLMETHOD = true;
            private double _FLAPPROACH = 0.5;
            private double _CSAPPROACH = 0.88;
            private LiqVapMixType _LIQMIX;
            private LiqVapMixType _VAPMIX;

            public Packing() { }
            /// <summary>
            /// ParseSection takes its share of sSource first; then each split piece goes to
            /// SetValue with the shared bParseError flag, so the listed keywords decide where the
            /// text is cut.
            /// </summary>
            public Packing(string sSource, ref bool bParseError)
            {
                ParseSection(ref sSource);
                foreach (PropertyPair pp in ParseUtilty.GetPropertySplit
                (
                    new List<string>() { CUnitOperation.TYPE, CUnitOperation.SIZE, CUnitOperation.FACTOR, CUnitOperation.HEIGHT, CUnitOperation.HETP, CUnitOperation.HMETHOD, CUnitOperation.DPMETHOD, CUnitOperation.DPSECTION, CUnitOperation.DPPACK, CUnitOperation.DIAMETER, CUnitOperation.FLOOD, CUnitOperation.DESIGN, CUnitOperation.FLAPPROACH, CUnitOperation.CSMETHOD, CUnitOperation.CSMAX, CUnitOperation.CSDESIGN, CUnitOperation.CSAPPROACH, CUnitOperation.USID, CUnitOperation.CASE, CUnitOperation.ESTDIAM, CUnitOperation.BASESEGMENT, CUnitOperation.VOIDFRACTION, CUnitOperation.LIQMIX, CUnitOperation.VAPMIX, CUnitOperation.CSURFACETENSION, CUnitOperation.SULZER, CUnitOperation.FLEXE, CUnitOperation.FLEXI, CUnitOperation.INTALOX, CUnitOperation.KGWIREGAUZE, CUnitOperation.CAPACITY},
                    sSource
                ))
                {
                    // Pieces are applied in source order, so if a keyword appears twice, the later
                    // entry is applied last.
                    SetValue(pp.Content, ref bParseError);
                }
            }
        }
    }
}
