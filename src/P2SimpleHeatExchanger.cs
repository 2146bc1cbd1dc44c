/*
 * Reads one heat exchanger block of a text process model and turns it into HYSYS objects. The
 * constructor parses the block's header line into UID, NAME, ZONES and PLOT, then hands each child
 * line, chosen by its leading keyword, to a nested parser: Cell for the HOT and COLD sides,
 * HeatExchangerPerformance, ExchangerUtility, AttachedConfiguration and ConfigurationOptions, plus
 * DEFINE and METHOD lines. It then registers itself in g_Map. Convert2HYSYSObj later builds a
 * HYSYSHeatExchanger, picks its type from which sides were given, adds a mixer for a side with
 * several feeds and flash objects for a side with several outlet phases, and then applies utility,
 * configuration and operation specs. The exchanger's shared InletStreams and OutletStreams lists
 * serve as scratch space for those helpers, so the side steps must run one after another.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HYSYSObjects;
using Common;

namespace P2Objects
{
    /// <summary>
    /// UID, Name, METHOD, GlobalDefine, AddedPropertyList and P2Paragraphy are not declared here;
    /// they are used through this object and come from P2UnitOperationBase.
    /// </summary>
    class P2SimpleHeatExchanger : P2UnitOperationBase
    {
        /// <summary>
        /// Default zones qualifier. It stays in place when the header has no ZONES entry, or has
        /// one without '=', and Convert2HYSYSObj copies it to the exchanger either way.
        /// </summary>
        private QualifierValue _Zones = new QualifierValue("OUTPUT", "5");

        public QualifierValue ZONES
        {
            get
            {
                return _Zones;
            }
            set
            {
                _Zones = value;
            }
        }
        /// <summary>
        /// Raw PLOT text from the header; the exchanger receives it only when it is non-empty.
        /// </summary>
        public string PLOT { get; set; }
        /// <summary>
        /// Stays null when no HOT child line exists, and that null is what Convert2HYSYSObj uses to
        /// pick the exchanger type.
        /// </summary>
        public Cell HOT { get; set; }
        /// <summary>
        /// Stays null when no COLD child line exists. With COLD missing the exchanger becomes a
        /// Condenser; that check runs first, so it also applies when both sides are missing.
        /// </summary>
        public Cell COLD { get; set; }
        /// <summary>
        /// Applied only when exactly one side is missing, because a two-sided exchanger ignores the
        /// utility.
        /// </summary>
        public ExchangerUtility UTILITY { get; set; }
        /// <summary>
        /// Any ATTACH line, whatever it contains, makes Convert2HYSYSObj return null, so no HYSYS
        /// object is produced for this block.
        /// </summary>
        public AttachedConfiguration ATTACH { get; set; }
        public ConfigurationOptions CONFIG { get; set; }
        /// <summary>
        /// Holds the operation specs; only the first one found in ConvertOperation's fixed order is
        /// applied.
        /// </summary>
        public HeatExchangerPerformance OPERATION { get; set; }

        /// <summary>
        /// Parses the block and then registers it. Any exception from parsing or from the g_Map.Add
        /// call is logged with the ParseUO message and swallowed. The caller still gets an object,
        /// holding whatever was parsed before the failure, which may not be registered.
        /// </summary>
        public P2SimpleHeatExchanger(P2BaseObject obj)
        {
            try
            {
                SetData(obj);

                // The key is "HX" followed by the UID that SetData has already passed through
                // NameHelper.ConvertName, so the map holds the converted name, not the raw one.
                P2BaseObject.g_Map.Add("HX" + this.UID, this);
            }
            catch (Exception ex)
            {
                DebugPrint.OutputDebugString(DebugLevel.Medium, WarningLevel.High,
                                               string.Format(P2Globalization.GetString("ParseUO"), "HX", UID));
            }
        }

        /// <summary>
        /// Fills the header fields first and then the child objects. This order matters: the DEFINE
        /// branch tags each define with this.UID, which is only set once the header has been
        /// parsed.
        /// </summary>
        private void SetData(P2BaseObject obj)
        {

                String strName = obj.Name;
                // Drops the block's leading token so that only the header's property text reaches
                // GetPropertySplit.
                String sProperty = ParseUtilty.RemoveHead(strName, ' ');

            // Collects the raw header and, in the child loop below, every child line.
            // Convert2HYSYSObj attaches this text to the exchanger's ConvertNotes.
            P2Paragraphy = obj.ToString() + "\n";

            //keyWords的排列是有顺序的
            List<string> keyWords = new List<string>();
            keyWords.Add(CUnitOperation.UID);
            keyWords.Add(CUnitOperation.NAME);
            keyWords.Add(CUnitOperation.ZONES);
            keyWords.Add(CUnitOperation.PLOT);

                // Each pair's Content begins with the keyword it was split on, which the
                // StartsWith chain below depends on. Only the first matching branch runs for a
                // pair; text matching none of the four keywords is dropped.
                List<PropertyPair> propertyPairs = ParseUtilty.GetPropertySplit(keyWords, sProperty);
                foreach (PropertyPair onePair in propertyPairs)
                {
                    String strItem = onePair.Content;
                    if (strItem.StartsWith(CUnitOperation.UID))
                    {
                        this.UID = ParseUtilty.GetStringValue(strItem);
                        this.AddedPropertyList.Add(CUnitOperation.UID);

                        // The raw UID is passed to NotesName before it is overwritten by
                        // ConvertName. Unit names here use the false flag, while stream names in
                        // Cell and ExchangerUtility use true.
                        NameHelper.NotesName(this.UID, false);
                        this.UID = NameHelper.ConvertName(this.UID,false);
                    }
                    else if (strItem.StartsWith(CUnitOperation.NAME))
                    {
                        Name = ParseUtilty.GetStringValue(strItem);
                        this.AddedPropertyList.Add(CUnitOperation.NAME);
                    }
                    else if (strItem.StartsWith(CUnitOperation.ZONES))
                    {
                        // A ZONES keyword with no '=' is ignored, and the default "OUTPUT"/"5"
                        // qualifier stays in place.
                        if (strItem.Contains('='))
                        {
                            ZONES = ParseUtilty.GetQualifierValue(strItem);
                            this.AddedPropertyList.Add(CUnitOperation.ZONES);
                        }
                    }
                    else if (strItem.StartsWith(CUnitOperation.PLOT))
                    {
                        PLOT = ParseUtilty.GetStringValue(strItem);
                        this.AddedPropertyList.Add(CUnitOperation.PLOT);
                    }
                }


                // Every child line is added to P2Paragraphy even if no branch matches it. A second
                // child with the same keyword replaces the earlier object, so only the last HOT,
                // COLD, OPERATION and so on survives. DEFINE lines are the exception: each one is
                // appended.
                foreach (P2BaseObject childrenObj in obj.Children)
                {
                    this.P2Paragraphy += childrenObj.ToString() + "\n";

                    strName = childrenObj.Name;
                    string strProperty = string.Empty;
                    // The branches test plain prefixes in this order, so the first keyword that
                    // matches the start of the child name decides how it is parsed.
                    if (strName.StartsWith(CUnitOperation.HOT))
                    {
                        strProperty = ParseUtilty.RemoveHead(strName, ' ');
                        HOT = new Cell(strProperty);
                    }
                    else if (strName.StartsWith(CUnitOperation.COLD))
                    {
                        strProperty = ParseUtilty.RemoveHead(strName, ' ');
                        COLD = new Cell(strProperty);
                    }
                    else if (strName.StartsWith(CUnitOperation.OPERATION))
                    {
                        strProperty = ParseUtilty.RemoveHead(strName, ' ');
                        OPERATION = new HeatExchangerPerformance(strProperty);
                    }
                    else if (strName.StartsWith(CUnitOperation.UTILITY))
                    {
                        strProperty = ParseUtilty.RemoveHead(strName, ' ');
                        UTILITY = new ExchangerUtility(strProperty);
                    }
                    else if (strName.StartsWith(CUnitOperation.ATTACH))
                    {
                        strProperty = ParseUtilty.RemoveHead(strName, ' ');
                        ATTACH = new AttachedConfiguration(strProperty);
                    }
                    else if (strName.StartsWith(CUnitOperation.CONFIG))
                    {
                        strProperty = ParseUtilty.RemoveHead(strName, ' ');
                        CONFIG = new ConfigurationOptions(strProperty);
                    }
                    else if (strName.StartsWith(CUnitOperation.DEFINE))
                    {
                        strProperty = ParseUtilty.RemoveHead(strName, ' ');
                        // Each define records the unit kind "HX" and this block's converted UID,
                        // then joins GlobalDefine. Convert2HYSYSObj copies that list to the
                        // exchanger only when it holds at least one entry.
                        DEFINE define = new DEFINE(strProperty,"HX", this.UID);
                        GlobalDefine.Add(define);
                    }
                    else if (strName.StartsWith(CUnitOperation.METHOD))
                    {
                        strProperty = ParseUtilty.RemoveHead(strName, ' ');
                        // The unit-level METHOD becomes the whole exchanger's fluid package in
                        // Convert2HYSYSObj. Each side can override it through its own Cell METHOD,
                        // which sets HotSideMethod or ColdSideMethod.
                        this.METHOD = ParseUtilty.GetStringValue(strProperty.Trim());
                    }
                }
        }

        /// <summary>
        /// Builds the HYSYS objects for this block. The first element is always the exchanger,
        /// followed by any mixers and flash objects made for its sides. Returns null when ATTACH
        /// was given. An exception is logged with the ConvertUO message, and the objects collected
        /// up to that point are still returned.
        /// </summary>
        public override HYSYSObjects.HYSYSBaseObject[] Convert2HYSYSObj()
        {
            if (this.ATTACH != null)
            {
                return null;
            }
            List<HYSYSBaseObject> objColl = new List<HYSYSBaseObject>();
            HYSYSHeatExchanger heatExchanger = new HYSYSHeatExchanger();
            try
            {
                // The exchanger is added before anything else, so it stays the first element even
                // if a later step throws. The mixer and flash helpers also receive objColl while
                // it already holds the exchanger.
                objColl.Add(heatExchanger);
                heatExchanger.UID = UID;
                heatExchanger.Name = Name;
                heatExchanger.ConvertNotes.Add(P2Paragraphy);

                // Worked cases: HOT only gives Condenser, COLD only gives Heater, both sides give
                // Exchanger, and neither side gives Condenser. ConvertOperation reads this type
                // afterwards, so this step must come before it.
                if (COLD == null)
                {
                    heatExchanger.ExchangerType = HysysHeatExchangerType.Condenser;

                }
                else if (HOT == null)
                {
                    heatExchanger.ExchangerType = HysysHeatExchangerType.Heater;
                }
                else
                {
                    heatExchanger.ExchangerType = HysysHeatExchangerType.Exchanger;
                }

                // Copied even when ZONES came from the field default rather than the header.
                heatExchanger.ZONES = this.ZONES;

                if (this.PLOT != null && PLOT.Length > 0)
                {
                    heatExchanger.PLOT = PLOT;
                }

                //转换hot和cold cell
                ConvertHotAndColdCell(heatExchanger, objColl);

                //转换utility
                if (UTILITY != null)
                {
                    // Utility data is converted only for a one-sided Heater or Condenser; with
                    // both sides present it is ignored.
                    if (HOT == null || COLD == null)
                    {
                        ConvertUtility(heatExchanger);
                    }
                }
                //转换config options
                if (CONFIG != null)
                {
                    ConvertConfigOptions(heatExchanger);
                }
                //转换operation
                if (OPERATION != null)
                {
                    // Runs after ExchangerType is set, since several operation specs are accepted
                    // only for the two-sided Exchanger type.
                    ConvertOperation(heatExchanger);
                }

                // Set after the side conversions. ConvertHotAndColdCell has already used the side
                // methods for mixer fluid packages, so it does not see this value.
                if (this.METHOD != null)
                {
                    heatExchanger.FluidPackage = HYSYSFluidPackages.GetMethodName(METHOD);
                }
                //设置stream
                heatExchanger.SetInletAndOutletStreams();

                heatExchanger.SetCreateStreams(objColl);
                // The defines are handed over and split only when this block had at least one
                // DEFINE child.
                if(GlobalDefine.Count>0)
                {
                    heatExchanger.GlobalDefine = this.GlobalDefine;
                    heatExchanger.SeparateDefines();
                }

                // Runs last and depends only on the exchanger's UID, which was set at the top of
                // the try block.
                this.ConvertHCurves(heatExchanger);
            }
            catch (Exception ex)
            {
                DebugPrint.OutputDebugString(DebugLevel.High, WarningLevel.High,
                                            string.Format(P2Globalization.GetString("ConvertUO"), "HX", UID));
            }
           
            return objColl.ToArray();
        }
        /// <summary>
        /// Convert utility to hysys properties
        /// </summary>
        private void ConvertUtility(HYSYSObjects.HYSYSHeatExchanger heatExchanger)
        {
            // The comparisons are exact and case-sensitive. HEATINGMEDIUM and REFRIGERANT are
            // literal names stored by ExchangerUtility.SetValue. For the water, air and steam
            // keywords, UtilityName holds the parsed and converted value text, so it matches here
            // only if that text equals one of these literals. With no match, UTILITYTYPE is left
            // unchanged.
            if (UTILITY.UtilityName == "WATER")
            {
                heatExchanger.UTILITYTYPE = UtilityType.WATER;
            }
            else if (UTILITY.UtilityName == "AIR")
            {
                heatExchanger.UTILITYTYPE = UtilityType.AIR;
            }
            else if (UTILITY.UtilityName == "STEAM")
            {
                heatExchanger.UTILITYTYPE = UtilityType.STEAM;
            }
            else if (UTILITY.UtilityName == "HEATINGMEDIUM")
            {
                heatExchanger.UTILITYTYPE = UtilityType.HEATINGMEDIUM;
            }
            else if (UTILITY.UtilityName == "REFRIGERANT")
            {
                heatExchanger.UTILITYTYPE = UtilityType.REFRIGERANT;
            }
        }

        /// <summary>
        /// Convert hot and cold cell to hysys properties
        /// </summary>
        private void ConvertHotAndColdCell(HYSYSObjects.HYSYSHeatExchanger heatExchanger, List<HYSYSBaseObject> objColl)
        {
            // One variable serves both the hot and the cold flash results; each side's objects are
            // added to objColl before it is reused.
            List<HYSYSUnitOperationBase> mixerList = null;
            // These map phase letters (V, L, W, S, M) to the side's outlet stream names and are
            // passed to FlashMultipleProduct. Each letter is added at most once, so Dictionary.Add
            // never meets a duplicate key here.
            var hotSideOutlets = new Dictionary<string, string>();
            var coldSideOutlets = new Dictionary<string, string>();
            //HOT
            if (HOT != null)
            {
                // Feeds are copied in the order ParseFeed produced them.
                if (HOT.FEED != null)
                {
                    for (int nIndex = 0; nIndex < HOT.FEED.Count; nIndex++)
                    {
                        heatExchanger.HotSideInletStreams.Add(HOT.FEED[nIndex]);
                    }
                }

                //Outlet
                if (HOT.V != null && HOT.V.Length > 0)
                {
                    // Outlets are added in the fixed order V, L, W, S, M. Empty or missing names
                    // are skipped, so the outlet list and the dictionary hold only phases that
                    // were actually named.
                    heatExchanger.HotSideOutletStreams.Add(HOT.V);
                    hotSideOutlets.Add("V", HOT.V);
                }
                if (HOT.L != null && HOT.L.Length > 0)
                {
                    heatExchanger.HotSideOutletStreams.Add(HOT.L);
                    hotSideOutlets.Add("L", HOT.L);
                }
                if (HOT.W != null && HOT.W.Length > 0)
                {
                    heatExchanger.HotSideOutletStreams.Add(HOT.W);
                    hotSideOutlets.Add("W", HOT.W);
                }
                if (HOT.S != null && HOT.S.Length > 0)
                {
                    heatExchanger.HotSideOutletStreams.Add(HOT.S);
                    hotSideOutlets.Add("S", HOT.S);
                }
                if (HOT.M != null && HOT.M.Length > 0)
                {
                    heatExchanger.HotSideOutletStreams.Add(HOT.M);
                    hotSideOutlets.Add("M", HOT.M);
                }


                // An empty side METHOD leaves HotSideMethod unset, and the hot mixer below then
                // gets no fluid package of its own.
                if (this.HOT.METHOD != null && this.HOT.METHOD.Length > 0)
                {
                    heatExchanger.HotSideMethod = HYSYSFluidPackages.GetMethodName(HOT.METHOD);
                }
                // Cell starts DP as a zero value with an empty unit. So when HOT exists but has no
                // DP entry, that default is still converted and assigned, unless parsing replaced
                // it with null.
                if (this.HOT.DP != null)
                {
                    heatExchanger.HotSideDeltaPressure = UnitConverter.GetHysysValue(UnitClassEnum.PRESSURE_VACUUM, this.HOT.DP);
                }
            }

            //COLD
            if (COLD != null)
            {
                // Mirrors the hot side exactly, filling the cold lists and the cold outlet
                // dictionary.
                if (COLD.FEED != null)
                {
                    for (int nIndex = 0; nIndex < COLD.FEED.Count; nIndex++)
                    {
                        heatExchanger.ColdSideInletStreams.Add(COLD.FEED[nIndex]);
                    }
                }

                //Outlet
                if (COLD.V != null && COLD.V.Length > 0)
                {
                    heatExchanger.ColdSideOutletStreams.Add(COLD.V);
                    coldSideOutlets.Add("V", COLD.V);
                }
                if (COLD.L != null && COLD.L.Length > 0)
                {
                    heatExchanger.ColdSideOutletStreams.Add(COLD.L);
                    coldSideOutlets.Add("L", COLD.L);
                }
                if (COLD.W != null && COLD.W.Length > 0)
                {
                    heatExchanger.ColdSideOutletStreams.Add(COLD.W);
                    coldSideOutlets.Add("W", COLD.W);
                }
                if (COLD.S != null && COLD.S.Length > 0)
                {
                    heatExchanger.ColdSideOutletStreams.Add(COLD.S);
                    coldSideOutlets.Add("S", COLD.S);
                }
                if (COLD.M != null && COLD.M.Length > 0)
                {
                    heatExchanger.ColdSideOutletStreams.Add(COLD.M);
                    coldSideOutlets.Add("M", COLD.M);
                }


                // An empty cold METHOD leaves ColdSideMethod unset, so the cold mixer below gets
                // no fluid package.
                if (this.COLD.METHOD != null && this.COLD.METHOD.Length > 0)
                {
                    heatExchanger.ColdSideMethod = HYSYSFluidPackages.GetMethodName(COLD.METHOD);
                }
                // Same rule as the hot side: when COLD has no DP entry, the default zero DP is
                // still converted with the vacuum pressure unit class.
                if (this.COLD.DP != null)
                {
                    heatExchanger.ColdSideDeltaPressure = UnitConverter.GetHysysValue(UnitClassEnum.PRESSURE_VACUUM, this.COLD.DP);
                }
            }

            //对于超过1条流股需要创建一个mixer
            if (HOT != null && HOT.FEED.Count > 1)
            {
                // InletStreams is borrowed as scratch. It is cleared and loaded with the hot
                // feeds, then the helper works on the exchanger, and whatever InletStreams holds
                // afterwards becomes the new hot inlet list. Example: hot feeds A and B load [A,
                // B]; if the helper replaces them in InletStreams, HotSideInletStreams is reloaded
                // from the result.
                heatExchanger.InletStreams.Clear();
                foreach (string so in heatExchanger.HotSideInletStreams)
                {
                    heatExchanger.InletStreams.Add(so);
                }
                // A null result adds no mixer, but the hot inlet list is still rebuilt from
                // InletStreams below.
                HYSYSMixer mix = HYSYSObjectHelper.HandleMultipleFeedToMixer(heatExchanger);
                if (mix != null)
                {
                    objColl.Add(mix);

                    if (!string.IsNullOrEmpty(heatExchanger.HotSideMethod))
                    {
                        // The mixer takes the hot side's converted method only when one was given;
                        // otherwise its fluid package is left as it is.
                        mix.FluidPackage = heatExchanger.HotSideMethod;
                    }

                    mix.SetCreateStreams(objColl);
                }

                heatExchanger.HotSideInletStreams.Clear();
                foreach (string so in heatExchanger.InletStreams)
                {
                    heatExchanger.HotSideInletStreams.Add(so);
                }
            }


            //对于超过1条流股需要创建一个mixer
            if (COLD != null && COLD.FEED.Count > 1)
            {
                // This runs after the hot step has already copied its result out of InletStreams,
                // so clearing it again here loses nothing from the hot side.
                heatExchanger.InletStreams.Clear();
                foreach (string so in heatExchanger.ColdSideInletStreams)
                {
                    heatExchanger.InletStreams.Add(so);
                }
                HYSYSMixer mix = HYSYSObjectHelper.HandleMultipleFeedToMixer(heatExchanger);
                if (mix != null)
                {
                    // Added to objColl before SetCreateStreams, so that call receives a list that
                    // already contains this mixer.
                    objColl.Add(mix);

                    if (!string.IsNullOrEmpty(heatExchanger.ColdSideMethod))
                    {
                        mix.FluidPackage = heatExchanger.ColdSideMethod;
                    }

                    mix.SetCreateStreams(objColl);
                }

                // The cold inlet list is replaced by whatever InletStreams holds after the helper
                // has run.
                heatExchanger.ColdSideInletStreams.Clear();
                foreach (string so in heatExchanger.InletStreams)
                {
                    heatExchanger.ColdSideInletStreams.Add(so);
                }
            }

            //对同时流出气相液相的流股创建flash
            if (HOT != null && HOT.AddedPropertyList.Count > 1)
            {
                // The Count > 1 condition means two or more outlet phases: Cell.SetValue adds a
                // letter to AddedPropertyList for each of V=, L=, W=, S= and M=. Example: V= and
                // L= give a count of 2 and take this path, while a single L= does not.
                // OutletStreams is used as scratch in the same way InletStreams is for mixers.
                heatExchanger.OutletStreams.Clear();
                foreach (string so in heatExchanger.HotSideOutletStreams)
                {
                    heatExchanger.OutletStreams.Add(so);
                }
                // The helper receives the phase-to-stream map built above together with the
                // exchanger. Every returned object is added to objColl and then has
                // SetCreateStreams called with the growing list.
                mixerList = HYSYSObjectHelper.FlashMultipleProduct(hotSideOutlets, heatExchanger);
                if (mixerList != null)
                {
                    foreach (HYSYSUnitOperationBase obj in mixerList)
                    {
                        objColl.Add(obj);

                        obj.SetCreateStreams(objColl);
                    }
                }

                // The hot outlet list is rebuilt from whatever the flash helper left in
                // OutletStreams.
                heatExchanger.HotSideOutletStreams.Clear();
                foreach (string so in heatExchanger.OutletStreams)
                {
                    heatExchanger.HotSideOutletStreams.Add(so);
                }
            }


            //对同时流出气相液相的流股创建flash
            if (COLD != null && COLD.AddedPropertyList.Count > 1)
            {
                // This runs after the hot flash step has copied its result out, so OutletStreams
                // can be cleared again here.
                heatExchanger.OutletStreams.Clear();
                foreach (string so in heatExchanger.ColdSideOutletStreams)
                {
                    heatExchanger.OutletStreams.Add(so);
                }
                // mixerList is overwritten here; the hot side's objects are already in objColl.
                mixerList = HYSYSObjectHelper.FlashMultipleProduct(coldSideOutlets, heatExchanger);
                if (mixerList != null)
                {
                    foreach (HYSYSUnitOperationBase obj in mixerList)
                    {
                        objColl.Add(obj);

                        obj.SetCreateStreams(objColl);
                    }
                }

                // The cold outlet list is rebuilt from OutletStreams after the flash helper has
                // run.
                heatExchanger.ColdSideOutletStreams.Clear();
                foreach (string so in heatExchanger.OutletStreams)
                {
                    heatExchanger.ColdSideOutletStreams.Add(so);
                }
            }

        }

        private void ConvertConfigOptions(HYSYSObjects.HYSYSHeatExchanger heatExchanger)
        {
            ConfigurationOptions hco = CONFIG;
            // Only COCURRENT is pushed to FlowDirection. The default COUNTERCURRENT, or any other
            // value, leaves the exchanger's own setting untouched.
            if (hco.FlowPattern == "COCURRENT")
            {
                heatExchanger.FlowDirection = hco.FlowPattern;
            }
            int nValue = 0;
            // TPASS defaults to "2", so tube passes are set even without a TPASS entry. A value
            // that is not an integer fails TryParse and leaves TubePasses unchanged. Example:
            // TPASS=4 sets 4.
            if (hco.TPASS != null && hco.TPASS.Length > 0)
            {
                if (Int32.TryParse(hco.TPASS, out nValue))
                {
                    heatExchanger.TubePasses = nValue;
                }
            }
            nValue = 0;
            // SPASS defaults to "1" and follows the same rule: only an integer string changes
            // ShellPasses.
            if (hco.SPASS != null && hco.SPASS.Length > 0)
            {
                if (Int32.TryParse(hco.SPASS, out nValue))
                {
                    heatExchanger.ShellPasses = nValue;
                }
            }
            if (hco.FT != null)
            {
                // FT is passed on as the parsed value, with no unit conversion.
                heatExchanger.FTFactor = hco.FT;
            }

            // UA is derived only when both U and AREA are present. Example: U=500 and AREA=20 give
            // 10000, which is passed with both units to GetHysysUA using the false flag. The
            // OPERATION UA path passes a UA value directly using the true flag.
            if (hco.U != null && hco.AREA != null)
            {
                double dValue = hco.U.Value * hco.AREA.Value;
                heatExchanger.OverallUA = UnitConverter.GetHysysUA(hco.U.Unit, hco.AREA.Unit, dValue, false);
            }
            
        }

        /// <summary>
        /// The specs form one else-if chain, so only the first non-null spec, in the order DUTY,
        /// HOCI, HICO, HOCO, TMIN, MITA, HTEMP, CTEMP, HLFRAC, CLFRAC, HDTBB, CDTBB, HDTAD, CDTAD,
        /// UA, TOLERANCE, is applied. Example: with DUTY and HTEMP both given, only Duty is set.
        /// </summary>
        private void ConvertOperation(HYSYSObjects.HYSYSHeatExchanger heatExchanger)
        {
            HeatExchangerPerformance operation = this.OPERATION;
            if (operation.DUTY != null)
            {
                heatExchanger.Duty = UnitConverter.GetHysysValue(UnitClassEnum.HEAT, operation.DUTY);
            }
            else if (operation.HOCI != null)
            {
                // Approach temperatures are accepted only for the two-sided Exchanger type. For a
                // Heater or Condenser, a localized note naming this UID is added to ConvertNotes
                // instead.
                if (heatExchanger.ExchangerType == HysysHeatExchangerType.Exchanger)
                {
                    heatExchanger.HOCI = UnitConverter.GetHysysValue(UnitClassEnum.DELTA_TEMPERATURE, operation.HOCI);
                }
                else
                {
                    heatExchanger.ConvertNotes.Add(string.Format(P2Globalization.GetString("HOCINotConverted"), UID));
                }
            }
            else if (operation.HICO != null)
            {
                if (heatExchanger.ExchangerType == HysysHeatExchangerType.Exchanger)
                {
                    heatExchanger.HICO = UnitConverter.GetHysysValue(UnitClassEnum.DELTA_TEMPERATURE, operation.HICO);
                }
                else
                {
                    heatExchanger.ConvertNotes.Add(string.Format(P2Globalization.GetString("HICONotConverted"), UID));
                }
            }
            else if (operation.HOCO != null)
            {
                if (heatExchanger.ExchangerType == HysysHeatExchangerType.Exchanger)
                {
                    heatExchanger.HOCO = UnitConverter.GetHysysValue(UnitClassEnum.DELTA_TEMPERATURE, operation.HOCO);
                }
                else
                {
                    heatExchanger.ConvertNotes.Add(string.Format(P2Globalization.GetString("HOCONotConverted"), UID));
                }
            }
            else if (operation.TMIN != null)
            {
                // TMIN is never converted: whenever it is the first spec present, only a note is
                // recorded.
                heatExchanger.ConvertNotes.Add(string.Format(P2Globalization.GetString("TMINNotConverted"), UID));
            }
            else if (operation.MITA != null)
            {
                if (heatExchanger.ExchangerType == HysysHeatExchangerType.Exchanger)
                {
                    heatExchanger.MITA = UnitConverter.GetHysysValue(UnitClassEnum.DELTA_TEMPERATURE, operation.MITA);
                }
                else
                {
                    heatExchanger.ConvertNotes.Add(string.Format(P2Globalization.GetString("MITANotConverted"), UID));
                }
            }
            else if (operation.HTEMP != null)
            {
                heatExchanger.HotSideOutletTemperature = UnitConverter.GetHysysValue(UnitClassEnum.TEMPERATURE, operation.HTEMP);
            }
            else if (operation.CTEMP != null)
            {
                heatExchanger.ColdSideOutletTemperature = UnitConverter.GetHysysValue(UnitClassEnum.TEMPERATURE, operation.CTEMP);
            }
            else if (operation.HLFRAC != null)
            {
                // Liquid fractions are copied as parsed, with no unit conversion.
                heatExchanger.HLFRAC = operation.HLFRAC;
            }
            else if (operation.CLFRAC != null)
            {
                heatExchanger.CLFRAC = operation.CLFRAC;
            }
            else if (operation.HDTBB != null)
            {
                heatExchanger.HDTBB = UnitConverter.GetHysysValue(UnitClassEnum.DELTA_TEMPERATURE, operation.HDTBB);
            }
            else if (operation.CDTBB != null)
            {
                heatExchanger.CDTBB = UnitConverter.GetHysysValue(UnitClassEnum.DELTA_TEMPERATURE, operation.CDTBB);
            }
            else if (operation.HDTAD != null)
            {
                heatExchanger.HDTAD = UnitConverter.GetHysysValue(UnitClassEnum.DELTA_TEMPERATURE, operation.HDTAD);
            }
            else if (operation.CDTAD != null)
            {
                heatExchanger.CDTAD = UnitConverter.GetHysysValue(UnitClassEnum.DELTA_TEMPERATURE, operation.CDTAD);
            }
            else if (operation.UA != null)
            {
                if (heatExchanger.ExchangerType == HysysHeatExchangerType.Exchanger)
                {
                    // UA converts the value with its two units using the true flag, and only for
                    // the two-sided Exchanger type; other types get a note.
                    heatExchanger.OverallUA = UnitConverter.GetHysysUA(operation.UA.FirstUnit, operation.UA.SecondUnit,operation.UA.Value,true);
                }
                else
                {
                    heatExchanger.ConvertNotes.Add(string.Format(P2Globalization.GetString("UANotConverted"), UID));
                }
            }
            else if (operation.TOLERANCE != null)
            {
                // Tolerance is copied as parsed, with no unit conversion.
                heatExchanger.Tolerance = operation.TOLERANCE;
            }
        }

        /// <summary>
        /// Looks up the curve object stored for this exchanger's UID. It then takes the points of
        /// the first unit curve whose UID matches, ignoring case. With no object or no match,
        /// HcurvePlotPoint is left unchanged.
        /// </summary>
        private void ConvertHCurves(HYSYSObjects.HYSYSHeatExchanger heatExchanger)
        {
            P2HCURVE item = HYSYSObjectHelper.RetrieveHCurveObject(heatExchanger.UID);
            if (item != null)
            {
                for (int j = 0; j < item.UnitCurves.Count; j++)
                {
                    if (string.Compare(item.UnitCurves[j].UID, heatExchanger.UID, true) == 0)
                    {
                        P2HCURVE.UOCurve uo = item.UnitCurves[j];
                        heatExchanger.HcurvePlotPoint = uo.POINTS;
                        break;
                    }
                }
            }
        }

        #region Cell class
        /// <summary>
        /// Parses one HOT or COLD side line into its feeds, outlet streams per phase, side METHOD
        /// and pressure drop. AddedPropertyList records which outlet phases were named, and
        /// Convert2HYSYSObj reads it to decide on flashing.
        /// </summary>
        public class Cell : PropertyItem
        {
            /// <summary>
            /// Zero default with an empty unit, so DP is non-null even when the line has no DP
            /// entry.
            /// </summary>
            private DoubleValue _DP = new DoubleValue("", 0);

            public List<string> FEED { get; set; }

            public string V { get; set; }
            public string L { get; set; }
            public string W { get; set; }
            public string S { get; set; }
            public string M { get; set; }

            public string METHOD { get; set; }

            public DoubleValue DP
            {
                get
                {
                    return _DP;
                }
                set
                {
                    _DP = value;
                }
            }


            

            /// <summary>
            /// Works in two passes. First it cuts the FEED= section out of the original text. Then
            /// it splits what remains with FEED= removed from the keywords, so feed names cannot be
            /// mistaken for outlet keys.
            /// </summary>
            public Cell(string sSource)
            {
                this.FEED = new List<string>();
                List<string> keyWords = new List<string>();
                keyWords.Add("FEED=");
                keyWords.Add("V=");
                keyWords.Add("L=");
                keyWords.Add("W=");
                keyWords.Add("S=");
                keyWords.Add("M=");
                keyWords.Add("DP");
                keyWords.Add(CUnitOperation.METHOD);

                //特殊处理FEED=查询key之前会去全空格，故FEED=keyword会导致解析不出来VFWL
                string strTemp = sSource.Replace(" ", "").ToUpper();
                // This split runs on an uppercased copy with all spaces removed and is used only
                // to find which keyword follows FEED=. The slicing below works on the original
                // sSource.
                List<PropertyPair> propertyPairs = ParseUtilty.GetPropertySplit(keyWords, strTemp);

                int propertyPairCount = 0;
                bool bFinded = false;
                String strTempFeed = string.Empty;
                int nStartIndex = -1;
                int nEndIndex = -1;
                // propertyPairCount shows whether FEED= is the last pair. Pairs before FEED= are
                // ignored here, and the loop stops at the first pair after it, since only that
                // pair's position is needed to end the feed slice.
                foreach (PropertyPair onePair in propertyPairs)
                {
                    propertyPairCount++;
                    if(onePair.Name == "FEED=" )
                    {
                        bFinded = true;
                        nStartIndex = sSource.IndexOf("FEED=");
                        if (nStartIndex<0)
                        {
                            
                            FindCorrectIndex(ref nStartIndex, sSource, "FEED");//兼容等号附近夹杂空格的字符串导致v值读入feed流股的情况
                        }
                        // When FEED= is the last pair, the feed section runs to the end of the
                        // text.
                        if (propertyPairCount == propertyPairs.Count && nStartIndex > -1)
                        {
                            strTempFeed = sSource.Substring(nStartIndex);
                            sSource = sSource.Remove(nStartIndex);
                        }                        
                    }
                    else if(bFinded)
                    {
                        // Example: "FEED=A, B V=C L=D" has FEED= at 0 and V= at 10. The slice
                        // "FEED=A, B " goes to ParseFeed, and sSource becomes "V=C L=D".
                        nEndIndex = (sSource.IndexOf(onePair.Name));
                        if (nEndIndex<0)
                        {
                            FindCorrectIndex(ref nEndIndex, sSource, onePair.Name.Replace("=", ""));
                        }
                        // The slice is taken only when the end lies after the start. Otherwise the
                        // text is left intact and no feed is parsed from it.
                        if (nStartIndex > -1 && nEndIndex>nStartIndex)
                        {
                            strTempFeed = sSource.Substring(nStartIndex, nEndIndex - nStartIndex);
                            sSource = sSource.Remove(nStartIndex,nEndIndex- nStartIndex);
                        } 
                        break;
                    }
                }
                // With no FEED= section found, FEED stays as the empty list created above.
                if (!string.IsNullOrEmpty(strTempFeed))
                {
                    ParseFeed(strTempFeed);
                }
                //思路转换 直接解析
                propertyPairs.Clear();
                keyWords.Remove("FEED=");
                // The second split uses the text with spaces removed but not uppercased, and
                // SetValue's prefix checks run on that text.
                propertyPairs = ParseUtilty.GetPropertySplit(keyWords, sSource.Replace(" ", ""));
                foreach (PropertyPair onePair in propertyPairs)
                {
                    SetValue(onePair.Content);
                }
            }
            /// <summary>
            /// 处理进料
            /// </summary>
            private void ParseFeed(string strProperty)
            {
                // The value text is split by commas and then each piece by spaces, so "A, B C"
                // yields A, B and C in that order. Each name is recorded with NotesName before it
                // is converted and added.
                string[] feedList = ParseUtilty.CutByComma(ParseUtilty.GetStringValue(strProperty).Trim());
                foreach (var feed in feedList)
                {
                    var strObjs = ParseUtilty.CutBySpace(feed.ToString());
                    if (strObjs != null && strObjs.Length > 0)
                    {
                        for (int index = 0; index < strObjs.Length; index++)
                        {
                            string str = strObjs[index];
                            NameHelper.NotesName(str, true);
                            str = NameHelper.ConvertName(str, true);
                            this.FEED.Add(str);
                        }
                    }
                }
            }
            /// <summary>
            /// 解决feed附近常见等号间杂空格而造成字段读取不全的问题
            /// </summary>
            private void FindCorrectIndex(ref int index, string sSource, string keyName)
            {
                // Looks for keyName followed, after any spaces, by '='. Example: in "FEED = A
                // V=B", "FEED" is found at 0, the space is skipped, and '=' sets the flag, so
                // index stays 0. If another character follows, the search resumes from that
                // character. indexStart always grows, so the loop ends. With no match, index
                // becomes -1.
                var flag = false;
                int indexStart = 0;
                while (!flag)
                {
                    index = sSource.IndexOf(keyName, indexStart);
                    if (index < 0)
                    {
                        break;
                    }
                    int previousStart = indexStart;
                    for (int i = index + keyName.Length; i < sSource.Length; i++)
                    {
                        var j = sSource[i];
                        if (j != ' ')
                        {
                            if (j == '=')
                            {
                                flag = true;
                                break;
                            }
                            else
                            {
                                indexStart = i;
                                break;
                            }
                        }
                    }
                    // The search stops when a match is followed only by spaces up to the end of
                    // the text, since indexStart did not move.
                    if (!flag && indexStart == previousStart)
                    {
                        break;
                    }
                }
                if (!flag)
                {
                    index = -1;
                }
            }

            private void SetValue(string strProperty)
            {
                // The outlet checks are separate ifs, not an else-if chain. Each named phase
                // stores its converted stream name and adds its letter to AddedPropertyList, which
                // counts the phases for the flash decision.
                if (strProperty.StartsWith("V="))
                {
                    string strName = ParseUtilty.GetStringValue(strProperty).Trim();
                    NameHelper.NotesName(strName, true);
                    strName = NameHelper.ConvertName(strName, true);
                    this.V = strName;
                    this.AddedPropertyList.Add("V");
                }
                if (strProperty.StartsWith("L="))
                {
                    string strName = ParseUtilty.GetStringValue(strProperty).Trim();
                    NameHelper.NotesName(strName, true);
                    strName = NameHelper.ConvertName(strName, true);
                    this.L = strName;
                    this.AddedPropertyList.Add("L");
                }
                if (strProperty.StartsWith("W="))
                {
                    string strName = ParseUtilty.GetStringValue(strProperty).Trim();
                    NameHelper.NotesName(strName, true);
                    strName = NameHelper.ConvertName(strName, true);
                    this.W = strName;
                    this.AddedPropertyList.Add("W");
                }
                if (strProperty.StartsWith("S="))
                {
                    string strName = ParseUtilty.GetStringValue(strProperty).Trim();
                    NameHelper.NotesName(strName, true);
                    strName = NameHelper.ConvertName(strName, true);
                    this.S = strName;
                    this.AddedPropertyList.Add("S");
                }
                if (strProperty.StartsWith("M="))
                {
                    string strName = ParseUtilty.GetStringValue(strProperty).Trim();
                    NameHelper.NotesName(strName, true);
                    strName = NameHelper.ConvertName(strName, true);
                    this.M = strName;
                    this.AddedPropertyList.Add("M");
                }
                // DP without '=' is ignored and the zero default stays. The METHOD branch is
                // checked only when the text does not start with DP.
                if (strProperty.StartsWith("DP"))
                {
                    if (strProperty.Contains("="))
                    {
                        DP = ParseUtilty.GetDoubleValue(strProperty);
                    }
                }
                else if(strProperty.StartsWith(CUnitOperation.METHOD))
                {
                    this.METHOD = ParseUtilty.GetStringValue(strProperty);
                }
                
            }
        }
        #endregion

        #region HeatExchangerPerformance class
        /// <summary>
        /// Parses an OPERATION line into optional specs. Each pair is matched by its uppercased
        /// leading letters, and the first match assigns one property and returns. Any property that
        /// is not named stays null, which is how ConvertOperation tells the specs apart.
        /// </summary>
        public class HeatExchangerPerformance : PropertyItem
        {
            public DoubleValue DUTY { get; set; }

            public DoubleValue HOCI { get; set; }

            public DoubleValue HICO { get; set; }

            public DoubleValue HOCO { get; set; }

            public DoubleValue TMIN { get; set; }

            public DoubleValue MITA { get; set; }

            public DoubleValue HTEMP { get; set; }

            public DoubleValue CTEMP { get; set; }

            public DoubleValue HLFRAC { get; set; }

            public DoubleValue CLFRAC { get; set; }

            public DoubleValue HDTBB { get; set; }

            public DoubleValue CDTBB { get; set; }

            public DoubleValue HDTAD { get; set; }

            public DoubleValue CDTAD { get; set; }

            public TwoUnitsDoubleValue UA { get; set; }

            public DoubleValue TOLERANCE { get; set; }

            public HeatExchangerPerformance(string sSource)
            {
                // Most keywords are four-letter abbreviations, so both the short and the full
                // spelling start a pair. "TOL" is listed next to CUnitOperation.TOLERANCE, and
                // SetValue matches either one through the "TOL" prefix.
                List<string> keyWords = new List<string>() { CUnitOperation.DUTY, "HOCI", "HICO", "HOCO", "TMIN", "MITA", 
                                                            "HTEM", "CTEM", "HLFR", "CLFR", "HDTB", "CDTB", 
                                                            "HDTA", "CDTA", "UA", CUnitOperation.TOLERANCE, "TOL" };

                List<PropertyPair> propertyPairs = ParseUtilty.GetPropertySplit(keyWords, sSource);
                foreach (PropertyPair onePair in propertyPairs)
                {
                    SetValue(onePair.Content);
                }
            }

            private void SetValue(string strProperty)
            {
                if (strProperty.ToUpper().StartsWith("DUTY"))
                {
                    DUTY = ParseUtilty.GetDoubleValue(strProperty);
                    return;
                }
                if (strProperty.ToUpper().StartsWith("HOCI"))
                {
                    HOCI = ParseUtilty.GetDoubleValue(strProperty);
                    return;
                }
                if (strProperty.ToUpper().StartsWith("HICO"))
                {
                    HICO = ParseUtilty.GetDoubleValue(strProperty);
                    return;
                }
                if (strProperty.ToUpper().StartsWith("HOCO"))
                {
                    HOCO = ParseUtilty.GetDoubleValue(strProperty);
                    return;
                }
                if (strProperty.ToUpper().StartsWith("TMIN"))
                {
                    TMIN = ParseUtilty.GetDoubleValue(strProperty);
                    return;
                }
                if (strProperty.ToUpper().StartsWith("MITA"))
                {
                    MITA = ParseUtilty.GetDoubleValue(strProperty);
                    return;
                }
                if (strProperty.ToUpper().StartsWith("HTEM"))
                {
                    HTEMP = ParseUtilty.GetDoubleValue(strProperty);
                    return;
                }
                if (strProperty.ToUpper().StartsWith("CTEM"))
                {
                    CTEMP = ParseUtilty.GetDoubleValue(strProperty);
                    return;
                }
                if (strProperty.ToUpper().StartsWith("HLFR"))
                {
                    HLFRAC = ParseUtilty.GetDoubleValue(strProperty);
                    return;
                }
                if (strProperty.ToUpper().StartsWith("CLFR"))
                {
                    CLFRAC = ParseUtilty.GetDoubleValue(strProperty);
                    return;
                }
                if (strProperty.ToUpper().StartsWith("HDTB"))
                {
                    HDTBB = ParseUtilty.GetDoubleValue(strProperty);
                    return;
                }
                if (strProperty.ToUpper().StartsWith("CDTB"))
                {
                    CDTBB = ParseUtilty.GetDoubleValue(strProperty);
                    return;
                }
                if (strProperty.ToUpper().StartsWith("HDTA"))
                {
                    HDTAD = ParseUtilty.GetDoubleValue(strProperty);
                    return;
                }
                if (strProperty.ToUpper().StartsWith("CDTA"))
                {
                    CDTAD = ParseUtilty.GetDoubleValue(strProperty);
                    return;
                }
                // UA carries two units, so it is parsed with GetTwoUnitsDoubleValue, unlike the
                // other specs.
                if (strProperty.ToUpper().StartsWith("UA"))
                {
                    UA = ParseUtilty.GetTwoUnitsDoubleValue(strProperty);
                    return;
                }
                if (strProperty.ToUpper().StartsWith("TOL"))
                {
                    TOLERANCE = ParseUtilty.GetDoubleValue(strProperty);
                    return;
                }
            }
        }
        #endregion

        #region ExchangerUtility class
        /// <summary>
        /// Parses a UTILITY line. UtilityName is what ConvertUtility compares against: it holds the
        /// parsed value for water, air or steam, and a fixed literal for heating medium or
        /// refrigerant.
        /// </summary>
        public class ExchangerUtility : PropertyItem
        {
            public string UtilityName { get; set; }
            public DoubleValue InletTemperature { get; set; }
            public DoubleValue OutletTemperature { get; set; }
            public string HEATINGMEDIUM { get; set; }
            public string REFRIGERANT { get; set; }
            public DoubleValue SaturatedTemperature { get; set; }
            public DoubleValue SaturatedPressure { get; set; }
            public string REFRIGENTCOMP { get; set; }

            public ExchangerUtility(string sSource)
            {
                // "TIN=" and "TIN " are both listed, so an inlet temperature keyword followed by
                // either '=' or a space starts a new pair.
                List<string> keyWords = new List<string>() { CUnitOperation.WATER,CUnitOperation.TIN, CUnitOperation.TEMPERATURE,"TIN=", "TIN ", "AIR", 
                    "STEA", "HEAT", "TSAT", "PSAT", "REFR", "COMP" };

                List<PropertyPair> propertyPairs = ParseUtilty.GetPropertySplit(keyWords, sSource);
                foreach (PropertyPair onePair in propertyPairs)
                {
                    SetValue(onePair.Content);
                }
            }

            private void SetValue(string strProperty)
            {
                // Water, air and steam share one branch: the value after the keyword, converted as
                // a stream name, becomes UtilityName. Which of the three keywords was used is not
                // kept.
                if (strProperty.ToUpper().StartsWith("WATE")
                    || strProperty.ToUpper().StartsWith("AIR")
                    || strProperty.ToUpper().StartsWith("STEA"))
                {
                    string strName = ParseUtilty.GetStringValue(strProperty).Trim();
                    NameHelper.NotesName(strName, true);
                    strName = NameHelper.ConvertName(strName, true);
                    this.UtilityName = strName;
                    this.AddedPropertyList.Add("UTILITY");
                    return;
                }
                // TIN is checked before TEMP. The two prefixes do not overlap, so the inlet and
                // outlet temperatures land in separate properties.
                if (strProperty.ToUpper().StartsWith("TIN"))
                {
                    this.InletTemperature = ParseUtilty.GetDoubleValue(strProperty);
                    return;
                }
                if (strProperty.ToUpper().StartsWith("TEMP"))
                {
                    this.OutletTemperature = ParseUtilty.GetDoubleValue(strProperty);
                    return;
                }
                if (strProperty.ToUpper().StartsWith("TSAT"))
                {
                    this.SaturatedTemperature = ParseUtilty.GetDoubleValue(strProperty);
                    return;
                }
                if (strProperty.ToUpper().StartsWith("PSAT"))
                {
                    this.SaturatedPressure = ParseUtilty.GetDoubleValue(strProperty);
                    return;
                }
                // The literal "HEATINGMEDIUM" is set so that ConvertUtility can match it, while
                // the converted name goes to HEATINGMEDIUM.
                if (strProperty.ToUpper().StartsWith("HEAT"))
                {
                    string strName = ParseUtilty.GetStringValue(strProperty).Trim();
                    NameHelper.NotesName(strName, true);
                    strName = NameHelper.ConvertName(strName, true);
                    this.HEATINGMEDIUM = strName;
                    this.UtilityName = "HEATINGMEDIUM";
                    this.AddedPropertyList.Add("HEATINGMEDIUM");
                    return;
                }
                if (strProperty.ToUpper().StartsWith("REFR"))
                {
                    string strName = ParseUtilty.GetStringValue(strProperty).Trim();
                    NameHelper.NotesName(strName, true);
                    strName = NameHelper.ConvertName(strName, true);
                    this.REFRIGERANT = strName;
                    // As with heating medium, the literal "REFRIGERANT" drives ConvertUtility, and
                    // the parsed name is kept separately.
                    this.UtilityName = "REFRIGERANT";
                    this.AddedPropertyList.Add("REFRIGERANT");
                    return;
                }
                if (strProperty.ToUpper().StartsWith("COMP"))
                {
                    // The composition text is stored as parsed, without NameHelper conversion.
                    this.REFRIGENTCOMP = ParseUtilty.GetStringValue(strProperty);
                    return;
                }
            }
        }
        #endregion

        #region AttachedConfiguration class
        /// <summary>
        /// Parses an ATTACH line. Convert2HYSYSObj only checks whether this object exists, so any
        /// ATTACH child prevents conversion of the block.
        /// </summary>
        public class AttachedConfiguration : PropertyItem
        {
            public string COLUMN { get; set; }
            public string TYPE { get; set; }
            public string TRAY { get; set; }
            public string FTRAY { get; set; }
            public string PHASE { get; set; }
            public DoubleValue RATE { get; set; }

            public AttachedConfiguration(string sSource)
            {
                // TRAY and FTRAY are each listed with a trailing '=' and with a trailing space, so
                // either separator starts a pair.
                List<string> keyWords = new List<string>() {CUnitOperation.COLUMN,CUnitOperation.TYPE,CUnitOperation.TRAY+"=",
                    CUnitOperation.TRAY+" ",  "FTRA=", "FTRAY=", "FTRA ", "FTRAY ", CUnitOperation.PHASE, CUnitOperation.RATE };

                List<PropertyPair> propertyPairs = ParseUtilty.GetPropertySplit(keyWords, sSource);
                foreach (PropertyPair onePair in propertyPairs)
                {
                    SetValue(onePair.Content);
                }
            }

            private void SetValue(string strProperty)
            {
                // The column name is converted with the false flag, the same as the unit's UID,
                // unlike the stream names converted with true.
                if (strProperty.ToUpper().StartsWith("COLU"))
                {
                    String strName = ParseUtilty.GetStringValue(strProperty).Trim();
                    NameHelper.NotesName(strName, false);
                    strName = NameHelper.ConvertName(strName, false);
                    this.COLUMN = strName;
                    return;
                }
                if (strProperty.ToUpper().StartsWith("TYPE"))
                {
                    this.TYPE = ParseUtilty.GetStringValue(strProperty.Trim());
                    return;
                }
                // TRAY is checked before FTRA. "FTRA" does not start with "TRAY", so the two
                // values stay apart.
                if (strProperty.ToUpper().StartsWith("TRAY"))
                {
                    this.TRAY = ParseUtilty.GetStringValue(strProperty.Trim());
                    return;
                }
                if (strProperty.ToUpper().StartsWith("FTRA"))
                {
                    this.FTRAY = ParseUtilty.GetStringValue(strProperty.Trim());
                    return;
                }
                if (strProperty.ToUpper().StartsWith("PHAS"))
                {
                    this.PHASE = ParseUtilty.GetStringValue(strProperty.Trim());
                    return;
                }
                if (strProperty.ToUpper().StartsWith("RATE"))
                {
                    this.RATE = ParseUtilty.GetDoubleValue(strProperty.Trim());
                }
            }
        }
        #endregion

        #region ConfigurationOptions class
        /// <summary>
        /// Parses a CONFIG line. Unlike the other nested parsers it does not derive from
        /// PropertyItem, and its defaults apply whenever CONFIG exists.
        /// </summary>
        public class ConfigurationOptions
        {
            /// <summary>
            /// ConvertConfigOptions pushes only COCURRENT to the exchanger, so this default leaves
            /// the exchanger's flow direction unchanged.
            /// </summary>
            private string _FlowPattern = "COUNTERCURRENT";

            public string FlowPattern
            {
                get
                {
                    return _FlowPattern;
                }
                set
                {
                    _FlowPattern = value;
                }
            }

            /// <summary>
            /// Default of two tube passes, applied whenever a CONFIG line exists without a usable
            /// TPASS entry.
            /// </summary>
            public string _TPASS = "2";

            public string TPASS
            {
                get
                {
                    return _TPASS;
                }
                set
                {
                    _TPASS = value;
                }
            }

            /// <summary>
            /// Default of one shell pass, used in the same way as the tube pass default.
            /// </summary>
            public string _SPASS = "1";

            public string SPASS
            {
                get
                {
                    return _SPASS;
                }
                set
                {
                    _SPASS = value;
                }
            }

            public DoubleValue FT { get; set; }

            /// <summary>
            /// Parsed with two units; ConvertConfigOptions does not read it.
            /// </summary>
            public TwoUnitsDoubleValue UAMAX { get; set; }

            public DoubleValue U { get; set; }
            public DoubleValue AREA { get; set; }

            public ConfigurationOptions(string sSource)
            {
                // "COUN" is a keyword but SetValue has no branch for it, so an explicit
                // counter-current entry keeps the default.
                List<string> keyWords = new List<string>() { "COCU", "COUN", "TPAS", "SPAS", "FT", "UAMA", "U=", "AREA" };

                List<PropertyPair> propertyPairs = ParseUtilty.GetPropertySplit(keyWords, sSource);
                foreach (PropertyPair onePair in propertyPairs)
                {
                    SetValue(onePair.Content);
                }
            }

            private void SetValue(string strProperty)
            {
                if (strProperty.ToUpper().StartsWith("COCU"))
                {
                    FlowPattern = "COCURRENT";
                    return;
                }
                if (strProperty.ToUpper().StartsWith("TPAS"))
                {
                    // TPAS and SPAS without '=' are ignored, and the "2" and "1" defaults stay.
                    if (strProperty.Contains("="))
                    {
                        TPASS = ParseUtilty.GetStringValue(strProperty.Trim());
                    }
                    return;
                }
                if (strProperty.ToUpper().StartsWith("SPAS"))
                {
                    if (strProperty.Contains("="))
                    {
                        SPASS = ParseUtilty.GetStringValue(strProperty.Trim());
                    }
                    return;
                }
                if (strProperty.ToUpper().StartsWith("FT"))
                {
                    FT = ParseUtilty.GetDoubleValue(strProperty.Trim());
                    return;
                }
                // UAMA must be tested before the bare "U" check below, since "UAMAX" also starts
                // with "U" and would otherwise be parsed as U.
                if (strProperty.ToUpper().StartsWith("UAMA"))
                {
                    UAMAX = ParseUtilty.GetTwoUnitsDoubleValue(strProperty.Trim());
                    return;
                }
                // Any pair starting with U that reaches this point is taken as the heat transfer
                // coefficient. ConvertConfigOptions multiplies it by AREA when both exist.
                if (strProperty.ToUpper().StartsWith("U"))
                {
                    U = ParseUtilty.GetDoubleValue(strProperty.Trim());
                    return;
                }
                if (strProperty.ToUpper().StartsWith("AREA"))
                {
                    AREA = ParseUtilty.GetDoubleValue(strProperty.Trim());
                }
            }
        }
        #endregion
    }
}
