/*
 * Reads one conversion reactor block of keyword lines into typed settings, then builds the
 * matching HYSYS-side objects from those settings. The constructor runs SetValue, which walks each
 * child line and dispatches on its leading keyword. SetValue fills Operation, Rxcalc, Print,
 * Rxstoic, Reactions and the inherited feed, product, define and method fields, and records
 * explicit settings in the Is...Set flags; the finished object is then registered in g_Map.
 * Convert2HYSYSObj later reads those fields through the Convert...Data helpers and returns the
 * reactor first, followed by any reaction set, mixers and separator it needed. Keywords with no
 * counterpart become conversion notes rather than values.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using Common;
using HYSYSObjects;

namespace P2Objects
{
    /// <summary>
    /// Parsing and registration both happen in the constructor, so an instance is ready for
    /// Convert2HYSYSObj as soon as it is constructed.
    /// </summary>
    class P2ConversionReactor : P2UnitOperationBase
    {
        #region PROPERTY

        /// <summary>
        /// Created in the constructor and replaced by each OPERATION line, so it is never null
        /// after construction.
        /// </summary>
        public OPERATION Operation { get; set; }

        /// <summary>
        /// Created in the constructor and replaced by each RXCALC line; Convert2HYSYSObj and
        /// ConvertReactionsData read its MODEL without a null check.
        /// </summary>
        public RXCALC Rxcalc { get; set; }

        /// <summary>
        /// Null unless a PRINT line is read.
        /// </summary>
        public PRINT Print { get; set; }

        /// <summary>
        /// Null unless an RXSTOIC line is read; its RXSET names the reaction set.
        /// </summary>
        public RXSTOIC Rxstoic { get; set; }

        /// <summary>
        /// Null until the first REACTION line is read.
        /// </summary>
        public List<REACTION> Reactions { get; set; }

        /// <summary>
        /// The Is...Set flags record keywords given explicitly with '=' (NOHBALANCE may be bare).
        /// The Convert...Data helpers use them to choose a specification or to add a not-converted
        /// note.
        /// </summary>
        public bool IsDTFEEDSet { get; set; }

        public bool IsDUTYSet { get; set; }

        public bool IsTMAXSet { get; set; }

        public bool IsTMINSet { get; set; }

        public bool IsDPSet { get; set; }

        public bool IsMODELSet { get; set; }

        public bool IsCBASISSet { get; set; }

        public bool IsNOHBALANCESet { get; set; }

        public bool IsXOPTIONSet { get; set; }

        /// <summary>
        /// The IsOnly...Product flags, IsLSpecified, IsVSpecified and SingleProduct are set by
        /// Convert2HYSYSObj while it lays out the product streams, not by parsing.
        /// </summary>
        public bool IsOnlyVProduct { get; set; }

        public bool IsOnlyLProduct { get; set; }

        public bool IsLSpecified { get; set; }

        public bool IsVSpecified { get; set; }

        public bool IsOnlyWProduct { get; set; }

        public string SingleProduct { get; set; }

        #endregion

        /// <summary>
        /// Operation and Rxcalc are created before parsing so that both exist even when the block
        /// lacks their keywords.
        /// </summary>
        public P2ConversionReactor(P2BaseObject obj)
        {
            // Any exception from parsing is logged as a warning, such as a non-numeric value in a
            // BASE or CONVERSION line. Registration follows SetValue, so a block that fails is
            // left out of g_Map, while the partly filled object is still constructed.
            try
            {
                this.Operation = new OPERATION();
                this.Rxcalc = new RXCALC();

                SetValue(obj);

                g_Map.Add(Common.CUnitOperation.CONVERSIONREACTOR + this.UID, (P2BaseObject)this);
            }
            catch(Exception)
            {
                Common.DebugPrint.OutputDebugString(DebugLevel.Warn,WarningLevel.H,
                    string.Format(P2Globalization.GetString("ParseUO"), "CONVERSION REACTOR", this.UID));
            }

        }

        /// <summary>
        /// Each child line is matched against the keywords in turn by upper-cased prefix, and only
        /// the first matching branch runs. A line matching none is kept only in P2Paragraphy. The
        /// OPERATION, RXCALC and DEFINE values are upper-cased before splitting; other values keep
        /// their case.
        /// </summary>
        private void SetValue(P2BaseObject obj)
        {
            // The block's own line, after RemoveHead, goes to SetHeadData before any child is
            // read.
            string headName = ParseUtilty.RemoveHead(obj.Name, ' ');
            SetHeadData(headName);
            // P2Paragraphy accumulates the raw text of the block and of every child, one per line;
            // Convert2HYSYSObj attaches it as the reactor's first conversion note.
            P2Paragraphy = obj.ToString() + "\n";
            foreach (var child in obj.Children)
            {
                P2Paragraphy = P2Paragraphy + child.ToString() + "\n";
                string txtContent = string.Empty;

                #region FEED
                if (child.Name.ToUpper().StartsWith(Common.CUnitOperation.FEED))
                {
                    // A fresh list is made each time, so a second FEED line replaces the first
                    // rather than adding to it.
                    this.FEED = new List<string>();
                    txtContent = ParseUtilty.RemoveHead(child.Name, ' ');
                    this.AddedPropertyList.Add(Common.CUnitOperation.FEED);
                    // The text is split with CutByComma and each piece again with CutBySpace;
                    // every resulting token becomes one feed.
                    foreach (var item in ParseUtilty.CutByComma(txtContent))
                    {
                        string[] feedArry = ParseUtilty.CutBySpace(item.ToString());
                        if (feedArry.Length > 0)
                        {
                            for (int i = 0; i < feedArry.Length; i++)
                            {
                                string tmp = feedArry[i];
                                // Each token goes through NameHelper.NotesName and then
                                // ConvertName, and only the converted name enters FEED.
                                NameHelper.NotesName(tmp,true);
                                tmp = NameHelper.ConvertName(tmp, true);                          
                                this.FEED.Add(tmp);
                            }                         
                        }     
                    }
                }
                #endregion
                #region PRODUCT
                else if (child.Name.ToUpper().StartsWith(Common.CUnitOperation.PRODUCT))
                {
                    txtContent = ParseUtilty.RemoveHead(child.Name, ' ');
                    this.AddedPropertyList.Add(Common.CUnitOperation.PRODUCT);
                    // Parsing of the product text is left to Product. Convert2HYSYSObj later walks
                    // its AddedPropertyList and maps the keys V, L, M, W and S to reactor outlets.
                    this.PRODUCT = new Product(txtContent);
                }
                #endregion
                #region OPERATION
                else if (child.Name.ToUpper().StartsWith(Common.CUnitOperation.OPERATION))
                {
                    txtContent = ParseUtilty.RemoveHead(child.Name, ' ');
                    this.AddedPropertyList.Add(Common.CUnitOperation.OPERATION);
                    // A new OPERATION resets every field to the class defaults, so only the values
                    // on the latest OPERATION line survive.
                    Operation = new OPERATION();
                    // GetPropertySplit receives the recognised keywords and the upper-cased text;
                    // the Content of each resulting pair is tested below.
                    List<PropertyPair> propertyList =
                        ParseUtilty.GetPropertySplit(new List<string>() { 
                                CUnitOperation.ISOTHERMAL,
                                CUnitOperation.DTFEED,
                                CUnitOperation.TEMPERATURE,
                                CUnitOperation.ADIABATIC, 
                                CUnitOperation.DUTY,
                                CUnitOperation.TMAX, 
                                CUnitOperation.TMIN, 
                                CUnitOperation.DLTAPRESSURE, 
                                CUnitOperation.PRESSURE,
                                CUnitOperation.PHASE },
                          txtContent.ToUpper());
                    List<string> propertyContentList = new List<string>();
                    foreach (PropertyPair p in propertyList)
                    {
                        propertyContentList.Add(p.Content);
                    }
                    string[] propertyArray = propertyContentList.ToArray();
                    for (int i = 0; i < propertyArray.Length; i++)
                    {
                        propertyArray[i] = propertyArray[i].Trim().ToUpper();

                        // Tests are prefix matches and the first one that fits wins, so the order
                        // of the branches decides which keyword claims a token that starts with
                        // more than one of them. DTFEED, DUTY, TMAX, TMIN and the delta-pressure
                        // keyword count only with an '='. TEMPERATURE, PRESSURE and PHASE are read
                        // without that check.
                        if (propertyArray[i].StartsWith(Common.CUnitOperation.ISOTHERMAL))
                        {
                            // ISOTHERMAL already defaults to true in OPERATION, so this branch
                            // leaves a fresh instance unchanged.
                            Operation.ISOTHERMAL = true;
                        }
                        else if (propertyArray[i].StartsWith(Common.CUnitOperation.DTFEED) && propertyArray[i].Contains("="))
                        {
                            IsDTFEEDSet = true;
                            Operation.DTFEED = ParseUtilty.GetDoubleValue(propertyArray[i]);
                        }
                        else if (propertyArray[i].StartsWith(Common.CUnitOperation.TEMPERATURE))
                        {
                            // TEMPERATURE stays null unless it is given; ConvertOperationData uses
                            // that to choose between a feed temperature difference and a fixed
                            // temperature.
                            Operation.TEMPERATURE = ParseUtilty.GetDoubleValue(propertyArray[i]);

                        }
                        else if (propertyArray[i].StartsWith(Common.CUnitOperation.ADIABATIC))
                        {
                            // ADIABATIC makes ConvertOperationData send a duty even when no DUTY
                            // was given, using the zero default.
                            Operation.ISADIABATIC = true;
                        }
                        else if (propertyArray[i].StartsWith(Common.CUnitOperation.DUTY) && propertyArray[i].Contains("="))
                        {
                            IsDUTYSet = true;
                            Operation.DUTY = ParseUtilty.GetDoubleValue(propertyArray[i]);
                        }
                        else if (propertyArray[i].StartsWith(Common.CUnitOperation.TMAX) && propertyArray[i].Contains("="))
                        {
                            IsTMAXSet = true;
                            Operation.TMAX = ParseUtilty.GetDoubleValue(propertyArray[i]);
                        }
                        else if (propertyArray[i].StartsWith(Common.CUnitOperation.TMIN) && propertyArray[i].Contains("="))
                        {
                            IsTMINSet = true;
                            Operation.TMIN = ParseUtilty.GetDoubleValue(propertyArray[i]);
                        }
                        else if (propertyArray[i].StartsWith(Common.CUnitOperation.DLTAPRESSURE) && propertyArray[i].Contains("="))
                        {
                            IsDPSet = true;
                            Operation.DP = ParseUtilty.GetDoubleValue(propertyArray[i]);
                        }
                        else if (propertyArray[i].StartsWith(Common.CUnitOperation.PRESSURE))
                        {
                            // PRESSURE is sent only when no delta pressure was given.
                            Operation.PRESSURE = ParseUtilty.GetDoubleValue(propertyArray[i]);
                        }
                        else if (propertyArray[i].StartsWith(Common.CUnitOperation.PHASE))
                        {
                            // Phase is later compared with 'V' and 'L'; any other value maps to
                            // the overall phase for STOIC reactions.
                            Operation.Phase = ParseUtilty.GetStringValue(propertyArray[i]);
                        }
                    }
                }
                #endregion
                #region RXCALC
                else if (child.Name.ToUpper().StartsWith(Common.CUnitOperation.RXCALC))
                {
                    txtContent = ParseUtilty.RemoveHead(child.Name, ' ');
                    this.AddedPropertyList.Add(Common.CUnitOperation.RXCALC);
                    // As with OPERATION, a new RXCALC resets MODEL to STOIC, CBASIS to FEED and
                    // XOPTION to 'STOP' before this line's values apply.
                    Rxcalc = new RXCALC();
                    List<PropertyPair> propertyList =
                       ParseUtilty.GetPropertySplit(new List<string>() { 
                                CUnitOperation.MODEL,
                                CUnitOperation.CBASIS, 
                                CUnitOperation.NOHBALANCE,
                                CUnitOperation.XOPTION }, 
                          txtContent.ToUpper());
                    List<string> propertyContentList = new List<string>();
                    foreach (PropertyPair p in propertyList)
                    {
                        propertyContentList.Add(p.Content);
                    }
                    string[] propertyArray = propertyContentList.ToArray();
                    for (int i = 0; i < propertyArray.Length; i++)
                    {
                        propertyArray[i] = propertyArray[i].Trim().ToUpper();
                        // Unlike the OPERATION loop these are separate ifs, so each token is
                        // tested against every keyword.
                        if (propertyArray[i].StartsWith(Common.CUnitOperation.MODEL) && propertyArray[i].Contains("="))
                        {
                            IsMODELSet = true;
                            // A MODEL value other than the three names sets IsMODELSet but leaves
                            // MODEL at its STOIC default.
                            if (ParseUtilty.GetStringValue(propertyArray[i]) == "STOIC")
                            {
                                Rxcalc.MODEL = RXModelType.STOIC;
                            }
                            else if (ParseUtilty.GetStringValue(propertyArray[i]) == "SHIFT")
                            {
                                Rxcalc.MODEL = RXModelType.SHIFT;
                            }
                            else if (ParseUtilty.GetStringValue(propertyArray[i]) == "METHANATION")
                            {
                                Rxcalc.MODEL = RXModelType.METHANATION;
                            }
                        }
                        if (propertyArray[i].StartsWith(Common.CUnitOperation.CBASIS) && propertyArray[i].Contains("="))
                        {
                            IsCBASISSet = true;
                            // An unknown CBASIS value likewise keeps the FEED default.
                            if (ParseUtilty.GetStringValue(propertyArray[i]) == "FEED")
                            {
                                Rxcalc.CBASIS = CBASIS.FEED;
                            }
                            else if (ParseUtilty.GetStringValue(propertyArray[i]) == "REACTION")
                            {
                                Rxcalc.CBASIS = CBASIS.REACTION;
                            }
                        }
                        // NOHBALANCE is a bare flag and needs no '='.
                        if (propertyArray[i].StartsWith(Common.CUnitOperation.NOHBALANCE))
                        {
                            IsNOHBALANCESet = true;
                            Rxcalc.NOHBALANCE = true;
                        }

                        // All four RXCALC values are stored, but ConvertRxcalcData only turns
                        // their flags into not-converted notes. MODEL alone changes the output,
                        // through ConvertReactionsData.
                        if (propertyArray[i].StartsWith(Common.CUnitOperation.XOPTION) && propertyArray[i].Contains("="))
                        {
                            IsXOPTIONSet = true;
                            Rxcalc.XOPTION = ParseUtilty.GetStringValue(propertyArray[i]);
                        }
                    }
                }
                #endregion
                #region PRINT
                else if (child.Name.ToUpper().StartsWith(Common.CUnitOperation.PRINT))
                {
                    txtContent = ParseUtilty.RemoveHead(child.Name, ' ');
                    this.AddedPropertyList.Add(Common.CUnitOperation.PRINT);
                    Print = new PRINT();

                    // Only the path is kept; Convert2HYSYSObj reports PRINT as not converted.
                    Print.PATH = ParseUtilty.GetStringValue(txtContent);
                }
                #endregion
                #region RXSTOIC
                else if (child.Name.ToUpper().StartsWith(Common.CUnitOperation.RXSTOIC))
                {
                    txtContent = ParseUtilty.RemoveHead(child.Name, ' ');
                    this.AddedPropertyList.Add(Common.CUnitOperation.RXSTOIC);
                    Rxstoic = new RXSTOIC();

                    // RXSET names the reaction set; ConvertRxstoicData and the STOIC branch of
                    // ConvertReactionsData both use it.
                    Rxstoic.RXSET = ParseUtilty.GetStringValue(txtContent);
                }
                #endregion
                #region REACTIONS
                else if (child.Name.ToUpper().StartsWith(Common.CUnitOperation.REACTION))
                {
                    // Each REACTION line starts a new REACTION whose own children hold BASE and
                    // CONVERSION lines; isCOSetToZero decides whether it is kept.
                    bool isCOSetToZero = false;
                    this.AddedPropertyList.Add(Common.CUnitOperation.REACTION);
                    REACTION reaction = new REACTION();
                    reaction.RXID = ParseUtilty.RemoveHead(child.Name, ' ');
                    foreach (P2BaseObject son in child.Children)
                    {
                        if (son.Name.ToUpper().StartsWith(Common.CUnitOperation.BASE))
                        {
                            string[] tmparry = ParseUtilty.CutBySpaceOrComma(ParseUtilty.RemoveHead(son.Name, ' '));
                            for (int i = 0; i < tmparry.Length; i++)
                            {
                                if (tmparry[i].StartsWith(Common.CUnitOperation.COMPONENT))
                                {
                                    reaction.BASECOMPONENT = Convert.ToInt16(ParseUtilty.GetStringValue(tmparry[i]));
                                }
                                else if (tmparry[i].StartsWith("HEAT"))
                                {
                                    reaction.BASEHEAT = Convert.ToDouble(ParseUtilty.GetStringValue(tmparry[i]));
                                }
                            }
                        }
                        if (son.Name.ToUpper().StartsWith(Common.CUnitOperation.CONVERSION))
                        {
                            // Up to three conversion coefficients follow. They are compared as
                            // text, so only a literal '0' counts as zero and '0.0' does not.
                            string[] tmparry = ParseUtilty.CutBySpaceOrComma(ParseUtilty.RemoveHead(son.Name, ' '));
                            if (tmparry.Length >= 1)
                            {
                                // A first value written as '0' marks the reaction to be dropped
                                // whatever follows. With 'CONVERSION 0 0.5', C1 still becomes 0.5,
                                // but the flag set here keeps the reaction out of Reactions. A
                                // non-zero first value becomes C0.
                                if (tmparry[0].Equals("0"))
                                {
                                    isCOSetToZero = true;
                                }
                                else
                                {
                                    reaction.C0 = new DoubleValue();
                                    reaction.C0.Value = Convert.ToDouble(tmparry[0]);
                                }
                            }
                            if (tmparry.Length >= 2)
                            {
                                // The second and third checks only repeat the all-zero test, so
                                // they can raise the flag but never clear it.
                                if (tmparry[0].Equals("0") && tmparry[1].Equals("0"))
                                {
                                    isCOSetToZero = true;
                                }
                                else
                                {
                                    reaction.C1 = new DoubleValue();
                                    reaction.C1.Value = Convert.ToDouble(tmparry[1]);
                                }
                            }
                            // C2 is read only when exactly three values are present; with four or
                            // more, C0 and C1 are set and the rest are ignored.
                            if (tmparry.Length == 3)
                            {
                                if (tmparry[0].Equals("0") && tmparry[1].Equals("0") && tmparry[2].Equals("0"))
                                {
                                    isCOSetToZero = true;
                                }
                                else
                                {
                                    reaction.C2 = new DoubleValue();
                                    reaction.C2.Value = Convert.ToDouble(tmparry[2]);
                                }
                            }
                        }
                    }
                    // The list is created on the first REACTION line even when that reaction is
                    // dropped, so a non-null but empty list is possible. Convert2HYSYSObj treats
                    // any non-null list as a reason to convert reactions.
                    if (Reactions == null)
                    {
                        Reactions = new List<REACTION>();
                    }
                    if (!isCOSetToZero)
                    {
                        Reactions.Add(reaction);
                    }
                }
                #endregion
                #region DEFINE
                else if (child.Name.ToUpper().StartsWith(Common.CUnitOperation.DEFINE))
                {
                    // DEFINE text is upper-cased in full and handed to DEFINE together with the
                    // unit label and UID; Convert2HYSYSObj passes the collected defines on to the
                    // reactor.
                    txtContent = ParseUtilty.RemoveHead(child.Name.ToUpper(), ' ');
                    DEFINE define = new DEFINE(txtContent, "CONVERSION REACTOR", UID);
                    this.GlobalDefine.Add(define);
                }
                #endregion
                #region METHOD
                else if (child.Name.ToUpper().StartsWith(Common.CThermo.METHOD))
                {
                    txtContent = ParseUtilty.RemoveHead(child.Name, ' ');
                    this.AddedPropertyList.Add(Common.CThermo.METHOD);
                    // The method name is stored in the inherited METHOD field.
                    METHOD = ParseUtilty.GetStringValue(txtContent.Trim());
                }
                #endregion
            }
        }

        /// <summary>
        /// Builds the reactor and applies the operation, calculation, print and stoichiometry
        /// settings. It then adds reactions, feeds and products, and finally resolves stream
        /// creation over everything collected. ConvertRxstoicData must run before
        /// ConvertReactionsData because the STOIC branch adds reactions to the set the former
        /// creates.
        /// </summary>
        public override HYSYSObjects.HYSYSBaseObject[] Convert2HYSYSObj()
        {
            //装载数据
            HYSYSConversionReactor ConversionReactor = new HYSYSConversionReactor();
            ConversionReactor.UID = this.UID;
            ConversionReactor.Name = this.Name;
            Dictionary<string, string> produceDic = new Dictionary<string, string>();
            List<HYSYSBaseObject> objCollection = new List<HYSYSBaseObject>();
            // The reactor is always the first element. Each SetCreateStreams call below receives
            // the list as it stands at that moment, and the reactor's own call comes last.
            objCollection.Add(ConversionReactor);
            ConversionReactor.ConvertNotes.Add(this.P2Paragraphy);

            if (Operation != null)
            {
                ConvertOperationData(ConversionReactor);
            }

            #region Rxcalc
            if (Rxcalc != null)
            {
                ConvertRxcalcData(ConversionReactor);
            }
            #endregion
            #region Printt

            if (Print != null)
            {
                ConversionReactor.ConvertNotes.Add(String.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "PRINT"));
            }
            #endregion
            #region RXSTOIC
            if (Rxstoic != null)
            {
                ConvertRxstoicData(ConversionReactor);
            }
            #endregion
            #region REACTION
            // Reactions are converted when REACTION lines were read, or when the model is SHIFT or
            // METHANATION, which get a reaction set even without explicit reactions. A STOIC block
            // with no REACTION lines gets none here.
            if (Reactions != null || Rxcalc.MODEL == RXModelType.SHIFT || Rxcalc.MODEL == RXModelType.METHANATION)
            {
                ConvertReactionsData(ConversionReactor, objCollection);
            }
            #endregion
            #region Main
            if (this.FEED != null)
            {
                for (int i = 0; i < FEED.Count; i++)
                {
                    // Feed names are copied as reactor inlets in parsed order.
                    ConversionReactor.InletStreams.Add(this.FEED[i]);
                }
            }

            // The feed mixer is added under the same condition that makes ConvertOperationData use
            // DTFEED. A block with a fixed temperature or an adiabatic setting therefore gets no
            // mixer here.
            if (this.IsMultipleFeed)
            {
                //判断是否设置了DTFEED或 都没有设置  不满足条件就增加综合，这个主次只有返回顺序不同
                if (this.IsDTFEEDSet || (!Operation.ISADIABATIC && Operation.TEMPERATURE == null))
                {
                    // HandleMultipleFeedToMixer works on the reactor's inlet list filled above; a
                    // returned mixer takes the reactor's fluid package when it has one.
                    HYSYSMixer ComponentMixer = HYSYSObjectHelper.HandleMultipleFeedToMixer(ConversionReactor);
                    if (ComponentMixer != null)
                    {
                        objCollection.Add(ComponentMixer);
                        if (!string.IsNullOrEmpty(ConversionReactor.FluidPackage))
                        {
                            ComponentMixer.FluidPackage = ConversionReactor.FluidPackage;
                        }
                        ComponentMixer.SetCreateStreams(objCollection);
                    }
                }
            }



            if (PRODUCT != null)
            {
                foreach (string pname in PRODUCT.AddedPropertyList)
                {
                    // Each product key adds its stream as a reactor outlet and fills the matching
                    // phase slot; keys other than V, L, M, W and S become outlets without a slot.
                    ConversionReactor.OutletStreams.Add(PRODUCT.GetProperty(pname).ToString());

                    produceDic.Add(pname, PRODUCT.GetProperty(pname).ToString());
                    if (pname == "V")
                    {
                        ConversionReactor.V = PRODUCT.GetProperty(pname).ToString();
                    }
                    else if (pname == "L")
                    {
                        ConversionReactor.L = PRODUCT.GetProperty(pname).ToString();
                    }
                    else if (pname == "M")
                    {
                        ConversionReactor.M = PRODUCT.GetProperty(pname).ToString();
                    }
                    else if (pname == "W")
                    {
                        ConversionReactor.W = PRODUCT.GetProperty(pname).ToString();
                    }
                    else if (pname == "S")
                    {
                        ConversionReactor.S = PRODUCT.GetProperty(pname).ToString();
                    }
                }

                // The single-product flags are recomputed on every call from the phase slots just
                // filled.
                IsOnlyVProduct = false;
                IsOnlyLProduct = false;
                IsOnlyWProduct = false;
                // W alone, with no L, V, M or S, marks a water-only product whose name goes to
                // SingleProduct.
                if (string.IsNullOrEmpty(ConversionReactor.L)
                       && string.IsNullOrEmpty(ConversionReactor.V)
                          && string.IsNullOrEmpty(ConversionReactor.M)
                             && string.IsNullOrEmpty(ConversionReactor.S)
                                 && !string.IsNullOrEmpty(ConversionReactor.W))
                {
                    this.IsOnlyWProduct = true;
                    this.SingleProduct = ConversionReactor.W;
                }

                // A missing liquid outlet gets a generated name. When V is given without L, the
                // user's V stream is taken off the reactor, kept as SingleProduct and replaced by
                // a generated name. Example: PRODUCT V=S1 gives outlets S1 and then A for L; S1 is
                // removed and B is added, leaving A and B with SingleProduct S1.
                if (string.IsNullOrEmpty(ConversionReactor.L))
                {
                    IsLSpecified = false;
                    string newstream = NameHelper.CreateName(true);
                    ConversionReactor.L = newstream;
                    ConversionReactor.OutletStreams.Add(newstream);
                    if (!string.IsNullOrEmpty(ConversionReactor.V))
                    {
                        IsOnlyVProduct = true;
                        this.SingleProduct = ConversionReactor.V;
                        ConversionReactor.OutletStreams.Remove(ConversionReactor.V);
                        string newstreamV = NameHelper.CreateName(true);
                        ConversionReactor.V = newstreamV;
                        ConversionReactor.OutletStreams.Add(newstreamV);
                    }
                }
                else
                {
                    this.IsLSpecified = true;
                }

                // This is the mirror case: L given without V raises IsOnlyLProduct and moves the
                // user's L stream to SingleProduct. IsLSpecified is needed here because L is
                // always non-empty after the branch above. When neither L nor V was given, both
                // are generated and no single-product flag is raised.
                if (string.IsNullOrEmpty(ConversionReactor.V))
                {
                    string newstream = NameHelper.CreateName(true);
                    ConversionReactor.V = newstream;
                    ConversionReactor.OutletStreams.Add(newstream);
                    if (this.IsLSpecified)
                    {
                        this.IsOnlyLProduct = true;
                        this.SingleProduct = ConversionReactor.L;
                        ConversionReactor.OutletStreams.Remove(ConversionReactor.L);
                        string newstreamL = NameHelper.CreateName(true);
                        ConversionReactor.L = newstreamL;
                        ConversionReactor.OutletStreams.Add(newstreamL);
                    }
                }
                else
                {
                    this.IsVSpecified = true;
                }


                // Without a water product, or when water is the only product, no separator is
                // made. A given M is requested from HandleMultipleProductToMixer, and so is the
                // single V, L or W product name; both requests can happen in one call.
                if (string.IsNullOrEmpty(ConversionReactor.W)
                    || this.IsOnlyWProduct)
                {
                    if (!string.IsNullOrEmpty(ConversionReactor.M))
                    {
                        HYSYSMixer Mixer = HYSYSObjectHelper.HandleMultipleProductToMixer(ConversionReactor, ConversionReactor.M);
                        if (Mixer != null)
                        {
                            objCollection.Add(Mixer);
                            Mixer.SetCreateStreams(objCollection);
                        }
                    }
                    if (this.IsOnlyVProduct || this.IsOnlyLProduct || this.IsOnlyWProduct)
                    {
                        if (this.SingleProduct != null && this.SingleProduct != string.Empty)
                        {
                            HYSYSMixer Mixer = HYSYSObjectHelper.HandleMultipleProductToMixer(ConversionReactor, this.SingleProduct);
                            if (Mixer != null)
                            {
                                objCollection.Add(Mixer);
                                Mixer.SetCreateStreams(objCollection);
                            }
                        }
                    }
                }
                else
                {
                    // With water alongside other products, a three-outlet separator takes W as its
                    // heavy liquid and is fed by the reactor's L and V.
                    HYSYSSeparator separator = null;
                    separator = new HYSYSSeparator();
                    separator.SeparatorType = HYSYSSeparatorType.ThreeOutlet;
                    separator.UID = NameHelper.CreateName(false);
                    separator.HeavyLiquidtStream = ConversionReactor.W;
                    // W, and M when given, come from the separator and its mixer, not the reactor.
                    ConversionReactor.OutletStreams.Remove(ConversionReactor.W);
                    ConversionReactor.OutletStreams.Remove(ConversionReactor.M);

                    // When the user named both V and L, those names move to the separator's vapour
                    // and liquid outlets and the reactor gets fresh names. Example: V=S1, L=S2,
                    // W=S3 leaves the reactor with outlets A and B; the separator takes them in
                    // and gives S1, S2 and S3 out.
                    if (this.IsVSpecified && this.IsLSpecified)
                    {
                        string WvapourOutletStream = ConversionReactor.V;
                        string WliquidOutletStream = ConversionReactor.L;
                        ConversionReactor.V = NameHelper.CreateName(true);
                        ConversionReactor.L = NameHelper.CreateName(true);
                        ConversionReactor.OutletStreams.Remove(WvapourOutletStream);
                        ConversionReactor.OutletStreams.Remove(WliquidOutletStream);
                        ConversionReactor.OutletStreams.Add(ConversionReactor.V);
                        ConversionReactor.OutletStreams.Add(ConversionReactor.L);
                        separator.VapourOutletStream = WvapourOutletStream;
                        separator.LiquidOutletStream = WliquidOutletStream;
                    }

                    else if (this.IsOnlyLProduct || this.IsOnlyVProduct || !string.IsNullOrEmpty(ConversionReactor.M))
                    {
                        //分离出水后增加综合
                        separator.LiquidOutletStream = NameHelper.CreateName(true);
                        // Both separator outlets get generated names and are added to its outlet
                        // list before a mixer is requested from the separator.
                        separator.VapourOutletStream = NameHelper.CreateName(true);
                        separator.OutletStreams.Add(separator.VapourOutletStream);
                        separator.OutletStreams.Add(separator.LiquidOutletStream);
                        // productName prefers M over SingleProduct because M is assigned second;
                        // the mixer is given the reactor's fluid package when the reactor has one.
                        string productName = string.Empty;//组合流股
                        if (!string.IsNullOrEmpty(this.SingleProduct))
                        {
                            productName = this.SingleProduct;
                        }
                        if (!string.IsNullOrEmpty(ConversionReactor.M))
                        {
                            productName = ConversionReactor.M;
                        }
                        HYSYSMixer Mixer = HYSYSObjectHelper.HandleMultipleProductToMixer(separator, productName);
                        if (Mixer != null)
                        {
                            if (!string.IsNullOrEmpty(ConversionReactor.FluidPackage))
                            {
                                Mixer.FluidPackage = ConversionReactor.FluidPackage;
                            }
                            objCollection.Add(Mixer);
                            Mixer.SetCreateStreams(objCollection);
                        }

                    }
                    // These are the reactor's current L and V names, which by now are the
                    // generated or renamed streams set above.
                    separator.InletStreams.Add(ConversionReactor.L);
                    separator.InletStreams.Add(ConversionReactor.V);
                    if (!string.IsNullOrEmpty(ConversionReactor.FluidPackage))
                    {
                        separator.FluidPackage = ConversionReactor.FluidPackage;
                    }
                    objCollection.Add(separator);
                    // The separator is added after any mixer made for it, so it comes later in the
                    // returned array.
                    separator.SetCreateStreams(objCollection);

                }
            }


            #endregion

            // The reactor resolves its streams last, against the full list of produced objects.
            ConversionReactor.SetCreateStreams(objCollection);
            //设计板块
            if (this.GlobalDefine.Count > 0)
            {
                // Defines are copied only when some were parsed, and SeparateDefines is then run
                // on the reactor.
                ConversionReactor.GlobalDefine = this.GlobalDefine;
                ConversionReactor.SeparateDefines();
            }
            return objCollection.ToArray();

        }

        /// <summary>
        /// 操作数据转换
        /// </summary>
        /// <param name="ConversionReactor"></param>
        private void ConvertOperationData(HYSYSConversionReactor ConversionReactor)
        {
            // The temperature specification is DTFEED or TEMPERATURE, never both. DTFEED wins when
            // set, and is also sent at its zero default when neither TEMPERATURE nor ADIABATIC was
            // given. Example: 'OPERATION TEMPERATURE=500' without DTFEED sends the temperature,
            // while a bare OPERATION sends a DTFEED of 0.
            if (IsDTFEEDSet || (!IsDTFEEDSet && Operation.TEMPERATURE == null && !Operation.ISADIABATIC))
            {
                ConversionReactor.AttachedDTFEED = UnitConverter.GetHysysValue(UnitClassEnum.DeltaT, Operation.DTFEED);

            }
            else if (Operation.TEMPERATURE != null)
            {
                ConversionReactor.AttachedTemperature = UnitConverter.GetHysysValue(UnitClassEnum.Temperature, Operation.TEMPERATURE);
            }

            // Duty is sent when DUTY was given or the block is adiabatic; an adiabatic block
            // without DUTY sends the zero default.
            if (IsDUTYSet || Operation.ISADIABATIC)
            {
                ConversionReactor.Duty = UnitConverter.GetHysysValue(UnitClassEnum.HeatFlow, Operation.DUTY);
            }
            // TMAX and TMIN are recorded only as not-converted notes.
            if (this.IsTMAXSet)
            {
                ConversionReactor.ConvertNotes.Add(String.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "TMAX"));
            }
            if (this.IsTMINSet)
            {
                ConversionReactor.ConvertNotes.Add(String.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "TMIN"));
            }
            // DP takes precedence; the absolute pressure is sent only when no delta pressure was
            // given.
            if (IsDPSet)
            {
                ConversionReactor.DP = UnitConverter.GetHysysValue(UnitClassEnum.Delta_P, Operation.DP);
            }
            else if (Operation.PRESSURE != null)
            {
                ConversionReactor.AttachedPressure = UnitConverter.GetHysysValue(UnitClassEnum.Pressure, Operation.PRESSURE);
            }
        }

        /// <summary>
        /// 转入Rxcalc的数据
        /// </summary>
        /// <param name="ConversionReactor"></param>
        private void ConvertRxcalcData(HYSYSConversionReactor ConversionReactor)
        {
            // Each RXCALC keyword given explicitly is reported as not converted; none of the
            // values is written to the reactor.
            if (this.IsMODELSet)
            {
                ConversionReactor.ConvertNotes.Add(String.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "MODEL"));
            }
            if (this.IsCBASISSet)
            {
                ConversionReactor.ConvertNotes.Add(String.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "CBASIS"));
            }
            if (this.IsNOHBALANCESet)
            {
                ConversionReactor.ConvertNotes.Add(String.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "NOHBALANCE"));
            }
            if (this.IsXOPTIONSet)
            {
                ConversionReactor.ConvertNotes.Add(String.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "XOPTION"));
            }
        }

        /// <summary>
        /// 转入RXSTOIC
        /// </summary>
        /// <param name="ConversionReactor"></param>
        private void ConvertRxstoicData(HYSYSConversionReactor ConversionReactor)
        {
            //转反应集
            if(!string.IsNullOrEmpty(Rxstoic.RXSET))
            {
                // The set name joins the unit UID and the RXSET name; UID R1 with set SET1 gives
                // 'R1_Conv_SET1'. Without RXSET the reactor's ReactionSet is left as it is.
                ConversionReactor.ReactionSet = new HYSYSReactionSet(this.UID + "_Conv_" + Rxstoic.RXSET);
            }
        }

        /// <summary>
        /// 转入REACTION
        /// </summary>
        /// <param name="ConversionReactor"></param>
        /// <param name="ObjCollection"></param>
        private void ConvertReactionsData(HYSYSConversionReactor ConversionReactor, List<HYSYSBaseObject> ObjCollection)
        {
            // STOIC builds each reaction from the definitions stored in g_Map under
            // 'ReactionData'; without that entry nothing is added. Reactions is non-null here
            // because the caller reaches this branch only with a non-null list.
            if (Rxcalc.MODEL == RXModelType.STOIC)
            {
                if (g_Map.ContainsKey("ReactionData"))
                {
                    P2ReactionData ReactionData = (P2ReactionData)g_Map["ReactionData"];
                    if (this.Reactions.Count > 0)
                    {
                        foreach (var rx in this.Reactions)
                        {
                            // The ID joins UID, RXSET and RXID with underscores, e.g.
                            // 'R1_SET1_RX2'; a null RXSET concatenates as empty, giving 'R1__RX2'.
                            string rxID = this.UID + "_" + (this.Rxstoic != null ? this.Rxstoic.RXSET : null) + "_" + rx.RXID;
                            try
                            {
                                // The definition is looked up by RXSET and then RXID. A missing
                                // set or reaction, or any later failure, is logged by the catch
                                // and the loop moves on. The reaction joins the set before its
                                // basis and coefficients are filled, so a failure after this point
                                // leaves it in the set with those fields partly set.
                                HYSYSConversionReaction HRx = ReactionData.CreateHYSYSConversionRX(rxID, ReactionData.P2RXSetsDic[Rxstoic.RXSET].P2RXsDic[rx.RXID]);

                                ConversionReactor.ReactionSet.HYSYSReactions.Add(HRx);
                                // BASECOMPONENT 0 means no component was read; otherwise the
                                // number is mapped to a component name through P2Component.
                                if (rx.BASECOMPONENT != 0)
                                {
                                    if (HRx.ReactionBasis == null)
                                    {
                                        HRx.ReactionBasis = new HYSYSConversionReaction.HYSYSConversionReactionBasis();
                                    }
                                    HRx.ReactionBasis.BaseComponent = P2Component.GetHYSYSCompName(rx.BASECOMPONENT);
                                }
                                // A base heat has no counterpart and only adds a note.
                                if (rx.BASEHEAT != 0)
                                {
                                    ConversionReactor.ConvertNotes.Add(String.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "HEAT"));
                                }
                                // A missing first coefficient defaults to 1; C1 and C2 are written
                                // only when given.
                                if (rx.C0 != null)
                                {
                                    HRx.C0 = rx.C0.Value;
                                }
                                else
                                {
                                    HRx.C0 = 1;
                                }
                                if (rx.C1 != null)
                                {
                                    HRx.C1 = rx.C1.Value;
                                }
                                if (rx.C2 != null)
                                {
                                    HRx.C2 = rx.C2.Value;
                                }

                                // The OPERATION phase applies to every reaction: 'V' gives vapour,
                                // 'L' gives liquid and any other given value gives overall. With
                                // no phase, the basis keeps whatever CreateHYSYSConversionRX set.
                                if (Operation.Phase != null)
                                {
                                    if (HRx.ReactionBasis == null)
                                    {
                                        HRx.ReactionBasis = new HYSYSConversionReaction.HYSYSConversionReactionBasis();
                                    }
                                    if (Operation.Phase == "V")
                                    {
                                        HRx.ReactionBasis.ReactionPhase = HYSYSConversionReactionPhase.Vapor;
                                    }
                                    else if (Operation.Phase == "L")
                                    {
                                        HRx.ReactionBasis.ReactionPhase = HYSYSConversionReactionPhase.Liquid;
                                    }
                                    else
                                    {
                                        HRx.ReactionBasis.ReactionPhase = HYSYSConversionReactionPhase.Overall;
                                    }
                                }
                            }
                            catch (Exception)
                            {
                                Common.DebugPrint.OutputDebugString(DebugLevel.Error, WarningLevel.H,
                                    string.Format(P2Globalization.GetString("BuildHYSYSRxnFailed"), this.UID, rxID));
                            }
                        }
                    }

                }
            }
            else if (Rxcalc.MODEL == RXModelType.SHIFT || Rxcalc.MODEL == RXModelType.METHANATION)
            {
                //反应名设为 当前唯一UID+MODEL
                ConversionReactor.ReactionSet = new HYSYSReactionSet(this.UID + "_Conv_" + Rxcalc.MODEL.ToString());
                // Here each REACTION becomes a new reaction rather than a lookup in ReactionData.
                // C0 defaults to 1 as in the STOIC branch, and a vapour-phase basis is added when
                // the reaction has none.
                if (this.Reactions != null && this.Reactions.Count > 0)
                {
                    foreach (REACTION reactionitem in this.Reactions)
                    {
                        try
                        {
                            HYSYSConversionReaction reaction = new HYSYSConversionReaction();
                            reaction.ID = reactionitem.RXID + "_" + this.UID;// 防止与上一个WorkBook中名称一致
                            ConversionReactor.ReactionSet.HYSYSReactions.Add(reaction);

                            if (reactionitem.C0 != null)
                            {
                                reaction.C0 = reactionitem.C0.Value;
                            }
                            else
                            {
                                reaction.C0 = 1;
                            }
                            if (reactionitem.C1 != null)
                            {
                                reaction.C1 = reactionitem.C1.Value;
                            }
                            if (reactionitem.C2 != null)
                            {
                                reaction.C2 = reactionitem.C2.Value;
                            }
                            if (reaction.ReactionBasis == null)
                            {
                                reaction.ReactionBasis = new HYSYSConversionReaction.HYSYSConversionReactionBasis();
                                reaction.ReactionBasis.ReactionPhase = HYSYSConversionReactionPhase.Vapor;
                            }
                        }
                        catch (Exception)
                        {
                            Common.DebugPrint.OutputDebugString(DebugLevel.Error, WarningLevel.H,
                                string.Format(P2Globalization.GetString("BuildHYSYSRxnFailed"), this.UID, reactionitem.RXID));
                        }
                    }
                }
                else
                {

                    // With no reactions, one reaction named after the model, 'SHIFT' or
                    // 'METHANATION', is added with no coefficients set.
                    HYSYSConversionReaction reaction = new HYSYSConversionReaction();
                    reaction.ID = Rxcalc.MODEL.ToString();
                    ConversionReactor.ReactionSet.HYSYSReactions.Add(reaction);
                }
            }
            // The reactor's reaction set is added to the returned objects whichever branch ran.
            ObjCollection.Add(ConversionReactor.ReactionSet);
        }








        #region 枚举值

        /// <summary>
        /// STOIC is the zero value, so an RXCALC without a recognised MODEL falls back to it.
        /// </summary>
        public enum RXModelType  : int
        {
            STOIC    ,
            SHIFT    ,
            METHANATION
        }


        /// <summary>
        /// FEED is the zero value and therefore the default basis.
        /// </summary>
        public enum CBASIS : int 
        {
            FEED ,
            REACTION 
        }
        #endregion

        #region 模块类
        /// <summary>
        /// TEMPERATURE, PRESSURE and Phase stay null until given, which is how the conversion tells
        /// an absent value from zero; the other fields start at fixed defaults.
        /// </summary>
        public class OPERATION : PropertyItem
        {
            private bool _ISOTHERMAL = true;

            /// <summary>
            /// DTFEED and DUTY start at zero with no unit; ConvertOperationData sends these zeros
            /// when it uses them without an explicit value.
            /// </summary>
            private DoubleValue _DTFEED = new DoubleValue("", 0);

            private DoubleValue _DUTY = new DoubleValue("", 0);

            /// <summary>
            /// TMAX and TMIN carry Kelvin defaults of 3000 and 1 and are only ever reported as not
            /// converted.
            /// </summary>
            private DoubleValue _TMAX = new DoubleValue("K", 3000);

            private DoubleValue _TMIN = new DoubleValue("K", 1);

            private DoubleValue _DP = new DoubleValue("", 0);

            public bool ISOTHERMAL
            {
                get { return _ISOTHERMAL; }
                set { _ISOTHERMAL = value; }
            }

            public DoubleValue DTFEED
            {
                get { return _DTFEED; }
                set { _DTFEED = value; }
            }

            public DoubleValue TEMPERATURE { get; set; }

            public bool ISADIABATIC { get; set; }

            public DoubleValue DUTY
            {
                get { return _DUTY; }
                set { _DUTY = value; }
            }

            public DoubleValue TMAX
            {
                get { return _TMAX; }
                set { _TMAX = value; }
            }

            public DoubleValue TMIN
            {
                get { return _TMIN; }
                set { _TMIN = value; }
            }

            public DoubleValue DP
            {
                get { return _DP; }
                set { _DP = value; }
            }

            public DoubleValue PRESSURE { get; set; }

            public string Phase { get; set; }
        }

        /// <summary>
        /// Of these settings only MODEL affects the produced objects.
        /// </summary>
        public class RXCALC : PropertyItem
        {
            private RXModelType _MODEL ;

            private CBASIS _CBASIS ;

            /// <summary>
            /// XOPTION defaults to 'STOP'.
            /// </summary>
            private string _XOPTION = "STOP";

            public RXModelType  MODEL
            {
                get { return _MODEL; }
                set { _MODEL = value; }
            }

            public CBASIS CBASIS
            {
                get { return _CBASIS; }
                set { _CBASIS = value; }
            }

            public bool NOHBALANCE { get; set; }

            public string XOPTION
            {
                get { return _XOPTION; }
                set { _XOPTION = value; }
            }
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
        /// RXID keys the definition lookup in the STOIC branch and names the reaction in the
        /// others; C0 to C2 stay null unless a CONVERSION line gave them.
        /// </summary>
        public class REACTION : PropertyItem
        {
            public string RXID { get; set; }

            /// <summary>
            /// Zero means no base component, and ConvertReactionsData skips the name mapping in
            /// that case.
            /// </summary>
            public int BASECOMPONENT { get; set; }

            public double BASEHEAT { get; set; }

            public DoubleValue C0 { get; set; }

            public DoubleValue C1 { get; set; }

            public DoubleValue C2 { get; set; }

        }
        #endregion
    }
}
