/*
 * Reads one heat exchanger unit from a parsed keyword tree and turns it into a HYSYSHeatExchanger,
 * plus any helper mixers and flash units it needs. The converting constructor calls SetData, which
 * reads the header (UID, NAME, PLOT) and hands each child line to one nested parser class chosen
 * by its leading keyword. Each nested class splits its text by a keyword list and assigns typed
 * values over built-in defaults. After parsing, the constructor registers the unit in
 * P2BaseObject.g_Map and creates any missing shell, baffle, calculation and option sections,
 * deriving the shell ID and baffle spacings from whether fins were given. Convert2HYSYSObj then
 * walks the sections in a fixed order, putting tube data on the cold side and shell data on the
 * hot side, and turns settings it cannot carry over into localized conversion notes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Common;
using HYSYSObjects;

namespace P2Objects
{
    /// <summary>
    /// Holds one parsed exchanger. Each section property below stays null until its child line
    /// appears, except SHELL, BAFFLE, HXCALC and CalOptionTYPE, which the converting constructor
    /// creates with defaults when they are absent. UID, Name, P2Paragraphy, METHOD and GlobalDefine
    /// come from P2UnitOperationBase and are filled in SetData.
    /// </summary>
    public class P2RigorousHeatExchanger : P2UnitOperationBase
    {
        #region Property

        /// <summary>
        /// Raw value of the header's PLOT keyword. It is uppercased because SetData uppercases the
        /// whole header before splitting it.
        /// </summary>
        public String PLOT { get; set; }
        
        /// <summary>
        /// Tube-side section; ConvertTubeConfig reads cold-side streams, geometry and coefficients
        /// from it. When no tube child line was present it stays null and conversion skips the tube
        /// side entirely, including its mixer and flash handling.
        /// </summary>
        public TubeConfiguration TUBES { get; set; }
        /// <summary>
        /// Non-null only when a fin child line was parsed. Its presence alone sets IsFinTube in the
        /// constructor, and that flag changes the default shell ID and the default outlet baffle
        /// spacing.
        /// </summary>
        public FinDefinition FINS { get; set; }
        public TubeNozzle TNOZZLE { get; set; }
        /// <summary>
        /// Shell-side section, which supplies the hot-side streams and shell geometry. After a
        /// constructor run that completes, it is never null: a default ShellConfiguration is
        /// created when the input has none, and SetDefaultID gives it an ID.
        /// </summary>
        public ShellConfiguration SHELL { get; set; }
        /// <summary>
        /// Created with defaults when absent. Its spacing default is derived from SHELL.ID, so it
        /// has to be completed after SHELL has its ID.
        /// </summary>
        public BaffleDefinition BAFFLE { get; set; }
        public ShellNozzle SNOZZLE { get; set; }
        public AttachedConfiguration ATTACH { get; set; }
        /// <summary>
        /// Filled from the child line that starts with CUnitOperation.TYPE. A default CalType is
        /// created when that line is absent, so its TEMA, orientation and flow defaults still reach
        /// the exchanger during conversion.
        /// </summary>
        public CalType CalOptionTYPE { get; set; }
        /// <summary>
        /// Option section whose HOTSIDE value decides whether the exchanger's hot side is flagged
        /// as the tube side. It is created with defaults when missing.
        /// </summary>
        public SimulationOption HXCALC { get; set; }
        /// <summary>
        /// Optional duty and outlet temperature targets. No default instance is created, so
        /// ConvertOperation runs only when an operation line was given.
        /// </summary>
        public OperatingSpecification OPERATION { get; set; }
        public OutputReport PRINT { get; set; }
        /// <summary>
        /// Remainder of the DATA child line after its keyword, kept as uppercased text with no
        /// further parsing.
        /// </summary>
        public String DATA { get; set; }

        /// <summary>
        /// Set to true only when a fin child line exists, and stays false for the parameterless
        /// constructor. The constructor reads it once to choose between the 15 IN and 23 IN shell
        /// ID defaults and between the 3 IN and 5 IN outlet spacing defaults.
        /// </summary>
        public Boolean IsFinTube { get; set; }
            
        #endregion

        #region Constructor

        /// <summary>
        /// Leaves every section null and does not register the unit in g_Map. Callers using it must
        /// populate the sections themselves before calling Convert2HYSYSObj.
        /// </summary>
        public P2RigorousHeatExchanger() { }

        /// <summary>
        /// Parses obj, registers the unit, then fills in defaults, and the order of these steps
        /// matters. SetData must run first so UID is known for the g_Map key. IsFinTube must be set
        /// before SHELL.SetDefaultID. SHELL must have an ID before BAFFLE.SetDefaultSpacingData
        /// reads it.
        /// </summary>
        public P2RigorousHeatExchanger(P2BaseObject obj)
        {
            try
            {
                SetData(obj);
                // The key joins the exchanger prefix from CUnitOperation to the converted UID. UID
                // was set by SetData on the line above.
                P2BaseObject.g_Map.Add(CUnitOperation.RIGOROUSHEATEXCHANGER + UID, this);
                if (FINS != null)
                {
                    IsFinTube = true;
                }
                // A shell section is created even when the input has none, because the baffle
                // spacing default below needs a shell ID.
                if (SHELL == null)
                {
                    SHELL = new ShellConfiguration();
                }
                // Runs even when SHELL came from the input. SetDefaultID fills the ID only when
                // none was parsed: 15 IN when fins are present, 23 IN otherwise.
                SHELL.SetDefaultID(IsFinTube);
                // A missing baffle line still gets a default BaffleDefinition, so ConvertBaffle
                // always has segment, cut, thickness and spacing values to transfer.
                if (BAFFLE == null)
                {
                    BAFFLE = new BaffleDefinition();
                }
                // The default SimulationOption has HOTSIDE "SHELL", which leaves the hot side on
                // the shell during conversion.
                if (HXCALC == null)
                {
                    HXCALC = new SimulationOption();
                }
                if (CalOptionTYPE == null)
                {
                    CalOptionTYPE = new CalType();
                }
                // Derives a missing baffle spacing as 20% of the shell ID. For example, the 23 IN
                // plain-tube default gives 4.6 IN and the 15 IN fin default gives 3 IN. A spacing
                // parsed from the input is kept.
                BAFFLE.SetDefaultSpacingData(SHELL.ID);
                // The outlet spacing default also depends on fins: 3 IN with fins, 5 IN without.
                // It applies only when no outlet spacing was parsed.
                BAFFLE.SetDefaultOutSpacingData(IsFinTube);

            }
            catch (System.Exception)
            {
                // Any exception during parsing or defaulting lands here. The steps after the
                // failing one are skipped, the object keeps whatever had been set so far, and only
                // a localized parse warning naming the UID is written.
                DebugPrint.OutputDebugString(DebugLevel.PARSEDEBUG, WarningLevel.PARSEWARNING, String.Format(P2Globalization.GetString("ParseUO"), "HXRIG", UID));
            }
        }

        /// <summary>
        /// Fills the header fields and the section objects from obj. The header text and the child
        /// names are uppercased before matching, so the nested parsers receive uppercase input even
        /// where they compare case-sensitively.
        /// </summary>
        void SetData(P2BaseObject obj)
        {
            String objStr = obj.Name.ToUpper();
            // leftString is the uppercased header with its head cut at the first space by
            // RemoveHead. The same call prepares every child line below.
            string leftString = ParseUtilty.RemoveHead(objStr, ' ');
            // P2Paragraphy collects the header and every child line as newline-terminated text.
            // Convert2HYSYSObj later copies it into the exchanger's ConvertNotes, so the source
            // text stays visible after conversion.
            this.P2Paragraphy = obj.ToString() + "\n";

            List<String> propertyList = new List<String>();
            propertyList.Add(CUnitOperation.UID); propertyList.Add(CUnitOperation.NAME); propertyList.Add(CUnitOperation.PLOT);
            // Only UID, NAME and PLOT are recognised in the header. Any other pair produced by the
            // split is ignored.
            foreach (PropertyPair pair in ParseUtilty.GetPropertySplit(propertyList, leftString))
            {
                String strContent = pair.Content.ToString().ToUpper();
                if (strContent.StartsWith(CUnitOperation.UID))
                {
                    this.UID = ParseUtilty.GetStringValue(strContent);
                    // NotesName sees the raw UID before ConvertName replaces it. The false flag is
                    // used for unit names such as this UID, while stream names in the nested
                    // parsers use true.
                    NameHelper.NotesName(UID, false);
                    UID = NameHelper.ConvertName(UID, false);
                }
                else if (strContent.StartsWith(CUnitOperation.NAME))
                {
                    this.Name = ParseUtilty.GetStringValue(strContent);
                }
                else if (strContent.StartsWith(CUnitOperation.PLOT))
                {
                    this.PLOT = ParseUtilty.GetStringValue(strContent);
                }
            }

            // Dispatches each child line by its leading keyword, and the first matching branch
            // wins. A repeated section replaces the earlier one, while DEFINE lines accumulate. A
            // child that matches no keyword only adds its text to P2Paragraphy.
            foreach (P2BaseObject child in obj.Children)
            {
                // The text is appended before dispatch, so it is recorded even for children that
                // match no branch.
                this.P2Paragraphy += child.ToString() + "\n";
                objStr = child.Name.ToUpper();
                String itemContent = String.Empty;
                if (objStr.StartsWith(CUnitOperation.TUBES))
                {
                    itemContent = ParseUtilty.RemoveHead(objStr, ' ');
                    TUBES = new TubeConfiguration(itemContent);
                }
                else if (objStr.StartsWith(CUnitOperation.FINS))
                {
                    itemContent = ParseUtilty.RemoveHead(objStr, ' ');
                    FINS = new FinDefinition(itemContent);
                }
                else if (objStr.StartsWith(CUnitOperation.TNOZZLE))
                {
                    itemContent = ParseUtilty.RemoveHead(objStr, ' ');
                    TNOZZLE = new TubeNozzle(itemContent);
                }
                else if (objStr.StartsWith(CUnitOperation.SHELL) || objStr.StartsWith(CUnitOperation.SHEL))
                {
                    itemContent = ParseUtilty.RemoveHead(objStr, ' ');
                    SHELL = new ShellConfiguration(itemContent);
                }
                else if (objStr.StartsWith(CUnitOperation.BAFFLE))
                {
                    itemContent = ParseUtilty.RemoveHead(objStr, ' ');
                    BAFFLE = new BaffleDefinition(itemContent);
                }
                else if (objStr.StartsWith(CUnitOperation.SNOZZLE))
                {
                    itemContent = ParseUtilty.RemoveHead(objStr, ' ');
                    SNOZZLE = new ShellNozzle(itemContent);
                }
                else if (objStr.StartsWith(CUnitOperation.ATTACH))
                {
                    itemContent = ParseUtilty.RemoveHead(objStr, ' ');
                    ATTACH = new AttachedConfiguration(itemContent);
                }
                else if (objStr.StartsWith(CUnitOperation.TYPE))
                {
                    itemContent = ParseUtilty.RemoveHead(objStr, ' ');
                    // The TYPE child line fills the calculation options, so the constructor's
                    // default CalType is not needed.
                    CalOptionTYPE = new CalType(itemContent);
                }
                else if (objStr.StartsWith(CUnitOperation.HXCALC))
                {
                    itemContent = ParseUtilty.RemoveHead(objStr, ' ');
                    HXCALC = new SimulationOption(itemContent);
                }
                else if (objStr.StartsWith(CUnitOperation.OPERATION))
                {
                    itemContent = ParseUtilty.RemoveHead(objStr, ' ');
                    OPERATION = new OperatingSpecification(itemContent);
                }
                else if (objStr.StartsWith(CUnitOperation.PRINT))
                {
                    itemContent = ParseUtilty.RemoveHead(objStr, ' ');
                    PRINT = new OutputReport(itemContent);
                }
                else if (objStr.StartsWith(CUnitOperation.DATA))
                {
                    itemContent = ParseUtilty.RemoveHead(objStr, ' ');
                    this.DATA = itemContent;
                }
                else if (objStr.StartsWith(CUnitOperation.DEFINE))
                {
                    itemContent = ParseUtilty.RemoveHead(objStr, ' ');
                    // Each DEFINE is tagged with "HX" and this unit's UID. UID is already set at
                    // this point because the header is parsed before the children.
                    DEFINE define = new DEFINE(itemContent, "HX", this.UID);
                    this.GlobalDefine.Add(define);
                }
                else if (objStr.StartsWith(CUnitOperation.METHOD))
                {
                    itemContent = ParseUtilty.RemoveHead(objStr, ' ');
                    // Stores the METHOD child text on the base class. This is separate from the
                    // METHOD keywords inside the tube and shell lines, which set each side's fluid
                    // method.
                    this.METHOD = itemContent;
                }
            }
        }

        #endregion

        #region Convert
        /// <summary>
        /// Builds the exchanger and adds it as element 0 of the result, so any mixers and flashes
        /// created by the tube and shell steps always come after it. Tube data goes to the cold
        /// side and shell data to the hot side. If an exception occurs, the partly filled list is
        /// still returned after a convert warning.
        /// </summary>
        public override HYSYSBaseObject[] Convert2HYSYSObj()
        {
            List<HYSYSBaseObject> objColl = new List<HYSYSBaseObject>();
            HYSYSHeatExchanger heatExchanger = new HYSYSHeatExchanger();
            // MapForHXRIG and the CombinedSTHX type are set the same way for every exchanger
            // converted here, whatever options were parsed.
            heatExchanger.MapForHXRIG = true;

            heatExchanger.ExchangerType = HysysHeatExchangerType.CombinedSTHX;
            try
            {
                // The exchanger is added before any conversion step, so even a failure in the
                // first section still returns it.
                objColl.Add(heatExchanger);
                heatExchanger.UID = this.UID;
                heatExchanger.Name = this.Name;
                // Copies the collected source text into the notes before any section adds its own
                // not-converted notes, so the source text comes first.
                heatExchanger.ConvertNotes.Add(P2Paragraphy);
                if (TUBES != null)
                {
                    // Runs before the shell step. Both steps use heatExchanger.InletStreams and
                    // OutletStreams as scratch lists, and each step clears them before use.
                    ConvertTubeConfig(heatExchanger,objColl);
                }
                if (FINS != null)
                {
                    ConvertFin(heatExchanger);
                }
                if (TNOZZLE != null)
                {
                    ConvertTubeNozzle(heatExchanger);
                }
                if (SHELL != null)
                {
                    ConvertShellConfig(heatExchanger,objColl);
                }
                if (BAFFLE != null)
                {
                    ConvertBaffle(heatExchanger);
                }
                if (SNOZZLE != null)
                {
                    ConvertShellNozzle(heatExchanger);
                }
                if (CalOptionTYPE != null)
                {
                    // Because a default CalType always exists after the constructor, this step
                    // runs even when the input had no TYPE line.
                    ConvertCalculationType(heatExchanger);
                }
                if (HXCALC != null)
                {
                    ConvertHXCalc(heatExchanger);
                }
                if (OPERATION != null)
                {
                    ConvertOperation(heatExchanger);
                }
                // Called only after both sides have their final stream lists, including any lists
                // replaced by the mixer and flash helpers.
                heatExchanger.SetInletAndOutletStreams();
                // Created streams go into the same objColl, so they appear in the returned array
                // after the helper units.
                heatExchanger.SetCreateStreams(objColl);
                // Defines are passed only when at least one was parsed; otherwise the exchanger's
                // own GlobalDefine is left untouched.
                if (GlobalDefine.Count > 0)
                {
                    heatExchanger.GlobalDefine = GlobalDefine;
                    heatExchanger.SeparateDefines();
                }
                // Runs last and needs heatExchanger.UID, which was copied at the start of the try
                // block.
                ConvertHCurves(heatExchanger);
            }
            catch (Exception)
            {
                DebugPrint.OutputDebugString(DebugLevel.CONVERTDEBUG, WarningLevel.CONVERTWARNING, String.Format(P2Globalization.GetString("ConvertUO"), "HXRIG", UID));
            }
            // The returned array keeps insertion order: the exchanger first, then the tube-side
            // helpers, the shell-side helpers and the streams they created.
            return objColl.ToArray();
        }

        /// <summary>
        /// Moves the tube section onto the cold side in this order: streams, pressure drops,
        /// multiple-feed and multiple-product handling, then geometry, material and coefficients.
        /// Keywords that cannot be transferred become localized notes carrying the UID. Any extra
        /// unit operations created for feeds or products are added to objColl.
        /// </summary>
        private void ConvertTubeConfig(HYSYSHeatExchanger heatExchanger, List<HYSYSBaseObject> objColl)
        {
            // Maps each product letter (V, L, W, S, M) to its stream name, in that fixed order,
            // for FlashMultipleProduct.
            Dictionary<String, String> keyValue = new Dictionary<String, String>();
            if (TUBES.FEED != null)
            {
                // Feeds are copied in the order they were parsed.
                for (int index = 0; index < TUBES.FEED.Count; index++)
                {
                    heatExchanger.ColdSideInletStreams.Add(TUBES.FEED[index]);
                }
            }

            // A product stream is used only when its name is non-empty. Each one added also gets a
            // keyValue entry under its letter.
            if (TUBES.V != null && TUBES.V.Length > 0)
            {
                heatExchanger.ColdSideOutletStreams.Add(TUBES.V);
                keyValue.Add("V", TUBES.V);
            }
            if (TUBES.L != null && TUBES.L.Length > 0)
            {
                heatExchanger.ColdSideOutletStreams.Add(TUBES.L);
                keyValue.Add("L", TUBES.L);
            }
            if (TUBES.W != null && TUBES.W.Length > 0)
            {
                heatExchanger.ColdSideOutletStreams.Add(TUBES.W);
                keyValue.Add("W", TUBES.W);
            }
            if (TUBES.S != null && TUBES.S.Length > 0)
            {
                heatExchanger.ColdSideOutletStreams.Add(TUBES.S);
                keyValue.Add("S", TUBES.S);
            }
            if (TUBES.M != null && TUBES.M.Length > 0)
            {
                heatExchanger.ColdSideOutletStreams.Add(TUBES.M);
                keyValue.Add("M", TUBES.M);
            }

            if (TUBES.METHOD != null && TUBES.METHOD.Length > 0)
            {
                // The tube METHOD is translated through HYSYSFluidPackages. The result is reused
                // below as the fluid package of any mixer or flash created for this side.
                heatExchanger.ColdSideMethod = HYSYSFluidPackages.GetMethodName(TUBES.METHOD);
            }
            if (TUBES.DPSHELL != null)
            {
                // DPSHELL and DPUNIT are converted with the same pressure-drop unit class and
                // stored as two separate exchanger values.
                heatExchanger.TSDPSHELL = UnitConverter.GetHysysValue(UnitClassEnum.PRESSUREDROPHYSYS, TUBES.DPSHELL);
            }

            if (TUBES.DPUNIT != null)
            {
                heatExchanger.TSDPUNIT = UnitConverter.GetHysysValue(UnitClassEnum.PRESSUREDROPHYSYS, TUBES.DPUNIT);
            }
            // The pressure-drop scale is never transferred; a non-null value only adds a note.
            if (TUBES.DPSCALE != null)
            {
                heatExchanger.ConvertNotes.Add(String.Format(P2Globalization.GetString("TSPDAdjustScaleNotConvert"), UID));
            }

            // With two or more feeds, the cold inlets are staged in InletStreams for
            // HandleMultipleFeedToMixer and then copied back. Whatever inlet list the helper
            // leaves therefore becomes the cold-side inlet list. A single feed skips this block.
            if (TUBES.FEED != null && TUBES.FEED.Count > 1)
            {
                // Cleared first so that no stream left over from earlier processing is passed to
                // the helper.
                heatExchanger.InletStreams.Clear();
                foreach (String stream in heatExchanger.ColdSideInletStreams)
                {
                    heatExchanger.InletStreams.Add(stream);
                }

                // A null result adds no mixer, but the copy-back below still runs.
                HYSYSMixer mixer = HYSYSObjectHelper.HandleMultipleFeedToMixer(heatExchanger);
                if (mixer != null)
                {
                    objColl.Add(mixer);

                    // The mixer gets the cold-side fluid package only when a tube METHOD was
                    // translated; otherwise its package is left as the helper set it.
                    if (!String.IsNullOrEmpty(heatExchanger.ColdSideMethod))
                    {
                        mixer.FluidPackage = heatExchanger.ColdSideMethod;
                    }
                    // Stream creation for the mixer writes into the same objColl as the exchanger,
                    // so its streams appear in the returned array.
                    mixer.SetCreateStreams(objColl);
                }

                // Cleared before the copy-back so the original feeds are not kept alongside the
                // helper's list.
                heatExchanger.ColdSideInletStreams.Clear();

                foreach (String stream in heatExchanger.InletStreams)
                {
                    heatExchanger.ColdSideInletStreams.Add(stream);
                }
            }
            // AddedPropertyList receives one letter for each product keyword parsed, so this block
            // runs when at least two products were named, for example V= and L=. The outlets are
            // staged in OutletStreams the same way the feeds were.
            if (TUBES.AddedPropertyList != null && TUBES.AddedPropertyList.Count > 1)
            {
                heatExchanger.OutletStreams.Clear();
                foreach (String stream in heatExchanger.ColdSideOutletStreams)
                {
                    heatExchanger.OutletStreams.Add(stream);
                }
                // Each flash returned by FlashMultipleProduct is added to objColl, given the
                // cold-side fluid package when one is set, and has its streams created.
                List<HYSYSUnitOperationBase> flashs = HYSYSObjectHelper.FlashMultipleProduct(keyValue, heatExchanger);
                if (flashs != null)
                {
                    foreach (HYSYSUnitOperationBase flash in flashs)
                    {
                        objColl.Add(flash);

                        if (!String.IsNullOrEmpty(heatExchanger.ColdSideMethod))
                        {
                            flash.FluidPackage = heatExchanger.ColdSideMethod;
                        }
                        flash.SetCreateStreams(objColl);
                    }
                }

                // The copy-back mirrors the inlet case: the helper's OutletStreams become the
                // cold-side outlets.
                heatExchanger.ColdSideOutletStreams.Clear();

                foreach (String stream in heatExchanger.OutletStreams)
                {
                    heatExchanger.ColdSideOutletStreams.Add(stream);
                }
            }
            // LENGTH, OD and ID start with defaults in TubeConfiguration (20 FT, 0.75 IN, 0.584
            // IN). They therefore reach the exchanger even when the input omits them.
            if (TUBES.LENGTH != null)
            {
                heatExchanger.TubeLength = UnitConverter.GetHysysValue(UnitClassEnum.LENGTHHYSYS, TUBES.LENGTH);
            }
            if (TUBES.OD != null)
            {
                heatExchanger.TubeOD = UnitConverter.GetHysysValue(UnitClassEnum.TUBEDIAMETER, TUBES.OD);
            }
            if (TUBES.ID != null)
            {
                heatExchanger.TubeID = UnitConverter.GetHysysValue(UnitClassEnum.TUBEDIAMETER, TUBES.ID);
            }
            if (TUBES.THICKNESS != null)
            {
                heatExchanger.TubeThickness = UnitConverter.GetHysysValue(UnitClassEnum.TUBEDIAMETER, TUBES.THICKNESS);
            }
            // For a gauge listed in ConvertBWG, this overwrites any TubeThickness converted from
            // THICKNESS just above.
            if (!String.IsNullOrEmpty(TUBES.BWG))
            {
                ConvertBWG(TUBES.BWG,heatExchanger);
            }

            int iNumber;
            // NUMBER and PASS are text. A value that fails TryParse leaves the exchanger's count
            // untouched. The defaults are "254" tubes and "2" passes.
            if (!String.IsNullOrEmpty(TUBES.NUMBER) && Int32.TryParse(TUBES.NUMBER, out iNumber))
            {
                heatExchanger.TubeNumberPerShell = iNumber;
            }
            int iPass;
            if (!String.IsNullOrEmpty(TUBES.PASS) && Int32.TryParse(TUBES.PASS, out iPass))
            {
                heatExchanger.TubePasses = iPass;
            }
            // The angles 30, 45 and 60 map to the triangular layouts and 90 maps to square. Any
            // other text leaves TubeLayout as it was. The default pattern is "90".
            if (!String.IsNullOrEmpty(TUBES.PATTERN))
            {
                if (TUBES.PATTERN == "30")
                {
                    heatExchanger.TubeLayout = TubeLayoutEnum.Tri30;
                }
                else if (TUBES.PATTERN == "45")
                {
                    heatExchanger.TubeLayout = TubeLayoutEnum.Tri45;
                }
                else if (TUBES.PATTERN == "60")
                {
                    heatExchanger.TubeLayout = TubeLayoutEnum.Tri60;
                }
                else if (TUBES.PATTERN == "90")
                {
                    heatExchanger.TubeLayout = TubeLayoutEnum.Square;
                }
            }
            if (TUBES.PITCH != null)
            {
                heatExchanger.TubePitch = UnitConverter.GetHysysValue(UnitClassEnum.TUBEDIAMETER, TUBES.PITCH);
            }
            // Only a material other than the default "CS" produces a note. The material itself is
            // never transferred.
            if (!String.IsNullOrEmpty(TUBES.MATERIAL) && TUBES.MATERIAL != "CS")
            {
                heatExchanger.ConvertNotes.Add(String.Format(P2Globalization.GetString("TubeMaterialNotConvert"), UID));
            }
            if (!String.IsNullOrEmpty(TUBES.LABEL))
            {
                heatExchanger.ConvertNotes.Add(String.Format(P2Globalization.GetString("TubeMaterialLabelNotConvert"), UID));
            }
            if (TUBES.DENSITY != null)
            {
                heatExchanger.TubeMaterialDensity = UnitConverter.GetHysysValue(UnitClassEnum.DENSITYHYSYS, TUBES.DENSITY);
            }
            // Material density and conductivity have no defaults, so they reach the exchanger only
            // when given in the input.
            if (TUBES.CONDUCTIVITY != null)
            {
                heatExchanger.TubeMaterialConductivity = UnitConverter.GetHysysValue(UnitClassEnum.THERMALCONDUCTIVITYHYSYS, TUBES.CONDUCTIVITY);
            }
            if (TUBES.FOUL != null)
            {
                heatExchanger.TubeFoul = UnitConverter.GetHysysValue(UnitClassEnum.FOULFACTORHYSYS, TUBES.FOUL);
            }
            if (TUBES.LAYER != null)
            {
                heatExchanger.ConvertNotes.Add(String.Format(P2Globalization.GetString("TSFoulingLayerNotConvert"), UID));
            }
            if (TUBES.HI != null)
            {
                // The tube film coefficient HI is converted with the overall
                // heat-transfer-coefficient unit class.
                heatExchanger.TubesideFilmCoeff = UnitConverter.GetHysysValue(UnitClassEnum.OVERALLHTCHYSYS,TUBES.HI);
            }
            if (TUBES.HSCALE != null)
            {
                heatExchanger.ConvertNotes.Add(String.Format(P2Globalization.GetString("TubeHSCALENotConvert"), UID));
            }
            if (TUBES.AROUGH != null)
            {
                heatExchanger.TubeAbsoluteRoughness = UnitConverter.GetHysysValue(UnitClassEnum.TUBEDIAMETER, TUBES.AROUGH);
            }
            if (TUBES.RROUGH != null)
            {
                heatExchanger.ConvertNotes.Add(String.Format(P2Globalization.GetString("TubeRROUGHNotConvert"), UID));
            }
            // Chooses which diameter is derived from the other two; later checks override earlier
            // ones. With no values given, or with only OD or only ID, thickness is derived.
            // Thickness or BWG alone derives ID. ID with thickness derives OD. OD with thickness
            // derives ID, which also wins when all three are given. Example: OD=1 and THICK=0.083
            // select ID.
            if (!TUBES.bThicknessSpecified)
            {
                heatExchanger.CalculateTube = TubeDiameterCalEnum.Thickness;
            }
            else
            {
                heatExchanger.CalculateTube = TubeDiameterCalEnum.ID;
            }
            if (TUBES.bIDSpecified && TUBES.bThicknessSpecified)
            {
                heatExchanger.CalculateTube = TubeDiameterCalEnum.OD;
            }
            if (TUBES.bODSpecified && TUBES.bThicknessSpecified)
            {
                heatExchanger.CalculateTube = TubeDiameterCalEnum.ID;
            }
        }

        /// <summary>
        /// Looks up a BWG string in a fixed table of millimetre thicknesses; for example, "12"
        /// gives 2.769 mm. Matching is exact, so "00" and "0" are different entries, and strings
        /// such as "37" or "012" match nothing and leave TubeThickness unchanged. The value is
        /// stored in mm directly, without UnitConverter.
        /// </summary>
        private void ConvertBWG(String BWG, HYSYSHeatExchanger heatExchanger)
        {
            switch (BWG)
            {
                case "00000": heatExchanger.TubeThickness = new DoubleValue("mm", 12.700); break;
                case "0000": heatExchanger.TubeThickness = new DoubleValue("mm", 11.532); break;
                case "000": heatExchanger.TubeThickness = new DoubleValue("mm", 10.795); break;
                case "00": heatExchanger.TubeThickness = new DoubleValue("mm", 9.652); break;
                case "0": heatExchanger.TubeThickness = new DoubleValue("mm", 8.636); break;
                case "1": heatExchanger.TubeThickness = new DoubleValue("mm", 7.620); break;
                case "2": heatExchanger.TubeThickness = new DoubleValue("mm", 7.214); break;
                case "3": heatExchanger.TubeThickness = new DoubleValue("mm", 6.579); break;
                case "4": heatExchanger.TubeThickness = new DoubleValue("mm", 6.045); break;
                case "5": heatExchanger.TubeThickness = new DoubleValue("mm", 5.588); break;
                case "6": heatExchanger.TubeThickness = new DoubleValue("mm", 5.156); break;
                case "7": heatExchanger.TubeThickness = new DoubleValue("mm", 4.572); break;
                case "8": heatExchanger.TubeThickness = new DoubleValue("mm", 4.191); break;
                case "9": heatExchanger.TubeThickness = new DoubleValue("mm", 3.759); break;
                case "10": heatExchanger.TubeThickness = new DoubleValue("mm", 3.404); break;
                case "11": heatExchanger.TubeThickness = new DoubleValue("mm", 3.048); break;
                case "12": heatExchanger.TubeThickness = new DoubleValue("mm", 2.769); break;
                case "13": heatExchanger.TubeThickness = new DoubleValue("mm", 2.413); break;
                case "14": heatExchanger.TubeThickness = new DoubleValue("mm", 2.108); break;
                case "15": heatExchanger.TubeThickness = new DoubleValue("mm", 1.829); break;
                case "16": heatExchanger.TubeThickness = new DoubleValue("mm", 1.651); break;
                case "17": heatExchanger.TubeThickness = new DoubleValue("mm", 1.473); break;
                case "18": heatExchanger.TubeThickness = new DoubleValue("mm", 1.245); break;
                case "19": heatExchanger.TubeThickness = new DoubleValue("mm", 1.067); break;
                case "20": heatExchanger.TubeThickness = new DoubleValue("mm", 0.889); break;
                case "21": heatExchanger.TubeThickness = new DoubleValue("mm", 0.813); break;
                case "22": heatExchanger.TubeThickness = new DoubleValue("mm", 0.711); break;
                case "23": heatExchanger.TubeThickness = new DoubleValue("mm", 0.635); break;
                case "24": heatExchanger.TubeThickness = new DoubleValue("mm", 0.559); break;
                case "25": heatExchanger.TubeThickness = new DoubleValue("mm", 0.508); break;
                case "26": heatExchanger.TubeThickness = new DoubleValue("mm", 0.457); break;
                case "27": heatExchanger.TubeThickness = new DoubleValue("mm", 0.406); break;
                case "28": heatExchanger.TubeThickness = new DoubleValue("mm", 0.356); break;
                case "29": heatExchanger.TubeThickness = new DoubleValue("mm", 0.330); break;
                case "30": heatExchanger.TubeThickness = new DoubleValue("mm", 0.305); break;
                case "31": heatExchanger.TubeThickness = new DoubleValue("mm", 0.254); break;
                case "32": heatExchanger.TubeThickness = new DoubleValue("mm", 0.229); break;
                case "33": heatExchanger.TubeThickness = new DoubleValue("mm", 0.203); break;
                case "34": heatExchanger.TubeThickness = new DoubleValue("mm", 0.178); break;
                case "35": heatExchanger.TubeThickness = new DoubleValue("mm", 0.127); break;
                case "36": heatExchanger.TubeThickness = new DoubleValue("mm", 0.102); break;
            }
        }
        /// <summary>
        /// Copies the fin settings onto the exchanger. The low-fin flag is only ever set to true
        /// here, never cleared. NUMBER, HEIGHT, THICKNESS and ROOT carry defaults, so they are
        /// written even when the fin line named only one keyword. AREA has no default and only
        /// produces a note.
        /// </summary>
        private void ConvertFin(HYSYSHeatExchanger heatExchanger)
        {
            if (FINS.bLowFinTube)
            {
                heatExchanger.bLowFinTube = true;
            }

            int iNumber;
            if (!String.IsNullOrEmpty(FINS.NUMBER) && Int32.TryParse(FINS.NUMBER, out iNumber))
            {
                // A fin count that is not an integer leaves FinNumber unchanged; the default text
                // is "19".
                heatExchanger.FinNumber = iNumber;
            }
            if (FINS.AREA != null)
            {
                heatExchanger.ConvertNotes.Add(String.Format(P2Globalization.GetString("FinTubeTAreaNotConvert"), UID));
            }
            if (FINS.HEIGHT != null)
            {
                // Fin dimensions all use the tube-diameter unit class, like the other small
                // lengths in this class.
                heatExchanger.FinHeight = UnitConverter.GetHysysValue(UnitClassEnum.TUBEDIAMETER, FINS.HEIGHT);
            }
            if (FINS.THICKNESS != null)
            {
                heatExchanger.FinThickness = UnitConverter.GetHysysValue(UnitClassEnum.TUBEDIAMETER, FINS.THICKNESS);
            }
            if (FINS.ROOT != null)
            {
                heatExchanger.FinRootDiameter = UnitConverter.GetHysysValue(UnitClassEnum.TUBEDIAMETER, FINS.ROOT);
            }
        }

        /// <summary>
        /// Transfers the inlet and outlet nozzle diameters parsed from one ID entry. Either may be
        /// null; for example, when only one number was given, only the inside diameter is set.
        /// </summary>
        private void ConvertTubeNozzle(HYSYSHeatExchanger heatExchanger)
        {
            if (TNOZZLE.InletNozzleID != null)
            {
                heatExchanger.TSNozzleInsideDiameter = UnitConverter.GetHysysValue(UnitClassEnum.TUBEDIAMETER,TNOZZLE.InletNozzleID);
            }

            if (TNOZZLE.OutletNozzleID != null)
            {
                heatExchanger.TSNozzleOutsideDiameter = UnitConverter.GetHysysValue(UnitClassEnum.TUBEDIAMETER,TNOZZLE.OutletNozzleID);
            }
        }

        /// <summary>
        /// Shell counterpart of ConvertTubeConfig. It fills the hot-side lists and HotSideMethod
        /// and stages streams through InletStreams and OutletStreams the same way. Shell geometry
        /// is limited to ID, series and parallel counts, fouling and film coefficient. Seals,
        /// material, label, density, fouling layer and the scale factors become notes.
        /// </summary>
        private void ConvertShellConfig(HYSYSHeatExchanger heatExchanger,List<HYSYSBaseObject> objColl)
        {
            // A fresh dictionary for this side, so FlashMultipleProduct sees only shell product
            // letters, never the tube ones.
            Dictionary<String, String> keyValue = new Dictionary<String, String>();
            if (SHELL.FEED != null)
            {
                for (int index = 0; index < SHELL.FEED.Count; index++)
                {
                    heatExchanger.HotSideInletStreams.Add(SHELL.FEED[index]);
                }
            }
            if (SHELL.V != null && SHELL.V.Length > 0)
            {
                heatExchanger.HotSideOutletStreams.Add(SHELL.V);
                keyValue.Add("V", SHELL.V);
            }
            if (SHELL.L != null && SHELL.L.Length > 0)
            {
                heatExchanger.HotSideOutletStreams.Add(SHELL.L);
                keyValue.Add("L", SHELL.L);
            }
            if (SHELL.W != null && SHELL.W.Length > 0)
            {
                heatExchanger.HotSideOutletStreams.Add(SHELL.W);
                keyValue.Add("W", SHELL.W);
            }
            if (SHELL.S != null && SHELL.S.Length > 0)
            {
                heatExchanger.HotSideOutletStreams.Add(SHELL.S);
                keyValue.Add("S", SHELL.S);
            }
            if (SHELL.M != null && SHELL.M.Length > 0)
            {
                heatExchanger.HotSideOutletStreams.Add(SHELL.M);
                keyValue.Add("M", SHELL.M);
            }

            // The shell METHOD becomes HotSideMethod and is later given as the fluid package to
            // any shell-side mixer or flash.
            if (SHELL.METHOD != null && SHELL.METHOD.Length > 0)
            {
                heatExchanger.HotSideMethod = HYSYSFluidPackages.GetMethodName(SHELL.METHOD);
            }
            if (SHELL.DPSHELL != null)
            {
                heatExchanger.SSDPSHELL = UnitConverter.GetHysysValue(UnitClassEnum.PRESSUREDROPHYSYS, SHELL.DPSHELL);
            }

            if (SHELL.DPUNIT != null)
            {
                heatExchanger.SSDPUNIT = UnitConverter.GetHysysValue(UnitClassEnum.PRESSUREDROPHYSYS, SHELL.DPUNIT);
            }

            // The shell pressure-drop scale is only reported as a note, like the tube one.
            if (SHELL.DPSCALE != null)
            {
                heatExchanger.ConvertNotes.Add(String.Format(P2Globalization.GetString("ShellDPSCALENotConvert"), UID));
            }
            // Two or more shell feeds go through HandleMultipleFeedToMixer. The inlet list it
            // leaves in InletStreams replaces HotSideInletStreams, and the hot-side method becomes
            // the mixer's fluid package.
            if (SHELL.FEED != null && SHELL.FEED.Count > 1)
            {
                // Clearing removes whatever the tube step left in the shared scratch list before
                // the shell feeds are staged.
                heatExchanger.InletStreams.Clear();
                foreach (String stream in heatExchanger.HotSideInletStreams)
                {
                    heatExchanger.InletStreams.Add(stream);
                }

                HYSYSMixer mixer = HYSYSObjectHelper.HandleMultipleFeedToMixer(heatExchanger);
                if (mixer != null)
                {
                    objColl.Add(mixer);

                    if (!String.IsNullOrEmpty(heatExchanger.HotSideMethod))
                    {
                        mixer.FluidPackage = heatExchanger.HotSideMethod;
                    }
                    mixer.SetCreateStreams(objColl);
                }

                heatExchanger.HotSideInletStreams.Clear();

                foreach (String stream in heatExchanger.InletStreams)
                {
                    heatExchanger.HotSideInletStreams.Add(stream);
                }
            }
            // Runs when two or more shell products were named, with the same staging and copy-back
            // as the tube outlets.
            if (SHELL != null && SHELL.AddedPropertyList.Count > 1)
            {
                heatExchanger.OutletStreams.Clear();
                foreach (String stream in heatExchanger.HotSideOutletStreams)
                {
                    heatExchanger.OutletStreams.Add(stream);
                }
                // Each flash returned here is added after any tube-side helpers in objColl.
                List<HYSYSUnitOperationBase> flashs = HYSYSObjectHelper.FlashMultipleProduct(keyValue,heatExchanger);
                if (flashs != null)
                {
                    foreach (HYSYSUnitOperationBase flash in flashs)
                    {
                        objColl.Add(flash);

                        if (!String.IsNullOrEmpty(heatExchanger.HotSideMethod))
                        {
                            flash.FluidPackage = heatExchanger.HotSideMethod;
                        }
                        flash.SetCreateStreams(objColl);
                    }
                }

                heatExchanger.HotSideOutletStreams.Clear();

                foreach (String stream in heatExchanger.OutletStreams)
                {
                    heatExchanger.HotSideOutletStreams.Add(stream);
                }
            }
            // SHELL.ID is normally non-null here because the constructor's SetDefaultID filled it
            // with 15 or 23 IN.
            if (SHELL.ID != null)
            {
                heatExchanger.ShellInnerDiameter = UnitConverter.GetHysysValue(UnitClassEnum.TUBEDIAMETER, SHELL.ID);
            }

            int iNumber;
            // SERIES and PARALLEL default to "1". Text that is not an integer leaves the
            // exchanger's counts unchanged.
            if (!String.IsNullOrEmpty(SHELL.SERIES) && Int32.TryParse(SHELL.SERIES, out iNumber))
            {
                heatExchanger.ShellInSeries = iNumber;
            }

            int iPass;
            if (!String.IsNullOrEmpty(SHELL.PARALLEL) && Int32.TryParse(SHELL.PARALLEL, out iPass))
            {
                heatExchanger.ShellInParallel = iPass;
            }
            // Seals and material are not transferred; any non-empty value only adds a note.
            if (!String.IsNullOrEmpty(SHELL.SEALS))
            {
                heatExchanger.ConvertNotes.Add(String.Format(P2Globalization.GetString("ShellSEALSNotConvert"),UID));
            }
            if (!String.IsNullOrEmpty(SHELL.MATERIAL))
            {
                heatExchanger.ConvertNotes.Add(String.Format(P2Globalization.GetString("ShellMaterialNotConvert"), UID));
            }
            if (!String.IsNullOrEmpty(SHELL.LABEL))
            {
                heatExchanger.ConvertNotes.Add(String.Format(P2Globalization.GetString("ShellMLabelNotConvert"), UID));
            }
            if (SHELL.DENSITY != null)
            {
                heatExchanger.ConvertNotes.Add(String.Format(P2Globalization.GetString("ShellMDensityNotConvert"), UID));
            }
            // Shell fouling defaults to 0.002 HFF/B and is converted with the fouling unit class,
            // like the tube fouling.
            if (SHELL.FOUL != null)
            {
                heatExchanger.ShellFouling = UnitConverter.GetHysysValue(UnitClassEnum.FOULFACTORHYSYS, SHELL.FOUL);
            }
            if (SHELL.LAYER != null)
            {
                heatExchanger.ConvertNotes.Add(String.Format(P2Globalization.GetString("ShellFoulingLayerNotConvert"), UID));
            }
            // HO has no default, so ShellsideFilmCoeff is set only from an input value.
            if (SHELL.HO != null)
            {
                heatExchanger.ShellsideFilmCoeff = UnitConverter.GetHysysValue(UnitClassEnum.OVERALLHTCHYSYS, SHELL.HO);
            }
            if (SHELL.HSCALE != null)
            {
                heatExchanger.ConvertNotes.Add(String.Format(P2Globalization.GetString("ShellHSCALENotConvert"), UID));
            }
        }
        /// <summary>
        /// Copies the baffle settings. Any non-empty NTIW text turns on NoTubeInWindow. NFAR and
        /// SHEET produce notes. Spacing and outlet spacing are normally present through the
        /// constructor's defaults.
        /// </summary>
        private void ConvertBaffle(HYSYSHeatExchanger heatExchanger)
        {
            if (!String.IsNullOrEmpty(BAFFLE.SEGMENT))
            {
                // The segment text is passed as parsed; the default is "SINGLE".
                heatExchanger.ShellBaffleType = BAFFLE.SEGMENT;
            }
            if (!String.IsNullOrEmpty(BAFFLE.NTIW))
            {
                heatExchanger.NoTubeInWindow = true;
            }
            if (BAFFLE.CUT != null)
            {
                // Built directly as a unitless value rather than through UnitConverter. The parser
                // has already scaled fractional cuts to percent.
                heatExchanger.ShellBaffleCut = new DoubleValue("",BAFFLE.CUT.Value);
            }
            if (BAFFLE.NFAR != null)
            {
                heatExchanger.ConvertNotes.Add(String.Format(P2Globalization.GetString("BaffleNFARNotConvert"), UID));
            }
            if (BAFFLE.THICKNESS != null)
            {
                // Baffle thickness defaults to 0.1875 IN and uses the tube-diameter unit class.
                heatExchanger.ShellBaffleThickness = UnitConverter.GetHysysValue(UnitClassEnum.TUBEDIAMETER, BAFFLE.THICKNESS);
            }
            if (BAFFLE.SHEET != null)
            {
                heatExchanger.ConvertNotes.Add(String.Format(P2Globalization.GetString("BaffleSheetNotConvert"), UID));
            }
            if (BAFFLE.SPACING != null)
            {
                heatExchanger.ShellBaffleSpacing = UnitConverter.GetHysysValue(UnitClassEnum.TUBEDIAMETER, BAFFLE.SPACING);
            }
            if (BAFFLE.INSPACING != null)
            {
                // Inlet spacing has no default, so ShellBaffleInSpacing is set only from input.
                heatExchanger.ShellBaffleInSpacing = UnitConverter.GetHysysValue(UnitClassEnum.TUBEDIAMETER, BAFFLE.INSPACING);
            }
            if (BAFFLE.OUTSPACING != null)
            {
                heatExchanger.ShellBaffleOutSpacing = UnitConverter.GetHysysValue(UnitClassEnum.TUBEDIAMETER, BAFFLE.OUTSPACING);
            }
        }

        /// <summary>
        /// Only the inlet and outlet diameters are transferred. A non-empty nozzle type (default
        /// "CONVENTIONAL") adds a note, and so does each length, area or clearance that was parsed.
        /// </summary>
        private void ConvertShellNozzle(HYSYSHeatExchanger heatExchanger)
        {
            if (!String.IsNullOrEmpty(SNOZZLE.TYPE))
            {
                heatExchanger.ConvertNotes.Add(String.Format(P2Globalization.GetString("SNozzleNotConvert"), UID));
            }
            if (SNOZZLE.InletID != null)
            {
                heatExchanger.ShellNozzleInnerDiameter = UnitConverter.GetHysysValue(UnitClassEnum.TUBEDIAMETER,SNOZZLE.InletID);
            }
            if (SNOZZLE.OutletID != null)
            {
                heatExchanger.ShellNozzleOuterDiameter = UnitConverter.GetHysysValue(UnitClassEnum.TUBEDIAMETER,SNOZZLE.OutletID);
            }
            if (SNOZZLE.InletLENGTH != null)
            {
                heatExchanger.ConvertNotes.Add(String.Format(P2Globalization.GetString("SNozzleInLenNotConvert"),UID));
            }
            if (SNOZZLE.OutletLENGTH != null)
            {
                heatExchanger.ConvertNotes.Add(String.Format(P2Globalization.GetString("SNozzleOutLenNotConvert"),UID));
            }
            if (SNOZZLE.InletAREA != null)
            {
                heatExchanger.ConvertNotes.Add(String.Format(P2Globalization.GetString("SNozzleInAreaNotConvert"),UID));
            }
            if (SNOZZLE.OutletAREA != null)
            {
                heatExchanger.ConvertNotes.Add(String.Format(P2Globalization.GetString("SNozzleOutAreaNotConvert"),UID));
            }
            if (SNOZZLE.InletCLEARANCE != null)
            {
                heatExchanger.ConvertNotes.Add(String.Format(P2Globalization.GetString("SNozzleInClearNotConvert"),UID));
            }
            if (SNOZZLE.OutletCLEARANCE != null)
            {
                heatExchanger.ConvertNotes.Add(String.Format(P2Globalization.GetString("SNozzleOutClearNotConvert"),UID));
            }
        }

        /// <summary>
        /// TEMA type, orientation and flow direction are passed as strings exactly as parsed; the
        /// defaults are "AES", "HORIZONTAL" and "COUNTERCURRENT". Area, U estimate and U scale
        /// become notes.
        /// </summary>
        private void ConvertCalculationType(HYSYSHeatExchanger heatExchanger)
        {
            if (!String.IsNullOrEmpty(CalOptionTYPE.TEMA))
            {
                heatExchanger.TEMAType = CalOptionTYPE.TEMA;
            }

            if (CalOptionTYPE.AREA != null)
            {
                heatExchanger.ConvertNotes.Add(String.Format(P2Globalization.GetString("EffectiveAreaNotConvert"),UID));
            }

            if (!String.IsNullOrEmpty(CalOptionTYPE.ORIENTATION))
            {
                heatExchanger.ExchangerOrientation = CalOptionTYPE.ORIENTATION;
            }

            if (!String.IsNullOrEmpty(CalOptionTYPE.FLOW))
            {
                heatExchanger.FlowDirection = CalOptionTYPE.FLOW;
            }

            if (CalOptionTYPE.UESTIMATE != null)
            {
                heatExchanger.ConvertNotes.Add(String.Format(P2Globalization.GetString("UEstimateNotConvert"),UID));
            }
            if (CalOptionTYPE.USCALE != null)
            {
                heatExchanger.ConvertNotes.Add(String.Format(P2Globalization.GetString("UScaleNotConvert"), UID));
            }
        }

        /// <summary>
        /// Method and model choices are not transferred and only produce notes. The hot side is
        /// flagged as the tube side when HOTSIDE, uppercased and trimmed, starts with T. "TUBE" or
        /// " t" sets the flag, while the default "SHELL" leaves it false.
        /// </summary>
        private void ConvertHXCalc(HYSYSHeatExchanger heatExchanger)
        {
            if (!String.IsNullOrEmpty(HXCALC.DPSMETHOD))
            {
                heatExchanger.ConvertNotes.Add(String.Format(P2Globalization.GetString("DPSMETHODNotConvert"),UID));
            }
            if (!String.IsNullOrEmpty(HXCALC.DPTMETHOD))
            {
                heatExchanger.ConvertNotes.Add(String.Format(P2Globalization.GetString("DPTMETHODNotConvert"), UID));
            }
            if (!String.IsNullOrEmpty(HXCALC.HTCMETHOD))
            {
                heatExchanger.ConvertNotes.Add(String.Format(P2Globalization.GetString("HTCMETHODNotConvert"), UID));
            }
            if (!String.IsNullOrEmpty(HXCALC.MODEL))
            {
                heatExchanger.ConvertNotes.Add(String.Format(P2Globalization.GetString("CALMODELNotConvert"), UID));
            }
            if (!String.IsNullOrEmpty(HXCALC.HOTSIDE) && HXCALC.HOTSIDE.ToUpper().Trim().StartsWith("T"))
            {
                heatExchanger.bHotSideIsTube = true;
            }
        }
        /// <summary>
        /// Duty goes through the duty unit class. The shell temperature STEMP becomes the hot-side
        /// outlet temperature and TTEMP the cold-side one, matching the shell-hot, tube-cold
        /// assignment. Both temperatures use the temperature-difference unit class.
        /// </summary>
        private void ConvertOperation(HYSYSHeatExchanger heatExchanger)
        {
            if (OPERATION.DUTY != null)
            {
                heatExchanger.Duty = UnitConverter.GetHysysValue(UnitClassEnum.DUTYHYSYS,OPERATION.DUTY);
            }
            if (OPERATION.STEMP != null)
            {
                heatExchanger.HotSideOutletTemperature = UnitConverter.GetHysysValue(UnitClassEnum.TEMPERATUREDELTAHYSYS,OPERATION.STEMP);
            }
            if (OPERATION.TTEMP != null)
            {
                heatExchanger.ColdSideOutletTemperature = UnitConverter.GetHysysValue(UnitClassEnum.TEMPERATUREDELTAHYSYS, OPERATION.TTEMP);
            }
        }


        /// <summary>
        /// Looks up the curve object for this UID and takes the POINTS of the first unit curve
        /// whose UID matches, ignoring case. With no curve object, or no match, the exchanger's
        /// plot points stay as they were.
        /// </summary>
        private void ConvertHCurves(HYSYSHeatExchanger heatExchanger)
        {
            P2HCURVE hCurve = HYSYSObjectHelper.RetrieveHCurveObject(heatExchanger.UID);

            if (hCurve != null)
            {
                for (int index = 0; index < hCurve.UnitCurves.Count; index++)
                {
                    // The comparison ignores case, so "E-1" and "e-1" match.
                    if (String.Compare(hCurve.UnitCurves[index].UID,heatExchanger.UID,true) == 0)
                    {
                        P2HCURVE.UOCurve uOCurve = hCurve.UnitCurves[index];
                        heatExchanger.HcurvePlotPoint = uOCurve.POINTS;
                        break;
                    }
                }
            }
        }
        #endregion

        #region SubClass
        /// <summary>
        /// Parses the tube line into streams, geometry, material, coefficients and pressure-drop
        /// settings. Many fields start from defaults and change only when the keyword appears with
        /// a value. The bODSpecified, bIDSpecified and bThicknessSpecified flags record which
        /// diameters the input gave, for the CalculateTube choice in ConvertTubeConfig.
        /// </summary>
        public class TubeConfiguration : PropertyItem
        {
            #region Property
            /// <summary>
            /// Tube inlet stream names after NameHelper conversion. The constructor creates the
            /// list empty and ParseFeed fills it.
            /// </summary>
            public List<String> FEED { get; set; }
            /// <summary>
            /// Product stream names under the letters V, L, W, S and M. Input written as PROD= is
            /// rewritten to M= before parsing, so it lands in M.
            /// </summary>
            public String V { get; set; }
            public String L { get; set; }
            public String W { get; set; }
            public String S { get; set; }
            public String M { get; set; }

            public DoubleValue LENGTH
            {
                get { return _LENGTH; }
                set { _LENGTH = value; }
            }
            /// <summary>
            /// Default length 20 FT; it is replaced only by a LENG entry that has a value.
            /// </summary>
            DoubleValue _LENGTH = new DoubleValue("FT", 20);
            public DoubleValue OD
            {
                get { return _OD; }
                set { _OD = value; }
            }
            /// <summary>
            /// The OD and ID defaults (0.75 IN and 0.584 IN) exist even when the input gives
            /// neither; bODSpecified and bIDSpecified stay false in that case.
            /// </summary>
            DoubleValue _OD = new DoubleValue("IN", 0.75);
            
            public DoubleValue ID
            {
                get { return _ID; }
                set { _ID = value; }
            }
            DoubleValue _ID = new DoubleValue("IN", 0.584);
            /// <summary>
            /// No default. It is set by THIC or THICK entries, which also set bThicknessSpecified.
            /// </summary>
            public DoubleValue THICKNESS { get; set; }
            /// <summary>
            /// Gauge text passed to ConvertBWG. Parsing it also sets bThicknessSpecified, so a BWG
            /// entry counts as a given thickness in CalculateTube.
            /// </summary>
            public String BWG { get; set; }
            public String NUMBER
            {
                get { return _NUMBER; }
                set { _NUMBER = value; }
            }
            /// <summary>
            /// Kept as text and parsed with TryParse during conversion; the default is "254".
            /// </summary>
            String _NUMBER = "254";
            public String PASS
            {
                get { return _PASS;}
                set { _PASS = value; }
            }
            String _PASS = "2";
            public String PATTERN
            {
                get { return _PATTERN;}
                set { _PATTERN = value; }
            }
            /// <summary>
            /// Angle text matched exactly in ConvertTubeConfig; the default is "90".
            /// </summary>
            String _PATTERN = "90";
            public DoubleValue PITCH
            {
                get { return _PITCH;}
                set { _PITCH = value; }
            }
            DoubleValue _PITCH = new DoubleValue("IN",1);
            public String MATERIAL
            {
                get { return _MATERIAL;}
                set { _MATERIAL = value; }
            }
            /// <summary>
            /// The default "CS" is the one material value that produces no note during conversion.
            /// </summary>
            String _MATERIAL = "CS";
            public String LABEL { get; set; }
            public DoubleValue DENSITY { get; set; }
            public DoubleValue CONDUCTIVITY { get; set; }
            public DoubleValue FOUL
            {
                get { return _FOUL; }
                set { _FOUL = value; }
            }
            /// <summary>
            /// Default fouling of 0.002 in HFF/B units, converted with the fouling unit class.
            /// </summary>
            DoubleValue _FOUL = new DoubleValue("HFF/B", 0.002);
            public DoubleValue LAYER
            {
                get { return _LAYER; }
                set { _LAYER = value; }
            }
            DoubleValue _LAYER = new DoubleValue("", 0);
            public DoubleValue HI { get; set; }
            public DoubleValue HSCALE
            {
                get { return _HSCALE; }
                set { _HSCALE = value; }
            }
            DoubleValue _HSCALE = new DoubleValue("",1);
            public DoubleValue AROUGH
            {
                get { return _AROUGH; }
                set { _AROUGH = value; }
            }
            /// <summary>
            /// Default absolute roughness of 0.0018 IN.
            /// </summary>
            DoubleValue _AROUGH = new DoubleValue("IN", 0.0018);
            public DoubleValue RROUGH { get; set; }
            public DoubleValue DPSHELL { get; set; }
            public DoubleValue DPUNIT { get; set; }
            public DoubleValue DPSCALE
            {
                get { return _DPSCALE; }
                set { _DPSCALE = value; }
            }
            DoubleValue _DPSCALE = new DoubleValue("",1);
            /// <summary>
            /// Tube-side fluid method name, translated by HYSYSFluidPackages.GetMethodName during
            /// conversion.
            /// </summary>
            public String METHOD { get; set; }
            /// <summary>
            /// Set to true only when the matching keyword came with a value. The three flags are
            /// read by the CalculateTube choice in ConvertTubeConfig.
            /// </summary>
            public Boolean bODSpecified { get; set; }
            public Boolean bIDSpecified { get; set; }
            public Boolean bThicknessSpecified { get; set; }
            #endregion

            #region Constructor

            /// <summary>
            /// Uppercases the source, rewrites PROD= to M=, and splits it with GetPropertySplit
            /// using the keyword list. Each resulting pair is applied through SetValue in order, so
            /// a later duplicate keyword overwrites an earlier one, except feeds, which accumulate.
            /// </summary>
            public TubeConfiguration(String sSource)
            {
                FEED = new List<string>();
                List<String> propertyList = new List<String>();
                // The list names several spellings of a keyword: a short prefix, the full word,
                // and forms ending in '=', space or '('. SetValue then matches on a short prefix,
                // so every spelling reaches the same branch.
                propertyList.Add("FEED="); propertyList.Add("V="); propertyList.Add("L="); propertyList.Add("W="); propertyList.Add("S=");
                propertyList.Add("M="); propertyList.Add("LENG"); propertyList.Add("OD"); propertyList.Add("OD "); propertyList.Add("OD="); 
                propertyList.Add("ID"); propertyList.Add("ID "); propertyList.Add("ID="); propertyList.Add("THIC"); 
                propertyList.Add("THICKNESS="); propertyList.Add("THICKNESS("); propertyList.Add("THICKNESS ");propertyList.Add("THICK=");
                propertyList.Add("THICK(");propertyList.Add("THICK "); 
                propertyList.Add("BWG"); propertyList.Add("NUM"); propertyList.Add(CUnitOperation.METHOD); propertyList.Add("METHOD=");
                propertyList.Add("METHOD ");propertyList.Add("PASS=");propertyList.Add("PASS ");propertyList.Add("PATT");
                propertyList.Add("PITC");propertyList.Add("MATERIAL=");propertyList.Add("MATERIAL "); propertyList.Add("MATE=");propertyList.Add("MATE "); 
                propertyList.Add("LABE"); propertyList.Add("LABEL="); propertyList.Add("LABEL "); propertyList.Add("DEN"); propertyList.Add("DENS ");
                propertyList.Add("DENS=");propertyList.Add("COND");propertyList.Add("FOUL=");propertyList.Add("FOUL ");propertyList.Add("LAYE"); 
                propertyList.Add("HI");propertyList.Add("HSCA");propertyList.Add("AROU");propertyList.Add("AROUGHNESS="); propertyList.Add("RROU"); 
                propertyList.Add("RROUGHNESS="); propertyList.Add("DPUN"); propertyList.Add("DPSC");propertyList.Add("DPSH");
                propertyList.Add("DPSCALE="); propertyList.Add("DPSHELL="); propertyList.Add("DPSCALE ");propertyList.Add("DPSHELL ");
                String strSource = sSource.ToUpper();
                // Done after uppercasing, so lowercase prod= is rewritten too.
                strSource = strSource.Replace("PROD=", "M=");

                List<PropertyPair> tempList = ParseUtilty.GetPropertySplit(propertyList, strSource);
                foreach (PropertyPair property in tempList)
                {
                    SetValue(property.Content);
                }
            }

            /// <summary>
            /// Sends a FEED entry, or any entry without '=', to ParseFeed, so such an entry is read
            /// as feed names rather than dropped. Other entries are matched by prefix, and the
            /// first matching prefix wins.
            /// </summary>
            void SetValue(String strProperty)
            {
                if (strProperty.ToUpper().StartsWith("FEED") || !strProperty.ToUpper().Contains('='))
                {
                    ParseFeed(strProperty);
                }
                else
                {
                    if (strProperty.ToUpper().StartsWith("V="))
                    {
                        string strTemp = ParseUtilty.GetStringValue(strProperty).Trim();
                        // Each product name gets the same NotesName and ConvertName treatment as
                        // the feeds. Its letter is added to AddedPropertyList, which
                        // ConvertTubeConfig counts to decide whether flashing is needed.
                        NameHelper.NotesName(strTemp, true);
                        V = NameHelper.ConvertName(strTemp, true);
                        this.AddedPropertyList.Add("V");
                    }
                    else if (strProperty.ToUpper().StartsWith("L="))
                    {
                        string strTemp = ParseUtilty.GetStringValue(strProperty).Trim();
                        NameHelper.NotesName(strTemp, true);
                        L = NameHelper.ConvertName(strTemp, true);
                        this.AddedPropertyList.Add("L");
                    }
                    else if (strProperty.ToUpper().StartsWith("W="))
                    {
                        string strTemp = ParseUtilty.GetStringValue(strProperty).Trim();
                        NameHelper.NotesName(strTemp, true);
                        W = NameHelper.ConvertName(strTemp, true);
                        this.AddedPropertyList.Add("W");
                    }
                    else if (strProperty.ToUpper().StartsWith("S="))
                    {
                        string strTemp = ParseUtilty.GetStringValue(strProperty).Trim();
                        NameHelper.NotesName(strTemp, true);
                        S = NameHelper.ConvertName(strTemp, true);
                        this.AddedPropertyList.Add("S");
                    }
                    else if (strProperty.ToUpper().StartsWith("M="))
                    {
                        string strTemp = ParseUtilty.GetStringValue(strProperty).Trim();
                        NameHelper.NotesName(strTemp, true);
                        M = NameHelper.ConvertName(strTemp, true);
                        this.AddedPropertyList.Add("M");
                    }
                    else if (strProperty.ToUpper().StartsWith("LENG"))
                    {
                        if (strProperty.Contains('='))
                        {
                            LENGTH = ParseUtilty.GetDoubleValue(strProperty);
                        }
                    }
                    else if (strProperty.ToUpper().StartsWith("OD"))
                    {
                        if (strProperty.Contains('='))
                        {
                            // A given OD sets bODSpecified, which matters only together with a
                            // thickness in CalculateTube.
                            OD = ParseUtilty.GetDoubleValue(strProperty);
                            bODSpecified = true;
                        }
                    }
                    else if (strProperty.ToUpper().StartsWith("ID"))
                    {
                        if (strProperty.Contains('='))
                        {
                            ID = ParseUtilty.GetDoubleValue(strProperty);
                            // A given ID sets bIDSpecified; with a thickness as well,
                            // CalculateTube derives OD.
                            bIDSpecified = true;
                        }
                    }
                    else if (strProperty.ToUpper().StartsWith("THIC"))
                    {
                        if (strProperty.Contains('='))
                        {
                            THICKNESS = ParseUtilty.GetDoubleValue(strProperty);
                            bThicknessSpecified = true;
                        }
                    }
                    else if (strProperty.ToUpper().StartsWith("BWG"))
                    {
                        // BWG counts as a specified thickness even though no THICKNESS value is
                        // stored.
                        BWG = ParseUtilty.GetStringValue(strProperty);
                        bThicknessSpecified = true;
                    }
                    else if (strProperty.ToUpper().StartsWith("NUM"))
                    {
                        if (strProperty.Contains('='))
                        {
                            NUMBER = ParseUtilty.GetStringValue(strProperty);
                        }
                    }
                    else if (strProperty.ToUpper().StartsWith("PASS"))
                    {
                        if (strProperty.Contains('='))
                        {
                            PASS = ParseUtilty.GetStringValue(strProperty);
                        }
                    }
                    else if (strProperty.ToUpper().StartsWith("PATT"))
                    {
                        if (strProperty.Contains('='))
                        {
                            PATTERN = ParseUtilty.GetStringValue(strProperty);
                        }
                    }
                    else if (strProperty.ToUpper().StartsWith("PITC"))
                    {
                        if (strProperty.Contains('='))
                        {
                            PITCH = ParseUtilty.GetDoubleValue(strProperty);
                        }
                    }
                    else if (strProperty.ToUpper().StartsWith("MATE"))
                    {
                        if (strProperty.Contains('='))
                        {
                            // Any value other than "CS" later produces a material note.
                            MATERIAL = ParseUtilty.GetStringValue(strProperty);
                        }
                    }
                    else if (strProperty.ToUpper().StartsWith("LABE"))
                    {
                        LABEL = ParseUtilty.GetStringValue(strProperty);
                    }
                    else if (strProperty.ToUpper().StartsWith("DEN"))
                    {
                        if (strProperty.Contains('='))
                        {
                            DENSITY = ParseUtilty.GetDoubleValue(strProperty);
                        }
                    }
                    else if (strProperty.ToUpper().StartsWith("COND"))
                    {
                        if (strProperty.Contains('='))
                        {
                            CONDUCTIVITY = ParseUtilty.GetDoubleValue(strProperty);
                        }
                    }
                    else if (strProperty.ToUpper().StartsWith("FOUL"))
                    {
                        if (strProperty.Contains('='))
                        {
                            FOUL = ParseUtilty.GetDoubleValue(strProperty);
                        }
                    }
                    else if (strProperty.ToUpper().StartsWith("LAYE"))
                    {
                        if (strProperty.Contains('='))
                        {
                            LAYER = ParseUtilty.GetDoubleValue(strProperty);
                        }
                    }
                    else if (strProperty.ToUpper().StartsWith("HI"))
                    {
                        // HI has no default, so only an input value sets TubesideFilmCoeff.
                        HI = ParseUtilty.GetDoubleValue(strProperty);
                    }
                    else if (strProperty.ToUpper().StartsWith("HSCA"))
                    {
                        if (strProperty.Contains('='))
                        {
                            HSCALE = ParseUtilty.GetDoubleValue(strProperty);
                        }
                    }
                    else if (strProperty.ToUpper().StartsWith("AROU"))
                    {
                        if (strProperty.Contains('='))
                        {
                            AROUGH = ParseUtilty.GetDoubleValue(strProperty);
                        }
                    }
                    else if (strProperty.ToUpper().StartsWith("RROU"))
                    {
                        RROUGH = ParseUtilty.GetDoubleValue(strProperty);
                    }
                    else if (strProperty.ToUpper().StartsWith("DPSH"))
                    {
                        // DPSH is tested before DPUN and DPSC; each of the three prefixes differs,
                        // so every pressure-drop keyword reaches its own field.
                        DPSHELL = ParseUtilty.GetDoubleValue(strProperty);
                    }
                    else if (strProperty.ToUpper().StartsWith("DPUN"))
                    {
                        DPUNIT = ParseUtilty.GetDoubleValue(strProperty);
                    }
                    else if (strProperty.ToUpper().StartsWith("DPSC"))
                    {
                        if (strProperty.Contains('='))
                        {
                            DPSCALE = ParseUtilty.GetDoubleValue(strProperty);
                        }
                    }
                    else if (strProperty.StartsWith(CUnitOperation.METHOD))
                    {
                        // Unlike the other branches, this comparison uses strProperty as given.
                        // The constructor has already uppercased the source.
                        METHOD = ParseUtilty.GetStringValue(strProperty);
                    }
                }
            }

            /// <summary>
            /// Splits the value by commas and then by spaces, converts each token through
            /// NameHelper and appends it to FEED. For example, a value "A B,C" gives three feeds.
            /// Because it appends, several feed entries accumulate rather than replace each other.
            /// </summary>
            void ParseFeed(String strProperty)
            {
                String value = ParseUtilty.GetStringValue(strProperty).Trim();
                string[] values = ParseUtilty.CutByComma(value);
                foreach (String str in values)
                {
                    string[] temp = ParseUtilty.CutBySpace(str.ToString());
                    if (temp.Length > 0)
                    {
                        for (int index = 0; index < temp.Length; index++)
                        {
                            string strTemp = temp[index];
                            NameHelper.NotesName(strTemp, true);
                            strTemp = NameHelper.ConvertName(strTemp, true);
                            FEED.Add(strTemp);
                        }
                    }
                }
            }

            #endregion
        }
        /// <summary>
        /// Parses a fin line. Any of NUM, HEIG, THIC or ROOT given with '=', or AREA in any form,
        /// marks the tube as low-fin.
        /// </summary>
        public class FinDefinition
        {
            #region Property

            public String NUMBER
            {
                get { return _NUMBER; }
                set { _NUMBER = value; }
            }
            /// <summary>
            /// Defaults are 19 fins, 0.0625 IN height, 0.5 IN thickness and 0.625 IN root diameter,
            /// applied whenever the fin line omits them.
            /// </summary>
            String _NUMBER = "19";
            public DoubleValue AREA { get; set; }
            public DoubleValue HEIGHT
            {
                get { return _HEIGHT; }
                set { _HEIGHT = value; }
            }
            DoubleValue _HEIGHT = new DoubleValue("IN", 0.0625);
            public DoubleValue THICKNESS
            {
                get { return _THICKNESS; }
                set { _THICKNESS = value; }
            }
            DoubleValue _THICKNESS = new DoubleValue("IN", 0.5);
            public DoubleValue ROOT
            {
                get { return _ROOT; }
                set { _ROOT = value; }
            }
            DoubleValue _ROOT = new DoubleValue("IN", 0.625);
            public Boolean bLowFinTube { get; set; }
            #endregion

            #region Constructor

            /// <summary>
            /// Unlike the tube and shell parsers, the source is not uppercased here. SetValue
            /// uppercases each entry for matching, and SetData passes uppercased text anyway.
            /// </summary>
            public FinDefinition(String sSource)
            {
                List<String> propertyList = new List<String>();
                propertyList.Add("NUM");propertyList.Add("AREA");propertyList.Add("HEIG");propertyList.Add("THIC");propertyList.Add("ROOT");
                List<PropertyPair> tempList = ParseUtilty.GetPropertySplit(propertyList, sSource);
                foreach (PropertyPair property in tempList)
                {
                    SetValue(property.Content);
                }
            }

            void SetValue(String strProperty)
            {
                if (strProperty.ToUpper().StartsWith("NUM"))
                {
                    if (strProperty.Contains('='))
                    {
                        NUMBER = ParseUtilty.GetStringValue(strProperty);
                        bLowFinTube = true;
                    }
                }
                else if (strProperty.ToUpper().StartsWith("AREA"))
                {
                    // AREA is read even without '=' and has no default, so its presence alone
                    // triggers the area note in ConvertFin.
                    AREA = ParseUtilty.GetDoubleValue(strProperty);
                    bLowFinTube = true;
                }
                else if (strProperty.ToUpper().StartsWith("HEIG"))
                {
                    if (strProperty.Contains('='))
                    {
                        HEIGHT = ParseUtilty.GetDoubleValue(strProperty);
                        bLowFinTube = true;
                    }
                }
                else if (strProperty.ToUpper().StartsWith("THIC"))
                {
                    if (strProperty.Contains('='))
                    {
                        THICKNESS = ParseUtilty.GetDoubleValue(strProperty);
                        bLowFinTube = true;
                    }
                }
                else if (strProperty.ToUpper().StartsWith("ROOT"))
                {
                    if (strProperty.Contains('='))
                    {
                        ROOT = ParseUtilty.GetDoubleValue(strProperty);
                        bLowFinTube = true;
                    }
                }
            }

            #endregion
        }
        /// <summary>
        /// Holds the tube nozzle inlet and outlet diameters from a single ID entry, or bIgnored
        /// when the line says NONE.
        /// </summary>
        public class TubeNozzle
        {
            #region Property

            public DoubleValue InletNozzleID { get; set; }
            public DoubleValue OutletNozzleID { get; set; }
            public Boolean bIgnored { get; set; }

            #endregion

            #region Constructor

            public TubeNozzle(String sSource)
            {
                List<String> propertyList = new List<String>();
                propertyList.Add("ID");propertyList.Add("NONE");
                List<PropertyPair> tempList = ParseUtilty.GetPropertySplit(propertyList, sSource);
                foreach (PropertyPair property in tempList)
                {
                    SetValue(property.Content);
                }
            }

            /// <summary>
            /// Matching is case-sensitive and relies on SetData's uppercasing. For an entry like
            /// ID(IN)=4,6, the unit comes from the parentheses and the two numbers become inlet and
            /// outlet. With one number only the inlet is set, and with three or more numbers the
            /// outlet stays null.
            /// </summary>
            void SetValue(String strProperty)
            {
                if (strProperty.StartsWith("ID"))
                {
                    string theUnit = string.Empty;
                    string tempSource = strProperty;
                    // The head returned by RemoveHead holds the keyword with any parenthesised
                    // unit, and tempSource keeps the values after '='.
                    string qunit = ParseUtilty.RemoveHead(ref tempSource, '=');
                    if (qunit.Contains('('))
                    {
                        theUnit = ParseUtilty.GetParentheses(qunit);
                    }
                    string[] strs = ParseUtilty.CutBySpaceOrComma(tempSource);
                    if (strs.Length != 0)
                    {                        
                            // Double.Parse throws on non-numeric text. The exception ends SetData
                            // and reaches the exchanger constructor's catch, which logs a parse
                            // warning and skips the remaining defaults.
                            InletNozzleID = new DoubleValue(theUnit, Double.Parse(strs[0].Trim()));
                    }
                    if (strs.Length == 2)
                    {
                        OutletNozzleID = new DoubleValue(theUnit, Double.Parse(strs[1].Trim()));
                    }
                }
                else if (strProperty.StartsWith("NONE"))
                {
                    // NONE only sets this flag and leaves both diameters null.
                    bIgnored = true;
                }
            }

            #endregion
        }
        /// <summary>
        /// Shell-side counterpart of TubeConfiguration, with the same stream handling plus shell
        /// ID, series and parallel counts, seals, material and shell coefficients. The
        /// parameterless constructor leaves FEED null and ID unset, relying on SetDefaultID for the
        /// ID.
        /// </summary>
        public class ShellConfiguration : PropertyItem
        {
            #region Property

            public List<String> FEED { get; set; }
            public String V { get; set; }
            public String L { get; set; }
            public String W { get; set; }
            public String S { get; set; }
            public String M { get; set; }
            public DoubleValue ID
            {
                get { return _ID; }
                set { _ID = value; }
            }
            /// <summary>
            /// No initializer: it stays null until an ID entry is parsed or SetDefaultID runs.
            /// </summary>
            private DoubleValue _ID;
            public String SERIES
            {
                get { return _SERIES; }
                set { _SERIES =  value; }
            }
            String _SERIES = "1";
            public String PARALLEL
            {
                get { return _PARALLEL;}
                set { _PARALLEL = value; }
            }
            String _PARALLEL = "1";
            public String SEALS
            {
                get { return _SEALS;}
                set { _SEALS = value; }
            }
            String _SEALS = "0";
            public String MATERIAL
            {
                get { return _MATERIAL;}
                set { _MATERIAL = value; }
            }
            String _MATERIAL = "CS";
            public String LABEL { get; set; }
            public DoubleValue DENSITY
            {
                get { return _DENSITY;}
                set { _DENSITY = value; }
            }
            /// <summary>
            /// Default of 490.8 LB/FT3; during conversion it is only reported as a note.
            /// </summary>
            DoubleValue _DENSITY = new DoubleValue("LB/FT3", 490.8);
            public DoubleValue FOUL
            {
                get { return _FOUL;}
                set { _FOUL = value; }
            }
            DoubleValue _FOUL = new DoubleValue("HFF/B", 0.002);
            public DoubleValue LAYER
            {
                get { return _LAYER;}
                set { _LAYER = value; }
            }
            DoubleValue _LAYER = new DoubleValue("", 0);
            public DoubleValue HO { get; set; }
            public DoubleValue HSCALE
            {
                get { return _HSCALE;}
                set { _HSCALE = value; }
            }
            /// <summary>
            /// The scale defaults of 1 are never transferred; a non-null value only produces a
            /// note.
            /// </summary>
            DoubleValue _HSCALE = new DoubleValue("", 1);
            public DoubleValue DPSHELL { get; set; }
            public DoubleValue DPUNIT { get; set; }
            public DoubleValue DPSCALE
            {
                get { return _DPSCALE;}
                set { _DPSCALE = value; }
            }
            DoubleValue _DPSCALE = new DoubleValue("", 1);
            public String METHOD { get; set; }
            #endregion

            #region Constructor

            public ShellConfiguration() { }

            /// <summary>
            /// Same flow as TubeConfiguration: uppercase, rewrite PROD= to M=, split by the keyword
            /// list and apply each pair through SetValue.
            /// </summary>
            public ShellConfiguration(String sSource)
            {
                FEED = new List<String>();
                List<String> propertyList = new List<String>();
                propertyList.Add("FEED="); propertyList.Add("V="); propertyList.Add("L="); propertyList.Add("W="); propertyList.Add("S=");
                propertyList.Add("M="); propertyList.Add("ID"); propertyList.Add("SERI");propertyList.Add("SERIES=");propertyList.Add("SERIES ");
                propertyList.Add("PARA");propertyList.Add("PARALLEL=");
                propertyList.Add("PARALLEL ");propertyList.Add("SEAL=");propertyList.Add("SEAL ");
                propertyList.Add("SEALS=");propertyList.Add("SEALS ");
                propertyList.Add("MATERIAL=");propertyList.Add("MATERIAL ");propertyList.Add("MATE=");propertyList.Add("MATE ");
                propertyList.Add("LABE");propertyList.Add("LABEL=");propertyList.Add("LABEL ");propertyList.Add("DEN"); propertyList.Add("DENS=");propertyList.Add("DENS ");
                propertyList.Add("FOUL=");propertyList.Add("FOUL ");propertyList.Add("LAYE");propertyList.Add("HO=");propertyList.Add("HSCA");propertyList.Add("DPSH");
                propertyList.Add("DPSHELL="); propertyList.Add("DPSHELL ");propertyList.Add("DPUN");propertyList.Add("DPSC");propertyList.Add(CUnitOperation.METHOD);
                String strSource = sSource.ToUpper();
                strSource = strSource.Replace("PROD=", "M=");
                List<PropertyPair> tempList = ParseUtilty.GetPropertySplit(propertyList, strSource);
                foreach (PropertyPair property in tempList)
                {
                    SetValue(property.Content);
                }
            }
 
            /// <summary>
            /// Mirrors TubeConfiguration.SetValue: FEED entries and entries without '=' go to
            /// ParseFeed, and the others are matched by prefix with the first match winning.
            /// </summary>
            void SetValue(String strProperty)
            {
                if (strProperty.ToUpper().StartsWith("FEED") || !strProperty.ToUpper().Contains('='))
                {
                    ParseFeed(strProperty);
                }
                else
                {
                    if (strProperty.ToUpper().StartsWith("V="))
                    {
                        string strTemp = ParseUtilty.GetStringValue(strProperty).Trim();
                        NameHelper.NotesName(strTemp, true);
                        V = NameHelper.ConvertName(strTemp, true);
                        this.AddedPropertyList.Add("V");
                    }
                    else if (strProperty.ToUpper().StartsWith("L="))
                    {
                        string strTemp = ParseUtilty.GetStringValue(strProperty).Trim();
                        NameHelper.NotesName(strTemp, true);
                        L = NameHelper.ConvertName(strTemp, true);
                        this.AddedPropertyList.Add("L");
                    }
                    else if (strProperty.ToUpper().StartsWith("W="))
                    {
                        string strTemp = ParseUtilty.GetStringValue(strProperty).Trim();
                        NameHelper.NotesName(strTemp, true);
                        W = NameHelper.ConvertName(strTemp, true);
                        this.AddedPropertyList.Add("W");
                    }
                    else if (strProperty.ToUpper().StartsWith("S="))
                    {
                        string strTemp = ParseUtilty.GetStringValue(strProperty).Trim();
                        NameHelper.NotesName(strTemp, true);
                        S = NameHelper.ConvertName(strTemp, true);
                        this.AddedPropertyList.Add("S");
                    }
                    else if (strProperty.ToUpper().StartsWith("M="))
                    {
                        string strTemp = ParseUtilty.GetStringValue(strProperty).Trim();
                        NameHelper.NotesName(strTemp, true);
                        M = NameHelper.ConvertName(strTemp, true);
                        this.AddedPropertyList.Add("M");
                    }
                    else if (strProperty.ToUpper().StartsWith("ID"))
                    {
                        if (strProperty.Contains('='))
                        {
                            ID = ParseUtilty.GetDoubleValue(strProperty);
                            // A shell ID given without a unit takes the default unit from the
                            // title object: IN for USUNITS, MM for METRIC or SI. Any other
                            // dimensional setting leaves the unit empty. This requires the title
                            // to be registered in g_Map under Categories.Title before the
                            // exchanger is parsed.
                            if (String.IsNullOrEmpty(ID.Unit))
                            {
                                Dimensional dimension = (P2BaseObject.g_Map[Categories.Title] as P2Title).DefaultDimensional;
                                if (dimension == Dimensional.USUNITS)
                                    ID.Unit = "IN";
                                else if (dimension == Dimensional.METRIC || dimension == Dimensional.SI)
                                    ID.Unit = "MM";
                            }
                        }
                    }
                    else if (strProperty.ToUpper().StartsWith("SERI"))
                    {
                        if (strProperty.Contains('='))
                        {
                            // Kept as text; ConvertShellConfig parses it with TryParse.
                            SERIES = ParseUtilty.GetStringValue(strProperty);
                        }
                    }
                    else if (strProperty.ToUpper().StartsWith("PARA"))
                    {
                        if (strProperty.Contains('='))
                        {
                            PARALLEL = ParseUtilty.GetStringValue(strProperty);
                        }
                    }
                    else if (strProperty.ToUpper().StartsWith("SEAL"))
                    {
                        if (strProperty.Contains('='))
                        {
                            SEALS = ParseUtilty.GetStringValue(strProperty);
                        }
                    }
                    else if (strProperty.ToUpper().StartsWith("MATE"))
                    {
                        if (strProperty.Contains('='))
                        {
                            MATERIAL = ParseUtilty.GetStringValue(strProperty);
                        }
                    }
                    else if (strProperty.ToUpper().StartsWith("LABE"))
                    {
                        LABEL = ParseUtilty.GetStringValue(strProperty);
                    }
                    else if (strProperty.ToUpper().StartsWith("DEN"))
                    {
                        if (strProperty.Contains('='))
                        {
                            DENSITY = ParseUtilty.GetDoubleValue(strProperty);
                        }
                    }
                    else if (strProperty.ToUpper().StartsWith("FOUL"))
                    {
                        if (strProperty.Contains('='))
                        {
                            FOUL = ParseUtilty.GetDoubleValue(strProperty);
                        }
                    }
                    else if (strProperty.ToUpper().StartsWith("LAYE"))
                    {
                        if (strProperty.Contains('='))
                        {
                            LAYER = ParseUtilty.GetDoubleValue(strProperty);
                        }
                    }
                    else if (strProperty.ToUpper().StartsWith("HO"))
                    {
                        // HO has no default, so ShellsideFilmCoeff comes only from an input value.
                        HO = ParseUtilty.GetDoubleValue(strProperty);
                    }
                    else if (strProperty.ToUpper().StartsWith("HSCA"))
                    {
                        if (strProperty.Contains('='))
                        {
                            HSCALE = ParseUtilty.GetDoubleValue(strProperty);
                        }
                    }
                    else if (strProperty.ToUpper().StartsWith("DPSH"))
                    {
                        DPSHELL = ParseUtilty.GetDoubleValue(strProperty);
                    }
                    else if (strProperty.ToUpper().StartsWith("DPUN"))
                    {
                        DPUNIT = ParseUtilty.GetDoubleValue(strProperty);
                    }
                    else if (strProperty.ToUpper().StartsWith("DPSC"))
                    {
                        if (strProperty.Contains('='))
                        {
                            DPSCALE = ParseUtilty.GetDoubleValue(strProperty);
                        }
                    }
                    else if (strProperty.ToUpper().StartsWith(CUnitOperation.METHOD))
                    {
                        METHOD = ParseUtilty.GetStringValue(strProperty);
                    }
                }
            }

            /// <summary>
            /// Writes the backing field only when no ID exists: 15 IN for fin tubes, 23 IN
            /// otherwise. It must run before BaffleDefinition.SetDefaultSpacingData, which reads
            /// this ID.
            /// </summary>
            public void SetDefaultID(Boolean bFinTube)
            {
                if (_ID == null)
                {
                    if (bFinTube == true)
                    {
                        _ID = new DoubleValue("IN", 15);
                    }
                    else
                    {
                        _ID = new DoubleValue("IN", 23);
                    }
                }
            }

            /// <summary>
            /// Same comma-then-space splitting and name conversion as TubeConfiguration.ParseFeed,
            /// appending to the shell FEED list.
            /// </summary>
            void ParseFeed(String strProperty)
            {
                String value = ParseUtilty.GetStringValue(strProperty).Trim();
                string[] values = ParseUtilty.CutByComma(value);
                foreach (String str in values)
                {
                    string[] temp = ParseUtilty.CutBySpace(str.ToString());
                    if (temp.Length > 0)
                    {
                        for (int index = 0; index < temp.Length; index++)
                        {
                            string strTemp = temp[index];
                            NameHelper.NotesName(strTemp, true);
                            strTemp = NameHelper.ConvertName(strTemp, true);
                            FEED.Add(strTemp);
                        }
                    }
                }
            }

            #endregion
        }
        /// <summary>
        /// Parses the baffle line. SPACING and OUTSPACING have no initial value and are filled
        /// later by the SetDefault methods when the input omits them. The other fields carry fixed
        /// defaults: SINGLE segment, a cut of 20 and 0.1875 IN thickness.
        /// </summary>
        public class BaffleDefinition
        {
            #region Property
            public String SEGMENT
            {
                get { return _SEGMENT;}
                set { _SEGMENT = value; }
            }
            String _SEGMENT = "SINGLE";
            public Boolean bIgnored { get; set; }
            public String NTIW { get; set; }
            public DoubleValue CUT
            {
                get { return _CUT;}
                set { _CUT = value; }
            }
            DoubleValue _CUT = new DoubleValue("", 20);
            public DoubleValue NFAR { get; set; }
            public DoubleValue THICKNESS
            {
                get { return _THICKNESS;}
                set { _THICKNESS = value; }
            }

            DoubleValue _THICKNESS = new DoubleValue("IN", 0.1875);
            public DoubleValue SHEET { get; set; }
            public DoubleValue SPACING
            {
                get { return _SPACING;}
                set { _SPACING = value; }
            }
            /// <summary>
            /// Null until an input value is parsed or SetDefaultSpacingData runs.
            /// </summary>
            DoubleValue _SPACING;
            public DoubleValue INSPACING { get; set; }
            public DoubleValue OUTSPACING
            {
                get { return _OUTSPACING;}
                set { _OUTSPACING = value; }
            }
            DoubleValue _OUTSPACING;
            #endregion

            #region Constructor

            public BaffleDefinition() { }

            /// <summary>
            /// The keyword list repeats the spacing keywords with '=', space and '(' endings. The
            /// source is not uppercased here, but SetValue uppercases each entry before matching.
            /// </summary>
            public BaffleDefinition(String sSource)
            {
                List<String> propertyList = new List<String>();
                propertyList.Add("SEGM");propertyList.Add("NTIW");propertyList.Add("CUT");propertyList.Add("NFAR");
                propertyList.Add("THIC");propertyList.Add("SHEE");propertyList.Add("SPAC=");propertyList.Add("SPAC ");
                propertyList.Add("SPACING=");propertyList.Add("SPACING ");propertyList.Add("SPAC(");propertyList.Add("SPACING(");
                propertyList.Add("INSP=");propertyList.Add("INSP ");propertyList.Add("INSPACING=");propertyList.Add("INSP(");propertyList.Add("INSPACING(");
                propertyList.Add("INSPACING ");propertyList.Add("OUTS=");propertyList.Add("OUTS ");
                propertyList.Add("OUTSPACING=");
                propertyList.Add("OUTSPACING ");propertyList.Add("OUTS(");propertyList.Add("OUTSPACING(");
                propertyList.Add("NONE");
                List<PropertyPair> tempList = ParseUtilty.GetPropertySplit(propertyList, sSource);
                foreach (PropertyPair property in tempList)
                {
                    SetValue(property.Content);
                }
            }

            void SetValue(String strProperty)
            {
                if (strProperty.ToUpper().StartsWith("SEGM"))
                {
                    if (strProperty.Contains('='))
                    {
                        SEGMENT = ParseUtilty.GetStringValue(strProperty);
                    }
                }
                else if (strProperty.ToUpper().StartsWith("NTIW"))
                {
                    // Any text stored here later turns on NoTubeInWindow; the value itself is not
                    // read.
                    NTIW = ParseUtilty.GetStringValue(strProperty);
                }
                else if (strProperty.ToUpper().StartsWith("CUT"))
                {
                    if (strProperty.Contains('='))
                    {
                        CUT = ParseUtilty.GetDoubleValue(strProperty);
                        // A cut below 1 is read as a fraction and scaled to percent: 0.25 becomes
                        // 25, while 20 stays 20. A value of exactly 1 is left as 1.
                        if (CUT.Value < 1)
                        {
                            CUT.Value = CUT.Value * 100;
                        }
                    }
                }
                else if (strProperty.ToUpper().StartsWith("NFAR"))
                {
                    NFAR = ParseUtilty.GetDoubleValue(strProperty);
                }
                else if (strProperty.ToUpper().StartsWith("THIC"))
                {
                    if (strProperty.Contains('='))
                    {
                        THICKNESS = ParseUtilty.GetDoubleValue(strProperty);
                    }
                }
                else if (strProperty.ToUpper().StartsWith("SHEE"))
                {
                    SHEET = ParseUtilty.GetDoubleValue(strProperty);
                }
                else if (strProperty.ToUpper().StartsWith("SPAC"))
                {
                    if (strProperty.Contains('='))
                    {
                        // A spacing given here stops SetDefaultSpacingData from deriving one from
                        // the shell ID.
                        SPACING = ParseUtilty.GetDoubleValue(strProperty);
                    }
                }
                else if (strProperty.ToUpper().StartsWith("INSP"))
                {
                    // Inlet spacing has no default, so only an input value reaches
                    // ShellBaffleInSpacing.
                    INSPACING = ParseUtilty.GetDoubleValue(strProperty);
                }
                else if (strProperty.ToUpper().StartsWith("OUTS"))
                {
                    if (strProperty.Contains('='))
                    {
                        OUTSPACING = ParseUtilty.GetDoubleValue(strProperty);
                    }
                }
                else if (strProperty.ToUpper().StartsWith("NONE"))
                {
                    // NONE only sets this flag; the default baffle values stay in place.
                    bIgnored = true;
                }
            }

            /// <summary>
            /// Sets the spacing to 0.2 times dVal, in dVal's unit, when none was parsed; for
            /// example, a shell ID of 600 MM gives 120 MM. dVal must be non-null. The exchanger
            /// constructor passes SHELL.ID after calling SetDefaultID.
            /// </summary>
            public void SetDefaultSpacingData(DoubleValue dVal)
            {
                if (_SPACING == null)
                {
                    _SPACING = new DoubleValue(dVal.Unit, dVal.Value * 0.2);
                }
            }

            /// <summary>
            /// Fills the outlet spacing only when it is absent: 3 IN for fin tubes, 5 IN otherwise.
            /// </summary>
            public void SetDefaultOutSpacingData(Boolean bFinTube)
            {
                if (_OUTSPACING == null)
                {
                    if (bFinTube)
                    {
                        _OUTSPACING = new DoubleValue("IN", 3);
                    }
                    else
                    {
                        _OUTSPACING = new DoubleValue("IN", 5);
                    }
                }
            }
            #endregion
        }
        /// <summary>
        /// Parses the shell nozzle line into a type plus inlet and outlet pairs for diameter,
        /// length, area and clearance. NONE sets bIgnored.
        /// </summary>
        public class ShellNozzle
        {
            #region Property
            public Boolean bIgnored { get; set; }

            public String TYPE {
                get { return _TYPE; }
                set { _TYPE = value; }
            }
            String _TYPE = "CONVENTIONAL";
            public DoubleValue InletID { get; set; }
            public DoubleValue OutletID { get; set; }
            public DoubleValue InletLENGTH { get; set; }
            public DoubleValue OutletLENGTH { get; set; }
            public DoubleValue InletAREA { get; set; }
            public DoubleValue OutletAREA { get; set; }
            public DoubleValue InletCLEARANCE { get; set; }
            public DoubleValue OutletCLEARANCE { get; set; }
            #endregion

            #region Constructor

            public ShellNozzle(String sSource)
            {
                List<String> propertyList = new List<String>();
                propertyList.Add("TYPE");propertyList.Add("ID");propertyList.Add("LENG");propertyList.Add("AREA");
                propertyList.Add("CLEA");propertyList.Add("NONE");
                List<PropertyPair> tempList = ParseUtilty.GetPropertySplit(propertyList, sSource);
                foreach (PropertyPair property in tempList)
                {
                    SetValue(property.Content);
                }
            }

            /// <summary>
            /// Entries other than NONE and TYPE are parsed as KEY(unit)=inlet,outlet: the head
            /// gives the keyword and optional unit, and the tail is split on spaces or commas. An
            /// empty tail returns with no change. One number sets only the inlet field, exactly two
            /// set both, and more leave the outlet null. For example, LENG(FT)=2,3 sets InletLENGTH
            /// to 2 FT and OutletLENGTH to 3 FT.
            /// </summary>
            void SetValue(String strPropName)
            {
                if (strPropName.ToUpper().StartsWith("NONE"))
                {
                    bIgnored = true;
                }
                else if (strPropName.ToUpper().StartsWith("TYPE"))
                {
                    if (strPropName.Contains('='))
                    {
                        TYPE = ParseUtilty.GetStringValue(strPropName).Trim();
                    }
                }
                else
                {
                    string theUnit = string.Empty;
                    string tempSource = strPropName;
                    string qunit = ParseUtilty.RemoveHead(ref tempSource, '=');
                    if (qunit.ToUpper().Contains('('))
                    {
                        theUnit = ParseUtilty.GetParentheses(qunit);
                    }
                    string[] strs = ParseUtilty.CutBySpaceOrComma(tempSource);
                    if (strs.Length == 0)
                    {
                        return;
                    }
                    else
                    {
                        if (qunit.ToUpper().StartsWith("ID"))
                        {
                            // Double.Parse throws on a non-numeric token, and the exception
                            // propagates out to the exchanger constructor's catch.
                            InletID = new DoubleValue(theUnit,Double.Parse(strs[0].ToString().Trim()));
                            if (strs.Length == 2)
                            {
                                OutletID = new DoubleValue(theUnit, Double.Parse(strs[1].ToString().Trim()));
                            }
                        }
                        else if (qunit.ToUpper().StartsWith("LENG"))
                        {
                            InletLENGTH = new DoubleValue(theUnit, Double.Parse(strs[0].ToString().Trim()));
                            if (strs.Length == 2)
                            {
                                OutletLENGTH = new DoubleValue(theUnit, Double.Parse(strs[1].ToString().Trim()));
                            }
                        }
                        else if (qunit.ToUpper().StartsWith("AREA"))
                        {
                            InletAREA = new DoubleValue(theUnit, Double.Parse(strs[0].ToString().Trim()));
                            if (strs.Length == 2)
                            {
                                OutletAREA = new DoubleValue(theUnit, Double.Parse(strs[1].ToString().Trim()));
                            }
                        }
                        else if (qunit.ToUpper().StartsWith("CLEA"))
                        {
                            InletCLEARANCE = new DoubleValue(theUnit, Double.Parse(strs[0].ToString().Trim()));
                            if (strs.Length == 2)
                            {
                                OutletCLEARANCE = new DoubleValue(theUnit, Double.Parse(strs[1].ToString().Trim()));
                            }
                        }
                    }
                }
            }

            #endregion
        }
        /// <summary>
        /// Parses an attach line into COLUMN, TYPE, TRAY, FTRAY, PHASE and RATE. Matching in
        /// SetValue is case-sensitive and relies on SetData's uppercasing.
        /// </summary>
        public class AttachedConfiguration: PropertyItem
        {
            #region Property

            public String COLUMN { get; set; }
            public String TYPE { get; set; }
            public String TRAY { get; set; }
            public String FTRAY { get; set; }
            public String PHASE { get; set; }
            public DoubleValue RATE { get; set; }
            #endregion

            #region Constructor
            public AttachedConfiguration(String sSource)
            {
                List<String> propertyList = new List<String>();
                propertyList.Add(CUnitOperation.COLUMN);propertyList.Add(CUnitOperation.TYPE);propertyList.Add(CUnitOperation.TRAY);
                propertyList.Add("FTRA");propertyList.Add(CUnitOperation.PHASE);propertyList.Add(CUnitOperation.RATE);
                List<PropertyPair> tempList = ParseUtilty.GetPropertySplit(propertyList, sSource);
                foreach (PropertyPair property in tempList)
                {
                    SetValue(property.Content);
                }
            }

            void SetValue(String strProperty)
            {
                // The column name is converted with the unit-name flag false, like the exchanger's
                // UID, rather than the stream flag true.
                if (strProperty.StartsWith("COLUMN"))
                {
                    String temp = ParseUtilty.GetStringValue(strProperty).Trim();
                    NameHelper.NotesName(temp, false);
                    temp = NameHelper.ConvertName(temp, false);
                    COLUMN = temp;
                }
                else if (strProperty.StartsWith("TYPE"))
                {
                    TYPE = ParseUtilty.GetStringValue(strProperty.Trim());
                }
                else if (strProperty.StartsWith("TRAY"))
                {
                    TRAY = ParseUtilty.GetStringValue(strProperty.Trim());
                }
                else if (strProperty.StartsWith("FTRAY"))
                {
                    // FTRAY is checked after TRAY, and because FTRAY does not start with TRAY, the
                    // earlier branch does not capture it.
                    FTRAY = ParseUtilty.GetStringValue(strProperty.Trim());
                }
                else if (strProperty.StartsWith("PHASE"))
                {
                    PHASE = ParseUtilty.GetStringValue(strProperty.Trim());
                }
                else if (strProperty.StartsWith("RATE"))
                {
                    RATE = ParseUtilty.GetDoubleValue(strProperty.Trim());
                }
            }
            #endregion
        }
        /// <summary>
        /// Holds calculation options whose defaults reach the exchanger even when no TYPE line
        /// exists, because the constructor creates a default instance.
        /// </summary>
        public class CalType
        {
            #region Property
            public String TEMA
            {
                get { return _TEMA;}
                set { _TEMA = value; }
            }
            String _TEMA = "AES";
            public DoubleValue AREA
            {
                get { return _AREA;}
                set { _AREA = value; }
            }
            DoubleValue _AREA = new DoubleValue("FT2", 1000);
            public String ORIENTATION
            {
                get { return _ORIENTATION;}
                set { _ORIENTATION = value; }
            }
            String _ORIENTATION = "HORIZONTAL";
            public String FLOW
            {
                get { return _FLOW;}
                set { _FLOW = value; }
            }
            String _FLOW = "COUNTERCURRENT";
            public DoubleValue UESTIMATE
            {
                get { return _UESTIMATE;}
                set { _UESTIMATE = value; }
            }
            DoubleValue _UESTIMATE = new DoubleValue("BTU/H", 50);
            public DoubleValue USCALE
            {
                get { return _USCALE;}
                set { _USCALE = value; }
            }
            DoubleValue _USCALE = new DoubleValue("", 1);
            #endregion

            #region Constructor

            public CalType() { }

            public CalType(String sSource)
            {
                List<String> propertyList = new List<String>();
                propertyList.Add("TEMA");propertyList.Add("TYPE=");propertyList.Add("AREA");propertyList.Add("ORIE");propertyList.Add("FLOW");
                propertyList.Add("UEST");propertyList.Add("USCA");
                List<PropertyPair> tempList = ParseUtilty.GetPropertySplit(propertyList, sSource);
                foreach (PropertyPair property in tempList)
                {
                    SetValue(property.Content);
                }
            }
            /// <summary>
            /// Ignores every entry without '='. TEMA= and TYPE= both set TEMA, so TYPE=BEM and
            /// TEMA=BEM are equivalent. Values are stored exactly as GetStringValue returns them.
            /// </summary>
            void SetValue(String strProperty)
            {
                if (strProperty.Contains('='))
                {
                    if (strProperty.ToUpper().StartsWith("TEMA") || strProperty.ToUpper().StartsWith("TYPE"))
                    {
                        TEMA = ParseUtilty.GetStringValue(strProperty);
                    }
                    else if (strProperty.ToUpper().StartsWith("AREA"))
                    {
                        AREA = ParseUtilty.GetDoubleValue(strProperty);
                    }
                    else if (strProperty.ToUpper().StartsWith("ORIE"))
                    {
                        ORIENTATION = ParseUtilty.GetStringValue(strProperty);
                    }
                    else if (strProperty.ToUpper().StartsWith("FLOW"))
                    {
                        FLOW = ParseUtilty.GetStringValue(strProperty);
                    }
                    else if (strProperty.ToUpper().StartsWith("UEST"))
                    {
                        UESTIMATE = ParseUtilty.GetDoubleValue(strProperty);
                    }
                    else if (strProperty.ToUpper().StartsWith("USCA"))
                    {
                        USCALE = ParseUtilty.GetDoubleValue(strProperty);
                    }
                }
            }

            #endregion
        }
        /// <summary>
        /// Holds method and side options. Only HOTSIDE affects the converted exchanger; the method
        /// and model strings produce notes.
        /// </summary>
        public class SimulationOption
        {
            #region Property

            public String DPSMETHOD
            {
                get { return _DPSMETHOD;}
                set { _DPSMETHOD = value; }
            }
            String _DPSMETHOD = "BELL";
            public String DPTMETHOD
            {
                get { return _DPTMETHOD;}
                set { _DPTMETHOD = value; }
            }
            String _DPTMETHOD = "BBM";
            public String HTCMETHOD
            {
                get { return _HTCMETHOD;}
                set { _HTCMETHOD = value; }
            }
            String _HTCMETHOD = "CHEN";
            public String MODEL
            {
                get { return _MODEL;}
                set { _MODEL = value; }
            }
            String _MODEL = "SIMSCI";
            public String HOTSIDE
            {
                get { return _HOTSIDE;}
                set { _HOTSIDE = value; }
            }

            /// <summary>
            /// Default "SHELL", which does not start with T and so keeps the hot side on the shell.
            /// </summary>
            String _HOTSIDE = "SHELL";
            #endregion

            #region Constructor

            public SimulationOption() { }

            public SimulationOption(String sSource)
            {
                List<String> propertyList = new List<String>();
                propertyList.Add("DPSM");propertyList.Add("DPTM");propertyList.Add("HTCM");
                propertyList.Add("MODE");propertyList.Add("HOTS");
                List<PropertyPair> tempList = ParseUtilty.GetPropertySplit(propertyList, sSource);
                foreach (PropertyPair property in tempList)
                {
                    SetValue(property.Content);
                }
            }

            /// <summary>
            /// Entries without '=' are ignored. The first four-letter prefix that matches decides
            /// the field, and a repeated keyword overwrites the earlier value.
            /// </summary>
            void SetValue(String strProperty)
            {
                if (strProperty.Contains('='))
                {
                    if (strProperty.ToUpper().StartsWith("DPSM"))
                    {
                        this.DPSMETHOD = ParseUtilty.GetStringValue(strProperty);
                    }
                    else if (strProperty.ToUpper().StartsWith("DPTM"))
                    {
                        this.DPTMETHOD = ParseUtilty.GetStringValue(strProperty);
                    }
                    else if (strProperty.ToUpper().StartsWith("HTCM"))
                    {
                        this.HTCMETHOD = ParseUtilty.GetStringValue(strProperty);
                    }
                    else if (strProperty.ToUpper().StartsWith("MODE"))
                    {
                        this.MODEL = ParseUtilty.GetStringValue(strProperty);
                    }
                    else if (strProperty.ToUpper().StartsWith("HOTS"))
                    {
                        this.HOTSIDE = ParseUtilty.GetStringValue(strProperty);
                    }
                }
            }

            #endregion
        }
        /// <summary>
        /// Optional duty and outlet temperature targets. Each one is null unless given, and none
        /// has a default.
        /// </summary>
        public class OperatingSpecification
        {
            #region Property
            public DoubleValue DUTY { get; set; }
            public DoubleValue STEMP { get; set; }
            public DoubleValue TTEMP { get; set; }
            #endregion

            #region Constructor

            public OperatingSpecification(String sSource)
            {
                List<String> propertyList = new List<String>();
                propertyList.Add("DUTY");propertyList.Add("STEM");propertyList.Add("TTEM");
                List<PropertyPair> tempList = ParseUtilty.GetPropertySplit(propertyList, sSource);
                foreach (PropertyPair property in tempList)
                {
                    SetValue(property.Content);
                }
            }

            /// <summary>
            /// Reads each value without an '=' check; a repeated keyword overwrites the earlier
            /// value.
            /// </summary>
            void SetValue(String strProperty)
            {
                if (strProperty.ToUpper().StartsWith("DUTY"))
                {
                    DUTY = ParseUtilty.GetDoubleValue(strProperty);
                }
                else if (strProperty.ToUpper().StartsWith("STEM"))
                {
                    STEMP = ParseUtilty.GetDoubleValue(strProperty);
                }
                else if (strProperty.ToUpper().StartsWith("TTEM"))
                {
                    TTEMP = ParseUtilty.GetDoubleValue(strProperty);
                }
            }

            #endregion
        }
        /// <summary>
        /// Keeps the EXTE and ZONE values as text.
        /// </summary>
        public class OutputReport
        {
            #region Property
            public String EXTENDED { get; set; }
            public String ZONES { get; set; }
            #endregion

            #region Constructor

            public OutputReport(String sSource)
            {
                List<String> propertyList = new List<String>();
                propertyList.Add("EXTE"); propertyList.Add("ZONE");
                List<PropertyPair> tempList = ParseUtilty.GetPropertySplit(propertyList, sSource);
                foreach (PropertyPair property in tempList)
                {
                    SetValue(property.Content);
                }
            }

            /// <summary>
            /// Uses two independent ifs rather than else-if. Since EXTE and ZONE cannot both prefix
            /// one entry, at most one field changes per entry.
            /// </summary>
            void SetValue(String strProperty)
            {
                if (strProperty.ToUpper().StartsWith("EXTE"))
                {
                    EXTENDED = ParseUtilty.GetStringValue(strProperty);
                }
                if (strProperty.ToUpper().StartsWith("ZONE"))
                {
                    ZONES = ParseUtilty.GetStringValue(strProperty);
                }
            }

            #endregion
        }
        #endregion
    }
}
