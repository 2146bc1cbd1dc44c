/*
 * Parses one compressor block, a header line plus child lines, into typed fields, then turns those
 * fields into HYSYS-side objects. The constructor runs SetValue and registers the instance in
 * P2BaseObject.g_Map under the COMPRESSOR key plus UID. SetValue sends each child line to one
 * branch by its uppercase keyword prefix, filling FEED, PRODUCT, OPERATION, the curve tables,
 * COOLER, the defines and METHOD, and setting the Is*Set flags. Convert2HYSYSObj then builds a
 * HYSYSCompressor and may add a mixer, flashes and a cooler exchanger. It hands the operation,
 * curve and cooler fields to the three Convert* helpers, and returns every object it created as
 * one array. Keywords with no HYSYS target are kept as localized notes on the compressor.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Common;
using HYSYSObjects;

namespace P2Objects {
    /// <summary>
    /// The Is*Set flags tell a value written in the input apart from a default in Operation. They
    /// matter because several Operation fields start with non-zero defaults and so cannot be tested
    /// against zero or null.
    /// </summary>
    class P2Compressor : P2UnitOperationBase {
        public String PHASE { get; set; }

        public Operation OPERATION { get; set; }

        public Pressure PRESSURE { get; set; }

        public PRatio PRATIO { get; set; }

        public Head HEAD { get; set; }

        public Work WORK { get; set; }

        public Efficiency EFFICIENCY { get; set; }

        public double PINLET { get; set; }

        public double POUTLET { get; set; }

        public Cooler COOLER { get; set; }

        /// <summary>
        /// Set only in SetValue, and only when the keyword appears with an "=" (IsTempSet needs no
        /// "="). ConvertOperationData reads these flags to pick the efficiency specification and to
        /// decide which "not converted" notes to add.
        /// </summary>
        public bool IsWTOLSet { get; set; }

        public bool IsEFFSet { get; set; }

        public bool IsPOLYSet { get; set; }

        public bool IsTempSet { get; set; }

        public bool IsCALCSet { get; set; }

        public bool IsPRSWITCHSet { get; set; }

        public bool IsFANHSet { get; set; }

        public bool IsFANESet { get; set; }

        /// <summary>
        /// SetValue runs before registration, so a parse exception skips the g_Map.Add. The catch
        /// swallows any exception from either step and only logs a warning, so the object can still
        /// exist half-filled and unregistered.
        /// </summary>
        public P2Compressor(P2BaseObject obj) {
            try {
                SetValue(obj);
                P2BaseObject.g_Map.Add(CUnitOperation.COMPRESSOR + UID, this);
            } catch (System.Exception) {
                DebugPrint.OutputDebugString(DebugLevel.Normal, WarningLevel.Warning,
                    String.Format(P2Globalization.GetString("ParseUO"), "COMPRESSOR", UID));
            }
        }

        private void SetValue(P2BaseObject obj) {
            // RemoveHead with a space is applied to the header line, and the result goes to
            // SetHeadData to set the ID.
            String name = ParseUtilty.RemoveHead(obj.Name, ' ');


            List<String> changedDefine = null;
            // set ID;
            SetHeadData(name);

            // set data;
            P2Paragraphy = obj + "\n";
            // The else-if chain is tested in order, and the first keyword prefix that matches
            // wins. A keyword that is a prefix of a later one would take that later line. A child
            // that matches no branch is still copied into P2Paragraphy but sets nothing.
            foreach (P2BaseObject child in obj.Children) {              
#region Feed
                P2Paragraphy = P2Paragraphy + child + "\n";
                string contentValue = string.Empty;
                if (child.Name.ToUpper().StartsWith(CUnitOperation.FEED)) {
                    // FEED is replaced on every FEED line, so with two FEED lines only the streams
                    // of the last one are kept.
                    FEED = new List<string>();
                    contentValue = ParseUtilty.RemoveHead(child.Name, ' ');
                    AddedPropertyList.Add(CUnitOperation.FEED);
                    // Each piece from CutByComma is split again by CutBySpace, and every resulting
                    // token becomes one inlet stream name in input order.
                    foreach (string matchItem in ParseUtilty.CutByComma(contentValue)) {
                        string[] feed = ParseUtilty.CutBySpace(matchItem.ToString());
                        if (feed.Length > 0) {
                            for (int i = 0; i < feed.Length; i++) {
                                string fs = feed[i];
                                // NotesName gets the raw token before ConvertName rewrites it, and
                                // its return value is not used here.
                                NameHelper.NotesName(fs, true);
                                fs = NameHelper.ConvertName(fs, true);
                                FEED.Add(fs);
                            }
                        }
                    }
                }
#endregion
#region Product
                else if (child.Name.ToUpper().StartsWith(CUnitOperation.PRODUCT)) {
                    contentValue = ParseUtilty.RemoveHead(child.Name, ' ');
                    AddedPropertyList.Add(CUnitOperation.PRODUCT);
                    // The rest of the line becomes a Product. Later, its AddedPropertyList keys
                    // decide which outlet streams the compressor gets.
                    PRODUCT = new Product(contentValue);
                }
#endregion
#region Operation
                else if (child.Name.ToUpper().StartsWith(CUnitOperation.OPERATION)) {
                    contentValue = ParseUtilty.RemoveHead(child.Name, ' ');
                    AddedPropertyList.Add(CUnitOperation.OPERATION);

                    OPERATION = new Operation();

                    // The content is uppercased before splitting, so keyword matching ignores
                    // case. "POUT" is listed so that an outlet-pressure spelling is split out and
                    // then handled together with PRESSURE below.
                    List<PropertyPair> pairs = ParseUtilty.GetPropertySplit(new List<string>{CUnitOperation.PRESSURE, "POUT",
                        CUnitOperation.DLTAPRESSURE, CUnitOperation.PRATIO, CUnitOperation.WORK, CUnitOperation.WTOL,
                        CUnitOperation.PDESIGN, CUnitOperation.EFF, CUnitOperation.POLY, CUnitOperation.TEMPERATURE,
                        CUnitOperation.CALC, CUnitOperation.PRSWITCH, CUnitOperation.PIN, CUnitOperation.TESTIMATE,
                        CUnitOperation.RPM, CUnitOperation.REFRPM, CUnitOperation.FANH, CUnitOperation.FANE, "REFRPM"}, contentValue.ToUpper());

                    List<String> contents = new List<string>();
                    foreach (PropertyPair pair in pairs) {
                        contents.Add(pair.Content);
                    }

                    string[] operation = contents.ToArray();
                    // Each split piece is trimmed and uppercased, then matched by prefix. Only the
                    // first matching branch runs for a piece.
                    for (int i = 0; i < operation.Length; i++) {
                        operation[i] = operation[i].Trim().ToUpper();
                        if (operation[i].StartsWith(CUnitOperation.PRESSURE) ||
                            operation[i].StartsWith("POUT")) {
                            OPERATION.PRESSURE = ParseUtilty.GetDoubleValue(operation[i]);
                        } else if (operation[i].StartsWith(CUnitOperation.DLTAPRESSURE)) {
                            OPERATION.DP = ParseUtilty.GetDoubleValue(operation[i]);
                        } else if (operation[i].StartsWith(CUnitOperation.PRATIO)) {
                            OPERATION.PRATIO = Convert.ToDouble(ParseUtilty.GetStringValue(operation[i]));
                        } else if (operation[i].StartsWith(CUnitOperation.WORK)) {
                            OPERATION.WORK = ParseUtilty.GetDoubleValue(operation[i]);
                        } else if (operation[i].StartsWith(CUnitOperation.WTOL) && operation[i].Contains("=")) {
                            IsWTOLSet = true;
                            OPERATION.WTOL = Convert.ToDouble(ParseUtilty.GetStringValue(operation[i]));
                        } else if (operation[i].StartsWith(CUnitOperation.PDESIGN)) {
                            OPERATION.PDESIGN = Convert.ToDouble(ParseUtilty.GetStringValue(operation[i]));
                        } else if (operation[i].StartsWith(CUnitOperation.EFF) && operation[i].Contains("=")) {
                            // EFF, POLY, CALC, PRSWITCH, FANH and FANE need an "=" to count. A
                            // bare keyword falls through every branch and leaves the Operation
                            // default and its flag untouched.
                            IsEFFSet = true;
                            OPERATION.EFF = ParseUtilty.GetDoubleValue(operation[i]);
                        } else if (operation[i].StartsWith(CUnitOperation.POLY) && operation[i].Contains("=")) {
                            IsPOLYSet = true;
                            OPERATION.POLY = ParseUtilty.GetDoubleValue(operation[i]);
                        } else if (operation[i].StartsWith(CUnitOperation.TEMPERATURE)) {
                            // TEMPERATURE sets IsTempSet with no "=" check. That flag alone can
                            // turn off the default adiabatic efficiency in ConvertOperationData.
                            IsTempSet = true;
                            OPERATION.TEMP = ParseUtilty.GetDoubleValue(operation[i]);
                        } else if (operation[i].StartsWith(CUnitOperation.CALC) && operation[i].Contains("=")) {
                            IsCALCSet = true;
                            OPERATION.CALC = ParseUtilty.GetStringValue(operation[i]);
                        } else if (operation[i].StartsWith(CUnitOperation.PRSWITCH) && operation[i].Contains("=")) {
                            IsPRSWITCHSet = true;
                            OPERATION.PRSWITCH = Convert.ToDouble(ParseUtilty.GetStringValue(operation[i]));
                        } else if (operation[i].StartsWith(CUnitOperation.PIN)) {
                            OPERATION.PIN = ParseUtilty.GetDoubleValue(operation[i]);
                        } else if (operation[i].StartsWith(CUnitOperation.TESTIMATE)) {
                                OPERATION.TEST = ParseUtilty.GetDoubleValue(operation[i]);
                        } else if (operation[i].StartsWith(CUnitOperation.RPM)) {
                            OPERATION.RPM = Convert.ToDouble(ParseUtilty.GetStringValue(operation[i]));
                        } else if (operation[i].StartsWith(CUnitOperation.REFRPM)) {
                            OPERATION.REFRPM = Convert.ToDouble(ParseUtilty.GetStringValue(operation[i]));
                        } else if (operation[i].StartsWith(CUnitOperation.FANH) && operation[i].Contains("=")) {
                            IsFANHSet = true;
                            OPERATION.FANH = Convert.ToDouble(ParseUtilty.GetStringValue(operation[i]));
                        } else if (operation[i].StartsWith(CUnitOperation.FANE) && operation[i].Contains("=")) {
                            IsFANESet = true;
                            OPERATION.FANE = Convert.ToDouble(ParseUtilty.GetStringValue(operation[i]));
                        }
                    }
                }
#endregion
#region Pressure
                else if (child.Name.ToUpper().StartsWith(CUnitOperation.PRESSURE)) {
                    // For PRESSURE, PRATIO and WORK curves only an empty object is created. Its
                    // mere presence makes ConvertCurveData add a "curve not converted" note.
                    PRESSURE = new Pressure();
                }
#endregion
#region PRATIO
                else if (child.Name.ToUpper().StartsWith(CUnitOperation.PRATIO)) {
                    PRATIO = new PRatio();
                }
#endregion
#region WORK
                else if (child.Name.ToUpper().StartsWith(CUnitOperation.WORK)) {
                    WORK = new Work();
                }
#endregion
#region HEAD
                else if (child.Name.ToUpper().StartsWith(CUnitOperation.HEAD)) {
                    // The table text after "=" is read into a dictionary keyed by rate. Dictionary
                    // Keys and Values enumerate in the same order, so the two arrays below stay
                    // paired point for point.
                    contentValue = ParseUtilty.RemoveHead(child.Name, '=');
                    AddedPropertyList.Add(CUnitOperation.HEAD);

                    Dictionary<double, double> headData = ParseUtilty.GetTableValues(contentValue);
                    HEAD = new Head();
                    HEAD.Rate.Values = new double[headData.Keys.Count];
                    HEAD.HeadValue.Values = new double[headData.Keys.Count];
                    HEAD.Rate.Values = headData.Keys.ToArray();
                    HEAD.HeadValue.Values = headData.Values.ToArray();
                    // The first bracketed string is the rate unit and the second is the head unit.
                    // Fewer than two entries would throw an index exception, which the constructor
                    // catches.
                    HEAD.Rate.Unit = ParseUtilty.GetPairStringInBracket(child.Name)[0];
                    HEAD.HeadValue.Unit = ParseUtilty.GetPairStringInBracket(child.Name)[1];
                    // The whole line is searched in the order ADIA, POLY, ACTU, so the first match
                    // found sets the type. For example, a line containing both "POLY" and "ACTU"
                    // gives "POLY". If none is found, ADIA_POLY_ACTUAL stays null.
                    if (child.Name.ToUpper().IndexOf("ADIA") > -1) {
                        HEAD.ADIA_POLY_ACTUAL = "ADIA";
                    } else if (child.Name.ToUpper().IndexOf("POLY") > -1) {
                        HEAD.ADIA_POLY_ACTUAL = "POLY";
                    } else if (child.Name.ToUpper().IndexOf("ACTU") > -1) {
                        HEAD.ADIA_POLY_ACTUAL = "ACTUAL";
                    }
                }
#endregion
#region Efficiency
                else if (child.Name.ToUpper().StartsWith(CUnitOperation.EFFICIENCY)) {
                    contentValue = ParseUtilty.RemoveHead(child.Name, '=');
                    AddedPropertyList.Add(CUnitOperation.EFFICIENCY);

                    // Parsed the same way as HEAD. ADIA_POLY becomes ConvertCurveData's
                    // CurveEfficiencyType and stays null when neither ADIA nor POLY appears.
                    Dictionary<double, double> efficiencyData = ParseUtilty.GetTableValues(contentValue);
                    EFFICIENCY = new Efficiency();
                    EFFICIENCY.Rate.Values = new double[efficiencyData.Keys.Count];
                    EFFICIENCY.EfficiencyValue.Values = new double[efficiencyData.Keys.Count];
                    EFFICIENCY.Rate.Values = efficiencyData.Keys.ToArray();
                    EFFICIENCY.EfficiencyValue.Values = efficiencyData.Values.ToArray();
                    EFFICIENCY.Rate.Unit = ParseUtilty.GetPairStringInBracket(child.Name)[0];
                    EFFICIENCY.EfficiencyValue.Unit = ParseUtilty.GetPairStringInBracket(child.Name)[1];
                    if (child.Name.ToUpper().IndexOf("ADIA") > -1) {
                        EFFICIENCY.ADIA_POLY = "ADIA";
                    }
                    else if (child.Name.ToUpper().IndexOf("POLY") > -1) {
                        EFFICIENCY.ADIA_POLY = "POLY";
                    }
                }
#endregion
#region Pinlet
                else if (child.Name.ToUpper().StartsWith(CUnitOperation.PINLET)) {
                    // The full child line is passed to GetStringValue and the result is converted
                    // as a plain number without a unit.
                    PINLET = Convert.ToDouble(ParseUtilty.GetStringValue(child.Name));
                }
#endregion
#region Poullet
                else if (child.Name.ToUpper().StartsWith(CUnitOperation.POUTLET)) {
                    POUTLET = Convert.ToDouble(ParseUtilty.GetStringValue(child.Name));
                }
                #endregion
#region Cooler

                else if (child.Name.ToUpper().StartsWith(CUnitOperation.COOLER)) {
                    contentValue = ParseUtilty.RemoveHead(child.Name, ' ');
                    AddedPropertyList.Add(CUnitOperation.COOLER);

                    COOLER = new Cooler();
                    // TEMP is treated as a second spelling of ACTE and DP as a second spelling of
                    // ACDP, both handled in the branches below.
                    List<PropertyPair> pairs = ParseUtilty.GetPropertySplit(new List<string> { "ACTE", "ACDP", "TEMP", "DP" }, contentValue.ToUpper());
                    List<String> contents = new List<string>();
                    foreach (PropertyPair pair in pairs) {
                        contents.Add(pair.Content);
                    }

                    string[] cooler = contents.ToArray();
                    for (int i = 0; i < cooler.Length; i++) {
                        cooler[i] = cooler[i].Trim().ToUpper();
                        // ACTEMP is taken even without "=". ACDP is taken only with "=", otherwise
                        // it keeps its zero default.
                        if (cooler[i].StartsWith("ACTE") || cooler[i].StartsWith("TEMP")) {
                            COOLER.ACTEMP = ParseUtilty.GetDoubleValue(cooler[i]);
                        } else if (cooler[i].StartsWith("ACDP") || cooler[i].StartsWith("DP")) {
                            if (cooler[i].Contains("=")) {
                                COOLER.ACDP = ParseUtilty.GetDoubleValue(cooler[i]);
                            }
                        }
                    }
                }
#endregion
#region Define
                else if (child.Name.ToUpper().StartsWith(CUnitOperation.DEFINE)) {
                    // The DEFINE text is tagged with "Compressor" and this UID and collected in
                    // GlobalDefine rather than AddedPropertyList. Convert2HYSYSObj passes it on
                    // only when at least one exists.
                    contentValue = ParseUtilty.RemoveHead(child.Name, ' ');
                    DEFINE define = new DEFINE(contentValue, "Compressor", this.UID);
                    GlobalDefine.Add(define);
                }
#endregion
#region METHOD
                else if (child.Name.ToUpper().StartsWith(CThermo.METHOD)) {
                    contentValue = ParseUtilty.RemoveHead(child.Name, ' ');
                    AddedPropertyList.Add(CThermo.METHOD);
                    // METHOD becomes the fluid package of the compressor and of every mixer, flash
                    // or exchanger made with it.
                    this.METHOD = ParseUtilty.GetStringValue(contentValue.Trim());
                }
#endregion
            }

            if (changedDefine != null) {
                HYSYSBaseObject.g_mapDefine.Add(this.UID, changedDefine);
            }
        }

        /// <summary>
        /// The compressor is always the first array element, followed by the mixer, flashes and
        /// exchanger in the order they were added. Any exception anywhere returns null for the
        /// whole unit and logs a warning.
        /// </summary>
        public override HYSYSBaseObject[] Convert2HYSYSObj() {
            HYSYSBaseObject[] targetObj = null;
            List<HYSYSBaseObject> objColl;
            try {
                HYSYSCompressor compressor = new HYSYSCompressor();
                compressor.UID = this.UID;
                compressor.Name = this.Name;

                Dictionary<string, string> productColl = new Dictionary<string, string>();
                objColl = new List<HYSYSBaseObject>();
                objColl.Add(compressor);
                compressor.ConvertNotes.Add(this.P2Paragraphy);
                if (!string.IsNullOrEmpty(METHOD)) {
                    compressor.FluidPackage = METHOD;
                }

                if (this.FEED != null)
                {
                    for (int i = 0; i < this.FEED.Count; i++)
                    {
                        compressor.InletStreams.Add(this.FEED[i]);
                    }
                }

                if (this.PRODUCT != null)
                {
                    // Each product key gives one outlet stream and one productColl entry, which
                    // FlashMultipleProduct uses later. A repeated key would make Dictionary.Add
                    // throw and null the whole result.
                    foreach (string productKey in this.PRODUCT.AddedPropertyList)
                    {
                        compressor.OutletStreams.Add(this.PRODUCT.GetProperty(productKey).ToString());
                        productColl.Add(productKey, this.PRODUCT.GetProperty(productKey).ToString());
                    }
                }

                if (base.IsMultipleFeed)
                {
                    // Each helper object gets the compressor's fluid package, if any. Its
                    // SetCreateStreams call sees objColl only as it stands at that moment.
                    HYSYSMixer mixer = HYSYSObjectHelper.HandleMultipleFeedToMixer(compressor);
                    if (mixer != null) {
                        objColl.Add(mixer);
                        if (!string.IsNullOrEmpty(compressor.FluidPackage)) {
                            mixer.FluidPackage = compressor.FluidPackage;
                        }
                        mixer.SetCreateStreams(objColl);
                    }
                }

                if (IsMultiplePRODUCT) {
                    List<HYSYSUnitOperationBase> flashColl = HYSYSObjectHelper.FlashMultipleProduct(productColl, compressor);
                    if (flashColl != null) {
                        foreach (HYSYSUnitOperationBase flash in flashColl) {
                            objColl.Add(flash);
                            if (!string.IsNullOrEmpty(compressor.FluidPackage)) {
                                flash.FluidPackage = compressor.FluidPackage;
                            }
                            flash.SetCreateStreams(objColl);
                        }
                    }
                }

                // Operation data is converted only when an OPERATION line was parsed. Curve data
                // is always checked, because the curve fields carry their own null tests.
                if (this.OPERATION != null) {
                    ConvertOperationData(compressor);
                }

                ConvertCurveData(compressor);

                if (this.COOLER != null) {
                    // Runs after the outlet streams are set, because the cooler is inserted into
                    // the compressor's first outlet stream. With no PRODUCT there is no outlet
                    // stream, so indexing it throws and the unit returns null.
                    ConvertCoolerData(compressor, objColl);
                }

                if (this.GlobalDefine.Count > 0) {
                    compressor.GlobalDefine = this.GlobalDefine;
                    compressor.SeparateDefines();
                }

                // The compressor's own SetCreateStreams runs last, after every other object has
                // been added to objColl.
                compressor.SetCreateStreams(objColl);
                targetObj = objColl.ToArray();
            } catch (System.Exception) {
                targetObj = null;
                DebugPrint.OutputDebugString(DebugLevel.Normal, WarningLevel.Warning,
                                        String.Format(P2Globalization.GetString("ConvertUO"), CUnitOperation.COMPRESSOR, UID));
            }
            return targetObj;
        }
        #region ConvertOperactionData
        /// <summary>
        /// Only one of Duty, AttachedPressure, AttachedDP or AttachedPRatio is set, in the priority
        /// WORK, then PRESSURE, then DP, then PRATIO. For example, a block with both POUT=500 and
        /// WORK given sends only the work as Duty. A PRATIO of 0 counts as not given.
        /// </summary>
        private void ConvertOperationData(HYSYSCompressor compressor) {
            if (this.OPERATION.WORK != null) {
                compressor.Duty = UnitConverter.GetHysysValue(UnitClassEnum.Work, this.OPERATION.WORK);
            } else if (this.OPERATION.PRESSURE != null) {
                compressor.AttachedPressure = UnitConverter.GetHysysValue(UnitClassEnum.Pressure, this.OPERATION.PRESSURE);
            } else if (this.OPERATION.DP != null) {
                compressor.AttachedDP = UnitConverter.GetHysysValue(UnitClassEnum.Pressure_Diff, this.OPERATION.DP);
            } else if (this.OPERATION.PRATIO != 0) {
                compressor.AttachedPRatio = this.OPERATION.PRATIO;
            }

            // WTOL is noted only when written explicitly, so its .001 default never produces a
            // note.
            if (IsWTOLSet) {
                compressor.ConvertNotes.Add(String.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "WTOL"));
            }

            if (this.OPERATION.PDESIGN != 0) {
                compressor.ConvertNotes.Add(String.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "PDESIGN"));
            }

            // The adiabatic efficiency is used when EFF was written, or when none of EFF, POLY and
            // TEMP were written; the latter sends the 100 PCT default. Trace for TEMP only: the
            // first test fails because IsTempSet is true, POLY fails because IsPOLYSet is false,
            // so AttachedTemperature is set. With both EFF and TEMP given, EFF wins and TEMP is
            // dropped.
            if ((this.OPERATION.EFF != null && IsEFFSet) || (!IsTempSet && !IsPOLYSet && !IsEFFSet)) {
                // The efficiency number goes through without UnitConverter, so its unit is not
                // applied.
                compressor.AdiabaticEfficiency = this.OPERATION.EFF.Value;
            } else if (this.OPERATION.POLY != null && IsPOLYSet) {
                compressor.PolytropicEfficiency = this.OPERATION.POLY.Value;
            } else if (this.OPERATION.TEMP != null) {
                compressor.AttachedTemperature = UnitConverter.GetHysysValue(UnitClassEnum.Temperature, this.OPERATION.TEMP);
            }

            if (IsCALCSet) {
                compressor.ConvertNotes.Add(String.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "CALC"));
            }

            if (IsPRSWITCHSet) {
                compressor.ConvertNotes.Add(String.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "PRSWITCH"));
            }

            if (this.OPERATION.PIN != null) {
                compressor.ConvertNotes.Add(String.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "PIN"));
            }

            if (this.OPERATION.TEST != null) {
                compressor.ConvertNotes.Add(String.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "TEST"));
            }

            // RPM and the fields below use 0 (plain doubles) or null (DoubleValue) to mean not
            // given. PDESIGN, PIN, TEST and REFRPM produce only notes, while RPM is copied across.
            if (this.OPERATION.RPM != 0) {
                compressor.RPM = this.OPERATION.RPM;
            }

            if (this.OPERATION.REFRPM !=0 ) {
                compressor.ConvertNotes.Add(String.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "REFRPM"));
            }

            if (IsFANHSet) {
                compressor.ConvertNotes.Add(String.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "FANH"));
            }

            if (IsFANESet) {
                compressor.ConvertNotes.Add(String.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "FANE"));
            }
        }
        #endregion
        /// <summary>
        /// PRESSURE, PRATIO and WORK curves become notes only. The HEAD and EFFICIENCY tables are
        /// the only curve data copied to the compressor.
        /// </summary>
        private void ConvertCurveData(HYSYSCompressor compressor) {
            if (PRESSURE != null) {
                compressor.ConvertNotes.Add(String.Format(P2Globalization.GetString("CompressorCurveNotConverted"), "PRESSURE"));
            }
            if (PRATIO != null) {
                compressor.ConvertNotes.Add(String.Format(P2Globalization.GetString("CompressorCurveNotConverted"), "PRATIO"));
            }
            if (WORK != null) {
                compressor.ConvertNotes.Add(String.Format(P2Globalization.GetString("CompressorCurveNotConverted"), "WORK"));
            }
            if (HEAD != null) {
                compressor.CurveRate = new DoubleValues();
                compressor.CurveRate.Values = new double[HEAD.Rate.Values.Length];
                // Each rate is converted to an actual gas volume rate. The unit is overwritten on
                // every pass, so the last point's unit remains. CurveHead is assigned inside the
                // loop, so an empty head table leaves it unset and CurveRate with an empty array.
                for (int i = 0; i < HEAD.Rate.Values.Length; i++) {
                    compressor.CurveRate.Values[i] = UnitConverter.GetHysysActGasVRate(new DoubleValue(HEAD.Rate.Unit, HEAD.Rate.Values[i])).Value;
                    compressor.CurveRate.Unit = UnitConverter.GetHysysActGasVRate(new DoubleValue(HEAD.Rate.Unit, HEAD.Rate.Values[i])).Unit;
                    compressor.CurveHead = UnitConverter.GetHysysValues(UnitClassEnum.Heat, HEAD.HeadValue);
                }
            }
            if (EFFICIENCY != null) {
                // The efficiency type is set even when HEAD is null, but the efficiency curve
                // itself is built only when a head table exists.
                compressor.CurveEfficiencyType = EFFICIENCY.ADIA_POLY;
                if (HEAD != null) {
                    compressor.CurveEfficiency = new DoubleValues();
                    compressor.CurveEfficiency.Values = new double[HEAD.Rate.Values.Length];
                    // The efficiency table is resampled onto the head table's rate points, one
                    // value per head rate, by CurveInterpolation. Both tables' raw input rates are
                    // compared, not the converted ones, so each CurveEfficiency point lines up
                    // with the CurveRate point of the same index.
                    for (int i = 0; i < HEAD.Rate.Values.Length; i++) {
                        compressor.CurveEfficiency.Values[i] = CurveInterpolation.GetInterpolationDatum(EFFICIENCY.Rate.Values, EFFICIENCY.EfficiencyValue.Values,
                            HEAD.Rate.Values[i]);
                    }
                }
            }
        }

        private void ConvertCoolerData(HYSYSCompressor compressor, List<HYSYSBaseObject> objColl) {
            HYSYSHeatExchanger exchanger = new HYSYSHeatExchanger();
            // The exchanger gets a generated name as its UID, and is then spliced into the
            // compressor's first outlet stream by InsertObjectInStream.
            exchanger.UID = NameHelper.CreateName(false);

            HYSYSObjectHelper.InsertObjectInStream(compressor, compressor.OutletStreams[0], false, exchanger);
            if (exchanger != null) {
                if (this.COOLER.ACTEMP != null) {
                    exchanger.HotSideOutletTemperature = UnitConverter.GetHysysValue(UnitClassEnum.Temperature, this.COOLER.ACTEMP);
                }
                // ACDP starts as a zero value with an empty unit. When no ACDP=... was parsed,
                // that default is what reaches this conversion.
                if (this.COOLER.ACDP != null) {
                    exchanger.HotSideDeltaPressure = UnitConverter.GetHysysValue(UnitClassEnum.Pressure_Diff, this.COOLER.ACDP);
                }

                // LoadStreams is called after the hot-side values are set and before the exchanger
                // joins objColl and creates its streams.
                exchanger.LoadStreams();

                if (!string.IsNullOrEmpty(compressor.FluidPackage)) {
                    exchanger.FluidPackage = compressor.FluidPackage;
                }

                objColl.Add(exchanger);
                exchanger.SetCreateStreams(objColl);
            }
        }

        /// <summary>
        /// Holds one OPERATION line. Defaults apply when a keyword is missing: WTOL .001, EFF and
        /// POLY 100 PCT, CALC "ASME", PRSWITCH 1.15, FANH 2, FANE 1. Plain doubles with no default
        /// stay 0, and DoubleValue fields stay null.
        /// </summary>
        public class Operation : PropertyItem {
            private double _WTOL = .001;
            public DoubleValue PRESSURE { get; set; }
            public DoubleValue DP { get; set; }
            public DoubleValue WORK { get; set; }
            public double PRATIO { get; set; }
            public double WTOL {
                get {
                    return _WTOL;
                }
                set {
                    _WTOL = value;
                }
            }
            public double PDESIGN { get; set; }
            /// <summary>
            /// This 100 PCT default is sent as the adiabatic efficiency when the block names no
            /// EFF, POLY or TEMP.
            /// </summary>
            private DoubleValue _EFF = new DoubleValue("PCT", 100);
            public DoubleValue EFF {

                get {

                    return _EFF;

                }

                set {

                    _EFF = value;

                }

            }
              /// <summary>
              /// The POLY default is sent only when IsPOLYSet is true, which means it has already
              /// been overwritten by a parsed value.
              /// </summary>
              private DoubleValue _POLY = new DoubleValue("PCT", 100);
              public DoubleValue POLY {
                get {
                    return _POLY;
                }
                set {
                    _POLY = value;
                }
            }
              public DoubleValue TEMP { get; set; }
              private string _CALC = "ASME";
              public string CALC {
                get {
                    return _CALC;
                }
                set {
                    _CALC = value;
                }
            }
              private double _PRSWITCH = 1.15;
              public double PRSWITCH {
                get {
                    return _PRSWITCH;
                }
                set {
                    _PRSWITCH = value;
                }
            }
              public DoubleValue PIN { get; set; }
            public DoubleValue TEST { get; set; }
            public double RPM { get; set; }
            public double REFRPM { get; set; }
            private double _FANH = 2;
            public double FANH {
                get {
                    return _FANH;
                }
                set {
                    _FANH = value;
                }
            }
            private double _FANE = 1;
            public double FANE {
                get {
                    return _FANE;
                }
                set {
                    _FANE = value;
                }
            }
        }

        /// <summary>
        /// Only created empty by SetValue. ConvertCurveData reads nothing from it except that it
        /// exists.
        /// </summary>
        public class Pressure : PropertyItem {
            public DoubleValues Rate { get; set; }
            public DoubleValues PressureValue { get; set; }
        }

        /// <summary>
        /// Like Pressure, only its existence is used, and it leads to a note.
        /// </summary>
        public class PRatio : PropertyItem {
            public DoubleValues Rate { get; set; }
            public double[] PRatioValue { get; set; }
        }

        /// <summary>
        /// The constructor creates both DoubleValues, so SetValue can assign Values and Unit
        /// directly without null checks.
        /// </summary>
        public class Head : PropertyItem {
            public string ADIA_POLY_ACTUAL { get; set; }
            public DoubleValues Rate { get; set; }
            public DoubleValues HeadValue { get; set; }

            public Head() {
                this.Rate = new DoubleValues();
                this.HeadValue = new DoubleValues();
            }
        }
        /// <summary>
        /// Only created empty by SetValue. Its presence produces the WORK curve note.
        /// </summary>
        public class Work : PropertyItem {
            public string ADIA_POLY_ACTUAL { get; set; }
            public DoubleValues Rate { get; set; }
            public DoubleValues WorkValue { get; set; }
        }

        public class Efficiency : PropertyItem {
            public string ADIA_POLY { get; set; }
            public DoubleValues Rate { get; set; }
            public DoubleValues EfficiencyValue { get; set; }
            /// <summary>
            /// Both tables are created here so SetValue can fill them directly. The values are
            /// later read by the interpolation in ConvertCurveData.
            /// </summary>
            public Efficiency() {
                this.Rate = new DoubleValues();
                this.EfficiencyValue = new DoubleValues();
            }
        }

        /// <summary>
        /// The ACDP default is a non-null zero, so ConvertCoolerData's null check passes even when
        /// no pressure drop was given.
        /// </summary>
        public class Cooler : PropertyItem {
            public DoubleValue ACTEMP { get; set; }
            private DoubleValue _ACDP = new DoubleValue("", 0);
            public DoubleValue ACDP {
                get { return _ACDP; }
                set { _ACDP = value; }
            }
        }
    }
}
