/*
 * Reads a FURNACE unit-operation record from a parsed P2BaseObject tree and turns it into HYSYS
 * objects: a fired heater, a generated air feed stream, optional feed mixers and an optional
 * outlet valve. The constructor runs SetValue, which keeps the raw record text for notes and fills
 * the TUBE and COMB Side objects and the REALPARA Parameter object from the child lines.
 * Convert2HYSYSObj later reads those to wire streams and settings onto a HYSYSFiredHeater. Side
 * splits one side's keyword text into feed names, outlet and method, and Parameter maps
 * comma-separated numeric positions onto RealParameterTable entries. Exceptions in parsing and in
 * conversion are caught and logged rather than rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Common;
using System.Linq.Expressions;
using HYSYSObjects;
using System.IO;
using UconConvert = P2Objects.UnitConverter;


namespace P2Objects
{
    /// <summary>
    /// Furnace unit operation; all parsed state lives in the properties below and is consumed by
    /// Convert2HYSYSObj.
    /// </summary>
    class P2Furnace : P2UnitOperationBase
    {
        /// <summary>
        /// Process side, filled from a SIDE child whose parenthesised name matches
        /// CUnitOperation.PROCESSSIDE or is "1".
        /// </summary>
        public P2Furnace.Side TUBE { get; set; }
        /// <summary>
        /// Combustion side, filled from a SIDE child whose parenthesised name matches
        /// CUnitOperation.COMBUSTIONSIDE or is "2".
        /// </summary>
        public P2Furnace.Side COMB { get; set; }
        /// <summary>
        /// Stays null until a PARAMETER child is parsed; Convert2HYSYSObj skips parameter
        /// conversion while it is null.
        /// </summary>
        public P2Furnace.Parameter REALPARA { get; set; }
        /// <summary>
        /// Set to true only when an INTEGER child's value is exactly "1"; it is never reset to
        /// false once set.
        /// </summary>
        public bool USEDPCORRELATION { get; set; }
        public bool ADDVAVLE { get; set; }
        /// <summary>
        /// Zero-based value slots shared by every PARAMETER child of this furnace, so values from
        /// several PARAMETER lines accumulate and a later line overwrites an earlier one at the
        /// same position. Unset positions hold empty strings.
        /// </summary>
        private readonly List<string> parameterSlots = new List<string>();

        /// <summary>
        /// Parses the record and registers the furnace; any exception is swallowed and logged,
        /// leaving the object only partly filled.
        /// </summary>
        public P2Furnace(P2BaseObject obj)
        {
            try
            {
                this.SetValue(obj);
                // Reached only if SetValue finished, so a furnace whose parse failed is not added
                // to g_Map.
                P2BaseObject.g_Map.Add(CUnitOperation.FURNACE + this.UID, this);
            }
            catch (Exception )
            {
                DebugPrint.OutputDebugString(DebugLevel.P2Assert, WarningLevel.Low, string.Format(P2Globalization.GetString("ParseUO"), "FURNACE", this.UID));
            }
        }

        private void SetValue(P2BaseObject obj)
        {
            // The furnace name is the header text after its first space.
            string strName = ParseUtilty.RemoveHead(obj.Name, ' ').Trim();
            this.SetHeadData(strName);
            // P2Paragraphy collects the header and every child line, one per line, and is attached
            // later as a conversion note.
            this.P2Paragraphy = $"{obj.ToString()}\n";

            foreach (P2BaseObject child in obj.Children)
            {

                this.P2Paragraphy = $"{this.P2Paragraphy}{child.ToString()}\n";

                // Upper-casing here also means Side receives upper-case text, which its
                // case-sensitive IndexOf("FEED=") search relies on.
                string childName = child.Name.ToUpper();
             
                var propertyValue = string.Empty;
                if (childName.StartsWith(CUnitOperation.SIDE) && childName.Contains('('))
                {
                    // Everything after the first space is the side's keyword text (FEED=, M=,
                    // METHOD) handed to Side.
                    propertyValue = ParseUtilty.RemoveHead(childName, ' ').Trim();

                    // The side selector is the text inside the parentheses of the first token, for
                    // example "1" or "2".
                    var sideName = ParseUtilty.GetParentheses(ParseUtilty.GetHead(childName, ' ').Trim()).Trim();

                    // The two checks are independent; a later SIDE line for the same side replaces
                    // the earlier Side object.
                    if (string.Compare(sideName, CUnitOperation.PROCESSSIDE, true) == 0 || string.Compare(sideName, "1", true) == 0)
                    {
                        this.TUBE = new Side(propertyValue);
                    }
                    if (string.Compare(sideName, CUnitOperation.COMBUSTIONSIDE, true) == 0 || string.Compare(sideName, "2", true) == 0)
                    {
                        this.COMB = new Side(propertyValue);
                    }
                }
                else if (childName.StartsWith(CUnitOperation.INTEGER))
                {
                    propertyValue = ParseUtilty.RemoveHead(childName, ' ');
                    if (string.Compare(propertyValue, "1", true) == 0)
                    {
                        this.USEDPCORRELATION = true;
                    }
                }
                else if (childName.StartsWith(CUnitOperation.PARAMETER))
                {
                    propertyValue = ParseUtilty.RemoveHead(childName, ' ');
                    // The parenthesised number is the 1-based position of the first value on this
                    // line; a non-numeric value throws and ends the parse through the
                    // constructor's catch.
                    var iPropertyValue = Convert.ToInt32(ParseUtilty.GetParentheses(childName).Trim());

                    var values = propertyValue.Split(',');
                    for (int i = 0; i < values.Length; i++)
                    {
                        // Worked example: a line with position 9 and values "2.5,0.3" writes slot
                        // 8 and slot 9. With startPar 1 below, those become enum values 9
                        // (PRESSURE) and 10 (DP).
                        var slot = iPropertyValue + i - 1;
                        // An empty value leaves any earlier value at that slot untouched while
                        // still advancing the position.
                        if (values[i].Length == 0 || slot < 0)
                        {
                            continue;
                        }
                        // Pads with empty strings so the target slot exists; empty entries are
                        // skipped again in Parameter.
                        while (this.parameterSlots.Count <= slot)
                        {
                            this.parameterSlots.Add(string.Empty);
                        }
                        this.parameterSlots[slot] = values[i];
                    }

                    // REALPARA is rebuilt from all slots after each PARAMETER line, so the final
                    // object reflects every line seen. startPar 1 makes slot n map to
                    // RealParameterTable value n+1.
                    this.REALPARA = new Parameter(string.Join(",", this.parameterSlots), 1);
                }
            }

            return;
        }

        /// <summary>
        /// Builds the HYSYS object set for this furnace; the heater is always the first element.
        /// Returns null if any step throws.
        /// </summary>
        public override HYSYSBaseObject[] Convert2HYSYSObj()
        {
            HYSYSBaseObject[] hysyObj = null;
            try
            {
                var hengineFurnace = new HYSYSFiredHeater();
                var hObjects = new List<HYSYSBaseObject>();
                hObjects.Add(hengineFurnace);

                hengineFurnace.ConvertNotes.Add(this.P2Paragraphy);
                hengineFurnace.UID = this.UID;
                hengineFurnace.Name = this.Name;
                // The air-side stream is added before the sides so it is already in the collection
                // when later helpers run.
                AddAirSideStream(hengineFurnace, hObjects);

                // Must run before ConvertParameters, since the valve insertion there uses the
                // tube-side outlet list that ConvertSides fills.
                this.ConvertSides(hengineFurnace, hObjects);
                if (this.REALPARA != null)
                {
                    this.ConvertParameters(hengineFurnace, hObjects);
                }
                // Rebuilds InletStreams after ConvertSides has used it as scratch space for the
                // mixer helper.
                this.SetInletStreams(hengineFurnace);

                // Called last, with the collection holding the heater, air stream, any mixers and
                // any valve.
                hengineFurnace.SetCreateStreams(hObjects);

                hysyObj = hObjects.ToArray();
                
            }
            catch (Exception)
            {
                // Any failure discards all partly built objects rather than returning a partial
                // set.
                hysyObj = null;
                DebugPrint.OutputDebugString(DebugLevel.P2Assert, WarningLevel.Low, string.Format(P2Globalization.GetString("ConvertUO"), "FURNACE", this.UID));
            }
            return hysyObj;
        }

        /// <summary>
        /// Adds a generated feed stream on the air side, named with NameHelper.CreateName(true),
        /// and records its name in AIRSIDESTREAMS.
        /// </summary>
        void AddAirSideStream(HYSYSFiredHeater furnace,  List<HYSYSBaseObject> objCollection)
        {
            var strName = NameHelper.CreateName(true);
            furnace.AIRSIDESTREAMS.Add(strName);

            var hyStream = new HYSYSStream { Stream = strName };
           // A null Source marks the stream as having no upstream unit, so it enters the flowsheet
           // as a boundary feed.
           hyStream.Source =  null as HYSYSUnitOperationBase;

            hyStream.Destination = furnace;
            // Mole fractions 0.2 oxygen and 0.8 nitrogen sum to 1.
            hyStream.Composition.Basis = CompostionBasisTypes.Mole;
            hyStream.Composition.Data.Add("Oxygen", 0.2);
            hyStream.Composition.Data.Add("Nitrogen", 0.8);

            objCollection.Add(hyStream);
        }

        /// <summary>
        /// Copies each side's feeds and outlet onto the heater. A side with several feeds gets them
        /// merged through a mixer, so each side ends with the inlet list that the helper leaves
        /// behind.
        /// </summary>
        void ConvertSides(HYSYSFiredHeater furnace, List<HYSYSBaseObject> objCollection)
        {
            // Records whether the tube side set a fluid package, so the combustion side only sets
            // one when the tube side did not.
            var bDetectMethod = false;

            #region Tube side
            if (TUBE != null)
            {
                if (TUBE.FEED != null)
                {
                    foreach (var item in TUBE.FEED)
                    {
                        furnace.TUBESIDEINLETSTREAMS.Add(item);
                    }
                }

                if (!string.IsNullOrEmpty(TUBE.M))
                {
                    furnace.TUBESIDEOUTLETSTREAMS.Add(TUBE.M);
                    // The outlet goes into both the side-specific list and the general
                    // OutletStreams list.
                    furnace.OutletStreams.Add(TUBE.M);
                }

                if (!string.IsNullOrEmpty(TUBE.METHOD))
                {
                    bDetectMethod = true;
                    furnace.FluidPackage = HYSYSFluidPackages.GetMethodName(TUBE.METHOD);
                }

                // One feed connects directly; only two or more feeds need a mixer.
                if (furnace.TUBESIDEINLETSTREAMS.Count > 1)
                {
                    // InletStreams is loaded with just this side's feeds because
                    // HandleMultipleFeedToMixer works from the heater's InletStreams.
                    furnace.InletStreams.Clear();
                    foreach (var item in furnace.TUBESIDEINLETSTREAMS)
                    {
                        furnace.InletStreams.Add(item);
                    }
                    var hMixer = HYSYSObjectHelper.HandleMultipleFeedToMixer(furnace);
                    if (hMixer != null)
                    {
                        objCollection.Add(hMixer);
                        if (!string.IsNullOrEmpty(furnace.FluidPackage))
                        {
                            // The mixer inherits the heater's fluid package only when one has been
                            // set.
                            hMixer.FluidPackage = furnace.FluidPackage;
                        }
                        hMixer.SetCreateStreams(objCollection);
                    }

                    // Whatever the helper left in InletStreams becomes this side's inlet list.
                    furnace.TUBESIDEINLETSTREAMS.Clear();
                    foreach (var item in furnace.InletStreams)
                    {
                        furnace.TUBESIDEINLETSTREAMS.Add(item);
                    }
                }
            }
            #endregion 

            #region Comb side
            if (COMB != null)
            {
                if (COMB.FEED != null)
                {
                    foreach (var item in COMB.FEED)
                    {
                        furnace.COMBSIDEINLETSTREAMS.Add(item);
                    }
                }

                if (!string.IsNullOrEmpty(COMB.M))
                {
                    furnace.COMBSIDEOUTLETSTREAMS.Add(COMB.M);
                    furnace.OutletStreams.Add(COMB.M);
                }

                // Example: tube METHOD X and combustion METHOD Y give package X; Y is used only
                // when the tube side had no METHOD or there was no tube side.
                if (!string.IsNullOrEmpty(COMB.METHOD) && !bDetectMethod)
                {
                    furnace.FluidPackage = HYSYSFluidPackages.GetMethodName(COMB.METHOD);
                }

                // Same mixer handling as the tube side; InletStreams is overwritten again, which
                // is why SetInletStreams runs afterwards.
                if (furnace.COMBSIDEINLETSTREAMS.Count > 1)
                {
                    furnace.InletStreams.Clear();
                    foreach (var item in furnace.COMBSIDEINLETSTREAMS)
                    {
                        furnace.InletStreams.Add(item);
                    }
                    var hMixer = HYSYSObjectHelper.HandleMultipleFeedToMixer(furnace);
                    if (hMixer != null)
                    {
                        objCollection.Add(hMixer);
                        if (!string.IsNullOrEmpty(furnace.FluidPackage))
                        {
                            hMixer.FluidPackage = furnace.FluidPackage;
                        }
                        hMixer.SetCreateStreams(objCollection);
                    }
                    furnace.COMBSIDEINLETSTREAMS.Clear();
                    foreach (var item in furnace.InletStreams)
                    {
                        furnace.COMBSIDEINLETSTREAMS.Add(item);
                    }
                }
            }
            #endregion
           
        }

        /// <summary>
        /// Applies the few parameters that have a HYSYS counterpart and adds a "not converted" note
        /// for each other parameter that was given.
        /// </summary>
        void ConvertParameters(HYSYSFiredHeater furnace, List<HYSYSBaseObject> objCollection)
        {
            if (REALPARA.TOUT!=null)
	        {
                // TOUT is converted through the temperature unit class into the heater's tube-side
                // outlet temperature.
                furnace.TUBESIDETOUT =UconConvert.GetHysysValue(UnitClassEnum.Temperature,REALPARA.TOUT );
	        }

            // DP defaults to a zero value, so a valve is added only when a nonzero DP or any
            // PRESSURE was given; a DP given as exactly 0 alone adds none.
            if (REALPARA.DP.Value != 0 || REALPARA.PRESSURE != null)
            {
                HYSYSValve valve = new HYSYSValve();
                valve.UID = NameHelper.CreateName(false);
                // Requires at least one tube-side outlet, which ConvertSides adds from TUBE.M.
                HYSYSObjectHelper.InsertObjectInStream(furnace, furnace.TUBESIDEOUTLETSTREAMS[0], false, valve);
                // After insertion the heater's tube outlet is repointed to the valve's inlet
                // stream, so the valve sits between the heater and the original outlet.
                furnace.TUBESIDEOUTLETSTREAMS[0] = valve.InletStreams[0];
                if (REALPARA.DP.Value != 0)
                {
                    valve.ATTACHED_PRESSUREDROP = UconConvert.GetHysysValue(UnitClassEnum.DeltaP, REALPARA.DP);
                }
                if (REALPARA.PRESSURE != null)
                {
                    valve.ATTACHED_PRESSURE = UconConvert.GetHysysValue(UnitClassEnum.Pressure,REALPARA.PRESSURE);
                }
                objCollection.Add(valve);
                // Called after adding the valve so its new streams are created into the same
                // collection.
                valve.SetCreateStreams(objCollection);
            }

            // Each remaining parameter, when present, adds one note naming it; C1, C2 and C3
            // produce neither a setting nor a note.
            if (REALPARA.BTEMP != null)
            {
                furnace.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "Parameter BTEMP"));
            }

            if (REALPARA.BTES != null)
            {
                furnace.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "Parameter BTES"));
            }

            if (REALPARA.DTMAX!=null)
            {
                furnace.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "Parameter DTMAX"));
            }

            if (REALPARA.DUTY!=null)
            {
                furnace.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "Parameter DUTY"));
            }

            if (REALPARA.PWQLO!=null)
            {
                furnace.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "Parameter PWQLO"));
            }

            if (REALPARA.QLES!=null)
            {
                furnace.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "Parameter QLES"));
            }

            if (REALPARA.RFDF!=null)
            {
                furnace.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "Parameter RFDF"));
            }

            if (REALPARA.RFDP!=null)
            {
                furnace.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "Parameter RFDP"));
            }

            if (REALPARA.TAMB!=null)
            {
                furnace.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "Parameter TAMB"));
            }

            if (REALPARA.TEST!=null)
            {
                furnace.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "Parameter TEST"));
            }
            if (REALPARA.TMAX!=null)
            {
                furnace.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "Parameter TMAX"));
            }

            if (REALPARA.TTEMP!=null)
            {
                furnace.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "Parameter TTEMP"));
            }

            if (REALPARA.TTES!=null)
            {
                furnace.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "Parameter TTES"));
            }

            if (REALPARA.TWALL!=null)
            {
                furnace.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "Parameter TWALL"));
            }
            if (REALPARA.UAGT!=null)
            {
                furnace.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "Parameter UAGT"));
            }

            if (REALPARA.UAGW!=null)
            {
                furnace.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "Parameter UAGW"));
            }

            if (REALPARA.UATU!=null)
            {
                furnace.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "Parameter UATU"));
            }

            if (REALPARA.UAWA!=null)
            {
                furnace.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "Parameter UAWA"));
            }

            if (REALPARA.WQLOSS!=null)
            {
                furnace.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "Parameter WQLOSS"));
            }
        }

        /// <summary>
        /// Rebuilds the heater's general inlet list as combustion-side inlets followed by tube-side
        /// inlets, replacing whatever ConvertSides left there.
        /// </summary>
        private void SetInletStreams( HYSYSObjects.HYSYSFiredHeater firedHeater)
        {
            firedHeater.InletStreams.Clear();

            foreach (var item in firedHeater.COMBSIDEINLETSTREAMS)
            {
                firedHeater.InletStreams.Add(item);
            }

            foreach (var item in firedHeater.TUBESIDEINLETSTREAMS)
            {
                firedHeater.InletStreams.Add(item);
            }
        }

        /// <summary>
        /// Parsed keyword text of one furnace side: FEED stream names, outlet stream M and fluid
        /// METHOD.
        /// </summary>
        public class Side : PropertyItem
        {
            /// <summary>
            /// Created empty in the constructor, so it is never null after construction.
            /// </summary>
            public List<string> FEED { get; set; }
            public string M { get; set; }
            public string METHOD { get; set; }

            /// <summary>
            /// Feeds are cut out of the original text before the space-stripped reparse, because
            /// feed names may be separated by spaces that stripping would merge.
            /// </summary>
            public Side(string source)
            {
                this.FEED = new List<string>();

                List<string> lstProperty = new List<string>();
                lstProperty.Add("FEED=");
                lstProperty.Add("M=");
                lstProperty.Add(CUnitOperation.METHOD);

                // Keywords are located in a space-free upper-case copy, while the feed text itself
                // is cut from the original source.
                var strSource = source.Replace(" ", "").ToUpper();

                var propertySplits = ParseUtilty.GetPropertySplit(lstProperty, strSource);

                // num counts items so the loop can tell when FEED is the last keyword found.
                var num = 0;
                var bstart = false;
                var strFeed = string.Empty ;
                var startIndex = -1;
                var endIndex = -1;
                foreach (var item in propertySplits)
                {
                    num++;
                    if (item.Name == "FEED=")
                    {
                        bstart = true;
                        // Searched in the original text; if spaces sit between FEED and '=',
                        // FindCorrectIndex finds the spaced form.
                        startIndex = source.IndexOf("FEED=");
                        if (startIndex<0)
                        {
                            //do not detect FEED in sides
                            FindCorrectIndex(ref  startIndex, source, "FEED");
                        }
                        // When FEED is the last keyword, the feed text runs to the end of the
                        // source.
                        if (num==propertySplits.Count && startIndex>-1)
                        {
                            strFeed = source.Substring(startIndex);
                            source = source.Remove(startIndex );
                        }
 
                        continue;
                    }

                    // The first keyword after FEED marks where the feed text ends.
                    if (bstart)
                    {
                        endIndex = source.IndexOf(item.Name);
                        if (endIndex < 0)
                        {
                            //do not detect in sides
                            FindCorrectIndex(ref endIndex, source, item.Name.Replace("=", ""));
                        }

                        // Example: "FEED=A B M=C" gives startIndex 0 and endIndex 8, so strFeed is
                        // "FEED=A B " and source becomes "M=C".
                        if (startIndex > -1 && endIndex > startIndex)
                        {
                            strFeed = source.Substring(startIndex, endIndex - startIndex);
                            source = source.Remove(startIndex, endIndex - startIndex);
                        }
                        // Only the first keyword after FEED is needed, so the scan stops here.
                        break;
                    }
                }

                if (!string.IsNullOrEmpty(strFeed))
                {
                    ParseFeed(strFeed);
                }

                propertySplits.Clear();
                // The feed text has already been removed, so the second pass only looks for M and
                // METHOD.
                lstProperty.Remove("FEED=");

                propertySplits = ParseUtilty.GetPropertySplit(lstProperty, source.Replace(" ", ""));

                foreach (var property in propertySplits)
                {
                    SetValue(property.Content);
                }
            }

            /// <summary>
            /// Splits the FEED value on spaces or commas and stores each name after
            /// NameHelper.ConvertName.
            /// </summary>
            private void ParseFeed(string strProperty)
            {
                var propertyValue = ParseUtilty.GetStringValue(strProperty).Trim();

                var strFeedArray = ParseUtilty.CutBySpaceOrComma(propertyValue);

                foreach (var stream in strFeedArray)
                {
                    var tempStream = stream;
                    NameHelper.NotesName(tempStream, true);

                    tempStream = NameHelper.ConvertName(tempStream, true);
                    this.FEED.Add(tempStream);
                }
            }

            /// <summary>
            /// Finds the first occurrence of keyName whose next non-space character is '='. After
            /// each rejected hit the search resumes at that non-space character.
            /// </summary>
            private void FindCorrectIndex(ref int index, string strSource, string keyName)
            {
                bool get = false;
                var temp = 0;
                while (get == false)
                {
                    index = strSource.IndexOf(keyName, temp);
                    int corret = index + keyName.Length;
                    for (int i = corret; i < strSource.Length; i++)
                    {
                        var ch = strSource[i];
                        if (ch != ' ')
                        {
                            // An '=' after optional spaces confirms a keyword assignment rather
                            // than the same letters inside a stream name.
                            if (ch == '=')
                            {
                                get = true;
                            }
                            else
                            {
                                temp = i;
                            }

                            break;
                        }
                    }
                }

                if (!get)
                {
                    index = -1;
                }
            }

            /// <summary>
            /// Handles one keyword segment from the second parse; segments that match neither
            /// keyword are ignored.
            /// </summary>
            private void SetValue(string strProperty)
            {
                if (strProperty.StartsWith("M="))
                {
                    var propertyValue = ParseUtilty.GetStringValue(strProperty).Trim();

                    NameHelper.NotesName(propertyValue, true);
                    // The outlet name is converted the same way as feed names, and "M" is recorded
                    // in AddedPropertyList.
                    this.M = NameHelper.ConvertName(propertyValue, true);

                    AddedPropertyList.Add("M");
                    return;
                }

                if (strProperty.StartsWith(CUnitOperation.METHOD))
                {
                    // METHOD is stored as read, without trimming, and is not recorded in
                    // AddedPropertyList.
                    this.METHOD = ParseUtilty.GetStringValue(strProperty);
                    return;
                }
            }
        }

        /// <summary>
        /// Numeric furnace parameters keyed by their 1-based position in the comma-separated
        /// PARAMETER values, per RealParameterTable.
        /// </summary>
        public class Parameter : PropertyItem
        {
            public DoubleValue TTEMP { get; set; }

            public DoubleValue TOUT { get; set; }

            public DoubleValue TWALL { get; set; }

            public DoubleValue PWQLO { get; set; }

            public DoubleValue BTEMP { get; set; }

            public DoubleValue TMAX { get; set; }

            public DoubleValue DTMAX { get; set; }

            public DoubleValue TAMB { get; set; }

            public DoubleValue PRESSURE { get; set; }

            public DoubleValue BTES { get; set; }

            public DoubleValue QLES { get; set; }

            public DoubleValue TTES { get; set; }

            public DoubleValue TEST { get; set; }

            public DoubleValue UAGT { get; set; }

            public DoubleValue UATU { get; set; }

            public DoubleValue UAGW { get; set; }

            public DoubleValue UAWA { get; set; }

            public DoubleValue RFDP { get; set; }

            public DoubleValue RFDF { get; set; }

            /// <summary>
            /// C1 to C3 are plain doubles and default to 0 when absent, unlike the DoubleValue
            /// members, which stay null.
            /// </summary>
            public double C1 { get; set; }

            public double C2 { get; set; }

            public double C3 { get; set; }

            public DoubleValue DUTY { get; set; }

            public DoubleValue WQLOSS { get; set; }

            /// <summary>
            /// DP starts as a zero value rather than null, so ConvertParameters can read DP.Value
            /// without a null check.
            /// </summary>
            private DoubleValue _dp=new DoubleValue("",0);
            public DoubleValue DP
            {
                get { return _dp; }
                set { _dp = value; }
            }

            /// <summary>
            /// Value i of the comma-separated source maps to position startPar + i, so with
            /// startPar 1 the first value is TTEMP.
            /// </summary>
            public Parameter(string source, int startPar)
            {
                var pars = source.Split(',');
                var strParameter = string.Empty;
                var parIndex = -1;
                for (int i = 0; i < pars.Length;i++ )
                {
                    strParameter = pars[i];
                    // An empty value is skipped but still uses up its position, keeping later
                    // values aligned.
                    if (strParameter.Length == 0)
                    {
                        //ignore
                        continue;
                    }

                    parIndex = startPar + i;
                    RetrieveParameter(strParameter, parIndex);
                }
            }

            /// <summary>
            /// Parses one value and stores it under the member for the given position; positions
            /// with no case are parsed and then dropped.
            /// </summary>
            private void RetrieveParameter(string parameter, int index)
            {
                // Parsing happens before the switch, so even a value at an ignored position must
                // be numeric or the whole parse throws.
                var tempDouble = new DoubleValue("", Convert.ToDouble(parameter));

                // Any integer casts to the enum; numbers with no named member fall through to
                // default.
                var par = (RealParameterTable)index;

                switch (par)
                {
                    case RealParameterTable.TTEMP:
                        this.TTEMP = tempDouble;
                        AddedPropertyList.Add(RealParameterTable.TTEMP.ToString());
                        break;
                    case RealParameterTable.TOUT:
                        this.TOUT = tempDouble;
                        AddedPropertyList.Add(RealParameterTable.TOUT.ToString());
                        break;
                    case RealParameterTable.TWALL:
                        this.TWALL = tempDouble;
                         AddedPropertyList.Add(RealParameterTable.TWALL.ToString());
                        break;
                    case RealParameterTable.PWQLO:
                        this.PWQLO = tempDouble;
                         AddedPropertyList.Add(RealParameterTable.PWQLO.ToString());
                        break;
                    case RealParameterTable.BTEMP:
                        this.BTEMP = tempDouble;
                         AddedPropertyList.Add(RealParameterTable.BTEMP.ToString());
                        break;
                    case RealParameterTable.TMAX:
                        this.TMAX = tempDouble;
                         AddedPropertyList.Add(RealParameterTable.TMAX.ToString());
                        break;
                    case RealParameterTable.DTMAX:
                        this.DTMAX = tempDouble;
                         AddedPropertyList.Add(RealParameterTable.DTMAX.ToString());
                        break;
                    case RealParameterTable.TAMB:
                        this.TAMB = tempDouble;
                         AddedPropertyList.Add(RealParameterTable.TAMB.ToString());
                        break;
                    case RealParameterTable.PRESSURE:
                        this.PRESSURE = tempDouble;
                         AddedPropertyList.Add(RealParameterTable.PRESSURE.ToString());
                        break;
                    case RealParameterTable.DP:
                        this.DP = tempDouble;
                         AddedPropertyList.Add(RealParameterTable.DP.ToString());
                        break;
                    case RealParameterTable.BTES:
                        this.BTES = tempDouble;
                         AddedPropertyList.Add(RealParameterTable.BTES.ToString());
                        break;
                    case RealParameterTable.QLES:
                        this.QLES = tempDouble;
                         AddedPropertyList.Add(RealParameterTable.QLES.ToString());
                        break;
                    case RealParameterTable.TTES:
                        this.TTES = tempDouble;
                         AddedPropertyList.Add(RealParameterTable.TTES.ToString());
                        break;
                    case RealParameterTable.TEST:
                        this.TEST = tempDouble;
                         AddedPropertyList.Add(RealParameterTable.TEST.ToString());
                        break;
                    case RealParameterTable.UAGT:
                        this.UAGT = tempDouble;
                         AddedPropertyList.Add(RealParameterTable.UAGT.ToString());
                        break;
                    case RealParameterTable.UATU:
                        this.UATU = tempDouble;
                         AddedPropertyList.Add(RealParameterTable.UATU.ToString());
                        break;
                    case RealParameterTable.UAGW:
                        this.UAGW = tempDouble;
                         AddedPropertyList.Add(RealParameterTable.UAGW.ToString());
                        break;
                    case RealParameterTable.UAWA:
                        this.UAWA = tempDouble;
                         AddedPropertyList.Add(RealParameterTable.UAWA.ToString());
                        break;
                    case RealParameterTable.RFDP:
                        this.RFDP = tempDouble;
                         AddedPropertyList.Add(RealParameterTable.RFDP.ToString());
                        break;
                    case RealParameterTable.RFDF:
                        this.RFDF = tempDouble;
                         AddedPropertyList.Add(RealParameterTable.RFDF.ToString());
                        break;
                    case RealParameterTable.C1:
                        this.C1 = Convert.ToDouble(parameter);
                         AddedPropertyList.Add(RealParameterTable.C1.ToString());
                        break;
                    case RealParameterTable.C2:
                        this.C2 = Convert.ToDouble(parameter);
                         AddedPropertyList.Add(RealParameterTable.C2.ToString());
                        break;
                    case RealParameterTable.C3:
                        this.C3 = Convert.ToDouble(parameter);
                         AddedPropertyList.Add(RealParameterTable.C3.ToString());
                        break;
                    case RealParameterTable.DUTY:
                        this.DUTY = tempDouble;
                         AddedPropertyList.Add(RealParameterTable.DUTY.ToString());
                        break;
                    case RealParameterTable.WQLOSS:
                        this.WQLOSS = tempDouble;
                         AddedPropertyList.Add(RealParameterTable.WQLOSS.ToString());
                        break;

                    // Reserved positions, and any position outside 1 to 32, are accepted and
                    // discarded.
                    case RealParameterTable.Dummy1:
                    case RealParameterTable.Dummy2:
                    case RealParameterTable.Dummy3:
                    case RealParameterTable.Dummy4:
                    case RealParameterTable.Dummy5:
                    case RealParameterTable.Dummy6:
                    case RealParameterTable.Dummy7:
                    default:
                        break;
                }
            }

           
        }
        /// <summary>
        /// Position table for PARAMETER values; each member's number is the 1-based position of
        /// that value.
        /// </summary>
        public enum RealParameterTable
        {
            TTEMP = 1,

            TOUT = 2, // Tubeside Outlet Temperature

            TWALL = 3,

            PWQLO = 4,

            BTEMP = 5,

            TMAX = 6,

            DTMAX = 7,
            
            TAMB = 8,

            PRESSURE = 9, // Combustion Air Pressure 

            DP = 10, // Combustion Air Pressure Drop

            /// <summary>
            /// Dummy members hold positions that are read but have no stored property.
            /// </summary>
            Dummy1 = 11,

            BTES = 12,

            QLES = 13,

            TTES = 14,

            TEST = 15,

            Dummy2 = 16,

            Dummy3 = 17,

            Dummy4 = 18,

            Dummy5 = 19,

            UAGT = 20,

            UATU = 21,

            UAGW = 22,

            UAWA = 23,

            RFDP = 24,

            RFDF = 25,

            /// <summary>
            /// C1 to C3 at positions 26 to 28 are the only entries stored as plain doubles.
            /// </summary>
            C1 = 26,

            C2 = 27,

            C3 = 28,

            Dummy6 = 29,

            Dummy7 = 30,

            DUTY = 31, // Duty

            WQLOSS = 32,
        }
    }
}
