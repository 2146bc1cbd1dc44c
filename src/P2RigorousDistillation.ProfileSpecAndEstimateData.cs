/*
 * Parses text fragments describing a rigorous distillation column into plain objects: duties,
 * pump-arounds and bypasses, pressure profiles, TBP cut-point specs, initial estimates, tray
 * profiles, efficiencies, homotopy settings and print options. Most classes pass a keyword list
 * and the source text to ParseUtilty.GetPropertySplit. Each returned piece goes to a private
 * SetValue, which picks the target property by testing the piece's prefix in a fixed order. Most
 * parsers share a caller-owned error flag passed by ref; it is only ever set to true, never reset.
 * The tray-level helpers take "tray,value" style strings and let parse exceptions reach their
 * caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
namespace P2Objects
{
    partial class P2RigorousDistillation : P2UnitOperationBase
    {
        //QCOL = 7.64e+006 KJ/h QCOND = 0.0 KJ/h QREBO = 0.0 KJ/h (COMPUTED)
        public partial class QColumn
        {
            //QCOND = 0.0 KJ/h QREBO = 0.0 KJ/h QCOL = 7.64e+006 KJ/h (COMPUTED)
            private void SetValue(string strProperty)
            {
                // The first matching prefix wins, so a piece is assigned to at most one duty. A
                // piece that matches none is ignored. There is no try or error flag here, so a
                // malformed number throws to the caller.
                if (strProperty.StartsWith(CUnitOperation.QCOND))
                {
                    QCondenser = ParseUtilty.GetDoubleValue(strProperty);
                }
                else if (strProperty.StartsWith(CUnitOperation.QREBO))
                {
                    QReboiler = ParseUtilty.GetDoubleValue(strProperty);
                }
                else if (strProperty.StartsWith(CUnitOperation.QCOL))
                {
                    QCOL = ParseUtilty.GetDoubleValue(strProperty);
                }
            }
        }

        /// <summary>
        /// Holds one pump-around or bypass entry. PHASE defaults to "L"; the other properties stay
        /// null or zero until a matching keyword is parsed.
        /// </summary>
        public class ColumnPumpAroundAndBypass
        {
            //PARAROUND DNAME=TOL_C6+REFLUXPUMP|>>>> FROM=1 TO=0 PRESSURE=1e+005 KPA PHASE=L RATE=0.0 KMOL/H LFRAC=0.0 (COMPUTED)       
            public int paId { get; set; }
            public string NAME { get; set; }
            public string DNAME { get; set; }
            public int SourceTray { get; set; }
            public int TargetTray { get; set; }
            public DoubleValue PRESSURE { get; set; }
            private string _PHASE = "L";
            public string PHASE
            {
                get { return _PHASE; }
                set { _PHASE = value; }
            }
            public TypeUnitValue RATE { get; set; }
            public bool AllPumpAround { get; set; }
            public TypeUnitValue LFRAC { get; set; }
            public DoubleValue TEMP { get; set; }
            public DoubleValue DT { get; set; }
            public ColumnPumpAroundAndBypass()
            {

            }
            /// <summary>
            /// The caller supplies index, which becomes paId. The caller's flag is passed through
            /// to every SetValue call, so one bad piece marks the whole entry as failed while the
            /// later pieces are still parsed.
            /// </summary>
            public ColumnPumpAroundAndBypass(string sSource, ref bool bParseError, int index)
            {
                paId = index;

                foreach (PropertyPair pp in ParseUtilty.GetPropertySplit(new List<string> { CUnitOperation.FROM + "=", CUnitOperation.TO + "=", CUnitOperation.PRESSURE, CUnitOperation.PHASE, CUnitOperation.RATE, CUnitOperation.TOTAL, CUnitOperation.LFRAC, CUnitOperation.TEMPERATURE, CUnitOperation.DT + "=", CUnitOperation.NAME, "DNAME" }, sSource))
                {
                    SetValue(pp.Content, ref bParseError);
                }
            }
            /// <summary>
            /// The try block wraps each piece on its own. A failed int.Parse or value conversion
            /// sets bParseError and returns, leaving that property unchanged, and the loop in the
            /// constructor moves on to the next piece.
            /// </summary>
            private void SetValue(string strProperty, ref bool bParseError)
            {
                try
                {
                    if (strProperty.StartsWith(CUnitOperation.NAME))
                    {
                        NAME = ParseUtilty.GetStringValue(strProperty);
                    }
                    else if (strProperty.StartsWith(CUnitOperation.DNAME))
                    {
                        DNAME = ParseUtilty.GetStringValue(strProperty);
                    }
                    else if (strProperty.StartsWith(CUnitOperation.FROM))
                    {
                        // The tray number must be a plain integer. For example FROM=1 gives
                        // SourceTray 1, while FROM=1.0 throws inside int.Parse and is reported
                        // through bParseError.
                        SourceTray = int.Parse(ParseUtilty.GetStringValue(strProperty));
                    }
                    else if (strProperty.Replace(" ", "").StartsWith("TO="))
                    {
                        // The "TO=" test runs after spaces are removed and needs the "=", so a
                        // TOTAL piece can never fall into this branch. It reaches the TOTAL check
                        // further down instead.
                        TargetTray = int.Parse(ParseUtilty.GetStringValue(strProperty));
                    }
                    else if (strProperty.StartsWith(CUnitOperation.PRESSURE))
                    {
                        PRESSURE = ParseUtilty.GetDoubleValue(strProperty);
                    }
                    else if (strProperty.StartsWith(CUnitOperation.PHASE))
                    {
                        // A bare PHASE keyword with no "=" leaves the default "L" untouched.
                        if (strProperty.Contains("="))
                        {
                            PHASE = ParseUtilty.GetStringValue(strProperty);
                        }
                    }
                    else if (strProperty.StartsWith(CUnitOperation.RATE))
                    {
                        RATE = ParseUtilty.GetTypeUnitValue(strProperty);
                        // When the rate text carries no basis qualifier, the basis is filled in as
                        // "M". LFRAC below gets the same default.
                        if (string.IsNullOrEmpty(RATE.Type))
                        {
                            RATE.Type = "M";
                        }
                    }
                    else if (strProperty.StartsWith(CUnitOperation.TOTAL))
                    {
                        // TOTAL is a flag keyword and no value is read from it; its presence alone
                        // marks the entry as a total pump-around.
                        AllPumpAround = true;
                    }
                    else if (strProperty.StartsWith(CUnitOperation.LFRAC))
                    {
                        LFRAC = ParseUtilty.GetTypeUnitValue(strProperty);
                        if (string.IsNullOrEmpty(LFRAC.Type))
                        {
                            LFRAC.Type = "M";
                        }
                    }
                    else if (strProperty.StartsWith(CUnitOperation.TEMPERATURE))
                    {
                        TEMP = ParseUtilty.GetDoubleValue(strProperty);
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
            }
        }

        /// <summary>
        /// Holds one of two forms, chosen by the source prefix. The result is either a tray-by-tray
        /// PRESSURE list or a PSPEC block, and the other property stays null.
        /// </summary>
        public class PressureProfile
        {
            public List<TrayPressure> PRESSURE { get; set; }
            public PSpecification PSPEC { get; set; }
            public PressureProfile()
            {

            }
            /// <summary>
            /// A source starting with neither keyword leaves both properties null and does not set
            /// bParseError.
            /// </summary>
            public PressureProfile(string sSource, ref bool bParseError)
            {
                try
                {
                    if (sSource.StartsWith(CUnitOperation.PRESSURE))
                    {
                        PRESSURE = new List<TrayPressure>();
                        // The unit is taken from the parentheses in the head token. With no "("
                        // the unit stays an empty string, and every TrayPressure is built with
                        // that empty unit.
                        string sHead = ParseUtilty.GetHead(sSource, ' '); //PRESSURE (KPA)
                        string sUnit = string.Empty;
                        if (sHead.Contains("("))
                        {
                            sUnit = ParseUtilty.GetParentheses(sHead);
                        }
                        string sPSourece = ParseUtilty.RemoveHead(sSource, ' ');
                        // Each slash-separated segment is one "tray,value" pair, as in the
                        // TrayPressure comment. For example, with unit KPA the segment 7,15.0
                        // gives tray 7 at 15.0.
                        foreach (string strpvalue in ParseUtilty.CutBySlash(sPSourece))
                        {
                            TrayPressure pres = new TrayPressure(strpvalue, sUnit);
                            // Entries are added as they parse. If a later segment throws, the
                            // entries already added stay in the list and the catch below only sets
                            // the flag.
                            PRESSURE.Add(pres);
                        }
                    }
                    else if (sSource.StartsWith(CUnitOperation.PSPEC))
                    {
                        string sHead = ParseUtilty.RemoveHead(sSource, ' ');
                        // Everything after the head token is handed to PSpecification, which
                        // reports its own per-piece errors through the same flag.
                        PSPEC = new PSpecification(sHead, ref bParseError);
                    }
                }
                catch (Exception)
                {
                    // This also catches exceptions thrown by the TrayPressure constructor, which
                    // has no handler of its own. A single bad tray entry therefore stops the rest
                    // of the list from being read.
                    bParseError = true;
                }
            }
        }


        //ONLY SUPPORT REFERENCE STREAM AND GLOBAL SPEC
        public class TBPCutpointSpecification
        {
            //STREAM=EBzTANK|>>>> VALUE 451.7 K REFSTRM=EBzTANK
            public string Stream { get; set; }
            /// <summary>
            /// A CUTPOINTS piece replaces this object with a new one, while a VALUE piece only
            /// overwrites its Value. When both appear, their order decides which unit survives.
            /// </summary>
            public DoubleValue CutPoint { get; set; }
            public string ReferenceStream { get; set; }
            //NEW VARIABLE
            public List<string> PORDER { get; set; }
            /// <summary>
            /// Computed once at construction from ReferenceStream. Setting ReferenceStream later
            /// does not update it.
            /// </summary>
            public bool bGlobalSpec { get; set; }

            public TBPCutpointSpecification()
            {

            }
            /// <summary>
            /// PORDER and CutPoint are created before parsing. This lets a VALUE piece write
            /// CutPoint.Value even when no CUTPOINTS piece came first. PORDER is left empty by this
            /// constructor.
            /// </summary>
            public TBPCutpointSpecification(string SpecExpress, string ID, List<string> Feeds, List<string> Products, List<string> SubBlocks, ref bool bParseError)
            {
                PORDER = new List<string>();
                CutPoint = new DoubleValue();
                List<string> sStrings = new List<string>() { CStream.STREAM, CComponent.CUTPOINTS, CUnitOperation.REFSTRM, CUnitOperation.VALUE };
                foreach (PropertyPair pp in ParseUtilty.GetPropertySplit(sStrings, SpecExpress))
                {
                    SetValue(pp.Content, ref bParseError);
                }

                // GlobalSpec runs only after all pieces are parsed, because it needs the final
                // ReferenceStream.
                bGlobalSpec = GlobalSpec(ReferenceStream, ID, Feeds, Products, SubBlocks);

            }
            private void SetValue(string strProperty, ref bool bParseError)
            {
                try
                {
                    if (strProperty.StartsWith(CStream.STREAM))
                    {
                        Stream = ParseUtilty.GetStringValue(strProperty);
                    }
                    else if (strProperty.StartsWith(CComponent.CUTPOINTS))
                    {
                        CutPoint = ParseUtilty.GetDoubleValue(strProperty);
                    }
                    else if (strProperty.StartsWith(CUnitOperation.REFSTRM))
                    {
                        ReferenceStream = ParseUtilty.GetStringValue(strProperty);
                    }
                    else if (strProperty.StartsWith(CUnitOperation.VALUE))
                    {
                        // Only the numeric part of the parsed value is kept; the unit of this
                        // piece is discarded in favour of CutPoint's existing unit.
                        CutPoint.Value = ParseUtilty.GetDoubleValue(strProperty).Value;
                    }
                }
                catch (Exception)
                {
                    bParseError = true;
                }
            }
            /// <summary>
            /// A reference is local when it is the column itself, one of its feeds, products or
            /// sub-blocks. A calculator reference or any other name is treated as global. For
            /// example, with Products = {EBzTANK}, REFSTRM=EBzTANK gives false, REFSTRM=OTHER gives
            /// true, and no REFSTRM at all gives false.
            /// </summary>
            private bool GlobalSpec(string strExpress, string ID, List<string> Feeds, List<string> Products, List<string> SubBlocks)
            {
                if (string.IsNullOrEmpty(strExpress))
                {
                    return false;
                }
                // The calculator test is a substring test and comes first, so a name containing
                // "CALC=" counts as global even if it is also a feed or product.
                if (strExpress.Contains("CALC=") || strExpress.Contains("CALCULATOR="))
                {
                    return true;
                }
                if (strExpress == ID)
                {
                    return false;
                }
                if (Feeds.Contains(strExpress))
                {
                    return false;
                }
                if (Products.Contains(strExpress))
                {
                    return false;
                }
                if (SubBlocks.Contains(strExpress))
                {
                    return false;
                }
                return true;
            }
        }

        public class TrayPressure
        {
            public int TrayNumber { get; set; }
            public DoubleValue PressureValue { get; set; }
            public TrayPressure()
            {

            }
            /// <summary>
            /// Expects at least two comma-separated fields: the tray number, then the value. There
            /// is no try here, so a missing field or non-numeric text throws to the caller.
            /// </summary>
            public TrayPressure(string sSource, string unit)
            {
                //7,15.0
                string[] arValue = ParseUtilty.CutByComma(sSource);
                TrayNumber = int.Parse(arValue[0].Trim());
                PressureValue = new DoubleValue(unit, double.Parse(arValue[1].Trim()));
            }
        }
        //TOP=1.487e+005 KPA (COMPUTED) DPCOL=0.0 DPTRAY=0.0 KPA (COMPUTED)
        public class PSpecification
        {
            /// <summary>
            /// PTOP, DPCOL and DPTRAY stay null when their keyword is absent.
            /// </summary>
            public DoubleValue PTOP { get; set; }
            public DoubleValue DPCOL { get; set; }
            public DoubleValue DPTRAY { get; set; }
            public PSpecification()
            {

            }
            public PSpecification(string sSource, ref bool bParseError)
            {
                // "TOP=" is listed next to PTOP so the short TOP=... form seen in the comment
                // above is also split out and routed to PTOP.
                List<string> sStrings = new List<string>() { "TOP=", CUnitOperation.PTOP + "=", CUnitOperation.DPCOL, CUnitOperation.DPTRAY, "DP" };
                foreach (PropertyPair pp in ParseUtilty.GetPropertySplit(sStrings, sSource))
                {
                    SetValue(pp.Content, ref bParseError);
                }
            }
            private void SetValue(string strProperty, ref bool bParseError)
            {
                try
                {
                    // PTOP is tested first, then DPCOL and DPTRAY, and only then the short "DP="
                    // form. The more specific keywords therefore win before the generic DP test is
                    // reached.
                    if (strProperty.StartsWith(CUnitOperation.PTOP)||strProperty.StartsWith("TOP"))
                    {
                        PTOP = ParseUtilty.GetDoubleValue(strProperty);
                    }
                    else if (strProperty.StartsWith(CUnitOperation.DPCOL))
                    {
                        DPCOL = ParseUtilty.GetDoubleValue(strProperty);
                    }
                    else if (strProperty.StartsWith(CUnitOperation.DPTRAY))
                    {
                        DPTRAY = ParseUtilty.GetDoubleValue(strProperty);
                    }
                    else if (strProperty.ToUpper().Trim().StartsWith("DP="))
                    {
                        // The short DP= form also fills DPTRAY. If both DPTRAY and DP= appear, the
                        // piece parsed last decides the value.
                        DPTRAY = ParseUtilty.GetDoubleValue(strProperty);
                    }
                }
                catch (Exception)
                {
                    bParseError = true;
                }
            }
        }

        /// <summary>
        /// _MODEL has no initializer, so MODEL keeps the enum's default member when no recognised
        /// MODEL value is parsed.
        /// </summary>
        public class InitialEstimateGenerator
        {
            private EstimateModel _MODEL;
            public EstimateModel MODEL
            {
                get { return _MODEL; }
                set { _MODEL = value; }
            }
            public DoubleValue CTEMP { get; set; }
            public DoubleValue TTEMP { get; set; }
            public DoubleValue BTEMP { get; set; }
            public DoubleValue RTEMP { get; set; }
            public QualifierValue RATIO { get; set; }
            public QualifierValue REFLUX { get; set; }

            public InitialEstimateGenerator()
            {

            }
            /// <summary>
            /// The list includes CONV, REFI and CHEM as well as MODEL. Pieces that start with those
            /// words but not with MODEL match no branch in SetValue and are ignored.
            /// </summary>
            public InitialEstimateGenerator(string sSource, ref bool bParseError)
            {
                List<string> sStrings = new List<string> { CUnitOperation.MODEL, "CONV", "REFI", "CHEM", CUnitOperation.CTEMP, CUnitOperation.TTEMP, CUnitOperation.BTEMP, CUnitOperation.RTEMP, CUnitOperation.RRATIO, CUnitOperation.REFLUX };
                foreach (PropertyPair pp in ParseUtilty.GetPropertySplit(sStrings, sSource))
                {
                    SetValue(pp.Content, ref bParseError);
                }
            }
            private void SetValue(string strProperty, ref bool bParseError)
            {
                try
                {
                    if (strProperty.StartsWith(CUnitOperation.MODEL))
                    {
                        // A MODEL keyword without "=" is skipped. Values are matched by
                        // four-letter prefix, so for example MODEL=REFINE selects REFIN, and an
                        // unrecognised value leaves the model unchanged.
                        if (!strProperty.Contains("="))
                        {
                            return;
                        }
                        string v = ParseUtilty.GetStringValue(strProperty);
                        if (v.StartsWith("CONV"))
                        {
                            _MODEL = EstimateModel.CONV;
                        }
                        else if (v.StartsWith("REFI"))
                        {
                            _MODEL = EstimateModel.REFIN;
                        }
                        else if (v.StartsWith("CHEM"))
                        {
                            _MODEL = EstimateModel.CHEM;
                        }
                    }
                    else if (strProperty.StartsWith(CUnitOperation.CTEMP))
                    {
                        CTEMP = ParseUtilty.GetDoubleValue(strProperty);
                    }
                    else if (strProperty.StartsWith(CUnitOperation.TTEMP))
                    {
                        TTEMP = ParseUtilty.GetDoubleValue(strProperty);
                    }
                    else if (strProperty.StartsWith(CUnitOperation.BTEMP))
                    {
                        BTEMP = ParseUtilty.GetDoubleValue(strProperty);
                    }
                    else if (strProperty.StartsWith(CUnitOperation.RTEMP))
                    {
                        RTEMP = ParseUtilty.GetDoubleValue(strProperty);
                    }
                    else if (strProperty.StartsWith(CUnitOperation.RRATIO))
                    {
                        RATIO = ParseUtilty.GetQualifierValue(strProperty);
                    }
                    else if (strProperty.StartsWith(CUnitOperation.REFLUX))
                    {
                        REFLUX = ParseUtilty.GetQualifierValue(strProperty);
                    }
                }
                catch (Exception)
                {
                    bParseError = true;
                }
            }
        }

        /// <summary>
        /// Same layout and failure behaviour as TrayPressure: "tray,temperature", with the unit
        /// supplied by the caller.
        /// </summary>
        public class TrayTemperature
        {
            public int TrayNumber { get; set; }
            public DoubleValue TemperatureValue { get; set; }

            public TrayTemperature()
            {

            }
            public TrayTemperature(string sSource, string unit)
            {
                //7,15.0
                string[] arValue = ParseUtilty.CutByComma(sSource);
                TrayNumber = int.Parse(arValue[0].Trim());
                TemperatureValue = new DoubleValue(unit, double.Parse(arValue[1].Trim()));
            }
        }
        public class TrayComposition
        {
            public int TrayNumber { get; set; }
            public Dictionary<int, double> composition { get; set; }
            public string Phase { get; set; }
            public TrayComposition()
            {
                composition = new Dictionary<int, double>();
            }
            /// <summary>
            /// Fields after the tray number are stored by position, starting at key 1. For example
            /// "7,0.1,0.9" gives TrayNumber 7 and composition {1: 0.1, 2: 0.9}. A line holding only
            /// a tray number leaves the dictionary empty.
            /// </summary>
            public TrayComposition(string sSource, string phase)
            {
                composition = new Dictionary<int, double>();
                string[] arValue = ParseUtilty.CutByComma(sSource);
                Phase = phase;
                TrayNumber = int.Parse(arValue[0].Trim());
                for (int i = 1; i < arValue.Length; i++)
                {
                    composition.Add(i, double.Parse(arValue[i].Trim()));
                }
            }
        }
        /// <summary>
        /// Same "tray,value" layout as TrayPressure. The ratio is stored with an empty unit string.
        /// </summary>
        public class TrayFreewaterRatio
        {
            public int TrayNumber { get; set; }
            public DoubleValue FWRatioValue { get; set; }
            public TrayFreewaterRatio()
            {

            }
            public TrayFreewaterRatio(string sSource)
            {
                //7,15.0
                string[] arValue = ParseUtilty.CutByComma(sSource);
                TrayNumber = int.Parse(arValue[0].Trim());
                FWRatioValue = new DoubleValue("", double.Parse(arValue[1].Trim()));
            }
        }
        public class SpecificationVariable
        {
            //DUTY=CondDuty,ReboilDuty or HEAT=CondDuty,ReboilDuty
            //DNAME=C3_Cond$Duty,C3_Reb$Duty
            //DRAW=(3),(13)
            //FEED=(15),(28)

            public List<string> DUTY { get; set; }
            /// <summary>
            /// Each list holds the comma-separated items of its keyword, trimmed. The lists start
            /// empty, so an absent keyword yields an empty list rather than null.
            /// </summary>
            public List<string> DNAME { get; set; }
            public List<string> DRAW { get; set; }
            public List<string> FEED { get; set; }
            public SpecificationVariable()
            {

            }
            public SpecificationVariable(string sSource, ref bool bParseError)
            {
                DUTY = new List<string>();
                DNAME = new List<string>();
                DRAW = new List<string>();
                FEED = new List<string>();

                List<string> sStrings = new List<string> { "DUTY=", "HEAT=", CUnitOperation.DNAME, "DRAW=", "FEED=" };

                foreach (PropertyPair pp in ParseUtilty.GetPropertySplit(sStrings, sSource))
                {
                    SetValue(pp.Content, ref bParseError);
                }

            }
            private void SetValue(string strProperty, ref bool bParseError)
            {
                // The value is split before any branch is chosen. For the DRAW example above this
                // adds "(3)" and "(13)" as two separate entries. The split and GetStringValue sit
                // outside the try, so exceptions there reach the caller.
                foreach (string strV in ParseUtilty.CutByComma(ParseUtilty.GetStringValue(strProperty)))
                {
                    try
                    {
                        // The prefix test repeats for every split item, but strProperty does not
                        // change, so all items of one piece go to the same list. HEAT is accepted
                        // as another name for DUTY.
                        if (strProperty.StartsWith(CUnitOperation.DUTY) || strProperty.StartsWith("HEAT"))
                        {
                            DUTY.Add(strV.Trim());
                        }
                        else if (strProperty.StartsWith(CUnitOperation.DNAME))
                        {
                            DNAME.Add(strV.Trim());
                        }
                        else if (strProperty.StartsWith(CUnitOperation.DRAW))
                        {
                            DRAW.Add(strV.Trim());
                        }
                        else if (strProperty.StartsWith(CUnitOperation.FEED))
                        {
                            FEED.Add(strV.Trim());
                        }
                    }
                    catch (Exception)
                    {
                        bParseError = true;
                    }
                }
            }
        }

        /// <summary>
        /// EFFData maps tray number to a single efficiency for that tray.
        /// </summary>
        public class TrayEfficiency
        {
            public EfficiencyType TYPE { get; set; }
            public Dictionary<int, double> EFFData { get; set; }
            public TrayEfficiency()
            {

            }
            public TrayEfficiency(string sSource, string typeEff)
            {
                // Only the first four letters of typeEff are checked. An unmatched type leaves
                // TYPE at the enum's default member.
                if (typeEff.StartsWith("MURP"))
                {
                    TYPE = EfficiencyType.MURPHREE;
                }
                else if (typeEff.StartsWith("EQUI"))
                {
                    TYPE = EfficiencyType.EQUILIBRIUM;
                }
                else if (typeEff.StartsWith("VAPO"))
                {
                    TYPE = EfficiencyType.VAPORIZATION;
                }
                EFFData = new Dictionary<int, double>();
                // Each slash segment must be "tray,efficiency". For example "1,0.8/2,0.7" gives
                // {1: 0.8, 2: 0.7}.
                foreach (string strV in ParseUtilty.CutBySlash(sSource))
                {
                    string[] arValue = ParseUtilty.CutByComma(strV.Trim());

                    // Dictionary.Add throws on a repeated tray number. That exception, like any
                    // parse failure here, reaches the caller because there is no handler.
                    EFFData.Add(int.Parse(arValue[0].Trim()), double.Parse(arValue[1].Trim()));
                }
            }
        }

        /// <summary>
        /// EFFData maps tray number to a one-entry dictionary of component number to efficiency.
        /// </summary>
        public class ComponentEfficiency
        {
            public EfficiencyType TYPE { get; set; }
            public Dictionary<int, Dictionary<int, double>> EFFData { get; set; }
            public ComponentEfficiency()
            {

            }
            public ComponentEfficiency(string sSource, string typeEff)
            {
                if (typeEff.StartsWith("MURP"))
                {
                    TYPE = EfficiencyType.MURPHREE;
                }
                else if (typeEff.StartsWith("EQUI"))
                {
                    TYPE = EfficiencyType.EQUILIBRIUM;
                }
                else if (typeEff.StartsWith("VAPO"))
                {
                    TYPE = EfficiencyType.VAPORIZATION;
                }
                EFFData = new Dictionary<int, Dictionary<int, double>>();
                foreach (string strV in ParseUtilty.CutBySlash(sSource))
                {
                    string[] arValue = ParseUtilty.CutByComma(strV.Trim());
                    Dictionary<int, double> thirdValue = new Dictionary<int, double>();
                    // Each segment is "tray,component,efficiency". For example "3,2,0.9" gives
                    // EFFData[3] = {2: 0.9}. A second segment for tray 3 makes the outer Add
                    // throw, so only one component can be set per tray.
                    thirdValue.Add(int.Parse(arValue[1].Trim()), double.Parse(arValue[2].Trim()));
                    EFFData.Add(int.Parse(arValue[0].Trim()), thirdValue);
                }
            }
        }
        public class HomotopyAnalysis
        {
            /// <summary>
            /// Set either by a SPECIFICATION keyword or by a bare integer piece that matches no
            /// other keyword.
            /// </summary>
            public int SPECIFICATION { get; set; }
            //INITIAL=1.0 ITERATIONS=10 HVARYFLAG=0 specification
            public DoubleValue INITIAL { get; set; }
            /// <summary>
            /// Defaults to 10 iterations, and stays 10 when the keyword appears without "=".
            /// </summary>
            private int _ITERATIONS = 10;
            public int ITERATIONS
            {
                get { return _ITERATIONS; }
                set { _ITERATIONS = value; }
            }
            private int _HVARYFLAG;
            public int HVARYFLAG
            {
                get { return _HVARYFLAG; }
                set { _HVARYFLAG = value; }
            }
            public HomotopyAnalysis()
            {

            }
            /// <summary>
            /// There is no error flag in this class. Non-numeric text in any piece throws to the
            /// caller.
            /// </summary>
            public HomotopyAnalysis(string sSource)
            {
                List<string> sStrings = new List<string>() { CUnitOperation.INITIAL, CUnitOperation.ITERATIONS, CUnitOperation.HVARYFLAG, CUnitOperation.SPECIFICATION };
                foreach (PropertyPair pp in ParseUtilty.GetPropertySplit(sStrings, sSource))
                {
                    SetValue(pp.Content);
                }
            }
            private void SetValue(string strProperty)
            {
                if (strProperty.StartsWith(CUnitOperation.INITIAL))
                {
                    // INITIAL is parsed without a unit. Unlike ITERATIONS, it is not guarded by an
                    // "=" check, so a bare INITIAL keyword throws.
                    INITIAL = new DoubleValue("", double.Parse(ParseUtilty.GetStringValue(strProperty).Trim()));
                }
                else if (strProperty.StartsWith(CUnitOperation.ITERATIONS))
                {
                    if (strProperty.Contains("="))
                    {
                        _ITERATIONS = int.Parse(ParseUtilty.GetStringValue(strProperty).Trim());
                    }
                }
                else if (strProperty.StartsWith(CUnitOperation.HVARYFLAG))
                {
                    if (strProperty.Contains("="))
                    {
                        _HVARYFLAG = int.Parse(ParseUtilty.GetStringValue(strProperty).Trim());
                    }
                }
                else if (strProperty.StartsWith(CUnitOperation.SPECIFICATION))
                {
                    SPECIFICATION = int.Parse(ParseUtilty.GetStringValue(strProperty).Trim());
                }
                else
                {
                    // Any leftover piece must be a plain integer. For example a trailing " 3 "
                    // sets SPECIFICATION to 3, while stray text causes int.Parse to throw.
                    SPECIFICATION = int.Parse(strProperty.Trim());
                }
            }
        }
        
        /// <summary>
        /// Holds print settings. ITER starts at PARTIAL and PROPTABLES at PART; the boolean
        /// switches start false and only turn true when their keyword is seen.
        /// </summary>
        public class PrintOption
        {
            //ITER=PARTIAL PROPTABLES=PART RECOVERY TEFF ITERHISTORY COMPONENT=M KVALUE
            private ITERReportLevel _ITER = ITERReportLevel.PARTIAL;
            public ITERReportLevel ITER
            {
                get { return _ITER; }
                set { _ITER = value; }
            }

            private PropertyReportLevel _PROPTABLES = PropertyReportLevel.PART;
            public PropertyReportLevel PROPTABLES
            {
                get { return _PROPTABLES; }
                set { _PROPTABLES = value; }
            }
            public bool bPrintRecovery { get; set; }
            public bool bPrintTEFF { get; set; }
            public bool bPrintTLoad { get; set; }
            public bool bPrintDiagram { get; set; }
            //IMPORTANT  : HISTORY = PROFILE  DIAGRAM = FLUX
            private ProfileReportLevel _PROFILE;
            public ProfileReportLevel PROFILE
            {
                get { return _PROFILE; }
                set { _PROFILE = value; }
            }
            public bool bPrintCompositionMBasis { get; set; }
            public bool bPrintCompositionWTBasis { get; set; }
            public bool bPrintCompositionLVBasis { get; set; }
            public bool bPrintCompositionGVBasis { get; set; }
            public bool bPrintKValue { get; set; }
            public ComponentPair LightKeyComp { get; set; }
            public ComponentPair HeavyKeyComp { get; set; }
            //NEW VARIABLE
            public bool bPrintSummaryOnWTBasis { get; set; }
            public bool bPrintSummaryOnLVBasis { get; set; }
            public bool bPrintSummaryOnGVBasis { get; set; }
            public bool bGenerateFRIData { get; set; }

            public PrintOption()
            {
            }

            /// <summary>
            /// Every keyword in the list is routed to its own SetValue branch. A piece matching
            /// none is silently ignored.
            /// </summary>
            public PrintOption(string sSource, ref bool bParseError)
            {
                List<string> sStrings = new List<string> { CUnitOperation.ITER, CUnitOperation.PROPTABLES, CUnitOperation.RECOVERY, CUnitOperation.TEFF, CUnitOperation.TLOAD, CUnitOperation.DIAGRAM, CUnitOperation.PROFILE, CUnitOperation.COMPONENT, CThermo.KVALUE, CUnitOperation.KEYL, CUnitOperation.KEYH, CUnitOperation.SUMMARY, CUnitOperation.FRIDATA };

                foreach (PropertyPair pp in ParseUtilty.GetPropertySplit(sStrings, sSource))
                {
                    SetValue(pp.Content, ref bParseError);
                }
            }
            private void SetValue(string strProperty, ref bool bParseError)
            {
                try
                {
                    if (strProperty.StartsWith(CUnitOperation.ITER))
                    {
                        // ITER, PROPTABLES and PROFILE without "=" keep their current level. The
                        // value is uppercased and matched by prefix, so an unknown value also
                        // leaves the level as it was.
                        if (!strProperty.Contains("="))
                        {
                            return;
                        }
                        string v = ParseUtilty.GetStringValue(strProperty).ToUpper();
                        if (v.StartsWith("NONE"))
                        {
                            _ITER = ITERReportLevel.NONE;
                        }
                        else if (v.StartsWith(CUnitOperation.ESTIMATE))
                        {
                            _ITER = ITERReportLevel.ESTIMATE;
                        }
                        else if (v.StartsWith("ALL"))
                        {
                            _ITER = ITERReportLevel.ALL;
                        }
                    }
                    else if (strProperty.StartsWith(CUnitOperation.PROPTABLES))
                    {
                        if (!strProperty.Contains("="))
                        {
                            return;
                        }
                        string v = ParseUtilty.GetStringValue(strProperty).ToUpper();
                        if (v.StartsWith("BRIE"))
                        {
                            _PROPTABLES = PropertyReportLevel.BRIEF;
                        }
                        else if (v.StartsWith("ALL"))
                        {
                            _PROPTABLES = PropertyReportLevel.ALL;
                        }
                    }
                    else if (strProperty.StartsWith(CUnitOperation.RECOVERY))
                    {
                        bPrintRecovery = true;
                    }
                    else if (strProperty.StartsWith(CUnitOperation.TEFF))
                    {
                        bPrintTEFF = true;
                    }
                    else if (strProperty.StartsWith(CUnitOperation.TLOAD))
                    {
                        bPrintTLoad = true;
                    }
                    else if (strProperty.StartsWith(CUnitOperation.DIAGRAM))
                    {
                        bPrintDiagram = true;
                    }
                    else if (strProperty.StartsWith(CUnitOperation.PROFILE))
                    {
                        if (!strProperty.Contains("="))
                        {
                            return;
                        }
                        string v = ParseUtilty.GetStringValue(strProperty).ToUpper();
                        // _PROFILE has no initializer, so without a recognised PROFILE value it
                        // stays at the enum's default member.
                        if (v.StartsWith(CUnitOperation.ESTIMATE))
                        {
                            _PROFILE = ProfileReportLevel.ESTIMATE;
                        }
                        else if (v.StartsWith("ALL"))
                        {
                            _PROFILE = ProfileReportLevel.ALL;
                        }
                        else if (v.StartsWith("FINA"))
                        {
                            _PROFILE = ProfileReportLevel.FINAL;
                        }
                    }
                    else if (strProperty.StartsWith(CUnitOperation.COMPONENT))
                    {
                        string strvalue = ParseUtilty.GetStringValue(strProperty).ToUpper();
                        // Only exact basis codes count, after uppercasing. Each COMPONENT piece
                        // can switch on one basis, so several pieces can enable several bases
                        // together.
                        if (strvalue == "M") { bPrintCompositionMBasis = true; }
                        else if (strvalue == "WT") { bPrintCompositionWTBasis = true; }
                        else if (strvalue == "LV") { bPrintCompositionLVBasis = true; }
                        else if (strvalue == "GV") { bPrintCompositionGVBasis = true; }
                    }
                    else if (strProperty.StartsWith(CThermo.KVALUE))
                    {
                        bPrintKValue = true;
                    }
                    else if (strProperty.StartsWith(CUnitOperation.KEYL))
                    {
                        // A new ComponentPair is created before parsing. If the value has three or
                        // more parts, the pair stays with its default fields.
                        LightKeyComp = new ComponentPair();
                        string strValue = ParseUtilty.GetStringValue(strProperty);
                        string[] arStr = ParseUtilty.CutByComma(strValue);
                        // Commas are tried first, then spaces. For example KEYL=3,5 and KEYL=3 5
                        // both give Start 3 and End 5, while KEYL=4 gives Start 4 and End 4.
                        if (arStr.Length < 2)
                        {
                            arStr = ParseUtilty.CutBySpace(strValue);
                        }
                        if (arStr.Length == 1)
                        {
                            LightKeyComp.StartComponent = int.Parse(arStr[0]);
                            LightKeyComp.EndComponent = int.Parse(arStr[0]);
                        }
                        else if (arStr.Length == 2)
                        {
                            LightKeyComp.StartComponent = int.Parse(arStr[0]);
                            LightKeyComp.EndComponent = int.Parse(arStr[1]);
                        }
                    }
                    else if (strProperty.StartsWith(CUnitOperation.KEYH))
                    {
                        // Same rules as the light key above, applied to the heavy key.
                        HeavyKeyComp = new ComponentPair();
                        string strValue = ParseUtilty.GetStringValue(strProperty);
                        string[] arStr = ParseUtilty.CutByComma(strValue);
                        if (arStr.Length < 2)
                        {
                            arStr = ParseUtilty.CutBySpace(strValue);
                        }
                        if (arStr.Length == 1)
                        {
                            HeavyKeyComp.StartComponent = int.Parse(arStr[0]);
                            HeavyKeyComp.EndComponent = int.Parse(arStr[0]);
                        }
                        else if (arStr.Length == 2)
                        {
                            HeavyKeyComp.StartComponent = int.Parse(arStr[0]);
                            HeavyKeyComp.EndComponent = int.Parse(arStr[1]);
                        }
                    }
                    else if (strProperty.StartsWith(CUnitOperation.SUMMARY))
                    {
                        // Like COMPONENT, only exact codes count, and each SUMMARY piece switches
                        // on at most one basis.
                        string strValue = ParseUtilty.GetStringValue(strProperty).ToUpper();
                        if (strValue == "WT")
                        {
                            bPrintSummaryOnWTBasis = true;
                        }
                        else if (strValue == "LV")
                        {
                            bPrintSummaryOnLVBasis = true;
                        }
                        else if (strValue == "GV")
                        {
                            bPrintSummaryOnGVBasis = true;
                        }
                    }
                    else if (strProperty.StartsWith(CUnitOperation.FRIDATA))
                    {
                        bGenerateFRIData = true;
                    }
                }
                catch (Exception)
                {
                    bParseError = true;
                }
            }
        }

        public partial class RateFracPrintOption
        {
            public int RFIEG { get { return _RFIEG; } set { _RFIEG = value; } }
            public int RFCALC { get { return _RFCALC; } set { _RFCALC = value; } }

            /// <summary>
            /// Backing fields for the rate-based print switches exposed below. They all start
            /// false.
            /// </summary>
            private bool _SPLITFRAC;
            private bool _BULK;
            private bool _HETP;
            private bool _BUBB;
            private bool _DEW;
            private bool _INTERFACE;
            private bool _DPFLOOD;
            private bool _HTRATE;
            private bool _MTRATE;
            private bool _DCOFF;
            private bool _HTCOEF;
            private bool _MTCOEF;

            public bool SPLITFRAC { get { return _SPLITFRAC; } set { _SPLITFRAC = value; } }
            public bool BULK { get { return _BULK; } set { _BULK = value; } }
            public bool HETP { get { return _HETP; } set { _HETP = value; } }
            public bool BUBB { get { return _BUBB; } set { _BUBB = value; } }
            public bool DEW { get { return _DEW; } set { _DEW = value; } }
            public bool INTERFACE { get { return _INTERFACE; } set { _INTERFACE = value; } }
            public bool DPFLOOD { get { return _DPFLOOD; } set { _DPFLOOD = value; } }
            public bool HTRATE { get { return _HTRATE; } set { _HTRATE = value; } }
            public bool MTRATE { get { return _MTRATE; } set { _MTRATE = value; } }
            public bool DCOFF { get { return _DCOFF; } set { _DCOFF = value; } }
            public bool HTCOEF { get { return _HTCOEF; } set { _HTCOEF = value; } }
        }
    }
}
