/*
 * Builds a rigorous distillation column model from one parsed keyword block. The constructor
 * allocates every collection, then SetData reads the header line to set IDENTIFICATION and header
 * data, and walks each child statement. Each statement is dispatched by keyword prefix to the
 * constructor of a nested setting type, whose result goes into a single property or is added to a
 * list. Errors are tracked in two flags: bParsingError is set by this class's catch blocks, and
 * bParseError is passed by ref into the nested parsers. After parsing, the object registers itself
 * in the global map and fills in default overhead phase values. PARAMETER is read by the PRODUCT,
 * VAPOR, LIQUID and CESTIMATE branches, so its statement has to come earlier in the block for its
 * values to apply.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Common;
using System.Windows;


namespace P2Objects
{
    internal partial class P2RigorousDistillation : P2UnitOperationBase
    {

        /// <summary>
        /// Every list and the dictionary are allocated before SetData runs, so parse branches can
        /// call Add without null checks and a block with no such statements still exposes empty
        /// collections.
        /// </summary>
        public P2RigorousDistillation(P2BaseObject obj)
        {
            Feeds = new List<ColumnFeed>();
            FeedNames = new List<string>();
            ProductNames = new List<string>();
            SubObjNames = new List<string>();
            TSIZE = new List<TraySizing>();
            TRATE = new List<TrayRating>();
            PACKING = new List<Packing>();
            DUTY = new List<ColumnDuty>();
            SegmentMethod = new Dictionary<int, string>();
            VARY = new List<SpecificationVariable>();
            PseudoProducts = new List<ColumnPseudoProduct>();
            PA = new List<ColumnPumpAroundAndBypass>();
            TempProfileEstimate = new List<TrayTemperature>();
            VaporProfileEstimate = new List<TrayFlowRate>();
            LiquidProfileEstimate = new List<TrayFlowRate>();
            CompositionProfileEstimate = new List<TrayComposition>();
            FreewaterRatioEstimate = new List<TrayFreewaterRatio>();
            PORDER = new List<string>();

            // The as cast leaves VisualNode null when obj is not a VisualBaseNode; parsing goes
            // ahead either way.
            this.VisualNode = obj as VisualBaseNode;

            // SetData catches its own per-statement exceptions, so this try mainly guards map
            // registration and the default-value step; if registration throws,
            // SetDependentDefaultValues is skipped.
            try
            {
                SetData(obj);
                // The map key joins the column type with the UID, so, for example, a COLUMN block
                // and a SIDESTRIPPER block with the same UID get different keys.
                P2BaseObject.g_Map.Add(this.IDENTIFICATION + this.UID, this);

                // Runs after SetData because the overhead phase depends on the Condenser and
                // Products that parsing produced.
                SetDependentDefaultValues();
            }
            catch (Exception)
            {
                this.bParsingError = true;
            }
            finally
            {

                // Type names of four characters or fewer are replaced by the generic "Column"
                // label in the warning text.
                string strID = (this.IDENTIFICATION.Length > 4) ? this.IDENTIFICATION : "Column";
                // Either flag produces a red warning, but the object is still constructed and
                // stays registered if registration succeeded.
                if (this.bParsingError || this.bParseError)
                {
                    DebugPrint.OutputDebugString(
                        DebugLevel.Release,
                        WarningLevel.Red,
                        string.Format(P2Globalization.GetString("ParseUO"), strID, this.UID));
                }
            }
        }

        /// <summary>
        /// Set from the header's first word to the COLUMN, SIDESTRIPPER or SIDERECTIFIER constant;
        /// no other value is assigned.
        /// </summary>
        public string IDENTIFICATION { get; set; }
        public P2RigorousDistillation.ColumnParameter PARAMETER { get; set; }

        public List<ColumnFeed> Feeds { get; set; }
        /// <summary>
        /// Set by SEPARATE or NOTSEPARATE options inside a FEED statement; when several appear, the
        /// last one scanned wins.
        /// </summary>
        public bool SeparateFeed { get; set; }
        /// <summary>
        /// Starts at "ON" and changes only when a SUPERCEDE option in a FEED statement carries an
        /// '=' value.
        /// </summary>
        string _FEEDSUPERCEDE = "ON";
        public string FEEDSUPERCEDE { get { return  _FEEDSUPERCEDE; } set { _FEEDSUPERCEDE = value; } }

        /// <summary>
        /// Each PRODUCT statement builds a new object, so only the last one is kept.
        /// </summary>
        public ColumnProduct Products { get; set; }

        public List<ColumnPseudoProduct> PseudoProducts { get; set; }

        public P2RigorousDistillation.ColumnCondenser Condenser { get; set; }
        /// <summary>
        /// Accumulates one entry per slash-separated item across every DUTY or HEAT statement.
        /// </summary>
        public List<P2RigorousDistillation.ColumnDuty> DUTY { get; set; }
        public P2RigorousDistillation.ColumnReboiler Reboiler { get; set; }

        public P2RigorousDistillation.ColumnHeatLossGain ColumnHeatLG { get; set; }
        public List<ColumnPumpAroundAndBypass> PA { get; set; }
        public P2RigorousDistillation.PressureProfile PressureData { get; set; }

        public P2RigorousDistillation.InitialEstimateGenerator ESTIMATE { get; set; }
        /// <summary>
        /// TEMPERATURE, VAPOR, LIQUID and FREEWATER statements replace their list with a fresh one,
        /// so only the last statement of each kind survives. CESTIMATE instead appends to
        /// CompositionProfileEstimate.
        /// </summary>
        public List<P2RigorousDistillation.TrayTemperature> TempProfileEstimate { get; set; }
        public List<P2RigorousDistillation.TrayFlowRate> VaporProfileEstimate { get; set; }
        public List<P2RigorousDistillation.TrayFlowRate> LiquidProfileEstimate { get; set; }
        public List<P2RigorousDistillation.TrayComposition> CompositionProfileEstimate { get; set; }
        public List<P2RigorousDistillation.TrayFreewaterRatio> FreewaterRatioEstimate { get; set; }

        public List<P2RigorousDistillation.SpecificationVariable> VARY { get; set; }
        public P2RigorousDistillation.TrayEfficiency TrayEff { get; set; }
        public P2RigorousDistillation.ComponentEfficiency CompEff { get; set; }
        public DoubleValue EFactor { get; set; }
        public P2RigorousDistillation.HomotopyAnalysis Homotopy { get; set; }

        public P2RigorousDistillation.PrintOption PRINT { get; set; }
        public P2RigorousDistillation.RateFracPrintOption RateFracPrint { get; set; }
        public P2RigorousDistillation.PlotResult PLOT { get; set; }

        /// <summary>
        /// TSIZE, TRATE and PACKING each gain one entry per matching statement, kept in input
        /// order.
        /// </summary>
        public List<P2RigorousDistillation.TraySizing> TSIZE { get; set; }
        public List<P2RigorousDistillation.TrayRating> TRATE { get; set; }
        public List<P2RigorousDistillation.Packing> PACKING { get; set; }

        public P2RigorousDistillation.FlashZoneCalculation FZONE { get; set; }

        public P2RigorousDistillation.TBPCutpointSpecification TBP { get; set; }

        /// <summary>
        /// Replaced wholesale by each PORDER statement; items are stored as split, without
        /// trimming.
        /// </summary>
        public List<string> PORDER { get; set; }

        public P2RigorousDistillation.ToleranceSetting TOLERANCE { get; set; }
        /// <summary>
        /// Maps a segment number to its method text from a multi-segment METHOD statement; a
        /// repeated segment number makes Dictionary.Add throw, which flags the statement.
        /// </summary>
        public Dictionary<int, string> SegmentMethod { get; set; }
        public VLLECheck VLLECHECK { get; set; }

        /// <summary>
        /// These name lists are handed unchanged to the TBPCutpointSpecification constructor when a
        /// cutpoint specification is parsed.
        /// </summary>
        public List<string> FeedNames { get; set; }
        public List<string> ProductNames { get; set; }

        public List<string> SubObjNames { get; set; }

        private bool _TwoLiquidPhaseExisted;
        private bool _FreeWaterInCondenser;
        private bool _FreeWaterInAllStages;
        /// <summary>
        /// Passed by ref into the nested setting constructors, which may set it; the constructor
        /// checks it together with bParsingError.
        /// </summary>
        private bool bParseError;
        /// <summary>
        /// Incremented before each pumparound is built, so the first PA statement gets index 1, the
        /// second 2, and so on.
        /// </summary>
        private int _paIndex;

        #region Parse Functions

        /// <summary>
        /// The header and each child statement have separate try blocks, so one malformed statement
        /// sets bParsingError while the remaining statements are still parsed.
        /// </summary>
        private void SetData(P2BaseObject obj)
        {

            try
            {
                // Set Type of Column
                string strObjName = obj.Name.ToUpper();

                // Matching is by prefix of the first space-delimited word, so a word that starts
                // with one of the type constants is accepted. A word that matches none leaves
                // IDENTIFICATION unset.
                string strColumnType = ParseUtilty.GetHead(strObjName, ' ');
                if (strColumnType.ToUpper().Trim().StartsWith(CUnitOperation.COLUMN))
                {
                    this.IDENTIFICATION = CUnitOperation.COLUMN;
                }
                else if (strColumnType.ToUpper().Trim().StartsWith(CUnitOperation.SIDESTRIPPER))
                {
                    this.IDENTIFICATION = CUnitOperation.SIDESTRIPPER;
                }
                else if (strColumnType.ToUpper().Trim().StartsWith(CUnitOperation.SIDERECTIFIER))
                {
                    this.IDENTIFICATION = CUnitOperation.SIDERECTIFIER;
                }

                // Everything after the first word is passed to SetHeadData.
                strColumnType = ParseUtilty.RemoveHead(strObjName, ' ');
                this.SetHeadData(strColumnType);

                // P2Paragraphy collects the raw text of the header and then of each child, one per
                // line.
                this.P2Paragraphy = obj.ToString() + "\n";

            }
            catch (Exception)
            {
                this.bParsingError = true;
            }

            foreach (P2BaseObject subObj in obj.Children)
            {
                try
                {
                    // The text is appended before any parsing, so a statement that later fails is
                    // still kept in P2Paragraphy.
                    this.P2Paragraphy = this.P2Paragraphy + subObj.ToString() + "\n";

                    string strSubObjName = subObj.Name.ToUpper();
                    string strData = string.Empty;

                    // The first matching prefix in this chain wins, so the order of the tests
                    // decides which branch handles keywords that share leading characters.
                    if (strSubObjName.StartsWith(CUnitOperation.PARAMETER))
                    {
                        strData = ParseUtilty.RemoveHead(subObj.Name, ' ');
                        this.PARAMETER = new ColumnParameter(strData, ref bParseError);
                    }
                    else if (strSubObjName.StartsWith(CUnitOperation.FEED))
                    {
                        // With a space after the keyword, the first word is dropped. Otherwise the
                        // first four characters are removed, which handles data written directly
                        // against the keyword.
                        if (strSubObjName.StartsWith(CUnitOperation.FEED + " "))
                        {
                            strData = ParseUtilty.RemoveHead(subObj.Name, ' ');
                        }
                        else
                        {
                            strData = subObj.Name.Remove(0, 4);
                        }
                        // Each slash-separated entry becomes one ColumnFeed.
                        string[] astrFeeds = ParseUtilty.CutBySlash(strData);
                        int idx = 1;
                        string strFeed = string.Empty;
                        bool bContainEmptyFeedName = false;
                        
                        // The flag is set when SEPARATE or SUPERCEDE appears anywhere in the
                        // statement; it later triggers trimming of the entry that holds those
                        // options.
                        if (strData.Contains(CUnitOperation.SEPARATE) || strData.Contains(CUnitOperation.SUPERCEDE))
                        {
                            bContainEmptyFeedName = true;
                        }

                        for (int i = 0; i < astrFeeds.Length; i++)
                        {
                            strFeed = astrFeeds[i];
                            if (strFeed.Contains(CUnitOperation.SEPARATE) || strFeed.Contains(CUnitOperation.SUPERCEDE))
                            {

                                // Options are read comma by comma, and a later option overrides an
                                // earlier one of the same kind.
                                foreach (string str in ParseUtilty.CutByComma(strFeed))
                                {
                                    if (str.StartsWith(CUnitOperation.SEPARATE))
                                    {
                                        SeparateFeed = true;
                                    }
                                    else if (str.StartsWith(CUnitOperation.NOTSEPARATE))
                                    {
                                        SeparateFeed = false;
                                    }
                                    else if (str.StartsWith(CUnitOperation.SUPERCEDE))
                                    {
                                        // Only a SUPERCEDE option written with '=' changes the
                                        // value; GetStringValue extracts the text after it.
                                        if (str.Contains('='))
                                            _FEEDSUPERCEDE = ParseUtilty.GetStringValue(str);
                                    }

                                    
                                }
                                if (bContainEmptyFeedName)
                                {
                                    // The entry is cut at its second comma, dropping the options.
                                    // For example, "S1,2,SEPARATE" has commas at indexes 2 and 4,
                                    // so Remove(4) leaves "S1,2". An entry with fewer than two
                                    // commas makes Remove throw, and the statement is flagged.
                                    strFeed = strFeed.Remove(strFeed.IndexOf(",", strFeed.IndexOf(",") + 1));
                                }
                            }

                            ColumnFeed feed = new ColumnFeed(strFeed);
                            this.Feeds.Add(feed);

                            idx++;
                        }
                    }
                    else if (strSubObjName.StartsWith(CUnitOperation.PRODUCT))
                    {
                        // The first test uses Contains rather than StartsWith. Otherwise the
                        // number of characters removed matches how much of the keyword was typed:
                        // 7, 6 or 5 characters, falling back to 4.
                        if (strSubObjName.Contains(CUnitOperation.PRODUCT + " "))
                        {
                            strData = ParseUtilty.RemoveHead(subObj.Name, ' ');
                        }
                        else if (strSubObjName.StartsWith("PRODUCT"))
                        {
                            strData = subObj.Name.Remove(0, 7);
                        }
                        else if (strSubObjName.StartsWith("PRODUC"))
                        {
                            strData = subObj.Name.Remove(0, 6);
                        }
                        else if (strSubObjName.StartsWith("PRODU"))
                        {
                            strData = subObj.Name.Remove(0, 5);
                        }
                        else
                        {
                            strData = subObj.Name.Remove(0, 4);
                        }
                        // The stage count comes from the already-parsed PARAMETER.
                        this.Products = new ColumnProduct(strData, this.PARAMETER.StageNumber, ref bParseError);
                    }
                    else if (strSubObjName.StartsWith(CUnitOperation.TFLOW))
                    {
                        // Both of the first two tests drop the first word; otherwise five or four
                        // leading characters are stripped, depending on how much of TFLOW was
                        // written.
                        if (strSubObjName.Contains(CUnitOperation.TFLOW + " "))
                        {
                            strData = ParseUtilty.RemoveHead(subObj.Name, ' ');
                        }
                        else if (strSubObjName.Contains("TFLOW "))
                        {
                            strData = ParseUtilty.RemoveHead(subObj.Name, ' ');
                        }
                        else if (strSubObjName.StartsWith("TFLOW"))
                        {
                            strData = subObj.Name.Remove(0, 5);
                        }
                        else
                        {
                            strData = subObj.Name.Remove(0, 4);
                        }

                        // GetPropertySplit locates the listed keywords, including abbreviations of
                        // TOTAL, in the data and returns them as name/content pairs.
                        List<PropertyPair> listTFLOW =
                            ParseUtilty.GetPropertySplit(new List<string>() {
                                "NET(L)", "NET(V)",
                                "TOT(L)", "TOT(V)",
                                "TOTA(L)", "TOTA(V)",
                                "TOTAL(L)", "TOTAL(V)",
                                "PA(L)", "PA(V)",
                                CUnitOperation.TSFEED, CUnitOperation.TSLIQUID, CUnitOperation.TSVAPOR},
                                    strData);
                        string strName = string.Empty;
                        string strContent = string.Empty;

                        for (int i = 0; i < listTFLOW.Count; i++)
                        {
                            PropertyPair ppPair = (PropertyPair)listTFLOW[i];
                            if (i < listTFLOW.Count - 1)
                            {
                                PropertyPair ppPairNext = (PropertyPair)listTFLOW[i + 1];
                                // Each pair's content is widened to the text from its first
                                // occurrence up to the first occurrence of the next pair's
                                // content. The last pair keeps the content it was returned with.
                                ppPair.Content = strData.Substring(strData.IndexOf(ppPair.Content),
                                    strData.IndexOf(ppPairNext.Content) - strData.IndexOf(ppPair.Content)).Trim();
                            }
                            string[] strInfo = ParseUtilty.CutByEqual(ppPair.Content);
                            // Without '=', the keyword is the name and the stage numbers are
                            // whatever follows the keyword text. For example, "NET(L) 3/5" gives
                            // name NET(L) and two pseudo products, for stages 3 and 5.
                            if (strInfo.Length == 1)
                            {
                                strName = ppPair.Name;
                                string strStageNumber = strInfo[0].Remove(0, ppPair.Name.Length).Trim();

                                if (strStageNumber.Contains("/"))
                                {
                                    foreach (string strStage in ParseUtilty.CutBySlash(strStageNumber))
                                    {
                                        ColumnPseudoProduct cProduct = new ColumnPseudoProduct(strName, strStage, ref bParseError);
                                        this.PseudoProducts.Add(
                                        cProduct);
                                    }
                                }
                                else
                                {
                                    ColumnPseudoProduct cProduct = new ColumnPseudoProduct(strName, strStageNumber, ref bParseError);
                                    this.PseudoProducts.Add(
                                        cProduct);
                                }
                            }
                            else if (strInfo.Length == 2)
                            {
                                strName = strInfo[0];
                                if (strInfo[1].Contains("/"))
                                {
                                    foreach (string strStage in ParseUtilty.CutBySlash(strInfo[1]))
                                    {
                                        ColumnPseudoProduct cProduct = new ColumnPseudoProduct(strName, strStage, ref bParseError);
                                        this.PseudoProducts.Add(
                                        cProduct);
                                    }
                                }
                                else
                                {
                                    ColumnPseudoProduct cProduct = new ColumnPseudoProduct(strName, strInfo[1], ref bParseError);
                                    this.PseudoProducts.Add(
                                        cProduct);
                                }
                            }
                        }
                    }
                    else if (strSubObjName.StartsWith(CUnitOperation.CONDENSER))
                    {
                        // The condenser is replaced by each CONDENSER statement.
                        strData = ParseUtilty.RemoveHead(subObj.Name, ' ');
                        this.Condenser = new ColumnCondenser(strData, ref bParseError);
                    }
                    else if (strSubObjName.StartsWith(CUnitOperation.DUTY) || strSubObjName.StartsWith(CUnitOperation.HEAT))
                    {
                        // The keyword's parentheses hold either a single value, which becomes
                        // strDutyUnitType, or two comma-separated values. With two values, the
                        // first goes to strQStage and the second to strDutyUnitType, and both are
                        // shared by every slash-separated duty entry that follows.
                        string strOption = ParseUtilty.GetHead(subObj.Name.Trim(), ' ');
                        string strDutyUnitType = string.Empty;
                        string strQStage = string.Empty;
                        if (strOption.Contains("("))
                        {
                            strDutyUnitType = ParseUtilty.GetParentheses(strOption);
                            if (strDutyUnitType.Contains(","))
                            {
                                string[] idxQstage = ParseUtilty.CutByComma(strDutyUnitType);
                                strQStage = idxQstage[0].Trim();
                                strDutyUnitType = idxQstage[1].Trim();
                            }
                        }
                        strData = ParseUtilty.RemoveHead(subObj.Name, ' ');
                        foreach (string str in ParseUtilty.CutBySlash(strData))
                        {
                            ColumnDuty dy = new ColumnDuty(str, strDutyUnitType, strQStage, ref bParseError);
                            this.DUTY.Add(dy);
                        }
                    }
                    else if (strSubObjName.StartsWith(CUnitOperation.REBOILER))
                    {
                        strData = ParseUtilty.RemoveHead(subObj.Name, ' ');
                        this.Reboiler = new ColumnReboiler(strData, ref bParseError);
                    }
                    else if (strSubObjName.StartsWith(CUnitOperation.QSPEC)
                        || strSubObjName.StartsWith(CUnitOperation.QCOLUMN)
                        || strSubObjName.StartsWith(CUnitOperation.QTRAY))
                    {
                        // The full statement, keyword included, is passed on, because the QSPEC,
                        // QCOLUMN or QTRAY head is itself part of the data.
                        ColumnHeatLG = new ColumnHeatLossGain(subObj.Name, ref bParseError);

                    }
                    else if (strSubObjName.StartsWith(CUnitOperation.PA) && !strSubObjName.StartsWith(CUnitOperation.PACKING))
                    {
                        _paIndex++;
                        strData = ParseUtilty.RemoveHead(subObj.Name, ' ');
                        ColumnPumpAroundAndBypass paObj = new ColumnPumpAroundAndBypass(strData, ref bParseError, _paIndex);
                        this.PA.Add(paObj);
                    }
                    else if (strSubObjName.StartsWith(CUnitOperation.PRESSURE) || strSubObjName.StartsWith(CUnitOperation.PSPEC))
                    {
                        // The whole statement, including the PRESSURE or PSPEC keyword, is handed
                        // to PressureProfile.
                        this.PressureData = new PressureProfile(subObj.Name, ref bParseError);
                    }
                    else if (strSubObjName.StartsWith(CUnitOperation.ESTIMATE))
                    {

                        strData = ParseUtilty.RemoveHead(subObj.Name, ' ');
                        ESTIMATE = new InitialEstimateGenerator(strData, ref bParseError);

                    }
                    else if (strSubObjName.StartsWith(CUnitOperation.TEMPERATURE))
                    {
                        TempProfileEstimate = new List<TrayTemperature>();
                        string strOption = ParseUtilty.GetHead(subObj.Name, ' ');
                        string strData2 = ParseUtilty.RemoveHead(subObj.Name, ' ');
                        // Called on both parts of the split before any parenthesised option is
                        // read from the head word; each estimate branch does the same.
                        CorrectUserEstimateParseIssue(ref strOption, ref strData2);
                        string strPhase = string.Empty;

                        // The phase comes from the keyword's parentheses and stays empty when none
                        // are written.
                        if (strOption.Contains("("))
                        {
                            strPhase = ParseUtilty.GetParentheses(strOption);
                        }

                        foreach (string str in ParseUtilty.CutBySlash(strData2))
                        {
                            TrayTemperature tp = new TrayTemperature(str, strPhase);
                            TempProfileEstimate.Add(tp);
                        }
                    }
                    else if (strSubObjName.StartsWith(CUnitOperation.VAPOR))
                    {
                        // With the LLEX algorithm the VAPOR statement is skipped entirely, and any
                        // earlier vapor estimate is left in place.
                        if (PARAMETER.ALGORITHM != ColumnAlgorithmType.LLEX)
                        {
                            VaporProfileEstimate = new List<TrayFlowRate>();
                            string strOption = ParseUtilty.GetHead(subObj.Name, ' ');
                            string strData2 = ParseUtilty.RemoveHead(subObj.Name, ' ');
                            CorrectUserEstimateParseIssue(ref strOption, ref strData2);
                            string strPhase = "M";
                            if (strOption.Contains("("))
                            {
                                strPhase = ParseUtilty.GetParentheses(strOption);
                            }
                            foreach (string str in ParseUtilty.CutBySlash(strData2))
                            {
                                // The vapor phase, which defaults to "M", is passed in the second
                                // argument slot; the LIQUID branch puts its strLiquid value in
                                // that same slot.
                                TrayFlowRate fr = new TrayFlowRate(str,strPhase, "", "");
                                VaporProfileEstimate.Add(fr);
                            }
                        }
                    }
                    else if (strSubObjName.StartsWith(CUnitOperation.LIQUID))
                    {
                        LiquidProfileEstimate = new List<TrayFlowRate>();
                        string strOption = ParseUtilty.GetHead(subObj.Name, ' ');
                        string strData2 = ParseUtilty.RemoveHead(subObj.Name, ' ');
                        CorrectUserEstimateParseIssue(ref strOption, ref strData2);
                        string strPhase = string.Empty;
                        string strLiquid = "M";

                        // The phase defaults to "L" for CHEMDIST and SURE and stays empty for
                        // other algorithms; strLiquid defaults to "M".
                        if (PARAMETER.ALGORITHM == ColumnAlgorithmType.CHEMDIST ||
                                PARAMETER.ALGORITHM == ColumnAlgorithmType.SURE)
                        {
                            strPhase = "L";
                        }

                        if (strOption.Contains("("))
                        {
                            // Two comma-separated values set the phase and then strLiquid. A
                            // single value is taken as the phase only when it is L, L1 or L2;
                            // anything else replaces strLiquid. For example, "(L2)" sets the phase
                            // to L2 and keeps "M", while "(W)" sets strLiquid to "W".
                            if (strOption.Contains(","))
                            {
                                string[] idxM = ParseUtilty.CutByComma(ParseUtilty.GetParentheses(strOption));
                                strPhase = idxM[0].Trim();
                                strLiquid = idxM[1].Trim();
                            }
                            else
                            {
                                string strParameter = ParseUtilty.GetParentheses(strOption);
                                if (strParameter == "L" || strParameter == "L1" || strParameter == "L2")
                                {
                                    strPhase = strParameter;
                                }
                                else 
                                {
                                    strLiquid = strParameter;
                                }
                            }
                        }

                        foreach (string str in ParseUtilty.CutBySlash(strData2))
                        {
                            TrayFlowRate fr = new TrayFlowRate(str, strLiquid, strPhase,"");
                            LiquidProfileEstimate.Add(fr);
                        }
                    }
                    else if (strSubObjName.StartsWith(CUnitOperation.CESTIMATE))
                    {
                        string strOption = ParseUtilty.GetHead(subObj.Name, ' ');
                        string strData2 = ParseUtilty.RemoveHead(subObj.Name, ' ');
                        CorrectUserEstimateParseIssue(ref strOption, ref strData2);
                        string strPhase = string.Empty;

                        // The phase defaults to "L" except under CHEMDIST; a parenthesised value
                        // on the keyword overrides it in every case.
                        if (PARAMETER.ALGORITHM != ColumnAlgorithmType.CHEMDIST)
                        {
                            strPhase = "L";

                        } 

                        if (strOption.Contains("("))
                        {
                            strPhase = ParseUtilty.GetParentheses(strOption);
                        }

                        // Entries are appended to the existing list, so several CESTIMATE
                        // statements accumulate rather than replace each other.
                        foreach (string str in ParseUtilty.CutBySlash(strData2))
                        {
                            TrayComposition tc = new TrayComposition(str, strPhase);
                            CompositionProfileEstimate.Add(tc);
                        }
                    }
                    else if (strSubObjName.StartsWith(CUnitOperation.FREEWATER))
                    {
                        // The head word is adjusted but not otherwise used; each slash-separated
                        // item becomes one freewater ratio entry.
                        FreewaterRatioEstimate = new List<TrayFreewaterRatio>();
                        string strOption = ParseUtilty.GetHead(subObj.Name, ' ');
                        string strData2 = ParseUtilty.RemoveHead(subObj.Name, ' ');
                        CorrectUserEstimateParseIssue(ref strOption, ref strData2);
                        foreach (string str in ParseUtilty.CutBySlash(strData2))
                        {
                            TrayFreewaterRatio tc = new TrayFreewaterRatio(str);
                            FreewaterRatioEstimate.Add(tc);
                        }
                    }
                    else if (strSubObjName.StartsWith(CUnitOperation.DEFINE))
                    {
                        strData = ParseUtilty.RemoveHead(subObj.Name, ' ');
                        // Definitions go to the shared GlobalDefine collection, tagged with
                        // "COLUMN" and this column's UID.
                        DEFINE def = new DEFINE(strData, "COLUMN", this.UID);
                        this.GlobalDefine.Add(def);
                    }
                    else if (strSubObjName.StartsWith(CUnitOperation.SPECIFICATION))
                    {
                        string strHead = ParseUtilty.GetHead(subObj.Name, ' ');
                        strData = ParseUtilty.RemoveHead(subObj.Name, ' ');
                        // Data containing the CUTPOINTS keyword becomes the single TBP
                        // specification, replacing any earlier one; other specifications go to the
                        // shared GlobalSpec collection.
                        if (strData.Contains(CComponent.CUTPOINTS))
                        {
                            this.TBP = new TBPCutpointSpecification(strData, this.UID,
                                this.FeedNames, this.ProductNames, this.SubObjNames,
                                ref bParseError);
                        }
                        else
                        {
                            Specification spec = new Specification(strData, "COLUMN", this.UID);
                            // A parenthesis anywhere in the head word marks the specification as
                            // inactive.
                            if (strHead.Contains("("))
                            {
                                spec.bInactiveSpec = true;
                            }
                            this.GlobalSpec.Add(spec);
                        }
                    }
                    else if (strSubObjName.StartsWith(CUnitOperation.PORDER))
                    {
                        this.PORDER = new List<string>();
                        strData = ParseUtilty.RemoveHead(subObj.Name, ' ');
                        foreach (string str in ParseUtilty.CutByComma(strData))
                        {
                            this.PORDER.Add(str);
                        }
                    }
                    else if (strSubObjName.StartsWith(CUnitOperation.VARY))
                    {
                        strData = ParseUtilty.RemoveHead(subObj.Name, ' ');
                        SpecificationVariable sVariable = new SpecificationVariable(strData, ref bParseError);
                        this.VARY.Add(sVariable);
                    }
                    else if (strSubObjName.StartsWith(CUnitOperation.TEFF))
                    {
                        // TEFF and CEFF both read an optional stage from the keyword's
                        // parentheses, defaulting to empty, and each statement replaces the
                        // previous object.
                        string strOption = ParseUtilty.GetHead(subObj.Name, ' ');
                        strData = ParseUtilty.RemoveHead(subObj.Name, ' ');
                        string strStage = string.Empty;
                        if (strOption.Contains("("))
                        {
                            strStage = ParseUtilty.GetParentheses(strOption);
                        }

                        TrayEff = new TrayEfficiency(strData, strStage);
                    }
                    else if (strSubObjName.StartsWith(CUnitOperation.CEFF))
                    {
                        string strOption = ParseUtilty.GetHead(subObj.Name, ' ');
                        strData = ParseUtilty.RemoveHead(subObj.Name, ' ');
                        string strStage = string.Empty;

                        if (strOption.Contains("("))
                        {
                            strStage = ParseUtilty.GetParentheses(strOption);
                        }

                        CompEff = new ComponentEfficiency(strData, strStage);

                    }
                    else if (strSubObjName.StartsWith(CUnitOperation.EFACTOR))
                    {
                        strData = ParseUtilty.RemoveHead(subObj.Name, ' ').Trim();
                        // double.Parse uses the current culture; text that does not parse throws,
                        // and the statement is flagged.
                        EFactor = new DoubleValue("", double.Parse(strData));
                    }
                    else if (strSubObjName.StartsWith(CUnitOperation.HOMOTOPY))
                    {
                        strData = ParseUtilty.RemoveHead(subObj.Name, ' ');
                        Homotopy = new HomotopyAnalysis(strData);
                    }
                    else if (strSubObjName.StartsWith(CUnitOperation.PRINT))
                    {
                        strData = ParseUtilty.RemoveHead(subObj.Name, ' ');
                        PRINT = new PrintOption(strData, ref bParseError);
                    }
                    else if (strSubObjName.StartsWith(CUnitOperation.RFPRINT))
                    {
                        strData = ParseUtilty.RemoveHead(subObj.Name, ' ');
                        RateFracPrint = new RateFracPrintOption(strData, ref bParseError);
                    }
                    else if (strSubObjName.StartsWith(CUnitOperation.PLOT))
                    {
                        strData = ParseUtilty.RemoveHead(subObj.Name, ' ');
                        PLOT = new PlotResult(strData, ref bParseError);
                    }
                    else if (strSubObjName.StartsWith(CUnitOperation.TSIZE))
                    {
                        strData = ParseUtilty.RemoveHead(subObj.Name, ' ');
                        TraySizing tSize = new TraySizing(strData, ref bParseError);
                        this.TSIZE.Add(tSize);
                    }
                    else if (strSubObjName.StartsWith(CUnitOperation.TRATE))
                    {
                        strData = ParseUtilty.RemoveHead(subObj.Name, ' ');
                        TrayRating tSize = new TrayRating(strData, ref bParseError);
                        this.TRATE.Add(tSize);
                    }
                    else if (strSubObjName.StartsWith(CUnitOperation.PACKING))
                    {
                        strData = ParseUtilty.RemoveHead(subObj.Name, ' ');
                        Packing packing = new Packing(strData, ref bParseError);
                        this.PACKING.Add(packing);
                    }                   
                    else if (strSubObjName.StartsWith(CUnitOperation.TOLERANCE))
                    {
                        strData = ParseUtilty.RemoveHead(subObj.Name, ' ');
                        TOLERANCE = new ToleranceSetting(strData, ref bParseError);
                    }
                    else if (strSubObjName.StartsWith(CUnitOperation.FZONE))
                    {
                        strData = ParseUtilty.RemoveHead(subObj.Name, ' ');
                        FZONE = new FlashZoneCalculation(strData, ref bParseError);
                    }
                    else if (strSubObjName.StartsWith(CUnitOperation.METHOD))
                    {
                        strData = ParseUtilty.RemoveHead(subObj.Name, ' ');
                        if (!string.IsNullOrEmpty(strData))
                        {
                            // With a comma, each slash-separated "method, segment" pair is stored
                            // under its integer segment number. For example, "A,1/B,2" gives {1:
                            // "A", 2: "B"}, and METHOD is taken from the value Values.First()
                            // yields.
                            if (strData.Contains(","))
                            {
                                foreach (string str in ParseUtilty.CutBySlash(strData))
                                {
                                    string[] segment = ParseUtilty.CutByComma(str);
                                    SegmentMethod.Add(int.Parse(segment[1].Trim()), segment[0].Trim());
                                }
                                this.METHOD = ParseUtilty.GetStringValue(this.SegmentMethod.Values.First());
                            }
                            else
                            {
                                // Without a comma, the whole text is the single method. Empty data
                                // leaves METHOD unchanged.
                                this.METHOD = ParseUtilty.GetStringValue(strData);
                            }
                        }

                    }
                    else if (strSubObjName.StartsWith(CUnitOperation.VLLECHECK))
                    {
                        strData = ParseUtilty.RemoveHead(subObj.Name, ' ');
                        // A new VLLECheck replaces any earlier one.
                        VLLECHECK = new VLLECheck(strData, ref bParseError);
                    }
                }
                catch (System.Exception)
                {
                    this.bParsingError = true;
                }
            }


        }

        /// <summary>
        /// Overhead phase defaulting is the only dependent default applied here; it needs Condenser
        /// and Products already parsed.
        /// </summary>
        private void SetDependentDefaultValues()
        {
            SetOverheadProductPhase(); 
        }

        /// <summary>
        /// With no condenser, or a MIXED or NONE condenser, the overhead flow is forced to "V"
        /// whatever the input said. Otherwise "L" is filled in only when no name was given.
        /// Products, with its OVHD flow rate, must exist; without a PRODUCT statement this step
        /// throws and the constructor flags a parsing error.
        /// </summary>
        private void SetOverheadProductPhase()
        {
            if (this.Condenser == null)
            {
                this.Products.OVHD.FlowRate.Name = "V";
            }
            else if (this.Condenser.TYPE == CondenserType.MIXED || this.Condenser.TYPE == CondenserType.NONE)
            {
                this.Products.OVHD.FlowRate.Name = "V";
            }
            else if (string.IsNullOrEmpty(this.Products.OVHD.FlowRate.Name))
            {
                this.Products.OVHD.FlowRate.Name = "L";
            }
        }



        #endregion
    }
}
