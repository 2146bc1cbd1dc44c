/*
 * Parses one air-cooled heat exchanger unit, made of a header line plus child lines, into tube and
 * air stream lists and integer and real design parameters. It then converts the unit to a HYSYS
 * air cooler with any mixer, splitter or heater it needs. The constructor runs SetValue, which
 * sends each child line by its leading keyword to the nested Side, IntegerParameter or
 * RealParameter parsing, and then registers the unit in P2BaseObject.g_Map. Convert2HYSYSObj
 * depends on step order: sides come first, because heating curves and the final inlet and outlet
 * lists read the tube-side streams those steps leave. Most unmapped keywords become notes on the
 * cooler.
 */
using HYSYSObjects;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Common;
namespace P2Objects
{
    /// <summary>
    /// Holds the parsed state of one unit: TUBE and AIR come from SIDE lines, INTPARA and REALPARA
    /// from INTEGER and PARAMETER lines, and P2Paragraphy keeps the raw text. The four parsed
    /// members stay null until a matching child line appears, so each conversion step tests them
    /// before use.
    /// </summary>
    class P2AirCooledHeatExchanger : P2UnitOperationBase
    {
        /// <summary>
        /// Parses one SIDE line into feed stream names, product stream names and a method value.
        /// Feed names are cut out of the original text with their spaces intact, because ParseFeed
        /// splits them on spaces or commas. The remaining keywords are parsed from a copy with
        /// every space removed.
        /// </summary>
        public class Side : PropertyItem
        {
            /// <summary>
            /// Created empty in the constructor, so it is never null after construction; it stays
            /// empty when the line has no usable FEED= segment.
            /// </summary>
            public List<string> FEED { get; set; }
            /// <summary>
            /// Created only when an M= entry is parsed, so it is null for a side with no products;
            /// ConvertSides checks for that.
            /// </summary>
            public List<string> M { get; set; }
            /// <summary>
            /// Holds the value after the method keyword. Only the tube side's value is read during
            /// conversion, where it picks the fluid package for the cooler and any mixer, splitter
            /// or heater.
            /// </summary>
            public string METHOD { get; set; }
            /// <summary>
            /// The caller passes upper-cased text, so the literal keyword searches below match.
            /// Worked example: for FEED = S1 S2 M=P1, when the split reports FEED= then M=, the
            /// FEED= position is found by FindCorrectIndex because of the space before the equals
            /// sign. The text up to M= is cut out as the feed segment and parsed by ParseFeed, and
            /// M=P1 is left for the second pass.
            /// </summary>
            public Side(string source)
            {
                FEED = new List<string>();
                List<string> keyWords = new List<string>();
                keyWords.Add("FEED=");
                keyWords.Add("M=");
                keyWords.Add(CUnitOperation.METHOD);
                // Keyword detection runs on an upper-cased, space-free copy, but every position
                // used for cutting is taken from the original source. The two strings differ in
                // length once spaces are removed, so a position found in one cannot be used in the
                // other.
                string strSource = source.Replace(" ", "").ToUpper();
                List<PropertyPair> pairs = ParseUtilty.GetPropertySplit(keyWords, strSource);
                // Counts pairs from 1, so index == pairs.Count marks FEED= as the last keyword; in
                // that case the feed text runs to the end of the source.
                int index = 0;
                bool bFoundFeed = false;
                string strFeed = string.Empty; int indexFeedStart = -1; int indexFeedEnd = -1;
                foreach (PropertyPair p in pairs)
                {
                    index++;
                    if (p.Name == "FEED=")
                    {
                        bFoundFeed = true;
                        // A plain search finds FEED= only when no space sits between the keyword
                        // and its equals sign. Otherwise the result is -1, and the fallback below
                        // scans for FEED followed by spaces and then =.
                        indexFeedStart = source.IndexOf("FEED=");
                        if (indexFeedStart < 0)
                        {
                            FindCorrectIndex(ref indexFeedStart, source, "FEED");
                        }
                        // When FEED= is the last pair, no later keyword ends it, so the feed
                        // segment is everything from its start onward. The segment is removed so
                        // the second pass does not see it.
                        if (index == pairs.Count && indexFeedStart > -1)
                        {
                            strFeed = source.Substring(indexFeedStart);
                            source = source.Remove(indexFeedStart);
                        }
                    }
                    else
                    {
                        // Only the first keyword that follows FEED= matters here: its position
                        // ends the feed segment and the loop stops. Keywords that come before
                        // FEED= are left for the second pass.
                        if (bFoundFeed)
                        {
                            indexFeedEnd = source.IndexOf(p.Name);
                            if (indexFeedEnd < 0)
                            {
                                // The keyword is searched without its equals sign so
                                // FindCorrectIndex can accept spaces between the name and =, as in
                                // M = P1.
                                FindCorrectIndex(ref indexFeedEnd, source, p.Name.Replace("=",""));
                            }
                            // The segment is cut only when both positions were found and the end
                            // lies after the start. Otherwise strFeed stays empty, no feeds are
                            // recorded and the source is left whole.
                            if (indexFeedStart > -1 && indexFeedEnd > indexFeedStart)
                            {
                                // For FEED = S1 S2 M=P1, the start is 0 and the end is 13. strFeed
                                // is therefore FEED = S1 S2 with its trailing space, and the
                                // source shrinks to M=P1.
                                strFeed = source.Substring(indexFeedStart, indexFeedEnd - indexFeedStart);
                                source = source.Remove(indexFeedStart, indexFeedEnd - indexFeedStart);
                            }
                            break;
                        }
                    }
                }
                // An empty strFeed means there was no FEED= keyword or the segment could not be
                // located; FEED then stays an empty list.
                if(!string.IsNullOrEmpty(strFeed))
                {
                    ParseFeed(strFeed);
                }
                pairs.Clear();
                // FEED= is dropped from the keyword list because its text has already been removed
                // from the source. The remaining keywords are split from a space-free copy of what
                // is left.
                keyWords.Remove("FEED=");
                pairs = ParseUtilty.GetPropertySplit(keyWords, source.Replace(" ", ""));
                foreach (PropertyPair p in pairs)
                {
                    // SetValue expects each pair's content to begin with its keyword and tests
                    // that prefix to route the value.
                    SetValue(p.Content);
                }
            }
            /// <summary>
            /// Takes the value part of the feed segment, splits it on spaces or commas and stores
            /// each piece after NameHelper.ConvertName. FEED therefore holds converted names in
            /// input order, and it keeps duplicates if the input repeats a name.
            /// </summary>
            private void ParseFeed(string strProperty)
            {
                string content = ParseUtilty.GetStringValue(strProperty).Trim();
                string[] feeds = ParseUtilty.CutBySpaceOrComma(content);
                foreach (string feed in feeds)
                {
                    string strFeed = feed;
                    NameHelper.NotesName(strFeed, true);                           //check if it's a notes string
                    strFeed = NameHelper.ConvertName(strFeed, true);
                    FEED.Add(strFeed);
                }
            }
            /// <summary>
            /// Finds the first occurrence of keyName that is followed, after any spaces, by an
            /// equals sign, and writes its position into index. A hit followed by any other
            /// character restarts the search from that character. Example: in XFEEDS FEED = S1, the
            /// first FEED at 1 is followed by S, so the search resumes at 5. It then finds FEED at
            /// 7, whose next non-space character is =, giving index 7.
            /// </summary>
            private void FindCorrectIndex(ref int index, string strSource, string keyName)
            {
                bool bFound = false;
                int searchStart = 0;
                while (!bFound)
                {
                    index = strSource.IndexOf(keyName, searchStart);
                    for (int i = index + keyName.Length; i < strSource.Length; i++)
                    {
                        // Spaces between the name and the equals sign are skipped.
                        if (strSource[i] == ' ')
                        { }
                        else if (strSource[i] == '=')
                        {
                            bFound = true;
                            break;
                        }
                        else
                        {
                            // Any other character means this hit is part of a longer word, so the
                            // next search starts here rather than at the same hit.
                            searchStart = i;
                            break;
                        }
                    }
                }
                if (!bFound)
                {
                    index = -1;
                }
            }
            /// <summary>
            /// Routes one keyword pair by its prefix: M= entries are appended to M, and the method
            /// keyword sets METHOD. Any other pair is ignored.
            /// </summary>
            private void SetValue(string strProperty)
            {
                if (strProperty.StartsWith("M="))
                {
                    string content = ParseUtilty.GetStringValue(strProperty).Trim();
                    // The source was stripped of spaces before this pass, so products can only be
                    // separated by commas by now; M=P1,P2 yields P1 and P2.
                    string[] ms = ParseUtilty.CutBySpaceOrComma(content);
                    foreach (string m in ms)
                    {
                        string strM = m.Trim();
                        NameHelper.NotesName(strM, true);                           //check if it's a notes string
                        // M is created on first use, so repeated M= pairs accumulate into one list
                        // rather than replacing it.
                        if (M == null)
                        {
                            M = new List<string>();
                        }
                        M.Add(NameHelper.ConvertName(strM, true));
                    }
                }
                else if (strProperty.StartsWith(CUnitOperation.METHOD))
                {
                    // Stored without trimming or name conversion; ConvertSides later maps it
                    // through HYSYSFluidPackages.GetMethodName. A second method pair overwrites
                    // the first.
                    METHOD = ParseUtilty.GetStringValue(strProperty);
                }
            }
        }
        /// <summary>
        /// Set from SIDE lines whose subscript is the tube keyword or 1; a later such line replaces
        /// the earlier Side object.
        /// </summary>
        public Side TUBE { get; set; }
        /// <summary>
        /// Set from SIDE lines whose subscript is the air keyword or 2. During conversion its feeds
        /// become AirSideInletStreams, and all of its streams are marked for deletion.
        /// </summary>
        public Side AIR { get; set; }

        /// <summary>
        /// Holds the real-valued design parameters. Values arrive either positionally, where the
        /// index in RealParameterTable picks the field, or by name through SetParData. Fields with
        /// initializers start non-null or non-zero, which is why ConvertParameters notes some of
        /// them on every run.
        /// </summary>
        public class RealParameter : PropertyItem
        {
            public DoubleValue TotalArea { get; set; }
            public DoubleValue MinArea { get; set; }
            public DoubleValue MaxArea { get; set; }
            public DoubleValue UEstimate { get; set; }
            /// <summary>
            /// Plain double fields like this one hold a bare number with no unit and start at 1, so
            /// conversion cannot tell whether the input set them.
            /// </summary>
            private double _uscale = 1;
            public double UScale
            { get { return _uscale; } set { _uscale = value; } }
            public DoubleValue TubeLengeh { get; set; }
            /// <summary>
            /// The tube length bounds and increment start with foot-based defaults. Each field
            /// initializer runs per instance, so SetRealParameterValue can change these objects in
            /// place without affecting another RealParameter.
            /// </summary>
            private DoubleValue _minTubeLength = new DoubleValue("FT", 24);
            public DoubleValue MinTubeLength
            { get { return _minTubeLength; } set { _minTubeLength = value; } }
            private DoubleValue _maxTubeLength = new DoubleValue("FT", 40);
            public DoubleValue MaxTubeLength
            { get { return _maxTubeLength; } set { _maxTubeLength = value; } }
            private DoubleValue _tubeIncLength = new DoubleValue("FT", 2);
            public DoubleValue TubeIncLength
            { get { return _tubeIncLength; } set { _tubeIncLength = value; } }
            public DoubleValue TubeID { get; set; }
            public DoubleValue TubeOD { get; set; }
            public DoubleValue TubeThick { get; set; }
            public DoubleValue TubeNPS { get; set; }
            public DoubleValue TransPitch { get; set; }
            public DoubleValue LongPitch { get; set; }
            public DoubleValue TubeTCond { get; set; }
            /// <summary>
            /// Because the default object exists from construction, TubeFoul is never null unless
            /// assigned null. ConvertParameters therefore always passes a tube fouling value to the
            /// cooler, using 0.002 in the stated unit when the input gives none.
            /// </summary>
            private DoubleValue _tubefouling = new DoubleValue("hr-ft2-F/Btu", 0.002);
            public DoubleValue TubeFoul
            { get { return _tubefouling; } set { _tubefouling = value; } }
            /// <summary>
            /// Starts at zero with an empty unit string; it is noted as not converted on every run.
            /// </summary>
            private DoubleValue _layerthick = new DoubleValue("", 0);
            public DoubleValue TubeLayer
            { get { return _layerthick; } set { _layerthick = value; } }
            public DoubleValue TubeFilmCoef { get; set; }
            public DoubleValue TubeFilmScale { get; set; }
            public DoubleValue DPBundle { get; set; }
            /// <summary>
            /// Stored as an int; ConvertParameters treats zero as absent.
            /// </summary>
            public int FinNumber { get; set; }
            public DoubleValue DPUnit { get; set; }
            public DoubleValue MinDPUnit { get; set; }
            public DoubleValue MaxDPUnit { get; set; }
            public DoubleValue MinTubeVelocity { get; set; }
            public DoubleValue MaxTubeVelocity { get; set; }
            private double _tubedpscale = 1;
            public double TubeDPScale
            { get { return _tubedpscale; } set { _tubedpscale = value; } }
            /// <summary>
            /// Default fin thickness, carried in inches. Like TubeFoul and FinTCond, it makes
            /// ConvertParameters convert a value even when the input omits it.
            /// </summary>
            private DoubleValue _finthickness = new DoubleValue("IN", 0.016928);
            public DoubleValue FinThick
            { get { return _finthickness; } set { _finthickness = value; } }
            public DoubleValue FinHeight { get; set; }
            public DoubleValue FinArea { get; set; }
            /// <summary>
            /// Starts at 100 and is noted as not converted on every run, since a plain double
            /// cannot show whether it was set.
            /// </summary>
            private double _fineff = 100;
            public double FinEff
            { get { return _fineff; } set { _fineff = value; } }
            /// <summary>
            /// Default fin conductivity in the stated unit. It is converted through the
            /// CONDUCTIVITY class when no other value was given.
            /// </summary>
            private DoubleValue _finthermalcond = new DoubleValue("Btu/hr-ft-F", 128.3);
            public DoubleValue FinTCond
            { get { return _finthermalcond; } set { _finthermalcond = value; } }
            public DoubleValue FinBondResist { get; set; }
            public DoubleValue BundleWidth { get; set; }
            public DoubleValue MinBundleWidth { get; set; }
            public DoubleValue MaxBundleWidth { get; set; }
            public DoubleValue BundleLength { get; set; }
            public DoubleValue AirFouling { get; set; }
            public DoubleValue AirLayerThick { get; set; }
            public DoubleValue AirFilmCoef { get; set; }
            /// <summary>
            /// Public field backing AirFilmScale; it starts at 1 and is noted as not converted in
            /// every case.
            /// </summary>
            public double _airfilmscale = 1;
            public double AirFilmScale
            { get { return _airfilmscale; } set { _airfilmscale = value; } }
            public DoubleValue AirDPBundle { get; set; }
            public DoubleValue MinAirDPBundle { get; set; }
            public DoubleValue MaxAirDPBundle { get; set; }
            private double _airdpbunscale = 1;
            public double AirDPBunScale { get { return _airdpbunscale; } set { _airdpbunscale = value; } }
            public DoubleValue MinAirVelo { get; set; }
            public DoubleValue MaxAirVelo { get; set; }
            public DoubleValue FanDiameter { get; set; }
            /// <summary>
            /// Starts at 100; ConvertParameters copies it to FanEfficiency as a bare number,
            /// without unit conversion.
            /// </summary>
            private double _faneff = 100;
            public double FanEff { get { return _faneff; } set { _faneff = value; } }
            public DoubleValue FanPower { get; set; }
            public DoubleValue NozInID { get; set; }
            public DoubleValue NozOutID { get; set; }
            public DoubleValue TTempSpec { get; set; }
            public DoubleValue ATempSpec { get; set; }
            public DoubleValue DutySpec { get; set; }
            public DoubleValue HOCISpec { get; set; }
            public DoubleValue COCISpec { get; set; }
            public DoubleValue HIHOSpec { get; set; }
            /// <summary>
            /// No RealParameterTable entry maps here, so HICOSpec is set only by the named key
            /// HICOSPEC in SetParData.
            /// </summary>
            public DoubleValue HICOSpec { get; set; }
            public DoubleValue TLFracSpec { get; set; }
            /// <summary>
            /// Used when the first PARAMETER line is named rather than positional; the defaults
            /// above are the only values until SetParData fills more.
            /// </summary>
            public RealParameter() { }
            /// <summary>
            /// Reads a comma-separated list whose first entry belongs to table position startPar,
            /// with each later entry going to the next position. Example: startPar 10 with 1.5,
            /// ,0.1 sets TubeID to 1.5. Position 11 is skipped, so TubeOD keeps its earlier value,
            /// and TubeThick is set to 0.1.
            /// </summary>
            public RealParameter(string source, int startPar)
            {
                string[] sPar = source.Split(new char[] { ',' });
                string strPar = string.Empty; int currentPar = -1;
                for (int i = 0; i < sPar.Length; i++)
                {
                    strPar = sPar[i];
                    // Blank entries only advance the position, which lets the input skip fields
                    // while keeping later values aligned.
                    if (!string.IsNullOrEmpty(strPar.Trim()))
                    {
                        currentPar = startPar + i;
                        RetrieveParameter(strPar, currentPar);
                    }
                }
            }
            private void RetrieveParameter(string parameter, int index)
            {
                // Every positional value gets an empty unit string and replaces the whole field,
                // so a default unit such as the one on TubeFoul is not carried over. A non-numeric
                // entry throws and ends parsing of the whole unit.
                DoubleValue value = new DoubleValue("",Convert.ToDouble(parameter));
                // Casting any int to the enum succeeds in C#. Positions naming a Dummy entry, or
                // lying past the last entry, reach default and are dropped.
                switch ((RealParameterTable)index)
                {
                    case RealParameterTable.AreaTotal:
                        TotalArea = value;
                        break;
                    case RealParameterTable.AreaMin:
                        MinArea = value;
                        break;
                    case RealParameterTable.AreaMax:
                        MaxArea = value;
                        break;
                    case RealParameterTable.Uestimate:
                        UEstimate = value;
                        break;
                    case RealParameterTable.Uscale:
                        // Scale and efficiency fields keep only the number, since they are plain
                        // doubles.
                        UScale = value.Value;
                        break;
                    case RealParameterTable.TubeLength:
                        TubeLengeh = value;
                        break;
                    case RealParameterTable.TubeLengthMin:
                        MinTubeLength = value;
                        break;
                    case RealParameterTable.TubeLengthMax:
                        MaxTubeLength = value;
                        break;
                    case RealParameterTable.TubeLengthInc:
                        TubeIncLength = value;
                        break;
                    case RealParameterTable.TubeID:
                        TubeID = value;
                        break;
                    case RealParameterTable.TubeOD:
                        TubeOD = value;
                        break;
                    case RealParameterTable.TubeThick:
                        TubeThick = value;
                        break;
                    case RealParameterTable.TubeNPS:
                        TubeNPS = value;
                        break;
                    case RealParameterTable.TransPitch:
                        TransPitch = value;
                        break;
                    case RealParameterTable.LongPitch:
                        LongPitch = value;
                        break;
                    case RealParameterTable.TubeTCond:
                        TubeTCond = value;
                        break;
                    case RealParameterTable.TubeFoul:
                        TubeFoul = value;
                        break;
                    case RealParameterTable.TubeLayer:
                        TubeLayer = value;
                        break;
                    case RealParameterTable.TubefilmCoef:
                        TubeFilmCoef = value;
                        break;
                    case RealParameterTable.TubefilmScale:
                        TubeFilmScale = value;
                        break;
                    case RealParameterTable.dPBundle:
                        DPBundle = value;
                        break;
                    case RealParameterTable.nFins:
                        // Convert.ToInt32 on a double rounds to the nearest integer with ties to
                        // even, so 12.5 gives 12 and 13.5 gives 14. The named path in SetParData
                        // truncates instead.
                        FinNumber = Convert.ToInt32(value.Value);
                        break;
                    case RealParameterTable.dPUnit:
                        DPUnit = value;
                        break;
                    case RealParameterTable.dPUnitMin:
                        MinDPUnit = value;
                        break;
                    case RealParameterTable.dPUnitMax:
                        MaxDPUnit = value;
                        break;
                    case RealParameterTable.TubeVeloMin:
                        MinTubeVelocity = value;
                        break;
                    case RealParameterTable.TubeBVeloMax:
                        MaxTubeVelocity = value;
                        break;
                    case RealParameterTable.dPTubeScale:
                        TubeDPScale = value.Value;
                        break;
                    case RealParameterTable.FinThick:
                        FinThick = value;
                        break;
                    case RealParameterTable.FinHeight:
                        FinHeight = value;
                        break;
                    case RealParameterTable.UFinArea:
                        FinArea = value;
                        break;
                    case RealParameterTable.FinEff:
                        FinEff = value.Value;
                        break;
                    case RealParameterTable.FinTCond:
                        FinTCond = value;
                        break;
                    case RealParameterTable.FinBondResist:
                        FinBondResist = value;
                        break;
                    case RealParameterTable.BundleWidth:
                        BundleWidth = value;
                        break;
                    case RealParameterTable.BundleWidthMin:
                        MinBundleWidth = value;
                        break;
                    case RealParameterTable.BundleWidthMax:
                        MaxBundleWidth = value;
                        break;
                    case RealParameterTable.BundleLength:
                        BundleLength = value;
                        break;
                    case RealParameterTable.AFoulResist:
                        AirFouling = value;
                        break;
                    case RealParameterTable.AFoulLayer:
                        AirLayerThick = value;
                        break;
                    case RealParameterTable.AFilmCoef:
                        AirFilmCoef = value;
                        break;
                    case RealParameterTable.AFilmScale:
                        AirFilmScale = value.Value;
                        break;
                    case RealParameterTable.AdPBun:
                        AirDPBundle = value;
                        break;
                    case RealParameterTable.AdPBunMin:
                        MinAirDPBundle = value;
                        break;
                    case RealParameterTable.AdPBunMax:
                        MaxAirDPBundle = value;
                        break;
                    case RealParameterTable.AdPBunScale:
                        AirDPBunScale = value.Value;
                        break;
                    case RealParameterTable.AveloMin:
                        MinAirVelo = value;
                        break;
                    case RealParameterTable.AveloMax:
                        MaxAirVelo = value;
                        break;
                    case RealParameterTable.FanDiam:
                        FanDiameter = value;
                        break;
                    case RealParameterTable.FanEff:
                        FanEff = value.Value;
                        break;
                    case RealParameterTable.FanPower:
                        FanPower = value;
                        break;
                    case RealParameterTable.NozInID:
                        NozInID = value;
                        break;
                    case RealParameterTable.NozOutID:
                        NozOutID = value;
                        break;
                    case RealParameterTable.TTempSpec:
                        TTempSpec = value;
                        break;
                    case RealParameterTable.ATempSpec:
                        ATempSpec = value;
                        break;
                    case RealParameterTable.DutySpec:
                        DutySpec = value;
                        break;
                    case RealParameterTable.HOCISpec:
                        HOCISpec = value;
                        break;
                    case RealParameterTable.COCISpec:
                        COCISpec = value;
                        break;
                    case RealParameterTable.HIHOSpec:
                        HIHOSpec = value;
                        break;
                    case RealParameterTable.TLFracSpec:
                        TLFracSpec = value;
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// Holds the integer design options. As with RealParameter, values arrive positionally
        /// through IntegerParameterTable or by name through SetIntData. Several fields start at
        /// non-zero defaults that ConvertParameters relies on.
        /// </summary>
        public class IntegerParameter : PropertyItem
        {
            /// <summary>
            /// Flag fields start false. The positional path only ever sets them true, on an input
            /// of 1, while SetIntData can also clear them.
            /// </summary>
            public bool IFDESIGN { get; set; }
            public bool IFHOTAIR { get; set; }
            public bool IFCOCURRENT { get; set; }
            public int BWG { get; set; }
            public int TUBESCHEDULE { get; set; }
            public int TUBENUMBER { get; set; }
            public int PASSNUMBER { get; set; }
            public int MINPASS { get; set; }
            public int MAXPASS { get; set; }
            private int _ipattern = 0;
            /// <summary>
            /// Convert to HYSYS
            /// TUBEPATTERN = ins value 0 => "Inline Rectangular"
            //                ins value 1 => "Staggered Triangular"
            //When we convert to HYSYS, the default value is 1 when IPATTERN=0, and is 0 when IPATTERN=1.
            /// </summary>
            public int TUBEPATTERN
            {
                get { return _ipattern; }
                set { _ipattern = value; }
            }
            public int TUBEROWNUMBER { get; set; }
            public int MINTUBEROW { get; set; }
            public int MAXTUBEROW { get; set; }
            private int _tubematerial = 1;
            /// <summary>
            /// Convert to HYSYS
            /// TUBEMATERIAL = ins value 1 => "Carbon Steel"
            //                ins value 2 => "304 S.S."
            //                ins value 3 => "316 S.S."
            //When we convert to HYSYS, we will ignore value 2 and 3, and keep the default value ("Carbon Steel") of HYSYS.
            /// </summary>
            public int TUBEMATERIAL
            {
                get { return _tubematerial; }
                set { _tubematerial = value; }
            }
            /// <summary>
            /// Starts at 1 and is not passed to the cooler; conversion records nBunSeries as not
            /// converted.
            /// </summary>
            private int _seriesBun = 1;
            public int SBUNDLENUMBER
            {
                get { return _seriesBun; }
                set { _seriesBun = value; }
            }
            /// <summary>
            /// Starts at 1, which becomes the cooler's BundleNumberPerBay when the input omits it.
            /// </summary>
            private int _parallelBun = 1;
            public int PBUNDLENUMBER
            {
                get { return _parallelBun; }
                set { _parallelBun = value; }
            }
            /// <summary>
            /// Starts at 20, which is not 1. Unless the input sets fin material to 1,
            /// ConvertParameters adds a not-converted note for FinMaterial and does not assign the
            /// cooler's fin material.
            /// </summary>
            private int _finmaterial = 20;
            /// <summary>
            /// If FinMaterial=1, then we set HYSYS to "Carbon Steel"
            /// In other values case, we ignore value 2 and 3, and keep the default value ("Aluminium") of HYSYS.
            /// </summary>
            public int FINMATERIAL
            {
                get { return _finmaterial; }
                set { _finmaterial = value; }
            }
            /// <summary>
            /// Has no initializer, so it is 0 when the input omits it, and that 0 is passed to
            /// BayNumberPerUnit.
            /// </summary>
            public int PBAYNUMBER { get; set; }
            /// <summary>
            /// The bay count bounds start at 1 and 10 and are noted as not converted on every run.
            /// </summary>
            private int _minbayno = 1;
            public int MINPBAYNUMBER
            {
                get { return _minbayno; }
                set { _minbayno = value; }
            }
            private int _maxbayno = 10;
            public int MAXPBAYNUMBER
            {
                get { return _maxbayno; }
                set { _maxbayno = value; }
            }
            /// <summary>
            /// Starts at 0, so IsFanForced is true when the input omits the draft type.
            /// </summary>
            private int _idrafttype = 0;
            /// <summary>
            /// If iDraft=0 then we set "Forced" in HYSYS;
            /// Otherwise, we set "Induced"
            /// </summary>
            public int DRAFTTYPE
            {
                get { return _idrafttype; }
                set { _idrafttype = value; }
            }            
            public int FANNUMBER { get; set; }
            /// <summary>
            /// Starts true. The positional path clears it only for an input of 0, while SetIntData
            /// clears it for any value other than 1.
            /// </summary>
            private bool _hasnozzle = true;
            public bool HASNOZZLE
            {
                get { return _hasnozzle; }
                set { _hasnozzle = value; }
            }
            /// <summary>
            /// Nozzle counts start at 1 and are noted as not converted on every run.
            /// </summary>
            private int _nin = 1;
            public int NOZZLEINNUMBER
            {
                get { return _nin; }
                set { _nin = value; }
            }
            private int _nout = 1;
            public int NOZZLEOUTNUMBER
            {
                get { return _nout; }
                set { _nout = value; }
            }
            public int SPECTYPE { get; set; }
            public bool NOSTDTEMAPR { get; set; }
            public bool NOEXTTEMAPR { get; set; }
            public bool NOZONEPR { get; set; }
            public bool NOMONITORPR { get; set; }
            public IntegerParameter() { }
            /// <summary>
            /// Reads positional integers starting at table position startPar. At most 34 entries
            /// are read; any further entries are dropped, and positions past the last table entry
            /// reach default. Example: startPar 22 with 0,3 sets DRAFTTYPE to 0 and FANNUMBER to 3.
            /// </summary>
            public IntegerParameter(string source, int startPar)
            {
                string[] sPar = source.Split(new char[] { ',' });
                string strPar = string.Empty; int currentPar = -1;
                for (int i = 0; i < 34 && i < sPar.Length; i++)
                {
                    strPar = sPar[i];
                    // Blank entries skip their position, leaving the default or earlier value.
                    if (!string.IsNullOrEmpty(strPar.Trim()))
                    {
                        currentPar = startPar + i;
                        RetrieveParameter(strPar, currentPar);
                    }
                }
            }
            private void RetrieveParameter(string parameter, int index)
            {
                // Convert.ToInt32 on a string accepts only whole numbers, so an entry such as 1.0
                // throws and stops parsing of the unit.
                int value = Convert.ToInt32(parameter);
                switch ((IntegerParameterTable)index)
                {
                    case IntegerParameterTable.IfDesign:
                        // Only 1 sets the flag; 0 or any other value leaves it as it was.
                        if (value.Equals(1))
                        {
                            IFDESIGN = true;
                        }
                        break;
                    case IntegerParameterTable.IfHotAir:
                        if (value.Equals(1))
                        {
                            IFHOTAIR = true;
                        }
                        break;
                    case IntegerParameterTable.IfCoCurrent:
                        if (value.Equals(1))
                        {
                            IFCOCURRENT = true;
                        }
                        break;
                    case IntegerParameterTable.iBWG:
                        BWG = value;
                        break;
                    case IntegerParameterTable.iTubeSchedule:
                        TUBESCHEDULE = value;
                        break;
                    case IntegerParameterTable.nTubes:
                        TUBENUMBER = value;
                        break;
                    case IntegerParameterTable.nTubePass:
                        PASSNUMBER = value;
                        break;
                    case IntegerParameterTable.nTubePassMin:
                        MINPASS = value;
                        break;
                    case IntegerParameterTable.nTubePassMax:
                        MAXPASS = value;
                        break;
                    case IntegerParameterTable.iPattern:
                        TUBEPATTERN = value;
                        break;
                    case IntegerParameterTable.nTubeRow:
                        TUBEROWNUMBER = value;
                        break;
                    case IntegerParameterTable.nTubeRowMin:
                        MINTUBEROW = value;
                        break;
                    case IntegerParameterTable.nTubeRowMax:
                        MAXTUBEROW = value;
                        break;
                    case IntegerParameterTable.TubeMaterial:
                        TUBEMATERIAL = value;
                        break;
                    case IntegerParameterTable.nBunSeries:
                        SBUNDLENUMBER = value;
                        break;
                    case IntegerParameterTable.nBunParallel:
                        PBUNDLENUMBER = value;
                        break;
                    case IntegerParameterTable.FinMaterial:
                        FINMATERIAL = value;
                        break;
                    case IntegerParameterTable.nBayParallel:
                        PBAYNUMBER = value;
                        break;
                    case IntegerParameterTable.MinBayParallel:
                        MINPBAYNUMBER = value;
                        break;
                    case IntegerParameterTable.MaxBayParallel:
                        MAXPBAYNUMBER = value;
                        break;
                    case IntegerParameterTable.iDraft:
                        DRAFTTYPE = value;
                        break;
                    case IntegerParameterTable.nFan:
                        FANNUMBER = value;
                        break;
                    case IntegerParameterTable.NozType:
                        // Only 0 clears HASNOZZLE; any other value leaves the default true.
                        if (value.Equals(0))
                        {
                            HASNOZZLE = false;
                        }
                        break;
                    case IntegerParameterTable.nNozIn:
                        NOZZLEINNUMBER = value;
                        break;
                    case IntegerParameterTable.nNozOut:
                        NOZZLEOUTNUMBER = value;
                        break;
                    case IntegerParameterTable.SpecType:
                        SPECTYPE = value;
                        break;
                    case IntegerParameterTable.iPrStdTema:
                        // The four print options are stored inverted: an input of 0 sets the
                        // matching NO flag, and other values leave it false.
                        if (value.Equals(0))
                        {
                            NOSTDTEMAPR = true;
                        }
                        break;
                    case IntegerParameterTable.iPrExtTema:
                        if (value.Equals(0))
                        {
                            NOEXTTEMAPR = true;
                        }
                        break;
                    case IntegerParameterTable.iPrZone:
                        if (value.Equals(0))
                        {
                            NOZONEPR = true;
                        }
                        break;
                    case IntegerParameterTable.iPrMonitor:
                        if (value.Equals(0))
                        {
                            NOMONITORPR = true;
                        }
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// Positions in the integer list, starting at 1. The number in an INTEGER(n) subscript is
        /// one of these values, and RetrieveParameter casts startPar plus the entry's offset to
        /// this enum.
        /// </summary>
        public enum IntegerParameterTable
        {
            IfDesign = 1,
            IfHotAir,
            IfCoCurrent,
            iBWG,
            iTubeSchedule,
            nTubes,
            nTubePass,
            nTubePassMin,
            nTubePassMax,
            iPattern,
            nTubeRow,
            nTubeRowMin,
            nTubeRowMax,
            TubeMaterial,
            nBunSeries,
            nBunParallel,
            /// <summary>
            /// Dummy entries hold a position, 17 here, so later members keep their numbers; nothing
            /// reads them.
            /// </summary>
            Dummy1,
            FinMaterial,
            nBayParallel,
            MinBayParallel,
            MaxBayParallel,
            iDraft,
            nFan,
            NozType,
            nNozIn,
            nNozOut,
            SpecType,
            /// <summary>
            /// Positions 28 and 29 are placeholders, which puts iPrStdTema at 30 and iPrMonitor at
            /// 33, the last entry.
            /// </summary>
            Dummy2,
            Dummy3,
            iPrStdTema,
            iPrExtTema,
            iPrZone,
            iPrMonitor,
        }
        /// <summary>
        /// Positions in the real list, starting at 1, used the same way as IntegerParameterTable;
        /// for example, TubeID is 10 and TLFracSpec is 67.
        /// </summary>
        public enum RealParameterTable
        {
            AreaTotal = 1,
            AreaMin,
            AreaMax,
            Uestimate,
            Uscale,
            TubeLength,
            TubeLengthMin,
            TubeLengthMax,
            TubeLengthInc,
            TubeID,
            TubeOD,
            TubeThick,
            TubeNPS,
            TransPitch,
            LongPitch,
            TubeTCond,
            TubeFoul,
            TubeLayer,
            TubefilmCoef,
            TubefilmScale,
            dPBundle,
            nFins,
            /// <summary>
            /// Placeholder at 23, between nFins at 22 and dPUnit at 24.
            /// </summary>
            Dummy1,
            dPUnit,
            dPUnitMin,
            dPUnitMax,
            TubeVeloMin,
            TubeBVeloMax,
            dPTubeScale,
            FinThick,
            FinHeight,
            UFinArea,
            FinEff,
            FinTCond,
            FinBondResist,
            BundleWidth,
            BundleWidthMin,
            BundleWidthMax,
            BundleLength,
            AFoulResist,
            AFoulLayer,
            AFilmCoef,
            AFilmScale,
            AdPBun,
            AdPBunMin,
            AdPBunMax,
            AdPBunScale,
            AveloMin,
            AveloMax,
            FanDiam,
            FanEff,
            FanPower,
            NozInID,
            NozOutID,
            TTempSpec,
            ATempSpec,
            /// <summary>
            /// Placeholder at 57, so DutySpec is 58.
            /// </summary>
            Dummy2,
            DutySpec,
            HOCISpec,
            COCISpec,
            HIHOSpec,
            /// <summary>
            /// Placeholders 62 to 66 put TLFracSpec at 67; there is no position for HICOSpec.
            /// </summary>
            Dummy3,
            Dummy4,
            Dummy5,
            Dummy6,
            Dummy7,
            TLFracSpec,
        }
        /// <summary>
        /// Null until a PARAMETER line is parsed. A positional PARAMETER line replaces it with a
        /// new object, discarding values from earlier lines, while a named line only adds to the
        /// existing one.
        /// </summary>
        public RealParameter REALPARA { get; set; }
        /// <summary>
        /// Same lifecycle as REALPARA, driven by INTEGER lines.
        /// </summary>
        public IntegerParameter INTPARA { get; set; }
        public bool USEDPCORRELATION { get; set; }
        public bool ADDVAVLE { get; set; }
        /// <summary>
        /// Parses the object and registers it in P2BaseObject.g_Map under the air-cooled key plus
        /// UID. Registration sits after SetValue inside the try. A unit whose text fails to parse
        /// is therefore logged at high warning level and left out of the map, although members
        /// parsed before the failure remain set.
        /// </summary>
        public P2AirCooledHeatExchanger(P2BaseObject obj)
        {
            try
            {
                SetValue(obj);
                P2BaseObject.g_Map.Add(CUnitOperation.AIRCOOLEDHX + UID, this);
            }
            catch (Exception)
            {
                DebugPrint.OutputDebugString(DebugLevel.P2DATAPARSER, WarningLevel.HIGH, string.Format(P2Globalization.GetString("ParseUO"), "AirCooledHeatExchanger", UID));
            }
        }
        private void SetValue(P2BaseObject obj)
        {
            // The header line, with its head removed by RemoveHead, goes to SetHeadData in the
            // base class.
            string headString = ParseUtilty.RemoveHead(obj.Name, ' ').Trim();
            SetHeadData(headString);
            // P2Paragraphy collects the header and every child line, each followed by a newline,
            // including lines this parser ignores. Convert2HYSYSObj attaches it to the cooler as a
            // note.
            P2Paragraphy = obj.ToString() + "\n";
            foreach (P2BaseObject childObj in obj.Children)
            {
                P2Paragraphy = P2Paragraphy + childObj.ToString() + "\n";
                // Child text is upper-cased once here, so the keyword tests, the Side parser and
                // the named-parameter maps all work on upper case.
                string strChildObj = childObj.Name.ToUpper();
                string strSource = string.Empty;
                //SIDE
                if (strChildObj.StartsWith(CUnitOperation.SIDE) && strChildObj.Contains('('))
                {
                    // For SIDE(TUBES) FEED=S1 M=P1, the head token SIDE(TUBES) gives the subscript
                    // TUBES, and the remaining text, FEED=S1 M=P1, becomes the Side source.
                    strSource = ParseUtilty.RemoveHead(strChildObj, ' ').Trim();
                    string strInt = ParseUtilty.GetHead(strChildObj, ' ').Trim();
                    string strSide = ParseUtilty.GetParentheses(strInt).Trim();
                    // The subscript is matched, ignoring case, against the tube keyword or 1 and
                    // against the air keyword or 2. A subscript matching neither is skipped.
                    if (string.Compare(strSide, CUnitOperation.TUBES, true) == 0 ||
                        string.Compare(strSide, "1", true) == 0)
                    {
                        TUBE = new Side(strSource);
                    }
                    if (string.Compare(strSide, CUnitOperation.AIRSIDE, true) == 0 ||
                        string.Compare(strSide, "2", true) == 0)
                    {
                        AIR = new Side(strSource);
                    }
                }
                //INTEGER
                else if (strChildObj.StartsWith(CUnitOperation.INTEGER))
                {
                    // The keyword with its subscript is removed, which leaves only the value list.
                    strSource = ParseUtilty.RemoveHead(strChildObj, ' ').Trim();
                    int currentIntPara = -1;
                    // A numeric subscript such as INTEGER(22) starts a positional list at that
                    // table position and replaces INTPARA. Any other subscript is a field name, in
                    // which case the existing INTPARA is kept and updated.
                    if (int.TryParse(ParseUtilty.GetParentheses(strChildObj).Trim(), out currentIntPara))
                    {
                        INTPARA = new IntegerParameter(strSource, currentIntPara);
                    }
                    else
                    {
                        if (INTPARA == null)
                        {
                            INTPARA = new IntegerParameter();
                        }
                        // A named entry takes exactly one whole number; a list or a decimal makes
                        // int.Parse throw, which ends parsing of the unit.
                        SetIntData(ParseUtilty.GetParentheses(strChildObj).Trim(), int.Parse(strSource));
                    }
                }
                //PARAMETER
                else if (strChildObj.StartsWith(CUnitOperation.PARAMETER))
                {
                    // Same scheme as INTEGER: a numeric subscript gives a positional list, and
                    // anything else names one real field.
                    strSource = ParseUtilty.RemoveHead(strChildObj, ' ').Trim();
                    int currentIntPara = -1;
                    if (int.TryParse(ParseUtilty.GetParentheses(strChildObj).Trim(), out currentIntPara))
                    {
                        REALPARA = new RealParameter(strSource, currentIntPara);
                    }
                    else
                    {
                        if (REALPARA == null)
                        {
                            REALPARA = new RealParameter();
                        }
                        // double.Parse accepts a single value here; a list makes it throw and
                        // stops parsing.
                        SetParData(ParseUtilty.GetParentheses(strChildObj).Trim(), double.Parse(strSource));
                    }
                }
            }
        }
        /// <summary>
        /// Builds the HYSYS air cooler and any helper objects and returns them with the cooler
        /// first. The steps run in a fixed order. Sides set the tube streams and may add a mixer or
        /// splitter. Parameters fill the cooler. Heating curves need the final first inlet and
        /// outlet. The generic inlet and outlet lists are filled last, before SetCreateStreams
        /// receives the whole collection. Any exception gives a null result and a high-level log
        /// entry, and objects already built are discarded.
        /// </summary>
        public override HYSYSObjects.HYSYSBaseObject[] Convert2HYSYSObj()
        {
            HYSYSObjects.HYSYSBaseObject[] bReturn = null;
            try
            {
                HYSYSAirCooler aircooler = new HYSYSAirCooler();
                List<HYSYSBaseObject> objCollection = new List<HYSYSBaseObject>();
                objCollection.Add(aircooler);
                // The raw input text becomes the first note, ahead of notes from the parameter
                // conversion.
                aircooler.ConvertNotes.Add(P2Paragraphy);
                aircooler.UID = UID;
                aircooler.Name = Name;
                // Must precede ConvertHCurves and SetInletAndOutletStreams, which read the
                // tube-side lists it fills.
                ConvertSides(aircooler, objCollection);
                ConvertParameters(aircooler, objCollection);
                ConvertHCurves(aircooler, objCollection);
                SetInletAndOutletStreams(aircooler);
                // Called last, once InletStreams and OutletStreams hold the final tube streams,
                // and handed the same collection that is returned.
                aircooler.SetCreateStreams(objCollection);
                bReturn = objCollection.ToArray();
            }
            catch (Exception)
            {
                bReturn = null;
                DebugPrint.OutputDebugString(DebugLevel.P2DATAPARSER, WarningLevel.HIGH, string.Format(P2Globalization.GetString("ConvertUO"), "AirCooledHeatExchanger", UID));
            }
            return bReturn;
        }
        /// <summary>
        /// Copies tube-side feeds and products onto the cooler, passing multiple feeds or products
        /// through a mixer or splitter helper, and marks every air-side stream for deletion.
        /// Air-side products are kept nowhere else, and the air side's method is not read.
        /// </summary>
        private void ConvertSides(HYSYSAirCooler aircooler, List<HYSYSBaseObject> objCollection)
        {
            bool bUseMethod = false;
            if (TUBE != null)
            {
                if (TUBE.FEED != null)
                {
                    foreach (string strFeed in TUBE.FEED)
                    {
                        aircooler.TubeSideInletStreams.Add(strFeed);
                    }
                }
                // M is null when the side had no M= entry, so both tests guard the loop.
                if (TUBE.M != null && TUBE.M.Count > 0)
                {
                    foreach (string strM in TUBE.M)
                    {
                        aircooler.TubeSideOutletStreams.Add(strM);
                    }
                }
                // A tube-side method sets the cooler's fluid package and, through bUseMethod, that
                // of any mixer or splitter added below. Without it, their fluid package is not set
                // here.
                if (!string.IsNullOrEmpty(TUBE.METHOD))
                {
                    bUseMethod = true;
                    aircooler.FluidPackage = HYSYSFluidPackages.GetMethodName(TUBE.METHOD);
                }
                // With two or more feeds, the helper works on the cooler's generic InletStreams,
                // so the feeds are copied there first and whatever the helper leaves there is
                // copied back as the tube-side inlets. Example: feeds S1 and S2 go into
                // InletStreams, HandleMultipleFeedToMixer runs, and TubeSideInletStreams is
                // rebuilt from InletStreams afterwards.
                if (aircooler.TubeSideInletStreams.Count > 1)
                {
                    aircooler.InletStreams.Clear();
                    foreach (string strFeed in aircooler.TubeSideInletStreams)
                    {
                        aircooler.InletStreams.Add(strFeed);
                    }
                    // The mixer is added to the collection only when the helper returns one; the
                    // copy-back below runs either way.
                    HYSYSMixer mixer = HYSYSObjectHelper.HandleMultipleFeedToMixer(aircooler);
                    if (mixer != null)
                    {
                        objCollection.Add(mixer);
                        if (bUseMethod)
                        {
                            mixer.FluidPackage = aircooler.FluidPackage;
                        }
                        mixer.SetCreateStreams(objCollection);
                    }
                    aircooler.TubeSideInletStreams.Clear();
                    foreach (string strFeed in aircooler.InletStreams)
                    {
                        aircooler.TubeSideInletStreams.Add(strFeed);
                    }
                }
                // Products follow the same round trip through OutletStreams and
                // HandleMultipleProductInSamePhase.
                if (aircooler.TubeSideOutletStreams.Count > 1)
                {
                    aircooler.OutletStreams.Clear();
                    foreach (string strM in aircooler.TubeSideOutletStreams)
                    {
                        aircooler.OutletStreams.Add(strM);
                    }
                    HYSYSSplitter splitter = HYSYSObjectHelper.HandleMultipleProductInSamePhase(aircooler);
                    if (splitter != null)
                    {
                        objCollection.Add(splitter);
                        if (bUseMethod)
                        {
                            splitter.FluidPackage = aircooler.FluidPackage;
                        }
                        splitter.SetCreateStreams(objCollection);
                    }
                    aircooler.TubeSideOutletStreams.Clear();
                    foreach (string strM in aircooler.OutletStreams)
                    {
                        aircooler.TubeSideOutletStreams.Add(strM);
                    }
                }
            }
            // Air-side feeds are kept as AirSideInletStreams and are also listed in
            // TobeDeletedStreams, together with air-side products.
            if (AIR != null)
            {
                if (AIR.FEED != null)
                {
                    foreach (string strFeed in AIR.FEED)
                    {
                        aircooler.AirSideInletStreams.Add(strFeed);
                        aircooler.TobeDeletedStreams.Add(strFeed);
                    }
                }
                if (AIR.M != null)
                {
                    foreach (string strM in AIR.M)
                    {
                        aircooler.TobeDeletedStreams.Add(strM);
                    }
                }
            }
        }
        /// <summary>
        /// Maps parsed parameters onto the cooler. Fields with a HYSYS counterpart are copied, with
        /// unit conversion for real values. The rest become KeyWordWasNotConverted notes, some only
        /// when set and some on every run, depending on whether the field can be told apart from
        /// its default.
        /// </summary>
        private void ConvertParameters(HYSYSAirCooler aircooler, List<HYSYSBaseObject> objCollection)
        {
            if (INTPARA != null)
            {
                #region INTPARA
                aircooler.IsCoCurrent = INTPARA.IFCOCURRENT;
                // Only material code 1 is mapped. With the default of 1 the tube material is set;
                // any other code leaves the cooler's material unassigned and adds a note.
                if (INTPARA.TUBEMATERIAL == 1)
                {
                    aircooler.TubeMaterial = "Carbon Steel";
                }
                else
                {
                    aircooler.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "TubeMaterial"));
                }
                // Pattern 0, the default, gives an inline bundle; any other value gives false.
                aircooler.IsInlineBundle = INTPARA.TUBEPATTERN == 0 ? true : false;
                aircooler.TubeNumber = INTPARA.TUBENUMBER;
                aircooler.TubePassNumber = INTPARA.PASSNUMBER;
                aircooler.TubeRowNumber = INTPARA.TUBEROWNUMBER;
                aircooler.BundleNumberPerBay = INTPARA.PBUNDLENUMBER;
                // PBAYNUMBER has no default, so an omitted bay count reaches the cooler as 0.
                aircooler.BayNumberPerUnit = INTPARA.PBAYNUMBER;
                if (INTPARA.FINMATERIAL == 1)
                {
                    aircooler.FinMaterial = "Carbon Steel";
                }
                else
                {
                    aircooler.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "FinMaterial"));
                }
                // Draft type 0, the default, means forced fans; any other value means not forced.
                aircooler.IsFanForced = INTPARA.DRAFTTYPE == 0 ? true : false;
                aircooler.FanNumber = INTPARA.FANNUMBER;
                // These keywords are noted on every conversion, whether or not the input gave
                // them, because the integer fields cannot show whether they were set.
                aircooler.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "IfDesign"));
                aircooler.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "IfHotAir"));
                aircooler.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "iBWG"));
                aircooler.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "iTubeSchedule"));
                aircooler.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "nTubePassMin"));
                aircooler.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "nTubePassMax"));
                aircooler.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "nTubeRowMin"));
                aircooler.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "nTubeRowMax"));
                aircooler.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "nBunSeries"));
                aircooler.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "MinBayParallel"));
                aircooler.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "MaxBayParallel"));
                aircooler.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "NozzlePresent"));
                aircooler.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "nNozIn"));
                aircooler.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "nNozOut"));
                aircooler.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "iPrStdTema"));
                aircooler.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "iPrExtTema"));
                aircooler.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "iPrZone"));
                aircooler.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "iPrMonitor"));
                #endregion
            }
            if (REALPARA != null)
            {
                #region REALPARA
                // Real fields without a default are copied only when present, each through
                // UnitConverter.GetHysysValue with the unit class for its quantity.
                if (REALPARA.TubeLengeh != null)
                {
                    // Tube length and fan diameter use the LENGTH class, while tube, pitch, fin
                    // and nozzle dimensions use LENGTH_B.
                    aircooler.TubeLength = UnitConverter.GetHysysValue(UnitClassEnum.LENGTH, REALPARA.TubeLengeh);
                }
                if (REALPARA.TubeID != null)
                {
                    aircooler.TubeID = UnitConverter.GetHysysValue(UnitClassEnum.LENGTH_B, REALPARA.TubeID);
                }
                if (REALPARA.TubeOD != null)
                {
                    aircooler.TubeOD = UnitConverter.GetHysysValue(UnitClassEnum.LENGTH_B, REALPARA.TubeOD);
                }
                if (REALPARA.TubeThick != null)
                {
                    aircooler.TubeThickness = UnitConverter.GetHysysValue(UnitClassEnum.LENGTH_B, REALPARA.TubeThick);
                }
                if (REALPARA.TransPitch != null)
                {
                    aircooler.TransPitch = UnitConverter.GetHysysValue(UnitClassEnum.LENGTH_B, REALPARA.TransPitch);
                }
                if (REALPARA.LongPitch != null)
                {
                    aircooler.LongPitch = UnitConverter.GetHysysValue(UnitClassEnum.LENGTH_B, REALPARA.LongPitch);
                }
                if (REALPARA.TubeTCond != null)
                {
                    aircooler.TubeTCond = UnitConverter.GetHysysValue(UnitClassEnum.CONDUCTIVITY, REALPARA.TubeTCond);
                }
                // TubeFoul, FinThick and FinTCond carry defaults, so their branches run whenever
                // REALPARA exists.
                if (REALPARA.TubeFoul != null)
                {
                    aircooler.TubeFoul = UnitConverter.GetHysysValue(UnitClassEnum.FOULING_FACTOR, REALPARA.TubeFoul);
                }
                if (REALPARA.FinThick != null)
                {
                    aircooler.FinThickness = UnitConverter.GetHysysValue(UnitClassEnum.LENGTH_B, REALPARA.FinThick);
                }
                if (REALPARA.FinTCond != null)
                {
                    aircooler.FinTCond = UnitConverter.GetHysysValue(UnitClassEnum.CONDUCTIVITY, REALPARA.FinTCond);
                }
                if (REALPARA.AirFouling != null)
                {
                    aircooler.AirFouling = UnitConverter.GetHysysValue(UnitClassEnum.FOULING_FACTOR, REALPARA.AirFouling);
                }
                if (REALPARA.FanDiameter != null)
                {
                    aircooler.FanDiameter = UnitConverter.GetHysysValue(UnitClassEnum.LENGTH, REALPARA.FanDiameter);
                }
                // Copied as a bare number, which is 100 when the input omits it.
                aircooler.FanEfficiency = REALPARA.FanEff;
                if (REALPARA.NozInID != null)
                {
                    aircooler.NozInID = UnitConverter.GetHysysValue(UnitClassEnum.LENGTH_B, REALPARA.NozInID);
                }
                if (REALPARA.NozOutID != null)
                {
                    aircooler.NozOutID = UnitConverter.GetHysysValue(UnitClassEnum.LENGTH_B, REALPARA.NozOutID);
                }
                if (REALPARA.TTempSpec != null)
                {
                    aircooler.TTempSpec = UnitConverter.GetHysysValue(UnitClassEnum.TEMPERATURE, REALPARA.TTempSpec);
                }
                if (REALPARA.HOCISpec != null)
                {
                    aircooler.HOCISpec = UnitConverter.GetHysysValue(UnitClassEnum.TEMPERATURE, REALPARA.HOCISpec);
                }
                if (REALPARA.HIHOSpec != null)
                {
                    aircooler.HIHOSpec = UnitConverter.GetHysysValue(UnitClassEnum.TEMPERATURE, REALPARA.HIHOSpec);
                }
                if (REALPARA.TLFracSpec != null)
                {
                    // The TLFracSpec value uses TEMPERATURE_SMALL rather than TEMPERATURE.
                    aircooler.TLFracSpec = UnitConverter.GetHysysValue(UnitClassEnum.TEMPERATURE_SMALL, REALPARA.TLFracSpec);
                }
                if (REALPARA.ATempSpec != null)
                {
                    aircooler.ATempSpec = UnitConverter.GetHysysValue(UnitClassEnum.TEMPERATURE, REALPARA.ATempSpec);
                }
                if (REALPARA.COCISpec != null)
                {
                    aircooler.COCISpec = UnitConverter.GetHysysValue(UnitClassEnum.TEMPERATURE, REALPARA.COCISpec);
                }
                if (REALPARA.HICOSpec != null)
                {
                    aircooler.HICOSpec = UnitConverter.GetHysysValue(UnitClassEnum.TEMPERATURE, REALPARA.HICOSpec);
                }
                //DP can be dPUnit/dPUnitMin/dPUnitMax, when dPUnit is not EMPTY, ignore its min and max value. Otherwise, use min instead of max
                bool bUseDP = false;
                if (REALPARA.DPUnit != null)
                {
                    aircooler.DP = UnitConverter.GetHysysValue(UnitClassEnum.P, REALPARA.DPUnit);
                    bUseDP = true;
                }
                // Without dPUnit, both bounds go to MAXDP, and the minimum is written second, so
                // it wins. Example: dPUnitMin 5 and dPUnitMax 10 leave MAXDP converted from 5;
                // with only dPUnitMax 10, MAXDP comes from 10.
                if (REALPARA.MaxDPUnit != null && !bUseDP)
                {
                    aircooler.MAXDP = UnitConverter.GetHysysValue(UnitClassEnum.P, REALPARA.MaxDPUnit);
                }
                if (REALPARA.MinDPUnit != null && !bUseDP)
                {
                    aircooler.MAXDP = UnitConverter.GetHysysValue(UnitClassEnum.P, REALPARA.MinDPUnit);
                }
                // Area and U-value inputs are noted only when present, since these fields have no
                // default.
                if (REALPARA.TotalArea != null)
                {
                    aircooler.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "AreaTotal"));
                }
                if (REALPARA.MaxArea != null)
                {
                    aircooler.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "AreaMax"));
                }
                if (REALPARA.MinArea != null)
                {
                    aircooler.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "AreaMin"));
                }
                if (REALPARA.UEstimate != null)
                {
                    aircooler.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "Uestimate"));
                }
                // Uscale, the tube length bounds and increment, TubeLayer, dPTubeScale, FinEff,
                // AFilmScale and the air bundle scale are noted on every run. They are plain
                // doubles or start with default objects, so a null test cannot show whether the
                // input set them.
                aircooler.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "Uscale"));
                aircooler.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "TubeLenMin"));
                aircooler.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "TubeLenMax"));
                aircooler.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "TubeLenInc"));
                if (REALPARA.TubeNPS != null)
                {
                    aircooler.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "TubeNPS"));
                }
                aircooler.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "TubeLayer"));
                if (REALPARA.TubeFilmCoef != null)
                {
                    aircooler.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "TubefilmCoef"));
                }
                if (REALPARA.TubeFilmScale != null)
                {
                    aircooler.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "TubefilmScale"));
                }
                if (REALPARA.DPBundle != null)
                {
                    aircooler.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "dPBundle"));
                }
                // FinNumber is an int, so 0 stands for absent. Input that rounds or truncates to 0
                // is also treated as absent.
                if (REALPARA.FinNumber != 0)
                {
                    aircooler.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "nFins"));
                }
                // The pressure-drop bounds are noted as unconverted only when dPUnit was present
                // and they were therefore skipped; otherwise they fed MAXDP above.
                if (REALPARA.MinDPUnit != null & bUseDP)
                {
                    aircooler.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "dPUnitMin"));
                }
                if (REALPARA.MaxDPUnit != null & bUseDP)
                {
                    aircooler.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "dPUnitMax"));
                }
                if (REALPARA.MinTubeVelocity != null)
                {
                    aircooler.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "TubeVeloMin"));
                }
                if (REALPARA.MaxTubeVelocity != null)
                {
                    aircooler.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "TubeVeloMax"));
                }
                aircooler.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "dPTubeScale"));
                if (REALPARA.FinHeight != null)
                {
                    aircooler.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "FinHeight"));
                }
                if (REALPARA.FinArea != null)
                {
                    aircooler.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "UFinArea"));
                }
                aircooler.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "FinEff"));
                if (REALPARA.FinBondResist != null)
                {
                    aircooler.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "FinBondResist"));
                }
                if (REALPARA.BundleWidth != null)
                {
                    aircooler.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "BundleWidth"));
                }
                if (REALPARA.MinBundleWidth != null)
                {
                    aircooler.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "BundleWidthMin"));
                }
                if (REALPARA.MaxBundleWidth != null)
                {
                    aircooler.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "BundleWidthMax"));
                }
                if (REALPARA.BundleLength != null)
                {
                    aircooler.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "BundleLength"));
                }
                if (REALPARA.AirLayerThick != null)
                {
                    aircooler.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "AFoulLayer"));
                }
                if (REALPARA.AirFilmCoef != null)
                {
                    aircooler.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "AFilmCoef"));
                }
                aircooler.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "AFilmScale"));
                if (REALPARA.AirDPBundle != null)
                {
                    aircooler.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "AdPBun"));
                }
                if (REALPARA.MinAirDPBundle != null)
                {
                    aircooler.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "AdPBunMin"));
                }
                if (REALPARA.MaxAirDPBundle != null)
                {
                    aircooler.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "AdPBunMax"));
                }
                aircooler.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "AdPBundleScale"));
                if (REALPARA.MinAirVelo != null)
                {
                    aircooler.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "AveloMin"));
                }
                if (REALPARA.MaxAirVelo != null)
                {
                    aircooler.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "AveloMax"));
                }
                if (REALPARA.FanPower != null)
                {
                    aircooler.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "FanPower"));
                }
                if (REALPARA.DutySpec != null)
                {
                    aircooler.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "DutySpec"));
                }
                #endregion
            }
        }
        /// <summary>
        /// Finds the heating-curve object for the cooler's UID. For each unit curve with that UID
        /// whose ConnectSide is not air, it inserts a heater between the first tube-side inlet and
        /// outlet and moves the curve to it. It runs after ConvertSides, so it sees the streams
        /// after any mixer or splitter rewrite. It needs at least one inlet and one outlet; an
        /// empty list throws, and Convert2HYSYSObj then returns null.
        /// </summary>
        private void ConvertHCurves(HYSYSAirCooler aircooler, List<HYSYSBaseObject> objCollection)
        {
            P2HCURVE hCurveObj = HYSYSObjectHelper.RetrieveHCurveObject(aircooler.UID);
            if (hCurveObj != null)
            {
                for (int i = 0; i < hCurveObj.UnitCurves.Count; i++)
                {
                    if (string.Compare(hCurveObj.UnitCurves[i].UID, aircooler.UID, true) == 0)
                    {
                        P2HCURVE.UOCurve curve = hCurveObj.UnitCurves[i];
                        string strConnectSide = curve.ConnectSide;
                        // The side test ignores case; any value other than air, including an empty
                        // one, is treated as the tube side.
                        if (string.Compare("air", strConnectSide, true) != 0)
                        {
                            HYSYSHeatExchanger heater = HYSYSObjectHelper.AddHeaterToUO(aircooler.UID,
                                                                                        aircooler.TubeSideInletStreams[0],
                                                                                        aircooler.TubeSideOutletStreams[0]);
                            if (heater != null)
                            {
                                // The curve's link and UID move from the cooler to the heater, so
                                // the heater owns the plot points and the curve no longer matches
                                // the cooler's UID.
                                hCurveObj.LinkedIDs.Remove(aircooler.UID);
                                hCurveObj.LinkedIDs.Add(heater.UID);
                                curve.UID = heater.UID;
                                heater.HcurvePlotPoint = curve.POINTS;
                                // The heater takes the cooler's fluid package only when the tube
                                // side named a method.
                                if (!string.IsNullOrEmpty(aircooler.FluidPackage))
                                {
                                    heater.FluidPackage = aircooler.FluidPackage;
                                }
                                objCollection.Add(heater);
                                // The heater is added to the returned collection, and its
                                // SetCreateStreams is handed that same collection.
                                heater.SetCreateStreams(objCollection);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Rebuilds the cooler's generic inlet and outlet lists from the tube-side lists alone, so
        /// air-side streams never appear in them. It runs after ConvertSides and ConvertHCurves, so
        /// the lists reflect the final tube streams.
        /// </summary>
        private void SetInletAndOutletStreams(HYSYSAirCooler aircooler)
        {
            aircooler.InletStreams.Clear();
            foreach (string strFeed in aircooler.TubeSideInletStreams)
            {
                aircooler.InletStreams.Add(strFeed);
            }
            aircooler.OutletStreams.Clear();
            foreach (string strFeed in aircooler.TubeSideOutletStreams)
            {
                aircooler.OutletStreams.Add(strFeed);
            }
        }
        /// <summary>
        /// Maps a named INTEGER entry, matched after upper-casing, to its field on INTPARA, which
        /// the caller creates first; unknown names are ignored. Unlike the positional path, flags
        /// are assigned both ways, so IFDESIGN given as 0 clears a flag set earlier.
        /// </summary>
        private void SetIntData(string sID, int value)
        {
            string strID = sID.ToUpper();
            switch (strID)
            {
                #region Map
                case "IFDESIGN":
                    INTPARA.IFDESIGN = value == 1 ? true : false;
                    break;
                case "IFHOTAIR":
                    INTPARA.IFHOTAIR = value == 1 ? true : false;
                    break;
                case "IFCOCURRENT":
                    INTPARA.IFCOCURRENT = value == 1 ? true : false;
                    break;
                case "IBWG":
                    INTPARA.BWG = value;
                    break;
                case "ITUBESCHEDULE":
                    INTPARA.TUBESCHEDULE = value;
                    break;
                case "NTUBES":
                    INTPARA.TUBENUMBER = value;
                    break;
                case "NTUBEPASS":
                    INTPARA.PASSNUMBER = value;
                    break;
                case "NTUBEPASSMIN":
                    INTPARA.MINPASS = value;
                    break;
                case "NTUBEPASSMAX":
                    INTPARA.MAXPASS = value;
                    break;
                case "IPATTERN":
                    INTPARA.TUBEPATTERN = value;
                    break;
                case "NTUBEROW":
                    INTPARA.TUBEROWNUMBER = value;
                    break;
                case "NTUBEROWMIN":
                    INTPARA.MINTUBEROW = value;
                    break;
                case "NTUBEROWMAX":
                    INTPARA.MAXTUBEROW = value;
                    break;
                case "TUBEMATERIAL":
                    INTPARA.TUBEMATERIAL = value;
                    break;
                case "NBUNSERIES":
                    INTPARA.SBUNDLENUMBER = value;
                    break;
                case "NBUNPARALLEL":
                    INTPARA.PBUNDLENUMBER = value;
                    break;
                case "FINMATERIAL":
                    INTPARA.FINMATERIAL = value;
                    break;
                case "NBAYPARALLEL":
                    INTPARA.PBAYNUMBER = value;
                    break;
                case "MINBAYPARALLEL":
                    INTPARA.MINPBAYNUMBER = value;
                    break;
                case "MAXBAYPARALLEL":
                    INTPARA.MAXPBAYNUMBER = value;
                    break;
                case "IDRAFT":
                    INTPARA.DRAFTTYPE = value;
                    break;
                case "NFAN":
                    INTPARA.FANNUMBER = value;
                    break;
                case "NOZTYPE":
                    // Any value other than 1 clears HASNOZZLE here, whereas the positional path
                    // clears it only for 0.
                    INTPARA.HASNOZZLE = value == 1;
                    break;
                case "NNOZIN":
                    INTPARA.NOZZLEINNUMBER = value;
                    break;
                case "NNOZOUT":
                    INTPARA.NOZZLEOUTNUMBER = value;
                    break;
                case "SPECTYPE":
                    INTPARA.SPECTYPE = value;
                    break;
                case "IPRSTDTEMA":
                    // Print options are stored inverted: 0 sets the NO flag, and any other value
                    // clears it.
                    INTPARA.NOSTDTEMAPR = value == 0;
                    break;
                case "IPREXTTEMA":
                    INTPARA.NOEXTTEMAPR = value == 0;
                    break;
                case "IPRZONE":
                    INTPARA.NOZONEPR = value == 0;
                    break;
                case "IPRMONITOR":
                    INTPARA.NOMONITORPR = value == 0;
                    break;
                #endregion
                default:
                    break;
            }
        }
        /// <summary>
        /// Maps a named PARAMETER entry to its field on REALPARA, matched on the upper-cased name
        /// exactly as written in each case; unknown names are ignored. Fields that hold an object
        /// go through SetRealParameterValue, so an existing unit is kept, while plain doubles take
        /// the number directly.
        /// </summary>
        private void SetParData(string sID, double value)
        {
            string strID = sID.ToUpper();
            switch (strID)
            {
                #region Map
                case "AREATOTAL":
                    REALPARA.TotalArea = SetRealParameterValue(REALPARA.TotalArea, value);
                    break;
                case "AREAMIN":
                    REALPARA.MinArea = SetRealParameterValue(REALPARA.MinArea, value);
                    break;
                case "AREAMAX":
                    REALPARA.MaxArea = SetRealParameterValue(REALPARA.MaxArea, value);
                    break;
                case "UESTIMATE":
                    REALPARA.UEstimate = SetRealParameterValue(REALPARA.UEstimate, value);
                    break;
                case "USCALE":
                    REALPARA.UScale = value;
                    break;
                case "TUBELENGTH":
                    REALPARA.TubeLengeh = SetRealParameterValue(REALPARA.TubeLengeh, value);
                    break;
                case "TUBELENMIN":
                    REALPARA.MinTubeLength = SetRealParameterValue(REALPARA.MinTubeLength, value);
                    break;
                case "TUBELENMAX":
                    REALPARA.MaxTubeLength = SetRealParameterValue(REALPARA.MaxTubeLength, value);
                    break;
                case "TUBELENINC":
                    REALPARA.TubeIncLength = SetRealParameterValue(REALPARA.TubeIncLength, value);
                    break;
                case "TUBEID":
                    REALPARA.TubeID = SetRealParameterValue(REALPARA.TubeID, value);
                    break;
                case "TUBEOD":
                    REALPARA.TubeOD = SetRealParameterValue(REALPARA.TubeOD, value);
                    break;
                case "TUBETHICK":
                    REALPARA.TubeThick = SetRealParameterValue(REALPARA.TubeThick, value);
                    break;
                case "TUBENPS":
                    REALPARA.TubeNPS = SetRealParameterValue(REALPARA.TubeNPS, value);
                    break;
                case "TRANSPITCH":
                    REALPARA.TransPitch = SetRealParameterValue(REALPARA.TransPitch, value);
                    break;
                case "LONGPITCH":
                    REALPARA.LongPitch = SetRealParameterValue(REALPARA.LongPitch, value);
                    break;
                case "TUBETCOND":
                    REALPARA.TubeTCond = SetRealParameterValue(REALPARA.TubeTCond, value);
                    break;
                case "TUBEFOUL":
                    REALPARA.TubeFoul = SetRealParameterValue(REALPARA.TubeFoul, value);
                    break;
                case "TUBELAYER":
                    REALPARA.TubeLayer = SetRealParameterValue(REALPARA.TubeLayer, value);
                    break;
                case "TUBEFILMCOEF":
                    REALPARA.TubeFilmCoef = SetRealParameterValue(REALPARA.TubeFilmCoef, value);
                    break;
                case "TUBEFILMSCALE":
                    REALPARA.TubeFilmScale = SetRealParameterValue(REALPARA.TubeFilmScale, value);
                    break;
                case "DPBUNDLE":
                    REALPARA.DPBundle = SetRealParameterValue(REALPARA.DPBundle, value);
                    break;
                case "NFINS":
                    // The cast truncates toward zero, so 12.9 gives 12.
                    REALPARA.FinNumber = (int)value;
                    break;
                case "DPUNIT":
                    REALPARA.DPUnit = SetRealParameterValue(REALPARA.DPUnit, value);
                    break;
                case "DPUNITMIN":
                    REALPARA.MinDPUnit = SetRealParameterValue(REALPARA.MinDPUnit, value);
                    break;
                case "DPUNITMAX":
                    REALPARA.MaxDPUnit = SetRealParameterValue(REALPARA.MaxDPUnit, value);
                    break;
                case "TUBEVELOMIN":
                    REALPARA.MinTubeVelocity = SetRealParameterValue(REALPARA.MinTubeVelocity, value);
                    break;
                case "TUBEVELOMAX":
                    REALPARA.MaxTubeVelocity = SetRealParameterValue(REALPARA.MaxTubeVelocity, value);
                    break;
                case "DPTUBESCALE":
                    REALPARA.TubeDPScale = value;
                    break;
                case "FINTHICK":
                    REALPARA.FinThick = SetRealParameterValue(REALPARA.FinThick, value);
                    break;
                case "FINHEIGHT":
                    REALPARA.FinHeight = SetRealParameterValue(REALPARA.FinHeight, value);
                    break;
                case "UFINAREA":
                    REALPARA.FinArea = SetRealParameterValue(REALPARA.FinArea, value);
                    break;
                case "FINEFF":
                    REALPARA.FinEff = value;
                    break;
                case "FINTCOND":
                    REALPARA.FinTCond = SetRealParameterValue(REALPARA.FinTCond, value);
                    break;
                case "FINBONDRESIST":
                    REALPARA.FinBondResist = SetRealParameterValue(REALPARA.FinBondResist, value);
                    break;
                case "BUNDLEWIDTH":
                    REALPARA.BundleWidth = SetRealParameterValue(REALPARA.BundleWidth, value);
                    break;
                case "BUNDLEWIDTHMIN":
                    REALPARA.MinBundleWidth = SetRealParameterValue(REALPARA.MinBundleWidth, value);
                    break;
                case "BUNDLEWIDTHMAX":
                    REALPARA.MaxBundleWidth = SetRealParameterValue(REALPARA.MaxBundleWidth, value);
                    break;
                case "BUNDLELENGTH":
                    REALPARA.BundleLength = SetRealParameterValue(REALPARA.BundleLength, value);
                    break;
                case "AFOULRESIST":
                    REALPARA.AirFouling = SetRealParameterValue(REALPARA.AirFouling, value);
                    break;
                // The key here is AFILMLAYER, and it fills AirLayerThick, the field
                // ConvertParameters reports as AFoulLayer.
                case "AFILMLAYER":
                    REALPARA.AirLayerThick = SetRealParameterValue(REALPARA.AirLayerThick, value);
                    break;
                case "AFILMCOEF":
                    REALPARA.AirFilmCoef = SetRealParameterValue(REALPARA.AirFilmCoef, value);
                    break;
                case "AFILMSCALE":
                    REALPARA.AirFilmScale = value;
                    break;
                case "ADPBUN":
                    REALPARA.AirDPBundle = SetRealParameterValue(REALPARA.AirDPBundle, value);
                    break;
                case "ADPBUNMIN":
                    REALPARA.MinAirDPBundle = SetRealParameterValue(REALPARA.MinAirDPBundle, value);
                    break;
                case "ADPBUNMAX":
                    REALPARA.MaxAirDPBundle = SetRealParameterValue(REALPARA.MaxAirDPBundle, value);
                    break;
                case "ADPBUNSCALE":
                    REALPARA.AirDPBunScale = value;
                    break;
                case "AVELOMIN":
                    REALPARA.MinAirVelo = SetRealParameterValue(REALPARA.MinAirVelo, value);
                    break;
                case "AVELOMAX":
                    REALPARA.MaxAirVelo = SetRealParameterValue(REALPARA.MaxAirVelo, value);
                    break;
                case "FANDIAM":
                    REALPARA.FanDiameter = SetRealParameterValue(REALPARA.FanDiameter, value);
                    break;
                case "FANEFF":
                    REALPARA.FanEff = value;
                    break;
                case "FANPOWER":
                    REALPARA.FanPower = SetRealParameterValue(REALPARA.FanPower, value);
                    break;
                case "NOZINID":
                    REALPARA.NozInID = SetRealParameterValue(REALPARA.NozInID, value);
                    break;
                case "NOZOUTID":
                    REALPARA.NozOutID = SetRealParameterValue(REALPARA.NozOutID, value);
                    break;
                case "TTEMPSPEC":
                    REALPARA.TTempSpec = SetRealParameterValue(REALPARA.TTempSpec, value);
                    break;
                // The key for ATempSpec is ATEMSPEC, as written here.
                case "ATEMSPEC":
                    REALPARA.ATempSpec = SetRealParameterValue(REALPARA.ATempSpec, value);
                    break;
                case "DUTYSPEC":
                    REALPARA.DutySpec = SetRealParameterValue(REALPARA.DutySpec, value);
                    break;
                case "HOCISPEC":
                    REALPARA.HOCISpec = SetRealParameterValue(REALPARA.HOCISpec, value);
                    break;
                case "COCISPEC":
                    REALPARA.COCISpec = SetRealParameterValue(REALPARA.COCISpec, value);
                    break;
                case "HIHOSPEC":
                    REALPARA.HIHOSpec = SetRealParameterValue(REALPARA.HIHOSpec, value);
                    break;
                case "HICOSPEC":
                    REALPARA.HICOSpec = SetRealParameterValue(REALPARA.HICOSpec, value);
                    break;
                case "TLFRACSPEC":
                    REALPARA.TLFracSpec = SetRealParameterValue(REALPARA.TLFracSpec, value);
                    break;
                #endregion
                default:
                    break;
            }
        }
        /// <summary>
        /// Updates a real field while keeping its unit. A null field becomes a new value with an
        /// empty unit; an existing one has only its number replaced and is returned as the same
        /// object. Example: TubeFoul starts at 0.002 in its fouling unit, and TUBEFOUL 0.001 keeps
        /// that unit and sets the number to 0.001. Positional input would instead replace it with a
        /// unitless value.
        /// </summary>
        private DoubleValue SetRealParameterValue(DoubleValue dVal, double value)
        {
            if (dVal == null)
            {
                dVal = new DoubleValue("", value);
            }
            else
            {
                // Changing the value in place stays within this RealParameter, since each instance
                // builds its own default objects.
                dVal.Value = value;
            }
            return dVal;
        }
    }
}
