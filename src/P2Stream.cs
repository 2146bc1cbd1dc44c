/*
 * Turns one parsed stream node, whose children are property lines, into P2Stream data and then
 * into HYSYSStream objects. The P2Stream constructor sends each child that starts with the PROP
 * keyword to one of two parsers: PureComponentStream, or AssayStream when the line names an assay.
 * Each parser reads its own comma-separated line, and AssayStream also hands its child lines to
 * nested parsers for distillation, gravity, molecular weight, light ends, viscosity and user
 * properties. Convert2HYSYSObj must run after construction, because it reads the parsed Streams
 * list and maps units, phases, rates and compositions onto HYSYSStream values. The nested parsers
 * report failures only by setting the static _BHasError flag, which the P2Stream constructor
 * clears first and checks in its finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using HYSYSObjects;

namespace P2Objects
{
    /// <summary>
    /// ASSAY=ASSAY-1,
    ///TEMP=(C,15.6),
    ///PRES=(kPa,101.325), 
    ///PHAS=M,
    ///STRE=Stream-1,
    ///RATE=LV(USGPD,1000000),
    ///FLOW=(V,30,ACF2MIN),
    ///BLEND=BLEND-1,
    ///XBLEND=XBLEND-1,
    ///MATCH= N, 
    /// </summary>
    
    public class P2Stream:P2BaseObject
    {
        #region Constructor
        /// <summary>
        /// Builds the stream list from the children of obj, registers the instance under
        /// Categories.Stream in g_Map and raises the report's stream count. An exception in any
        /// child skips those later steps and is only logged.
        /// </summary>
        public P2Stream(P2BaseObject obj)
        {
            try
            {
                // The reset is needed because _BHasError is static. Without it, a flag set while
                // parsing an earlier stream would make this one report an error too.
                _BHasError = false;
                // Created before the loop, because ParseStream adds every recognised child to it.
                Streams = new List<BaseStream>();

                // Children are parsed in their source order, so Streams keeps the order of the
                // lines, and Convert2HYSYSObj emits its results in that same order.
                foreach (P2BaseObject child in obj.Children)
                {
                    //parse every line
                    ParseStream(child);
                }

                //Add itself to Map for future reference
                P2BaseObject.g_Map.Add(Categories.Stream, this);

                // _Report may be null, so the stream count grows only when a report object exists.
                // Reaching this point also means the g_Map registration above succeeded.
                if (_Report != null)
                {
                    _Report.P2StreamCount++;
                }
            }
            catch (Exception ex)
            {
                // The error is logged and not rethrown, so a bad stream node never stops the
                // caller. In that case the instance was never added to g_Map.
                DebugPrint.OutputDebugString(DebugLevel.Error, WarningLevel.High, string.Format(P2Globalization.GetString("ParseStream")));
            }
            finally
            {
                // Runs after both success and failure. It also reports errors the nested parsers
                // swallowed, since each of them sets _BHasError in its catch block instead of
                // throwing.
                if (bParsingError || _BHasError)
                {
                    DebugPrint.OutputDebugString(DebugLevel.Error, WarningLevel.High, string.Format(P2Globalization.GetString("ParseStream")));
                }
            }
        }
        
        /// <summary>
        /// parse each line
        /// </summary>
        /// <param name="obj"></param>
        private void ParseStream(P2BaseObject obj)
        {
            // Only children whose upper-cased name starts with CStream.PROP become streams. Any
            // other child line is ignored without a message.
            if (obj.Name.ToUpper().StartsWith(CStream.PROP))
            {
                // The ASSAY lookup runs on the name as written, not upper-cased, so whether it
                // matches depends on the letter case used in the source text.
                if (obj.Name.IndexOf(CStream.ASSAY)==-1)
                { 
                    //Material Stream
                    Streams.Add(new PureComponentStream(obj));
                }
                else
                {
                    //ASSAY Stream
                    Streams.Add(new AssayStream(obj));
                }
            }
        }
        #endregion
        #region public method
        /// <summary>
        /// Maps each parsed stream to one HYSYSStream and returns them as an array in the order of
        /// Streams. If anything throws, the error is logged and null is returned instead of a
        /// partial array.
        /// </summary>
        public override HYSYSBaseObject[] Convert2HYSYSObj()
        {
            try
            {
                IList<HYSYSBaseObject> ret = new List<HYSYSBaseObject>();
                // Types are compared exactly with GetType, so an entry is converted only when it
                // is precisely a PureComponentStream or an AssayStream. Any other BaseStream
                // object yields no output entry.
                foreach (BaseStream baseStream in Streams)
                {
                    if (baseStream.GetType() == typeof(PureComponentStream))
                    {
                        PureComponentStream p = (PureComponentStream)baseStream;
                        HYSYSStream hystream=new HYSYSObjects.HYSYSStream();
                        // ConvertNotes carries the raw source text the parser collected, and
                        // FluidPackage carries the SET value read from the line.
                        hystream.ConvertNotes = baseStream.P2NodeInfor;
                        hystream.FluidPackage = baseStream.SET;
                        // Each optional quantity stays null when the line did not give it. Present
                        // values go through UnitConverter so they reach HYSYS in its own units.
                        hystream.Pressure = p.Pressure == null ? null : UnitConverter.GetHysysValue(UnitClassEnum.Pressure, p.Pressure.Value, p.Pressure.Unit);
                        hystream.Stream = p.Stream;
                        hystream.Temp = p.Temp == null ? null : UnitConverter.GetHysysValue(UnitClassEnum.Temperature, p.Temp.Value, p.Temp.Unit);
                        // The source gives a liquid fraction and HYSYS wants a vapour fraction, so
                        // LFRAC 0.25 becomes VaporFrac 0.75. A phase value checked further down
                        // may still override this.
                        hystream.VaporFrac = p.LFRAC == null ? null : new DoubleValue(string.Empty,1 - p.LFRAC.Value);
                        hystream.RefStream = p.REFSTREAM;

                        //Composition
                        if (p.CompositionInfo.Composition != null)
                        {
                            // Without a RATE, each composition amount is converted as a standard
                            // molar flow, using the composition unit and the basis name. With a
                            // RATE, the raw numbers are passed on unchanged, as fractions.
                            if (!p.IsRateSet)
                            {
                                foreach (KeyValuePair<int, double> data in p.CompositionInfo.Composition)
                                {
                                    // The basis name is passed along with the unit because the
                                    // same number means a different flow on a mole, weight or
                                    // volume basis.
                                    TypeUnitValue comptypeUnit = UnitConverter.GetHysysValue(UnitClassEnum.StdMolarFlow, data.Value,
                                        p.CompositionInfo.CompositionUOM, p.P2BasisType.ToString());
                                    // Component numbers are turned into HYSYS names. A number
                                    // without a name mapping is dropped from the composition.
                                    var name = P2Component.GetHYSYSCompName(data.Key);
                                    if (!string.IsNullOrEmpty(name))
                                    {
                                        hystream.Composition.Data.Add(name, comptypeUnit.Value);

                                        // Set inside the loop, so the unit kept is the one
                                        // converted for the last mapped component. It stays unset
                                        // when no component maps.
                                        hystream.Composition.CompositionUOM = comptypeUnit.Unit;
                                    }
                                }
                            }
                            else
                            {
                                foreach (KeyValuePair<int, double> data in p.CompositionInfo.Composition)
                                {
                                    var name = P2Component.GetHYSYSCompName(data.Key);
                                    if (!string.IsNullOrEmpty(name))
                                    {
                                        // In the rate case only the names are mapped, and the
                                        // values keep the numbers read from COMP.
                                        hystream.Composition.Data.Add(name, data.Value);
                                    }
                                }
                            }

                            // The basis picks the fraction type. The Dessalter variant goes with
                            // the converted amounts used when no RATE was given, and the plain
                            // fraction type goes with the rate case. Both L and LV map to liquid
                            // volume. A basis outside these four branches leaves Basis unset.
                            if (p.P2BasisType == P2BasisTypes.M)
                            {
                                if (!p.IsRateSet)
                                {
                                    hystream.Composition.Basis = CompostionBasisTypes.MFracDessalter;
                                }
                                else
                                {
                                    hystream.Composition.Basis = CompostionBasisTypes.MoleFrac;
                                }
                            }
                            else if (p.P2BasisType == P2BasisTypes.WT)
                            {
                                if (!p.IsRateSet)
                                {
                                    hystream.Composition.Basis = CompostionBasisTypes.WtFracDessalter;
                                }
                                else
                                {
                                    hystream.Composition.Basis = CompostionBasisTypes.WtFrac;
                                }
                            }
                            else if (p.P2BasisType == P2BasisTypes.LV||p.P2BasisType==P2BasisTypes.L)
                            {
                                if (!p.IsRateSet)
                                {
                                    hystream.Composition.Basis = CompostionBasisTypes.LFracDessalter;
                                }
                                else
                                {
                                    hystream.Composition.Basis = CompostionBasisTypes.LiqVFrac;
                                }
                            }
                            else if (p.P2BasisType == P2BasisTypes.GV)
                            {
                                if (!p.IsRateSet)
                                {
                                    hystream.Composition.Basis = CompostionBasisTypes.GVFracDessalter;
                                }
                                else
                                {
                                    hystream.Composition.Basis = CompostionBasisTypes.GasVFrac;
                                }
                            }
                        } 

                        // Phase wins over LFRAC. A phase starting with L forces VaporFrac 0 and
                        // one starting with V forces 1, while any other phase, such as M, keeps
                        // the value derived from LFRAC.
                        if (!string.IsNullOrEmpty(p.Phase)&&p.Phase.StartsWith("L"))
                        {
                            hystream.VaporFrac = new DoubleValue(string.Empty, 0);
                        }
                        else if (!string.IsNullOrEmpty(p.Phase) && p.Phase.StartsWith("V"))
                        {
                            hystream.VaporFrac = new DoubleValue(string.Empty, 1);
                        }

                        //Rate type  RATE=V(CUFTPSD,14.24)
                        if(p.Rate!=null && string.IsNullOrEmpty(p.Rate.Type)&&string.IsNullOrEmpty(p.Rate.Unit))
                        {
                            //this value is mole flow, default type is mole
                            p.Rate.Type = "M";
                        }
                        // Just above, a RATE with neither type nor unit, such as RATE=1000, has
                        // its type set to M, so it is read as a molar flow. This changes p.Rate
                        // itself, so a later conversion of the same stream sees type M.
                        hystream.Rate = p.Rate == null ? null : UnitConverter.GetHysysValue(UnitClassEnum.StdMolarFlow, p.Rate.Value, p.Rate.Unit, p.Rate.Type);
                        // One output per pure-component stream, added whether or not rate or
                        // composition were given.
                        ret.Add(hystream);
                    }
                    else if (baseStream.GetType() == typeof(AssayStream))
                    {
                        AssayStream s = (AssayStream)baseStream;
                        HYSYSStream hystream=new HYSYSObjects.HYSYSStream();
                        hystream.ConvertNotes = baseStream.P2NodeInfor;
                        hystream.FluidPackage = baseStream.SET;
                        // Marks the output so that later steps can treat assay streams apart from
                        // pure-component ones. No composition is set on this path.
                        hystream.IsAssayStream = true;
                        hystream.Pressure = s.Pressure == null ? null : UnitConverter.GetHysysValue(UnitClassEnum.Pressure, s.Pressure.Value, s.Pressure.Unit);
                        hystream.Stream = s.Stream == null ? null : s.Stream;
                        
                        hystream.Temp = s.Temp == null ? null : UnitConverter.GetHysysValue(UnitClassEnum.Temperature, s.Temp.Value, s.Temp.Unit);

                        //Rate type
                        if (s.Rate != null && string.IsNullOrEmpty(s.Rate.Type))
                        {
                            // When RATE gave no type, GetHysysRateType derives one from the value
                            // and unit, and the result is saved back into s.Rate before the value
                            // itself is converted.
                            s.Rate.Type = UnitConverter.GetHysysRateType(UnitClassEnum.StdMolarFlow, s.Rate.Value, s.Rate.Unit, s.Rate.Type);
                        }
                        // The rate is then converted with the derived or given type. It stays null
                        // when the line had no RATE field.
                        hystream.Rate = s.Rate == null ? null : UnitConverter.GetHysysValue(UnitClassEnum.StdMolarFlow, s.Rate.Value, s.Rate.Unit, s.Rate.Type);
                        
                        // Same liquid-to-vapour step as for pure-component streams. Phase defaults
                        // to M here, so VaporFrac is forced to 0 or 1 only when the line gave a
                        // phase starting with L or V.
                        hystream.VaporFrac = s.LFRAC == null ? null : new DoubleValue(string.Empty, 1 - s.LFRAC.Value);
                        hystream.RefStream = s.REFSTREAM;

                        if (!string.IsNullOrEmpty(s.Phase) && s.Phase.StartsWith("L"))
                        {
                            hystream.VaporFrac = new DoubleValue(string.Empty, 0);
                        }
                        else if (!string.IsNullOrEmpty(s.Phase) && s.Phase.StartsWith("V"))
                        {
                            hystream.VaporFrac = new DoubleValue(string.Empty, 1);
                        }
                        
                        ret.Add(hystream);
                    }
                }
                return ret.ToArray();
            }
            catch (Exception ex)
            {
                DebugPrint.OutputDebugString(DebugLevel.Error, WarningLevel.High, string.Format(P2Globalization.GetString("ConvertStream")));
            }
            finally
            {
                // Checked after both success and failure, so a set bMappingError is logged even
                // when the conversion completed.
                if (bMappingError)
                {
                    DebugPrint.OutputDebugString(DebugLevel.Error, WarningLevel.High, string.Format(P2Globalization.GetString("ConvertStream")));
                }
            }
            // Reached only through the catch block, because a successful run returns from inside
            // the try.
            return null;

        }
        
        #endregion
        
        #region Private method
            /// <summary>
            /// Copies a 1-based dictionary into a 0-based array. The array is first zeroed, then
            /// the value for key k goes to slot k-1, so {1:0.2, 3:0.5} in a length-4 array gives
            /// [0.2, 0, 0.5, 0]. Keys past the end of the array are skipped.
            /// </summary>
            private void SetArray(double[] a, IDictionary<int, double> Dic)
        {
            for (int i = 0; i < a.Length; i++)
            {
                a[i] = 0;
            }
            foreach (KeyValuePair<int, double> item in Dic)
            {
                if (item.Key - 1 < a.Length)
                {
                    a[item.Key - 1] = item.Value;
                }
            }
        }



        #endregion
        #region property
        /// <summary>
        /// Static, so one flag serves every P2Stream and every nested parser. The nested classes
        /// set it from their catch blocks, and the P2Stream constructor resets and reads it.
        /// </summary>
        private static bool _BHasError;
        public BaseStream BaseStreamInfo { get; set; }

        public StreamComposition StreamCompositionInfo { get; set; }

        /// <summary>
        /// PHAS=V/L/M(!),
        /// </summary>
        public string Phase { get; set; }
        
        /// <summary>
        /// RATE=LV/V/W(USGPD,1000000)/RATE=1000,
        /// </summary>
        public TypeUnitValue Rate { get; set; }
        
        /// <summary>
        /// P2 streams
        /// </summary>
        public IList<BaseStream> Streams { get; set; }
        #endregion

        /// <summary>
        /// Base class of pure component stream/Assay stream(assay/blend/xblend)
        /// </summary>
        public class BaseStream
        {
            #region property
            /// <summary>
            /// STRE=Stream-1
            /// </summary>
            public string Stream { get; set; }
            
            /// <summary>
            /// TEMP=(C,15.6)
            /// </summary>
            public DoubleValue Temp { get; set; }
            
            /// <summary>
            /// PRES=(kPa,101.325)
            /// </summary>
            public DoubleValue Pressure { get; set; }

            /// <summary>
            /// REFSTREAM=Ref-1
            /// </summary>
            public string REFSTREAM { get; set; }

            /// <summary>
            /// P2 node's information
            /// </summary>
            public string P2NodeInfor { get; set; }

            /// <summary>
            /// which fluid package the stream belongs to
            /// </summary>
            public string SET { get; set; }
            #endregion
        }

        /// <summary>
        /// Composition setting
        /// </summary>
        public class StreamComposition
        {
            /// <summary>
            /// Copied from P2CompositionUOM each time a component value is stored. It stays null
            /// when COMP gave no unit.
            /// </summary>
            public string CompositionUOM { get; set; }

            /// <summary>
            /// Keys are P2 component numbers and values their amounts. The constructor creates the
            /// dictionary, so it is not null after construction.
            /// </summary>
            public IDictionary<int, double> Composition { get; set; }

            public StreamComposition()
            {
                Composition = new Dictionary<int, double>();
            }

            /// <summary>
            /// Copies every composition entry into a new dictionary, so adding to or removing from
            /// the clone leaves this one unchanged. CompositionUOM is not copied and stays null in
            /// the clone.
            /// </summary>
            public StreamComposition Clone()
            {
                StreamComposition ret = new StreamComposition();
                foreach (KeyValuePair<int, double> kvp in this.Composition)
                {
                    ret.Composition.Add(kvp);
                }
                return ret;
            }
        }

        /// <summary>
        /// Pure Component stream
        /// </summary>
        public class PureComponentStream : BaseStream
        {
            /// <summary>
            /// P2NodeInfor keeps the source line for the conversion notes. CompositionInfo must
            /// exist before Parse runs, because Parse adds composition entries to it.
            /// </summary>
            public PureComponentStream(P2BaseObject obj)
            {
                P2NodeInfor = obj.ToString()+"\n";
                CompositionInfo = new StreamComposition();
                Parse(obj.Name);
            }

            #region method
            /// <summary>
            /// Parse string to class if the class
            /// </summary>
            /// <param name="str"></param>
            private void Parse(string str)
            {
                //str=Temp=(C,15.6),PRESS=(KPA/PSI,230.7),CWTN=(OTC=0.5,CLASS=0.5(API,449.6/100)),RATE=9000BPD/RATE=9000BPD/RATE=(MM3/d,9000),PROCESS/FSTATE=(VAPOUR,0.112),COMP=(LV,0.3)

                try
                {
                // Drops the leading keyword up to the first space. The loop relies on RemoveHead
                // shortening str through its ref argument, so it ends once the line is used up.
                string temp = ParseUtilty.RemoveHead(ref str, ' ');
                while (str.Length>0)
                {
                    // Each comma-separated field is matched by its upper-cased prefix. Fields that
                    // match none of the branches are skipped.
                    temp = ParseUtilty.RemoveHead(ref str, ',');
                    if (temp.ToUpper().StartsWith("STR"))
                    {
                        //Stream=Str,C12
                        string[] a = ParseUtilty.CutByEqual(temp);

                        // The part after '=' is the stream name. NameHelper.NotesName records it,
                        // and the name is then replaced by the converted one.
                        Stream = a[1];  //need to mapping with new NameHelper

                        NameHelper.NotesName(Stream, true);

                        Stream= NameHelper.ConvertName(Stream, true);
                    }
                    else if (temp.ToUpper().StartsWith("TEMP"))
                    {
                        DoubleValue t = new DoubleValue();

                        // GetDoubleValue fills the unit and value from a field such as
                        // TEMP=(C,15.6). A repeated TEMP field replaces the earlier one.
                        ParseUtilty.GetDoubleValue(temp, ref t);
                        Temp = t;
                    }
                    else if (temp.ToUpper().StartsWith("PRES"))
                    {

                        DoubleValue p = new DoubleValue();
                        ParseUtilty.GetDoubleValue(temp, ref p);
                        Pressure = p;
                    }
                    else if (temp.ToUpper().StartsWith("PHAS"))
                    {
                        string[] _arr = ParseUtilty.CutByEqual(temp);
                        Phase = _arr[1];
                        // PHAS also presets LFRAC: V gives liquid fraction 0 and L gives 1, while
                        // M or anything else leaves LFRAC as it is. A later LFRA field overwrites
                        // the preset, because fields are applied in order.
                        if (Phase.StartsWith("V"))
                        {
                            LFRAC = new DoubleValue("", 0);
                        }
                        else if (Phase.StartsWith("L"))
                        {
                            LFRAC = new DoubleValue("", 1);
                        }
                    }
                    else if (temp.ToUpper().StartsWith("LFRA"))
                    {
                        DoubleValue l = new DoubleValue();
                        ParseUtilty.GetDoubleValue(temp, ref l);
                        // An explicit liquid fraction. It is turned into a vapour fraction only
                        // during conversion.
                        LFRAC = l;
                    }
                    //Using RefStream,for fix PPUC44837 and PPUC49850
                    else if (temp.ToUpper().StartsWith(CStream.REFSTREAM) )
                    {
                        // REFSTREAM and SET are both read from the upper-cased field, so the
                        // stored values are in upper case.
                        REFSTREAM = ParseUtilty.GetStringValue(temp.ToUpper());
                    }
                    else if (temp.ToUpper().StartsWith(CStream.SET))
                    {
                        SET = ParseUtilty.GetStringValue(temp.ToUpper());
                    }
                    else if (temp.ToUpper().StartsWith("RATE"))
                    {
                        // Marks the stream as rate-based. Convert2HYSYSObj uses this to choose the
                        // plain fraction bases and to pass composition values through unconverted.
                        IsRateSet = true;
                        // A field without '=' is joined with the next comma field, so
                        // GetTypeUnitValue sees the whole rate spec. That next field is taken out
                        // of str and is not visited again by the loop.
                        if (temp.IndexOf('=') == -1)
                        {
                            var b = ParseUtilty.RemoveHead(ref str, ',');
                            temp += ",";
                            temp += b;
                        }

                        TypeUnitValue t = new TypeUnitValue();
                        ParseUtilty.GetTypeUnitValue(temp, ref t);
                        // A type that is not one of the known basis codes, given without a unit,
                        // is treated as a unit: type BPD with no unit becomes unit BPD with an
                        // empty type. An empty type with an empty unit is left alone and later
                        // defaults to M.
                        if (!(t.Type == "M" ||
                            t.Type == "LV" ||
                            t.Type == "V" ||
                            t.Type == "G" ||
                            t.Type == "GV" ||
                            t.Type == "W" ||
                            t.Type == "WT") &&
                            string.IsNullOrEmpty(t.Unit) &&
                            !string.IsNullOrEmpty(t.Type))
                        {
                            //need to check
                            //(RATE=9999)
                            t.Unit = t.Type.Trim();
                            t.Type = string.Empty;
                        }
                        Rate = t;
                    }
                    else if (temp.ToUpper().StartsWith("COMP"))
                    {
                        //COMP=(M,LBPHR,0.27),(M,0.23),(M)0.2/(M,47233.9 LBPHR)0.055/(M,5858.4 LBPHR)0.085/(M,18138.4 LBPHR)0.125/(M,7403.3 LBPHR)0.2
                        //ref_tem COMP=(V,0.00)/(V,0.00)/(XC4=1.55)/(XIC4=1.21)/(XNC4=3.4)/(XIC5=2.08)/(XNC5=1.62)/(XC6=2.41)/(XMCC5=2.04)/(XC6H6=5.37)/(XH2O=9.12)

                        //change the str
                        temp += ",";
                        // The rest of the line is appended because a COMP spec can itself contain
                        // commas. GetSlashLength then finds where the COMP part ends within the
                        // joined text.
                        temp += str;


                        int num = ParseUtilty.GetSlashLength(temp, 2);

                        // When the COMP part runs to the end, nothing remains for the outer loop.
                        // Otherwise the text after the separator goes back into str and parsing
                        // continues from there.
                        if (num == temp.Length)
                        {
                            //it means there are only two slash,and write it in process stream.
                            str = "";

                        }
                        else
                        {
                            str = temp.Substring(num + 1, temp.Length - num - 1).Trim();

                        }
                        // From here on, temp holds only the COMP part.
                        temp = temp.Substring(0, num);



                        // The parenthesised head of COMP gives the basis in its first item and,
                        // optionally, the unit in its second.
                        string[] unitx = ParseUtilty.CutByComma(ParseUtilty.GetParentheses(temp));

                        // No parenthesised head, or M, means a mole basis. An unknown basis code
                        // leaves P2BasisType as it was.
                        if (unitx == null || unitx[0]=="M")
                        {
                            //process stream not include it
                            P2BasisType = P2BasisTypes.M;
                        }
                        else if (unitx[0]=="WT"||unitx[0]=="W")
                        {
                            //process stream not include it
                            P2BasisType = P2BasisTypes.WT;
                        }
                        else if (unitx[0] == "LV" || unitx[0] == "V")
                        {
                            //process stream not include it
                            P2BasisType = P2BasisTypes.LV;
                        }
                        else if (unitx[0] == "GV" )
                        {
                            //process stream not include it
                            P2BasisType = P2BasisTypes.GV;
                        }
                        // Only a non-empty second item sets the unit. Otherwise P2CompositionUOM
                        // keeps whatever value it already had.
                        if (unitx != null && unitx.Length > 1 && !string.IsNullOrEmpty(unitx[1]))
                        {
                            P2CompositionUOM = unitx[1];
                        }


                        string[] tu;

                        //XC4=1.55
                        if(temp.Contains('='))
                        {
                            tu = ParseUtilty.CutByEqual(temp);
                            unitx=ParseUtilty.CutBySlash(tu[1]);
                        }
                        else
                        {
                            unitx = ParseUtilty.CutBySlash(ParseUtilty.RemoveHead(temp, ' '));
                        }
                        
                        
                        // Each entry is parsed on its own. A failure sets _BHasError and moves on
                        // to the next entry, so one bad value does not lose the others.
                        for (int i=0;i < unitx.Length;i++)
                        {
                            if (string.IsNullOrEmpty(unitx[i]))
                                continue;
                            try
                            {
                                //(V,0.00)
                                tu = ParseUtilty.CutByComma(unitx[i]);
                                // A bare value gets the next component number: 1 when the
                                // dictionary is empty, otherwise one more than the last key, so
                                // keys {1,2} give 3.
                                if (tu.Length == 1)
                                {
                                    int order=1;
                                    if (CompositionInfo.Composition.Count > 0)
                                    {
                                        order = CompositionInfo.Composition.Keys.ToList()[CompositionInfo.Composition.Count - 1] + 1;
                                    }
                                    CompositionInfo.Composition.Add(order, double.Parse(tu[0]));
                                    // The unit is copied on every stored entry, so the composition
                                    // carries the last unit read from a COMP head.
                                    CompositionInfo.CompositionUOM = P2CompositionUOM;
                                }
                                else if (tu.Length == 2)
                                {
                                    // A two-part entry is read as component number and then value,
                                    // so "3,0.25" stores key 3 with 0.25. A first part that is not
                                    // an integer leaves the number 0.
                                    int modelNumber = 0;
                                    double value = 0;
                                    int.TryParse(tu[0],out modelNumber);
                                    try
                                    {
                                        // If the second part is not a number, the first part is
                                        // used as the value, and the entry takes the next free
                                        // number, as bare values do.
                                        value = double.Parse(tu[1]);
                                    }
                                    catch
                                    {
                                        //XIC5=2.08
                                        double.TryParse(tu[0], out value);
                                        if (CompositionInfo.Composition.Count > 0)
                                        {
                                            modelNumber = CompositionInfo.Composition.Keys.ToList()[CompositionInfo.Composition.Count - 1] + 1;
                                        }
                                        else
                                        {
                                            modelNumber = 1;
                                        }
                                    }
                                    
                                    // Entries whose number or value is zero are not stored, while
                                    // bare values are stored even when they are zero. A repeated
                                    // number throws from Add and is caught below.
                                    if (!modelNumber.Equals(0) && !value.Equals(0))
                                    {
                                        CompositionInfo.Composition.Add(modelNumber, value);
                                    }
                                    CompositionInfo.CompositionUOM = P2CompositionUOM;
                                }
                            }
                            catch (Exception)
                            {
                                // Only this entry is lost; the loop continues with the next slash
                                // entry.
                                _BHasError = true;
                            }
                        }
                    }
                    else if (temp.ToUpper().StartsWith("NORMALIZE"))
                    {
                        // NORMALIZE only sets the flag here, and the values are stored as given.
                        Normalize = true;
                    }
                }
                }
                catch (Exception ex)
                {
                    // Any other failure ends parsing of the rest of the line, and the fields read
                    // so far are kept.
                    _BHasError = true;
                }
            }
            #endregion

            #region property
            public string Phase { get; set; }

            /// <summary>
            /// Liquid fraction, set by LFRA or preset by PHAS. Conversion turns it into a vapour
            /// fraction.
            /// </summary>
            public DoubleValue LFRAC { get; set; }

            /// <summary>
            /// Created in the constructor and filled by the COMP branch of Parse.
            /// </summary>
            public StreamComposition CompositionInfo { get; set; }

            /// <summary>
            /// Flow rate
            /// </summary>
            //Using TypeUnitValue to describe RATE
            public TypeUnitValue Rate { get; set; }

            /// <summary>
            /// NORMALIZE
            /// </summary>
            public bool Normalize { get; set; }

            /// <summary>
            /// Rate
            /// </summary>
            public bool IsRateSet
            { get; set; }

            /// <summary>
            /// Basis for Rate or Comp
            /// </summary>
            public P2BasisTypes P2BasisType { get; set; }

            /// <summary>
            /// Composition UOM
            /// COMP=(M,KGMOLEH,0.27),(M,0.23)
            /// </summary>
            public string P2CompositionUOM
            { get; set;}
            #endregion
        }

        /// <summary>
        /// Assay stream(Assay/Blend/Xblend)
        /// </summary>
        public class AssayStream : BaseStream
        {
            #region Constructor
            /// <summary>
            /// Defaults used when the line has no ASSAY or PHAS field.
            /// </summary>
            private string _ASSAY = "LV";
            private string _Phase = "M";
            /// <summary>
            /// Parses its own line first and then each child line. P2NodeInfor collects the source
            /// text of the line and of every child, one per line.
            /// </summary>
            public AssayStream(P2BaseObject obj)
            {
                //First line
                //ASSAY=Estimate,TEMP=(C,60),PRES=(KPA,600),PHAS=M,FSTATE=(OIL,0.1),STRE=Stream-1,RATE=(KGMOLEH,135.5578202)
                //ASSAY=ASSAY-5,TEMP=(C,15.6),PRES=(KPA,100),STRE=ASY-5,PHAS=L,RATE=(USGPD,1000000)/RATE=1000

                P2NodeInfor = obj.ToString()+"\n";
                Parse(obj.Name);

                //Sencond part(children)
                //API=(DATA=(0,60,5,50,70,40,100,30)),
                //MW=(DATA=(0,200,1,100,0,90,100,10)),
                //D86=(DATA=((0,200),(1,100),0(90,100),(10)),TEMP=250,STRE=Stream-2),
                //KVIS=(TEMP=120,DATA=0,7579))

                foreach (P2BaseObject child in obj.Children)
                {
                    try
                    {
                        P2NodeInfor=P2NodeInfor+ child.ToString()+"\n";
                        // Each child kind is stored in a single property, so when two children of
                        // the same kind appear, the later one replaces the earlier one.
                        if (child.Name.ToUpper().StartsWith("D86") || child.Name.ToUpper().StartsWith("TBP") || child.Name.ToUpper().StartsWith("D1160") || child.Name.ToUpper().StartsWith("D2887"))
                        {
                            //Distillation
                            DISTILLATION = new Distillation(child);
                        }
                        else if (child.Name.ToUpper().StartsWith("API") || child.Name.ToUpper().StartsWith("SPGR") || child.Name.ToUpper().StartsWith("WATSONK"))
                        {
                            GRAVITY = new Gravity(child);
                        }
                        else if (child.Name.ToUpper().StartsWith("MW"))
                        {
                            // MW children are parsed by the generic DataBase reader: an optional
                            // average, a stream and x,y data pairs.
                            MW = new DataBase(child);
                        }
                        else if (child.Name.ToUpper().StartsWith("LIGH"))
                        {
                            // Light-end composition and its optional rate, fraction and percent
                            // settings come from this child.
                            LIGHTEND = new LightendsData(child);
                        }
                        else if (child.Name.ToUpper().StartsWith("KVIS"))
                        {
                            KVIS = new KinematicViscosity(child);
                        }
                        else
                        {
                            Boolean bMatch = false;
                            // Map keys may carry a parenthesised suffix, and only the part before
                            // '(' is compared, so a key ABC(X) matches a child starting with ABC.
                            // A '(' at the very start is not trimmed. The first matching key wins,
                            // and the full key and its map entry are stored on the property.
                            foreach(string key in P2DataMapResult.P2ToHYSYSssayUserPropertyMap.Data.Keys.ToList())
                            {
                                string realKey = key;
                                int tempindex = realKey.IndexOf('(');
                                if (tempindex > 0)
                                {
                                    realKey = realKey.Substring(0, tempindex);
                                }
                                if (child.Name.ToUpper().StartsWith(realKey))
                                {
                                    if (SpetialProperties == null)
                                        SpetialProperties = new List<UserProperty>();

                                    UserProperty u = new UserProperty(child);
                                    u.Name = key;
                                    u.MapInfo = P2DataMapResult.P2ToHYSYSssayUserPropertyMap.Data[key];
                                    SpetialProperties.Add(u);
                                    bMatch = true;
                                    break;
                                }
                            }
                            if (!bMatch)
                            {//Unknown User Properties
                                // A child that matches no map key is kept as an unmapped user
                                // property, named by the first space-separated word of its name.
                                // Its MapInfo stays null.
                                string[] Components = child.Name.Split(new char[] { ' ' });
                                if (Components != null && Components.Length > 0)
                                {
                                    string key = Components[0];
                                    if (SpetialProperties == null)
                                        SpetialProperties = new List<UserProperty>();

                                    UserProperty u = new UserProperty(child);
                                    u.Name = key;
                                    SpetialProperties.Add(u);
                                    bMatch = true;
                                }
                            }
                            if (!bMatch)  
                            {
                                DebugPrint.OutputDebugString(DebugLevel.NotBad, WarningLevel.NotImport, string.Format(P2Globalization.GetString("ASSAYStreamNotConverted"), child.Name));
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        // One bad child sets the error flag, and the remaining children are still
                        // parsed.
                        P2Stream._BHasError = true;
                    }
                }
            }

            #endregion

            #region Method
            private void Parse(string str)
            {
                // Same scan as PureComponentStream.Parse, but the try sits inside the loop, so a
                // bad field sets the error flag and the next field is still read.
                string temp = ParseUtilty.RemoveHead(ref str, ' ');
                while (str.Length>0)
                {
                    try
                    {
                        temp = ParseUtilty.RemoveHead(ref str, ',');
                        if (temp.ToUpper().StartsWith(CStream.STREAM))
                        {
                            string[] a = ParseUtilty.CutByEqual(temp);

                            Stream = a[1];//need to mapping with Name-Helper

                            NameHelper.NotesName(Stream, true);

                            // The stream name goes through NameHelper in the same way as in the
                            // pure-component parser.
                            Stream = NameHelper.ConvertName(Stream, true);
                        }
                        else if (temp.ToUpper().StartsWith(CStream.TEMP))
                        {
                            DoubleValue t = new DoubleValue();

                            ParseUtilty.GetDoubleValue(temp, ref t);
                            Temp = t;
                        }
                        else if (temp.ToUpper().StartsWith(CStream.PRESSURE))
                        {
                            DoubleValue p = new DoubleValue();

                            ParseUtilty.GetDoubleValue(temp, ref p);
                            Pressure = p;
                        }
                        else if (temp.ToUpper().StartsWith(CStream.PHASE))
                        {
                            // A PHAS field without '=' leaves the default phase M.
                            if (temp.Contains('='))
                            {
                                string[] _arr = ParseUtilty.CutByEqual(temp);
                                Phase = _arr[1];
                            }
                        }
                        else if (temp.ToUpper().StartsWith(CStream.LFRAC))
                        {
                            DoubleValue lfrac = new DoubleValue();
                            ParseUtilty.GetDoubleValue(temp, ref lfrac);
                            LFRAC = lfrac;
                        }
                        else if (temp.ToUpper().StartsWith(CStream.RATE))
                        {
                            // Same joining of a split RATE field as in the pure-component parser.
                            // No type check is made here, because Convert2HYSYSObj derives a
                            // missing type.
                            if (temp.IndexOf('=') == -1)
                            {
                                var b = ParseUtilty.RemoveHead(ref str, ',');
                                temp += ",";
                                temp += b;
                            }

                            TypeUnitValue t = new TypeUnitValue();
                            ParseUtilty.GetTypeUnitValue(temp, ref t);
                            Rate = t;
                        }
                        else if (temp.ToUpper().StartsWith(CStream.ASSAY))
                        {
                            string[] _arr = ParseUtilty.CutByEqual(temp);
                            // ASSAY, BLEND and XBLEND names are stored as written after '='. An
                            // ASSAY field replaces the default LV.
                            ASSAY = _arr[1];
                        }
                        else if (temp.ToUpper().StartsWith(CStream.BLEND))
                        {
                            string[] _arr = ParseUtilty.CutByEqual(temp);
                            BLEND = _arr[1];
                        }
                        else if (temp.ToUpper().StartsWith(CStream.XBLEND))
                        {
                            string[] _arr = ParseUtilty.CutByEqual(temp);
                            XBLEND = _arr[1];
                        }
                    }
                    catch (Exception ex)
                    {
                        P2Stream._BHasError = true;
                    }
                }
            }
            #endregion

            #region Property
            public string ASSAY
            {
                get
                {
                    return _ASSAY;
                }
                set
                {
                    _ASSAY = value;
                }
            }

            public string BLEND { get; set; }

            public string XBLEND { get; set; }

            public string Phase
            {
                get
                {
                    return _Phase;
                }
                set
                {
                    _Phase = value;
                }
            }

            /// <summary>
            /// Flow rate
            /// </summary>
            public TypeUnitValue Rate { get; set; }

            /// <summary>
            /// Liquid fraction
            /// </summary>
            public DoubleValue LFRAC { get; set; }

            /// <summary>
            /// Distillation
            /// </summary>
            public Distillation DISTILLATION { get; set; }

            /// <summary>
            /// MW
            /// </summary>
            public DataBase MW { get; set; }

            /// <summary>
            /// Gravity
            /// </summary>
            public Gravity GRAVITY { get; set; }

            /// <summary>
            /// Lightend Data
            /// </summary>
            public LightendsData LIGHTEND { get; set; }

            /// <summary>
            /// User properties
            /// </summary>
            public List<UserProperty> SpetialProperties{get;set;}

            /// <summary>
            /// Kinematic Viscosity
            /// </summary>
            public KinematicViscosity KVIS { get; set; }

            #endregion

            /// <summary>
            /// Distillation
            /// </summary>
            public class Distillation
            {
                /// <summary>
                /// Picks the parser by the name's prefix. A name with none of the four prefixes
                /// leaves DistillationData null.
                /// </summary>
                public Distillation(P2BaseObject obj)
                {
                    if (obj.Name.ToUpper().StartsWith("D86"))
                    {
                        DistillationData = new D86(obj);
                    }
                    else if (obj.Name.ToUpper().StartsWith("TBP"))
                    {
                        DistillationData = new TBP(obj);
                    }
                    else if (obj.Name.ToUpper().StartsWith("D1160"))
                    {
                        DistillationData = new D1160(obj);
                    }
                    else if (obj.Name.ToUpper().StartsWith("D2887"))
                    {
                        DistillationData = new D2887(obj);
                    }
                }

                public BaseDistillation DistillationData { get; set; }

                /// <summary>
                /// BasicDist Type
                /// </summary>
                public class BaseDistillation
                {
                    /// <summary>
                    /// Data is created before Parse fills it. Subclass constructors run after this
                    /// one, so they see the points already parsed.
                    /// </summary>
                    public BaseDistillation(P2BaseObject obj)
                    {
                        Data = new Dictionary<double, double>();
                        Parse(obj.Name);
                    }

                    #region method
                    /// <summary>
                    /// Parse
                    /// </summary>
                    /// <param name="str"></param>
                    private void Parse(string str)
                    {
                        // Unlike the stream parsers, each branch tests the start of the remaining
                        // text and removes only what it consumes.
                        string temp = ParseUtilty.RemoveHead(ref str, ' ');
                        while (str.Length>0)
                        {
                            try
                            {
                                if (str.ToUpper().StartsWith("DATA"))
                                {
                                    // GetSlashLength marks the end of the DATA part. The text
                                    // after it is kept for the next pass, or set to empty when
                                    // DATA ran to the end.
                                    int intIndex=ParseUtilty.GetSlashLength(str, 2);
                                    string tempStr = str.Substring(0, intIndex);
                                    if (intIndex<str.Length)
                                    {
                                        str = str.Substring(intIndex + 1, str.Length - intIndex - 1).Trim();
                                    }
                                    else
                                    {
                                        str = string.Empty;
                                    }

                                    string[] a = ParseUtilty.CutByEqual(tempStr);
                                    // Each slash-separated entry is an x,y pair, so 10,106 stores
                                    // Data[10] = 106. A repeated x makes Add throw, which abandons
                                    // the remaining DATA entries and sets the error flag.
                                    string[] tt = ParseUtilty.CutBySlash(a[1]);
                                    foreach (string ttt in tt)
                                    {
                                        a = ParseUtilty.CutByComma(ttt);
                                        //D86=(Data=((0,0),	(10,106),	(30,122),(50,131),	(70,139)	,(90,153)	,(99.9999,182))Units=(TEMPERATURE)/PRESSURE=(METPA,0.000101325)/STREAM=Stream-1)
                                        Data.Add(double.Parse(a[0]), double.Parse(a[1]));
                                    }
                                }
                                else if (str.ToUpper().StartsWith("TEMP"))
                                {
                                    var t = ParseUtilty.RemoveHead(ref str, ','); ;
                                    string[] a = ParseUtilty.CutByEqual(t);
                                    // Kept as the raw text after '=', with no unit conversion.
                                    Temp = a[1];
                                }
                                else if (str.ToUpper().StartsWith("STRE"))
                                {
                                    var t = ParseUtilty.RemoveHead(ref str, ','); ;
                                    string[] a = ParseUtilty.CutByEqual(t);

                                    // The stream name goes through NameHelper like the
                                    // stream-level names.
                                    Stream = a[1];

                                    NameHelper.NotesName(Stream, true);

                                    Stream = NameHelper.ConvertName(Stream, true);
                                }
                                else
                                {
                                    // Unknown fields are dropped one comma field at a time, so the
                                    // loop always moves forward.
                                    ParseUtilty.RemoveHead(ref str, ',');
                                }
                            }
                            catch (Exception ex)
                            {
                                P2Stream._BHasError = true;
                            }
                        }
                    }
                    #endregion

                    #region Property

                    /// <summary>
                    /// Distillation points, keyed by the first number of each pair.
                    /// </summary>
                    public IDictionary<double, double> Data { get; set; }

                    public string Temp { get; set; }

                    public string Stream { get; set; }

                    #endregion
                }

                /// <summary>
                /// D86 of P2 DATA
                /// </summary>
                public class D86 : BaseDistillation
                {
                    public bool Cracking { get; set; }
                    /// <summary>
                    /// Defaults to 760 MMHG when the line gives no PRESSURE.
                    /// </summary>
                    private DoubleValue _Pressure = new DoubleValue("MMHG",760);
                    public DoubleValue Pressure
                    {
                        get
                        {
                            return _Pressure;
                        }
                        set
                        {
                            _Pressure = value;
                        }
                    }
                    public D86(P2BaseObject obj)
                        : base(obj)
                    {
                        try
                        {
                            // Both searches are case-sensitive on the raw name.
                            if (obj.Name.IndexOf("CRACKING") != -1)
                            {
                                Cracking = true;
                            }
                            int ipos = obj.Name.IndexOf("PRESSURE");
                            if (ipos != -1)
                            {
                                // Takes the text from PRESSURE up to the next comma. It is parsed
                                // only if it holds '=', otherwise the default stays.
                                var sub=obj.Name.Substring(ipos, obj.Name.Length - ipos);
                                var pres=ParseUtilty.RemoveHead(ref sub, ',');
                                if (pres.Contains('='))
                                {
                                    DoubleValue p = new DoubleValue();
                                    ParseUtilty.GetDoubleValue(pres, ref p);
                                    Pressure = p;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            P2Stream._BHasError = true;
                        }
                    }
                }

                /// <summary>
                /// TBP of P2 DATA
                /// </summary>
                public class TBP : BaseDistillation
                {
                    public TBP(P2BaseObject obj)
                        : base(obj)
                    {
                        try
                        {
                            // Same PRESSURE search as in D86, but with no default, so Pressure
                            // stays null when the line has none.
                            int ipos = obj.Name.IndexOf("PRESSURE");
                            if (ipos != -1)
                            {
                                var sub = obj.Name.Substring(ipos, obj.Name.Length - ipos);
                                var pres = ParseUtilty.RemoveHead(ref sub, ',');
                                if (pres.Contains('='))
                                {
                                    DoubleValue p = new DoubleValue();
                                    ParseUtilty.GetDoubleValue(pres, ref p);
                                    Pressure = p;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            P2Stream._BHasError = true;
                        }
                    }

                    public DoubleValue Pressure { get; set; }
                }

                /// <summary>
                /// D1160 of P2 DATA
                /// </summary>
                public class D1160 : BaseDistillation
                {
                    /// <summary>
                    /// Defaults to 760 MMHG when the line gives no PRESSURE.
                    /// </summary>
                    private DoubleValue _Pressure = new DoubleValue("MMHG", 760);
                    public D1160(P2BaseObject obj)
                        : base(obj)
                    {
                        // Scans every comma field, and the last PRESSURE field containing '='
                        // wins. Each failure only sets the error flag. Without such a field, 760
                        // MMHG stays.
                        string[] str = ParseUtilty.CutByComma(obj.Name);
                        if (str != null)
                        {
                            foreach (string t in str)
                            { 
                                try
                                {
                                    if (t.StartsWith(CStream.PRESSURE)  && t.Contains("="))
                                    {
                                        Pressure = ParseUtilty.GetDoubleValue(t);
                                    }
                                }
                                catch (Exception)
                                {
                                    P2Stream._BHasError = true;
                                }
                            }
                        }
                    }

                    public DoubleValue Pressure
                    {
                        get
                        {
                            return _Pressure;
                        }
                        set
                        {
                            _Pressure = value;
                        }
                    }
                }
                
                /// <summary>
                /// D2887
                /// </summary>
                public class D2887 : BaseDistillation
                {
                    /// <summary>
                    /// Keeps only the points, temperature and stream read by the base parser.
                    /// </summary>
                    public D2887(P2BaseObject obj)
                        : base(obj)
                    {
                    }
                }
            }

            /// <summary>
            /// Gravity
            /// </summary>
            public class Gravity:DataBase
            {
                /// <summary>
                /// The base constructor parses the average, stream and data. The name prefix then
                /// records which gravity measure those values are.
                /// </summary>
                public Gravity(P2BaseObject obj):base(obj)
                {
                    if (obj.Name.ToUpper().StartsWith("API"))
                    {
                        GravityType = GravityTypeEnum.API;
                    }
                    else if (obj.Name.ToUpper().StartsWith("SPGR"))
                    {
                        GravityType = GravityTypeEnum.SPGR;
                    }
                    else if (obj.Name.ToUpper().StartsWith("WATSONK"))
                    {
                        GravityType = GravityTypeEnum.WATSONK;
                    }
                }

                public GravityTypeEnum GravityType { get; set; }
            }

            /// <summary>
            /// CMVB Data
            /// </summary>
            public class DataBase
            {
                /// <summary>
                /// Parses an optional average, a stream name and a slash-separated list of x,y
                /// pairs. Recognised fields are cut out of tmp, so only the data part remains for
                /// pair parsing.
                /// </summary>
                public DataBase(P2BaseObject obj)
                {
                    try
                    {
                        string tempStr=obj.Name; 
                        ParseUtilty.RemoveHead(ref tempStr, ' ');

                        string tmp = tempStr;

                        string[] subStr = ParseUtilty.CutByComma(tempStr);

                        for (int i = 0; i < subStr.Length; i++)
                        {
                            //All are optional
                            if (subStr[i].ToUpper().StartsWith("AVER")||subStr[i].ToUpper().StartsWith("AVG"))
                            {
                                // Replace removes every copy of this field's text from tmp, not
                                // just one.
                                tmp=tmp.Replace(subStr[i],"");
                                // The value and unit both come from the same AVER or AVG field,
                                // parsed twice.
                                Average = ParseUtilty.GetDoubleValue(subStr[i]).Value;
                                AverageUnit = ParseUtilty.GetDoubleValue(subStr[i]).Unit;
                            }
                            else if (subStr[i].ToUpper().StartsWith(CStream.STREAM))
                            {
                                tmp=tmp.Replace(subStr[i],"");
                                var t = ParseUtilty.CutByEqual(subStr[i]);

                                Stream = t[1];

                                NameHelper.NotesName(Stream, true);

                                Stream = NameHelper.ConvertName(Stream, true);
                            }
                        }

                        
                        
                        // When nothing is left after the optional fields, Data and DataUnit stay
                        // null.
                        if (string.IsNullOrEmpty(tmp))
                        {
                            return;
                        }

                        // The unit is the first bracket item of the remaining data part.
                        DataUnit = ParseUtilty.GetPairStringInBracket(tmp)[0];

                        Data = new Dictionary<double, double>();

                        tmp = ParseUtilty.GetStringValue(tmp);

                        string[] t2 = ParseUtilty.CutBySlash(tmp);
                        for (int i = 0; i < t2.Length; i++)
                        {
                            subStr = ParseUtilty.CutByComma(t2[i]);
                            if (subStr != null && subStr.Length != 0)
                            {
                                // Each x,y entry stores Data[x] = y, and an empty entry is
                                // skipped. A bad or repeated x stops the parse with the error flag
                                // set, keeping the points already stored.
                                Data.Add(double.Parse(subStr[0].Trim()), double.Parse(subStr[1].Trim()));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        P2Stream._BHasError = true;
                    }
                }

                /// <summary>
                /// Average
                /// </summary>
                public double Average { get; set; }

                /// <summary>
                /// Average Unit
                /// </summary>
                public string AverageUnit { get; set; }

                /// <summary>
                /// STREAM=Stream-1
                /// </summary>
                public string Stream { get; set; }

                /// <summary>
                /// Data
                /// </summary>
                public IDictionary<double, double> Data { get; set; }
                /// <summary>
                /// Unit of Data
                /// </summary>
                public string DataUnit { get; set; }
            }

            /// <summary>
            /// Light end data
            /// </summary>
            public class LightendsData
            {
                #region Constructor
                /// <summary>
                /// MATCH defaults to "MATCH", so it reads MATCH even when the line never names it.
                /// </summary>
                private string _MATCH = "MATCH";
                public LightendsData(P2BaseObject obj)
                {
                    string temp = obj.Name;
                    // NORMALIZE is cut out before the comma split, from the keyword to the next
                    // comma, or to the end when no comma follows. The comma itself is kept, so
                    // "COMP=(M)1/2,NORMALIZE,STREAM=S" becomes "COMP=(M)1/2,,STREAM=S".
                    if (temp.ToUpper().Contains(CStream.NORMALIZE))
                    {
                        NORMALIZE = "NORMALIZE";
                        int i = temp.ToUpper().IndexOf(CStream.NORMALIZE);
                        int j = temp.IndexOf(",", i);
                        if (j == -1)
                        {
                            temp = temp.Remove(i);
                        }
                        else
                        {
                            temp = temp.Remove(i, j - i);
                        }
                    }
                    // The head before the first space is dropped. What follows is split into
                    // fields, and tmp keeps the full text for removal.
                    string tempStr = ParseUtilty.RemoveHead(ref temp, ' ');
                    string tmp=temp;
                    string[] subStr = ParseUtilty.CutByComma(temp);
                    // Each recognised field is removed from tmp, so what is left is the
                    // composition part. Every field is handled in its own try.
                    for (int i = 0; i < subStr.Length; i++)
                    {
                        try
                        {
                            if (subStr[i].ToUpper().StartsWith(CStream.FRACTION))
                            {
                                tmp=tmp.Replace(subStr[i],"");
                                string[] t = ParseUtilty.CutByEqual(subStr[i]);
                                if (FRACTION == null)
                                {
                                    FRACTION = new QualifierValue();
                                }
                                // The qualifier comes from the bracket of the part before '=', and
                                // the value is kept as text. RATE and PERCENT below follow the
                                // same pattern.
                                FRACTION.Qualifier = ParseUtilty.GetPairStringInBracket(t[0])[0];
                                FRACTION.Value = t[1];
                            }
                            else if (subStr[i].ToUpper().StartsWith(CStream.RATE))
                            {
                                tmp = tmp.Replace(subStr[i], "");
                                string[] t = ParseUtilty.CutByEqual(subStr[i]);
                                if (RATE == null)
                                {
                                    RATE = new QualifierValue();
                                }
                                RATE.Qualifier = ParseUtilty.GetPairStringInBracket(t[0])[0];
                                RATE.Value = t[1];
                            }
                            else if (subStr[i].ToUpper().StartsWith(CStream.PERCENT))
                            {
                                tmp = tmp.Replace(subStr[i], "");
                                string[] t = ParseUtilty.CutByEqual(subStr[i]);
                                if (PERCENT == null)
                                {
                                    PERCENT = new QualifierValue();
                                }
                                PERCENT.Qualifier = ParseUtilty.GetPairStringInBracket(t[0])[0];
                                PERCENT.Value = t[1];
                            }
                            else if (subStr[i].ToUpper().StartsWith(CStream.STREAM))
                            {
                                // Removed from tmp, and the name goes through NameHelper as
                                // elsewhere.
                                tmp = tmp.Replace(subStr[i], "");
                                var t = ParseUtilty.CutByEqual(subStr[i]);
                                
                                STREAM = t[1];

                                NameHelper.NotesName(STREAM, true);

                                STREAM = NameHelper.ConvertName(STREAM, true);
                            }
                            else if (subStr[i].ToUpper().StartsWith(CStream.MATCH))
                            {
                                tmp = tmp.Replace(subStr[i], "");
                                MATCH = "MATCH";
                            }
                            else if (subStr[i].ToUpper().StartsWith(CStream.NOMATCH))
                            {
                                tmp = tmp.Replace(subStr[i], "");
                                NOMATCH = "NOMATCH";
                            }
                            else if (subStr[i].ToUpper().StartsWith(CStream.NORMALIZE))
                            {
                                tmp = tmp.Replace(subStr[i], "");
                                NORMALIZE = "NORMALIZE";
                            }
                        }
                        catch (Exception ex)
                        {
                            P2Stream._BHasError = true;
                        }
                    }

                    try
                    {
                        COMPOSITION = new Dictionary<int, double>();
                        // The composition basis is the first bracket item of what is left and
                        // defaults to M. The second item is the unit.
                        COMPOSITIONBasis = ParseUtilty.GetPairStringInBracket(tmp)[0];
                        if (string.IsNullOrEmpty(COMPOSITIONBasis))
                        {//if not specified, the default value is M,just like comp=(0)
                            COMPOSITIONBasis = "M";
                        }
                        COMPOSITIONUnit = ParseUtilty.GetPairStringInBracket(tmp)[1];

                        tmp = ParseUtilty.GetStringValue(tmp);
                        string[] t = ParseUtilty.CutBySlash(tmp);
                        for (int i = 0; i < t.Length; i++)
                        {
                            subStr = ParseUtilty.CutByComma(t[i]);
                            // An x,y entry stores component x with value y. A bare value is keyed
                            // by its position, starting at 0, so "0/0/0.807" gives keys 0, 1 and
                            // 2. A repeated key makes Add throw, which ends the composition parse
                            // with the error flag set.
                            if (subStr.Length > 1)
                            {
                                //LIGH=(COMP=(0,1,1010)),
                                //COMP=(WT)0/0/0/0/0/0/0/0.807/39.488/6.743/16.366/2.912/5.706/0.159/1.507/1.978/1.65/0.414/2.23/0.664/2.169/0.233/2.067/0.217/2.015/0.168/1.906/0.156/1.9/0.147/1.225/0.085/1.059/0.061/0.162/0.011/0.661/0.081/0.333/0.04/0.348/0.02/0.523/0.05/0.387/0.036/0.284/0.027/0.209/0.018/0.798/0.079=(1000)=Stream-2
                                COMPOSITION.Add(int.Parse(subStr[0].Trim()), double.Parse(subStr[1].Trim()));
                            }
                            else
                            {//LIGH=(COMP=(0,1,1010)),
                                //COMP=(M) 31.5937039 0.312938375 0 0
                                COMPOSITION.Add(i, double.Parse(t[i].Trim()));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        P2Stream._BHasError = true;
                    }

                }
                #endregion

                #region property
                /// <summary>
                /// Composition of light end, key is component Identification
                /// </summary>
                public IDictionary<int, double> COMPOSITION { get; set; }
                /// <summary>
                /// COMP
                /// </summary>
                public string COMPOSITIONBasis { get; set; }

                /// <summary>
                /// Unit of composition
                /// </summary>
                public string COMPOSITIONUnit { get; set; }

                /// <summary>
                /// LIGH=(COMP=(0,1,1010),RATE=(USGPD,1000000))
                /// </summary>
                public QualifierValue RATE { get; set; }

                /// <summary>
                /// LIGH=(COMP=(0,1,1010),FRAC=(LV,0.5))
                /// </summary>
                public QualifierValue FRACTION { get; set; }

                /// <summary>
                /// LIGH=(COMP=(0,1,1010),PERC=(LV,0.9))
                /// </summary>
                public QualifierValue PERCENT { get; set; }

                /// <summary>
                /// MATCH
                /// </summary>
                public string MATCH
                {
                    get
                    {
                        return _MATCH;
                    }
                    set
                    {
                        _MATCH = value;
                    }
                }

                /// <summary>
                /// NOMATCH
                /// </summary>
                public string NOMATCH { get; set; }

                /// <summary>
                /// STREAM
                /// </summary>
                public string STREAM { get; set; }

                /// <summary>
                /// NORMALIZE
                /// </summary>
                public string NORMALIZE { get; set; }
                #endregion
            }

            /// <summary>
            /// Kinematic Viscosity
            /// </summary>
            public class KinematicViscosity
            {
                /// <summary>
                /// Reads two averages, two temperatures, a viscosity unit and a table whose rows
                /// give viscosity at both temperatures. Recognised fields are removed from tmp
                /// before the table is read.
                /// </summary>
                public KinematicViscosity(P2BaseObject obj)
                {
                    string tempStr = obj.Name;
                    //(AVERAGE=(59.67/91.12),TEMP=(210/300),DATA=((25/50),(50/75),(100/100)), STREAM=Stream-3)
                    //(AVERAGE=(59.67/91.12),TEMP=(210,300),DATA=0/25/50/50/75/100/100, STREAM=Stream-3)

                    ParseUtilty.RemoveHead(ref tempStr, ' ');
                    string tmp = tempStr;
                    string[] subStr = ParseUtilty.CutByComma(tempStr);

                    for (int i = 0; i < subStr.Length; i++)
                    {
                        //All are optional
                        try
                        {
                            if (subStr[i].ToUpper().StartsWith(CStream.AVERAGE))
                            {
                                tmp = tmp.Replace(subStr[i], "");
                                // The second average is the next comma field, parsed with the
                                // first one's unit. i is advanced so that field is not read again
                                // as a field of its own. A field that is not a number gives 0.
                                Average1 = ParseUtilty.GetDoubleValue(subStr[i]);

                                i++;
                                if (i < subStr.Length)
                                {
                                    double.TryParse(subStr[i], out var value);
                                    Average2 = new DoubleValue(Average1.Unit, value);
                                }
                            }
                            else if (subStr[i].ToUpper().StartsWith(CStream.STREAM))
                            {
                                tmp = tmp.Replace(subStr[i], "");
                                var t = ParseUtilty.CutByEqual(subStr[i]);

                                Stream = t[1];

                                NameHelper.NotesName(Stream, true);

                                Stream = NameHelper.ConvertName(Stream, true);
                            }

                            // TEMP and DATA are tested with separate if statements, so they look
                            // at whatever field i points to after an earlier branch has moved it.
                            if (subStr[i].ToUpper().StartsWith(CStream.TEMP))
                            {
                                tmp = tmp.Replace(subStr[i], "");
                                // Same pairing as for the averages: the next field gives Temp2 in
                                // Temp1's unit.
                                Temp1 = ParseUtilty.GetDoubleValue(subStr[i]);

                                i++;
                                if (i < subStr.Length)
                                {
                                    double.TryParse(subStr[i], out var value);
                                    Temp2 = new DoubleValue(Temp1.Unit, value);
                                }
                            }
                            if (subStr[i].ToUpper().StartsWith(CStream.DATA))
                            {
                                int index = 0;
                                // Without a TEMP field, the first temperature comes from the DATA
                                // field's own bracket. In that case the viscosity unit sits at
                                // bracket index 1 instead of 0.
                                if (Temp1 == null)
                                {
                                    Temp1 = new DoubleValue(ParseUtilty.GetPairStringInBracket(subStr[i])[0], ParseUtilty.GetDoubleValue(subStr[i]).Value);
                                    index = 1;
                                }

                                KinematicViscosityUnit = ParseUtilty.GetPairStringInBracket(subStr[i])[index];
                                i++;
                                if (i < subStr.Length)
                                {
                                    // Temp2 is taken from the first slash part of the following
                                    // field, but only if TEMP did not already set it.
                                    double.TryParse(ParseUtilty.CutBySlash(subStr[i])[0], out var value);
                                    if (Temp2 == null)
                                    {
                                        Temp2 = new DoubleValue(Temp1.Unit, value);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            P2Stream._BHasError = true;
                        }
                    }

                    try
                    {
                        DataTemp1 = new Dictionary<double, double>();
                        DataTemp2 = new Dictionary<double, double>();

                        // Only the table is left in tmp. Each slash entry is split by commas and
                        // then by spaces into a list of tokens.
                        tmp = ParseUtilty.GetStringValue(tmp);
                        string[] t = ParseUtilty.CutBySlash(tmp);

                        Dictionary<int, List<string>> dict = new Dictionary<int, List<string>>();

                        for (int i = 0; i < t.Length; i++)
                        {
                            subStr = ParseUtilty.CutByComma(t[i]);

                            if (subStr == null || subStr.Length <= 0)
                            {
                                continue;
                            }

                            List<string> list = new List<string>();

                            for (int j = 0; j < subStr.Length; j++)
                            {
                                // Space-separated numbers inside one comma field become separate
                                // tokens, and empty pieces are skipped.
                                if (subStr[j].Trim().Contains(' '))
                                {
                                    string[] s = ParseUtilty.CutBySpace(subStr[j].Trim());
                                    for (int sss = 0; sss < s.Length; sss++)
                                    {
                                        if (string.IsNullOrEmpty(s[sss].Trim())) continue;
                                        list.Add(s[sss].Trim());
                                    }
                                }
                                else
                                {
                                    list.Add(subStr[j]);
                                }
                            }

                            dict.Add(i, list);
                        }

                        foreach (int k in dict.Keys)
                        {
                            //25 15 65
                            if (dict[k].Count == 3)
                            {
                                // A row of exactly three tokens holds x, the viscosity at the
                                // first temperature and the viscosity at the second, so "25 15 65"
                                // gives DataTemp1[25] = 15 and DataTemp2[25] = 65. Rows with any
                                // other token count are skipped.
                                DataTemp1.Add(double.Parse(dict[k][0].Trim()), double.Parse(dict[k][1].Trim()));
                                DataTemp2.Add(double.Parse(dict[k][0].Trim()), double.Parse(dict[k][2].Trim()));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        P2Stream._BHasError = true;
                    }

                }

                /// <summary>
                /// AVERAGE=(59.67/91.12)
                /// KVIS=(AVERAGE=(59.67/91.12,24,60),STREAM=Stream-4,TEMP=(120,300),DATA=(CST,0/100/50/7.579)/(CST,100/75/50/3.348)/(CST,100/25/9/0.8089))
                /// kvis=(data=(cst,130,16))
                /// </summary>
                public DoubleValue Average1 { get; set; }
                public DoubleValue Average2 { get; set; }

                /// <summary>
                /// This is the Common Temperature for DataTemp,we need to convert it to normal Temp
                /// </summary>
                public DoubleValue Temp1 { get; set; }
                public DoubleValue Temp2 { get; set; }


                /// <summary>
                /// STREAM=Stream-3
                /// </summary>
                public string Stream { get; set; }

                /// <summary>
                /// Viscosity at the first temperature, keyed by the row's first number.
                /// </summary>
                public IDictionary<double, double> DataTemp1 { get; set; }

                /// <summary>
                /// Viscosity at the second temperature, keyed by the same row numbers as DataTemp1.
                /// </summary>
                public IDictionary<double, double> DataTemp2 { get; set; }

                /// <summary>
                /// KVIS
                /// </summary>
                public string KinematicViscosityUnit { get; set; }
            }

            /// <summary>
            /// user properties
            /// </summary>
            public class UserProperty : DataBase
            {
                /// <summary>
                /// Only the DataBase parsing runs here. The AssayStream constructor fills Name and
                /// MapInfo after construction.
                /// </summary>
                public UserProperty(P2BaseObject obj)
                    : base(obj)
                {
                    
                }
                public string Name { get; set; }

                /// <summary>
                /// Map entry found for the property's key. It stays null for properties that
                /// matched no key.
                /// </summary>
                public P2DataMapResult.AssayUserProperty MapInfo { get; set; }
            }

            /// <summary>
            /// Set by the Gravity constructor from the prefix of the child's name.
            /// </summary>
            public enum GravityTypeEnum
            {
                API,
                SPGR,
                WATSONK
            }
        }
    }
}
