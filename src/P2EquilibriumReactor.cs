/*
 * Turns one parsed equilibrium reactor keyword block into typed settings, then into a set of
 * HYSYSObjects entries. The constructor calls SetValue, which walks the block's child lines and
 * fills FEED, PRODUCT, Operation, Rxcalc, Print, Rxstoic, Reactions, global defines and METHOD,
 * then registers the object in g_Map. Convert2HYSYSObj later reads those settings through the
 * ConvertOperationData, ConvertRxcalcData, ConvertRxstoicData and ConvertReactionsData helpers. It
 * then wires feeds and products and may add mixers and a three-phase separator, returning the
 * reactor first in the array. For a STOIC model, ConvertRxstoicData must run before
 * ConvertReactionsData, because the latter adds reactions to the ReactionSet the former creates.
 */
using System;
using System.Collections.Generic;
using Common;

namespace P2Objects
{
    /// <summary>
    /// Holds the parsed state for one reactor. The Is...Set flags record which keywords were given
    /// explicitly, because several Operation fields start with non-null defaults and so cannot show
    /// absence by themselves.
    /// </summary>
    class P2EquilibriumReactor : P2UnitOperationBase
    {
        public OPERATION Operation { get; set; }
        public RXCALC Rxcalc { get; set; }
        public PRINT Print { get; set; }
        public RXSTOIC Rxstoic { get; set; }
        public List<REACTION> Reactions { get; set; }

        /// <summary>
        /// Each of these is set only during SetValue, and for most only when the keyword carries
        /// '='. No code here sets them back to false, so they reflect every line parsed into this
        /// instance.
        /// </summary>
        public bool IsDTFEEDSet { get; set; }
        public bool IsDUTYSet { get; set; }
        public bool IsTMAXSet { get; set; }
        public bool IsTMINSet { get; set; }
        public bool IsDPSet { get; set; }
        public bool IsMODELSet { get; set; }
        public bool IsNOHBALANCESet { get; set; }
        /// <summary>
        /// The IsOnly... flags, IsLSpecified and IsVSpecified are not parse results.
        /// Convert2HYSYSObj computes them from which product streams were named, and later steps of
        /// the same method read them to choose between the mixer and separator layouts.
        /// </summary>
        public bool IsOnlyVProduct { get; set; }
        public bool IsOnlyLProduct { get; set; }
        public bool IsOnlyWProduct { get; set; }
        public bool IsLSpecified { get; set; }
        public bool IsVSpecified { get; set; }

        /// <summary>
        /// Holds the user-given product name that was taken off the reactor's outlets and replaced
        /// by a generated name. A mixer is then built to produce this stream from the generated
        /// outlets.
        /// </summary>
        public string SingleProduct { get; set; }
        /// <summary>
        /// Operation and Rxcalc are created before parsing, so both are non-null even when the
        /// block has no OPERATION or RXCALC line. Convert2HYSYSObj reads Rxcalc.MODEL without a
        /// null check. If anything in SetValue throws, the error is only logged and the g_Map
        /// registration below is skipped.
        /// </summary>
        public P2EquilibriumReactor(P2BaseObject obj)
        {
            try
            {
                Operation = new OPERATION();
                Rxcalc = new RXCALC();
                SetValue(obj);
                // Registration happens only after SetValue returns normally. The key joins the
                // unit type constant with UID.
                g_Map.Add(CUnitOperation.EQUILIBRIUMREACTOR + UID, this);
            }
            catch (Exception)
            {
                DebugPrint.OutputDebugString(DebugLevel.Error, WarningLevel.Low, string.Format(P2Globalization.GetString("ParseUO"), "EQUILIBRIUM REACTOR", UID));
            }
        }

        /// <summary>
        /// Each child line is classified by the first constant its upper-cased name starts with.
        /// The else-if chain stops at the first match, so the order of the branches decides where a
        /// name that fits several constants goes. Children matching none of them are only kept in
        /// P2Paragraphy.
        /// </summary>
        private void SetValue(P2BaseObject obj)
        {
            string head = obj.Name.RemoveHead();
            SetHeadData(head);
            // P2Paragraphy collects the block's own text and every child line, each followed by a
            // newline. Convert2HYSYSObj attaches this text as the first conversion note.
            P2Paragraphy = obj.ToString() + "\n";
            foreach (P2BaseObject eachChild in obj.Children)
            {
                P2Paragraphy = P2Paragraphy + eachChild.ToString() + "\n";
                string debase = string.Empty;

                if (eachChild.Name.ToUpper().StartsWith(CUnitOperation.FEED))
                {
                    //feed S1,S2,S3,C1,C2;
                    FEED = new List<string>();
                    // FEED was just replaced by a new list, so when the block has several FEED
                    // lines only the streams of the last one survive.
                    debase = eachChild.Name.RemoveHead();
                    AddedPropertyList.Add(CUnitOperation.FEED);
                    // Each comma-separated part may hold several space-separated names. For
                    // example "S1 S2, S3" yields three entries. Every name is first passed to
                    // NameHelper.NotesName and then replaced by NameHelper.ConvertName before it
                    // is stored.
                    string[] strarray = debase.CutByComma();
                    foreach (string tempstr in strarray)
                    {
                        string[] feedarray = tempstr.ToString().CutBySpace();
                        if(feedarray.Length > 0)
                        {
                            for (int i = 0; i < feedarray.Length; i++)
                            {
                                string teststr = feedarray[i];
                                NameHelper.NotesName(teststr);
                                teststr = NameHelper.ConvertName(teststr);
                                FEED.Add(teststr);
                            }
                        }                      
                    }
                }
                else if (eachChild.Name.ToUpper().StartsWith(CUnitOperation.PRODUCT))
                {
                    // product S1 VAPOUR, S2 LIQUID;
                    debase = eachChild.Name.RemoveHead();
                    AddedPropertyList.Add(CUnitOperation.PRODUCT);
                    // PRODUCT parses the remaining text itself. Its AddedPropertyList later
                    // decides which outlet slots Convert2HYSYSObj fills.
                    PRODUCT = new Product(debase);
                }
                else if (eachChild.Name.ToUpper().StartsWith(CUnitOperation.OPERATION))
                {
                    debase = eachChild.Name.RemoveHead();
                    AddedPropertyList.Add(CUnitOperation.OPERATION);
                    // A fresh OPERATION resets every field to its initializer default before this
                    // line's keywords are applied. GetPropertySplit cuts the upper-cased text at
                    // the listed keywords, and only each piece's Content is kept for matching.
                    Operation = new OPERATION();
                    List<PropertyPair> propname = 
                        new List<string>() { CUnitOperation.ISOTHERMAL, 
                            CUnitOperation.DTFEED,
                            CUnitOperation.TEMPERATURE,
                            CUnitOperation.ADIABATIC,
                            CUnitOperation.DUTY,
                            CUnitOperation.TMAX,
                            CUnitOperation.TMIN,
                            CUnitOperation.PHASE,
                            CUnitOperation.DLTAPRESSURE,                            
                            CUnitOperation.PRESSURE}.GetPropertySplit(debase.ToUpper());

                    List<string> stringlist = new List<string>();
                    foreach (PropertyPair pair in propname)
                    {
                        stringlist.Add(pair.Content);
                    }
                    string[] proparray = stringlist.ToArray();
                    
                    // Each piece is trimmed and tested against the keywords in the order written.
                    // DTFEED, DUTY, TMAX, TMIN and DLTAPRESSURE are taken only when the piece
                    // contains '=', and only those set an Is...Set flag. ISOTHERMAL and ADIABATIC
                    // are bare flags.
                    for (int i = 0; i < proparray.Length; i++)
                    {
                        proparray[i] = proparray[i].Trim().ToUpper();
                        if (proparray[i].StartsWith(CUnitOperation.ISOTHERMAL))
                        {
                            Operation.ISOTHERMAL = true;
                        }
                        else if (proparray[i].StartsWith(CUnitOperation.DTFEED) && proparray[i].Contains("="))
                        {
                            // The flag, rather than the value, later makes ConvertOperationData
                            // choose DTFEED over TEMPERATURE. That also covers an explicit value
                            // of 0.
                            IsDTFEEDSet = true;
                            Operation.DTFEED = proparray[i].GetDoubleValue();
                        }
                        else if (proparray[i].StartsWith(CUnitOperation.TEMPERATURE))
                        {
                            //P_TEMPERATURE = 500 [C];
                            Operation.TEMPERATURE = proparray[i].GetDoubleValue();
                        }
                        else if (proparray[i].StartsWith(CUnitOperation.ADIABATIC))
                        {
                            // ISADIABATIC also changes the choices in ConvertOperationData and in
                            // the multiple-feed check of Convert2HYSYSObj: duty is written even
                            // when not given, and the DTFEED fallback is skipped.
                            Operation.ISADIABATIC = true;
                        }
                        else if (proparray[i].StartsWith(CUnitOperation.DUTY) && proparray[i].Contains("="))
                        {
                            IsDUTYSet = true;
                            Operation.DUTY = proparray[i].GetDoubleValue();
                        }
                        else if (proparray[i].StartsWith(CUnitOperation.TMAX) && proparray[i].Contains("="))
                        {
                            IsTMAXSet = true;
                            Operation.TMAX = proparray[i].GetDoubleValue();
                        }
                        else if (proparray[i].StartsWith(CUnitOperation.TMIN) && proparray[i].Contains("="))
                        {
                            IsTMINSet = true;
                            Operation.TMIN = proparray[i].GetDoubleValue();
                        }
                        else if (proparray[i].StartsWith(CUnitOperation.PHASE))
                        {
                            //P_PHASE = VAPOUR;
                            Operation.PHASE = proparray[i].GetStringValue();
                        }
                        else if (proparray[i].StartsWith(CUnitOperation.DLTAPRESSURE) && proparray[i].Contains("="))
                        {
                            // DP is stored separately from PRESSURE. When IsDPSet is true,
                            // ConvertOperationData writes DP and ignores PRESSURE entirely.
                            IsDPSet = true;
                            Operation.DP = proparray[i].GetDoubleValue();
                        }
                        else if (proparray[i].StartsWith(CUnitOperation.PRESSURE))
                        {
                            // This branch comes after the DLTAPRESSURE branch. Because the chain
                            // stops at the first match, a piece taken there with '=' never reaches
                            // this one.
                            Operation.PRESSURE = proparray[i].GetDoubleValue();
                        }
                    }
                }
                else if (eachChild.Name.ToUpper().StartsWith(CUnitOperation.RXCALC))
                {
                    debase = eachChild.Name.RemoveHead();
                    AddedPropertyList.Add(CUnitOperation.RXCALC);
                    // Rxcalc is rebuilt, so MODEL returns to its STOIC default before this line is
                    // applied.
                    Rxcalc = new RXCALC();
                    List<PropertyPair> propname =
                        new List<string>() { CUnitOperation.MODEL, 
                            CUnitOperation.NOHBALANCE,
                            CUnitOperation.XOPTION,
                            "REFS"}.GetPropertySplit(debase.ToUpper());

                    List<string> stringlist = new List<string>();
                    foreach (PropertyPair pair in propname)
                    {
                        stringlist.Add(pair.Content);
                    }
                    string[] proparray = stringlist.ToArray();
                    for (int i = 0; i < proparray.Length; i++)
                    {
                        proparray[i] = proparray[i].Trim().ToUpper();
                        // IsMODELSet is set for any MODEL value given with '='. A value other than
                        // the three listed leaves MODEL at STOIC. ConvertRxcalcData only turns the
                        // flag into a note, while ConvertReactionsData branches on MODEL itself.
                        if (proparray[i].StartsWith(CUnitOperation.MODEL) && proparray[i].Contains("="))
                        {
                            IsMODELSet = true;
                            if (proparray[i].GetStringValue() == "STOIC")
                            {
                                //MODEL = STOIC;
                                Rxcalc.MODEL = RXModelType.STOIC;
                            }
                            else if (proparray[i].GetStringValue() == "SHIFT")
                            {
                                //MODEL = SHIFT;
                                Rxcalc.MODEL = RXModelType.SHIFT;
                            }
                            else if (proparray[i].GetStringValue() == "METHANATION")
                            {
                                //MODEL = METHANATION;
                                Rxcalc.MODEL = RXModelType.METHANATION;
                            }
                        }
                        // These checks are separate ifs, not else-ifs. A piece that starts with
                        // more than one of the keywords sets every matching field. NOHBALANCE
                        // needs no '=' to count.
                        if (proparray[i].StartsWith(CUnitOperation.NOHBALANCE))
                        {
                            IsNOHBALANCESet = true;
                            Rxcalc.NOHBALANCE = true;
                        }
                        if (proparray[i].StartsWith(CUnitOperation.XOPTION))
                        {
                            Rxcalc.XOPTION = proparray[i].GetStringValue();
                        }
                        if (proparray[i].StartsWith("REFS"))
                        {
                            Rxcalc.REFS = proparray[i].GetStringValue();
                        }
                    }                   
                }
                else if (eachChild.Name.ToUpper().StartsWith(CUnitOperation.PRINT))
                {
                    //print at Equil-Rx2 path MyFile1 location NONE option = Summary option = Report;
                    debase = eachChild.Name.RemoveHead();
                    AddedPropertyList.Add(CUnitOperation.PRINT);
                    Print = new PRINT();
                    // Only the presence of Print matters in conversion, where it adds a
                    // not-converted note. PATH is stored but is not read elsewhere in this class.
                    Print.PATH = debase.GetStringValue();                   
                }
                else if (eachChild.Name.ToUpper().StartsWith(CUnitOperation.RXSTOIC))
                {
                    //rxstoic rxset = shift;
                    debase = eachChild.Name.RemoveHead();
                    AddedPropertyList.Add(CUnitOperation.RXSTOIC);
                    Rxstoic = new RXSTOIC();
                    // RXSET serves two purposes. It forms part of the ReactionSet name in
                    // ConvertRxstoicData, and it is the key into P2RXSetsDic in the STOIC branch
                    // of ConvertReactionsData.
                    Rxstoic.RXSET = debase.GetStringValue();

                }
                else if (eachChild.Name.ToUpper().StartsWith(CUnitOperation.REACTION))
                {
                    //reaction S;
                    AddedPropertyList.Add(CUnitOperation.REACTION);
                    // Each REACTION child becomes one entry. Its own child lines are checked with
                    // separate ifs, so a line may match several of them.
                    REACTION newRx = new REACTION();
                    // RXID is the text after the keyword. It is used as the key into the reaction
                    // data's P2RXsDic and is also part of generated reaction names.
                    newRx.RXID = eachChild.Name.RemoveHead();
                    foreach (P2BaseObject rxObj in eachChild.Children)
                    {                     
                        // BASECOMPONENT is read with Convert.ToInt16 from the text after '='. Text
                        // that is not a number throws, which the constructor catches, ending the
                        // whole parse at this point.
                        if (rxObj.Name.ToUpper().StartsWith(CUnitOperation.BASE))
                        {
                            //base = 1;
                            newRx.BASECOMPONENT = Convert.ToInt16(rxObj.Name.RemoveHead('='));
                        }
                        if (rxObj.Name.ToUpper().StartsWith(CUnitOperation.EQUILBRIUM))
                        {
                            //equilibrium A=, B=, C=, D=, E =, F=, G=, H=;
                            string eqfactors = rxObj.Name.RemoveHead();
                            // Each comma-separated factor is matched by its first letter. For
                            // example "A=1.5, C=2" sets A to 1.5 and C to 2 and leaves the rest at
                            // 0. ConvertReactionsData copies only non-zero factors, so a factor
                            // written as 0 counts as not given.
                            string[] eqfactorarray = eqfactors.CutByComma();
                            for (int i = 0; i < eqfactorarray.Length; i++)
                            {
                                if(eqfactorarray[i].StartsWith("A"))
                                {
                                    newRx.A = Convert.ToDouble(eqfactorarray[i].GetStringValue());

                                }
                                if (eqfactorarray[i].StartsWith("B"))
                                {
                                    newRx.B = Convert.ToDouble(eqfactorarray[i].GetStringValue());
                                }
                                if (eqfactorarray[i].StartsWith("C"))
                                {
                                    newRx.C = Convert.ToDouble(eqfactorarray[i].GetStringValue());
                                }
                                if (eqfactorarray[i].StartsWith("D"))
                                {
                                    newRx.D = Convert.ToDouble(eqfactorarray[i].GetStringValue());
                                }
                                if (eqfactorarray[i].StartsWith("E"))
                                {
                                    newRx.E = Convert.ToDouble(eqfactorarray[i].GetStringValue());
                                }
                                if (eqfactorarray[i].StartsWith("F"))
                                {
                                    newRx.F = Convert.ToDouble(eqfactorarray[i].GetStringValue());
                                }
                                if (eqfactorarray[i].StartsWith("G"))
                                {
                                    newRx.G = Convert.ToDouble(eqfactorarray[i].GetStringValue());
                                }
                                if (eqfactorarray[i].StartsWith("H"))
                                {
                                    newRx.H = Convert.ToDouble(eqfactorarray[i].GetStringValue());
                                }
                            }
                        }
                        if (rxObj.Name.ToUpper().StartsWith(CUnitOperation.APPROACH))
                        {
                            //approach dt = 20.0 [k];
                            if (rxObj.Name.RemoveHead().ToUpper().StartsWith(CUnitOperation.DT))
                            {
                                // The approach line is re-read with RemoveHead. A DT piece sets
                                // the DoubleValue directly, and ConvertReactionsData converts it
                                // with the Delta_T unit class.
                                newRx.DT = rxObj.Name.RemoveHead().GetDoubleValue();
                            }
                            else if (rxObj.Name.RemoveHead().ToUpper().StartsWith(CUnitOperation.FRACTION))
                            {
                                //approach fraction = A[,B[,C]];
                                //For these equations, A is hysys's C0, B is hysys's C1, C is hysys's C2
                                string[] factorarray = rxObj.Name.RemoveHead().GetStringValue().CutByComma();
                                // The values after "fraction =" are split by comma and stored in
                                // order. For example "fraction = 0.1, 0.2" gives C0 = 0.1 and C1 =
                                // 0.2, and C2 stays null, which makes ConvertReactionsData skip
                                // it.
                                if (factorarray.Length >= 1)
                                {
                                    newRx.C0 = new DoubleValue();
                                    newRx.C0.Value = Convert.ToDouble(factorarray[0]);
                                }
                                if (factorarray.Length >= 2)
                                {
                                    newRx.C1 = new DoubleValue();
                                    newRx.C1.Value = Convert.ToDouble(factorarray[1]);
                                }
                                if (factorarray.Length == 3)
                                {
                                    newRx.C2 = new DoubleValue();
                                    newRx.C2.Value = Convert.ToDouble(factorarray[2]);
                                }
                            }
                        }
                    }
                    // The list is created only on the first REACTION child, so it stays null when
                    // there are none. The reaction check in Convert2HYSYSObj relies on that.
                    if (Reactions == null)
                    {
                        Reactions = new List<REACTION>();
                    }
                    Reactions.Add(newRx);
                }
                else if (eachChild.Name.ToUpper().StartsWith(CUnitOperation.DEFINE))
                {
                    // Unlike the other branches, this one upper-cases the name before removing the
                    // head. Each define carries the unit type text and UID and goes to
                    // GlobalDefine, which Convert2HYSYSObj hands to the converted reactor.
                    debase = eachChild.Name.ToUpper().RemoveHead();
                    DEFINE newdef = new DEFINE(debase, "EQUILIBRIUM REACTOR", UID);
                    GlobalDefine.Add(newdef);
                }
                else if (eachChild.Name.ToUpper().StartsWith(CThermo.METHOD))
                {
                    //method pkt-ks;
                    debase = eachChild.Name.RemoveHead();
                    AddedPropertyList.Add(CThermo.METHOD);
                    // The method name is trimmed before its value is extracted.
                    METHOD = debase.Trim().GetStringValue();
                }
            }
        }

        /// <summary>
        /// Builds the converted reactor, then appends further objects to ObjCollection as they are
        /// needed: the reaction set, mixers for feeds or products, and a three-phase separator. The
        /// reactor is always element 0. The order of the steps below matters, because later steps
        /// read stream names and flags that earlier steps rewrite.
        /// </summary>
        public override HYSYSObjects.HYSYSBaseObject[] Convert2HYSYSObj()
        {
            HYSYSObjects.HYSYSEquilibriumReactor HyEquilibriumReactor = new HYSYSObjects.HYSYSEquilibriumReactor();
            HyEquilibriumReactor.UID = UID;
            HyEquilibriumReactor.Name = Name;

            Dictionary<string, string> createInfo = new Dictionary<string, string>();
            List<HYSYSObjects.HYSYSBaseObject> ObjCollection = new List<HYSYSObjects.HYSYSBaseObject>();
            ObjCollection.Add(HyEquilibriumReactor);
            HyEquilibriumReactor.ConvertNotes.Add(P2Paragraphy);

            // Operation is non-null after construction, so this normally runs even when the block
            // had no OPERATION line and only defaults apply.
            if (Operation != null)
            {
                ConvertOperationData(HyEquilibriumReactor);
            }

            if (Rxcalc != null)
            {
                ConvertRxcalcData(HyEquilibriumReactor);
            }

            if (Print != null)
            {
                HyEquilibriumReactor.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "PRINT"));
            }

            if (Rxstoic != null)
            {
                ConvertRxstoicData(HyEquilibriumReactor);
            }

            // For STOIC, the reactions step runs only when at least one REACTION line was parsed.
            // For SHIFT and METHANATION it always runs, and ConvertReactionsData then creates a
            // default reaction when none were given.
            if (Reactions != null || Rxcalc.MODEL == RXModelType.SHIFT || Rxcalc.MODEL == RXModelType.METHANATION)
            {
                ConvertReactionsData(HyEquilibriumReactor, ObjCollection);
            }

            if (FEED != null)
            {
                for (int i = 0; i < FEED.Count; i++)
                {
                    HyEquilibriumReactor.InletStreams.Add(FEED[i]);
                }
            }

            // This test repeats the first condition of ConvertOperationData. Feeds are passed to
            // HandleMultipleFeedToMixer only in the DTFEED case: an explicit DTFEED, or neither
            // ADIABATIC nor TEMPERATURE given.
            if(IsMultipleFeed)
            {
                //Check whether need to handle multiple feed 
                if(IsDTFEEDSet || (!Operation.ISADIABATIC && Operation.TEMPERATURE == null))
                {
                    HYSYSObjects.HYSYSMixer mixer = HYSYSObjectHelper.HandleMultipleFeedToMixer(HyEquilibriumReactor);
                    if(mixer != null)
                    {
                        ObjCollection.Add(mixer);
                        if (!string.IsNullOrEmpty(HyEquilibriumReactor.FluidPackage))
                        {
                            // The mixer takes the reactor's FluidPackage only when one is set.
                            // Otherwise it keeps its own value.
                            mixer.FluidPackage = HyEquilibriumReactor.FluidPackage;
                        }
                        mixer.SetCreateStreams(ObjCollection);
                    }
                }
            }

            if (PRODUCT != null)
            {
                // Every named product becomes a reactor outlet first. The named slots V, L, M, W
                // and S are then filled by attribute name, and the steps below may replace or
                // remove these outlets again.
                foreach (string attribute in PRODUCT.AddedPropertyList)
                {
                    HyEquilibriumReactor.OutletStreams.Add(PRODUCT.GetProperty(attribute).ToString());
                    createInfo.Add(attribute, PRODUCT.GetProperty(attribute).ToString());

                    if (attribute == "V")
                    {
                        HyEquilibriumReactor.V = PRODUCT.GetProperty(attribute).ToString();
                    }
                    else if (attribute == "L")
                    {
                        HyEquilibriumReactor.L = PRODUCT.GetProperty(attribute).ToString();
                    }
                    else if (attribute == "M")
                    {
                        HyEquilibriumReactor.M = PRODUCT.GetProperty(attribute).ToString();
                    }
                    else if (attribute == "W")
                    {
                        HyEquilibriumReactor.W = PRODUCT.GetProperty(attribute).ToString();
                    }
                    else if (attribute == "S")
                    {
                        HyEquilibriumReactor.S= PRODUCT.GetProperty(attribute).ToString();
                    }
                }

                // The flags are cleared here because the rest of this method reads them, and an
                // earlier call on the same instance may have set them.
                IsOnlyVProduct = false;
                IsOnlyLProduct = false;
                IsOnlyWProduct = false;
                // IsOnlyWProduct is set only when W is the sole named slot among L, V, M, S and W.
                // In that case SingleProduct records W.
                if (string.IsNullOrEmpty(HyEquilibriumReactor.L) && string.IsNullOrEmpty(HyEquilibriumReactor.V) && string.IsNullOrEmpty(HyEquilibriumReactor.M)
                    && string.IsNullOrEmpty(HyEquilibriumReactor.S) && !string.IsNullOrEmpty(HyEquilibriumReactor.W))
                {
                    IsOnlyWProduct = true;
                    SingleProduct = HyEquilibriumReactor.W;
                }


                //1、whether L is specified stream name or not
                if(string.IsNullOrEmpty(HyEquilibriumReactor.L))
                {
                    // An unnamed L gets a generated name as a new outlet. If V was named, the
                    // user's V is moved off the reactor and recorded in SingleProduct. For
                    // example, with only V=S1 the reactor's outlets become two generated names,
                    // and S1 is produced later by a mixer.
                    IsLSpecified = false;
                    string stream = NameHelper.CreateName(true);
                    HyEquilibriumReactor.L = stream;
                    HyEquilibriumReactor.OutletStreams.Add(stream);

                    if (!string.IsNullOrEmpty(HyEquilibriumReactor.V))
                    {
                        IsOnlyVProduct = true;
                        SingleProduct = HyEquilibriumReactor.V;
                        HyEquilibriumReactor.OutletStreams.Remove(HyEquilibriumReactor.V);
                        string newStream = NameHelper.CreateName(true);
                        HyEquilibriumReactor.V = newStream;
                        HyEquilibriumReactor.OutletStreams.Add(newStream);
                    }
                }
                else
                {
                    IsLSpecified = true;
                }

                //2、whether V is specified stream name or not
                if(string.IsNullOrEmpty(HyEquilibriumReactor.V))
                {
                    // This mirrors the L case. When only L was named, the user's L is moved to
                    // SingleProduct and the reactor gets generated names for both L and V. When
                    // neither was named, both get generated names and SingleProduct is unchanged.
                    string stream = NameHelper.CreateName(true);
                    HyEquilibriumReactor.V = stream;
                    HyEquilibriumReactor.OutletStreams.Add(stream);
                    if (IsLSpecified)
                    {
                        IsOnlyLProduct = true;
                        SingleProduct = HyEquilibriumReactor.L;
                        HyEquilibriumReactor.OutletStreams.Remove(HyEquilibriumReactor.L);
                        string newStream = NameHelper.CreateName(true);
                        HyEquilibriumReactor.L = newStream;
                        HyEquilibriumReactor.OutletStreams.Add(newStream);
                    }
                }
                else
                {
                    // IsVSpecified is set to true here, but nothing in this class sets it back to
                    // false.
                    IsVSpecified = true;
                }

                //为什么单独存在W的时候不用拆分，HYSYS与P2在这里的拆分出现不符的情况。
                //由于HYSYS规定第三组出口物流实质为液体物流，所以不用拆分。
                if(string.IsNullOrEmpty(HyEquilibriumReactor.W) || IsOnlyWProduct)
                {
                    // This path is taken when W is absent or is the only product. A named M is
                    // built by a mixer fed from the reactor's outlets. A recorded SingleProduct
                    // gets its own mixer in the same way. When both apply, two mixers are added.
                    if(!string.IsNullOrEmpty(HyEquilibriumReactor.M))
                    {
                        HYSYSObjects.HYSYSMixer mixer = HYSYSObjectHelper.HandleMultipleProductToMixer(HyEquilibriumReactor, HyEquilibriumReactor.M);
                        if (mixer != null)
                        {
                            ObjCollection.Add(mixer);
                            mixer.SetCreateStreams(ObjCollection);
                        }
                    }

                    if((IsOnlyVProduct || IsOnlyLProduct || IsOnlyWProduct) && !string.IsNullOrEmpty(SingleProduct))
                    {
                        HYSYSObjects.HYSYSMixer mixer = HYSYSObjectHelper.HandleMultipleProductToMixer(HyEquilibriumReactor, SingleProduct);
                        if(mixer != null)
                        {
                            ObjCollection.Add(mixer);
                            mixer.SetCreateStreams(ObjCollection);
                        }
                    }

                }
                else
                {
                    //Because of mixer's design defect, We can't use mixer to split stream's phase,,so the implementation is too clumsy              
                    HYSYSObjects.HYSYSSeparator separator = null;
                    // W is named together with other products. A three-phase separator is fed by
                    // the reactor's L and V, and W becomes the separator's heavy liquid outlet.
                    separator = new HYSYSObjects.HYSYSSeparator();
                    separator.SeparatorType = HYSYSObjects.HYSYSSeparatorType.ThreePhase;

                    separator.UID = NameHelper.CreateName(false);
                    separator.HeavyLiquidtStream = HyEquilibriumReactor.W;
                    // W, and M when given, come from the separator and its mixer, not the reactor.
                    HyEquilibriumReactor.OutletStreams.Remove(HyEquilibriumReactor.W);
                    HyEquilibriumReactor.OutletStreams.Remove(HyEquilibriumReactor.M);
                    // When both V and L were named, the reactor gets fresh generated V and L, and
                    // the user's names move to the separator's outlets. For example, V=S1, L=S2,
                    // W=S3 gives separator outlets S1 (vapour), S2 (liquid) and S3 (heavy liquid).
                    if(IsVSpecified && IsLSpecified)
                    {
                        string replaceV = HyEquilibriumReactor.V;
                        string replaceL = HyEquilibriumReactor.L;
                        HyEquilibriumReactor.OutletStreams.Remove(replaceV);
                        HyEquilibriumReactor.OutletStreams.Remove(replaceL);
                        HyEquilibriumReactor.V = NameHelper.CreateName(true);
                        HyEquilibriumReactor.L = NameHelper.CreateName(true);
                        HyEquilibriumReactor.OutletStreams.Add(HyEquilibriumReactor.V);
                        HyEquilibriumReactor.OutletStreams.Add(HyEquilibriumReactor.L);
                        separator.VapourOutletStream = replaceV;
                        separator.LiquidOutletStream = replaceL;
                    }
                    else if(IsOnlyLProduct || IsOnlyVProduct || !string.IsNullOrEmpty(HyEquilibriumReactor.M))
                    {
                        separator.LiquidOutletStream = NameHelper.CreateName(true);
                        separator.VapourOutletStream = NameHelper.CreateName(true);
                        separator.OutletStreams.Add(separator.VapourOutletStream);
                        separator.OutletStreams.Add(separator.LiquidOutletStream);
                        string streamname = string.Empty;
                        if(!string.IsNullOrEmpty(SingleProduct))
                        {
                            streamname = SingleProduct;
                        }
                        if (!string.IsNullOrEmpty(HyEquilibriumReactor.M))
                        {
                            streamname = HyEquilibriumReactor.M;
                        }
                        HYSYSObjects.HYSYSMixer mixer = HYSYSObjectHelper.HandleMultipleProductToMixer(separator, streamname);
                        if (mixer != null)
                        {
                            if (!string.IsNullOrEmpty(HyEquilibriumReactor.FluidPackage))
                            {
                                mixer.FluidPackage = HyEquilibriumReactor.FluidPackage;
                            }
                            ObjCollection.Add(mixer);
                            mixer.SetCreateStreams(ObjCollection);
                        }
                    }
                    // The separator's inlets are read only after the renaming above, so they
                    // always match the reactor's current L and V.
                    separator.InletStreams.Add(HyEquilibriumReactor.L);
                    separator.InletStreams.Add(HyEquilibriumReactor.V);
                    if (!string.IsNullOrEmpty(HyEquilibriumReactor.FluidPackage))
                    {
                        separator.FluidPackage = HyEquilibriumReactor.FluidPackage;
                    }
                    ObjCollection.Add(separator);
                    separator.SetCreateStreams(ObjCollection);
                }

            }          

            // The reactor's own SetCreateStreams runs only after every mixer and separator has
            // been added to ObjCollection and all outlet names are settled.
            HyEquilibriumReactor.SetCreateStreams(ObjCollection);

            //process the global defines
            if (GlobalDefine.Count > 0)
            {
                HyEquilibriumReactor.GlobalDefine = GlobalDefine;
                HyEquilibriumReactor.SeparateDefines();
            }
            return ObjCollection.ToArray();
        }

        /// <summary>
        /// Chooses the temperature specification. An explicit DTFEED, or no TEMPERATURE and no
        /// ADIABATIC, attaches DTFEED, which defaults to 0. Otherwise TEMPERATURE is attached when
        /// given. With ADIABATIC and no TEMPERATURE neither is attached. With no operation keywords
        /// at all, a DTFEED of 0 is attached.
        /// </summary>
        private void ConvertOperationData(HYSYSObjects.HYSYSEquilibriumReactor EquilibriumReactor)
        {
            if (IsDTFEEDSet || (!IsDTFEEDSet && Operation.TEMPERATURE == null && !Operation.ISADIABATIC))
            {
                EquilibriumReactor.AttachedDTFEED = UnitConverter.GetHysysValue(UnitClassEnum.Delta_T, Operation.DTFEED);
            }
            else if (Operation.TEMPERATURE != null)
            {
                EquilibriumReactor.AttachedTemperature = UnitConverter.GetHysysValue(UnitClassEnum.Temperature, Operation.TEMPERATURE);
            }

            // Duty is written when it was given or when the unit is adiabatic. Adiabatic without
            // DUTY writes the default of 0.
            if(IsDUTYSet || Operation.ISADIABATIC)
            {
                EquilibriumReactor.Duty = UnitConverter.GetHysysValue(UnitClassEnum.Power, Operation.DUTY);
            }

            // TMAX and TMIN are only reported as not converted. Their default values are never
            // written.
            if(IsTMAXSet)
            {
                EquilibriumReactor.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "TMAX"));
            }
            if (IsTMINSet)
            {
                EquilibriumReactor.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "TMIN"));
            }

            // DP takes precedence: pressure is attached only when no DP was given with '=' and
            // PRESSURE is non-null.
            if (IsDPSet)
            {
                EquilibriumReactor.DP = UnitConverter.GetHysysValue(UnitClassEnum.Delta_P, Operation.DP);
            }
            else
            {
                if (Operation.PRESSURE != null)
                {
                    EquilibriumReactor.AttachedPressure = UnitConverter.GetHysysValue(UnitClassEnum.Pressure, Operation.PRESSURE);
                }
            }
        }

        /// <summary>
        /// Every RXCALC option given only adds a not-converted note. MODEL is still read directly
        /// by ConvertReactionsData.
        /// </summary>
        private void ConvertRxcalcData(HYSYSObjects.HYSYSEquilibriumReactor EquilibriumReactor)
        {
            if (IsMODELSet)
            {
                EquilibriumReactor.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "MODEL"));
            }
            if(IsNOHBALANCESet)
            {
                EquilibriumReactor.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "NOHBALANCE"));
            }
            if (!string.IsNullOrEmpty(Rxcalc.XOPTION))
            {
                EquilibriumReactor.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "XOPTION"));
            }

            if (!string.IsNullOrEmpty(Rxcalc.REFS))
            {
                EquilibriumReactor.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "REFS"));
            }
        }

        /// <summary>
        /// The set name joins UID, "Equil" and RXSET with underscores. For example, UID R1 and
        /// "rxset = shift" give "R1_Equil_shift". An empty RXSET leaves ReactionSet unchanged.
        /// </summary>
        private void ConvertRxstoicData(HYSYSObjects.HYSYSEquilibriumReactor EquilibriumReactor)
        {
            if (!string.IsNullOrEmpty(Rxstoic.RXSET))
            {
                EquilibriumReactor.ReactionSet = new HYSYSObjects.HYSYSReactionSet(UID + "_" +"Equil" +"_" + Rxstoic.RXSET);
            }
        }

        /// <summary>
        /// For STOIC, reactions are built from the global "ReactionData" entry in g_Map. Without
        /// that entry, nothing is built. SHIFT and METHANATION create their own set. In every case
        /// EquilibriumReactor.ReactionSet is appended to ObjCollection at the end.
        /// </summary>
        private void ConvertReactionsData(HYSYSObjects.HYSYSEquilibriumReactor EquilibriumReactor, List<HYSYSObjects.HYSYSBaseObject> ObjCollection)
        {
            if(Rxcalc.MODEL == RXModelType.STOIC)
            {
                if (P2BaseObject.g_Map.ContainsKey("ReactionData"))
                {
                    P2ReactionData rxData = (P2ReactionData)P2BaseObject.g_Map["ReactionData"];

                    if(Reactions.Count != 0)
                    {
                        //only when the reaction number is not zero, we can create the reactionset
                        foreach (var reaction in Reactions)
                        {
                            // The name is UID, RXSET and RXID joined by underscores, with RXSET
                            // empty when there is no RXSTOIC line. For example "R1_shift_S".
                            string rxname = UID + "_" + (Rxstoic != null ? Rxstoic.RXSET : string.Empty) + "_" + reaction.RXID;
                            try
                            {
                                // The base reaction comes from the reaction data, looked up by
                                // RXSET and then by RXID. Any exception while building one
                                // reaction is logged as a warning with rxname, and the loop
                                // continues with the next reaction.
                                HYSYSObjects.HYSYSEquilibriumReaction newRx = rxData.CreateHYSYSEquilibriumRX(rxname, rxData.P2RXSetsDic[Rxstoic.RXSET].P2RXsDic[reaction.RXID]);
                                //all above is create a reactionset and some reactions
                                EquilibriumReactor.ReactionSet.HYSYSReactions.Add(newRx);

                                // Only non-zero factors override the values
                                // CreateHYSYSEquilibriumRX produced, because 0 is REACTION's "not
                                // given" value.
                                if (reaction.A != 0)
                                {
                                    newRx.KeqParams.A = reaction.A;
                                }
                                if (reaction.B != 0)
                                {
                                    newRx.KeqParams.B = reaction.B;
                                }
                                if (reaction.C != 0)
                                {
                                    newRx.KeqParams.C = reaction.C;
                                }
                                if (reaction.D != 0)
                                {
                                    newRx.KeqParams.D = reaction.D;
                                }
                                if (reaction.E != 0)
                                {
                                    newRx.KeqParams.E = reaction.E;
                                }
                                if (reaction.F != 0)
                                {
                                    newRx.KeqParams.F = reaction.F;
                                }
                                if (reaction.G != 0)
                                {
                                    newRx.KeqParams.G = reaction.G;
                                }
                                if (reaction.H != 0)
                                {
                                    newRx.KeqParams.H = reaction.H;
                                }
                                // A BASECOMPONENT of 0 means not given. Any other index is mapped
                                // through P2Component.GetHYSYSCompName.
                                if (reaction.BASECOMPONENT != 0)
                                {
                                    newRx.BaseComponent = P2Component.GetHYSYSCompName(reaction.BASECOMPONENT);
                                }
                                if (reaction.DT != null)
                                {
                                    newRx.DT = UnitConverter.GetHysysValue(UnitClassEnum.Delta_T, reaction.DT);
                                }
                                if (reaction.C0 != null)
                                {
                                    newRx.C0 = reaction.C0.Value;
                                }
                                if (reaction.C1 != null)
                                {
                                    newRx.C1 = reaction.C1.Value;
                                }
                                if (reaction.C2 != null)
                                {
                                    newRx.C2 = reaction.C2.Value;
                                }

                                
                                // Only the exact strings "V" and "L" change the phase. Any other
                                // PHASE text leaves the phase as CreateHYSYSEquilibriumRX set it.
                                if(!string.IsNullOrEmpty(Operation.PHASE))//target phase of the equation
                                {
                                    if(Operation.PHASE == "V")
                                    {
                                        newRx.Phase = HYSYSObjects.EquilibriumReactionPhase.Vapour;
                                    }
                                    else if(Operation.PHASE == "L")
                                    {
                                        newRx.Phase = HYSYSObjects.EquilibriumReactionPhase.Liquid;
                                    }
                                }
                            }
                            catch (Exception)
                            {
                                DebugPrint.OutputDebugString(DebugLevel.Warning, WarningLevel.Low, string.Format(P2Globalization.GetString("BuildHYSYSRxnFailed"), UID, rxname));
                            }

                        }
                    }
                }
            }
            else if(Rxcalc.MODEL == RXModelType.SHIFT || Rxcalc.MODEL == RXModelType.METHANATION)
            {
                // For these models the set is named by UID and the model's enum name, for example
                // "R1_Equil_SHIFT". It replaces any set that ConvertRxstoicData created.
                EquilibriumReactor.ReactionSet = new HYSYSObjects.HYSYSReactionSet(UID + "_" + "Equil" + "_" + Rxcalc.MODEL.ToString());
                if (Reactions != null && Reactions.Count != 0)
                {
                    //only when the reaction number is not zero, we can create the reactionset
                    foreach (var reaction in Reactions)
                    {
                        try
                        {
                            HYSYSObjects.HYSYSEquilibriumReaction newRx = new HYSYSObjects.HYSYSEquilibriumReaction();
                            // Each reaction is built from scratch rather than looked up. Its ID is
                            // RXID followed by "_" and UID.
                            newRx.ID = reaction.RXID + "_" + UID;
                            
                            EquilibriumReactor.ReactionSet.HYSYSReactions.Add(newRx);

                            if (reaction.A != 0)
                            {
                                newRx.KeqParams.A = reaction.A;
                            }
                            if (reaction.B != 0)
                            {
                                newRx.KeqParams.B = reaction.B;
                            }
                            if (reaction.C != 0)
                            {
                                newRx.KeqParams.C = reaction.C;
                            }
                            if (reaction.D != 0)
                            {
                                newRx.KeqParams.D = reaction.D;
                            }
                            if (reaction.E != 0)
                            {
                                newRx.KeqParams.E = reaction.E;
                            }
                            if (reaction.F != 0)
                            {
                                newRx.KeqParams.F = reaction.F;
                            }
                            if (reaction.G != 0)
                            {
                                newRx.KeqParams.G = reaction.G;
                            }
                            if (reaction.H != 0)
                            {
                                newRx.KeqParams.H = reaction.H;
                            }
                            if (reaction.DT != null)
                            {
                                newRx.DT = UnitConverter.GetHysysValue(UnitClassEnum.Delta_T, reaction.DT);
                            }
                            if (reaction.C0 != null)
                            {
                                newRx.C0 = reaction.C0.Value;
                            }
                            if (reaction.C1 != null)
                            {
                                newRx.C1 = reaction.C1.Value;
                            }
                            if (reaction.C2 != null)
                            {
                                newRx.C2 = reaction.C2.Value;
                            }                    
                          
                            // The phase is always Vapour for these models, whatever
                            // Operation.PHASE holds.
                            newRx.Phase = HYSYSObjects.EquilibriumReactionPhase.Vapour;
                    
                        }
                        catch (Exception)
                        {
                            DebugPrint.OutputDebugString(DebugLevel.Warning, WarningLevel.Low, string.Format(P2Globalization.GetString("BuildHYSYSRxnFailed"), UID, reaction.RXID));
                        }

                    }
                }
                else
                {
                    // With no REACTION lines, the set still gets one reaction whose ID is the
                    // model name, for example "METHANATION".
                    HYSYSObjects.HYSYSEquilibriumReaction newRx = new HYSYSObjects.HYSYSEquilibriumReaction();
                    newRx.ID = Rxcalc.MODEL.ToString();                   
                    EquilibriumReactor.ReactionSet.HYSYSReactions.Add(newRx);
                }

            }
            ObjCollection.Add(EquilibriumReactor.ReactionSet);
        }

        /// <summary>
        /// this parameters's value can be symbol
        /// </summary>
        public class OPERATION : PropertyItem
        {
            /// <summary>
            /// The defaults stand in for keywords that were not given: ISOTHERMAL true; DTFEED,
            /// DUTY and DP 0 with an empty unit; TMAX 3000 and TMIN 1, both in K. TEMPERATURE and
            /// PRESSURE stay null unless parsed, and that null is what ConvertOperationData and the
            /// multiple-feed test check.
            /// </summary>
            private bool _ISOTHERMAL = true;
            public bool ISOTHERMAL
            {
                get { return _ISOTHERMAL; }
                set { _ISOTHERMAL = value; }
            }
          
            private Common.DoubleValue _DTFEED = new Common.DoubleValue("", 0);
            public Common.DoubleValue DTFEED
            {
                get { return _DTFEED; }
                set { _DTFEED = value; }
            }
          
            public Common.DoubleValue TEMPERATURE { get; set; }
          
            public bool ISADIABATIC { get; set; }
            
            private Common.DoubleValue _DUTY = new Common.DoubleValue("", 0);
            public Common.DoubleValue DUTY
            {
                get { return _DUTY; }
                set { _DUTY = value; }
            }
            
            private Common.DoubleValue _TMAX = new Common.DoubleValue("K", 3000);
            public Common.DoubleValue TMAX
            {
                get { return _TMAX; }
                set { _TMAX = value; }
            }
                      
            private Common.DoubleValue _TMIN = new Common.DoubleValue("K", 1);
            public Common.DoubleValue TMIN
            {
                get { return _TMIN; }
                set { _TMIN = value; }
            }
         
            public string PHASE { get; set; }

            private Common.DoubleValue _DP = new Common.DoubleValue("", 0);
            public Common.DoubleValue DP
            {
                get { return _DP; }
                set { _DP = value; }
            }
                       
            public Common.DoubleValue PRESSURE { get; set; }
        }

        public class RXCALC : PropertyItem
        {
            /// <summary>
            /// With MODEL defaulting to STOIC, a block without an RXCALC line follows the STOIC
            /// branch of ConvertReactionsData.
            /// </summary>
            private RXModelType _MODEL = RXModelType.STOIC;
            public RXModelType MODEL
            {
                get { return _MODEL; }
                set { _MODEL = value; }
            }
           
            public bool NOHBALANCE { get; set; }
           
            public string XOPTION { get; set; }
            
            public string REFS { get; set; }
        }

        public class PRINT : PropertyItem
        {
            public string PATH { get; set; }
        }

        public class RXSTOIC : PropertyItem
        {
            public string RXSET { get; set; }
        }

        /// <summary>
        /// 为什么需要新定义一个REACTION类，因为有些关键字会重复而不能用统一的类型
        /// </summary>
        public class REACTION : PropertyItem
        {
            /// <summary>
            /// RXID is the reaction's key and name part. BASECOMPONENT and A through H use 0 for
            /// "not given", while DT, C0, C1 and C2 use null. ConvertReactionsData copies a field
            /// only when it differs from that value.
            /// </summary>
            public string RXID { get; set; }
            public int BASECOMPONENT { get; set; }
            //I think it's necessary to be compatible with Double type now, the reason is getting the value of these property need a acceptable default value
            public double A { get; set; }
            public double B { get; set; }
            public double C { get; set; }
            public double D { get; set; }
            public double E { get; set; }
            public double F { get; set; }
            public double G { get; set; }
            public double H { get; set; }

            public DoubleValue DT { get; set; }
            public DoubleValue C0 { get; set; }
            public DoubleValue C1 { get; set; }
            public DoubleValue C2 { get; set; }
        }

        /// <summary>
        /// ENUM RXMODELTYPE，根据ASPEN Plus User Guide Volume1 Chapter 10.2.2.3 Defining chemical reactions for EQUILIBRIUM模型相关信息添加
        /// </summary>
        public enum RXModelType
        {
            /// <summary>
            /// These values are compared in ConvertReactionsData and Convert2HYSYSObj. Their
            /// ToString names form reaction set names and default reaction IDs.
            /// </summary>
            STOIC=0,
            SHIFT=1,
            METHANATION=2
        }
    }
}
