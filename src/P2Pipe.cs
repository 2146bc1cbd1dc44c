/*
 * Reads one pipe unit operation from a parsed input block and turns it into a HYSYS pipe, plus
 * helper mixer or flash operations when needed. The constructor passes each child line of the
 * block to SetValue. SetValue sends each line by keyword to the feed, product, method and define
 * handling, or to ConfigurationData and LineSizingData, which split the keyword text and fill
 * their properties. Convert2HYSYSObj later builds the pipe, wires its streams and calls
 * ConvertConfigurationData. ConvertConfigurationData copies converted values onto the pipe, or
 * adds a "not converted" note for each keyword it cannot map. Several defaults exist only so that
 * ConvertConfigurationData can tell whether a value was entered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using Common;

namespace P2Objects
{
   
    /// <summary>
    /// Parse errors and conversion errors are both caught inside this class and logged, so callers
    /// see either an unregistered object or a null result rather than an exception.
    /// </summary>
    class P2Pipe: P2UnitOperationBase
    {
        /// <summary>
        /// Declaration order matters in two ways. BBM is 0, so a DPCORR that was never set reads as
        /// BBM. DPCORR parsing also takes the first name that starts with the given text, so "DP"
        /// selects DP1 and "B" selects BBM.
        /// </summary>
        public enum Correlations
        {
            BBM = 0, BBP, BBMHV, OLIMENS, DEF, MB, GRAY, HB, DP1, DP2
        }
        /// <summary>
        /// Holds the values from the LINE statement. Values with initializers are defaults, and
        /// ConvertConfigurationData compares against them to decide what the user actually entered.
        /// </summary>
        public class ConfigurationData:PropertyItem
        {
            /// <summary>
            /// The default value of 0 makes ConvertConfigurationData skip elevation, so an entered
            /// elevation of exactly 0 is not sent either.
            /// </summary>
            private DoubleValue _elevation = new DoubleValue("", 0);
            /// <summary>
            /// Defaults to 1, and ConvertConfigurationData writes any nonzero count, so a segment
            /// count reaches the pipe even when no SEGMENTS keyword was given.
            /// </summary>
            private int _segment =1;
            private DoubleValue _floweff = new DoubleValue("PCT", 100.00);
            /// <summary>
            /// ConvertConfigurationData sends roughness only when the value differs from 0.0018. An
            /// entry of exactly 0.0018 is therefore treated like no entry, whatever its unit.
            /// </summary>
            private DoubleValue _arough = new DoubleValue("IN", 0.0018);
            /// <summary>
            /// This starts non-null, so the null test in ConvertConfigurationData passes and a duty
            /// of 0 is written even when DUTY was not entered.
            /// </summary>
            private DoubleValue _duty = new DoubleValue("", 0);
            /// <summary>
            /// This starts non-null with 60 F, so the heat-transfer mapping depends only on whether
            /// U was given.
            /// </summary>
            private DoubleValue _tambient = new DoubleValue("F", 60.0);
            /// <summary>
            /// Left at its default of BBM (0) when no DPCORR keyword sets it.
            /// </summary>
            private Correlations _dpcorr;
            /// <summary>
            /// A nonzero value only produces a "not converted" note.
            /// </summary>
            private DoubleValue _dpest = new DoubleValue("", 0.00);
            /// <summary>
            /// Any value other than 1.0 only produces a "not converted" note.
            /// </summary>
            private double _dptol = 1.0;
            /// <summary>
            /// This default is not empty, so the XOption note is added whenever a LINE statement
            /// exists, unless OPTION is set to an empty string.
            /// </summary>
            private string _option = "CONTINUE";

            /// <summary>
            /// Stays null until a DIAMETER keyword is seen. ConvertConfigurationData copies only
            /// non-null values.
            /// </summary>
            public DoubleValue DIAMETER { get; set; }

            /// <summary>
            /// Maps a size in inches to the integer that follows it after a comma, or to 40 when no
            /// integer follows.
            /// </summary>
            public Dictionary<DoubleValue,int> NPS { get; set; }

            public DoubleValue LENGTH { get; set; }
            public DoubleValue ELEVATION
            {
                get
                {
                    return _elevation;
                }
                set
                {
                    _elevation = value;
                }
            }
            public int SEGMENT
            {
                get
                {
                    return _segment;
                }
                set
                {
                    _segment = value;
                }
            }
            public DoubleValue FLOWEFF
            {
                get
                {
                    return _floweff;
                }
                set
                {
                    _floweff = value;
                }
            }
            public double FRICTION { get; set; }

            /// <summary>
            /// A nonzero value is not mapped to the pipe. It only adds a "not converted" note.
            /// </summary>
            public double RROUGH { get; set; }

            public DoubleValue AROUGH
            {
                get
                {
                    return _arough;
                }
                set
                {
                    _arough = value;
                }
            }

            public DoubleValue DUTY
            {
                get
                {
                    return _duty;
                }
                set
                {
                    _duty = value;
                }
            }

            /// <summary>
            /// Set by the keyword alone, with no value parsed.
            /// </summary>
            public bool ISOTHERMAL { get; set; }

            /// <summary>
            /// Converted with the HTC unit class together with TAMBIENT. It stays null, and nothing
            /// is sent, until a U= entry is parsed.
            /// </summary>
            public DoubleValue U { get; set; }

            public DoubleValue TAMBIENT
            {
                get
                {
                    return _tambient;
                }
                set
                {
                    _tambient = value;
                }
            }

            public Correlations DPCORR
            {
                get
                {
                    return _dpcorr;
                }
                set
                {
                    _dpcorr = value;
                }
            }

            public DoubleValue DPEST
            {
                get
                {
                    return _dpest;
                }
                set
                {
                    _dpest = value;
                }
            }
            public double DPTOL
            {
                get
                {
                    return _dptol;
                }
                set
                {
                    _dptol = value;
                }
            }

            /// <summary>
            /// ConvertConfigurationData turns acceleration on unless this flag was set.
            /// </summary>
            public bool NOACCEL { get; set; }

            public bool BACK { get; set; }

            public string OPTION
            {
                get
                {
                    return _option;
                }
                set
                {
                    _option = value;
                }
            }
            /// <summary>
            /// Any nonzero value only produces a "not converted" note.
            /// </summary>
            public double KFACTOR { get; set; }

            /// <summary>
            /// Splits the upper-cased LINE text at the listed keywords. AROUGH, RROUGH and U are
            /// listed with "=" appended, unlike most of the others.
            /// </summary>
            public ConfigurationData(String source)
            {
                List<PropertyPair> propertys = ParseUtilty.GetPropertySplit(new List<String>()
                {
                    CUnitOperation.DIAMETER, CUnitOperation.NPS, CUnitOperation.LENGTH, 
                    CUnitOperation.SEGMENTS, CUnitOperation.ELEVATION, CUnitOperation.FLOWEFF, CUnitOperation.FRICTION,
                    CUnitOperation.AROUGH + "=", CUnitOperation.RROUGH + "=", CUnitOperation.DUTY, CUnitOperation.ISOTHERMAL, "U=",CUnitOperation.TAMBIENT,
                    CUnitOperation.DPCORR, CUnitOperation.DPEST, CUnitOperation.DPTOL, CUnitOperation.NOACCEL, CUnitOperation.BACK, CUnitOperation.XOPTION,CUnitOperation.KFACTOR
                },
                source.ToUpper());
                // Each Content is one keyword segment. The segments go to SetValue in order, so a
                // repeated keyword overwrites the earlier value and adds its name to
                // AddedPropertyList again.
                List<String> strPropertyList = new List<string>();
                foreach (PropertyPair pair in propertys)
                {
                    strPropertyList.Add(pair.Content);
                }
                String[] strKeyWordList = strPropertyList.ToArray();
                for (int i = 0; i < strKeyWordList.Length; i++)
                {
                    this.SetValue(strKeyWordList[i].ToUpper());
                }
            }

            /// <summary>
            /// Takes the first keyword prefix that matches, in this else-if order. If one keyword
            /// is a prefix of another, the earlier branch captures it. Segments that match nothing
            /// are ignored. ISOTHERMAL, NOACCEL, BACK, XOPTION and KFACTOR are not recorded in
            /// AddedPropertyList.
            /// </summary>
            private void SetValue(String strProperty)
            {
                
                if (strProperty.StartsWith(CUnitOperation.DIAMETER))
                {
                    DIAMETER = ParseUtilty.GetDoubleValue(strProperty);
                    AddedPropertyList.Add("Diameter");
                }
                else if (strProperty.StartsWith(CUnitOperation.NPS))
                {
                    // A new dictionary is created each time, so only the last NPS entry survives.
                    // For example, "6,80" maps 6 IN to 80, and "6" maps 6 IN to 40.
                    NPS = new Dictionary<DoubleValue, int>();
                    String[] nps = ParseUtilty.CutByComma(ParseUtilty.GetStringValue(strProperty));
                    int key = 40;
                    DoubleValue doubleValue = new DoubleValue("IN", Convert.ToDouble(nps[0]));
                    if (nps.Length > 1)
                    {
                        key = Convert.ToInt32(nps[1]);
                    }
                    NPS.Add(doubleValue, key);
                    AddedPropertyList.Add("NPS");

                }
                else if (strProperty.StartsWith(CUnitOperation.LENGTH))
                {
                    LENGTH = ParseUtilty.GetDoubleValue(strProperty);
                    AddedPropertyList.Add("Length");
                }
                else if (strProperty.StartsWith(CUnitOperation.SEGMENTS))
                {
                    // Convert.ToInt32 throws on text such as "2.5". The exception leaves this
                    // constructor and reaches the catch in the P2Pipe constructor.
                    SEGMENT = Convert.ToInt32(ParseUtilty.GetStringValue(strProperty));
                    AddedPropertyList.Add("Segment");
                }
                else if (strProperty.StartsWith(CUnitOperation.ELEVATION))
                {
                    // Without "=", the keyword keeps its default value but is still recorded as
                    // added. The same guard pattern is used for the other optional-value keywords
                    // below.
                    if (strProperty.Contains("="))
                        ELEVATION = ParseUtilty.GetDoubleValue(strProperty);
                    AddedPropertyList.Add("Elevation");
                }
                else if (strProperty.StartsWith(CUnitOperation.FLOWEFF))
                {
                    if (strProperty.Contains("="))
                        FLOWEFF = ParseUtilty.GetDoubleValue(strProperty);
                    AddedPropertyList.Add("FlowEff");
                }
                else if (strProperty.StartsWith(CUnitOperation.FRICTION))
                {
                    FRICTION = Convert.ToDouble(ParseUtilty.GetStringValue(strProperty));
                    AddedPropertyList.Add("Friction");
                }
                else if (strProperty.StartsWith(CUnitOperation.AROUGH))
                {
                    if (strProperty.Contains("="))
                        AROUGH = ParseUtilty.GetDoubleValue(strProperty);
                    AddedPropertyList.Add("Arough");
                }

                else if (strProperty.StartsWith(CUnitOperation.RROUGH))
                {
                    RROUGH = Convert.ToDouble(ParseUtilty.GetStringValue(strProperty));
                    AddedPropertyList.Add("Rrough");
                }
                else if (strProperty.StartsWith(CUnitOperation.DUTY))
                {
                    if (strProperty.Contains("="))
                        DUTY = ParseUtilty.GetDoubleValue(strProperty);
                    AddedPropertyList.Add("Duty");
                }
                else if (strProperty.StartsWith(CUnitOperation.ISOTHERMAL))
                {
                    ISOTHERMAL = true;
                }
                else if (strProperty.StartsWith(CUnitOperation.U))
                {
                    U = ParseUtilty.GetDoubleValue(strProperty);
                    AddedPropertyList.Add(CUnitOperation.U);
                }
                else if (strProperty.StartsWith(CUnitOperation.TAMBIENT))
                {
                    if (strProperty.Contains("="))
                        TAMBIENT = ParseUtilty.GetDoubleValue(strProperty);
                    AddedPropertyList.Add(CUnitOperation.TAMBIENT);
                }

                else if (strProperty.StartsWith(CUnitOperation.DPCORR))
                {
                    // Matches the value as a prefix of each enum name, in declaration order. For
                    // example, "OLI" selects OLIMENS. If no name matches, the current value is
                    // kept.
                    if (strProperty.Contains("="))
                    {
                        String strCorr = ParseUtilty.GetStringValue(strProperty);
                        foreach (String name in Enum.GetNames(typeof(Correlations)))
                        {
                            if (name.StartsWith(strCorr))
                            {
                                DPCORR = (Correlations)Enum.Parse(typeof(Correlations), name);
                                break;
                            }
                        }
                    }
                    AddedPropertyList.Add(CUnitOperation.DPCORR);
                }
                else if (strProperty.StartsWith(CUnitOperation.DPEST))
                {
                    if (strProperty.Contains("="))
                        DPEST = ParseUtilty.GetDoubleValue(strProperty);
                    AddedPropertyList.Add("DPEST");
                }
                else if (strProperty.StartsWith(CUnitOperation.DPTOL))
                {
                    if (strProperty.Contains("="))
                        DPTOL = Convert.ToDouble(ParseUtilty.GetStringValue(strProperty));
                    AddedPropertyList.Add("DPTOL");
                }
                else if (strProperty.StartsWith(CUnitOperation.NOACCEL))
                {
                    NOACCEL = true;
                }
                else if (strProperty.StartsWith(CUnitOperation.BACK))
                {
                    BACK = true;
                }
                else if (strProperty.StartsWith(CUnitOperation.XOPTION))
                {
                    // Replaces the default CONTINUE with the given text.
                    OPTION = ParseUtilty.GetStringValue(strProperty);
                }
                else if (strProperty.StartsWith(CUnitOperation.KFACTOR))
                {
                    KFACTOR = Convert.ToDouble(ParseUtilty.GetStringValue(strProperty));

                }
            }
            
        }
        /// <summary>
        /// Holds the values from the SIZE statement. Multi-value entries use "/" between items, and
        /// NPS items also use "," inside an item.
        /// </summary>
        public class LineSizingData : PropertyItem
        {
            public DoubleValue DPMAX { get; set; }

            public DoubleValue VMAX { get; set; }

            public DoubleValue PMIN { get; set; }

            public List<DoubleValue> DIAMETERS { get; set; }

            public Dictionary<DoubleValue,int> NPS { get; set; }

            /// <summary>
            /// NPS= is cut off first because its value contains commas that the later comma split
            /// would break apart. Everything from NPS= to the end is taken as NPS, so keywords
            /// after it become part of the NPS text. For example, "DPMAX=5,NPS=4,40/6" gives
            /// SetValue("NPS=4,40/6") and then splits "DPMAX=5,".
            /// </summary>
            public LineSizingData(String source)
            {
                int index = source.IndexOf("NPS=");
                if (index != -1)
                {
                    String npsSource = source.Substring(index);
                    SetValue(npsSource);
                    source = source.Substring(0, index);
                }
                String[] strKeyWordList = ParseUtilty.CutByComma(source);
                for (int i = 0; i < strKeyWordList.Length; i++)
                {
                    this.SetValue(strKeyWordList[i].ToUpper());
                }

            }

            /// <summary>
            /// Uses the same first-prefix dispatch as ConfigurationData, but has no "=" guard, so
            /// each keyword here must carry a value.
            /// </summary>
            private void SetValue(string strProperty)
            {
                if (strProperty.StartsWith(CUnitOperation.DPMAX))
                {
                    DPMAX = ParseUtilty.GetDoubleValue(strProperty);
                    AddedPropertyList.Add(CUnitOperation.DPMAX);

                }
                else if (strProperty.StartsWith(CUnitOperation.VMAX))
                {
                    VMAX = ParseUtilty.GetDoubleValue(strProperty);
                    AddedPropertyList.Add("VMax");
                }
                else if (strProperty.StartsWith(CUnitOperation.PMIN))
                {
                    PMIN = ParseUtilty.GetDoubleValue(strProperty);
                    AddedPropertyList.Add("PMin");

                }
                else if (strProperty.StartsWith(CUnitOperation.DIAMETER))
                {
                    // Each slash-separated number becomes one size in inches. For example, "4/6/8"
                    // gives three diameters.
                    DIAMETERS = new List<DoubleValue>();
                    String content = ParseUtilty.GetStringValue(strProperty);
                    foreach (String s in ParseUtilty.CutBySlash(content))
                    {
                        DIAMETERS.Add(new DoubleValue("IN", Convert.ToDouble(s)));
                    }
                    AddedPropertyList.Add("Diameter");

                }
                else if (strProperty.StartsWith(CUnitOperation.NPS))
                {
                    // Each slash-separated item is a size with an optional integer after a comma,
                    // which defaults to 40. For example, "4,80/6" maps 4 IN to 80 and 6 IN to 40.
                    NPS = new Dictionary<DoubleValue, int>();
                    String content = ParseUtilty.GetStringValue(strProperty);
                    foreach (String s in ParseUtilty.CutBySlash(content))
                    {
                        String[] strs = ParseUtilty.CutByComma(s);
                        DoubleValue doubleValue = new DoubleValue("IN", Convert.ToDouble(strs[0]));
                        int key = 40;
                        if(strs.Length>1)
                        {
                            key = Convert.ToInt32(strs[1]);
                        }
                        NPS.Add(doubleValue,key);
                    }
                    AddedPropertyList.Add("NPS");
                }

                
            }
        }

        /// <summary>
        /// Stays null until a LINE child is read. A later LINE child replaces the earlier data.
        /// </summary>
        public ConfigurationData CONFIGDATA { get; set; }
        
        /// <summary>
        /// Stays null until a SIZE child is read. A later SIZE child replaces the earlier data.
        /// </summary>
        public LineSizingData LINEDATA { get; set; }
        
        /// <summary>
        /// The object is registered under the PIPE constant plus its UID only after parsing
        /// succeeds. On any exception it is logged and left unregistered, possibly partly filled.
        /// </summary>
        public P2Pipe(P2BaseObject obj)
        {
            try
            {
                SetValue(obj);
                g_Map.Add(CUnitOperation.PIPE + this.UID, this);
            }
            catch (Exception)
            {
                DebugPrint.OutputDebugString(DebugLevel.errorimformation, WarningLevel.Level4, string.Format(P2Globalization.GetString("ParseUO"), CUnitOperation.PIPE, this.UID));
            }
        }

        /// <summary>
        /// Builds P2Paragraphy from the block text and each child's text, one per line.
        /// Convert2HYSYSObj attaches it as the first conversion note. Child names are upper-cased
        /// before matching, so every value passed to the data classes is upper-case.
        /// </summary>
        void SetValue(P2BaseObject obj)
        {
            String name = ParseUtilty.RemoveHead(obj.Name, ' ').Trim();
            SetHeadData(name);
            this.P2Paragraphy = obj.ToString() + "\n";

            String strProperty = string.Empty;
            foreach (P2BaseObject child in obj.Children)
            {

                this.P2Paragraphy = P2Paragraphy + child.ToString() + "\n";
                strProperty = child.Name.ToUpper();
                String content = String.Empty;
                if (strProperty.StartsWith(CUnitOperation.FEED))
                {
                    // Each FEED line replaces the list, so the last FEED line wins. Names may be
                    // separated by spaces or commas, and each name is passed through NameHelper
                    // before it is stored.
                    FEED = new List<String>();
                    content = ParseUtilty.RemoveHead(strProperty, ' ').Trim();
                    String[] strInfos = ParseUtilty.CutBySpaceOrComma(content);
                    for (int i = 0; i < strInfos.Length; i++)
                    {

                        String temp = strInfos.GetValue(i).ToString();
                        NameHelper.NotesName(temp, true);
                        temp = NameHelper.ConvertName(temp, true);
                        FEED.Add(temp);
                    }
                    AddedPropertyList.Add(CUnitOperation.FEED);

                }
                else if (strProperty.StartsWith(CUnitOperation.PRODUCT))
                {
                    content = ParseUtilty.RemoveHead(strProperty, ' ').Trim();
                    PRODUCT = new Product(content);
                    AddedPropertyList.Add(CUnitOperation.PRODUCT);

                }
                else if (strProperty.StartsWith(CUnitOperation.LINE))
                {
                    content = ParseUtilty.RemoveHead(strProperty, ' ').Trim();
                    CONFIGDATA = new P2Pipe.ConfigurationData(content);
                }
                else if (strProperty.StartsWith(CUnitOperation.SIZE))
                {
                    content = ParseUtilty.RemoveHead(strProperty, ' ').Trim();
                    LINEDATA = new P2Pipe.LineSizingData(content);
                }
                else if (strProperty.StartsWith(CUnitOperation.DEFINE))
                {
                    content = ParseUtilty.RemoveHead(strProperty, ' ').Trim();

                    // Unlike the other keywords, DEFINE lines accumulate. Each one is tagged with
                    // "PIPE" and this UID.
                    DEFINE blDefine = new DEFINE(content, "PIPE", this.UID);
                    this.GlobalDefine.Add(blDefine);
                }
                else if (strProperty.StartsWith(CUnitOperation.METHOD))
                {
                    content = ParseUtilty.RemoveHead(strProperty, ' ').Trim();
                    METHOD = ParseUtilty.GetStringValue(content);
                }
            }

        }

        /// <summary>
        /// Returns the pipe first, then any mixer, then any flash operations. Each helper operation
        /// receives the list as it stands when that operation is added. Any exception is logged and
        /// gives null instead of a partial array.
        /// </summary>
        public override HYSYSObjects.HYSYSBaseObject[] Convert2HYSYSObj()
        {
            HYSYSObjects.HYSYSBaseObject[] objs = null;
            try
            {
                HYSYSObjects.HYSYSPipe pipe = new HYSYSObjects.HYSYSPipe();
                List<HYSYSObjects.HYSYSBaseObject> hyList = new List<HYSYSObjects.HYSYSBaseObject>();
                hyList.Add(pipe);
                pipe.ConvertNotes.Add(P2Paragraphy);

                pipe.UID = UID;
                pipe.Name = this.Name;
                if (FEED != null)
                {
                    foreach (String name in FEED)
                    {
                        pipe.InletStreams.Add(name);

                    }
                }
                // Maps each product property name to its stream name for FlashMultipleProduct.
                Dictionary<String, String> productDic = new Dictionary<string, string>();
                if (PRODUCT != null)
                {
                    foreach (String propertyName in PRODUCT.AddedPropertyList)
                    {

                        String name = PRODUCT.GetProperty(propertyName).ToString();
                        pipe.OutletStreams.Add(name);
                        productDic.Add(propertyName, name);
                    }
                }
                // The pipe's fluid package comes only from METHOD. The mixer and flash operations
                // copy it only when it is set.
                if (!String.IsNullOrEmpty(METHOD))
                {
                    pipe.FluidPackage = METHOD;
                }


                if (IsMultipleFeed)
                {
                    HYSYSObjects.HYSYSMixer mixer = HYSYSObjectHelper.HandleMultipleFeedToMixer(pipe);
                    hyList.Add(mixer);
                    if (!String.IsNullOrEmpty(pipe.FluidPackage))
                    {
                        mixer.FluidPackage = pipe.FluidPackage;
                    }

                    mixer.SetCreateStreams(hyList);

                }
                if (IsMultiplePRODUCT)
                {
                    List<HYSYSObjects.HYSYSUnitOperationBase> vaporUoList = HYSYSObjectHelper.FlashMultipleProduct(productDic, pipe);
                    bool hasFluidPackage = false;
                    if (!String.IsNullOrEmpty(pipe.FluidPackage))
                    {
                        hasFluidPackage = true;
                    }
                    // A null list from FlashMultipleProduct adds nothing to the result.
                    if (vaporUoList != null)
                    {

                        foreach (HYSYSObjects.HYSYSUnitOperationBase uo in vaporUoList)
                        {
                            hyList.Add(uo);
                            if (hasFluidPackage)
                            {
                                uo.FluidPackage = pipe.FluidPackage;
                            }
                            uo.SetCreateStreams(hyList);
                        }

                    }
                }

                // Runs after the helper operations are created and before the pipe's own
                // SetCreateStreams, so the pipe sees both its settings and the complete list.
                ConvertConfigurationData(pipe);

                pipe.SetCreateStreams(hyList);
                if (GlobalDefine.Count > 0)
                {
                    // The same list object is shared with the pipe, and then SeparateDefines is
                    // called on the pipe.
                    pipe.GlobalDefine = this.GlobalDefine;
                    pipe.SeparateDefines();
                }
                objs = hyList.ToArray();

            }
            catch (Exception)
            {
                objs = null;
                DebugPrint.OutputDebugString(DebugLevel.errorimformation, WarningLevel.Level4, string.Format(P2Globalization.GetString("ConvertUO"), CUnitOperation.PIPE, this.UID));
            }
            return objs;
        }

        /// <summary>
        /// Copies each entered value through UnitConverter with its unit class. Keywords with no
        /// pipe counterpart become localized "not converted" notes. Each null check and each
        /// default comparison decides whether a value counts as entered.
        /// </summary>
        private void ConvertConfigurationData(HYSYSObjects.HYSYSPipe pipe)
        {
            if (CONFIGDATA != null)
            {
                if (CONFIGDATA.DIAMETER != null)
                {

                    pipe.DIAMETER = UnitConverter.GetHysysValue(UnitClassEnum.LengthClass, CONFIGDATA.DIAMETER);
                }
                if (CONFIGDATA.NPS != null)
                {
                    pipe.NPS = CONFIGDATA.NPS;
                }
                if (CONFIGDATA.LENGTH != null)
                {
                    pipe.LENGTH = UnitConverter.GetHysysValue(UnitClassEnum.LENGTH, CONFIGDATA.LENGTH);
                }
                if (CONFIGDATA.SEGMENT != 0)
                {
                    pipe.SEGMENTSCOUNT = CONFIGDATA.SEGMENT;
                }
                if (CONFIGDATA.ELEVATION.Value != 0)
                {
                    pipe.ELEVATION = UnitConverter.GetHysysValue(UnitClassEnum.LENGTH, CONFIGDATA.ELEVATION);
                }
                // For example, AROUGH=0.002 is converted and sent. AROUGH with no value keeps
                // 0.0018, and the pipe's own roughness is left alone.
                if (CONFIGDATA.AROUGH.Value != 0.0018)
                {
                    pipe.ROUGHNESS = UnitConverter.GetHysysValue(UnitClassEnum.LengthClass, CONFIGDATA.AROUGH);
                }
                if (CONFIGDATA.RROUGH != 0)
                {
                    pipe.ConvertNotes.Add(String.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "Rrough"));
                }
                if (CONFIGDATA.DUTY != null)
                {
                    pipe.DUTY = UnitConverter.GetHysysValue(UnitClassEnum.DUTY, CONFIGDATA.DUTY);
                }
                if (CONFIGDATA.ISOTHERMAL)
                {
                    pipe.ISOTHERMAL = true;
                }
                // TAMBIENT is non-null by default, so whenever U is given the pipe also receives
                // an ambient temperature, which is 60 F if none was entered.
                if (CONFIGDATA.U != null && CONFIGDATA.TAMBIENT != null)
                {
                    pipe.HTC = UnitConverter.GetHysysValue(UnitClassEnum.HTC, CONFIGDATA.U);
                    pipe.TAMB = UnitConverter.GetHysysValue(UnitClassEnum.TEMPERATURE, CONFIGDATA.TAMBIENT);
                }



                // Because BBM is the default, this flag is also set when DPCORR is absent. Any
                // other correlation leaves the flag alone and adds no note.
                if (CONFIGDATA.DPCORR == Correlations.BBM)
                {
                    pipe.BBDPCORR = true;
                }
                if (CONFIGDATA.DPEST.Value != 0.0)
                {
                    pipe.ConvertNotes.Add(String.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "DPEST"));
                }
                if (CONFIGDATA.DPTOL != 1.0)
                {
                    pipe.ConvertNotes.Add(String.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "DPTOL"));
                }
                // Acceleration is on by default and only NOACCEL turns it off.
                if (!CONFIGDATA.NOACCEL)
                {
                    pipe.ACCEL = true;
                }
                if (CONFIGDATA.BACK)
                {
                    pipe.ConvertNotes.Add(String.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "Back"));
                }
                if (!String.IsNullOrEmpty(CONFIGDATA.OPTION))
                {
                    pipe.ConvertNotes.Add(String.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "XOption"));
                }
                if (CONFIGDATA.KFACTOR!=0)
                {
                    pipe.ConvertNotes.Add(String.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "KFactor"));
                }
            }


            if (LINEDATA != null)
            {
                // DPMAX becomes a fixed pressure drop only when no length is known. For example,
                // SIZE DPMAX=5 together with LINE LENGTH=100 uses the length, and DPMAX is dropped
                // without a note.
                if (LINEDATA.DPMAX != null && (CONFIGDATA == null || CONFIGDATA.LENGTH == null))
                {
                    pipe.UseDP = true;
                    pipe.DP = UnitConverter.GetHysysValue(UnitClassEnum.DP, LINEDATA.DPMAX);
                }
                // The remaining sizing values have no pipe counterpart and only produce notes.
                if (LINEDATA.VMAX != null)
                {
                    pipe.ConvertNotes.Add(String.Format(P2Globalization.GetString("KeyWordWasNotConverted"),"Line Sizing Data.VMax"));
                }
                if (LINEDATA.PMIN != null)
                {
                    pipe.ConvertNotes.Add(String.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "Line Sizing Data.PMin"));
                }
                if (LINEDATA.DIAMETERS!=null&&LINEDATA.DIAMETERS.Count>0)
                {
                    pipe.ConvertNotes.Add(String.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "Line Sizing Data.Diameter"));
                }
                if (LINEDATA.NPS != null && LINEDATA.NPS.Count > 0)
                {
                    pipe.ConvertNotes.Add(String.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "Line Sizing Data.NPS"));
                }
            }

        }
    }
}
