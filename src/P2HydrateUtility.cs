/*
 * Reads a HYDRATE utility block and turns each EVALUATE line into a HYSYS hydrate utility paired
 * with a hydrate phase envelope. The constructor runs SetValue and then registers the object in
 * g_Map under the UTILITY keyword plus its UID. SetValue keeps the raw block text in P2Paragraphy,
 * reads the header through SetHeadData, takes METHOD from its child line and builds one EVALUATE
 * record per EVALUATE child. Convert2HYSYSObj maps only the stream name and initial pressure;
 * every other EVALUATE setting becomes a "was not converted" note.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Common;
using HYSYSObjects;

namespace P2Objects
{
    public class P2HydrateUtility : P2UnitOperationBase
    {
        #region internal members
        public List<P2HydrateUtility.EVALUATE> EVALUATEs { get; set; }
        #endregion

        #region constructor
        /// <summary>
        /// Registration happens only if SetValue finishes. The finally block logs again whenever
        /// bMappingError is set, whether or not an exception occurred.
        /// </summary>
        public P2HydrateUtility(P2BaseObject obj)
            : base()
        {
            try
            {
                SetValue(obj);
                P2BaseObject.g_Map.Add(Common.CUnitOperation.UTILITY + this.UID, this);
            }
            catch (Exception ex)
            {
                DebugPrint.OutputDebugString(DebugLevel.Level2, WarningLevel.Level4,
                    string.Format(P2Globalization.GetString("ParseUO"), "HYDRATE", this.UID));
            }
            finally
            {
                if (this.bMappingError)
                {
                    DebugPrint.OutputDebugString(DebugLevel.Level2, WarningLevel.Level4,
                        string.Format(P2Globalization.GetString("ParseUO"), "HYDRATE", this.UID));                      
                }
            }
        }
        private void SetValue(P2BaseObject obj)
        {
            //Note: Name may be lower or UPPER when read
            this.P2Paragraphy = obj.ToString() + "\n";
            string line = ParseUtilty.RemoveHead(obj.Name, ' ').Trim();
            this.SetHeadData(line);
            foreach (P2BaseObject child in obj.Children)
            {
                this.P2Paragraphy += child.ToString() + "\n";
                // Created on the first child of any kind, so a block with only a METHOD child has
                // an empty list rather than null. Either way, conversion returns an empty array.
                if(this.EVALUATEs == null) this.EVALUATEs = new List<EVALUATE>();
                string childStr = child.Name.ToUpper();
                if (childStr.StartsWith(CUnitOperation.METHOD))
                {
                    // Drops the METHOD keyword before reading its value.
                    childStr = ParseUtilty.RemoveHead(childStr, ' ').Trim();
                    this.METHOD = ParseUtilty.GetStringValue(childStr);
                }
                else if (childStr.StartsWith(CUnitOperation.EVALUATE))
                {
                    EVALUATE item = new EVALUATE();
                    // The record is added before its fields are parsed, so a line with no usable
                    // parameters still yields an EVALUATE with default values.
                    this.EVALUATEs.Add(item);
                    List<string> pkeys = new List<string>();
                    pkeys.Add(CUnitOperation.STREAM);
                    pkeys.Add(CUnitOperation.POINTS);
                    pkeys.Add(CUnitOperation.INHIBITOR);
                    pkeys.Add(CUnitOperation.IPRESSURE);
                    pkeys.Add(CUnitOperation.MAXPRESSURE);
                    pkeys.Add(CUnitOperation.DLTAPRESSURE);
                    pkeys.Add(CUnitOperation.PESTIMATE);
                    pkeys.Add(CUnitOperation.ITEMP);
                    pkeys.Add(CUnitOperation.DT);
                    pkeys.Add(CUnitOperation.MAXTEMP);
                    pkeys.Add(CUnitOperation.TESTIMATE);
                    childStr = ParseUtilty.RemoveHead(childStr, ' ');
                    List<PropertyPair> pairs = ParseUtilty.GetPropertySplit(pkeys, childStr.ToUpper());
                    List<string> props = new List<string>();
                    foreach (PropertyPair pair in pairs)
                    {
                        props.Add(pair.Content);
                    }
                    string[] eveparas = props.ToArray();
                    if (eveparas != null && eveparas.Length != 0)
                    {
                        for (int evei = 0; evei < eveparas.Length; evei++)
                        {
                            // Each parameter is parsed in its own try, so one bad value sets
                            // bParsingError and the remaining parameters are still read.
                            try
                            {
                                if (eveparas[evei].StartsWith(CUnitOperation.STREAM))
                                    item.STREAM = ParseUtilty.GetStringValue(eveparas[evei]);
                                else if (eveparas[evei].StartsWith(CUnitOperation.POINTS))
                                    item.POINTS = (int)ParseUtilty.GetDoubleValue(eveparas[evei]).Value;
                                else if (eveparas[evei].StartsWith(CUnitOperation.INHIBITOR))
                                    item.INHIBITOR = ParseUtilty.GetDoubleValue(eveparas[evei]);
                                else if (eveparas[evei].StartsWith(CUnitOperation.IPRESSURE))
                                {
                                    // Without "=" the default of 1 ATM is kept. MAXPRESSURE below
                                    // keeps 100 ATM the same way.
                                    if (eveparas[evei].Contains('='))
                                        item.IPRESSURE = ParseUtilty.GetDoubleValue(eveparas[evei]);
                                }
                                else if (eveparas[evei].StartsWith(CUnitOperation.MAXPRESSURE))
                                {
                                    if (eveparas[evei].Contains('='))
                                        item.MAXPRESSURE = ParseUtilty.GetDoubleValue(eveparas[evei]);
                                }
                                else if (eveparas[evei].StartsWith(CUnitOperation.DLTAPRESSURE))
                                    item.DP = ParseUtilty.GetDoubleValue(eveparas[evei]);
                                else if (eveparas[evei].StartsWith(CUnitOperation.PESTIMATE))
                                    item.PESTIMATE = ParseUtilty.GetDoubleValue(eveparas[evei]);
                                else if (eveparas[evei].StartsWith(CUnitOperation.ITEMP))
                                    item.ITEMP = ParseUtilty.GetDoubleValue(eveparas[evei]);
                                else if (eveparas[evei].StartsWith(CUnitOperation.DT))
                                    item.DT = ParseUtilty.GetDoubleValue(eveparas[evei]);
                                else if (eveparas[evei].StartsWith(CUnitOperation.MAXTEMP))
                                    item.MAXTEMP = ParseUtilty.GetDoubleValue(eveparas[evei]);
                                else if (eveparas[evei].StartsWith(CUnitOperation.TESTIMATE))
                                    item.TESTIMATE = ParseUtilty.GetDoubleValue(eveparas[evei]);
                            }
                            catch (Exception ex1)
                            {
                                this.bParsingError = true;
                            }
                        }
                    }
                }
            }
        }
        #endregion
        
        #region override methods
        /// <summary>
        /// Each EVALUATE adds two objects, the hydrate utility and then its phase envelope, in that
        /// order.
        /// </summary>
        public override HYSYSObjects.HYSYSBaseObject[] Convert2HYSYSObj()
        {
            List<HYSYSBaseObject> ret = new List<HYSYSBaseObject>();
            if (this.EVALUATEs != null && this.EVALUATEs.Count > 0)
            {
                int iflag = 0;
                foreach (EVALUATE evaluate in this.EVALUATEs)
                {
                    // Incremented before the try, so the suffix reflects list position even if an
                    // earlier EVALUATE failed. For utility UID H1, the second EVALUATE on stream
                    // S2 gives "H1_S22".
                    iflag += 1;
                    try
                    {
                        ///hydrate maping
                        HYSYSObjects.HYSYSHydrateUtility hydrate = new HYSYSHydrateUtility();
                        // Added to the result before it is filled; if something below throws, the
                        // partly filled objects stay in the result and the loop moves on to the
                        // next EVALUATE.
                        ret.Add(hydrate);
                        hydrate.ConvertNotes.Add(this.P2Paragraphy);

                        hydrate.StreamName = evaluate.STREAM;
                        hydrate.UID = this.UID + "_" + evaluate.STREAM + iflag.ToString();

                        //phase envelop for hydrate generation
                        HYSYSObjects.HYSYSPhaseEnvelope plot = new HYSYSPhaseEnvelope();
                        ret.Add(plot);
                        // This UID has no counter, so it depends only on the utility UID and the
                        // stream name.
                        plot.UID = this.UID + "_" + evaluate.STREAM + "HyPlot";
                        plot.StreamName = evaluate.STREAM;
                        plot.IsHydrate = true;//to identify
                        // Each object's notes name the other, which records the pairing between
                        // the envelope and its hydrate utility.
                        plot.ConvertNotes.Add(string.Format(P2Globalization.GetString("Utility_ForHydrateConversion"), hydrate.UID));
                        hydrate.ConvertNotes.Add(string.Format(P2Globalization.GetString("Utility_PhaseForHydrate"), hydrate.UID));

                        //converter log for "points"
                        string log = string.Format("POINTS={0} {1}.",
                                  evaluate.POINTS, P2Globalization.GetString("WasNotConverted"));//convert "points" item to log string
                        // POINTS is always logged as not converted, even when it is 0 because no
                        // value was given.
                        hydrate.ConvertNotes.Add(log);

                        // IPRESSURE starts at 1 ATM, so without an IPRESSURE entry the converted
                        // default becomes InitPressure.
                        if (evaluate.IPRESSURE != null)
                            hydrate.InitPressure = UnitConverter.GetHysysValue(UnitClassEnum.PRESSURE, evaluate.IPRESSURE);
                        if (evaluate.DP != null)
                        {
                            // DP is converted with the pressure-drop unit class and only logged.
                            DoubleValue dpvalue = UnitConverter.GetHysysValue(UnitClassEnum.PRESSUREDROP, evaluate.DP);
                            log = string.Format("DP={0} {1} {2}",
                                    dpvalue.Value, dpvalue.Unit, P2Globalization.GetString("WasNotConverted"));
                            hydrate.ConvertNotes.Add(log);
                        }
                        if (evaluate.INHIBITOR != null)
                        {
                            // The inhibitor value is logged in its input unit without unit
                            // conversion, with the unit shown in parentheses.
                            log = string.Format("INHIBITOR({0})={1} {2}",
                                evaluate.INHIBITOR.Unit, evaluate.INHIBITOR.Value, P2Globalization.GetString("WasNotConverted"));
                            hydrate.ConvertNotes.Add(log);
                        }
                        // MAXPRESSURE defaults to 100 ATM, so this note appears even when the
                        // input gave no maximum.
                        if (evaluate.MAXPRESSURE != null)
                        {
                            DoubleValue dpvalue = UnitConverter.GetHysysValue(UnitClassEnum.PRESSURE, evaluate.MAXPRESSURE);
                            log = string.Format("MAXPRESSURE={0} {1} {2}",
                                    dpvalue.Value, dpvalue.Unit, P2Globalization.GetString("WasNotConverted"));
                            hydrate.ConvertNotes.Add(log);
                        }
                        if (evaluate.PESTIMATE != null)
                        {
                            DoubleValue dpvalue = UnitConverter.GetHysysValue(UnitClassEnum.PRESSURE, evaluate.PESTIMATE);
                            log = string.Format("PESTIMATE={0} {1} {2}",
                                    dpvalue.Value, dpvalue.Unit, P2Globalization.GetString("WasNotConverted"));
                            hydrate.ConvertNotes.Add(log);
                        }
                        if (evaluate.ITEMP != null)
                        {
                            DoubleValue dpvalue = UnitConverter.GetHysysValue(UnitClassEnum.TEMPERATURE, evaluate.ITEMP);
                            log = string.Format("ITEMP={0} {1} {2}",
                                    dpvalue.Value, dpvalue.Unit, P2Globalization.GetString("WasNotConverted"));
                            hydrate.ConvertNotes.Add(log);
                        }
                        if (evaluate.DT != null)
                        {
                            DoubleValue dpvalue = UnitConverter.GetHysysValue(UnitClassEnum.TEMPERATURE, evaluate.DT);
                            log = string.Format("DT={0} {1} {2}",
                                    dpvalue.Value, dpvalue.Unit, P2Globalization.GetString("WasNotConverted"));
                            hydrate.ConvertNotes.Add(log);
                        }
                        if (evaluate.MAXTEMP != null)
                        {
                            DoubleValue dpvalue = UnitConverter.GetHysysValue(UnitClassEnum.TEMPERATURE, evaluate.MAXTEMP);
                            log = string.Format("MAXTEMP={0} {1} {2}",
                                    dpvalue.Value, dpvalue.Unit, P2Globalization.GetString("WasNotConverted"));
                            hydrate.ConvertNotes.Add(log);
                        }
                        if (evaluate.TESTIMATE != null)
                        {
                            DoubleValue dpvalue = UnitConverter.GetHysysValue(UnitClassEnum.TEMPERATURE, evaluate.TESTIMATE);
                            log = string.Format("TESTIMATE={0} {1} {2}",
                                    dpvalue.Value, dpvalue.Unit, P2Globalization.GetString("WasNotConverted"));
                            hydrate.ConvertNotes.Add(log);
                        }
                    }
                    catch (Exception ex)
                    {
                        DebugPrint.OutputDebugString(DebugLevel.Level2, WarningLevel.Level4,
                            string.Format(P2Globalization.GetString("ConvertUO"), "HYDRATE", this.UID));
                    }
                }
            }
            return ret.ToArray();
        }
        #endregion
        #region internal class
        /// <summary>
        /// Holds one EVALUATE line's settings. Only IPRESSURE and MAXPRESSURE have non-null
        /// defaults, and the other DoubleValue fields stay null unless parsed.
        /// </summary>
        public class EVALUATE
        {
            public string STREAM { get; set; }
            public int POINTS { get; set; }
            public DoubleValue INHIBITOR { get; set; }
            public DoubleValue IPRESSURE
            {
                get { return _IPRESSURE; }
                set { _IPRESSURE = value; }
            }
            public DoubleValue MAXPRESSURE
            {
                get { return _MAXPRESSURE; }
                set { _MAXPRESSURE = value; }
            }
            public DoubleValue DP { get; set; }
            public DoubleValue PESTIMATE { get; set; }
            public DoubleValue ITEMP { get; set; }
            public DoubleValue DT { get; set; }
            public DoubleValue MAXTEMP { get; set; }
            public DoubleValue TESTIMATE { get; set; }
            /// <summary>
            /// Default of 1 ATM, used as the HYSYS initial pressure when the input omits it.
            /// </summary>
            private DoubleValue _IPRESSURE = new DoubleValue("ATM", 1);
            /// <summary>
            /// Default of 100 ATM; it is only ever written to the notes.
            /// </summary>
            private DoubleValue _MAXPRESSURE = new DoubleValue("ATM", 100);
        }
        #endregion
    }
}
