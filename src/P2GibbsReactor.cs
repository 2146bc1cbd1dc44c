/*
 * Parses one GIBBS REACTOR block into typed settings and turns them into HYSYS objects. The
 * constructor runs SetValue, which walks the block's child statements and routes each one by its
 * leading keyword into a nested settings class, setting Is...Set flags for values given
 * explicitly. The object is then registered in the shared g_Map. Convert2HYSYSObj later reads
 * those settings through the Convert... helpers to fill a HYSYSGibbsReactor, adds generated outlet
 * streams, mixers and a reaction set, and returns them in one array with the reactor first.
 * Keywords with no HYSYS counterpart become localized conversion notes instead of values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using HYSYSObjects;

namespace P2Objects
{
    /// <summary>
    /// Holds the parsed state of one block. The nested classes group the settings of each statement
    /// kind, and the reactor-level flags below record which values came from the input rather than
    /// from defaults.
    /// </summary>
    class P2GibbsReactor : P2UnitOperationBase
    {
        #region Subclass



        /// <summary>
        /// Settings of the OPERATION statement. PRESSURE and TEMPERATURE start null and stay null
        /// unless given, and the conversion uses that null to decide whether to attach them.
        /// ISOTHERMAL starts true while ISADIABATIC starts false, and nothing here keeps the two
        /// exclusive.
        /// </summary>
        public class OPERATION : PropertyItem
        {
            private string _Phase = "M";                  //缺省为“M”
            private Common.DoubleValue _DP = new Common.DoubleValue("", 0);                  //缺省为“0”
            private bool _ISOTHERMAL = true;                                      //缺省为“T”
            private Common.DoubleValue _DUTY = new Common.DoubleValue("", 0);                // ‘0’为w = 0的Heat Flow
            private Common.DoubleValue _TMAX = new Common.DoubleValue("K", 3000);               //缺省为“3000”
            private Common.DoubleValue _TMIN = new Common.DoubleValue("K", 1);                 //缺省为“1”

            public string Phase
            {
                get { return _Phase; }
                set { _Phase = value; }
            }

            public Common.DoubleValue DP
            {
                get { return _DP; }
                set { _DP = value; }
            }

            /// <summary>
            /// Null unless an OPERATION property begins with the pressure keyword;
            /// ConvertOperationData uses it only when no DP was given.
            /// </summary>
            public Common.DoubleValue PRESSURE { get; set; }

            /// <summary>
            /// Null unless given. It is copied to AttachedTemperature only when ISADIABATIC is
            /// false, and while it stays null a reactor with several feeds can get a feed mixer.
            /// </summary>
            public Common.DoubleValue TEMPERATURE { get; set; }

            public bool ISOTHERMAL
            {
                get { return _ISOTHERMAL; }
                set { _ISOTHERMAL = value; }
            }

            /// <summary>
            /// Set by the bare ADIABATIC flag. When true, any temperature is ignored, IsAdiabatic
            /// is set, and DUTY is sent even if not given, so its default 0 is used.
            /// </summary>
            public bool ISADIABATIC { get; set; }

            public Common.DoubleValue DUTY
            {
                get { return _DUTY; }
                set { _DUTY = value; }
            }

            public Common.DoubleValue TMAX
            {
                get { return _TMAX; }
                set { _TMAX = value; }
            }

            public Common.DoubleValue TMIN
            {
                get { return _TMIN; }
                set { _TMIN = value; }
            }
        }

        /// <summary>
        /// Settings of the PARAMETER statement. Only MAXTRIALS and TOLERANCE reach the HYSYS
        /// reactor, and only when their flags are set; the other three become conversion notes.
        /// </summary>
        public class PARAMETER : PropertyItem
        {
            private int _MAXTRIALS = 50;       //缺省为“50”
            private double _TOLERANCE = 0.0001; //缺省为“1.0E-4”
            private double _FIBTOL = 0.01;     //缺省为“0.01”
            /// <summary>
            /// No initializer, so PROFLAG is 0 until a PROFLAG value is parsed.
            /// </summary>
            private int _PROFLAG;
            private int _PHYSPROP = 1;      //缺省为“1”，1 = Equilibrium constant is a physical property. 2 = Equilibrium constant is a physical property and is temperature dependent.

            public int MAXTRIALS
            {
                get { return _MAXTRIALS; }
                set { _MAXTRIALS = value; }
            }

            public double TOLERANCE
            {
                get { return _TOLERANCE; }
                set { _TOLERANCE = value; }
            }

            public double FIBTOL
            {
                get { return _FIBTOL; }
                set { _FIBTOL = value; }
            }

            public int PROFLAG
            {
                get { return _PROFLAG; }
                set { _PROFLAG = value; }
            }

            public int PHYSPROP
            {
                get { return _PHYSPROP; }
                set { _PHYSPROP = value; }
            }
        }

        /// <summary>
        /// Settings of the TRIAL statement. Values are parsed only through the Int16 and Double
        /// conversions in SetValue; Convert2HYSYSObj writes a single not-converted note whenever a
        /// TRIAL statement appeared, whatever its values.
        /// </summary>
        public class TRIAL : PropertyItem
        {
            private int _START = 6;            //缺省为“6”
            private int _FREQUENCY = 4;            //缺省为“4”
            private string _INITIALPHASE = "VL";          //缺省为“VL”
            private double _ELIMINATE = 0.000001;   //缺省为“1.0E-6”
            public int START
            {
                get { return _START; }
                set { _START = value; }
            }

            public int FREQUENCY
            {
                get { return _FREQUENCY; }
                set { _FREQUENCY = value; }
            }

            public string INITIALPHASE
            {
                get { return _INITIALPHASE; }
                set { _INITIALPHASE = value; }
            }

            public double ELIMINATE
            {
                get { return _ELIMINATE; }
                set { _ELIMINATE = value; }
            }
        }

        /// <summary>
        /// Settings of the ELEMENTS statement, all keyed by component number.
        /// </summary>
        public class ELEMENTS : PropertyItem
        {
            /// <summary>
            /// Maps component number to the amount given for it. The key set also decides which
            /// components count as inert, since ConvertElementsData marks every other component
            /// number as inert.
            /// </summary>
            public IDictionary<int, double> REACTANTS { get; set; }

            public string REACTANTSBASIS { get; set; }

            /// <summary>
            /// Scratch array for COMPONENTS parsing. A new array is made for each entry and stored
            /// in COMPONENTS, so afterwards this holds only the last entry's values.
            /// </summary>
            public double[] REACTANTCOMPONENTS { get; set; }

            /// <summary>
            /// Component number to its list of values, one array per entry, with empty fields
            /// stored as 0.
            /// </summary>
            public IDictionary<int, double[]> COMPONENTS { get; set; }

            /// <summary>
            /// The raw comma-split NAMES pieces. The conversion only checks that this is non-null,
            /// then adds a note.
            /// </summary>
            public string[] NAMES { get; set; }

            public ELEMENTS()
            {
                REACTANTS = new Dictionary<int, double>();
                COMPONENTS = new Dictionary<int, double[]>();
            }
        }

        /// <summary>
        /// Settings of the CONVERSION statement. RATE and PERCENT map component number to a value.
        /// RATEBASIS and RATEUNIT come from the RATE bracket and decide whether and how the rates
        /// are converted.
        /// </summary>
        public class CONVERSION : PropertyItem
        {
            private Common.DoubleValue _APPROACH = new Common.DoubleValue("", 0);   //is option
            private string _RATEBASIS = "M";    //缺省为“M”
            /// <summary>
            /// The default 0 is replaced only when the APPROACH text has '='. When IsApproachSet is
            /// true, the value is used as the temperature approach of every converted reaction.
            /// </summary>
            public Common.DoubleValue APPROACH
            {
                get { return _APPROACH; }
                set { _APPROACH = value; }
            }
            public IDictionary<int, double> RATE { get; set; }
            public IDictionary<int, double> PERCENT { get; set; }

            public string RATEBASIS
            {
                get { return _RATEBASIS; }
                set { _RATEBASIS = value; }
            }
            /// <summary>
            /// Unit text shared by every RATE value; it is passed with each value to UnitConverter.
            /// </summary>
            public string RATEUNIT { get; set; }

            public CONVERSION()
            {
                PERCENT = new Dictionary<int, double>();
                RATE = new Dictionary<int, double>();
            }
            
        }

        /// <summary>
        /// Holds the reaction set name. It names the HYSYS reaction set and is the key for finding
        /// each reaction in the shared reaction data.
        /// </summary>
        public class RXSTOIC : PropertyItem
        {
            public string RXSET { get; set; }
        }

        /// <summary>
        /// One REACTION child statement: its id, and either a temperature approach DT or an EXTENT,
        /// both read from its first child line only.
        /// </summary>
        public class REACTION : PropertyItem
        {
            public string RXID { get; set; }

            /// <summary>
            /// The default 0 doubles as 'not given': ConvertReactionsData applies DT only when its
            /// value is non-zero.
            /// </summary>
            private Common.DoubleValue _DT = new Common.DoubleValue("", 0);

            public Common.DoubleValue DT
            {
                get { return _DT; }
                set { _DT = value; }
            }
            /// <summary>
            /// Type, unit and value of EXTENT. The conversion notes that it is present but does not
            /// map it.
            /// </summary>
            public Common.TypeUnitValue EXTENT { get; set; }
            public int EXTENT_Index { get; set; }
        }

        #endregion

        #region Properties And Fields
        /// <summary>
        /// Operation and Parameter are created in the constructor, so their conversion steps always
        /// run. The other statement objects stay null until their statement is seen, which makes
        /// Convert2HYSYSObj skip them.
        /// </summary>
        public OPERATION Operation {get;set;}
        public PARAMETER Parameter {get;set;}
        public TRIAL Trial {get;set;}
        public ELEMENTS Elements { get; set; }
        public CONVERSION Conversion { get; set; }
        public RXSTOIC Rxstoic { get; set; }
        /// <summary>
        /// Reactions in input order; the list is created on the first REACTION statement.
        /// </summary>
        public List<REACTION> Reactions { get; set; }


        //自定义一组变量名来记录UO后面跟的关键数值
        //是否存在该属性
        public bool IsPhaseSet { get; set; }
        /// <summary>
        /// These flags mark keywords that were given explicitly, so the conversion copies user
        /// values and leaves HYSYS defaults alone for the rest. They are set during parsing and
        /// never reset, so they stay true even if a later statement of the same kind replaces the
        /// settings object.
        /// </summary>
        public bool IsDPSet { get; set; }
        public bool IsDUTYSet { get; set; }
        public bool IsTMAXSet { get; set; }
        public bool IsTMINSet { get; set; }
   
        //PARAMETER
        public bool IsMaxtrialsSet { get; set; }
        public bool IsToleranceSet { get; set; }
        public bool IsFibtolSet { get; set; }
        public bool IsProflagSet { get; set; }
        public bool IsPhyspropSet { get; set; }

        //TRIAL
        public bool IsStartSet { get; set; }
        public bool IsFrequencySet { get; set; }
        public bool IsInitialphaseSet { get; set; }
        public bool IsEliminateSet { get; set; }

        //CONVERSION
        public bool IsApproachSet { get; set; }

        public bool IsDTSet { get; set; }
        #endregion

        #region Construction

        /// <summary>
        /// Builds the reactor from its parsed block. SetValue runs first, so the g_Map key built
        /// from the GIBBSREACTOR constant and UID is formed only after parsing. Any exception from
        /// parsing, such as a number Convert cannot read or a duplicate dictionary key, skips the
        /// registration and is logged as a high-level error with the localized ParseUO message.
        /// </summary>
        public P2GibbsReactor(P2BaseObject obj)
        {
            try
            {
                #region Initialize Object

                Operation = new OPERATION();
                Parameter = new PARAMETER();
                #endregion

                SetValue(obj);
                P2BaseObject.g_Map.Add(Common.CUnitOperation.GIBBSREACTOR + this.UID, this);
            }
            catch (Exception ex)
            {
                Common.DebugPrint.OutputDebugString(Common.DebugLevel.F_ERROR, Common.WarningLevel.HIGH, 
                    string.Format(Common.P2Globalization.GetString("ParseUO"), "GIBBS REACTOR", this.UID));
            }
        }


        #endregion

        #region Methods

        /// <summary>
        /// Walks the block once. The header text after its first space goes to SetHeadData; then
        /// each child statement is appended to P2Paragraphy and dispatched by the first keyword its
        /// uppercased name starts with. Because this is an else-if chain, branch order decides the
        /// match when one keyword is a prefix of another, and a child matching no keyword is only
        /// kept in P2Paragraphy. REACTION and DEFINE statements accumulate, while every other
        /// branch replaces its target, so a repeated statement overrides the earlier one.
        /// </summary>
        private void SetValue(P2BaseObject obj)
        {
            string name = Common.ParseUtilty.RemoveHead(obj.Name, ' ');
            SetHeadData(name);
            // P2Paragraphy keeps the block's original text, header first and then each child, one
            // per line; it is later stored as a conversion note.
            P2Paragraphy = obj.ToString() + "\n";
            foreach (P2BaseObject childObj in obj.Children)
            {
                P2Paragraphy += childObj.ToString() + "\n";
                string newName = string.Empty;
                #region Check Feed Statement

                if (childObj.Name.ToUpper().StartsWith(Common.CUnitOperation.FEED))
                {
                    // The list is replaced on every FEED statement, so only the last FEED line's
                    // streams survive.
                    this.FEED = new List<string>();
                    newName = Common.ParseUtilty.RemoveHead(childObj.Name, ' ');
                    AddedPropertyList.Add(Common.CUnitOperation.FEED);
                    #region Check if the input is followed by "," as splitter

                    // Names are split first by CutByComma and then each piece by CutBySpace, so
                    // feeds given with either separator, or a mix of both, end up as separate
                    // entries in input order.
                    string[] names = Common.ParseUtilty.CutByComma(newName);
                    foreach (var item in names)
                    {
                        string[] subnames = Common.ParseUtilty.CutBySpace(item.ToString());
                        if (subnames.Length > 0)
                        {
                            for (int i = 0; i < subnames.Length; i++)
                            {
                                string coni = subnames[i];

                                #region Check the Notes and conversion

                                // Each token is passed to NotesName, and then the value
                                // ConvertName returns is what gets stored as the feed name.
                                Common.NameHelper.NotesName(coni, true);
                                coni = Common.NameHelper.ConvertName(coni, true);
                                FEED.Add(coni);

                                #endregion
                            }
                        }
                    }

                    #endregion
                }
                #endregion
                #region Check Product Statement
                else if (childObj.Name.ToUpper().StartsWith(Common.CUnitOperation.PRODUCT))
                {
                    newName = Common.ParseUtilty.RemoveHead(childObj.Name, ' ');
                    AddedPropertyList.Add(Common.CUnitOperation.PRODUCT);
                    // The product text after the keyword is handed whole to Product, whose
                    // AddedPropertyList and GetProperty later supply the phase-to-stream pairs.
                    PRODUCT = new Product(newName);
                }
                #endregion
                #region Check Operation Statement
                else if (childObj.Name.ToUpper().StartsWith(Common.CUnitOperation.OPERATION))
                {
                    newName = Common.ParseUtilty.RemoveHead(childObj.Name, ' ');
                    AddedPropertyList.Add(Common.CUnitOperation.OPERATION);

                    this.Operation = new OPERATION();
                    // GetPropertySplit cuts the uppercased text into one entry per listed keyword;
                    // only each entry's Content is used below.
                    List<Common.PropertyPair> pps = Common.ParseUtilty.GetPropertySplit(
                        new List<string> {
                            Common.CUnitOperation.PHASE,
                            Common.CUnitOperation.DLTAPRESSURE,
                            Common.CUnitOperation.PRESSURE,
                            Common.CUnitOperation.TEMPERATURE,
                            Common.CUnitOperation.ISOTHERMAL,
                            Common.CUnitOperation.ADIABATIC,
                            Common.CUnitOperation.DUTY,
                            Common.CUnitOperation.TMAX,
                            Common.CUnitOperation.TMIN
                        }, newName.ToUpper());
                    List<string> contents = new List<string>();
                    foreach (var item in pps)
                    {
                        contents.Add(item.Content);
                    }
                    string[] properties = contents.ToArray();
                    for (int i = 0; i < properties.Length; i++)
                    {
                        // Properties are trimmed and uppercased, then tested in a fixed else-if
                        // order where the first prefix match wins. Phase, DP, DUTY, TMAX and TMIN
                        // need an '=' to count. PRESSURE and TEMPERATURE are taken without that
                        // check, and ISOTHERMAL and ADIABATIC are bare flags that only ever set
                        // their value to true.
                        properties[i] = properties[i].Trim().ToUpper();
                        #region Phase
                        if (properties[i].StartsWith(Common.CUnitOperation.PHASE) && properties[i].Contains("="))
                        {
                            Operation.Phase = Common.ParseUtilty.GetStringValue(properties[i]);
                        }
                        #endregion
                        #region DP
                        else if (properties[i].StartsWith(Common.CUnitOperation.DLTAPRESSURE) && properties[i].Contains("="))
                        {
                            // This flag is what makes ConvertOperationData prefer DP over an
                            // absolute PRESSURE.
                            IsDPSet = true;
                            Operation.DP = Common.ParseUtilty.GetDoubleValue(properties[i]);
                        }
                        #endregion
                        #region Pressure
                        else if (properties[i].StartsWith(Common.CUnitOperation.PRESSURE))
                        {
                            Operation.PRESSURE = Common.ParseUtilty.GetDoubleValue(properties[i]);
                        }
                        #endregion
                        #region Temperature
                        else if (properties[i].StartsWith(Common.CUnitOperation.TEMPERATURE))
                        {
                            Operation.TEMPERATURE = Common.ParseUtilty.GetDoubleValue(properties[i]);
                        }
                        #endregion
                        #region isothermal
                        else if(properties[i].StartsWith(Common.CUnitOperation.ISOTHERMAL))
                        {
                            Operation.ISOTHERMAL = true;
                        }
                        #endregion
                        #region isADIABATIC
                        else if (properties[i].StartsWith(Common.CUnitOperation.ADIABATIC))
                        {
                            Operation.ISADIABATIC = true;
                        }
                        #endregion
                        #region Duty
                        else if (properties[i].StartsWith(Common.CUnitOperation.DUTY) && properties[i].Contains("="))
                        {
                            // This flag makes DUTY reach the HYSYS reactor; without it, only an
                            // adiabatic setting sends a duty.
                            IsDUTYSet = true;
                            Operation.DUTY = Common.ParseUtilty.GetDoubleValue(properties[i]);
                        }
                        #endregion
                        #region TMAX
                        else if (properties[i].StartsWith(Common.CUnitOperation.TMAX) && properties[i].Contains("="))
                        {
                            IsTMAXSet = true;
                            Operation.TMAX = Common.ParseUtilty.GetDoubleValue(properties[i]);
                        }
                        #endregion
                        #region TMIN
                        else if (properties[i].StartsWith(Common.CUnitOperation.TMIN) && properties[i].Contains("="))
                        {
                            IsTMINSet = true;
                            Operation.TMIN =  Common.ParseUtilty.GetDoubleValue(properties[i]);
                        }
                        #endregion
                    }


                }
                #endregion
                #region Check PARAMETER Statement
                else if (childObj.Name.ToUpper().StartsWith(Common.CUnitOperation.PARAMETER))
                {
                    newName = Common.ParseUtilty.RemoveHead(childObj.Name, ' ');
                    AddedPropertyList.Add(Common.CUnitOperation.PARAMETER);

                    // A new PARAMETER resets all five values to their defaults before this
                    // statement's values are applied.
                    this.Parameter = new PARAMETER();
                    List<Common.PropertyPair> pps = Common.ParseUtilty.GetPropertySplit(
                        new List<string> {
                            Common.CUnitOperation.MAXTRIAL,
                            Common.CUnitOperation.TOLERANCE,
                            Common.CUnitOperation.FIBTOL,
                            Common.CUnitOperation.PROFLAG,
                            Common.CUnitOperation.PHYSPROP
                        }, newName.ToUpper());
                    List<string> contents = new List<string>();
                    foreach (var item in pps)
                    {
                        contents.Add(item.Content);
                    }
                    string[] properties = contents.ToArray();
                    for (int i = 0; i < properties.Length; i++)
                    {
                        // Unlike OPERATION, each keyword is tested with its own if, so a property
                        // matching several keywords sets each of them. Integer values go through
                        // Convert.ToInt16: text outside -32768..32767 throws OverflowException and
                        // non-numeric text throws FormatException, and both end the parse in the
                        // constructor's catch. Doubles are read with the current culture's number
                        // format.
                        properties[i] = properties[i].Trim().ToUpper();
                        #region MAXTRIALS
                        if (properties[i].StartsWith(Common.CUnitOperation.MAXTRIAL) && properties[i].Contains("="))
                        {
                            IsMaxtrialsSet = true;
                            Parameter.MAXTRIALS = Convert.ToInt16(Common.ParseUtilty.GetStringValue(properties[i]));
                        }
                        #endregion
                        #region TOLERANCE
                        if (properties[i].StartsWith(Common.CUnitOperation.TOLERANCE) && properties[i].Contains("="))
                        {
                            IsToleranceSet = true;
                            Parameter.TOLERANCE = Convert.ToDouble(Common.ParseUtilty.GetStringValue(properties[i]));
                        }
                        #endregion
                        #region FIBTOL
                        if (properties[i].StartsWith(Common.CUnitOperation.FIBTOL) && properties[i].Contains("="))
                        {
                            IsFibtolSet = true;
                            Parameter.FIBTOL = Convert.ToDouble(Common.ParseUtilty.GetStringValue(properties[i]));
                        }
                        #endregion
                        #region PROFLAG
                        if (properties[i].StartsWith(Common.CUnitOperation.PROFLAG) && properties[i].Contains("="))
                        {
                            IsProflagSet = true;
                            Parameter.PROFLAG = Convert.ToInt16(Common.ParseUtilty.GetStringValue(properties[i]));
                        }
                        #endregion
                        #region PHYSIPROP
                        if (properties[i].StartsWith(Common.CUnitOperation.PHYSPROP) && properties[i].Contains("="))
                        {
                            IsPhyspropSet = true;
                            Parameter.PHYSPROP = Convert.ToInt16(Common.ParseUtilty.GetStringValue(properties[i]));
                        }
                        #endregion

                    }
                }
                #endregion
                #region Check TRIAL Statement
                else if (childObj.Name.ToUpper().StartsWith(Common.CUnitOperation.TRIAL))
                {
                    newName = Common.ParseUtilty.RemoveHead(childObj.Name, ' ');
                    AddedPropertyList.Add(Common.CUnitOperation.TRIAL);

                    // Trial is only ever created here, so a non-null Trial tells the conversion
                    // that a TRIAL statement appeared.
                    this.Trial = new TRIAL();
                    List<Common.PropertyPair> pps = Common.ParseUtilty.GetPropertySplit(
                        new List<string> {
                            Common.CUnitOperation.START,
                            Common.CUnitOperation.FREQUENCY,
                            Common.CUnitOperation.INITIALPHASE,
                            Common.CUnitOperation.ELIMINATE
                        }, newName.ToUpper());
                    List<string> contents = new List<string>();
                    foreach (var item in pps)
                    {
                        contents.Add(item.Content);
                    }
                    string[] properties = contents.ToArray();
                    for (int i = 0; i < properties.Length; i++)
                    {
                        // Same independent checks and Int16/Double conversions as PARAMETER;
                        // INITIALPHASE keeps its text form.
                        properties[i] = properties[i].Trim().ToUpper();
                        #region START
                        if (properties[i].StartsWith(Common.CUnitOperation.START) && properties[i].Contains("="))
                        {
                            IsStartSet = true;
                            Trial.START = Convert.ToInt16(Common.ParseUtilty.GetStringValue(properties[i]));
                        }
                        #endregion
                        #region FREQUENCY
                        if (properties[i].StartsWith(Common.CUnitOperation.FREQUENCY) && properties[i].Contains("="))
                        {
                            IsFrequencySet = true;
                            Trial.FREQUENCY = Convert.ToInt16(Common.ParseUtilty.GetStringValue(properties[i]));
                        }
                        #endregion
                        #region INITIALPHASE
                        if (properties[i].StartsWith(Common.CUnitOperation.INITIALPHASE) && properties[i].Contains("="))
                        {
                            IsInitialphaseSet = true;
                            Trial.INITIALPHASE = Common.ParseUtilty.GetStringValue(properties[i]);
                        }
                        #endregion
                        #region ELIMINATE
                        if (properties[i].StartsWith(Common.CUnitOperation.ELIMINATE) && properties[i].Contains("="))
                        {
                            IsEliminateSet = true;
                            Trial.ELIMINATE = Convert.ToDouble(Common.ParseUtilty.GetStringValue(properties[i]));
                        }
                        #endregion
                    }
                }
                #endregion
                #region Check ELEMENTS Statement
                else if (childObj.Name.ToUpper().StartsWith(Common.CUnitOperation.ELEMENTS))
                {
                    newName = Common.ParseUtilty.RemoveHead(childObj.Name, ' ');
                    AddedPropertyList.Add(Common.CUnitOperation.ELEMENTS);
                    this.Elements = new ELEMENTS();
                    List<string> keywords = new List<string>();
                    keywords.Add(Common.CUnitOperation.REACTANTS);
                    keywords.Add(Common.CUnitOperation.COMPONENTS);
                    keywords.Add(Common.CUnitOperation.NAMES);
                    // Here the text is passed without ToUpper, and each pair is routed by exact
                    // equality of pair.Name with a keyword rather than by a prefix test.
                    List<Common.PropertyPair> pps = Common.ParseUtilty.GetPropertySplit(keywords, newName);
                    foreach(Common.PropertyPair pair in pps)
                    {
                        string prop = pair.Content;
                        string [] splits;
                        #region REACTANTS
                        if (pair.Name == Common.CUnitOperation.REACTANTS)
                        {
                            // For REACTANTS, the value part is cut into the entries CutBySlash
                            // returns, and the bracketed part becomes the basis. In each entry the
                            // first token is the component number, and a second token, when there
                            // are exactly two, is the amount; otherwise the amount is 0. For
                            // example, tokens '3' and '0.5' store 3 -> 0.5, while a lone '4'
                            // stores 4 -> 0. A repeated component number makes Dictionary.Add
                            // throw ArgumentException.
                            splits = Common.ParseUtilty.CutBySlash(Common.ParseUtilty.GetStringValue(prop));
                            string basis = Common.ParseUtilty.GetParentheses(prop);
                            this.Elements.REACTANTSBASIS = basis;
                            for (int i = 0; i < splits.Length; i++)
                            {
                                int key = Convert.ToInt16(Common.ParseUtilty.CutBySpaceOrComma(splits[i])[0]);
                                double value = 0;
                                if(Common.ParseUtilty.CutBySpaceOrComma(splits[i]).Length == 2)
                                {
                                    value = Convert.ToDouble(Common.ParseUtilty.CutBySpaceOrComma(splits[i])[1]);
                                }
                                else
                                {
                                    
                                    value = 0;
                                }
                                this.Elements.REACTANTS.Add(key, value);
                            }
                            
                        }
                        #endregion
                        #region COMPONENTS
                        if (pair.Name == Common.CUnitOperation.COMPONENTS)
                        {
                            splits = Common.ParseUtilty.CutBySlash(Common.ParseUtilty.GetStringValue(prop));
                            for (int i = 0; i < splits.Length; i++)
                            {
                                // For COMPONENTS, each entry is comma-split. The first field is
                                // the component number and the rest fill a fresh array, with empty
                                // fields stored as 0, so '2,1.5,,3' gives 2 -> [1.5, 0, 3]. A
                                // repeated component number makes Dictionary.Add throw.
                                string[] splits2 = splits[i].Split(new char[] { ',' });
                                //splits2[0]--组分号
                                int key = Convert.ToInt16(splits2[0]);
                                this.Elements.REACTANTCOMPONENTS = new double[splits2.Length - 1];
                                for (int j = 1; j < splits2.Length; j++)
                                {
                                    if(!string.IsNullOrEmpty(splits2[j]))
                                    {
                                        this.Elements.REACTANTCOMPONENTS[j - 1] = Convert.ToDouble(splits2[j]);
                                    }
                                    else
                                    {
                                        this.Elements.REACTANTCOMPONENTS[j - 1] = 0;
                                    }
                                    
                                }
                                //splits2[0]--组分号
                                //splits2 =剩余的value
                               
                                this.Elements.COMPONENTS.Add(key, this.Elements.REACTANTCOMPONENTS);
                            }
                        }
                        #endregion
                        #region NAMES
                        if (pair.Name == Common.CUnitOperation.NAMES)
                        {
                            // NAMES are kept as the raw comma-separated pieces, empty ones
                            // included, since Split is called without options.
                            string[] splits2 = Common.ParseUtilty.GetStringValue(prop).Split(new char[] { ',' });
                            this.Elements.NAMES = splits2;
                        }
                        #endregion
                    }

                }
                #endregion
                #region  Check Conversion Statement
                else if (childObj.Name.ToUpper().StartsWith(Common.CUnitOperation.CONVERSION))
                {
                    newName = Common.ParseUtilty.RemoveHead(childObj.Name, ' ');
                    AddedPropertyList.Add(Common.CUnitOperation.CONVERSION);

                    // Conversion starts fresh with RATEBASIS 'M' and APPROACH 0; pairs are routed
                    // by exact pair.Name, as in ELEMENTS.
                    this.Conversion = new CONVERSION();
                    List<string> keywords = new List<string>();
                    keywords.Add(Common.CUnitOperation.APPROACH);
                    keywords.Add(Common.CUnitOperation.RATE);
                    keywords.Add(Common.CUnitOperation.PERCENT);
                    List<Common.PropertyPair> pps = Common.ParseUtilty.GetPropertySplit(keywords, newName);
                    foreach(Common.PropertyPair pair in pps)
                    {
                        string prop = pair.Content;
                        #region APPROACH
                        if (pair.Name == Common.CUnitOperation.APPROACH)
                        {
                            // IsApproachSet becomes true even when no '=' follows, in which case
                            // APPROACH keeps its default 0 value.
                            IsApproachSet = true;
                            if (prop.Contains("="))
                            {
                                Conversion.APPROACH = Common.ParseUtilty.GetDoubleValue(prop);
                            }

                        }
                        #endregion
                        #region RATE
                        string [] splits;
                        if (pair.Name == Common.CUnitOperation.RATE)
                        {
                            splits = Common.ParseUtilty.CutBySlash(Common.ParseUtilty.GetStringValue(prop));
                            // The first two bracket strings are taken as the rate basis and unit.
                            // Each entry must be 'component,value': an entry without a comma
                            // raises IndexOutOfRangeException, and a repeated component throws on
                            // Add, both caught by the constructor.
                            Conversion.RATEBASIS = Common.ParseUtilty.GetStringsInBracket(prop)[0];
                            Conversion.RATEUNIT = Common.ParseUtilty.GetStringsInBracket(prop)[1];                            
                            for (int i = 0; i < splits.Length; i++)
                            {
                                int key = Convert.ToInt16(splits[i].Split(new char[] { ',' })[0]);
                                double value = Convert.ToDouble(splits[i].Split(new char[] { ',' })[1]);
                                Conversion.RATE.Add(key, value);
                            }
                            
                        }
                        #endregion
                        #region PERCENT
                        if (pair.Name == Common.CUnitOperation.PERCENT)
                        {
                            splits = Common.ParseUtilty.CutBySlash(Common.ParseUtilty.GetStringValue(prop));
                            for (int i = 0; i < splits.Length; i++)
                            {
                                // PERCENT entries use the same 'component,value' form. The raw
                                // percent is stored here and turned into a fraction only at
                                // conversion.
                                int key = Convert.ToInt16(splits[i].Split(new char[] { ',' })[0]);
                                double value = Convert.ToDouble(splits[i].Split(new char[] { ',' })[1]);
                                Conversion.PERCENT.Add(key, value);
                            }
                        }
                        #endregion
                    }   
                 }
                #endregion
                #region Check RXSTOIC Statement
                else if (childObj.Name.ToUpper().StartsWith(Common.CUnitOperation.RXSTOIC))
                {
                    newName = Common.ParseUtilty.RemoveHead(childObj.Name, ' ');
                    AddedPropertyList.Add(Common.CUnitOperation.RXSTOIC);

                    this.Rxstoic = new RXSTOIC();
                    // RXSET is the statement's value text; if it is empty, no reaction set is
                    // created later.
                    Rxstoic.RXSET = Common.ParseUtilty.GetStringValue(newName);
                   
                }
                #endregion
                #region Check REACTION Statement
                else if (childObj.Name.ToUpper().StartsWith(Common.CUnitOperation.REACTION))
                {
                    AddedPropertyList.Add(Common.CUnitOperation.REACTION);
                    REACTION reaction = new REACTION();
                    // The reaction id is the statement text after its first space, kept in its
                    // original case because it is later used as a lookup key.
                    reaction.RXID = Common.ParseUtilty.RemoveHead(childObj.Name, ' ');
   
                    // Only the first child line is read. A DT line needs '='; otherwise an EXTENT
                    // line is split at '=' into a bracketed type/unit before it and an
                    // 'index,value' pair after it. For instance, if the bracket gives type and
                    // unit and the tail splits into '2' and '5', EXTENT_Index is 2 and
                    // EXTENT.Value is 5. Empty parts leave the defaults.
                    if (childObj.Children.Count != 0)
                    {
                        if (Common.ParseUtilty.RemoveHead(childObj.Children[0].Name, ' ').ToUpper().StartsWith(Common.CUnitOperation.DT) && Common.ParseUtilty.RemoveHead(childObj.Children[0].Name, ' ').ToUpper().Contains("="))
                        {
                            reaction.DT = Common.ParseUtilty.GetDoubleValue(Common.ParseUtilty.RemoveHead(childObj.Children[0].Name, ' '));
                        }
                        else if (Common.ParseUtilty.RemoveHead(childObj.Children[0].Name, ' ').ToUpper().StartsWith(Common.CUnitOperation.EXTENT))
                        {
                            reaction.EXTENT = new Common.TypeUnitValue();
                            string[] typeAndUnit = Common.ParseUtilty.GetPairStringInBracket(Common.ParseUtilty.GetHead(childObj.Children[0].Name, '='));
                            if (!string.IsNullOrEmpty(typeAndUnit[0]))
                            {
                                reaction.EXTENT.Type = typeAndUnit[0];
                            }
                            if (!string.IsNullOrEmpty(typeAndUnit[1]))
                            {
                                reaction.EXTENT.Unit = typeAndUnit[1];
                            }
                            string[] indexAndValue = Common.ParseUtilty.CutByComma(Common.ParseUtilty.RemoveHead(childObj.Children[0].Name, '='));
                            if (!string.IsNullOrEmpty(indexAndValue[0]))
                            {
                                reaction.EXTENT_Index = Convert.ToInt16(indexAndValue[0]);
                            }
                            if (!string.IsNullOrEmpty(indexAndValue[1]))
                            {
                                reaction.EXTENT.Value = Convert.ToDouble(indexAndValue[1]);
                            }

                        }
                    }
                    if (this.Reactions == null)
                    {
                        this.Reactions = new List<REACTION>();
                    }
                    this.Reactions.Add(reaction);
                    //加入子对象
  
                }
                #endregion
                #region Check DEFINE Statement
                else if (childObj.Name.ToUpper().StartsWith(Common.CUnitOperation.DEFINE))
                {
                    // DEFINE text is uppercased and stored with the owner type and UID in
                    // GlobalDefine rather than in AddedPropertyList; the reactor receives these
                    // defines at the end of conversion.
                    newName = Common.ParseUtilty.RemoveHead(childObj.Name.ToUpper(), ' ');
                    Common.DEFINE newDefine = new Common.DEFINE(newName, "GIBBS REACTOR", UID);
                    GlobalDefine.Add(newDefine);

                }
                #endregion
                else if (childObj.Name.ToUpper().StartsWith(Common.CThermo.METHOD))
                {
                    // METHOD keeps the trimmed value text in the inherited METHOD field.
                    newName = Common.ParseUtilty.RemoveHead(childObj.Name, ' ');

                    AddedPropertyList.Add(Common.CThermo.METHOD);
                    this.METHOD = Common.ParseUtilty.GetStringValue(newName.Trim());
                }
            }
        }

        #region Convert To HYSYS Object

        /// <summary>
        /// Builds the HYSYS objects in a fixed order: the reactor first, then each statement group,
        /// feeds, product outlets and any mixers, and finally the reactor's own stream creation and
        /// defines. The returned array starts with the reactor, and other objects follow in the
        /// order they were added.
        /// </summary>
        public override HYSYSObjects.HYSYSBaseObject[] Convert2HYSYSObj()
        {
            #region Create HYSYS GibbsReactor Object

            HYSYSGibbsReactor GibbsReactor = new HYSYSGibbsReactor();
            GibbsReactor.UID = this.UID;
            GibbsReactor.Name = this.Name;
            Dictionary<string, string> dic = new Dictionary<string, string>();
            GibbsReactor.ConvertNotes.Add(this.P2Paragraphy);//保存原KSIM文本作为ConvertNotes

            // The collection is passed to the helpers so mixers and the reaction set can be
            // appended, and every SetCreateStreams call receives it.
            List<HYSYSObjects.HYSYSBaseObject> collection = new List<HYSYSObjects.HYSYSBaseObject>();
            collection.Add(GibbsReactor);

            #endregion

            #region Convert Operation Data
            if (this.Operation != null)
            {
                ConvertOperationData(GibbsReactor);
            }
            #endregion

            #region Convert Parameter Data
            if (this.Parameter != null)
            {
                ConvertParameterData(GibbsReactor);
            }
            #endregion

            #region Convert Trial Data
            if (this.Trial != null)
            {
                // TRIAL has no HYSYS mapping, so any TRIAL statement yields one localized note,
                // whatever its values.
                GibbsReactor.ConvertNotes.Add(string.Format(Common.P2Globalization.GetString("KeyWordsNotConverted"), "TRIAL"));
            }
            #endregion

            #region Convert Elements Data
            if (this.Elements != null)
            {
                ConvertElementsData(GibbsReactor);
            }
            #endregion

            #region Convert Conversion Data
            if (this.Conversion != null)
            {
                ConvertConversionData(GibbsReactor);
            }
            #endregion

            #region Convert RXSTOIC data
            if (this.Rxstoic != null)
            {
                ConvertRxstoicData(GibbsReactor);
            }
            #endregion

            #region Convert Reactions Data
            // Reactions exist only after a REACTION statement. ConvertRxstoicData must run before
            // this step because the reactions are added to the set it creates; this step also
            // appends that set to the collection.
            if (this.Reactions != null)
            {
                ConvertReactionsData(GibbsReactor,collection);
            }
            #endregion

            #region Convert Inlet Stream

            // Feeds keep their input order as inlet streams.
            if (this.FEED != null)
            {
                //输入物流
                for (int i = 0; i < this.FEED.Count; i++)
                {
                    GibbsReactor.InletStreams.Add(this.FEED[i]);
                }

            }

            #endregion
            #region Convert Product Streams
            if (this.PRODUCT != null)
            {
                #region Product 语句存在
                
                // Each named product phase except M becomes an outlet stream, since M comes from the
                // mixer below; dic.Add throws if a phase letter repeats.
                foreach (string coni in PRODUCT.AddedPropertyList)
                {
                    if (coni != "M")
                    {
                        GibbsReactor.OutletStreams.Add(this.PRODUCT.GetProperty(coni).ToString());
                    }
                    dic.Add(coni, this.PRODUCT.GetProperty(coni).ToString());
                    // Each recognised phase letter also fills the matching named outlet on the
                    // reactor. A letter outside V, L, M, W and S still becomes an outlet stream
                    // and a dic entry but fills no named slot.
                    if(coni == "V")
                    {
                        GibbsReactor.V = PRODUCT.GetProperty(coni).ToString();
                    }
                    else if(coni == "L")
                    {
                        GibbsReactor.L = PRODUCT.GetProperty(coni).ToString();
                    }
                    else if(coni == "M")
                    {
                        GibbsReactor.M = PRODUCT.GetProperty(coni).ToString();
                    }
                    else if(coni == "W")
                    {
                        GibbsReactor.W = PRODUCT.GetProperty(coni).ToString();
                    }
                    else if (coni == "S")
                    {
                        GibbsReactor.S = PRODUCT.GetProperty(coni).ToString();
                    }
                }

                //对连续流股进行处理
                //先判断是否有多股进料
                if (IsMultipleFeed == true && !Operation.ISADIABATIC && Operation.TEMPERATURE == null)
                {
                    HYSYSMixer mixer = HYSYSObjectHelper.HandleMultipleFeedToMixer(GibbsReactor);
                    if (mixer != null)
                    {
                        collection.Add(mixer);
                        if(!string.IsNullOrEmpty(GibbsReactor.FluidPackage))
                        {
                            mixer.FluidPackage = GibbsReactor.FluidPackage;
                        }
                        mixer.SetCreateStreams(collection);
                    }
                }
                // Missing L, V and W outlets get generated names, so after this block the reactor
                // always has those three outlet streams even if the product line named only some
                // phases. S is not filled in this way.
                if(string.IsNullOrEmpty(GibbsReactor.L))
                {
                    string outletl = Common.NameHelper.CreateName(true);
                    GibbsReactor.L = outletl;
                    GibbsReactor.OutletStreams.Add(outletl);
                }
                if(string.IsNullOrEmpty(GibbsReactor.V))
                {
                    string outletv = Common.NameHelper.CreateName(true);
                    GibbsReactor.V = outletv;
                    GibbsReactor.OutletStreams.Add(outletv);
                }
                if (string.IsNullOrEmpty(GibbsReactor.W))
                {
                    string outletw = Common.NameHelper.CreateName(true);
                    GibbsReactor.W = outletw;
                    GibbsReactor.OutletStreams.Add(outletw);
                }
                // An M product is produced by a separate mixer that joins the L and V outlets.
                // Since both were filled above, the mixer always has two inlets; its UID comes
                // from CreateName(false).
                if (!string.IsNullOrEmpty(GibbsReactor.M))
                {
                    HYSYSMixer mixer = null;
                    mixer = new HYSYSMixer();
                    mixer.UID = Common.NameHelper.CreateName(false);
                    mixer.InletStreams.Add(GibbsReactor.L);
                    mixer.InletStreams.Add(GibbsReactor.V);
                    mixer.OutletStreams.Add(GibbsReactor.M);

                    if (!string.IsNullOrEmpty(GibbsReactor.FluidPackage))
                    {
                        mixer.FluidPackage = GibbsReactor.FluidPackage;
                    }
                    collection.Add(mixer);
                    mixer.SetCreateStreams(collection);
                }
                
                #endregion
            }
            #endregion


            // The reactor's streams are created last, after every outlet and mixer exists. Defines
            // are attached and split only when the block had at least one DEFINE.
            GibbsReactor.SetCreateStreams(collection);
            if (GlobalDefine.Count > 0)
            {
                GibbsReactor.GlobalDefine = GlobalDefine;
                GibbsReactor.SeparateDefines();
            }
            return collection.ToArray();
        }

        /// <summary>
        /// Maps OPERATION values with two precedence rules: an adiabatic setting suppresses the
        /// temperature and forces a duty, and an explicit DP suppresses the absolute pressure. For
        /// example, ADIABATIC with a temperature given and no DUTY yields IsAdiabatic true, no
        /// attached temperature, and Duty converted from the default 0. PHASE, TMAX and TMIN have
        /// no target and only add notes.
        /// </summary>
        private void ConvertOperationData(HYSYSGibbsReactor GibbsReactor)
        {
            //设置PHASE
            if (this.IsPhaseSet)
            {
                GibbsReactor.ConvertNotes.Add(string.Format(Common.P2Globalization.GetString("KeyWordWasNotConverted"), "PHASE"));
            }

            //IsOption -- T=
            if(this.Operation.TEMPERATURE != null && this.Operation.ISADIABATIC == false)
            {
                GibbsReactor.AttachedTemperature = UnitConverter.GetHysysValue(Common.UnitClassEnum.Temperature, this.Operation.TEMPERATURE);
            }           
            //IsOption -- adiabatic
            if(this.Operation.ISADIABATIC == true)
            {
                GibbsReactor.IsAdiabatic = true;
            }
            if (this.IsDPSet)
            {
                GibbsReactor.DP = UnitConverter.GetHysysValue(Common.UnitClassEnum.DeltaP, Operation.DP);
            }
            else if(this.Operation.PRESSURE != null)
            {
                GibbsReactor.AttachedPressure = UnitConverter.GetHysysValue(Common.UnitClassEnum.Pressure, Operation.PRESSURE);
            }
            

            //Duty
            if (this.IsDUTYSet || Operation.ISADIABATIC)
            {              
                // Converts DUTY through the Power unit class. When only ISADIABATIC triggers this,
                // the default zero-valued DUTY with an empty unit is what gets converted.
                GibbsReactor.Duty = UnitConverter.GetHysysValue(Common.UnitClassEnum.Power, this.Operation.DUTY);
                
            }

            //设置Maximum Product Temperature，没有对应项
            if (this.IsTMAXSet)
            {
                GibbsReactor.ConvertNotes.Add(string.Format(Common.P2Globalization.GetString("KeyWordWasNotConverted"), "TMAX"));
            }
            //设置Minimum Product Temperature，没有对应项
            if (this.IsTMINSet)
            {
                GibbsReactor.ConvertNotes.Add(string.Format(Common.P2Globalization.GetString("KeyWordWasNotConverted"), "TMIN"));
            }
        }

        /// <summary>
        /// Copies the iteration limit and tolerance only when they were given explicitly; FIBTOL,
        /// PROFLAG and PHYSPROP each add a note when their flag is set.
        /// </summary>
        private void ConvertParameterData(HYSYSGibbsReactor GibbsReactor)
        {
            //设置Maximum Iterations
            if (this.IsMaxtrialsSet)
            {
                GibbsReactor.MaxIteration = this.Parameter.MAXTRIALS;
            }
            //设置Convergence Tolerance
            if (this.IsToleranceSet)
            {
                GibbsReactor.Tolerance = this.Parameter.TOLERANCE;
            }
            //设置FIBTOL，对应的是Fixed Fractional Conversion项
            if (this.IsFibtolSet)
            {
                GibbsReactor.ConvertNotes.Add(string.Format(Common.P2Globalization.GetString("KeyWordWasNotConverted"), "FIBTOL"));
            }
            //设置PROFLAG，转化后应当显示Calculate Property
            if (this.IsProflagSet)
            {
                GibbsReactor.ConvertNotes.Add(string.Format(Common.P2Globalization.GetString("KeyWordWasNotConverted"), "PROFLAG"));
            }
            //设置PHYSIPROP,对应Recompute Constant Equations
            if (this.IsPhyspropSet)
            {
                GibbsReactor.ConvertNotes.Add(string.Format(Common.P2Globalization.GetString("KeyWordWasNotConverted"), "PHYSPROP"));
            }
        }

        /// <summary>
        /// Every component number from 1 to the total component count that is not a REACTANTS key
        /// is marked inert. For example, with five components and REACTANTS keys 1 and 3,
        /// InertComponents becomes [2, 4, 5]. Keys outside 1..count are ignored, and nothing is set
        /// when REACTANTS is empty.
        /// </summary>
        private void ConvertElementsData(HYSYSGibbsReactor GibbsReactor)
        {
            //设置Reactant Components
            if (this.Elements.REACTANTS.ToArray().Length != 0)
            {
                int num = 0;
                // The scratch array is sized for the case where every component is inert, and only
                // its first num entries are copied out.
                int[] inertComponentKeys = new int[P2Component.GetAllComponents().ToArray().Length];
                for (int key = 1; key <= P2Component.GetAllComponents().ToArray().Length; key++)
                {
                    if (!this.Elements.REACTANTS.Keys.Contains(key))
                    {
                        inertComponentKeys[num] = key;
                        num++;
                    }

                }
                GibbsReactor.InertComponents = new int[num];
                for (int j = 0; j < num; j++)
                {
                    GibbsReactor.InertComponents[j] = inertComponentKeys[j];
                }
            }
            //设置Components(name type value)
            if (this.Elements.COMPONENTS.ToArray().Length != 0)
            {
                GibbsReactor.ConvertNotes.Add(string.Format(Common.P2Globalization.GetString("KeyWordWasNotConverted"), "COMPONENTS"));
            }
            //设置NAMES
            if (this.Elements.NAMES != null)
            {
                GibbsReactor.ConvertNotes.Add(string.Format(Common.P2Globalization.GetString("KeyWordWasNotConverted"), "NAMES"));
            }
        }

        /// <summary>
        /// Maps CONVERSION. APPROACH only adds a note here, because its value is applied per
        /// reaction in ConvertReactionsData.
        /// </summary>
        private void ConvertConversionData(HYSYSGibbsReactor GibbsReactor)
        {
            //设置Approach
            if (this.IsApproachSet)
            {
                GibbsReactor.ConvertNotes.Add(string.Format(Common.P2Globalization.GetString("KeyWordWasNotConverted"), "CONVERSION APPROACH"));
            }
            //设置Rate，目前支持M质量流量换算，其余列入ConvertNotes
            if (this.Conversion.RATE.Count != 0)
            {
                
                if (this.Conversion.RATEBASIS != "M")
                {
                    GibbsReactor.ConvertNotes.Add(string.Format(Common.P2Globalization.GetString("KeyWordWasNotConverted"), "RATE(W)"));
                }
                else
                {
                    #region 创建HYSYS的CompFixedSpec并赋值
                    // For basis M, each component's rate is converted as a mass flow using
                    // RATEUNIT, then stored under its component number with the returned value and
                    // unit.
                    foreach (int key in this.Conversion.RATE.Keys)
                    {
                        Common.DoubleValue doublevalue = new Common.DoubleValue();
                        doublevalue.Value = this.Conversion.RATE[key];
                        doublevalue.Unit = this.Conversion.RATEUNIT;
                        Common.TypeUnitValue value1 = new Common.TypeUnitValue();
                        value1 = UnitConverter.GetHysysValue(Common.UnitClassEnum.MassFlow, doublevalue.Value, doublevalue.Unit, "M");
                        doublevalue.Value = value1.Value;
                        doublevalue.Unit = value1.Unit;
                        GibbsReactor.CompFixedSpec.Add(key, doublevalue);
                    }
                    #endregion
                }

            }
            //设置Percent
            if (this.Conversion.PERCENT.Count != 0)
            {
                #region 创建HYSYS的CompFracSpec并赋值
                foreach (int key in this.Conversion.PERCENT.Keys)
                {
                    {
                        // HYSYS gets the fraction left over, not the percent: a PERCENT of 25
                        // gives 1 - 25/100 = 0.75, and 100 gives 0.
                        GibbsReactor.CompFracSpec.Add(key, 1 - this.Conversion.PERCENT[key] / 100);
                    };
                }
                #endregion
            }
        }

        /// <summary>
        /// The set is named UID + '_Gibbs_' + RXSET; for example, UID R1 with set S1 gives
        /// 'R1_Gibbs_S1'. Without a non-empty RXSET, no set is created.
        /// </summary>
        private void ConvertRxstoicData(HYSYSGibbsReactor GibbsReactor)
        {
            //创建反应集
            //RXSTOIC后面有字符才进行创建
            if (!string.IsNullOrEmpty(this.Rxstoic.RXSET))
            {
                GibbsReactor.ReactionSet = new HYSYSReactionSet(this.UID + "_Gibbs_" + this.Rxstoic.RXSET);
            }
        }

        /// <summary>
        /// Builds one HYSYS equilibrium reaction per REACTION statement from the shared reaction
        /// data stored in g_Map under 'ReactionData'; without that entry, no reaction is made. Each
        /// reaction is looked up by set name and then reaction id. Its temperature approach is set
        /// from CONVERSION APPROACH first and then overridden by the reaction's own non-zero DT. A
        /// failure for one reaction, such as an unknown id, is logged as a warning and the loop
        /// moves on.
        /// </summary>
        private void ConvertReactionsData(HYSYSGibbsReactor GibbsReactor, List<HYSYSObjects.HYSYSBaseObject> ObjCollection)
        {
            if (P2BaseObject.g_Map.ContainsKey("ReactionData"))
            {
                P2ReactionData Reactiondata = (P2ReactionData)P2BaseObject.g_Map["ReactionData"];
                if (this.Reactions.Count != 0)
                {
                    foreach (REACTION reaction in Reactions)
                    {
                        // The id joins UID, set name and reaction id with underscores, for example
                        // 'R1_S1_RX2'. With no RXSTOIC the middle part is empty, giving 'R1__RX2'.
                        string HYSYSRxnID = this.UID + "_" + (this.Rxstoic != null ? this.Rxstoic.RXSET : null) + "_" + reaction.RXID;
                        try
                        {
                            HYSYSEquilibriumReaction HYSYSReaction = 
                                Reactiondata.CreateHYSYSEquilibriumRX(HYSYSRxnID,
                                Reactiondata.P2RXSetsDic[Rxstoic.RXSET].P2RXsDic[reaction.RXID]);
                            GibbsReactor.ReactionSet.HYSYSReactions.Add(HYSYSReaction);

                            if (this.IsApproachSet && this.Conversion.APPROACH != null)
                            {
                                HYSYSReaction.DT = new Common.DoubleValue();
                                HYSYSReaction.DT = UnitConverter.GetHysysValue(Common.UnitClassEnum.Temperature, this.Conversion.APPROACH);
                            }

                            // A reaction DT of 5 replaces an APPROACH of 10, while a DT of 0
                            // leaves the APPROACH value, or nothing, in place.
                            if (reaction.DT.Value != 0)
                            {
                                if (HYSYSReaction.DT == null)
                                {
                                    HYSYSReaction.DT = new Common.DoubleValue();
                                }
                                HYSYSReaction.DT = UnitConverter.GetHysysValue(Common.UnitClassEnum.Temperature,reaction.DT);
                            }
              
                            //不处理EXTENT

                            if (reaction.EXTENT != null)
                            {
                                // One note is added per reaction that has an EXTENT, so several
                                // such reactions give several identical notes.
                                GibbsReactor.ConvertNotes.Add(string.Format(Common.P2Globalization.GetString("KeyWordWasNotConverted"), "EXTENT"));
                            }
                        }
                        catch (Exception e)
                        {
                            Common.DebugPrint.OutputDebugString(Common.DebugLevel.F_WARNING, Common.WarningLevel.HIGH,
                                    string.Format(Common.P2Globalization.GetString("BuildHYSYSRxnFailed"), UID, HYSYSRxnID));
                        }
                    }
                }
            }
            //最后将反应集对象挂上单元操作对象
            if (GibbsReactor.ReactionSet != null)
            {
                ObjCollection.Add(GibbsReactor.ReactionSet);
            }
        }

        #endregion

        #endregion


    }
}
