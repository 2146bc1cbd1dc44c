/*
 * Parses the text of a rigorous distillation column's input into typed objects: column parameters,
 * feeds, products and side draws, pseudo products, the condenser, duties, the reboiler and heat
 * loss or gain. Most constructors list keyword markers and pass them with the source to
 * ParseUtilty.GetPropertySplit, which cuts the text into pieces. Each piece then goes to a private
 * SetValue that tests the keywords with StartsWith in a fixed order and parses only the first one
 * that matches. Most parsers catch every exception and set the caller's ref bParseError to true,
 * never back to false, so one flag can collect failures over many calls; values assigned before a
 * failure stay set. ColumnFeed, TrayFlowRate and QSpecification have no catch, so their exceptions
 * reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Common;

namespace P2Objects
{
    internal partial class P2RigorousDistillation : P2UnitOperationBase
    {
        public partial class ColumnParameter
        {
            /// <summary>
            /// Only the first branch whose keyword prefixes strProperty runs, so the order of the
            /// tests matters. A piece that matches no keyword is skipped and raises no error.
            /// </summary>
            private void SetValue(string strProperty, ref bool bParseError)
            {
                try
                {
                    // The six algorithm branches work the same way. The keyword alone selects the
                    // algorithm and keeps the previous iteration limit. The keyword followed by
                    // "=25" also sets _MaxInteration to 25.
                    if (strProperty.StartsWith(CUnitOperation.IO))
                    {
                        ALGORITHM = ColumnAlgorithmType.IO;
                        if (strProperty.Contains(@"="))
                        {
                            // int.Parse throws on text that is not an integer or is out of range,
                            // and the catch turns that into bParseError. ALGORITHM has already
                            // been assigned one line earlier, so it keeps the new algorithm even
                            // when the limit fails to parse.
                            _MaxInteration = int.Parse(ParseUtilty.GetStringValue(strProperty).Trim());
                        }
                    }
                    else if (strProperty.StartsWith(CUnitOperation.SURE))
                    {
                        ALGORITHM = ColumnAlgorithmType.SURE;
                        if (strProperty.Contains(@"="))
                        {
                            _MaxInteration = int.Parse(ParseUtilty.GetStringValue(strProperty).Trim());
                        }
                    }
                    else if (strProperty.StartsWith(CUnitOperation.CHEMDIST))
                    {
                        ALGORITHM = ColumnAlgorithmType.CHEMDIST;
                        if (strProperty.Contains(@"="))
                        {
                            _MaxInteration = int.Parse(ParseUtilty.GetStringValue(strProperty).Trim());
                        }
                    }
                    else if (strProperty.StartsWith(CUnitOperation.ENHANCEDIO))
                    {
                        ALGORITHM = ColumnAlgorithmType.ENHANCEDIO;
                        if (strProperty.Contains(@"="))
                        {
                            _MaxInteration = int.Parse(ParseUtilty.GetStringValue(strProperty).Trim());
                        }
                    }
                    else if (strProperty.StartsWith(CUnitOperation.RATEFRAC))
                    {
                        ALGORITHM = ColumnAlgorithmType.RATEFRAC;
                        if (strProperty.Contains(@"="))
                        {
                            _MaxInteration = int.Parse(ParseUtilty.GetStringValue(strProperty).Trim());
                        }
                    }
                    else if (strProperty.StartsWith(CUnitOperation.LLEX))
                    {
                        ALGORITHM = ColumnAlgorithmType.LLEX;
                        if (strProperty.Contains(@"="))
                        {
                            _MaxInteration = int.Parse(ParseUtilty.GetStringValue(strProperty).Trim());
                        }
                    }
                    else if (strProperty.StartsWith(CUnitOperation.ERRINC))
                    {
                        if (strProperty.Contains(@"="))
                        {
                            // Only the numeric Value of the parsed DoubleValue is stored. Any unit
                            // it carries is dropped for ERRINC, and the same holds for DAMP and
                            // CUTOFF below.
                            _ERRINC = ParseUtilty.GetDoubleValue(strProperty).Value;
                        }
                    }//ERRINC
                    else if (strProperty.StartsWith(CUnitOperation.DAMP))
                    {
                        if (strProperty.Contains(@"="))
                        {
                            _DAMP = ParseUtilty.GetDoubleValue(strProperty).Value;
                        }
                    }
                    else if (strProperty.StartsWith(CUnitOperation.TRAY))
                    {
                        // Unlike the algorithm branches, TRAY, CAVE and SEGMENTS parse their value
                        // without checking for "=". A bare keyword therefore passes whatever
                        // GetStringValue returns straight to int.Parse, and any non-integer result
                        // ends in bParseError.
                        StageNumber = int.Parse(ParseUtilty.GetStringValue(strProperty).Trim());
                    }
                    else if (strProperty.StartsWith(CUnitOperation.STOP))
                    {
                        if (strProperty.Contains(@"="))
                        {
                            _STOP = int.Parse(ParseUtilty.GetStringValue(strProperty).Trim());
                        }
                    }
                    else if (strProperty.StartsWith(CUnitOperation.CAVE))
                    {
                        _CAVE = int.Parse(ParseUtilty.GetStringValue(strProperty).Trim());
                    }
                    else if (strProperty.StartsWith(CUnitOperation.KEY))
                    {
                        // KEY keeps the trimmed text exactly as written, with its case unchanged.
                        KEY = ParseUtilty.GetStringValue(strProperty).Trim();
                    }
                    else if (strProperty.StartsWith(CUnitOperation.FREEWATER))
                    {
                        // FREEWATER is a presence flag: the keyword alone sets it true and any
                        // value after it is not read. Nothing in this method ever sets it back to
                        // false.
                        FREEWATER = true;
                    }
                    else if (strProperty.StartsWith(CUnitOperation.CUTOFF))
                    {
                        if (strProperty.Contains(@"="))
                        {
                            _CUTOFF = ParseUtilty.GetDoubleValue(strProperty).Value;
                        }
                    }
                    else if (strProperty.StartsWith(CUnitOperation.CVAR))
                    {
                        if (strProperty.Contains(@"="))
                        {
                            // The value is upper-cased before the prefix test, so "linear" and
                            // "Adaptive" both match. A value that starts with neither prefix
                            // leaves _CVAR unchanged and raises no error.
                            string str = ParseUtilty.GetStringValue(strProperty).Trim().ToUpper();

                            if (str.StartsWith("LINE"))
                            {
                                _CVAR = CVAROption.LINEAR;
                            }
                            else if (str.StartsWith("ADAP"))
                            {
                                _CVAR = CVAROption.ADAPTIVE;
                            }
                        }
                    }
                    else if (strProperty.StartsWith(CUnitOperation.SEGMENTS))
                    {
                        SEGMENTS = int.Parse(ParseUtilty.GetStringValue(strProperty).Trim());
                    }
                }
                catch (Exception)
                {
                    bParseError = true;
                }
            }//SetValue
        }//ColumnParameter

        /// <summary>
        /// Holds one feed stream's converted name and the tray it enters.
        /// </summary>
        public class ColumnFeed
        {
            public string FeedID
            {
                get;
                set;
            }

            public int FeedTrayNumber
            {
                get;
                set;
            }

            public ColumnFeed()
            {

            }

            /// <summary>
            /// The stream name comes first and the tray number second. They are split on commas
            /// when any comma is present and on spaces otherwise. For example, "F1, 5" gives FeedID
            /// = ConvertName("F1") and FeedTrayNumber 5. There is no catch here, so a source with
            /// fewer than two tokens or a non-integer tray throws to the caller.
            /// </summary>
            public ColumnFeed(string sSource)
            {
                string[] args;
                if (sSource.Contains(@","))
                {
                    args = ParseUtilty.CutByComma(sSource);
                }
                else
                {
                    args = ParseUtilty.CutBySpace(sSource);
                }
                string stream;
                stream = args[0].Trim();
                // NotesName runs on the raw name before ConvertName produces the stored ID, and
                // any value it returns is discarded.
                NameHelper.NotesName(stream, true);
                FeedID = NameHelper.ConvertName(stream, true);
                FeedTrayNumber = int.Parse(args[1].Trim());
            }
        }//ColumnFeed

        /// <summary>
        /// Collects a column's product specifications: the overhead and bottoms streams with their
        /// flows, and side draws of each kind in separate dictionaries keyed by converted stream
        /// name.
        /// </summary>
        public class ColumnProduct
        {
            /// <summary>
            /// Bottom stage number taken from the constructor. BTMS uses it as its tray, while OVHD
            /// is always placed on tray 1.
            /// </summary>
            private int _StageNumber;

            /// <summary>
            /// Value kept when the source has no SUPERCEDE keyword.
            /// </summary>
            private string _PRODUCTSUPERCEDE = @"ON";

            public TrayFlowRate OVHD
            {
                get;
                set;
            }

            public string OVHDProductID
            {
                get;
                set;
            }

            public TrayFlowRate BTMS
            {
                get;
                set;
            }

            public string BTMSProductID
            {
                get;
                set;
            }
            public string PRODUCTSUPERCEDE
            {
                get
                {
                    return this._PRODUCTSUPERCEDE;
                }
                set
                {
                    this._PRODUCTSUPERCEDE = value;
                }
            }

            /// <summary>
            /// Only the parsing constructor creates this and the other six draw dictionaries. After
            /// the parameterless constructor they are all null.
            /// </summary>
            public Dictionary<string, TrayFlowRate> LDRAW
            {
                get;
                set;
            }

            public Dictionary<string, TrayFlowRate> VDRAW
            {
                get;
                set;
            }

            public Dictionary<string, TrayFlowRate> WATER
            {
                get;
                set;
            }

            public Dictionary<string, TrayFlowRate> L1DRAW
            {
                get;
                set;
            }

            public Dictionary<string, TrayFlowRate> L2DRAW
            {
                get;
                set;
            }

            public Dictionary<string, TrayFlowRate> L1PART
            {
                get;
                set;
            }

            public Dictionary<string, TrayFlowRate> L2PART
            {
                get;
                set;
            }
            public ColumnProduct()
            {
            }

            /// <summary>
            /// All seven dictionaries are created first so the SetValue branches can add to them.
            /// The marker list then tells GetPropertySplit where each keyword piece starts. Each
            /// draw keyword is listed with "(" for the qualified form and "=" for the plain form,
            /// in full and as a four-letter short form. OVHD also has a variant with a space before
            /// "=".
            /// </summary>
            public ColumnProduct(string sSource,int stages,ref bool bParseError)
            {
                LDRAW = new Dictionary<string, TrayFlowRate>();
                VDRAW = new Dictionary<string, TrayFlowRate>();
                WATER = new Dictionary<string, TrayFlowRate>();
                L1DRAW = new Dictionary<string, TrayFlowRate>();
                L2DRAW = new Dictionary<string, TrayFlowRate>();
                L1PART = new Dictionary<string, TrayFlowRate>();
                L2PART = new Dictionary<string, TrayFlowRate>();

                List<string> list = new List<string>();

                list.Add("OVHD(");
                list.Add("OVHD=");
                list.Add("OVHD =");
                list.Add("BTMS(");
                list.Add("BTMS=");

                list.Add("LDRAW(");
                list.Add("LDRAW=");
                list.Add("LDRA(");
                list.Add("LDRA=");

                list.Add("VDRAW(");
                list.Add("VDRAW=");
                list.Add("VDRA(");
                list.Add("VDRA=");

                list.Add("L1DRAW(");
                list.Add("L1DRAW=");
                list.Add("L1DR(");
                list.Add("L1DR=");

                list.Add("L2DRAW(");
                list.Add("L2DRAW=");
                list.Add("L2DR(");
                list.Add("L2DR=");

                list.Add("WATER(");
                list.Add("WATER=");
                list.Add("WATE(");
                list.Add("WATE=");

                list.Add("L1PART(");
                list.Add("L1PART=");
                list.Add("L1PA(");
                list.Add("L1PA=");

                list.Add("L2PART(");
                list.Add("L2PART=");
                list.Add("L2PA(");
                list.Add("L2PA=");

                list.Add(CUnitOperation.SUPERCEDE);

                // Must be assigned before the loop below, because a BTMS piece reads it inside
                // SetValue.
                _StageNumber = stages;

                List<PropertyPair> pairs;
                pairs = ParseUtilty.GetPropertySplit(list, sSource);
                foreach (PropertyPair pair in pairs)
                {
                    // Pieces are trimmed and handled in the order GetPropertySplit returns them. A
                    // failing piece sets bParseError, but the remaining pieces are still parsed.
                    SetValue(pair.Content.Trim(),ref bParseError);
                }
            }

            /// <summary>
            /// The optional parenthesised qualifier is read first and supplies phase, flow basis
            /// and unit. Then the value text after the keyword is parsed by the branch for that
            /// keyword. When the qualifier omits them, the defaults are an empty phase, basis "M"
            /// and an empty unit. Any exception, such as a duplicate dictionary key or a draw entry
            /// with no comma, ends this piece in bParseError and keeps the entries already added.
            /// </summary>
            private void SetValue(string strProperty,ref bool bParseError)
            {
                try
                {
                    //OVHD(S A E = 23 FTLB/SEC, 3)
                    string strAP = String.Empty;
                    string flowBasis = @"M";
                    string unit = String.Empty;
                    //先取出标识为第一段，取出后如果开头为","就为第一段的首属性。
                    //获取标识符
                    string strQual = ParseUtilty.GetParentheses(strProperty);
                    if (!string.IsNullOrEmpty(strQual))
                    {
                        GetQualifier(strQual, ref strAP, ref flowBasis, ref unit);
                    }

                    // strC holds the value text after the keyword. The branches below reuse and
                    // overwrite it as they cut it apart.
                    string strC = ParseUtilty.GetStringValue(strProperty).Trim();
                    int n;

                    if (strProperty.StartsWith(CUnitOperation.OVHD))
                    {
                        // A new object is created each time, so a second OVHD piece replaces the
                        // first one completely.
                        OVHD = new TrayFlowRate();
                        OVHD.TrayNumber = 1;
                        n = strC.IndexOf(@",");
                        // -1 is the flow value stored when only a product name is given, that is,
                        // when strC has no comma.
                        double dResult = -1;
                        string stream = String.Empty;
                        if (n < 0)
                        {
                            //OVHD P100 规格
                            //P100
                            stream = strC.Trim();
                            NameHelper.NotesName(stream, true);
                            OVHDProductID = NameHelper.ConvertName(stream, true);
                        }
                        else
                        {
                            //OVHD P100,66.2357 KGMOLE/HR
                            //OVHD = VB8
                            //VB8,66.2357
                            stream = strC.Substring(0, n).Trim();
                            NameHelper.NotesName(stream, true);
                            string p100 = NameHelper.ConvertName(stream, true);

                            // Everything after the first comma goes to Double.Parse, so it must
                            // reduce to one number. For example, "VB8,66.2357" gives product
                            // ConvertName("VB8") with flow 66.2357.
                            strC = strC.Substring(n + 1).Trim();
                            dResult = Double.Parse(strC);

                            OVHDProductID = p100;
                        }

                        OVHD.FlowRate.Value = dResult;
                        OVHD.FlowRate.Unit = unit;
                        OVHD.FlowRate.Name = strAP;
                        OVHD.FlowRate.Type = flowBasis;
                    }
                    else if (strProperty.StartsWith(CUnitOperation.BTMS))
                    {
                        BTMS = new TrayFlowRate();
                        // Bottoms sits on the last stage passed to the constructor; for example,
                        // stages = 20 gives tray 20.
                        BTMS.TrayNumber = _StageNumber;
                        double dResult = -1;
                        // This is assigned after GetQualifier has run, so the bottoms phase is
                        // always "L" whatever phase the qualifier names. The basis and unit from
                        // the qualifier still apply.
                        strAP = @"L";

                        n = strC.IndexOf(@",");
                        string stream = String.Empty;
                        if (n < 0)
                        {
                            //OVHD P100 规格
                            //P100
                            stream = strC.Trim();
                            NameHelper.NotesName(stream, true);
                            BTMSProductID = NameHelper.ConvertName(stream, true);
                        }
                        else
                        {
                            //OVHD P100,66.2357 KGMOLE/HR
                            //OVHD = VB8
                            //VB8,66.2357
                            stream = strC.Substring(0, n).Trim();
                            NameHelper.NotesName(stream, true);
                            string p100 = NameHelper.ConvertName(stream, true);

                            strC = strC.Substring(n + 1).Trim();
                            dResult = Double.Parse(strC);

                            BTMSProductID = p100;

                        }

                        BTMS.FlowRate.Value = dResult;
                        BTMS.FlowRate.Unit = unit;
                        BTMS.FlowRate.Name = strAP;
                        BTMS.FlowRate.Type = flowBasis;

                    }
                    else if (strProperty.StartsWith(CUnitOperation.LDRAW))
                    {
                        // Slash-separated entries, each written as "name, rest". The converted
                        // name becomes the dictionary key, and the rest goes to TrayFlowRate,
                        // which reads a tray number and an optional flow.
                        string[] stream = ParseUtilty.CutBySlash(strC);
                        strAP = "L";
                        foreach (string strLDRAW in stream)
                        {
                            // If an entry has no comma, n is -1 and Substring(0, -1) throws. The
                            // catch then fails the whole piece, keeping the draws added before
                            // that entry.
                            n = strLDRAW.IndexOf(@",");
                            string trayNum = strLDRAW.Substring(0, n).Trim();
                            NameHelper.NotesName(trayNum, true);
                            string tray = NameHelper.ConvertName(trayNum, true);

                            strC = strLDRAW.Substring(n + 1).Trim();
                            // A TOTAL entry switches the phase tag to "TL" and cuts off the last
                            // comma field. For example, "P5, 3, 20.5, TOTAL" leaves "3, 20.5",
                            // which gives tray 3 and flow 20.5.
                            if(strLDRAW.Contains("TOTAL"))
                            {
                                strAP = "TL";
                                strC = strC.Substring(0, strC.LastIndexOf(",")).Trim();
                            }
                            TrayFlowRate ldraw = new TrayFlowRate(strC, flowBasis, strAP, unit);
                            // Dictionary.Add throws on a stream name already present, and the
                            // catch turns that into bParseError.
                            LDRAW.Add(tray, ldraw);
                        }
                    }
                    else if (strProperty.StartsWith(CUnitOperation.VDRAW))
                    {
                        // Same entry format as the LDRAW branch, with phase tag "V", or "TV" for
                        // an entry containing TOTAL.
                        string[] stream = ParseUtilty.CutBySlash(strC);
                        strAP = "V";
                        foreach (string strVDRAW in stream)
                        {
                            n = strVDRAW.IndexOf(@",");
                            string trayNum = strVDRAW.Substring(0, n).Trim();
                            NameHelper.NotesName(trayNum, true);
                            string tray = NameHelper.ConvertName(trayNum, true);

                            strC = strVDRAW.Substring(n + 1).Trim();
                            if (strVDRAW.Contains("TOTAL"))
                            {
                                strAP = "TV";
                                strC = strC.Substring(0, strC.LastIndexOf(",")).Trim();
                            }
                            TrayFlowRate vdraw = new TrayFlowRate(strC, flowBasis, strAP, unit);
                            VDRAW.Add(tray, vdraw);
                        }
                    }
                    else if (strProperty.StartsWith(CUnitOperation.WATER))
                    {
                        // Same entry format as LDRAW with tag "W" but no TOTAL handling.
                        // TrayFlowRate reads only the first two comma fields, so any extra
                        // trailing field is ignored.
                        string[] stream = ParseUtilty.CutBySlash(strC);
                        strAP = "W";
                        foreach (string strWATER in stream)
                        {
                            n = strWATER.IndexOf(@",");
                            string trayNum = strWATER.Substring(0, n).Trim();
                            NameHelper.NotesName(trayNum, true);
                            string tray = NameHelper.ConvertName(trayNum, true);
                            strC = strWATER.Substring(n + 1).Trim();
                            TrayFlowRate water = new TrayFlowRate(strC, flowBasis, strAP, unit);
                            WATER.Add(tray, water);
                        }
                    }
                    else if (strProperty.StartsWith(CUnitOperation.L1DRAW))
                    {
                        // Same entry format as LDRAW with tag "L1" and no TOTAL handling; the
                        // L2DRAW branch below uses tag "L2".
                        string[] stream = ParseUtilty.CutBySlash(strC);
                        strAP = "L1";
                        foreach (string strL1DRAW in stream)
                        {
                            n = strL1DRAW.IndexOf(@",");
                            string trayNum = strL1DRAW.Substring(0, n).Trim();
                            NameHelper.NotesName(trayNum, true);
                            string tray = NameHelper.ConvertName(trayNum, true);

                            strC = strL1DRAW.Substring(n + 1).Trim();
                            TrayFlowRate l1draw = new TrayFlowRate(strC, flowBasis, strAP, unit);
                            L1DRAW.Add(tray, l1draw);
                        }
                    }
                    else if (strProperty.StartsWith(CUnitOperation.L2DRAW))
                    {
                        string[] stream = ParseUtilty.CutBySlash(strC);
                        strAP = "L2";
                        foreach (string strL2DRAW in stream)
                        {
                            n = strL2DRAW.IndexOf(@",");
                            string trayNum = strL2DRAW.Substring(0, n).Trim();
                            NameHelper.NotesName(trayNum, true);
                            string tray = NameHelper.ConvertName(trayNum, true);

                            strC = strL2DRAW.Substring(n + 1).Trim();
                            TrayFlowRate l2draw = new TrayFlowRate(strC, flowBasis, strAP, unit);
                            L2DRAW.Add(tray, l2draw);
                        }
                    }
                    else if (strProperty.StartsWith(CUnitOperation.L1PART))
                    {
                        // L1PART uses the same tag "L1" as L1DRAW, and L2PART the same "L2" as
                        // L2DRAW. Only the dictionary an entry lands in tells the two kinds apart.
                        string[] stream = ParseUtilty.CutBySlash(strC);
                        strAP = "L1";
                        foreach (string strL1PART in stream)
                        {
                            n = strL1PART.IndexOf(@",");
                            string trayNum = strL1PART.Substring(0, n).Trim();
                            NameHelper.NotesName(trayNum, true);
                            string tray = NameHelper.ConvertName(trayNum, true);

                            strC = strL1PART.Substring(n + 1).Trim();
                            TrayFlowRate l1part = new TrayFlowRate(strC, flowBasis, strAP, unit);
                            L1PART.Add(tray, l1part);
                        }
                    }
                    else if (strProperty.StartsWith(CUnitOperation.L2PART))
                    {
                        string[] stream = ParseUtilty.CutBySlash(strC);
                        strAP = "L2";
                        foreach (string strL2PART in stream)
                        {
                            n = strL2PART.IndexOf(@",");
                            string trayNum = strL2PART.Substring(0, n).Trim();
                            NameHelper.NotesName(trayNum, true);
                            string tray = NameHelper.ConvertName(trayNum, true);

                            strC = strL2PART.Substring(n + 1).Trim();
                            TrayFlowRate l2part = new TrayFlowRate(strC, flowBasis, strAP, unit);
                            L2PART.Add(tray, l2part);
                        }
                    }
                    else if (strProperty.StartsWith(CUnitOperation.SUPERCEDE))
                    {
                        // Stored exactly as GetStringValue returns it, without trimming.
                        _PRODUCTSUPERCEDE = ParseUtilty.GetStringValue(strProperty);
                    }
                }
                catch (Exception)
                {
                    bParseError = true;
                }
            }//SetValue

            //取标识中相态、流量类型、单位。
            void GetQualifier(string strQual, ref string strPhase, ref string flowBasis, ref string unit)
            {
                // Each token is trimmed and upper-cased before comparison. L1, L2 and L set the
                // phase; M, WT, LV and GV set the basis. Any other token becomes the unit, trimmed
                // but with its case kept, and an empty token from ",," also lands there and blanks
                // the unit. Later tokens override earlier ones. For example, "L, WT, KG/HR" gives
                // phase "L", basis "WT" and unit "KG/HR".
                string[] vs;
                vs = ParseUtilty.CutByComma(strQual);

                for (int i = 0; i < vs.Length; i++)
                {
                    if (vs[i].ToUpper().Trim() == "L1")
                    {
                        strPhase = "L1";
                    }
                    else if (vs[i].ToUpper().Trim() == "L2")
                    {
                        strPhase = "L2";
                    }
                    else if (vs[i].ToUpper().Trim() == "L")
                    {
                        strPhase = "L";
                    }
                    else if (vs[i].ToUpper().Trim() == "M")
                    {
                        flowBasis = "M";
                    }
                    else if (vs[i].ToUpper().Trim() == "WT")
                    {
                        flowBasis = "WT";
                    }
                    else if (vs[i].ToUpper().Trim() == "LV")
                    {
                        flowBasis = "LV";
                    }
                    else if (vs[i].ToUpper().Trim() == "GV")
                    {
                        flowBasis = "GV";
                    }
                    else
                    {
                        unit = vs[i].Trim();
                    }
                }
            }//GetQualifier
        }//ColumnProduct

        /// <summary>
        /// Pairs a tray number with a typed flow value. Both constructors create FlowRate, so
        /// callers such as the OVHD and BTMS branches can set its fields directly.
        /// </summary>
        public class TrayFlowRate
        {
            public TypeUnitValue FlowRate
            {
                get;
                set;
            }
            public int TrayNumber
            {
                get;
                set;
            }


            public TrayFlowRate()
            {
                FlowRate = new TypeUnitValue();
            }

            /// <summary>
            /// sSource is read as "tray, flow". Two or more tokens set both values and ignore any
            /// extra tokens, for example "3, 20.5" gives tray 3 and flow 20.5. One token sets only
            /// the tray, leaving the flow at TypeUnitValue's default. Parse errors throw to the
            /// caller.
            /// </summary>
            public TrayFlowRate(string sSource, string flowBase, string phase, string unit)
            {
                FlowRate = new TypeUnitValue();
                FlowRate.Name = phase;
                FlowRate.Type = flowBase;
                FlowRate.Unit = unit;
                string[] vs;
                vs = ParseUtilty.CutByComma(sSource);

                int n = vs.Length;
                if (n > 1)
                {
                    TrayNumber = int.Parse(vs[0].Trim());
                    FlowRate.Value = double.Parse(vs[1].Trim());
                }
                else if (n == 1)
                {
                    TrayNumber = int.Parse(vs[0].Trim());
                }
            }
        }//TrayFlowRates

        /// <summary>
        /// Records a pseudo-product stream with its source tray and an optional target tray.
        /// </summary>
        public class ColumnPseudoProduct
        {
            public int SourceTrayNumber
            {
                get;
                set;
            }

            public int TargetTrayNumber
            {
                get;
                set;
            }

            public QualifierValue PseudoStream
            {
                get;
                set;
            }

            public ColumnPseudoProduct()
            {
            }

            public ColumnPseudoProduct(string qual, string strContent, ref bool bParseError)
            {
                SetValue(qual, strContent, ref bParseError);
            }

            /// <summary>
            /// The first comma token, together with qual, builds PseudoStream. Two tokens add the
            /// source tray, and three add source and target; any other count leaves both trays at
            /// 0. int.Parse accepts surrounding whitespace, so "S1, 4, 9" gives source 4 and target
            /// 9.
            /// </summary>
            private void SetValue(string qual, string strProperty, ref bool bParseError)
            {
                try
                {
                    string[] stream = ParseUtilty.CutByComma(strProperty);
                    PseudoStream = new QualifierValue(qual, stream[0]);
                    if (stream.Length == 2)
                    {
                        SourceTrayNumber = int.Parse(stream[1]);
                    }
                    else if (stream.Length == 3)
                    {
                        SourceTrayNumber = int.Parse(stream[1]);
                        TargetTrayNumber = int.Parse(stream[2]);
                    }
                }
                catch (Exception)
                {
                    bParseError = true;
                }
            }//SetValue
        }

        /// <summary>
        /// Holds the condenser settings: its type, pressure, a temperature estimate, a fixed
        /// temperature and DT.
        /// </summary>
        public class ColumnCondenser
        {
            public CondenserType TYPE
            {
                get;
                set;
            }

            public DoubleValue PRESSURE
            {
                get;
                set;
            }

            public DoubleValue TESTIMATE
            {
                get;
                set;
            }

            public DoubleValue TEMPERATURE
            {
                get;
                set;
            }

            public DoubleValue DT
            {
                get;
                set;
            }

            public ColumnCondenser()
            {

            }
            /// <summary>
            /// DT is the only marker registered with "=" appended. Pieces are passed to SetValue
            /// untrimmed, unlike in ColumnProduct.
            /// </summary>
            public ColumnCondenser(string sSource,ref bool bParseError)
            {
                //TYPE=PARTIAL PRESSURE=115 PSIA TESTIMATE=115 F
                List<string> list = new List<string>();

                list.Add(CUnitOperation.TYPE);
                list.Add(CUnitOperation.PRESSURE);
                list.Add(CUnitOperation.TESTIMATE);
                list.Add(CUnitOperation.TEMPERATURE);
                list.Add(CUnitOperation.DT + "=");

                List<PropertyPair> pairs;
                pairs = ParseUtilty.GetPropertySplit(list, sSource);
                foreach (PropertyPair pair in pairs)
                {
                    SetValue(pair.Content, ref bParseError);
                }
            }
            private void SetValue(string strProperty, ref bool bParseError)
            {
                try
                {
                    // The type is matched by upper-cased prefix: PART, MIX, BUBB, TFIX or DTB. Any
                    // other value leaves TYPE unchanged and raises no error.
                    if (strProperty.StartsWith(CUnitOperation.TYPE))
                    {
                        if (ParseUtilty.GetStringValue(strProperty).ToUpper().Trim().StartsWith("PART"))
                        {
                            TYPE = CondenserType.PART;
                        }
                        else if (ParseUtilty.GetStringValue(strProperty).ToUpper().Trim().StartsWith("MIX"))
                        {
                            TYPE = CondenserType.MIXED;
                        }
                        else if (ParseUtilty.GetStringValue(strProperty).ToUpper().Trim().StartsWith("BUBB"))
                        {
                            TYPE = CondenserType.BUBB;
                        }
                        else if (ParseUtilty.GetStringValue(strProperty).ToUpper().Trim().StartsWith("TFIX"))
                        {
                            TYPE = CondenserType.TFIX;
                        }
                        else if (ParseUtilty.GetStringValue(strProperty).ToUpper().Trim().StartsWith("DTB"))
                        {
                            TYPE = CondenserType.DTBB;
                        }
                    }
                    else if (strProperty.StartsWith(CUnitOperation.PRESSURE))
                    {
                        // The whole DoubleValue is stored here, whereas ColumnParameter keeps only
                        // its numeric Value.
                        PRESSURE = ParseUtilty.GetDoubleValue(strProperty);
                    }
                    else if (strProperty.StartsWith(CUnitOperation.TESTIMATE))
                    {
                        TESTIMATE = ParseUtilty.GetDoubleValue(strProperty);
                    }
                    else if (strProperty.StartsWith(CUnitOperation.TEMPERATURE))
                    {
                        TEMPERATURE = ParseUtilty.GetDoubleValue(strProperty);
                    }
                    else if (strProperty.StartsWith(CUnitOperation.DT))
                    {
                        DT = ParseUtilty.GetDoubleValue(strProperty);
                    }
                }
                catch (Exception)
                {
                    bParseError = true;
                }
            }//SetValue
        }//ColumnCondenser

        /// <summary>
        /// Holds one duty specification read from positional fields: an ID, a tray, a duty value in
        /// the given unit and an optional name.
        /// </summary>
        public class ColumnDuty
        {
            public int ID
            {
                get;
                set;
            }

            public int TrayNumber
            {
                get;
                set;
            }

            public DoubleValue DutyValue
            {
                get;
                set;
            }

            public string Name
            {
                get;
                set;
            }

            public string Phase
            {
                get;
                set;
            }

            public ColumnDuty()
            {

            }

            /// <summary>
            /// Fields are taken by position: ID, tray, duty, name. An empty field between commas
            /// keeps its position and leaves that member unset. For example, "3,,250" gives ID 3,
            /// an unchanged TrayNumber of 0 and a duty of 250 in uom.
            /// </summary>
            public ColumnDuty(string sSource, string uom, string phase, ref bool bParseError)
            {
                //QR 2 5,,1000 KKCAL/HR 
                try
                {                    
                    // An empty phase leaves Phase null.
                    if (!string.IsNullOrEmpty(phase))
                    {
                        Phase = phase;
                    }

                    string[] split = sSource.Split(',');
                    List<string> list = new List<string>();
                    for (int i = 0; i < split.Length; i++)
                    {
                        // Only the space character separates words inside a comma field, not tabs.
                        // Runs of spaces yield empty words, which are dropped, while an empty
                        // field with no space is kept as "" to hold its position.
                        if (split[i].Trim().Contains(' '))
                        {
                            string[] data = split[i].Trim().Split(' ');
                            for (int j = 0; j < data.Length; j++)
                            {
                                if (!string.IsNullOrEmpty(data[j]))
                                {
                                    list.Add(data[j].Trim());
                                }
                            }
                        }
                        else
                        {
                            list.Add(split[i].Trim());
                        }
                    }


                    // The number of fields decides how many leading positions are read. More than
                    // four fields falls to default and sets nothing, and a blank field is skipped
                    // rather than parsed.
                    switch (list.Count)
                    {
                        case 1:
                            if (!string.IsNullOrEmpty(list[0].Trim()))
                            {
                                ID = int.Parse(list[0].Trim());
                            }
                            break;
                        case 2:
                            if (!string.IsNullOrEmpty(list[0].Trim()))
                            {
                                ID = int.Parse(list[0].Trim());
                            }

                            if (!string.IsNullOrEmpty(list[1].Trim()))
                            {
                                TrayNumber = int.Parse(list[1].Trim());
                            }
                            break;
                        case 3:
                            if (!string.IsNullOrEmpty(list[0].Trim()))
                            {
                                ID = int.Parse(list[0].Trim());
                            }

                            if (!string.IsNullOrEmpty(list[1].Trim()))
                            {
                                TrayNumber = int.Parse(list[1].Trim());
                            }

                            if (!string.IsNullOrEmpty(list[2].Trim()))
                            {
                                DutyValue = new DoubleValue(uom, double.Parse(list[2].Trim()));
                            }
                            break;
                        case 4:
                            if (!string.IsNullOrEmpty(list[0].Trim()))
                            {
                                ID = int.Parse(list[0].Trim());
                            }

                            if (!string.IsNullOrEmpty(list[1].Trim()))
                            {
                                TrayNumber = int.Parse(list[1].Trim());
                            }

                            if (!string.IsNullOrEmpty(list[2].Trim()))
                            {
                                DutyValue = new DoubleValue(uom, double.Parse(list[2].Trim()));
                            }
                            if (!string.IsNullOrEmpty(list[3].Trim()))
                            {
                                Name = list[3].Trim();
                            }
                            break;
                        default:
                            break;
                    }

                }
                catch (Exception)
                {
                    bParseError = true;
                }
            }
        }//ColDuty

        /// <summary>
        /// Holds the reboiler settings: its type, a baffle flag, rate and fraction specs,
        /// temperature, DT and estimates.
        /// </summary>
        public class ColumnReboiler
        {
            private ReboilerType _TYPE;
            public ReboilerType TYPE
            {
                get { return _TYPE; }
                set { _TYPE = value; }
            }

            public bool HasBaffle
            {
                get;
                set;
            }

            public TypeUnitValue RATE
            {
                get;
                set;
            }

            public TypeUnitValue LFRAC
            {
                get;
                set;
            }

            public TypeUnitValue VFRAC
            {
                get;
                set;
            }

            public DoubleValue TEMP
            {
                get;
                set;
            }

            public DoubleValue DT
            {
                get;
                set;
            }

            public TypeUnitValue LFEST
            {
                get;
                set;
            }

            public TypeUnitValue VFEST
            {
                get;
                set;
            }

            public TypeUnitValue RTEST
            {
                get;
                set;
            }

            public ColumnReboiler()
            {
            }

            /// <summary>
            /// The marker list covers ten keywords. Each piece is passed untrimmed to SetValue, and
            /// a failing piece does not stop the later ones.
            /// </summary>
            public ColumnReboiler(string sSource, ref bool bParseError)
            {            
                //RATE=50 MOL/SEC BAFFLE=NO LFRAC=0.5 VFRAC=0.5
                List<string> list = new List<string>();
                list.Add(CUnitOperation.TYPE);
                list.Add(CUnitOperation.BAFFLE);
                list.Add(CUnitOperation.RATE);
                list.Add(CUnitOperation.LFRAC);
                list.Add(CUnitOperation.VFRAC);
                list.Add(CUnitOperation.TEMPERATURE);
                list.Add(CUnitOperation.DT);
                list.Add(CUnitOperation.LFEST);
                list.Add(CUnitOperation.VFEST);
                list.Add(CUnitOperation.RTEST);

                List<PropertyPair> pairs;
                pairs = ParseUtilty.GetPropertySplit(list, sSource);
                foreach (PropertyPair pair in pairs)
                {
                    SetValue(pair.Content, ref bParseError);
                }
            }
            private void SetValue(string strProperty, ref bool bParseError)
            {
                try
                {
                    // A TYPE piece without "=" is ignored. Any value not starting with "KETT"
                    // (case-sensitive) selects THERMOSIPHON, while a KETT value leaves _TYPE as it
                    // was, which is the enum default for a new object.
                    if (strProperty.StartsWith(CUnitOperation.TYPE))
                    {
                        if (!strProperty.Contains("="))
                        {
                            return;
                        }
                        if (!ParseUtilty.GetStringValue(strProperty).StartsWith("KETT"))
                        {
                            _TYPE = ReboilerType.THERMOSIPHON;
                        }
                    }
                    else if (strProperty.StartsWith(CUnitOperation.BAFFLE))
                    {
                        if (!strProperty.Contains("="))
                        {
                            return;
                        }
                        // Only a value starting with "YES" changes HasBaffle. Anything else leaves
                        // it as it was, which is false for a new object.
                        if (ParseUtilty.GetStringValue(strProperty).StartsWith("YES"))
                        {
                            HasBaffle = true;
                        }
                    }
                    else if (strProperty.StartsWith(CUnitOperation.RATE))
                    {
                        // When GetTypeUnitValue returns an empty type, the flow basis defaults to
                        // "M". The LFRAC, VFRAC, LFEST and VFEST branches below apply the same
                        // default.
                        RATE = ParseUtilty.GetTypeUnitValue(strProperty);
                        if(string.IsNullOrEmpty(RATE.Type.ToString()))
                        {
                            RATE.Type = "M";
                        }
                    }
                    else if (strProperty.StartsWith(CUnitOperation.LFRAC))
                    {
                        LFRAC = ParseUtilty.GetTypeUnitValue(strProperty);
                        if (string.IsNullOrEmpty(LFRAC.Type.ToString()))
                        {
                            LFRAC.Type = "M";
                        }
                    }
                    else if (strProperty.StartsWith(CUnitOperation.VFRAC))
                    {
                        VFRAC = ParseUtilty.GetTypeUnitValue(strProperty);
                        if (string.IsNullOrEmpty(VFRAC.Type.ToString()))
                        {
                            VFRAC.Type = "M";
                        }
                    }
                    else if (strProperty.StartsWith(CUnitOperation.TEMPERATURE))
                    {
                        // The TEMPERATURE keyword fills the property named TEMP.
                        TEMP = ParseUtilty.GetDoubleValue(strProperty);
                    }
                    else if (strProperty.StartsWith(CUnitOperation.DT))
                    {
                        DT = ParseUtilty.GetDoubleValue(strProperty);
                    }
                    else if (strProperty.StartsWith(CUnitOperation.LFEST))
                    {
                        LFEST = ParseUtilty.GetTypeUnitValue(strProperty);
                        if (string.IsNullOrEmpty(LFEST.Type.ToString()))
                        {
                            LFEST.Type = "M";
                        }
                    }
                    else if (strProperty.StartsWith(CUnitOperation.VFEST))
                    {
                        VFEST = ParseUtilty.GetTypeUnitValue(strProperty);
                        if (string.IsNullOrEmpty(VFEST.Type.ToString()))
                        {
                            VFEST.Type = "M";
                        }
                    }
                    else if (strProperty.StartsWith(CUnitOperation.RTEST))
                    {
                        RTEST = ParseUtilty.GetTypeUnitValue(strProperty);
                        // RTEST always gets basis "M", overwriting any basis parsed from the text.
                        RTEST.Type = "M";
                    }
                }
                catch (Exception)
                {
                    bParseError = true;
                }
            }
        }//ColumnReboiler

        /// <summary>
        /// Holds heat loss or gain given per tray, as tray-specific specs, or for the condenser,
        /// reboiler and column.
        /// </summary>
        public class ColumnHeatLossGain
        {
            public List<QSpecification> QSPEC
            {
                get;
                set;
            }

            public QColumn QCOLUMN
            {
                get;
                set;
            }

            public DoubleValue QTRAY
            {
                get;
                set;
            }

            public ColumnHeatLossGain()
            {
                QSPEC = new List<QSpecification>();
            }
            /// <summary>
            /// One source line fills one form, chosen by its leading keyword: QTRAY, QSPEC, or
            /// anything else for QCOLUMN. The other members stay at their defaults.
            /// </summary>
            public ColumnHeatLossGain(string sSource,ref bool bParseError)
            {
                try
                {
                    // Created inside the try but before any parsing, so QSPEC is never null after
                    // this constructor, even when parsing fails.
                    QSPEC = new List<QSpecification>();
                    //QTRAY=12.2 KCAL/SEC                              
                    //QSPEC 2,300 
                    //QCOLUMN QCOND=87 KKCAL/HR QREBO=300 BTU/HR  QCOL=12

                    if (sSource.StartsWith(CUnitOperation.QTRAY))
                    {
                        QTRAY = ParseUtilty.GetDoubleValue(sSource);
                    }
                    else if (sSource.StartsWith(CUnitOperation.QSPEC))
                    {
                        // The unit is taken from parentheses in the leading word, if there are
                        // any; otherwise every spec gets an empty unit.
                        string strHead = ParseUtilty.GetHead(sSource.Trim(), ' ');
                        string unit = string.Empty;
                        if (strHead.Contains("("))
                        {
                            unit = ParseUtilty.GetParentheses(strHead);
                        }
                        // The text after the leading word is split on slashes into "tray,value"
                        // entries. For example, "QSPEC(KCAL/HR) 2,300/5,120" gives two specs: tray
                        // 2 with 300 and tray 5 with 120, both in KCAL/HR.
                        string[] vs = ParseUtilty.CutBySlash(ParseUtilty.RemoveHead(sSource, ' '));
                        foreach (string q in vs)
                        {
                            // QSpecification throws on a malformed entry. The catch below sets
                            // bParseError, and the specs added before that entry remain in QSPEC.
                            QSpecification spec = new QSpecification(q, unit);
                            QSPEC.Add(spec);
                        }
                    }
                    else
                    {
                        // The leading word is dropped, and the remaining keyword pieces go to
                        // QColumn.
                        string strC = ParseUtilty.RemoveHead(sSource, ' ');
                        QCOLUMN = new QColumn(strC);
                    }
                }
                catch (Exception)
                {
                    bParseError = true;
                }
            }
        }//ColumnHeatLossGain

        /// <summary>
        /// One heat specification: a tray number and its heat value with a unit.
        /// </summary>
        public class QSpecification
        {
            public int TrayNumber
            {
                get;
                set;
            }

            public DoubleValue QValue
            {
                get;
                set;
            }

            public QSpecification()
            {

            }
            /// <summary>
            /// Reads "tray,value" and applies the given unit; for example, "2,300" gives tray 2 and
            /// 300. It has no catch, so a missing value or non-numeric text throws to the caller.
            /// </summary>
            public QSpecification(string sSource, string unit)
            {
                string[] vs = ParseUtilty.CutByComma(sSource);
                TrayNumber = int.Parse(vs[0].Trim());
                QValue = new DoubleValue(unit, double.Parse(vs[1].Trim()));
            }
        }//QSpecification

        public partial class QColumn
        {
            public DoubleValue QCondenser
            {
                get;
                set;
            }

            public DoubleValue QReboiler
            {
                get;
                set;
            }

            public DoubleValue QCOL
            {
                get;
                set;
            }

            public QColumn()
            {

            }
            /// <summary>
            /// The QCOND, QREBO and QCOL markers split the text, and each piece goes to this
            /// partial class's one-argument SetValue. Unlike the other parsers, this constructor
            /// takes no bParseError argument.
            /// </summary>
            public QColumn(string sSource)
            {
                //QCONDENSER

                List<string> list = new List<string>();
                list.Add(CUnitOperation.QCOND);
                list.Add(CUnitOperation.QREBO);
                list.Add(CUnitOperation.QCOL);

                List<PropertyPair> pairs;
                pairs = ParseUtilty.GetPropertySplit(list, sSource);
                foreach (PropertyPair pair in pairs)
                {
                    SetValue(pair.Content);
                }
            }
        }//QColumn
    }//P2RigorousDistillation
}//P2Objects
