/*
 * Parses one LNG heat exchanger block (a head sentence plus child lines for OPERATION, HOT, COLD,
 * PLOT, DEFINE and METHOD) into properties, then turns it into a HYSYSLNGHeatExchanger and the
 * mixers, flashes and heat exchangers it needs. The constructor parses through SetValue and
 * registers the object in g_Map, and Convert2HYSYSObj later builds the HYSYS objects. During
 * conversion, ConvertHotAndColdCell fills the exchanger's per-side dictionaries and the
 * _HCellNumbers and _CCellNumbers maps, and ConvertHCurves reads both. SetInletAndOutletStreams
 * then rebuilds the flat stream lists that the earlier steps used as scratch space. Each HOT or
 * COLD child becomes a nested Cell that parses its own feeds, products and specs.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using HYSYSObjects;
using Common;
namespace P2Objects
{
    class P2LNGHeatExchanger :P2UnitOperationBase
    {
        #region Fields
         //For P2TOHYSYS	
        Dictionary<int, int> _HCellNumbers = new Dictionary<int,int>();
        /// <summary>
        /// Same as _HCellNumbers but for COLDS, whose indices also start at 0. A number present in
        /// both maps makes ConvertHCurves handle the curve on both sides.
        /// </summary>
        Dictionary<int, int> _CCellNumbers = new Dictionary<int, int>();
       
        #endregion

        #region Properties
        /// <summary>
        /// Default used when the head sentence has no ZONES keyword. A parsed ZONES value replaces
        /// it, and conversion passes it to the HYSYS exchanger as is.
        /// </summary>
        public QualifierValue ZONES { get; set; } = new QualifierValue("OUTPUT", "5");
        /// <summary>
        /// Stays null until the first HOT child. The order of the HOT children gives each side its
        /// index k, which keys every HotSide dictionary on the HYSYS exchanger.
        /// </summary>
        public List<Cell> HOTS { get; set; }
        /// <summary>
        /// Same as HOTS, but for COLD children and the ColdSide dictionaries.
        /// </summary>
        public List<Cell> COLDS { get; set; }
        /// <summary>
        /// Created on the first OPERATION child, and each later OPERATION child overwrites HLEAK.
        /// Conversion only tests it for null to set IsHeatLeak, so the HLEAK number is not passed
        /// on.
        /// </summary>
        public LNGHXOperation OPERATION { get; set; }
        /// <summary>
        /// Conversion only checks whether this is non-empty, and if so adds a not-converted note.
        /// </summary>
        public string PLOT { get; set; }
        #endregion

        #region Constructor
        /// <summary>
        /// Any exception while parsing or registering is logged with the UID and swallowed. The
        /// object may then be half filled and, if SetValue threw, absent from g_Map. The map key
        /// joins the LNGHEATEXCHANGER constant with the parsed UID, so registration has to follow
        /// SetValue.
        /// </summary>
        public P2LNGHeatExchanger(P2BaseObject obj)
        {
            try
            {
                SetValue(obj);
                g_Map.Add(CUnitOperation.LNGHEATEXCHANGER + UID, this);
            }
            catch (Exception)
            {
                DebugPrint.OutputDebugString(DebugLevel.Error, WarningLevel.Mandatory, String.Format(P2Globalization.GetString("ParseUO"), "LNGHeatExchanger", UID));
            }
        }

        #endregion

        #region Methods
        /// <summary>
        /// Reads UID, NAME and ZONES from the head sentence, records the raw text for conversion
        /// notes, then dispatches each child line on its uppercase leading keyword. The head
        /// sentence is uppercased before splitting, so Name is taken from uppercase text.
        /// </summary>
        private void SetValue(P2BaseObject obj)
        {
            //Head of the UO: Name
            string uoSentence = ParseUtilty.RemoveHead(obj.Name, ' ').Trim();

            List<string> propertysplit_2 = new List<string>();
            List<string> properties = new List<string> { CUnitOperation.UID, CUnitOperation.NAME, CUnitOperation.ZONES};
            // The uppercased sentence is cut at the UID, NAME and ZONES keywords. Pieces that
            // start with none of the three are ignored by the prefix checks below.
            List<PropertyPair> propertyPair = ParseUtilty.GetPropertySplit(properties, uoSentence.ToUpper());
            foreach (PropertyPair property in propertyPair)
            {
                propertysplit_2.Add(property.Content);
            }

            foreach (string strProperty in propertysplit_2.ToArray())
            {
                // UID passes through NameHelper.NotesName and then NameHelper.ConvertName with
                // false. The converted UID is the one that g_Map and every DEFINE parsed from the
                // children receive.
                if (strProperty.ToUpper().StartsWith(CUnitOperation.UID))
                {
                    UID = ParseUtilty.GetStringValue(strProperty);
                    NameHelper.NotesName(UID, false);
                    UID = NameHelper.ConvertName(UID, false);
                    AddedPropertyList.Add(CUnitOperation.UID);

                }
                else if (strProperty.ToUpper().StartsWith(CUnitOperation.NAME))
                {
                    Name = ParseUtilty.GetStringValue(strProperty);
                    AddedPropertyList.Add(CUnitOperation.NAME);
                }
                else if (strProperty.ToUpper().StartsWith(CUnitOperation.ZONES))
                {
                    ZONES = ParseUtilty.GetQualifierValue(strProperty);
                    AddedPropertyList.Add(CUnitOperation.ZONES);
                }
            }


            // P2Paragraphy collects the text of the block and of every child, one per line.
            // Conversion later adds it to the HYSYS exchanger's conversion notes.
            P2Paragraphy = obj.ToString() + "\n";
            //Subelement of LNGHeatExchanger
            foreach (P2BaseObject childObj in obj.Children)
            {
                P2Paragraphy = P2Paragraphy + childObj.ToString() + "\n";

                string childObjName = childObj.Name.ToUpper();
                string uoChildSentence = string.Empty;
                // Children are matched by prefix in this order, and each branch parses the text
                // after the first space. Only the DEFINE branch keeps that remainder untrimmed.
                if (childObjName.StartsWith(CUnitOperation.OPERATION))
                {
                    uoChildSentence = ParseUtilty.RemoveHead(childObjName, ' ').Trim();
                    if (OPERATION == null)
                    {
                        OPERATION = new LNGHXOperation();
                    }
                    // HLEAK takes the number parsed from the remainder of the OPERATION line.
                    OPERATION.HLEAK = ParseUtilty.GetDoubleValue(uoChildSentence);
                }
                else if (childObjName.StartsWith(CUnitOperation.HOT))
                {
                    uoChildSentence = ParseUtilty.RemoveHead(childObjName, ' ').Trim();
                    if (HOTS == null)
                    {
                        HOTS = new List<Cell>();
                    }

                    Cell p = new Cell(uoChildSentence);
                    HOTS.Add(p);
                }
                else if (childObjName.StartsWith(CUnitOperation.COLD))
                {
                    uoChildSentence = ParseUtilty.RemoveHead(childObjName, ' ').Trim();
                    if (COLDS == null)
                    {
                        COLDS = new List<Cell>();
                    }

                    Cell p = new Cell(uoChildSentence);
                    COLDS.Add(p);
                }
                else if (childObjName.StartsWith(CUnitOperation.PLOT))
                {
                    uoChildSentence = ParseUtilty.RemoveHead(childObjName, ' ').Trim();
                    PLOT = ParseUtilty.GetStringValue(uoChildSentence);
                }
                else if (childObjName.StartsWith(CUnitOperation.DEFINE))
                {
                    uoChildSentence = ParseUtilty.RemoveHead(childObj.Name.ToUpper(), ' ');
                    // Each define goes to the GlobalDefine list, tagged with this label and the
                    // UID parsed from the head sentence. Conversion splits the list into global
                    // and local defines.
                    DEFINE define = new DEFINE(uoChildSentence, "LNG Heat Exchanger", UID);
                    GlobalDefine.Add(define);
                }
                else if (childObjName.StartsWith(CUnitOperation.METHOD))
                {
                    uoChildSentence = ParseUtilty.RemoveHead(childObjName, ' ').Trim();
                    METHOD = ParseUtilty.GetStringValue(uoChildSentence);
                }

            }

        }

        /// <summary>
        /// Builds the HYSYS exchanger and returns it as the first element, followed by each mixer,
        /// flash and heat exchanger that the helper steps append to objColl, in creation order. Any
        /// exception, including a curve side number that is not an integer, makes the method log
        /// and return null rather than a partial array.
        /// </summary>
        public override HYSYSBaseObject[] Convert2HYSYSObj()
        {
            HYSYSBaseObject[] hysysobjs = null;
            try
            {
                List<HYSYSBaseObject> objColl = new List<HYSYSBaseObject>();
                HYSYSLNGHeatExchanger LNGHX = new HYSYSLNGHeatExchanger();
                objColl.Add(LNGHX);
                LNGHX.ConvertNotes.Add(P2Paragraphy);
                LNGHX.UID = UID;
                LNGHX.Name = this.Name;
                LNGHX.ZONES = ZONES;

                // PLOT has no HYSYS counterpart here, so a non-empty value only adds a note.
                if (PLOT != null && PLOT.Length > 0)
                {
                    LNGHX.ConvertNotes.Add(String.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "Plotting Results"));
                }

                if (OPERATION != null)
                {
                    LNGHX.IsHeatLeak = true;
                }

                // Must run before ConvertHCurves, which reads the per-side stream lists and the
                // cell-number maps filled here.
                ConvertHotAndColdCell(LNGHX, objColl);

                ConvertHCurves(LNGHX, objColl);

                // Runs after the side conversions because they overwrite InletStreams and
                // OutletStreams as scratch input for the mixer and flash helpers. This step
                // replaces both lists with the per-side results before the exchanger creates its
                // streams.
                SetInletAndOutletStreams(LNGHX);

                LNGHX.SetCreateStreams(objColl);

                // Defines are attached only when at least one DEFINE child was parsed.
                if (GlobalDefine.Count > 0)
                {
                    LNGHX.GlobalDefine = this.GlobalDefine;
                    //将GlobalDefine分为GlobalDefine和LocalDefine.
                    LNGHX.SeparateDefines();
                }
                hysysobjs = objColl.ToArray();
            }
            catch (Exception)
            {
                hysysobjs = null;
                DebugPrint.OutputDebugString(DebugLevel.Error, WarningLevel.Mandatory, string.Format(P2Globalization.GetString("ConvertUO"), "LNGHeatExchanger", UID));
            }
            return hysysobjs;
        }

        /// <summary>
        /// Turns each hot Cell and then each cold Cell into entries keyed by the cell's index k:
        /// inlet and outlet stream lists, duty, temperature, pressure drop and method, plus the
        /// NUMBER-to-index maps. A cell with several feeds or several phase products gets a mixer
        /// or flash added to objColl. That side then keeps whatever stream names the helper leaves
        /// in the exchanger's shared lists.
        /// </summary>
        private void ConvertHotAndColdCell(HYSYSLNGHeatExchanger LNGHX, List<HYSYSBaseObject> objColl)
        {
            if (HOTS != null)
            {
                for (int k = 0; k < HOTS.Count; k++)
                {
                    Cell hotCell = HOTS[k];
                    // Cells built by the Cell constructor always have a FEED list, so every hot
                    // side gets an inlet entry, which may be an empty list. The null placeholder
                    // is replaced below.
                    if (hotCell.FEED != null)
                    {
                        LNGHX.HotSidesInletStreams.Add(k, null);
                        List<string> feeds = new List<string>();
                        foreach (string feed in hotCell.FEED)
                        {
                            feeds.Add(feed);
                        }
                        // With two or more feeds, InletStreams is loaded with only these feeds so
                        // that HandleMultipleFeedToMixer can work on them. For feeds A and B,
                        // InletStreams becomes [A, B] before the call, and the side's inlet list
                        // becomes whatever InletStreams holds after it. A returned mixer gets the
                        // cell's raw METHOD as its fluid package when one is set.
                        if (feeds.Count > 1)
                        {
                            LNGHX.InletStreams.Clear();
                            foreach (string feed in feeds)
                            {
                                LNGHX.InletStreams.Add(feed);
                            }
                            HYSYSMixer pmixer = HYSYSObjectHelper.HandleMultipleFeedToMixer(LNGHX);
                            if (pmixer != null)
                            {
                                objColl.Add(pmixer);
                                if (!string.IsNullOrEmpty(hotCell.METHOD))
                                {
                                    pmixer.FluidPackage = hotCell.METHOD;
                                }
                                pmixer.SetCreateStreams(objColl);
                            }
                            feeds.Clear();
                            foreach (string _in in LNGHX.InletStreams)
                            {
                                feeds.Add(_in);
                            }

                        }

                        LNGHX.HotSidesInletStreams[k] = feeds;
                    }
                    // Outlets are registered for every side, even when the cell names no product;
                    // in that case the list is empty.
                    LNGHX.HotSidesOutletStreams.Add(k, null);
                    Dictionary<string, string> dic_OutStreamByPhase = new Dictionary<string, string>();
                    List<string> outStreams = new List<string>();
                    // Products are gathered in the fixed order V, L, M, W, S, and each phase
                    // letter is mapped to its stream name for the flash helper. For V=GAS and
                    // L=LIQ the list is [GAS, LIQ] and the map is {V: GAS, L: LIQ}. Two or more
                    // entries send the side down the flash path; a single product stays as the
                    // side's only outlet.
                    if (!string.IsNullOrEmpty(hotCell.V))
                    {
                        outStreams.Add(hotCell.V);
                        dic_OutStreamByPhase.Add("V", hotCell.V);
                    }
                    if (!string.IsNullOrEmpty(hotCell.L))
                    {
                        outStreams.Add(hotCell.L);
                        dic_OutStreamByPhase.Add("L", hotCell.L);
                    }

                    if (!string.IsNullOrEmpty(hotCell.M))
                    {
                        outStreams.Add(hotCell.M);
                        dic_OutStreamByPhase.Add("M", hotCell.M);
                    }

                    if (!string.IsNullOrEmpty(hotCell.W))
                    {
                        outStreams.Add(hotCell.W);
                        dic_OutStreamByPhase.Add("W", hotCell.W);
                    }
                    if (!string.IsNullOrEmpty(hotCell.S))
                    {
                        outStreams.Add(hotCell.S);
                        dic_OutStreamByPhase.Add("S", hotCell.S);
                    }

                    // As with feeds, OutletStreams is scratch input for FlashMultipleProduct. Each
                    // returned unit is added to objColl, given the raw METHOD when the cell has
                    // one, and creates its streams. The side's outlet list is then replaced by
                    // what the helper left in OutletStreams.
                    if (outStreams.Count > 1)
                    {
                        LNGHX.OutletStreams.Clear();
                        foreach (string outStream in outStreams)
                        {
                            LNGHX.OutletStreams.Add(outStream);
                        }
                        List<HYSYSObjects.HYSYSUnitOperationBase> list = HYSYSObjectHelper.FlashMultipleProduct(dic_OutStreamByPhase, LNGHX);
                        bool hasMethod = false;
                        if (!string.IsNullOrEmpty(hotCell.METHOD))
                        {
                            hasMethod = true;
                        }
                        if (list != null)
                        {
                            foreach (HYSYSUnitOperationBase flash in list)
                            {
                                objColl.Add(flash);
                                if (hasMethod)
                                {
                                    flash.FluidPackage = hotCell.METHOD;
                                }
                                flash.SetCreateStreams(objColl);
                            }
                        }
                        outStreams.Clear();
                        foreach (string stream in LNGHX.OutletStreams)
                        {
                            outStreams.Add(stream);
                        }
                    }
                    LNGHX.HotSidesOutletStreams[k] = outStreams;

                    // Duty and temperature are stored only when given, converted into HYSYS units
                    // by their unit class.
                    if (hotCell.DUTY != null)
                    {
                        LNGHX.HotSideDuties.Add(k, UnitConverter.GetHysysValue(UnitClassEnum.HEATFLOW, hotCell.DUTY));
                    }

                    if (hotCell.TEMPERATURE != null)
                    {
                        LNGHX.HotSideTemperatures.Add(k, UnitConverter.GetHysysValue(UnitClassEnum.TEMPERATURE, hotCell.TEMPERATURE));
                    }

                    // Each cell that has CELL adds its own note, so several such cells give
                    // repeated notes.
                    if (hotCell.CELL != null)
                    {
                        LNGHX.ConvertNotes.Add(String.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "CELL"));
                    }


                    // DP defaults to 0 in Cell, so a cell without DP, or with DP=0, adds no
                    // pressure-drop entry.
                    if (hotCell.DP != null)
                    {
                        if (hotCell.DP.Value != 0)
                        {
                            LNGHX.HotSideDeltaPressures.Add(k, UnitConverter.GetHysysValue(UnitClassEnum.PRESSUREDROP, hotCell.DP));
                        }
                    }

                    // The side dictionary stores the name returned by
                    // HYSYSFluidPackages.GetMethodName, whereas the mixers and flashes above
                    // receive the raw METHOD text.
                    if (!string.IsNullOrEmpty(hotCell.METHOD))
                    {
                        LNGHX.HotSideMethods.Add(k, HYSYSFluidPackages.GetMethodName(hotCell.METHOD));
                    }

                    // NUMBER is 0 for cells without a NUMBER keyword, so no curve can target them.
                    // The ContainsKey test keeps the first of two cells that share a number.
                    if (hotCell.NUMBER != 0 && !_HCellNumbers.ContainsKey(hotCell.NUMBER))
                    {
                        _HCellNumbers.Add(hotCell.NUMBER, k);
                    }

                }
            }

            // Cold cells follow the same steps into the ColdSide dictionaries and _CCellNumbers.
            // Their index k starts again at 0, which is why hot and cold numbers are kept in
            // separate maps.
            if (COLDS != null)
            {
                for (int k = 0; k < COLDS.Count; k++)
                {
                    Cell coldCell = COLDS[k];
                    if (coldCell.FEED != null)
                    {
                        LNGHX.ColdSidesInletStreams.Add(k, null);
                        List<string> feeds = new List<string>();
                        foreach (string feed in coldCell.FEED)
                        {
                            feeds.Add(feed);
                        }
                        if (feeds.Count > 1)
                        {
                            LNGHX.InletStreams.Clear();
                            foreach (string feed in feeds)
                            {
                                LNGHX.InletStreams.Add(feed);
                            }
                            HYSYSMixer pmixer = HYSYSObjectHelper.HandleMultipleFeedToMixer(LNGHX);
                            if (pmixer != null)
                            {
                                objColl.Add(pmixer);
                                if (!string.IsNullOrEmpty(coldCell.METHOD))
                                {
                                    pmixer.FluidPackage = coldCell.METHOD;
                                }
                                pmixer.SetCreateStreams(objColl);
                            }
                            feeds.Clear();
                            foreach (string _in in LNGHX.InletStreams)
                            {
                                feeds.Add(_in);
                            }
                        }
                        LNGHX.ColdSidesInletStreams[k] = feeds;
                    }

                    LNGHX.ColdSidesOutletStreams.Add(k, null);

                    Dictionary<string, string> dic_OutStreamByPhase = new Dictionary<string, string>();
                    List<string> outStreams = new List<string>();
                    if (!string.IsNullOrEmpty(coldCell.V))
                    {
                        outStreams.Add(coldCell.V);
                        dic_OutStreamByPhase.Add("V", coldCell.V);
                    }
                    if (!string.IsNullOrEmpty(coldCell.L))
                    {
                        outStreams.Add(coldCell.L);
                        dic_OutStreamByPhase.Add("L", coldCell.L);
                    }

                    if (!string.IsNullOrEmpty(coldCell.M))
                    {
                        outStreams.Add(coldCell.M);
                        dic_OutStreamByPhase.Add("M", coldCell.M);
                    }

                    if (!string.IsNullOrEmpty(coldCell.W))
                    {
                        outStreams.Add(coldCell.W);
                        dic_OutStreamByPhase.Add("W", coldCell.W);
                    }
                    if (!string.IsNullOrEmpty(coldCell.S))
                    {
                        outStreams.Add(coldCell.S);
                        dic_OutStreamByPhase.Add("S", coldCell.S);
                    }

                    if (outStreams.Count > 1)
                    {
                        LNGHX.OutletStreams.Clear();
                        foreach (string outStream in outStreams)
                        {
                            LNGHX.OutletStreams.Add(outStream);
                        }
                        List<HYSYSObjects.HYSYSUnitOperationBase> list = HYSYSObjectHelper.FlashMultipleProduct(dic_OutStreamByPhase, LNGHX);
                        bool hasMethod = false;
                        if (!string.IsNullOrEmpty(coldCell.METHOD))
                        {
                            hasMethod = true;
                        }
                        if (list != null)
                        {
                            foreach (HYSYSUnitOperationBase flash in list)
                            {
                                objColl.Add(flash);
                                if (hasMethod)
                                {
                                    flash.FluidPackage = coldCell.METHOD;
                                }
                                flash.SetCreateStreams(objColl);
                            }
                        }
                        outStreams.Clear();
                        foreach (string stream in LNGHX.OutletStreams)
                        {
                            outStreams.Add(stream);
                        }
                    }
                    LNGHX.ColdSidesOutletStreams[k] = outStreams;

                    if (coldCell.DUTY != null)
                    {
                        LNGHX.ColdSideDuties.Add(k, UnitConverter.GetHysysValue(UnitClassEnum.HEATFLOW, coldCell.DUTY));
                    }

                    if (coldCell.TEMPERATURE != null)
                    {
                        LNGHX.ColdSideTemperatures.Add(k, UnitConverter.GetHysysValue(UnitClassEnum.TEMPERATURE, coldCell.TEMPERATURE));
                    }
                    if (coldCell.CELL != null)
                    {
                        LNGHX.ConvertNotes.Add(String.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "CELL"));
                    }

                    if (coldCell.DP != null)
                    {
                        if (coldCell.DP.Value != 0)
                        {
                            LNGHX.ColdSideDeltaPressures.Add(k, UnitConverter.GetHysysValue(UnitClassEnum.PRESSUREDROP, coldCell.DP));
                        }
                    }

                    if (!string.IsNullOrEmpty(coldCell.METHOD))
                    {
                        LNGHX.ColdSideMethods.Add(k, HYSYSFluidPackages.GetMethodName(coldCell.METHOD));
                    }

                    if (coldCell.NUMBER != 0 && !_CCellNumbers.ContainsKey(coldCell.NUMBER))
                    {
                        _CCellNumbers.Add(coldCell.NUMBER, k);
                    }
                }
            }

        }

        /// <summary>
        /// Flattens the per-side lists into the exchanger's InletStreams and OutletStreams, with
        /// hot sides placed before cold sides in each list. Only sides with an inlet entry
        /// contribute inlets, while every side has an outlet entry.
        /// </summary>
        private void SetInletAndOutletStreams(HYSYSLNGHeatExchanger LNGHX)
        {
            LNGHX.InletStreams.Clear();
            foreach (int nHotSide in LNGHX.HotSidesInletStreams.Keys)
            {
                foreach (string no in LNGHX.HotSidesInletStreams[nHotSide])
                {
                    LNGHX.InletStreams.Add(no);
                }
            }
            foreach (int nColdSide in LNGHX.ColdSidesInletStreams.Keys)
            {
                foreach (string ns in LNGHX.ColdSidesInletStreams[nColdSide])
                {
                    LNGHX.InletStreams.Add(ns);
                }
            }

            LNGHX.OutletStreams.Clear();
            foreach (int nHotSide in LNGHX.HotSidesOutletStreams.Keys)
            {
                foreach (string no in LNGHX.HotSidesOutletStreams[nHotSide])
                {
                    LNGHX.OutletStreams.Add(no);
                }
            }

            foreach (int nColdSide in LNGHX.ColdSidesOutletStreams.Keys)
            {
                foreach (string no in LNGHX.ColdSidesOutletStreams[nColdSide])
                {
                    LNGHX.OutletStreams.Add(no);
                }
            }
        }

        /// <summary>
        /// Finds the curve object linked to this exchanger's UID. For each unit curve whose UID
        /// matches case-insensitively, it inserts a heat exchanger on the hot or cold side whose
        /// cell NUMBER equals the curve's ConnectSide. The inserted exchanger takes over the curve:
        /// it replaces this UID in LinkedIDs and in the curve, receives the plot points and side
        /// method, and is added to objColl.
        /// </summary>
        private void ConvertHCurves(HYSYSLNGHeatExchanger LNGHX, List<HYSYSBaseObject> objColl)
        {
            //Get all HCURVE.UID in the HCURVESDic having a same unitOP with LNGHX
            P2HCURVE hcurve_LNGHX = HYSYSObjectHelper.RetrieveHCurveObject(LNGHX.UID);
            //If not exist , return
            if (hcurve_LNGHX == null)
            {
                return;
            }

            for (int k = 0; k < hcurve_LNGHX.UnitCurves.Count; k++)
            {
                ////Search Curve by LNGHX.UID
                if (string.Compare(hcurve_LNGHX.UnitCurves[k].UID, LNGHX.UID, true) == 0)
                {
                    P2HCURVE.UOCurve currCurve = hcurve_LNGHX.UnitCurves[k];

                    // ConnectSide must parse as an integer. int.Parse throws otherwise, and the
                    // caller's catch then ends the whole conversion. The number is looked up in
                    // both maps, so a value used by both a hot and a cold cell inserts two
                    // exchangers.
                    int currCurve_ConnectedSideNumber = int.Parse(currCurve.ConnectSide);
                    int sideIndex = -1;
                    bool hasColdSide = false;
                    bool hasHotSide = false;
                    if (_CCellNumbers.ContainsKey(currCurve_ConnectedSideNumber))
                    {
                        hasColdSide = true;
                    }
                    if (_HCellNumbers.ContainsKey(currCurve_ConnectedSideNumber))
                    {
                        hasHotSide = true;
                    }

                    if (hasHotSide)
                    {
                        sideIndex = _HCellNumbers[currCurve_ConnectedSideNumber];
                        // Only the first inlet and first outlet of the side are passed to
                        // AddHeaterToUO, so the side needs at least one of each. An empty list
                        // throws, and the whole conversion fails.
                        HYSYSHeatExchanger hex = HYSYSObjectHelper.AddHeaterToUO(LNGHX.UID, LNGHX.HotSidesInletStreams[sideIndex][0], LNGHX.HotSidesOutletStreams[sideIndex][0]);
                        if (hex != null)
                        {
                            //Remove LNGHX.UID
                            hcurve_LNGHX.LinkedIDs.Remove(LNGHX.UID);
                            //Add Inserted HeatExchanger.UID.
                            hcurve_LNGHX.LinkedIDs.Add(hex.UID);

                            //Change LNGHXUID to HeatEXchanger.UID ,To output the complete script for one HCURVE.
                            currCurve.UID = hex.UID;


                            //Set Heat exchanger.HcurvePlotPoint
                            hex.HcurvePlotPoint = currCurve.POINTS;

                            //Set Cold side method
                            if (LNGHX.HotSideMethods.ContainsKey(sideIndex) && !string.IsNullOrEmpty(LNGHX.HotSideMethods[sideIndex]))
                            {
                                // The hot side's method is written to the inserted exchanger's
                                // ColdSideMethod, the same property that the cold branch sets.
                                hex.ColdSideMethod = LNGHX.HotSideMethods[sideIndex];
                            }

                            objColl.Add(hex);
                            hex.SetCreateStreams(objColl);

                        }

                    }
                    //If connects to the cold side. Then inserts an Exchanger downstream of the cold side feed stream.
                    if (hasColdSide)
                    {
                        // This also runs after the hot branch when the number is in both maps. The
                        // curve's UID then ends up as the cold branch's exchanger, because that
                        // assignment comes last.
                        sideIndex = _CCellNumbers[currCurve_ConnectedSideNumber];
                        // The same rule holds here: the cold side needs at least one inlet and one
                        // outlet stream, because only the first of each is used.
                        HYSYSHeatExchanger hex = HYSYSObjectHelper.AddHeaterToUO(LNGHX.UID, LNGHX.ColdSidesInletStreams[sideIndex][0], LNGHX.ColdSidesOutletStreams[sideIndex][0]);

                        if (hex != null)
                        {
                            //Remove LNGHX.UID
                            hcurve_LNGHX.LinkedIDs.Remove(LNGHX.UID);
                            //Add Inserted HeatExchanger.UID.
                            hcurve_LNGHX.LinkedIDs.Add(hex.UID);

                            //Change LNGHXUID to HeatEXchanger.UID ,To output the complete script for one HCURVE.
                            currCurve.UID = hex.UID;

                            hex.HcurvePlotPoint = currCurve.POINTS;
                            if (LNGHX.ColdSideMethods.ContainsKey(sideIndex) && !string.IsNullOrEmpty(LNGHX.ColdSideMethods[sideIndex]))
                            {
                                hex.ColdSideMethod = LNGHX.ColdSideMethods[sideIndex];
                            }
                            objColl.Add(hex);
                            hex.SetCreateStreams(objColl);

                        }


                    }
                }
            }

        }
        #endregion

        #region Sub_Class
        /// <summary>
        /// Holds one HOT or COLD line: feed names, one product stream per phase letter, duty,
        /// temperature, pressure drop, method, the NUMBER that curves refer to, and CELL, which
        /// conversion only notes as not converted.
        /// </summary>
        public class Cell : PropertyItem
        {

            public List<string> FEED { get; set; }
            public string V { get; set; }
            public string L { get; set; }
            public string W { get; set; }
            public string S { get; set; }
            public string M { get; set; }
            public string METHOD { get; set; }
            public DoubleValue DUTY { get; set; }
            public DoubleValue TEMPERATURE { get; set; }
            public int NUMBER { get; set; }
            public string CELL { get; set; }
            /// <summary>
            /// DP starts at 0, so it is not null unless set to null. A zero value means conversion
            /// adds no pressure-drop entry.
            /// </summary>
            private DoubleValue _dp = new DoubleValue("", 0);
            public DoubleValue DP
            {
                get { return _dp; }
                set { _dp = value; }
            }
            /// <summary>
            /// Cuts the FEED clause out of the raw text first because its value is a list of names,
            /// then splits what remains on the other keywords and hands each piece to SetValue. Key
            /// order is found on an uppercased copy with spaces removed. The cut, however, is made
            /// on the original text, so the separators between feed names survive for ParseFeed.
            /// </summary>
            public Cell(string source)
            {
                FEED = new List<string>();

                List<string> Keylist1 = new List<string>(){
					"FEED=",
					"V=",														 
					"L=",														 
					"W=",														 
					"S=",														 
					"M=",														 
					"DUTY",														 
					"TEMP",										 
					"NUMBER",												                                  
					"CELL=",	
                    "DP",                                                                                                                                           
					CUnitOperation.METHOD};

                string uoChildSentence = source.Replace(" ", "").ToUpper();
                List<PropertyPair> propertysplit = ParseUtilty.GetPropertySplit(Keylist1, uoChildSentence);
                int count = 0, indexStart = -1, indexEnd = -1;
                bool eachBlockStart = false;
                string FeedChain = string.Empty;
                //Actually the FEED is the first property here for LNG.
                foreach (PropertyPair pair in propertysplit)
                {
                    count++;
                    // FEED's start is taken from the original text; when "FEED=" is not written
                    // without a gap, FindCorrectIndex looks for FEED followed by spaces and an
                    // equals sign. The chain ends where the next key in split order begins. For
                    // "FEED=A,B V=C DUTY=5" the start is 0 and V= is found at 9, so the chain is
                    // "FEED=A,B " and the text left is "V=C DUTY=5".
                    if (pair.Name == "FEED=")
                    {
                        //Record Start PropertyInde.
                        indexStart = source.IndexOf("FEED=");

                        if (indexStart < 0)
                        {
                            FindCorrectIndex(ref indexStart, source, "FEED");
                        }
                        // This branch runs only when FEED is the last key found. The chain is
                        // then everything from the FEED position on, and the source is cut at
                        // that position.
                        if (count == propertysplit.Count && indexStart > -1)
                        {
                            FeedChain = source.Substring(indexStart);
                            source = source.Remove(indexStart);
                        }
                        eachBlockStart = true;

                    }
                    else if (eachBlockStart)
                    {
                        // Only the first key after FEED is used, because the loop breaks here, and
                        // the fallback search drops any '=' from the key name. If no end is found
                        // after the start, nothing is cut and FeedChain stays empty.
                        indexEnd = source.IndexOf(pair.Name);
                        if (indexEnd < 0)
                        {
                            FindCorrectIndex(ref indexEnd, source, pair.Name.Replace("=", ""));
                        }
                        //Record End PropertyInde.
                        if (indexStart > -1 && indexEnd > indexStart)
                        {
                            //Record End PropertyInde.
                            FeedChain = source.Substring(indexStart, indexEnd - indexStart);
                            source = source.Remove(indexStart, indexEnd - indexStart);
                        }
                        break;
                    }
                }

                // An empty chain leaves FEED as the empty list created above.
                if (!string.IsNullOrEmpty(FeedChain))
                {
                    ParseFeed(FeedChain);
                }
                //Remove FEED from keylist
                propertysplit.Clear();
                // FEED= is dropped from the keys so that the second split over the remaining text
                // yields only the other keywords.
                Keylist1.Remove("FEED=");
                propertysplit = ParseUtilty.GetPropertySplit(Keylist1, source.Replace(" ", ""));

                foreach (PropertyPair pair in propertysplit)
                {
                    SetValue(pair.Content);
                }



            }
            /// <summary>
            /// Assigns one keyword piece by its prefix; the text has no spaces here, so each value
            /// follows its keyword directly. Product names for V, L, W, S and M pass through
            /// NameHelper.NotesName and ConvertName with true, the same conversion ParseFeed
            /// applies to feeds, so inlet and outlet names are handled alike.
            /// </summary>
            private void SetValue(string strProperty)
            {
                if (strProperty.StartsWith("V="))
                {
                    string source = ParseUtilty.GetStringValue(strProperty).Trim();
                    NameHelper.NotesName(source, true);
                    V = NameHelper.ConvertName(source, true);
                    AddedPropertyList.Add("V");
                }
                else if (strProperty.StartsWith("L="))
                {
                    string sourceL = ParseUtilty.GetStringValue(strProperty).Trim();
                    NameHelper.NotesName(sourceL, true);
                    L = NameHelper.ConvertName(sourceL, true);
                    AddedPropertyList.Add("L");
                }
                else if (strProperty.StartsWith("W="))
                {
                    string sourceW = ParseUtilty.GetStringValue(strProperty).Trim();
                    NameHelper.NotesName(sourceW, true);
                    W = NameHelper.ConvertName(sourceW, true);
                    AddedPropertyList.Add("W");
                }
                else if (strProperty.StartsWith("S="))
                {
                    string sourceS = ParseUtilty.GetStringValue(strProperty).Trim();
                    NameHelper.NotesName(sourceS, true);
                    S = NameHelper.ConvertName(sourceS, true);
                    AddedPropertyList.Add("S");
                }
                else if (strProperty.StartsWith("M="))
                {
                    string sourceM = ParseUtilty.GetStringValue(strProperty).Trim();
                    NameHelper.NotesName(sourceM, true);
                    M = NameHelper.ConvertName(sourceM, true);
                    AddedPropertyList.Add("M");
                }
                else if (strProperty.StartsWith("DUTY"))
                {
                    // DUTY and TEMP are kept as parsed DoubleValue objects and converted to HYSYS
                    // units only during conversion.
                    DUTY = ParseUtilty.GetDoubleValue(strProperty);
                    AddedPropertyList.Add("DUTY");
                }
                else if (strProperty.StartsWith("TEMP"))
                {
                    TEMPERATURE = ParseUtilty.GetDoubleValue(strProperty);
                    AddedPropertyList.Add("TEMP");
                }
                else if (strProperty.StartsWith("NUMBER"))
                {
                    // Convert.ToInt32 throws on text that is not an integer. The exception leaves
                    // this constructor and reaches the exchanger's constructor, which logs it and
                    // skips registration.
                    NUMBER = Convert.ToInt32(ParseUtilty.GetStringValue(strProperty));
                }
                else if (strProperty.StartsWith("CELL"))
                {
                    CELL = ParseUtilty.GetStringValue(strProperty);
                }

                else if (strProperty.StartsWith("DP"))
                {
                    // A DP keyword without '=' leaves the default of 0.
                    if (strProperty.Contains("="))
                    {
                        DP = ParseUtilty.GetDoubleValue(strProperty);
                    }
                }
                else if (strProperty.StartsWith(CUnitOperation.METHOD))
                {
                    METHOD = ParseUtilty.GetStringValue(strProperty);
                }

            }
            /// <summary>
            /// Splits the FEED value into names with ParseUtilty.CutBySpaceOrComma and converts
            /// each name in written order, the same way as product names.
            /// </summary>
            private void ParseFeed(string strProperty)
            {
                string source = ParseUtilty.GetStringValue(strProperty).Trim();

                string[] strs = ParseUtilty.CutBySpaceOrComma(source);

                foreach (string s in strs)
                {
                    string s_t = s;
                    NameHelper.NotesName(s_t, true);
                    s_t = NameHelper.ConvertName(s_t, true);
                    FEED.Add(s_t);
                }
            }
            /// <summary>
            /// Moves index to an occurrence of keyName that is followed, after any spaces, by '='.
            /// When another character follows, the search restarts from that character. For "FEEDX
            /// FEED =A" the first hit at 0 is followed by X, so the search resumes at 4 and settles
            /// on 6, whose next non-space character is '='.
            /// </summary>
            private void FindCorrectIndex(ref int index, string sSource, string keyName)
            {
                ///如果只找到FEED,没有找到FEED=.此时index需要重定向：
                bool IS_FIND_CORRECT = false;
                int result = 0;
                while (!IS_FIND_CORRECT)
                {
                    index = sSource.IndexOf(keyName, result);
                    for (int j = index + keyName.Length; j < sSource.Length; j++)
                    {
                        if (sSource[j] != ' ')
                        {
                            if (sSource[j] == '=')
                            {
                                IS_FIND_CORRECT = true;
                                break;
                            }
                            else
                            {
                                result = j;
                                break;
                            }
                        }
                    }

                }
                if (!IS_FIND_CORRECT)
                {
                    index = -1;
                }
            }
        }
        /// <summary>
        /// Holds the parsed OPERATION line; HLEAK is its only value.
        /// </summary>
        public class LNGHXOperation
        {
            public DoubleValue HLEAK { get; set; }

        }
        #endregion
    }
}
