/*
 * Reads a DEPRESSURE utility block from keyword-based input text into typed settings, then turns
 * those settings into a HYSYS depressuring unit. The constructor passes the parsed block to
 * SetValue. SetValue walks each child line, matches its upper-cased leading keyword, and either
 * stores the value or hands the line to the nested Vessel, Operation, Reliefvalve or Heat parser.
 * Convert2HYSYSObj runs later on the filled instance. It maps the supported settings onto a
 * HYSYSDerpessureUtility, records the others as notes, and adds a reference stream when a relief
 * pressure is given. Any setting the target cannot represent clears a continue flag, and the
 * method then returns an empty array instead of the utility.
 */
using System;
namespace P2Objects
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using Common;
    using HYSYSObjects;

    /// <summary>
    /// Holds one parsed DEPRESSURE block. The sub-block and list properties stay null until a
    /// matching keyword line is read, so conversion checks each one for null before using it.
    /// </summary>
    public class P2DEPRESSUREUtility : P2UnitOperationBase
    {
        /// <summary>
        /// Value read from the MAKEUP line. When it is non-empty, conversion passes it on unchanged
        /// as the make-up stream name.
        /// </summary>
        public string MAKEUP { get; set; }

        /// <summary>
        /// Set only when a VESSEL line is present. When it is null, conversion skips all vessel
        /// geometry and vessel notes.
        /// </summary>
        public Vessel VESSEL { get; set; }

        /// <summary>
        /// Set only when an OPERATION line is present. When it is null, conversion writes none of
        /// the operation notes, including the ones that would otherwise always appear.
        /// </summary>
        public Operation OPERATION { get; set; }

        /// <summary>
        /// Set only when a RELIEFVALVE line is present. When it is null, the target's valve
        /// parameters are left as they are.
        /// </summary>
        public Reliefvalve RELIEFVALVE { get; set; }

        /// <summary>
        /// Set only when a HEAT line is present. When it is null, the heat-model checks that can
        /// stop conversion are skipped entirely.
        /// </summary>
        public Heat HEAT { get; set; }

        /// <summary>
        /// Tokens of the whole upper-cased PLOT line, keyword included, split on spaces or commas.
        /// </summary>
        public List<string> PLOT { get; set; }

        /// <summary>
        /// The whole upper-cased PRINT line, keyword included. Any non-empty value becomes one
        /// not-converted note.
        /// </summary>
        public string PRINT { get; set; }

        /// <summary>
        /// One DEFINE per DEFINE line, in input order. The list is created on first use, so it
        /// stays null when no DEFINE line appears.
        /// </summary>
        public List<DEFINE> DEFINEs { get; set; }

        /// <summary>
        /// When set, each entry is written as its own not-converted note during conversion.
        /// </summary>
        public List<string> DEFINEstrs { get; set; }

        /// <summary>
        /// Converted stream names from the most recent PRODUCT line. During conversion their
        /// presence only adds a single not-converted note.
        /// </summary>
        public List<string> PRODUCT { get; set; }

        #region 构造函数

        /// <summary>
        /// Leaves every setting at its field default. It does no parsing and does not register in
        /// g_Map.
        /// </summary>
        public P2DEPRESSUREUtility()
        {
        }

        /// <summary>
        /// Parses the block and registers this instance in g_Map under the UTILITY prefix followed
        /// by UID. Exceptions from parsing or registration are caught and logged with the ParseUO
        /// message and are not rethrown, so the caller may get a partly filled object. The finally
        /// block logs the same message again whenever bMappingError was set.
        /// </summary>
        public P2DEPRESSUREUtility(P2BaseObject obj)
        {
            try
            {
                UnitConverter.GetHysysValue(UnitClassEnum.LENGTH, new DoubleValue(string.Empty, 1));
                // SetValue runs before registration so that the key uses whatever UID the header
                // parsing produced. Swapping the two lines would register the object under a
                // different key.
                this.SetValue(obj);
                P2BaseObject.g_Map.Add(CUnitOperation.UTILITY + this.UID, this);
            }
            catch (Exception e)
            {
                DebugPrint.OutputDebugString(DebugLevel.P2, WarningLevel.Red, string.Format(P2Globalization.GetString("ParseUO"), "DEPRESSURE", this.UID));
            }
            finally
            {
                if (this.bMappingError)
                {
                    DebugPrint.OutputDebugString(DebugLevel.P2, WarningLevel.Red, string.Format(P2Globalization.GetString("ParseUO"), "DEPRESSURE", this.UID));
                }
            }
        }

        #endregion
        #region 赋值部分

        /// <summary>
        /// 给这个对象具体的块内容的赋值
        /// </summary>
        /// <param name="obj">传入的对象</param>
        private void SetValue(P2BaseObject obj)
        {
            // P2Paragraphy collects the raw text of the header and of every child line, each
            // followed by a newline. Conversion attaches it as the first note on the target
            // object.
            this.P2Paragraphy = obj.ToString() + "\n";
            // The header's leading keyword is cut off at the first space, and the trimmed rest
            // goes to SetHeadData.
            string st = ParseUtilty.RemoveHead(obj.Name, ' ').Trim();
            this.SetHeadData(st);
            // Each child has its own try block. A failure only sets bParsingError and the loop
            // moves on, so one bad line does not discard the settings read from the other lines.
            foreach (P2BaseObject temp in obj.Children)
            {
                try
                {
                    this.P2Paragraphy += temp.ToString() + "\n";
                    // Keywords are matched by prefix against the upper-cased line, so every value
                    // taken from it, including names and the PRINT text, is upper-cased as well.
                    string s = temp.Name.ToUpper();
                    // This branch has no continue, so after METHOD is stored the same line is
                    // still tested against the keyword checks below.
                    if (s.StartsWith(CUnitOperation.METHOD))
                    {
                        s = ParseUtilty.RemoveHead(s, ' ').Trim();
                        this.METHOD = ParseUtilty.GetStringValue(s);
                    }

                    if (s.StartsWith(CUnitOperation.MAKEUP))
                    {
                        s = ParseUtilty.RemoveHead(s, ' ').Trim();
                        this.MAKEUP = ParseUtilty.GetStringValue(s);
                        continue;
                    }

                    // A later FEED line replaces the list from an earlier one rather than adding
                    // to it. Each name is trimmed, passed to NameHelper.NotesName, and then
                    // replaced by the NameHelper.ConvertName result, which is the name conversion
                    // uses.
                    if (s.StartsWith(CUnitOperation.FEED))
                    {
                        this.FEED = new List<string>();
                        var sFeeds = ParseUtilty.RemoveHead(s, ' ');
                        foreach (var item in ParseUtilty.CutBySpaceOrComma(sFeeds))
                        {
                            var sName = item.Trim();
                            NameHelper.NotesName(sName, true);
                            sName = NameHelper.ConvertName(sName, true);
                            this.FEED.Add(sName);
                        }
                        continue;
                    }

                    // Handled like FEED. A repeated PRODUCT line replaces the earlier list, and
                    // each name is converted before it is stored.
                    if (s.StartsWith(CUnitOperation.PRODUCT))
                    {
                        this.PRODUCT = new List<string>();
                        var sPRODUCTs = ParseUtilty.RemoveHead(s, ' ');
                        foreach (var item in ParseUtilty.CutBySpaceOrComma(sPRODUCTs))
                        {
                            var sName = item.Trim();
                            NameHelper.NotesName(sName, true);
                            sName = NameHelper.ConvertName(sName, true);
                            this.PRODUCT.Add(sName);
                        }
                        continue;
                    }

                    // The four sub-block parsers receive the child object itself and strip the
                    // keyword from its name themselves. A repeated sub-block keyword replaces the
                    // earlier instance completely, not just the values it mentions.
                    if (s.StartsWith(CUnitOperation.VESSEL))
                    {
                        this.VESSEL = new Vessel(temp);
                        continue;
                    }

                    if (s.StartsWith(CUnitOperation.OPERATION))
                    {
                        this.OPERATION = new Operation(temp);
                        continue;
                    }

                    if (s.StartsWith(CUnitOperation.RELIEFVALVE))
                    {
                        this.RELIEFVALVE = new Reliefvalve(temp);
                        continue;
                    }

                    if (s.StartsWith(CUnitOperation.HEAT))
                    {
                        this.HEAT = new Heat(temp);
                        continue;
                    }

                    if (s.StartsWith(CUnitOperation.PRINT))
                    {
                        this.PRINT = s;
                        continue;
                    }
                    // Splits the whole line rather than the text after the keyword. A null result
                    // leaves any earlier PLOT list in place.
                    if (s.StartsWith(CUnitOperation.PLOT))
                    {
                        var strs = ParseUtilty.CutBySpaceOrComma(s);//修复 PLOT POINT点被处理成 textmodel
                        if (strs != null)
                        {
                            this.PLOT = strs.ToList();
                        }
                        continue;
                    }
                    // DEFINE lines accumulate rather than replace each other. Each DEFINE gets the
                    // text after the keyword plus the unit type and this unit's UID, which is why
                    // the header is processed before the children.
                    if (s.StartsWith(CUnitOperation.DEFINE))
                    {
                        var arraydatas = ParseUtilty.RemoveHead(s, ' ').Trim();
                        if (this.DEFINEs == null)
                        {
                            this.DEFINEs = new List<DEFINE>();
                        }

                        DEFINE a = new DEFINE(arraydatas, "DEPRESSURE", this.UID);
                        this.DEFINEs.Add(a);
                    }
                }
                catch (Exception e)
                {
                    this.bParsingError = true;
                }
            }
        }
        #endregion
        /// <summary>
        /// Settings of the vessel sub-block. The nullable values stay null when their keyword is
        /// absent. Conversion relies on that to choose between the vertical, horizontal and
        /// unsupported vessel shapes.
        /// </summary>
        public class Vessel
        {
            public DoubleValue VOLUME { get; set; }

            public DoubleValue WEIGHT { get; set; }

            public DoubleValue CP { get; set; }

            /// <summary>
            /// Filled by either HOLDUP or CHARGE, whichever comes later in the text. A value parsed
            /// without a type is given type M.
            /// </summary>
            public TypeUnitValue HOLDUP { get; set; }

            public bool IsSPHERICAL { get; set; }

            public DoubleValue DIAMETER { get; set; }

            /// <summary>
            /// Defaults to 1, so a converted diameter is left unscaled when VOLFACTOR is not given.
            /// </summary>
            private double _VOLFACTOR = 1;

            public double VOLFACTOR
            {
                get { return _VOLFACTOR; }
                set { _VOLFACTOR = value; }
            }

            public DoubleValue LIQHEIGHT { get; set; }

            public DoubleValue HORIZONTAL { get; set; }

            public DoubleValue VERTICAL { get; set; }

            public Vessel(P2BaseObject obj)
            {
                string a = ParseUtilty.RemoveHead(obj.Name, ' ');
                this.SetValue(a.Trim());
            }

            /// <summary>
            /// GetPropertySplit cuts the upper-cased text at the listed keywords, and each piece's
            /// Content is then matched by prefix in the order of the tests below. When only one
            /// piece comes back, it is cut again at commas so that comma-separated settings are
            /// still separated. Each piece has its own try block: a piece that fails to parse is
            /// dropped silently, and its property keeps its earlier value or default.
            /// </summary>
            public void SetValue(string sSource)
            {
                var lis = ParseUtilty.GetPropertySplit(new List<string> { CUnitOperation.VOLUME, CUnitOperation.WEIGHT, CUnitOperation.CP, CUnitOperation.HOLDUP, CUnitOperation.SPHERICAL, CUnitOperation.DIAMETER, CUnitOperation.VOLFACTOR, CUnitOperation.LIQHEIGHT, CUnitOperation.HORIZONTAL, CUnitOperation.VERTICAL, CUnitOperation.CHARGE }, sSource.ToUpper());
                List<string> ls = new List<string>();
                foreach (var item in lis)
                {
                    ls.Add(item.Content);
                }
                var ss = ls.ToArray();
                if (ss != null && ss.Length == 1)
                {
                    ss = ParseUtilty.CutByComma(ss[0]);
                }
                if (ss != null && ss.Length > 0)
                {
                    for (int i = 0; i < ss.Length; i++)
                    {
                        try
                        {
                            if (ss[i].StartsWith(CUnitOperation.VOLUME))
                            {
                                this.VOLUME = ParseUtilty.GetDoubleValue(ss[i]);
                                continue;
                            }

                            if (ss[i].StartsWith(CUnitOperation.WEIGHT))
                            {
                                this.WEIGHT = ParseUtilty.GetDoubleValue(ss[i]);
                                continue;
                            }

                            if (ss[i].StartsWith(CUnitOperation.CP))
                            {
                                this.CP = ParseUtilty.GetDoubleValue(ss[i]);
                                continue;
                            }

                            // For example, a HOLDUP value read with no type ends up with Type "M".
                            // When GetTypeUnitValue returns null, HOLDUP is simply left null.
                            if (ss[i].StartsWith(CUnitOperation.HOLDUP))
                            {
                                this.HOLDUP = ParseUtilty.GetTypeUnitValue(ss[i]);
                                if (this.HOLDUP != null)
                                {
                                    if (string.IsNullOrEmpty(this.HOLDUP.Type))
                                    {
                                        this.HOLDUP.Type = "M";
                                    }
                                }

                                continue;
                            }

                            // Only the keyword is checked here. Any value written after SPHERICAL
                            // is ignored.
                            if (ss[i].StartsWith(CUnitOperation.SPHERICAL))
                            {
                                this.IsSPHERICAL = true;
                                continue;
                            }
                            if (ss[i].StartsWith(CUnitOperation.DIAMETER))
                            {
                                this.DIAMETER = ParseUtilty.GetDoubleValue(ss[i]);
                                continue;
                            }

                            // Fills the same HOLDUP property with the same type default. A later
                            // CHARGE therefore overrides an earlier HOLDUP, and a later HOLDUP
                            // overrides an earlier CHARGE.
                            if (ss[i].StartsWith(CUnitOperation.CHARGE))
                            {
                                this.HOLDUP = ParseUtilty.GetTypeUnitValue(ss[i]);
                                if (this.HOLDUP != null)
                                {
                                    if (string.IsNullOrEmpty(this.HOLDUP.Type))
                                    {
                                        this.HOLDUP.Type = "M";
                                    }
                                }

                                continue;
                            }

                            if (ss[i].StartsWith(CUnitOperation.VOLFACTOR))
                            {
                                // Only the numeric part is kept, so any unit written with
                                // VOLFACTOR is dropped.
                                this.VOLFACTOR = ParseUtilty.GetDoubleValue(ss[i]).Value;
                                continue;
                            }

                            if (ss[i].StartsWith(CUnitOperation.LIQHEIGHT))
                            {
                                this.LIQHEIGHT = ParseUtilty.GetDoubleValue(ss[i]);
                                continue;
                            }

                            if (ss[i].StartsWith(CUnitOperation.HORIZONTAL))
                            {
                                this.HORIZONTAL = ParseUtilty.GetDoubleValue(ss[i]);
                                continue;
                            }

                            if (ss[i].StartsWith(CUnitOperation.VERTICAL))
                            {
                                this.VERTICAL = ParseUtilty.GetDoubleValue(ss[i]);
                                continue;
                            }
                        }
                        catch (Exception ex)
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Settings of the operation sub-block. Several fields start with defaults: RELIEFTIME
        /// zero, VTOL 1e-5, MAXSTEPS 100, POPT SEMI, CSTEP TOTAL and CSIZE 0.04. These stay in
        /// place when the keyword is missing or is given without '='.
        /// </summary>
        public class Operation
        {
            public DoubleValue PFINAL { get; set; }

            public DoubleValue FINALTIME { get; set; }

            public DoubleValue DTIME { get; set; }

            public DoubleValue STEPTIME { get; set; }

            public DoubleValue ISENTROPIC { get; set; }

            /// <summary>
            /// Starts as a non-null zero value, so conversion writes a RELIEFTIME note even when no
            /// RELIEFTIME was read.
            /// </summary>
            private DoubleValue _RELIEFTIME = new DoubleValue(string.Empty, 0);

            public DoubleValue RELIEFTIME
            {
                get { return _RELIEFTIME; }
                set { _RELIEFTIME = value; }
            }

            public DoubleValue PRELIEF { get; set; }

            /// <summary>
            /// Non-zero by default, so the VTOL note is written unless the input explicitly sets
            /// VTOL to 0.
            /// </summary>
            private double _VTOL = 1e-5;

            public double VTOL
            {
                get { return _VTOL; }
                set { _VTOL = value; }
            }

            public string XOPTION { get; set; }

            /// <summary>
            /// Non-zero by default, so the MAXSTEPS note is written unless the input explicitly
            /// sets MAXSTEPS to 0.
            /// </summary>
            private int _MAXSTEPS = 100;
            public int MAXSTEPS
            {
                get { return _MAXSTEPS; }
                set { _MAXSTEPS = value; }
            }

            private string _POPT = "SEMI";

            public string POPT
            {
                get { return _POPT; }
                set { _POPT = value; }
            }

            private string _CSTEP = "TOTAL";

            public string CSTEP
            {
                get { return _CSTEP; }
                set { _CSTEP = value; }
            }

            /// <summary>
            /// Kept as a plain number; any unit given with CSIZE is not retained.
            /// </summary>
            private double _CSIZE = 0.04;

            public double CSIZE
            {
                get { return _CSIZE; }
                set { _CSIZE = value; }
            }

            public Operation(P2BaseObject obj)
            {
                string a = ParseUtilty.RemoveHead(obj.Name, ' ');
                this.SetValue(a.Trim());
            }

            /// <summary>
            /// Splits the text the same way as Vessel.SetValue but has no comma fallback, so a
            /// single piece is matched exactly as returned.
            /// </summary>
            public void SetValue(string sSource)
            {
                var lis = ParseUtilty.GetPropertySplit(new List<string> { CUnitOperation.PFINAL, CUnitOperation.FINALTIME, CUnitOperation.DTIME, CUnitOperation.STEPTIME, CUnitOperation.ISENTROPIC, CUnitOperation.RELIEFTIME, CUnitOperation.PRELIEF, CUnitOperation.VTOL, CUnitOperation.XOPTION, CUnitOperation.MAXSTEPS, CUnitOperation.POPT, CUnitOperation.CSTEP, CUnitOperation.CSIZE }, sSource.ToUpper());
                List<string> ls = new List<string>();
                foreach (var item in lis)
                {
                    ls.Add(item.Content);
                }
                var ss = ls.ToArray();
                if (ss != null && ss.Length > 0)
                {
                    for (int i = 0; i < ss.Length; i++)
                    {
                        try
                        {
                            if (ss[i].StartsWith(CUnitOperation.PFINAL))
                            {
                                this.PFINAL = ParseUtilty.GetDoubleValue(ss[i]);
                                continue;
                            }

                            if (ss[i].StartsWith(CUnitOperation.FINALTIME))
                            {
                                this.FINALTIME = ParseUtilty.GetDoubleValue(ss[i]);
                                continue;
                            }

                            if (ss[i].StartsWith(CUnitOperation.DTIME))
                            {
                                this.DTIME = ParseUtilty.GetDoubleValue(ss[i]);
                                continue;
                            }

                            if (ss[i].StartsWith(CUnitOperation.STEPTIME))
                            {
                                this.STEPTIME = ParseUtilty.GetDoubleValue(ss[i]);
                                continue;
                            }

                            if (ss[i].StartsWith(CUnitOperation.ISENTROPIC))
                            {
                                this.ISENTROPIC = ParseUtilty.GetDoubleValue(ss[i]);
                                continue;
                            }

                            // From RELIEFTIME onward, a keyword takes a value only when its piece
                            // contains '='. A bare keyword leaves the default untouched.
                            if (ss[i].StartsWith(CUnitOperation.RELIEFTIME))
                            {
                                if (ss[i].Contains('='))
                                {
                                    this.RELIEFTIME = ParseUtilty.GetDoubleValue(ss[i]);
                                }

                                continue;
                            }

                            if (ss[i].StartsWith(CUnitOperation.PRELIEF))
                            {
                                this.PRELIEF = ParseUtilty.GetDoubleValue(ss[i]);
                                continue;
                            }

                            if (ss[i].StartsWith(CUnitOperation.VTOL))
                            {
                                if (ss[i].Contains('='))
                                {
                                    this.VTOL = ParseUtilty.GetDoubleValue(ss[i]).Value;
                                }

                                continue;
                            }

                            if (ss[i].StartsWith(CUnitOperation.XOPTION))
                            {
                                if (ss[i].Contains('='))
                                {
                                    this.XOPTION = ParseUtilty.GetStringValue(ss[i]);
                                }

                                continue;
                            }

                            if (ss[i].StartsWith(CUnitOperation.MAXSTEPS))
                            {
                                if (ss[i].Contains('='))
                                {
                                    // The parsed double is truncated toward zero by the int cast;
                                    // for example, 12.9 becomes 12 and -3.7 becomes -3.
                                    this.MAXSTEPS = (int)ParseUtilty.GetDoubleValue(ss[i]).Value;
                                }

                                continue;
                            }

                            if (ss[i].StartsWith(CUnitOperation.POPT))
                            {
                                if (ss[i].Contains('='))
                                {
                                    this.POPT = ParseUtilty.GetStringValue(ss[i]);
                                }

                                continue;
                            }
                            if (ss[i].StartsWith(CUnitOperation.CSTEP))
                            {
                                if (ss[i].Contains('='))
                                {
                                    this.CSTEP = ParseUtilty.GetStringValue(ss[i]);
                                }

                                continue;
                            }

                            if (ss[i].StartsWith(CUnitOperation.CSIZE))
                            {
                                if (ss[i].Contains('='))
                                {
                                    this.CSIZE = ParseUtilty.GetDoubleValue(ss[i]).Value;
                                }

                                continue;
                            }
                        }
                        catch (Exception ex)
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// MODEL defaults to SUPERSONIC and CF to 1. CONSTANT, CONC and CV default to 0, and
        /// conversion treats 0 as "not given".
        /// </summary>
        public class Reliefvalve
        {
            private string _MODEL = "SUPERSONIC";

            public string MODEL
            {
                get { return this._MODEL; }
                set { this._MODEL = value; }
            }

            public double CONSTANT { get; set; }

            public DoubleValue PBACK { get; set; }

            public double CONC { get; set; }

            public double CV { get; set; }

            private double _CF = 1;

            public double CF
            {
                get { return _CF; }
                set { _CF = value; }
            }

            public Reliefvalve(P2BaseObject obj)
            {
                string a = ParseUtilty.RemoveHead(obj.Name, ' ');
                this.SetValue(a.Trim());
            }

            public void SetValue(string sSource)
            {
                // Uses the same keyword split and prefix matching as the other sub-blocks. A piece
                // that fails to parse is skipped and its property keeps its default.
                var lis = ParseUtilty.GetPropertySplit(new List<string> { CUnitOperation.MODEL, CUnitOperation.CONSTANT, CUnitOperation.PBACK, CUnitOperation.CONC, CUnitOperation.CV, CUnitOperation.CF }, sSource.ToUpper());
                List<string> ls = new List<string>();
                foreach (var item in lis)
                {
                    ls.Add(item.Content);
                }
                var ss = ls.ToArray();
                if (ss != null && ss.Length > 0)
                {
                    for (int i = 0; i < ss.Length; i++)
                    {
                        try
                        {
                            if (ss[i].StartsWith(CUnitOperation.MODEL))
                            {
                                this.MODEL = ParseUtilty.GetStringValue(ss[i]);
                                continue;
                            }

                            if (ss[i].StartsWith(CUnitOperation.CONSTANT))
                            {
                                this.CONSTANT = ParseUtilty.GetDoubleValue(ss[i]).Value;
                                continue;
                            }

                            if (ss[i].StartsWith(CUnitOperation.PBACK))
                            {
                                this.PBACK = ParseUtilty.GetDoubleValue(ss[i]);
                                continue;
                            }

                            if (ss[i].StartsWith(CUnitOperation.CONC))
                            {
                                // CONC and CV keep only the number from a typed value; its type
                                // and unit are discarded.
                                this.CONC = ParseUtilty.GetTypeUnitValue(ss[i]).Value;
                                continue;
                            }

                            if (ss[i].StartsWith(CUnitOperation.CV))
                            {
                                this.CV = ParseUtilty.GetTypeUnitValue(ss[i]).Value;
                                continue;
                            }

                            // CF changes only when written with '=', so a bare CF keyword keeps
                            // the default of 1.
                            if (ss[i].StartsWith(CUnitOperation.CF))
                            {
                                if (ss[i].Contains('='))
                                {
                                    this.CF = ParseUtilty.GetDoubleValue(ss[i]).Value;
                                }

                                continue;
                            }
                        }
                        catch (Exception ex)
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Settings of the heat sub-block. MODEL defaults to USER, and QFAC, AFAC and HTCFAC
        /// default to 1.
        /// </summary>
        public class Heat
        {
            /// <summary>
            /// The untrimmed name text, keyword included. It is stored after SetValue has parsed
            /// the trimmed remainder.
            /// </summary>
            public string HeatP2String { get; set; }

            private string _MODEL = "USER";

            public string MODEL
            {
                get { return this._MODEL; }
                set { this._MODEL = value; }
            }

            /// <summary>
            /// Numbers read from the DATA value. A token that does not parse as a double is stored
            /// as 0 by TryParse; for example, 1,X,3 gives 1, 0, 3.
            /// </summary>
            public List<double> DATA { get; set; }

            private double _QFAC = 1;

            public double QFAC
            {
                get { return _QFAC; }
                set { _QFAC = value; }
            }

            public DoubleValue IWAREA { get; set; }

            private double _AFAC = 1;

            public double AFAC
            {
                get { return _AFAC; }
                set { _AFAC = value; }
            }

            public DoubleValue HTAREA { get; set; }

            private double _HTCFAC = 1;

            public double HTCFAC
            {
                get { return _HTCFAC; }
                set { _HTCFAC = value; }
            }

            public DoubleValue HTC { get; set; }

            public DoubleValue HTCVAP { get; set; }

            public DoubleValue HTCLIQ { get; set; }

            public Heat(P2BaseObject obj)
            {
                string a = ParseUtilty.RemoveHead(obj.Name, ' ');
                this.SetValue(a.Trim());
                this.HeatP2String = obj.Name;
            }

            public void SetValue(string sSource)
            {
                var lis = ParseUtilty.GetPropertySplit(new List<string> { CUnitOperation.MODEL, CUnitOperation.DATA, CUnitOperation.QFAC, CUnitOperation.IWAREA, CUnitOperation.AFAC, CUnitOperation.HTAREA, CUnitOperation.HTCFAC, CUnitOperation.HTC, CUnitOperation.HTCVAP, CUnitOperation.HTCLIQ }, sSource.ToUpper());
                List<string> ls = new List<string>();
                foreach (var item in lis)
                {
                    ls.Add(item.Content);
                }
                var ss = ls.ToArray();
                if (ss != null && ss.Length > 0)
                {
                    for (int i = 0; i < ss.Length; i++)
                    {
                        try
                        {
                            if (ss[i].StartsWith(CUnitOperation.MODEL))
                            {
                                this.MODEL = ParseUtilty.GetStringValue(ss[i]);
                                continue;
                            }

                            if (ss[i].StartsWith(CUnitOperation.DATA))
                            {
                                // DATA is rebuilt from scratch only when its value is non-empty.
                                // An empty DATA value leaves any earlier list in place.
                                string sqqqq = ParseUtilty.GetStringValue(ss[i]);
                                if (!string.IsNullOrEmpty(sqqqq))
                                {
                                    List<string> ps = ParseUtilty.CutBySpaceOrComma(sqqqq).ToList();
                                    this.DATA = new List<double>();
                                    foreach (var item in ps)
                                    {
                                        double data;
                                        double.TryParse(item, out data);
                                        this.DATA.Add(data);
                                    }
                                }

                                continue;
                            }

                            if (ss[i].StartsWith(CUnitOperation.QFAC))
                            {
                                if (ss[i].Contains('='))
                                {
                                    this.QFAC = ParseUtilty.GetDoubleValue(ss[i]).Value;
                                }

                                continue;
                            }

                            if (ss[i].StartsWith(CUnitOperation.IWAREA))
                            {
                                this.IWAREA = ParseUtilty.GetDoubleValue(ss[i]);
                                continue;
                            }

                            if (ss[i].StartsWith(CUnitOperation.AFAC))
                            {
                                if (ss[i].Contains('='))
                                {
                                    // AFAC and HTCFAC keep only the number of a typed value. AFAC
                                    // needs '=', while HTCFAC is parsed whether or not '=' is
                                    // present.
                                    this.AFAC = ParseUtilty.GetTypeUnitValue(ss[i]).Value;
                                }

                                continue;
                            }

                            if (ss[i].StartsWith(CUnitOperation.HTAREA))
                            {
                                this.HTAREA = ParseUtilty.GetDoubleValue(ss[i]);
                                continue;
                            }

                            if (ss[i].StartsWith(CUnitOperation.HTCFAC))
                            {
                                this.HTCFAC = ParseUtilty.GetTypeUnitValue(ss[i]).Value;
                                continue;
                            }

                            if (ss[i].StartsWith(CUnitOperation.HTCVAP))
                            {
                                this.HTCVAP = ParseUtilty.GetDoubleValue(ss[i]);
                                continue;
                            }

                            if (ss[i].StartsWith(CUnitOperation.HTCLIQ))
                            {
                                this.HTCLIQ = ParseUtilty.GetDoubleValue(ss[i]);
                                continue;
                            }

                            // HTC is a prefix of HTCFAC, HTCVAP and HTCLIQ, so it is tested after
                            // them.
                            if (ss[i].StartsWith(CUnitOperation.HTC))
                            {
                                this.HTC = ParseUtilty.GetDoubleValue(ss[i]);
                                continue;
                            }
                        }
                        catch (Exception ex)
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the HYSYS depressuring object from the parsed settings and returns it, followed
        /// by the reference stream when one was created. Mapped settings go into the target's own
        /// properties. Settings that are recognised but not mapped become ConvertNotes entries
        /// marked WasNotConverted. Any exception is logged with the ConvertUO message and results
        /// in an empty array.
        /// </summary>
        public override HYSYSBaseObject[] Convert2HYSYSObj()
        {
            List<HYSYSBaseObject> hList = new List<HYSYSBaseObject>();

            try
            {
                // Cleared by any setting the target cannot represent. The target is still filled
                // and annotated but is left out of the result.
                bool bContinue = true;

                HYSYSDerpessureUtility derpesssure = new HYSYSDerpessureUtility();
                // The target UID joins this unit's UID and name with an underscore.
                derpesssure.UID = this.UID + "_" + this.Name;
                // The raw block text collected during parsing is the first note, ahead of all the
                // per-setting notes.
                derpesssure.ConvertNotes.Add(this.P2Paragraphy);

                // Only the first feed is carried over, and this throws when FEED was never read.
                // The outer catch then logs the unit as not converted and an empty array is
                // returned.
                derpesssure.Feed = this.FEED[0];//multiple cause error
                // With several feeds, a note names the single feed that was kept.
                if (IsMultipleFeed)
                {
                    derpesssure.ConvertNotes.Add(string.Format(P2Globalization.GetString("Utility_OnlyStreamInletStream"), this.FEED[0]));
                }
                
                if (!string.IsNullOrEmpty(this.MAKEUP))
                {
                    derpesssure.MakeUpStringName = this.MAKEUP;
                }

                if (this.PRODUCT != null && this.PRODUCT.Count > 0)
                {
                    derpesssure.ConvertNotes.Add(string.Format("PRODUCT {0}", P2Globalization.GetString("WasNotConverted")));
                }

                // VERTICAL is checked before HORIZONTAL, so a vessel with both is treated as
                // vertical. A vessel described only by VOLUME, or only as SPHERICAL, stops the
                // conversion. A vessel with none of these keeps no geometry, and conversion goes
                // on.
                if (this.VESSEL != null)
                {
                    if (this.VESSEL.VERTICAL != null)
                    {
                        derpesssure.Height = UnitConverter.GetHysysValue(UnitClassEnum.LENGTH, this.VESSEL.VERTICAL);
                        derpesssure.Diameter = UnitConverter.GetHysysValue(UnitClassEnum.LENGTH, this.VESSEL.DIAMETER);
                        // The diameter after unit conversion is scaled by VOLFACTOR; for example,
                        // a converted 2 with VOLFACTOR 1.5 becomes 3.
                        derpesssure.Diameter.Value = derpesssure.Diameter.Value * this.VESSEL.VOLFACTOR;
                        derpesssure.IsVertical = true;
                    }
                    else if (this.VESSEL.HORIZONTAL != null)
                    {
                        derpesssure.Height = UnitConverter.GetHysysValue(UnitClassEnum.LENGTH, this.VESSEL.HORIZONTAL);
                        derpesssure.Diameter = UnitConverter.GetHysysValue(UnitClassEnum.LENGTH, this.VESSEL.DIAMETER);
                        derpesssure.Diameter.Value = derpesssure.Diameter.Value * this.VESSEL.VOLFACTOR;
                        derpesssure.IsVertical = false;
                    }
                    else if (this.VESSEL.VOLUME != null)
                    {
                        string s = string.Format("DEPRESSURE {0} {1}", this.UID, P2Globalization.GetString("WasNotConverted"));
                        DebugPrint.OutputDebugString(DebugLevel.Simulator, WarningLevel.Yellow, s);
                        bContinue = false;
                    }
                    else if (this.VESSEL.IsSPHERICAL == true)
                    {
                        string s = string.Format("DEPRESSURE {0} {1}", this.UID, P2Globalization.GetString("WasNotConverted"));
                        DebugPrint.OutputDebugString(DebugLevel.Simulator, WarningLevel.Yellow, s);
                        bContinue = false;
                    }

                    // LIQHEIGHT, CP and WEIGHT are only reported as notes, each showing its value
                    // and unit after conversion.
                    if (this.VESSEL.LIQHEIGHT != null)
                    {
                        DoubleValue dd = UnitConverter.GetHysysValue(UnitClassEnum.LENGTH, this.VESSEL.LIQHEIGHT);
                        derpesssure.ConvertNotes.Add(string.Format("LIQHEIGHT ={0}{1}  {2}", dd.Value, dd.Unit, P2Globalization.GetString("WasNotConverted")));
                    }

                    if (this.VESSEL.CP != null)
                    {
                        DoubleValue dd = UnitConverter.GetHysysValue(UnitClassEnum.LENGTH, this.VESSEL.CP);
                        derpesssure.ConvertNotes.Add(string.Format("CP ={0}{1} {2}", dd.Value, dd.Unit, P2Globalization.GetString("WasNotConverted")));
                    }

                    if (this.VESSEL.WEIGHT != null)
                    {
                        DoubleValue dd = UnitConverter.GetHysysValue(UnitClassEnum.MASS, this.VESSEL.WEIGHT);
                        derpesssure.ConvertNotes.Add(string.Format("WEIGHT ={0}{1}  {2}", dd.Value, dd.Unit, P2Globalization.GetString("WasNotConverted")));
                    }
                }

                #region OPERATION

                // Stays null unless PRELIEF is given. When set, it is returned as the second array
                // entry, after the utility.
                HYSYSStream mStream = null;
                if (this.OPERATION != null)
                {
                    if (this.OPERATION.PFINAL != null)
                    {
                        DoubleValue dd = UnitConverter.GetHysysValue(UnitClassEnum.PRESSURE, this.OPERATION.PFINAL);
                        derpesssure.ConvertNotes.Add(string.Format("OPERATION PFINAL ={0}{1} {2}", dd.Value, dd.Unit, P2Globalization.GetString("WasNotConverted")));
                    }

                    if (this.OPERATION.DTIME != null)
                    {
                        DoubleValue dd = UnitConverter.GetHysysValue(UnitClassEnum.TIME, this.OPERATION.DTIME);
                        derpesssure.ConvertNotes.Add(string.Format("OPERATION DTIME ={0}{1} {2}", dd.Value, dd.Unit, P2Globalization.GetString("WasNotConverted")));
                    }

                    // STEPTIME and FINALTIME are the only operation values mapped, becoming the
                    // time step size and the depressuring time. Every other operation value only
                    // produces a note.
                    if (this.OPERATION.STEPTIME != null)
                    {
                        DoubleValue dd = UnitConverter.GetHysysValue(UnitClassEnum.TIME, this.OPERATION.STEPTIME);
                        derpesssure.OperationConditions.TimeStepSize = dd;
                    }

                    if (this.OPERATION.FINALTIME != null)
                    {
                        DoubleValue dd = UnitConverter.GetHysysValue(UnitClassEnum.TIME, this.OPERATION.FINALTIME);
                        derpesssure.OperationConditions.DepressuringTime = dd;
                    }

                    if (this.OPERATION.ISENTROPIC != null)
                    {
                        derpesssure.ConvertNotes.Add(string.Format("OPERATION ISENTROPIC  {0}", P2Globalization.GetString("WasNotConverted")));
                    }

                    if (this.OPERATION.RELIEFTIME != null)
                    {
                        DoubleValue dd = UnitConverter.GetHysysValue(UnitClassEnum.TIME, this.OPERATION.RELIEFTIME);
                        derpesssure.ConvertNotes.Add(string.Format("OPERATION RELIEFTIME ={0}{1} {2}", dd.Value, dd.Unit, P2Globalization.GetString("WasNotConverted")));
                    }

                    // The relief pressure is carried by a new stream that refers to the first feed
                    // and takes PRELIEF as its pressure. The utility's feed is then switched to
                    // this stream, replacing the value set from FEED above.
                    if (this.OPERATION.PRELIEF != null)
                    {
                        DoubleValue dd = UnitConverter.GetHysysValue(UnitClassEnum.PRESSURE, this.OPERATION.PRELIEF);
                        mStream = new HYSYSStream();
                        mStream.Pressure = dd;
                        mStream.RefStream = this.FEED[0];
                        mStream.Stream = NameHelper.CreateName(true, "_Ref_" + this.FEED[0]);
                        derpesssure.Feed = mStream.Stream;
                    }

                    if (this.OPERATION.VTOL != 0)
                    {
                        derpesssure.ConvertNotes.Add(string.Format("OPERATION VTOL ={0} {1}", this.OPERATION.VTOL, P2Globalization.GetString("WasNotConverted")));
                    }

                    // The XOPTION and CSIZE notes are written whenever an OPERATION block exists,
                    // even when they hold a null or default value.
                    derpesssure.ConvertNotes.Add(string.Format("OPERATION XOPTION ={0} {1}", this.OPERATION.XOPTION, P2Globalization.GetString("WasNotConverted")));

                    if (this.OPERATION.MAXSTEPS != 0)
                    {
                        derpesssure.ConvertNotes.Add(string.Format("OPERATION MAXSTEPS ={0} {1}", this.OPERATION.MAXSTEPS, P2Globalization.GetString("WasNotConverted")));
                    }

                    if (string.IsNullOrEmpty(this.OPERATION.CSTEP))
                    {
                        derpesssure.ConvertNotes.Add(string.Format("OPERATION CSTEP ={0} {1}", this.OPERATION.CSTEP, P2Globalization.GetString("WasNotConverted")));
                    }

                    if (string.IsNullOrEmpty(this.OPERATION.POPT))
                    {
                        derpesssure.ConvertNotes.Add(string.Format("OPERATION POPT ={0} {1}", this.OPERATION.POPT, P2Globalization.GetString("WasNotConverted")));
                    }

                    derpesssure.ConvertNotes.Add(string.Format("OPERATION CSIZE ={0} {1}", this.OPERATION.CSIZE, P2Globalization.GetString("WasNotConverted")));
                }
                #endregion

                #region RELIEFVALVE
                // MODEL is matched on its first four characters. The default SUPERSONIC therefore
                // selects the supersonic equation when no MODEL was given.
                if (this.RELIEFVALVE != null)
                {
                    if (this.RELIEFVALVE.MODEL.StartsWith("SUPE"))
                    {
                        derpesssure.ValvePara.Equation = HYSYSDerpessureUtility.VapourFlowEquation.Supersonic;
                    }

                    if (this.RELIEFVALVE.MODEL.StartsWith("SUBS"))
                    {
                        derpesssure.ValvePara.Equation = HYSYSDerpessureUtility.VapourFlowEquation.Subsonic;
                    }

                    if (this.RELIEFVALVE.MODEL.StartsWith("USER"))
                    {
                        derpesssure.ValvePara.Equation = HYSYSDerpessureUtility.VapourFlowEquation.User;
                    }


                    // A constant-type model cannot be represented and stops the conversion, even
                    // though the other valve settings below are still copied.
                    if (this.RELIEFVALVE.MODEL.StartsWith("CONS"))
                    {
                        string s = string.Format("DEPRESSURE {0}  {1}", this.UID, P2Globalization.GetString("WasNotConverted"));
                        DebugPrint.OutputDebugString(DebugLevel.Simulator, WarningLevel.Yellow, s);
                        bContinue = false;
                    }

                    // A non-zero CONSTANT is turned into a valve area in mm2, with the discharge
                    // coefficient fixed at 1.
                    if (this.RELIEFVALVE.CONSTANT != 0)
                    {
                        //按照求C1所用面积的公式求Area
                        //面积（平方毫米）=常数×3600/((P出-P1)×1000×V1/M)1/2
                        //HYSYS中参数、常数与P2的单位定义有所不同：HYSYS单位定义：压力：KPA或atm   V1：M3  M:kg/sec
                        //而P2单位定义： 压力：PSIA，  M：lbmPS/hr,   V1：m3
                        //所以，HYSYS计算面积后，换算到P2单位：
                        //面积（平方毫米）=常数×Area/3600
                        //折合的hysys面积计算公式：
                        //      常数*Area/3600=常数×3600/((P出-P1)×1000×V1/M)1/2    
                        //  上式中HYSYS单位定义：  M：Kg/sec   V1：M3   P都按照施工图上的绝压
                        derpesssure.ValvePara.Cd = 1;
                        DoubleValue M = UnitConverter.GetP2Value(UnitClassEnum.MASS, 1, string.Empty, "KG"); //因为RELIEFVALVE.CONSTANT默认认为单位都是国际单位制的，所以这里应该用M(KG),而不是M(LB)
                        DoubleValue T = UnitConverter.GetP2Value(UnitClassEnum.TIME, 1, string.Empty, "SEC");
                        DoubleValue Pressure = UnitConverter.GetP2Value(UnitClassEnum.PRESSURE, 1, string.Empty, "KPA");
                        DoubleValue V = UnitConverter.GetP2Value(UnitClassEnum.VOLUMEFLOW, 1, string.Empty, "M3");

                        // afactor is √(M·V/P) / T · 3600 / √1000, using the one-unit conversions
                        // above. If all four came back as 1, afactor would be 3600/√1000 ≈ 113.84,
                        // and a CONSTANT of 2 would give an area of about 227.7 mm2.
                        double afactor = Math.Pow(M.Value * V.Value / Pressure.Value, 0.5) / T.Value * 3600 / Math.Pow(1000, 0.5);
                        derpesssure.ValvePara.Area = new DoubleValue("mm2", this.RELIEFVALVE.CONSTANT * afactor);
                    }

                    // CF is 1 unless set, so a Cf value is normally passed on. CV is passed only
                    // when it is non-zero.
                    if (this.RELIEFVALVE.CF != 0.0)
                    {
                        derpesssure.ValvePara.Cf = new DoubleValue(string.Empty, this.RELIEFVALVE.CF);
                    }

                    if (this.RELIEFVALVE.CV != 0)
                    {
                        derpesssure.ValvePara.Cv = new DoubleValue(string.Empty, this.RELIEFVALVE.CV);
                    }

                    // The back pressure is converted to HYSYS pressure units before it is
                    // assigned.
                    if (this.RELIEFVALVE.PBACK != null)
                    {
                        DoubleValue DD = UnitConverter.GetHysysValue(UnitClassEnum.PRESSURE, this.RELIEFVALVE.PBACK);
                        derpesssure.ValvePara.BackPressure = DD;
                    }
                }
                #endregion

                #region HEAT
                // Under the default USER model, conversion proceeds only when DATA holds exactly
                // six numbers and the sixth is 0, which maps to adiabatic mode. For example,
                // 1,2,3,4,5,0 passes, while 1,2,3,4,5,7 or a missing DATA stops the conversion.
                if (this.HEAT != null)
                {
                    if (this.HEAT.MODEL.StartsWith("USER"))
                    {
                        if (this.HEAT.DATA != null && this.HEAT.DATA.Count == 6 && this.HEAT.DATA[5] == 0)
                        {
                            derpesssure.HeatFlux.Mode = HYSYSDerpessureUtility.HeatOperatingMode.Adiabatic;
                        }
                        else
                        {
                            string s = string.Format("DEPRESSURE {0} {1}", this.UID, P2Globalization.GetString("WasNotConverted"));
                            DebugPrint.OutputDebugString(DebugLevel.Simulator, WarningLevel.Yellow, s);
                            bContinue = false;
                        }
                    }

                    // These heat models have no mapping and stop the conversion.
                    if (this.HEAT.MODEL.StartsWith("API2") || this.HEAT.MODEL.StartsWith("APIS") || this.HEAT.MODEL.StartsWith("RPSC") || this.HEAT.MODEL.StartsWith("ISOT"))
                    {
                        string s = string.Format("DEPRESSURE {0}  {1}", this.UID, P2Globalization.GetString("WasNotConverted"));
                        DebugPrint.OutputDebugString(DebugLevel.Simulator, WarningLevel.Yellow, s);
                        bContinue = false;
                    }

                    // RP52 selects heat-flux mode and adds 21000.0 to FireDataC. That entry
                    // remains only when no DATA list was read.
                    if (this.HEAT.MODEL.StartsWith("RP52"))
                    {
                        derpesssure.HeatFlux.Mode = HYSYSDerpessureUtility.HeatOperatingMode.HeatFlux;
                        derpesssure.HeatFlux.FireDataC.Add(21000.0);
                    }

                    // DATA, when read, replaces the whole FireDataC list.
                    if (this.HEAT.DATA != null)
                    {
                        derpesssure.HeatFlux.FireDataC = this.HEAT.DATA;
                    }
                    if (this.HEAT.IWAREA != null)
                    {
                        DoubleValue dd = UnitConverter.GetHysysValue(UnitClassEnum.AREA, this.HEAT.IWAREA);
                        derpesssure.ConvertNotes.Add(string.Format("HEAT IWAREA ={0}{1} {2}", dd.Value, dd.Unit, P2Globalization.GetString("WasNotConverted")));
                    }

                    // AFAC, QFAC and HTCFAC default to 1, so their notes appear unless the input
                    // set them to 0.
                    if (this.HEAT.AFAC != 0)
                    {
                        derpesssure.ConvertNotes.Add(string.Format("HEAT AFAC ={0} {1}", this.HEAT.AFAC, P2Globalization.GetString("WasNotConverted")));
                    }

                    if (this.HEAT.QFAC != 0)
                    {
                        derpesssure.ConvertNotes.Add(string.Format("HEAT QFAC ={0} {1}", this.HEAT.QFAC, P2Globalization.GetString("WasNotConverted")));
                    }

                    if (this.HEAT.HTAREA != null)
                    {
                        DoubleValue dd = UnitConverter.GetHysysValue(UnitClassEnum.AREA, this.HEAT.HTAREA);
                        derpesssure.ConvertNotes.Add(string.Format("HEAT HTAREA ={0}{1} {2}", dd.Value, dd.Unit, P2Globalization.GetString("WasNotConverted")));
                    }

                    if (this.HEAT.HTCFAC != 0)
                    {
                        derpesssure.ConvertNotes.Add(string.Format("HEAT HTCFAC ={0} {1}", this.HEAT.HTCFAC, P2Globalization.GetString("WasNotConverted")));
                    }

                    // HTC, HTCVAP and HTCLIQ are formatted from the DoubleValue object itself, not
                    // from its Value and Unit, so the note text depends on that type's ToString.
                    if (this.HEAT.HTC != null)
                    {
                        derpesssure.ConvertNotes.Add(string.Format("HEAT HTC ={0} {1}", this.HEAT.HTC, P2Globalization.GetString("WasNotConverted")));
                    }

                    if (this.HEAT.HTCVAP != null)
                    {
                        derpesssure.ConvertNotes.Add(string.Format("HEAT HTCVAP ={0} {1}", this.HEAT.HTCVAP, P2Globalization.GetString("WasNotConverted")));
                    }

                    if (this.HEAT.HTCLIQ != null)
                    {
                        derpesssure.ConvertNotes.Add(string.Format("HEAT HTCLIQ ={0} {1}", this.HEAT.HTCLIQ, P2Globalization.GetString("WasNotConverted")));
                    }
                }
                #endregion

                // The stored PRINT text already starts with its keyword, so the note repeats that
                // word at the front.
                if (!string.IsNullOrEmpty(this.PRINT))
                {
                    derpesssure.ConvertNotes.Add(string.Format("PRINT {0}  {1}", this.PRINT, P2Globalization.GetString("WasNotConverted")));
                }

                // Each DEFINEstrs entry becomes its own not-converted note.
                if (this.DEFINEstrs != null)
                {
                    if (this.DEFINEstrs.Count > 0)
                    {
                        foreach (var item in this.DEFINEstrs)
                        {
                            derpesssure.ConvertNotes.Add(string.Format("PRINT {0}  {1}", item, P2Globalization.GetString("WasNotConverted")));
                        }
                    }
                }

                // When bContinue is cleared, neither object is returned. The caller gets an empty
                // array, and the notes gathered on the target are dropped with it.
                if (bContinue)
                {
                    hList.Add(derpesssure);
                    if (mStream != null)
                    {
                        hList.Add(mStream);
                    }
                }
            }
            catch
            {
                // This catch covers every step above, including the FEED access and the unit
                // conversions. Whatever was built so far is discarded without being rethrown.
                DebugPrint.OutputDebugString(DebugLevel.P2, WarningLevel.Red, string.Format(P2Globalization.GetString("ConvertUO"), "DEPRESSURE", this.UID));
            }

            // The result is never null and holds zero, one or two entries, with the utility always
            // ahead of the stream.
            return hList.ToArray();
        }
    }
}
