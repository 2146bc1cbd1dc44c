/*
 * Reads a phase-envelope utility block of the P2 input tree into one EVALUATE record per EVALUATE
 * child line, then turns those records into HYSYS phase-envelope objects. The constructor runs
 * SetValue, which copies the block text into P2Paragraphy, takes header data from the first line
 * and parses the METHOD and EVALUATE children. It then registers the object in g_Map under UTILITY
 * plus UID. Convert2HYSYSObj later walks EVALUATEs in order and makes one HYSYSPhaseEnvelope per
 * distinct stream name. Apart from the stream name and the point count, it records each setting
 * only as a note saying it was not converted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using HYSYSObjects;
using Common;

namespace P2Objects
{
    public class P2PhaseEnvelopeUtility:P2UnitOperationBase
    {
        /// <summary>
        /// Holds the settings of one EVALUATE line. StrSource keeps the whole upper-cased line so
        /// conversion notes can quote it, and POINTS and CPLOT stay 0 when the line does not give
        /// them.
        /// </summary>
        public class EVALUATE
        {
            public string STREAM { set; get; }
            public DoubleValue LFRAC { set; get; }
            public int POINTS { set; get; }
            public DoubleValue DP { set; get; }
            public string StrSource { set; get; }

            /// <summary>
            /// Starts at 147 with an empty unit string and is replaced only by an IPRESSURE entry
            /// that contains '=', so the IPRESSURE note is written even when the line omits the
            /// keyword.
            /// </summary>
            private DoubleValue _IPRESSURE = new DoubleValue("", 147);
            public DoubleValue IPRESSURE
            {
                set { _IPRESSURE = value; }
                get { return _IPRESSURE; }
            }

            /// <summary>
            /// IPLOT and VERSION also start non-empty, so their notes in Convert2HYSYSObj appear by
            /// default. VERSION also drives the PSTART fallback below.
            /// </summary>
            private string _IPLOT = "ON";
            public string IPLOT
            {
                set { _IPLOT = value; }
                get { return _IPLOT; }
            }

            public int CPLOT { set; get; }

            private string _VERSION = "V5";
            public string VERSION
            {
                set { _VERSION = value; }
                get { return _VERSION; }
            }

            private DoubleValue _PSTART;
            public DoubleValue PSTART
            {
                set { _PSTART = value; }
                // With no explicit PSTART, the getter builds a fresh value from VERSION: V5 gives
                // 1 ATM and V4 gives 10 ATM. Any other VERSION returns null, and then no PSTART
                // note is written.
                get
                {
                    if (null == _PSTART)
                    {
                        if (_VERSION == "V5")
                        {
                            return new DoubleValue("ATM", 1);
                        }
                        if (_VERSION == "V4")
                        {
                            return new DoubleValue("ATM", 10);
                        }
                    }
                    return _PSTART;
                }
            }
        }

        /// <summary>
        /// Filled by SetValue in the order of the EVALUATE lines. It stays null for a block without
        /// children, and Convert2HYSYSObj then returns an empty array.
        /// </summary>
        public List<EVALUATE> EVALUATEs { set; get; }
        /// <summary>
        /// If SetValue throws, the ParseUO warning is logged and the object is not added to g_Map.
        /// The finally block logs the same warning again when bMappingError is set, so both
        /// messages can appear.
        /// </summary>
        public P2PhaseEnvelopeUtility(P2BaseObject obj)
        {
            try
            {
                this.SetValue(obj);
                g_Map.Add(CUnitOperation.UTILITY + UID, this);
            }
            catch (Exception)
            {
                DebugPrint.OutputDebugString(DebugLevel.Conv2Apr, WarningLevel.Normal,
                                             string.Format(P2Globalization.GetString("ParseUO"),
                                                           "PHASE", UID));
            }
            finally
            {
                if (bMappingError)
                {
                    DebugPrint.OutputDebugString(DebugLevel.Conv2Apr, WarningLevel.Normal,
                                                 string.Format(P2Globalization.GetString("ParseUO"),
                                                               "PHASE", UID));
                }
            }
        }

        private void SetValue(P2BaseObject obj)
        {
            // P2Paragraphy starts as the block's own text; Convert2HYSYSObj later appends EVALUATE
            // sources to it.
            P2Paragraphy = obj + "\n";
            string lineName = ParseUtilty.RemoveHead(obj.Name, ' ').Trim();
            this.SetHeadData(lineName);

            foreach (P2BaseObject child in obj.Children)
            {
                // Created on the first child of any kind, so a block whose children are all METHOD
                // lines still yields an empty, non-null list.
                if (null == EVALUATEs) { EVALUATEs = new List<EVALUATE>(); }

                var cName = child.Name.ToUpper();
                if (cName.StartsWith(CUnitOperation.METHOD))
                {
                    cName = ParseUtilty.RemoveHead(cName, ' ').Trim();
                    METHOD = ParseUtilty.GetStringValue(cName);
                }
                else if (cName.StartsWith(CUnitOperation.EVALUATE))
                {
                    // The record is added before its cells are parsed, so an EVALUATE line whose
                    // cells all fail still produces a record holding the defaults.
                    EVALUATE ev = new EVALUATE();
                    EVALUATEs.Add(ev);

                    List<string> sKey = new List<string>
                                         {CUnitOperation.STREAM,
                                         CUnitOperation.LFRAC,
                                         CUnitOperation.POINTS,
                                         CUnitOperation.DLTAPRESSURE,
                                         CUnitOperation.IPLOT,
                                         CUnitOperation.CPLOT,
                                         CUnitOperation.VERSION,
                                         CUnitOperation.IPRESSURE,
                                         CUnitOperation.PSTART
                                         };
                    // Saved before the keyword is removed, so notes quote the complete line.
                    ev.StrSource = cName;
                    cName = ParseUtilty.RemoveHead(cName, ' ');
                    // The remaining text is split using the listed keys. Each pair's Content is
                    // then matched against the keys by prefix below.
                    List<PropertyPair> res = ParseUtilty.GetPropertySplit(sKey, cName.ToUpper());

                    List<string> result = new List<string>();
                    foreach (PropertyPair pp in res)
                    {
                        result.Add(pp.Content);
                    }

                    string[] strCells = result.ToArray();

                    // When the split returns exactly one cell, that cell is cut again at commas,
                    // so comma-separated entries still become separate cells.
                    if ((null != strCells) && (1 == strCells.Length))
                    {
                        strCells = ParseUtilty.CutByComma(strCells[0]);
                    }

                    if (null != strCells && 0 != strCells.Length)
                    {
                        // Each cell is handled on its own. An exception sets bParsingError and the
                        // loop continues with the next cell, leaving that field at its earlier
                        // value.
                        for (int i = 0; i < strCells.Length; i++)
                        {
                            try
                            {
                                if (strCells[i].StartsWith(CUnitOperation.STREAM))
                                {
                                    ev.STREAM = ParseUtilty.GetStringValue(strCells[i]);
                                }
                                else if (strCells[i].StartsWith(CUnitOperation.LFRAC))
                                {
                                    ev.LFRAC = ParseUtilty.GetDoubleValue(strCells[i]);
                                }
                                else if (strCells[i].StartsWith(CUnitOperation.POINTS))
                                {
                                    // The number is truncated toward zero; for example,
                                    // POINTS=150.7 stores 150.
                                    ev.POINTS = (int)(ParseUtilty.GetDoubleValue(strCells[i]).Value);
                                }
                                else if (strCells[i].StartsWith(CUnitOperation.DLTAPRESSURE))
                                {
                                    ev.DP = ParseUtilty.GetDoubleValue(strCells[i]);
                                }
                                else if (strCells[i].StartsWith(CUnitOperation.IPRESSURE))
                                {
                                    // IPRESSURE, IPLOT, VERSION and PSTART are assigned only when
                                    // the cell holds '=', so a bare keyword keeps the default.
                                    if (strCells[i].Contains('='))
                                    {
                                        ev.IPRESSURE = ParseUtilty.GetDoubleValue(strCells[i]);
                                    }
                                }
                                else if (strCells[i].StartsWith(CUnitOperation.IPLOT))
                                {
                                    if (strCells[i].Contains('='))
                                    {
                                        ev.IPLOT = ParseUtilty.GetStringValue(strCells[i]);
                                    }
                                }
                                else if (strCells[i].StartsWith(CUnitOperation.CPLOT))
                                {
                                    ev.CPLOT = (int)(ParseUtilty.GetDoubleValue(strCells[i]).Value);
                                }
                                else if (strCells[i].StartsWith(CUnitOperation.VERSION))
                                {
                                    if (strCells[i].Contains('='))
                                    {
                                        ev.VERSION = ParseUtilty.GetStringValue(strCells[i]);
                                    }
                                }
                                else if (strCells[i].StartsWith(CUnitOperation.PSTART))
                                {
                                    if (strCells[i].Contains('='))
                                    {
                                        ev.PSTART = ParseUtilty.GetDoubleValue(strCells[i]);
                                    }
                                }
                            }
                            catch (Exception)
                            {
                                base.bParsingError = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns one HYSYSPhaseEnvelope per distinct STREAM, in the order the streams first
        /// appear. A failure in one EVALUATE logs ConvertUO and moves on to the next. An envelope
        /// already added to the list stays there even if its later steps throw.
        /// </summary>
        public override HYSYSBaseObject[] Convert2HYSYSObj()
        {
            List<HYSYSBaseObject> retObjs = new List<HYSYSBaseObject>();

            if ((null != EVALUATEs) && (EVALUATEs.Count > 0))
            {
                // index counts every EVALUATE, including skipped duplicates, so UID suffixes
                // follow list position. For example, UID U1 with a second EVALUATE on stream S2
                // gives U1_S22.
                int index = 0;
                foreach (EVALUATE ev in EVALUATEs)
                {
                    index++;

                    try
                    {
                        bool bBeConverted = false;
                        HYSYSPhaseEnvelope hPhaseEnvelop;
                        // A later EVALUATE for a stream that already has an envelope only adds the
                        // Utility_OnlyOneEvalueConverted note to that envelope and is then
                        // skipped. Two records with no STREAM also count as the same stream, since
                        // null equals null for strings.
                        foreach (HYSYSBaseObject baseObj in retObjs)
                        {
                            hPhaseEnvelop = baseObj as HYSYSPhaseEnvelope;
                            if ((null != hPhaseEnvelop) && (hPhaseEnvelop.StreamName == ev.STREAM))
                            {
                                string strMessage = string.Format(P2Globalization.GetString("Utility_OnlyOneEvalueConverted"), ev.STREAM, ev.StrSource);
                                hPhaseEnvelop.ConvertNotes.Add(strMessage);
                                bBeConverted = true;
                            }
                        }
                        if (bBeConverted) { continue; }

                        hPhaseEnvelop = new HYSYSPhaseEnvelope();
                        retObjs.Add(hPhaseEnvelop);
                        // P2Paragraphy is appended to and not reset here. Each new envelope's
                        // first note therefore holds the block text plus the sources of every
                        // EVALUATE line converted before it.
                        P2Paragraphy += ev.StrSource;
                        hPhaseEnvelop.ConvertNotes.Add(P2Paragraphy);

                        hPhaseEnvelop.StreamName = ev.STREAM;
                        hPhaseEnvelop.UID = UID + "_" + ev.STREAM + index.ToString();
                        // Only a point count above 100 is carried over. A value of 0, a missing
                        // value or anything up to 100 sets 100 points and adds a not-converted
                        // note; for example, POINTS=50 gives 100 points.
                        if (ev.POINTS > 100)
                        {
                            hPhaseEnvelop.Points = ev.POINTS;
                        }
                        else
                        {
                            hPhaseEnvelop.Points = 100;
                            string strPntsMessage = string.Format("POINTS={0} {1}", ev.POINTS, P2Globalization.GetString("WasNotConverted"));
                            hPhaseEnvelop.ConvertNotes.Add(strPntsMessage);
                        }

                        if (null != ev.LFRAC)
                        {
                            string strlfrcMessage = string.Format("LFRAC={0} {1}", ev.LFRAC.Value, P2Globalization.GetString("WasNotConverted"));
                            hPhaseEnvelop.ConvertNotes.Add(strlfrcMessage);
                        }

                        if (null != ev.DP)
                        {
                            // DP, and below it IPRESSURE and PSTART, are converted to HYSYS units
                            // first, so the notes show the converted value and unit rather than
                            // the source text.
                            DoubleValue dbVal = UnitConverter.GetHysysValue(UnitClassEnum.PressureDrop, ev.DP);
                            string strDPMessage = string.Format("DP={0} {1} {2}", dbVal.Value, dbVal.Unit,
                                                                P2Globalization.GetString("WasNotConverted"));
                            hPhaseEnvelop.ConvertNotes.Add(strDPMessage);
                        }

                        if (null != ev.IPRESSURE)
                        {
                            DoubleValue dbVal = UnitConverter.GetHysysValue(UnitClassEnum.Pressure, ev.IPRESSURE);
                            string strIPMessage = string.Format("IPRESSURE={0} {1} {2}",
                                                                dbVal.Value,
                                                                dbVal.Unit,
                                                                P2Globalization.GetString("WasNotConverted"));
                            hPhaseEnvelop.ConvertNotes.Add(strIPMessage);
                        }

                        if (!string.IsNullOrEmpty(ev.IPLOT))
                        {
                            string strIPMessage = string.Format("IPLOT={0} {1}", ev.IPLOT, P2Globalization.GetString("WasNotConverted"));
                            hPhaseEnvelop.ConvertNotes.Add(strIPMessage);
                        }

                        // A CPLOT of 0 is taken as unset, so no note is written for it.
                        if (ev.CPLOT != 0)
                        {
                            string strIPMessage = string.Format("CPLOT={0} {1}", ev.CPLOT, P2Globalization.GetString("WasNotConverted"));
                            hPhaseEnvelop.ConvertNotes.Add(strIPMessage);
                        }

                        if (!string.IsNullOrEmpty(ev.VERSION))
                        {
                            string strIPMessage = string.Format("VERSION={0} {1}", ev.VERSION, P2Globalization.GetString("WasNotConverted"));
                            hPhaseEnvelop.ConvertNotes.Add(strIPMessage);
                        }

                        if (null != ev.PSTART)
                        {
                            DoubleValue dbVal = UnitConverter.GetHysysValue(UnitClassEnum.Pressure, ev.PSTART);
                            string strPSTARTMessage = string.Format("PSTART={0} {1} {2}",
                                                                dbVal.Value,
                                                                dbVal.Unit,
                                                                P2Globalization.GetString("WasNotConverted"));
                            hPhaseEnvelop.ConvertNotes.Add(strPSTARTMessage);
                        }
                    }
                    catch (Exception)
                    {
                        DebugPrint.OutputDebugString(DebugLevel.Conv2Apr, WarningLevel.Normal,
                                                     string.Format(P2Globalization.GetString("ConvertUO"), "PHASE", UID));
                    }
                }
            }

            return retObjs.ToArray();
        }
    }
}
