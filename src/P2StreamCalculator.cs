/*
 * Parses a stream-calculator block of P2 keyword input into feed-blend, product, specification and
 * operation data. It then converts that data into a HYSYS component splitter, plus any helper
 * splitters, mixers and flash operations the feeds and products need. The constructor walks the
 * block's child lines by keyword prefix, builds the nested StreamProduct, FeedBlend and
 * StreamCalculatorOperation parsers, collects the spec lists, and registers the object in the
 * shared g_Map. Convert2HYSYSObj attaches feeds first, then overhead and bottoms products, which
 * use the splitter's OutletStreams as a scratch list. SetOutletStreams must therefore rebuild that
 * list from both product sides before streams are created.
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
    /// Class of Stream Calculator
    /// </summary>
    public class P2StreamCalculator : P2UnitOperationBase
    {
        #region StreamProduct
        /// <summary>
        /// Class of Product
        /// </summary>
        public class StreamProduct : PropertyItem
        {
            /// <summary>
            /// Stream names set by SetProduct from the matching V=, L=, W=, S= or M= entry after
            /// NameHelper.ConvertName. Each stays null when its entry is absent.
            /// </summary>
            public string V { get; set; }
            public string L { get; set; }
            public string W { get; set; }
            public string S { get; set; }
            public string M { get; set; }
            /// <summary>
            /// Stays null unless a PRESSURE piece is parsed. ConvertProducts tests for null before
            /// converting it, and does the same for TEMPERATURE and DT.
            /// </summary>
            public DoubleValue PRESSURE { get; set; }
            /// <summary>
            /// _dp starts as a zero DoubleValue rather than null because SetValue replaces DP only
            /// when its text contains '='. ConvertProducts reads DP.Value without a null check and
            /// treats zero as "not given".
            /// </summary>
            private DoubleValue _dp = new DoubleValue("", 0);
            public DoubleValue DP
            {
                get { return _dp; }
                set { _dp = value; }
            }
            public DoubleValue TEMPERATURE { get; set; }
            public DoubleValue DT { get; set; }
            /// <summary>
            /// DEWT and BUBT are only flags. SetValue sets them when the keyword appears, whatever
            /// follows it, and ConvertProducts just records that they were not converted.
            /// </summary>
            public bool DEWT { get; set; }
            public bool BUBT { get; set; }
            /// <summary>
            /// DTAD, DTBB and TEST are parsed into values, but ConvertProducts only checks whether
            /// they are non-null to add a not-converted note.
            /// </summary>
            public DoubleValue DTAD { get; set; }
            public DoubleValue DTBB { get; set; }
            public DoubleValue TEST { get; set; }

            /// <summary>
            /// Splits the text into a leading product part and a trailing operation part. The
            /// operation part is exactly the characters after the product prefix, so the two
            /// parsers never see the same text.
            /// </summary>
            public StreamProduct(string strSource)
            {
                //Product parsing
                string strProduct = RetrieveProductString(strSource);
                ParseProduct(strProduct);

                //other operation parsing
                string strOperation = strSource.Substring(strProduct.Length);
                ParseOperation(strOperation);
            }

            /// <summary>
            /// Returns the text before the earliest occurrence of any operation keyword, or the
            /// whole text when none occurs. Example: if TEMPERATURE's text first occurs at index 12
            /// and PRESSURE's at 20, sorting gives [12, 20] and the first 12 characters are the
            /// product part. The cut falls at a keyword's first occurrence anywhere in the string.
            /// This keyword list must stay in step with the one in ParseOperation.
            /// </summary>
            private string RetrieveProductString(string source)
            {
                List<int> propertyIndex = new List<int>();
                List<string> keywordCol = new List<string>();
                keywordCol.Add(CUnitOperation.PRESSURE);
                keywordCol.Add(CUnitOperation.DLTAPRESSURE);
                keywordCol.Add(CUnitOperation.TEMPERATURE);
                keywordCol.Add(CUnitOperation.DT);
                keywordCol.Add(CUnitOperation.DEWTEMPERATURE);
                keywordCol.Add(CUnitOperation.BUBBLETEMPERATURE);
                keywordCol.Add(CUnitOperation.DTAD);
                keywordCol.Add(CUnitOperation.DTBB);
                keywordCol.Add("TEST");

                foreach (string strKey in keywordCol)
                {
                    int keyIndex = source.IndexOf(strKey);
                    if (!keyIndex.Equals(-1))
                    {
                        propertyIndex.Add(keyIndex);
                    }
                }

                // Sorting puts the earliest keyword position at index 0.
                propertyIndex.Sort();
                if (propertyIndex.Count > 0)
                {
                    return source.Substring(0, propertyIndex[0]);
                }

                return source;
            }

            /// <summary>
            /// Removes every space before splitting, so "V = S1" still matches the V= keyword. Each
            /// resulting pair's content goes to SetProduct in the order GetPropertySplit returns
            /// it.
            /// </summary>
            private void ParseProduct(string productExpress)
            {
                List<string> keywordCol = new List<string>();
                keywordCol.Add("V=");
                keywordCol.Add("L=");
                keywordCol.Add("W=");
                keywordCol.Add("S=");
                keywordCol.Add("M=");

                productExpress = productExpress.Replace(" ", "");
                List<PropertyPair> propertyPairCol = ParseUtilty.GetPropertySplit(keywordCol, productExpress);
                foreach (var propertyPairItem in propertyPairCol)
                {
                    SetProduct(propertyPairItem.Content);
                }
            }

            /// <summary>
            /// Dispatches on the first letter of the pair content. Each branch stores the converted
            /// name and appends its letter to AddedPropertyList; ConvertProducts follows that order
            /// when reading names back through GetProperty. A repeated letter is appended again,
            /// and the later Dictionary.Add of the same key in ConvertProducts throws, which
            /// Convert2HYSYSObj catches.
            /// </summary>
            private void SetProduct(string source)
            {
                // Uppercasing makes the letter tests case-insensitive. Content starting with none
                // of the five letters is ignored.
                source = source.ToUpper();
                if (source.ToUpper().StartsWith("V"))
                {
                    string strTempValue = ParseUtilty.GetStringValue(source).Trim();
                    // NotesName receives the raw trimmed value before ConvertName produces the
                    // stored form; the other four branches follow the same order.
                    NameHelper.NotesName(strTempValue,true);
                    V = NameHelper.ConvertName(strTempValue, true);
                    AddedPropertyList.Add("V");
                }
                else if (source.ToUpper().StartsWith("L"))
                {
                    string strTempValue = ParseUtilty.GetStringValue(source).Trim();
                    NameHelper.NotesName(strTempValue,true);
                    L = NameHelper.ConvertName(strTempValue, true);
                    AddedPropertyList.Add("L");
                }
                else if (source.ToUpper().StartsWith("W"))
                {
                    string strTempValue = ParseUtilty.GetStringValue(source).Trim();
                    NameHelper.NotesName(strTempValue,true);
                    W = NameHelper.ConvertName(strTempValue, true);
                    AddedPropertyList.Add("W");
                }
                else if (source.ToUpper().StartsWith("S"))
                {
                    string strTempValue = ParseUtilty.GetStringValue(source).Trim();
                    NameHelper.NotesName(strTempValue,true);
                    S = NameHelper.ConvertName(strTempValue, true);
                    AddedPropertyList.Add("S");
                }
                else if (source.ToUpper().StartsWith("M"))
                {
                    string strTempValue = ParseUtilty.GetStringValue(source).Trim();
                    NameHelper.NotesName(strTempValue,true);
                    M = NameHelper.ConvertName(strTempValue, true);
                    AddedPropertyList.Add("M");
                }
            }

            /// <summary>
            /// Splits the operation text on the same nine keywords as RetrieveProductString and
            /// passes each piece's content to SetValue in the order returned. A keyword repeated
            /// later in the text overwrites the value from its earlier piece.
            /// </summary>
            private void ParseOperation(string operationExpress)
            {
                List<PropertyPair> propertyPairCol = ParseUtilty.GetPropertySplit(
                    new List<string> 
                { 
                    CUnitOperation.PRESSURE,
                    CUnitOperation.DLTAPRESSURE,
                    CUnitOperation.TEMPERATURE,
                    CUnitOperation.DT,
                    CUnitOperation.DEWTEMPERATURE,
                    CUnitOperation.BUBBLETEMPERATURE,
                    CUnitOperation.DTAD,
                    CUnitOperation.DTBB,
                    "TEST"
                }, operationExpress);
                List<string> propertyCol = new List<string>();
                foreach (var propertyPairItem in propertyPairCol)
                {
                    propertyCol.Add(propertyPairItem.Content);
                }

                string[] operationArray = propertyCol.ToArray();
                for (int i = 0; i < operationArray.Length; i++)
                {
                    SetValue(operationArray[i]);
                }
            }

            /// <summary>
            /// SetValue tests branches with StartsWith in a fixed order; DT, a prefix of DTAD and
            /// DTBB, leaves those two to their own branches.
            /// </summary>
            private void SetValue(string source)
            {
                if (source.StartsWith(CUnitOperation.PRESSURE))
                {
                    PRESSURE = ParseUtilty.GetDoubleValue(source);
                }
                else if (source.StartsWith(CUnitOperation.DLTAPRESSURE))
                {
                    // DP is replaced only when the piece carries '='. A bare keyword keeps the
                    // zero default, which ConvertProducts treats as absent.
                    if (source.Contains("="))
                    {
                        DP = ParseUtilty.GetDoubleValue(source);
                    }
                }
                else if (source.StartsWith(CUnitOperation.TEMPERATURE))
                {
                    TEMPERATURE = ParseUtilty.GetDoubleValue(source);
                }
                else if (source.StartsWith(CUnitOperation.DT) && !source.StartsWith(CUnitOperation.DTAD) && !source.StartsWith(CUnitOperation.DTBB))
                {
                    DT = ParseUtilty.GetDoubleValue(source);
                }
                else if (source.StartsWith(CUnitOperation.DEWTEMPERATURE))
                {
                    // Only the presence of the keyword matters; any value after it is not read.
                    DEWT = true;
                }
                else if (source.StartsWith(CUnitOperation.BUBBLETEMPERATURE))
                {
                    BUBT = true;
                }
                else if (source.StartsWith(CUnitOperation.DTAD))
                {
                    DTAD = ParseUtilty.GetDoubleValue(source);
                }
                else if (source.StartsWith(CUnitOperation.DTBB))
                {
                    DTBB = ParseUtilty.GetDoubleValue(source);
                }
                else if (source.StartsWith("TEST"))
                {
                    TEST = ParseUtilty.GetDoubleValue(source);
                }
            }
        }
        #endregion

        #region FeedBlend
        /// <summary>
        /// Class of FeedBlend
        /// </summary>
        public class FeedBlend : PropertyItem
        {
            /// <summary>
            /// Maps each feed stream name to its blend fraction. It is created on the first
            /// slash-separated item, so it stays null if CutBySlash yields none.
            /// </summary>
            public Dictionary<string, double> FeedBlends { get; set; }

            /// <summary>
            /// Each slash-separated item is read as a feed name with an optional fraction. Example:
            /// items whose pieces are ["F1"] and ["F2", "0.4"] give {F1: 1.0, F2: 0.4}.
            /// </summary>
            public FeedBlend(string strSource)
            {
                string[] strCol = ParseUtilty.CutBySlash(strSource);
                foreach (string strItem in strCol)
                {
                    if (FeedBlends == null)
                    {
                        FeedBlends = new Dictionary<string, double>();
                    }

                    string[] strStreamArray = ParseUtilty.CutBySpaceOrComma(strItem);
                    // Only deal with feed name.
                    if (!FeedBlends.ContainsKey(strStreamArray[0]))
                    {
                        // Only the first occurrence of a name is kept, so a later item with the
                        // same name is dropped. With no second piece the fraction is 1.0, which
                        // ConvertFeedBlends treats as needing no helper splitter.
                        if (strStreamArray.Length == 1)
                        {
                            FeedBlends.Add(strStreamArray[0], 1.0);
                        }
                        else
                        {
                            FeedBlends.Add(strStreamArray[0], Convert.ToDouble(strStreamArray[1]));
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Class of Stream Calculator Operation
        /// </summary>
        public class StreamCalculatorOperation : PropertyItem
        {
            /// <summary>
            /// Holds the raw STOP value; Convert2HYSYSObj only records that it was not converted.
            /// </summary>
            public string STOP { get; set; }

            /// <summary>
            /// Zero default instead of null, so Convert2HYSYSObj can convert DUTY whenever an
            /// OPERATION line exists, even one without DUTY.
            /// </summary>
            private DoubleValue _duty = new DoubleValue("", 0);
            public DoubleValue DUTY
            {
                get { return _duty; }
                set { _duty = value; }
            }

            /// <summary>
            /// Uppercases the whole source, then splits it on STOP and DUTY. A later piece for the
            /// same keyword overwrites the earlier one.
            /// </summary>
            public StreamCalculatorOperation(string strSource)
            {
                List<PropertyPair> propertyPairCol = ParseUtilty.GetPropertySplit(
                    new List<string> { CUnitOperation.STOP, CUnitOperation.DUTY }, strSource.ToUpper());
                List<string> propertyCol = new List<string>();
                foreach (var propertyPairItem in propertyPairCol)
                {
                    propertyCol.Add(propertyPairItem.Content);
                }

                string[] operationArray = propertyCol.ToArray();
                for (int i = 0; i < operationArray.Length; i++)
                {
                    if (operationArray[i].StartsWith(CUnitOperation.STOP))
                    {
                        STOP = ParseUtilty.GetStringValue(operationArray[i]);
                    }
                    else if (operationArray[i].StartsWith(CUnitOperation.DUTY))
                    {
                        // As with DP, DUTY is replaced only when the piece carries '=', otherwise
                        // the zero default remains.
                        if (operationArray[i].Contains("="))
                        {
                            DUTY = ParseUtilty.GetDoubleValue(operationArray[i]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each is null until SetValue meets its keyword line. A repeated line of the same kind
        /// replaces the earlier object.
        /// </summary>
        public FeedBlend BlendFeeds { get; set; }
        public StreamProduct OverheadProduct { get; set; }
        public StreamProduct BottomProduct { get; set; }
        public StreamProduct SynthesisProduct { get; set; }
        public StreamCalculatorOperation Operation { get; set; }

        /// <summary>
        /// The spec lists start empty and every matching line appends to them, so several lines of
        /// the same kind accumulate.
        /// </summary>
        public List<Specification> OverheadSpecs = new List<Specification>();
        public List<Specification> BottomSpecs = new List<Specification>();
        public List<Specification> SynthesisSpecs = new List<Specification>();

        /// <summary>
        /// True when an overhead or bottoms product was parsed. A synthesis product alone does not
        /// set it.
        /// </summary>
        public bool bConvert { get; set; }

        /// <summary>
        /// P2 Stream calculator constructor
        /// </summary>
        /// <param name="obj">P2 object</param>
        public P2StreamCalculator(P2BaseObject obj)
        {
            try
            {
                SetValue(obj);

                if (OverheadProduct != null || BottomProduct != null)
                {
                    bConvert = true;
                }

                P2BaseObject.g_Map.Add(CUnitOperation.STREAMCALCULATOR + UID, this);
            }
            catch (Exception)
            {
                DebugPrint.OutputDebugString(
                    DebugLevel.P2_DEBUG, WarningLevel.P2_EMERG, string.Format(P2Globalization.GetString("ParseUO"), "StreamCalculator", UID));
            }
        }

        /// <summary>
        /// Reads the head (the name with its first word removed) through SetHeadData, then
        /// dispatches each child line by the prefix of its uppercased Name. Branches are tested in
        /// order and the first matching prefix wins. P2Paragraphy collects the block's own text and
        /// every child's text, one per line, whether or not the child matched a branch.
        /// Convert2HYSYSObj attaches it to the splitter as a note.
        /// </summary>
        private void SetValue(P2BaseObject obj)
        {
            //Set name and other head
            string strHead = ParseUtilty.RemoveHead(obj.Name, ' ').Trim();
            SetHeadData(strHead);
            P2Paragraphy = obj.ToString() + "\n";

            //Set input and out property
            string propertyName = string.Empty;
            foreach (P2BaseObject p2Item in obj.Children)
            {
                P2Paragraphy += p2Item.ToString() + "\n";
                propertyName = p2Item.Name.ToUpper();
                string strP2Str = string.Empty;
                if (propertyName.StartsWith(CUnitOperation.FEED))
                {
                    // RemoveHead drops the leading keyword word, so the nested parser receives
                    // only what follows it.
                    strP2Str = ParseUtilty.RemoveHead(propertyName, ' ').Trim();
                    BlendFeeds = new FeedBlend(strP2Str);
                    AddedPropertyList.Add("FeedBlending");
                }
                else if (propertyName.StartsWith(CUnitOperation.OVHD))
                {
                    strP2Str = ParseUtilty.RemoveHead(propertyName, ' ').Trim();
                    OverheadProduct = new StreamProduct(strP2Str);
                    AddedPropertyList.Add("OverheadProduct");
                }
                else if (propertyName.StartsWith(CUnitOperation.BTMS))
                {
                    strP2Str = ParseUtilty.RemoveHead(propertyName, ' ').Trim();
                    BottomProduct = new StreamProduct(strP2Str);
                    AddedPropertyList.Add("BottomProduct");
                }
                else if (propertyName.StartsWith(CUnitOperation.OVERHEADFRACTION) || propertyName.StartsWith(CUnitOperation.OVERHEADRATE) || propertyName.StartsWith(CUnitOperation.OVERHEADCOMP))
                {
                    // A spec line is handled in two parts. The text after the first word is parsed
                    // into Specification items. The text before it, the keyword with any
                    // parenthesized basis, is parsed as the head and stamped onto every item from
                    // this line.
                    List<Specification> specCol = new List<Specification>();
                    string strSource = ParseUtilty.RemoveHead(propertyName,' ').Trim();
                    ParseSpecificationBody(strSource, out specCol);
                    // Example: for "RX(W,KG) 0.5/0.3" (length 16) with strSource "0.5/0.3" (length
                    // 7), Substring(0, 9) gives "RX(W,KG) ", trimmed to "RX(W,KG)".
                    string strHeadSpec = propertyName.Substring(0,propertyName.Length - strSource.Length).Trim();
                    ParseSpecificationHead(strHeadSpec, specCol);
                    foreach (Specification strSpec in specCol)
                    {
                        OverheadSpecs.Add(strSpec);
                    }
                }
                else if (propertyName.StartsWith(CUnitOperation.BOTTOMFRACTION) || propertyName.StartsWith(CUnitOperation.BOTTOMRATE) || propertyName.StartsWith(CUnitOperation.BOTTOMCOMP))
                {
                    List<Specification> specCol = new List<Specification>();
                    string strSource = ParseUtilty.RemoveHead(propertyName, ' ').Trim();
                    ParseSpecificationBody(strSource, out specCol);
                    string strHeadSpec = propertyName.Substring(0, propertyName.Length - strSource.Length).Trim();
                    ParseSpecificationHead(strHeadSpec, specCol);
                    foreach (Specification strSpec in specCol)
                    {
                        BottomSpecs.Add(strSpec);
                    }
                }
                else if (propertyName.StartsWith(CUnitOperation.PRODUCT))
                {
                    strP2Str = ParseUtilty.RemoveHead(propertyName, ' ').Trim();
                    SynthesisProduct = new StreamProduct(strP2Str);
                    AddedPropertyList.Add("SynthesisProduct");
                }
                else if (propertyName.StartsWith(CUnitOperation.PRODUCTFRACTION) || propertyName.StartsWith(CUnitOperation.PRODUCTRATE) || propertyName.StartsWith(CUnitOperation.PRODUCTCOMP))
                {
                    List<Specification> specCol = new List<Specification>();
                    string strSource = ParseUtilty.RemoveHead(propertyName, ' ').Trim();
                    ParseSpecificationBody(strSource, out specCol);
                    string strHeadSpec = propertyName.Substring(0, propertyName.Length - strSource.Length).Trim();
                    ParseSpecificationHead(strHeadSpec, specCol);
                    foreach (Specification strSpec in specCol)
                    {
                        SynthesisSpecs.Add(strSpec);
                    }
                }
                else if (propertyName.StartsWith(CUnitOperation.OPERATION))
                {
                    strP2Str = ParseUtilty.RemoveHead(propertyName, ' ').Trim();
                    Operation = new StreamCalculatorOperation(strP2Str);
                    AddedPropertyList.Add("Operation");
                }
                else if (propertyName.StartsWith(CUnitOperation.DEFINE))
                {
                    // Uses the uppercased name without Trim. The definition is tagged with "STCA"
                    // and this UID, and GlobalDefine is later handed to the splitter.
                    strP2Str = ParseUtilty.RemoveHead(p2Item.Name.ToUpper(),' ');
                    DEFINE definedObj = new DEFINE(strP2Str, "STCA", UID);
                    GlobalDefine.Add(definedObj);
                }
                else if (propertyName.StartsWith(CUnitOperation.METHOD))
                {
                    strP2Str = ParseUtilty.RemoveHead(propertyName, ' ').Trim();
                    // METHOD becomes the fluid package of the component splitter and of any helper
                    // splitters for feed blending.
                    METHOD = ParseUtilty.GetStringValue(strP2Str);
                }
            }
        }

        /// <summary>
        /// Derives basis, unit and spec type from the keyword part of a spec line and writes the
        /// same three values into every given Specification. With parentheses, a keyword starting
        /// with R reads "(unit)" or "(basis,unit)", with basis M by default. Any other keyword
        /// takes the whole parenthesized text as the basis and leaves the unit empty. Without
        /// parentheses the basis is M, the unit is empty and the whole text is the type.
        /// </summary>
        private void ParseSpecificationHead(string source,List<Specification> specs)
        {
            string strBasis = string.Empty;
            string strBasisUnit = string.Empty;
            string strSpecType = string.Empty;

            string strParentheses = ParseUtilty.GetParentheses(source);
            if (strParentheses != null)
            {
                if (source.StartsWith("R"))
                {
                    string[] scrs = ParseUtilty.CutBySpaceOrComma(strParentheses);
                    // A single piece is the unit and the basis defaults to M. With two or more
                    // pieces, the first two are basis and unit.
                    if (scrs.Length == 1)
                    {
                        strBasis = "M";
                        strBasisUnit = scrs[0];
                    }
                    else
                    {
                        strBasis = scrs[0];
                        strBasisUnit = scrs[1];
                    }
                }
                else
                {
                    strBasis = strParentheses;
                }

                // Removes the parenthesized text and its two bracket characters from the end.
                // Example: "RX(W,KG)" has length 8 and content "W,KG" of length 4, so Substring(0,
                // 8 - 4 - 2) gives the type "RX".
                strSpecType = source.Substring(0, source.Length - strParentheses.Length - 2);
            }
            else
            {
                strBasis = "M";
                strSpecType = source;
            }

            foreach (Specification spec in specs)
            {
                spec.STCASPECBASIS = strBasis;
                spec.STCASPECUNIT = strBasisUnit;
                spec.STCASPECTYPE = strSpecType;
            }
        }

        /// <summary>
        /// Splits the body on slashes and builds one Specification per item from its piece count.
        /// One piece is a value for the component after the previous one. Two pieces are component
        /// and value. Three or more are first component, last component and value. strLastComponent
        /// carries the previous item's last component forward. Example: "0.5/3,0.2/0.1/5,7,0.4/0.9"
        /// gives components 1, 3, 4, 5 to 7, and 8.
        /// </summary>
        private void ParseSpecificationBody(string source, out List<Specification> specs)
        {
            specs = new List<Specification>();
            string[] strBodyCol = ParseUtilty.CutBySlash(source);
            string strLastComponent = string.Empty;
            foreach (string strItem in strBodyCol)
            {
                Specification specItem = new Specification();
                string[] strArray = ParseUtilty.CutBySpaceOrComma(strItem);
                if (strArray.Length == 1)
                {
                    if (string.IsNullOrEmpty(strLastComponent))
                    {
                        specItem.STCASPECFIRSTCOMP = "1";
                    }
                    else
                    {
                        // Convert.ToInt32 needs the previous component to be an integer string.
                        // Otherwise it throws, and the constructor's catch logs the failure.
                        specItem.STCASPECFIRSTCOMP = (Convert.ToInt32(strLastComponent) + 1).ToString();
                    }
                    specItem.STCASPECVALUE = strArray[0];
                    strLastComponent = specItem.STCASPECFIRSTCOMP;
                }
                else if (strArray.Length == 2)
                {
                    specItem.STCASPECFIRSTCOMP = strArray[0];
                    specItem.STCASPECVALUE = strArray[1];
                    strLastComponent = specItem.STCASPECFIRSTCOMP;
                }
                else
                {
                    // A range item sets both bounds, and the next single-value item continues from
                    // its last component. Pieces beyond the third are ignored.
                    specItem.STCASPECFIRSTCOMP = strArray[0];
                    specItem.STCASPECLASTCOMP = strArray[1];
                    specItem.STCASPECVALUE = strArray[2];
                    strLastComponent = specItem.STCASPECLASTCOMP;
                }

                specs.Add(specItem);
            }
        }

        /// <summary>
        /// Builds the HYSYS objects for this block and returns them with the component splitter
        /// first, followed by helper objects in the order they were added. Returns null and logs
        /// the failure when any step throws.
        /// </summary>
        public override HYSYSBaseObject[] Convert2HYSYSObj()
        {
            HYSYSBaseObject[] hysysBaseObjectArrary = null;//container of the converting output, 
            try
            {
                HYSYSComponentSplitter obj = new HYSYSComponentSplitter();
                List<HYSYSBaseObject> objColl = new List<HYSYSBaseObject>();
                objColl.Add(obj);
                // Keeps the block's original text with the result as a conversion note.
                obj.ConvertNotes.Add(P2Paragraphy);
                obj.UID = this.UID;
                obj.Name = this.Name;
                if (!string.IsNullOrEmpty(METHOD))
                {
                    obj.FluidPackage = METHOD;
                }

                //Set feed and handle multiple feed
                ConvertFeedBlends(objColl, obj);

                //Set Ovhd product
                if (OverheadProduct != null)
                {
                    // Overhead is converted before bottoms. Both use the splitter's OutletStreams
                    // as scratch space, which SetOutletStreams rebuilds afterwards.
                    ConvertProducts(objColl, obj, OverheadProduct, "OVHD");
                }

                //Set Bottom product
                if (BottomProduct != null)
                {
                    ConvertProducts(objColl, obj, BottomProduct, "BTMS");
                }

                if (SynthesisProduct != null)
                {
                    // A synthesis product is not converted; only a note records it.
                    obj.ConvertNotes.Add(P2Globalization.GetString("STCALNotConverted_1"));
                }

                obj.OVHDSpecs = this.OverheadSpecs;
                obj.BTMSSpecs = this.BottomSpecs;

                //Set Operation
                if (Operation != null)
                {
                    // DUTY is converted as a heat flow. If the OPERATION line had no DUTY, the
                    // zero default is what gets converted.
                    obj.DUTY = UnitConverter.GetHysysValue(UnitClassEnum.HEATFLOW, Operation.DUTY);
                }

                if(Operation != null && !string.IsNullOrEmpty(Operation.STOP))
                {
                    obj.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"),"STOP"));
                }

                //outlet stream
                SetOutletStreams(obj);

                // Stream creation runs after SetOutletStreams, so it sees the final outlet list
                // rather than ConvertProducts' scratch content.
                obj.SetCreateStreams(objColl);

                if (GlobalDefine.Count > 0)
                {
                    obj.GlobalDefine = GlobalDefine;
                    // SeparateDefines runs only when at least one DEFINE line was parsed.
                    obj.SeparateDefines();
                }

                hysysBaseObjectArrary = objColl.ToArray();
            }
            catch (Exception)
            {
                hysysBaseObjectArrary = null;
                DebugPrint.OutputDebugString(
                    DebugLevel.P2_DEBUG, WarningLevel.P2_EMERG, string.Format(P2Globalization.GetString("ConvertUO"), "StreamCalculator", UID));
            }

            return hysysBaseObjectArrary;
        }

        /// <summary>
        /// Adds each feed name as an inlet of the splitter. A fraction other than exactly 1.0 gets
        /// a helper splitter from AddSplitterForFeedBlending, which is added to objColl with METHOD
        /// as its fluid package. When the splitter then has more than one inlet,
        /// HandleMultipleFeedToMixer may supply a mixer. Nothing happens when no FEED line was
        /// parsed.
        /// </summary>
        private void ConvertFeedBlends(List<HYSYSBaseObject> objColl, HYSYSComponentSplitter compsplitter)
        {
            if (BlendFeeds != null && BlendFeeds.FeedBlends != null)
            {
                Dictionary<string, double> dicFeedBlends = BlendFeeds.FeedBlends;
                foreach (string strFeedKey in dicFeedBlends.Keys)
                {
                    compsplitter.InletStreams.Add(strFeedKey);
                    double flow = dicFeedBlends[strFeedKey];
                    // Exact comparison: the 1.0 default and a literal "1" skip the helper, while a
                    // value such as 0.9999 gets one.
                    if (!flow.Equals(1.0))
                    {
                        HYSYSSplitter splitter = HYSYSObjectHelper.AddSplitterForFeedBlending(compsplitter, flow, strFeedKey);
                        if (splitter != null)
                        {
                            if (!string.IsNullOrEmpty(METHOD))
                            {
                                splitter.FluidPackage = METHOD;
                            }
                            objColl.Add(splitter);
                            splitter.SetCreateStreams(objColl);
                        }
                    }
                }

                // Tested after all feeds are added, so even two feeds with fraction 1.0 lead to a
                // mixer request.
                if (compsplitter.InletStreams.Count > 1)
                {
                    HYSYSMixer mixer = HYSYSObjectHelper.HandleMultipleFeedToMixer(compsplitter);

                    if (mixer != null)
                    {
                        objColl.Add(mixer);
                        mixer.SetCreateStreams(objColl);
                    }
                }
            }
        }

        /// <summary>
        /// Transfers one product onto the splitter. The name "OVHD" selects the overhead side and
        /// any other name the bottoms side. Stream names come first, then pressure, temperature and
        /// DT values, then notes for keywords left unconverted.
        /// </summary>
        private void ConvertProducts(List<HYSYSBaseObject> objColl, HYSYSComponentSplitter compsplitter, StreamProduct product, string name)
        {
            Dictionary<string, string> formatPhases = new Dictionary<string, string>();
            // Each letter in AddedPropertyList is read back through GetProperty, and its stream
            // name is appended to the side's list and mapped in formatPhases. Example: "V=S1,L=S2"
            // gives OVHDStreams [S1, S2] and formatPhases {V: S1, L: S2}.
            foreach (string strItem in product.AddedPropertyList)
            {
                string strPhase = product.GetProperty(strItem).ToString();
                if (name.Equals("OVHD"))
                {
                    compsplitter.OVHDStreams.Add(strPhase);
                }
                else
                {
                    compsplitter.BTMStreams.Add(strPhase);
                }

                formatPhases.Add(strItem, strPhase);
            }

            // With two or more phases, the side's streams are copied into OutletStreams and
            // FlashMultipleProduct works on the splitter with the phase map. The side's list is
            // then replaced by whatever OutletStreams holds afterwards. A single phase stays in
            // the side list as parsed.
            if (formatPhases.Count > 1)
            {
                compsplitter.OutletStreams.Clear();
                if (name.Equals("OVHD"))
                {
                    foreach (string strItem in compsplitter.OVHDStreams)
                    {
                        compsplitter.OutletStreams.Add(strItem);
                    }
                }
                else
                {
                    foreach (string strItem in compsplitter.BTMStreams)
                    {
                        compsplitter.OutletStreams.Add(strItem);
                    }
                }

                List<HYSYSUnitOperationBase> flashCol = HYSYSObjectHelper.FlashMultipleProduct(formatPhases, compsplitter);
                if (flashCol != null)
                {
                    foreach (HYSYSUnitOperationBase item in flashCol)
                    {
                        objColl.Add(item);

                        // Flash operations inherit the splitter's fluid package only when one is
                        // set.
                        if (!string.IsNullOrEmpty(compsplitter.FluidPackage))
                        {
                            item.FluidPackage = compsplitter.FluidPackage;
                        }

                        item.SetCreateStreams(objColl);
                    }
                }

                //reset product streams from OutletStreams
                if (name.Equals("OVHD"))
                {
                    compsplitter.OVHDStreams.Clear();
                    foreach (string strItem in compsplitter.OutletStreams)
                    {
                        compsplitter.OVHDStreams.Add(strItem);
                    }
                }
                else
                {
                    compsplitter.BTMStreams.Clear();
                    foreach (string strItem in compsplitter.OutletStreams)
                    {
                        compsplitter.BTMStreams.Add(strItem);
                    }
                }
            }

            // Pressure, temperature and DT are converted only when given. DP is converted only
            // when nonzero because its default is a zero value, not null.
            if (product.PRESSURE != null)
            {
                if (name.Equals("OVHD"))
                {
                    compsplitter.OVHDPressure = UnitConverter.GetHysysValue(UnitClassEnum.PRESSURE, product.PRESSURE);
                }
                else
                {
                    compsplitter.BTMSPressure = UnitConverter.GetHysysValue(UnitClassEnum.PRESSURE, product.PRESSURE);
                }
            }

            if (product.DP.Value != 0)
            {
                if (name.Equals("OVHD"))
                {
                    compsplitter.OVHDDP = UnitConverter.GetHysysValue(UnitClassEnum.DPPRESSURE, product.DP);
                }
                else
                {
                    compsplitter.BTMSDP = UnitConverter.GetHysysValue(UnitClassEnum.DPPRESSURE, product.DP);
                }
            }

            if (product.TEMPERATURE != null)
            {
                if (name.Equals("OVHD"))
                {
                    compsplitter.OVHDTemperature = UnitConverter.GetHysysValue(UnitClassEnum.TEMPERATURE, product.TEMPERATURE);
                }
                else
                {
                    compsplitter.BTMSTemperature = UnitConverter.GetHysysValue(UnitClassEnum.TEMPERATURE, product.TEMPERATURE);
                }
            }

            if (product.DT != null)
            {
                if (name.Equals("OVHD"))
                {
                    compsplitter.OVHDDT = UnitConverter.GetHysysValue(UnitClassEnum.DPTEMPERATURE, product.DT);
                }
                else
                {
                    compsplitter.BTMSDT = UnitConverter.GetHysysValue(UnitClassEnum.DPTEMPERATURE, product.DT);
                }
            }

            if (product.DEWT)
            {
                // Keywords with no HYSYS counterpart here are recorded as not-converted notes,
                // prefixed with the side name.
                compsplitter.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"),name + " DEWT"));
            }

            if (product.BUBT)
            {
                compsplitter.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), name + " BUBT"));
            }

            if (product.DTAD != null)
            {
                compsplitter.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), name + " DTAD"));
            }

            if (product.DTBB != null)
            {
                compsplitter.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), name + " DTBB"));
            }

            if (product.TEST != null)
            {
                compsplitter.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), name + " Test"));
            }
        }

        /// <summary>
        /// Rebuilds OutletStreams as the overhead streams followed by the bottoms streams,
        /// replacing any scratch content left by ConvertProducts. A side with no product
        /// contributes nothing.
        /// </summary>
        private void SetOutletStreams(HYSYSComponentSplitter compsplitter)
        {
            compsplitter.OutletStreams.Clear();
            foreach (string strItem in compsplitter.OVHDStreams)
            {
                compsplitter.OutletStreams.Add(strItem);
            }

            foreach (string strItem in compsplitter.BTMStreams)
            {
                compsplitter.OutletStreams.Add(strItem);
            }
        }
    }
}
