/*
 * Turns a parsed SPLITTER block into HYSYS objects: a splitter, a mixer when IsMultipleFeed is set
 * and the helper supplies one, and an inlet valve when a pressure or a nonzero pressure drop was
 * given. The constructor runs SetValue, which reads the FEED, PRODUCT, SPECIFICATION, OPERATION,
 * DEFINE and METHOD child lines into properties and into the inherited GlobalSpec and GlobalDefine
 * lists, then registers the instance in g_Map. Convert2HYSYSObj builds the objects in the order
 * mixer, valve, splitter, and each calls SetCreateStreams on the growing list. RetrieveLocalSpecs
 * sorts the specifications into local ones and conversion notes.
 */
using System;

namespace P2Objects
{
    using Common;
    using HYSYSObjects;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Class of P2Splitter
    /// </summary>
    internal class P2Splitter : P2UnitOperationBase
    {
        /// <summary>
        /// Starts as a default SplitterOperation, so without an OPERATION line OPERATION is still
        /// non-null, with DP 0 and OPTION FILL.
        /// </summary>
        private SplitterOperation _operation = new SplitterOperation();

        /// <summary>
        /// Gets or sets OPERATION
        /// </summary>
        public SplitterOperation OPERATION
        {
            get { return this._operation; }
            set { this._operation = value; }
        }

        /// <summary>
        /// Gets or sets the SPLITTERPRODUCT
        /// </summary>
        public SplitterProduct SPLITTERPRODUCT { get; set; }

        /// <summary>
        /// Initializes a new instance of the P2Splitter class.
        /// </summary>
        /// <param name="obj">The parsed source object</param>
        public P2Splitter(P2BaseObject obj)
        {
            // SetValue has no per-child handling, so an exception on any child stops parsing the
            // remaining children and skips the g_Map registration; it is only logged.
            try
            {
                this.SetValue(obj);
                P2BaseObject.g_Map.Add(CUnitOperation.SPLITTER + this.UID, this);
            }
            catch (Exception)
            {
                DebugPrint.OutputDebugString(DebugLevel.Warnning, WarningLevel.Low, string.Format(P2Globalization.GetString("ParseUO"), "SPLITTER", this.UID));
            }
        }

        /// <summary>
        /// Parses the values of the unit operation.
        /// </summary>
        /// <param name="obj">The parsed source object</param>
        private void SetValue(P2BaseObject obj)
        {
            string objName = ParseUtilty.RemoveHead(obj.Name, ' ').Trim();

            this.SetHeadData(objName);

            // The header text comes first, then each child's text is appended one per line; the
            // result becomes the splitter's conversion note.
            this.P2Paragraphy = obj.ToString() + "\n";
            string strChildName = string.Empty;

            foreach (P2BaseObject objChild in obj.Children)
            {
                this.P2Paragraphy = this.P2Paragraphy + objChild.ToString() + "\n";
                strChildName = objChild.Name.ToUpper();

                string strChildValue = string.Empty;
                // Child keywords are matched on the upper-cased name, so every value taken from
                // it, stream names included, is upper case.
                if (strChildName.StartsWith(CUnitOperation.FEED))
                {
                    // Each FEED line replaces the list, so only the streams from the last FEED
                    // line are kept.
                    this.FEED = new List<string>();
                    strChildValue = ParseUtilty.RemoveHead(strChildName, ' ').Trim();
                    string[] arrFeeds = ParseUtilty.CutBySpaceOrComma(strChildValue);

                    for (int index = 0; index < arrFeeds.Length; index++)
                    {
                        string strFeedName = arrFeeds.GetValue(index).ToString();
                        // NotesName is called on the raw name before ConvertName produces the name
                        // that is stored.
                        NameHelper.NotesName(strFeedName, true);
                        strFeedName = NameHelper.ConvertName(strFeedName, true);
                        this.FEED.Add(strFeedName);
                    }

                    // AddedPropertyList records that this keyword appeared in the source.
                    this.AddedPropertyList.Add(CUnitOperation.FEED);
                }
                else if (strChildName.StartsWith(CUnitOperation.PRODUCT))
                {
                    strChildValue = ParseUtilty.RemoveHead(strChildName, ' ').Trim();
                    this.SPLITTERPRODUCT = new SplitterProduct(strChildValue);

                    this.AddedPropertyList.Add(CUnitOperation.PRODUCT);
                }
                else if (strChildName.StartsWith(CUnitOperation.SPECIFICATION))
                {
                    strChildValue = ParseUtilty.RemoveHead(strChildName, ' ').Trim();
                    // Specifications are only collected here; RetrieveLocalSpecs decides during
                    // conversion whether each one stays local.
                    Specification spec = new Specification(strChildValue, CUnitOperation.SPLITTER, this.UID);
                    this.GlobalSpec.Add(spec);
                }
                else if (strChildName.StartsWith(CUnitOperation.OPERATION))
                {
                    this.AddedPropertyList.Add(CUnitOperation.OPERATION);
                    strChildValue = ParseUtilty.RemoveHead(strChildName, ' ').Trim();
                    // A new SplitterOperation resets PRESSURE to null, DP to 0 and OPTION to FILL,
                    // so values from an earlier OPERATION line are discarded.
                    this.OPERATION = new SplitterOperation();

                    // The text is split on the pressure-drop, pressure and option keywords, and
                    // only the Content of each piece is kept.
                    List<PropertyPair> lstPropertyToken = ParseUtilty.GetPropertySplit(new List<string> { CUnitOperation.DLTAPRESSURE, CUnitOperation.PRESSURE, CUnitOperation.OPTION }, strChildValue.ToUpper());
                    List<string> lstProperty = new List<string>();

                    foreach (var t in lstPropertyToken)
                    {
                        lstProperty.Add(t.Content);
                    }

                    foreach (string strToken in lstProperty.ToArray())
                    {
                        // The pressure-drop keyword is tested before PRESSURE, so a token starting
                        // with it never reaches the PRESSURE branch. DP and OPTION need an equals
                        // sign; PRESSURE does not.
                        if (strToken.StartsWith(CUnitOperation.DLTAPRESSURE))
                        {
                            if (strToken.Contains("="))
                            {
                                this.OPERATION.DP = ParseUtilty.GetDoubleValue(strToken);
                            }
                        }
                        else if (strToken.StartsWith(CUnitOperation.PRESSURE))
                        {
                            this.OPERATION.PRESSURE = ParseUtilty.GetDoubleValue(strToken);
                        }
                        else if (strToken.StartsWith(CUnitOperation.OPTION) && strToken.Contains("="))
                        {
                            this.OPERATION.OPTION = ParseUtilty.GetStringValue(strToken);
                        }
                    }
                }
                else if (strChildName.StartsWith(CUnitOperation.DEFINE))
                {
                    // Unlike the other branches, the text is taken from the child's own name,
                    // upper-cased again and not trimmed.
                    strChildValue = ParseUtilty.RemoveHead(objChild.Name.ToUpper(), ' ');
                    DEFINE def = new DEFINE(strChildValue, "SPLITTER", this.UID);
                    this.GlobalDefine.Add(def);
                }
                else if (strChildName.StartsWith(CUnitOperation.METHOD))
                {
                    strChildValue = ParseUtilty.RemoveHead(strChildName, ' ').Trim();
                    this.METHOD = ParseUtilty.GetStringValue(strChildValue);                    
                }
            }
        }

        /// <summary>
        /// Converts the unit operation to HYSYS objects.
        /// </summary>
        /// <returns>The object to be created in HYSYS</returns>
        public override HYSYSBaseObject[] Convert2HYSYSObj()
        {
            HYSYSBaseObject[] ret = null;
            try
            {
                // Decides whether a valve is inserted on the splitter inlet.
                bool bHasPressureValue = false;

                //Value block
                HYSYSSplitter hysyssplitter = new HYSYSSplitter();
                hysyssplitter.UID = this.UID;
                hysyssplitter.Name = this.Name;
                hysyssplitter.ConvertNotes.Add(this.P2Paragraphy);

                //Check some option value
                if (this.OPERATION != null)
                {
                    // DP defaults to a non-null 0, so only a nonzero DP counts, while any non-null
                    // PRESSURE counts even when it is zero. For example, DP=0 alone adds no valve,
                    // but PRESSURE=0 does.
                    if ((this.OPERATION.DP != null && this.OPERATION.DP.Value != 0) || this.OPERATION.PRESSURE != null)
                    {
                        //If pressure information is avaiable, set it.
                        bHasPressureValue = true;
                    }

                    // OPTION starts as FILL, so this note is added unless parsing left OPTION
                    // empty or null.
                    if (this.OPERATION.OPTION != null && this.OPERATION.OPTION.Length > 0)
                    {
                        hysyssplitter.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), ("Option")));
                    }
                }

                //Product block
                if (this.FEED != null)
                {
                    for (int i = 0; i < this.FEED.Count; i++)
                    {
                        hysyssplitter.InletStreams.Add(this.FEED[i]);
                    }
                }

                if (this.SPLITTERPRODUCT != null)
                {
                    // Outlets follow the order in which V, L and M first appeared, and source
                    // order within each. If the product text splits into L=A, V=B, L=C,
                    // AddedPropertyList holds L then V, and the outlets are A, C, B.
                    foreach (string strSection in this.SPLITTERPRODUCT.AddedPropertyList)
                    {
                        List<string> product = this.SPLITTERPRODUCT.GetProperty(strSection) as List<string>;

                        foreach (string s in product)
                        {
                            hysyssplitter.OutletStreams.Add(s);
                        }
                    }
                }

                if (!string.IsNullOrEmpty(this.METHOD))
                {
                    hysyssplitter.FluidPackage = METHOD;
                }



                List<HYSYSBaseObject> lstHysysObject = new List<HYSYSBaseObject>();
                // A mixer, when the helper returns one, is added first, so the list keeps the
                // order mixer, valve, splitter.
                if (this.IsMultipleFeed)
                {
                    HYSYSMixer objMixer = HYSYSObjectHelper.HandleMultipleFeedToMixer(hysyssplitter);
                    if (objMixer != null)
                    {
                        lstHysysObject.Add(objMixer);
                        if (!string.IsNullOrEmpty(hysyssplitter.FluidPackage))
                        {
                            objMixer.FluidPackage = hysyssplitter.FluidPackage;
                        }

                        objMixer.SetCreateStreams(lstHysysObject);
                    }
                }

                if (bHasPressureValue == true)
                {
                    HYSYSValve objValve = new HYSYSValve();
                    objValve.UID = NameHelper.CreateName(false);
                    // The valve goes on the splitter's first inlet. With no inlet stream this
                    // indexing throws, and the whole conversion returns null.
                    HYSYSObjectHelper.InsertObjectInStream(hysyssplitter, hysyssplitter.InletStreams[0], true, objValve);

                    // When both are present, the absolute pressure is used and the pressure drop
                    // is ignored.
                    if (this.OPERATION.PRESSURE != null)
                    {
                        objValve.ATTACHED_PRESSURE = UnitConverter.GetHysysValue(UnitClassEnum.Pressure, this.OPERATION.PRESSURE);
                    }
                    else
                    {
                        objValve.ATTACHED_PRESSUREDROP = UnitConverter.GetHysysValue(UnitClassEnum.PressureDrop, this.OPERATION.DP);
                    }

                    lstHysysObject.Add(objValve);
                    if (!string.IsNullOrEmpty(hysyssplitter.FluidPackage))
                    {
                        objValve.FluidPackage = hysyssplitter.FluidPackage;
                    }

                    objValve.SetCreateStreams(lstHysysObject);
                    // Records on the splitter that a valve was inserted on its inlet.
                    hysyssplitter.InletValveAdded = true;
                }

                // Specs are sorted after the valve insertion, so they see the splitter's inlet and
                // outlet streams as they stand now.
                if (this.GlobalSpec.Count > 0)
                {
                    this.RetrieveLocalSpecs(hysyssplitter);
                }

                // The splitter is added last, so its SetCreateStreams call sees the mixer and
                // valve already in the list.
                lstHysysObject.Add(hysyssplitter);
                hysyssplitter.SetCreateStreams(lstHysysObject);

                //Separate global defines with same name to body and product stream
                if (this.GlobalDefine.Count > 0)
                {
                    hysyssplitter.GlobalDefine = this.GlobalDefine;
                    hysyssplitter.SeparateDefines();
                }

                //Retrieve all objects
                ret = lstHysysObject.ToArray();
            }
            catch (Exception)
            {
                // Unlike P2Reset, any failure discards everything built so far and returns null.
                ret = null;
                DebugPrint.OutputDebugString(DebugLevel.Warnning, WarningLevel.Low, string.Format(P2Globalization.GetString("ConvertUO"), "SPLITTER", this.UID));
            }

            return ret;
        }

        /// <summary>
        /// Retrieve the local specification in flowsheet
        /// </summary>
        private void RetrieveLocalSpecs(HYSYSSplitter splitter)
        {
            // SetGlobalProperty receives the splitter's UID and streams and sets bGlobalSpec.
            // Specs that are not global are attached to the splitter as local specs; global ones
            // are not converted and only leave a note quoting the source expression.
            foreach (Specification spec in this.GlobalSpec)
            {
                spec.SetGlobalProperty(splitter.UID, splitter.InletStreams, splitter.OutletStreams);
                if (spec.bGlobalSpec == false)
                {
                    splitter.LocalSpec.Add(spec);
                }
                else
                {
                    splitter.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), ("Global specification \"" + spec.P2SpecExpression + "\"")));
                }
            }
        }

        /// <summary>
        /// Class for SPLITTER/OPERATION
        /// </summary>
        public class SplitterOperation : PropertyItem
        {
            /// <summary>
            /// Gets or sets PRESSURE
            /// </summary>
            public DoubleValue PRESSURE { get; set; }

            /// <summary>
            /// Gets or sets DP
            /// </summary>
            public DoubleValue DP
            {
                get { return this._DP; }
                set { this._DP = value; }
            }

            /// <summary>
            /// Gets or sets OPTION
            /// </summary>
            public string OPTION
            {
                get { return this._option; }
                set { this._option = value; }
            }

            /// <summary>
            /// With these defaults DP and OPTION are non-null until something sets them otherwise;
            /// Convert2HYSYSObj reads a non-null DP of 0 as no pressure drop.
            /// </summary>
            private string _option = "FILL";
            private DoubleValue _DP = new DoubleValue("", 0);

            /// <summary>
            /// Initializes a new instance of the SplitterOperation class.
            /// </summary>
            public SplitterOperation() : base()
            {
            }
        }

        /// <summary>
        /// Class for SPLITTER PRODUCT
        /// </summary>
        public class SplitterProduct : PropertyItem
        {
            /// <summary>
            /// Gets or sets V
            /// </summary>
            public List<string> V { get; set; }

            /// <summary>
            /// Gets or sets L
            /// </summary>
            public List<string> L { get; set; }

            /// <summary>
            /// Gets or sets M
            /// </summary>
            public List<string> M { get; set; }

            /// <summary>
            /// Initializes a new instance of the SplitterProduct class.
            /// </summary>
            /// <param name="strSource">The product text</param>
            public SplitterProduct(string strSource)
            {
                // The text is cut by comma, and each part is matched on its exact prefix V=, L= or
                // M=; any other part is ignored. Each list stays null until its first entry, and
                // its name enters AddedPropertyList once, keeping first-appearance order.
                string[] strParas = ParseUtilty.CutByComma(strSource);

                foreach (string strPara in strParas)
                {
                    // The prefixes are case sensitive; the caller passes upper-cased text, so
                    // lower-case source still matches.
                    if (strPara.StartsWith("V="))
                    {
                        string stream = ParseUtilty.GetStringValue(strPara).Trim();
                        NameHelper.NotesName(stream, true);

                        if (this.V == null)
                        {
                            this.V = new List<string>();
                        }

                        this.V.Add(NameHelper.ConvertName(stream, true));

                        if (!this.AddedPropertyList.Contains(nameof(V)))
                        {
                            this.AddedPropertyList.Add(nameof(V));
                        }
                    }
                    else if (strPara.StartsWith("L="))
                    {
                        string stream = ParseUtilty.GetStringValue(strPara).Trim();
                        NameHelper.NotesName(stream, true);

                        if (this.L == null)
                        {
                            this.L = new List<string>();
                        }

                        this.L.Add(NameHelper.ConvertName(stream, true));
                        
                        if (!this.AddedPropertyList.Contains(nameof(L)))
                        {
                            this.AddedPropertyList.Add(nameof(L));
                        }
                    }
                    else if (strPara.StartsWith("M="))
                    {
                        string stream = ParseUtilty.GetStringValue(strPara).Trim();
                        NameHelper.NotesName(stream, true);

                        if (this.M == null)
                        {
                            this.M = new List<string>();
                        }

                        this.M.Add(NameHelper.ConvertName(stream, true));

                        if (!this.AddedPropertyList.Contains(nameof(M)))
                        {
                            this.AddedPropertyList.Add(nameof(M));
                        }
                    }
                }
            }
        }
    }
}
