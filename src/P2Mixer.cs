/*
 * Parses a mixer block of the source input and converts it into HYSYS objects. The parsing
 * constructor reads the header and each child line, storing feeds, products, operating pressure,
 * defines and method, keeps the raw text for notes, and registers the mixer in g_Map under "MIXER"
 * plus its UID. Convert2HYSYSObj then builds the HYSYS mixer from those properties and, when an
 * operation line was read, splices in an outlet valve through
 * HYSYSObjectHelper.InsertObjectInStream to carry the pressure setting. Parse and conversion
 * errors are logged rather than thrown.
 */
using Common;
using HYSYSObjects;
using System;
using System.Collections.Generic;
using System.Linq;

namespace P2Objects
{
    public class P2Mixer : P2UnitOperationBase
    {
        /// <summary>
        /// Pressure setting from an operation line: either a pressure drop DP or an outlet
        /// PRESSURE. DP starts at a zero value, PRESSURE starts null.
        /// </summary>
        public class MixerPerformance
        {
            private DoubleValue _DP = new DoubleValue("", 0);
            public DoubleValue DP
            {
                get { return _DP; }
                set { _DP = value; }
            }
            public DoubleValue PRESSURE { get; set; }
            public MixerPerformance()
            {
            }
            public MixerPerformance(string strSource)
            {
                // The pressure-drop prefix is tested first, so text matching it never reaches the
                // PRESSURE branch; without '=' DP keeps its zero default.
                if (strSource.StartsWith(CUnitOperation.DLTAPRESSURE))
                {
                    if (strSource.Contains('='))
                        DP = ParseUtilty.GetDoubleValue(strSource);
                }
                else if (strSource.StartsWith(CUnitOperation.PRESSURE))
                {
                    PRESSURE = ParseUtilty.GetDoubleValue(strSource);
                }
            }
        }
        public MixerPerformance OPERATION { get; set; }
        public P2Mixer()
        {
        }
        /// <summary>
        /// Parses obj and registers the result; if parsing or g_Map.Add throws, the error is logged
        /// with the UID read so far and the object stays partly filled.
        /// </summary>
        public P2Mixer(P2BaseObject obj)
        {
            try
            {
                SetData(obj);
                g_Map.Add("MIXER" + UID, this);
            }
            catch (Exception)
            {
                DebugPrint.OutputDebugString(DebugLevel.Error, WarningLevel.High, string.Format(P2Globalization.GetString("ParseUO"), "MIXER", UID));
            }
        }
        private void SetData(P2BaseObject obj)
        {
            string name = obj.Name;
            string head = ParseUtilty.RemoveHead(name, ' ');
            SetHeadData(head);

            // P2Paragraphy collects the block's own text and each child's, one per line; it is
            // attached to the converted mixer as a note.
            P2Paragraphy = obj.ToString() + "\n";
            foreach (P2BaseObject o in obj.Children)
            {
                P2Paragraphy += o.ToString() + "\n";
                name = o.Name;
                string data = string.Empty;
                // Each FEED line replaces earlier feeds. Its value is split by commas, then each
                // piece by spaces, and every name is recorded with NotesName and converted before
                // it is stored.
                if (name.StartsWith(CUnitOperation.FEED))
                {
                    FEED = new List<string>();
                    data = ParseUtilty.RemoveHead(name, ' ');
                    string[] feedArray = ParseUtilty.CutByComma(ParseUtilty.GetStringValue(data));
                    foreach (string feed in feedArray)
                    {
                        string[] list = ParseUtilty.CutBySpace(feed.ToString());
                        if (list.Length > 0)
                        {
                            for (int i = 0; i < list.Length; i++)
                            {
                                string s = list[i];
                                NameHelper.NotesName(s, true);
                                s = NameHelper.ConvertName(s, true);
                                FEED.Add(s);
                            }
                        }
                    }
                }
                else if (name.StartsWith(CUnitOperation.PRODUCT))
                {
                    data = ParseUtilty.RemoveHead(name, ' ');
                    // PRODUCT, OPERATION and METHOD lines replace earlier ones; DEFINE lines
                    // accumulate in GlobalDefine.
                    PRODUCT = new Product(data);
                }
                else if (name.StartsWith(CUnitOperation.OPERATION))
                {
                    data = ParseUtilty.RemoveHead(name, ' ');
                    OPERATION = new MixerPerformance(data);
                }
                else if (name.StartsWith(CUnitOperation.DEFINE))
                {
                    data = ParseUtilty.RemoveHead(name, ' ');
                    DEFINE def = new DEFINE(data, "MIXER", UID);
                    GlobalDefine.Add(def);
                }
                else if (name.StartsWith(CUnitOperation.METHOD))
                {
                    data = ParseUtilty.RemoveHead(name, ' ');
                    METHOD = ParseUtilty.GetStringValue(data.Trim());
                }
            }
        }

        /// <summary>
        /// Returns the mixer and, when OPERATION is set, a valve; after an exception the array
        /// holds whatever was added before the failure, starting with the mixer.
        /// </summary>
        public override HYSYSBaseObject[] Convert2HYSYSObj()
        {
            List<HYSYSBaseObject> createObjList = new List<HYSYSBaseObject>();
            HYSYSMixer hysysObj = new HYSYSMixer();
            try
            {
                createObjList.Add(hysysObj);
                hysysObj.UID = UID;
                hysysObj.Name = this.Name;
                hysysObj.ConvertNotes.Add(this.P2Paragraphy);
                if (!string.IsNullOrEmpty(METHOD))
                {
                    hysysObj.FluidPackage = HYSYSFluidPackages.GetMethodName(METHOD);
                }
                if (FEED != null)
                {
                    for (int i = 0; i < FEED.Count; i++)
                    {
                        hysysObj.InletStreams.Add(FEED[i]);
                    }
                }
                // Outlets are added in V, L, M, S order with empty names skipped, so
                // OutletStreams[0] below is the first of these present.
                if (PRODUCT != null)
                {
                    if (PRODUCT.V != null && PRODUCT.V.Length > 0)
                        hysysObj.OutletStreams.Add(PRODUCT.V);
                    if (PRODUCT.L != null && PRODUCT.L.Length > 0)
                        hysysObj.OutletStreams.Add(PRODUCT.L);
                    if (PRODUCT.M != null && PRODUCT.M.Length > 0)
                        hysysObj.OutletStreams.Add(PRODUCT.M);
                    if (PRODUCT.S != null && PRODUCT.S.Length > 0)
                        hysysObj.OutletStreams.Add(PRODUCT.S);
                }

                if (OPERATION != null)
                {
                    // The valve is named before InsertObjectInStream because the link stream name
                    // is derived from the valve's UID. It goes on the mixer's first outlet, giving
                    // mixer -> new stream -> valve -> original product; with no outlets the index
                    // throws and the error is logged.
                    HYSYSValve valve = new HYSYSValve();
                    valve.UID = NameHelper.CreateName(false);
                    HYSYSObjectHelper.InsertObjectInStream(hysysObj, hysysObj.OutletStreams[0], false, valve);
                    // An absolute pressure wins over a pressure drop; as DP starts at a zero
                    // value, a pressure drop is normally set whenever no PRESSURE was parsed.
                    if (OPERATION.PRESSURE != null)
                    {
                        hysysObj.ATTACHED_PRESSURE = UnitConverter.GetHysysValue(UnitClassEnum.PRESSURE, OPERATION.PRESSURE);
                    }
                    else if (OPERATION.DP != null)
                    {
                        hysysObj.ATTACHED_PRESSUREDROP = UnitConverter.GetHysysValue(UnitClassEnum.PRESSUREDROP, OPERATION.DP);
                    }
                    if (valve != null)
                    {
                        // The valve copies the mixer's values after they are set, so both carry
                        // the same setting.
                        valve.ATTACHED_PRESSURE = hysysObj.ATTACHED_PRESSURE;
                        valve.ATTACHED_PRESSUREDROP = hysysObj.ATTACHED_PRESSUREDROP;
                        valve.FluidPackage = hysysObj.FluidPackage;
                        createObjList.Add(valve);
                        valve.SetCreateStreams(createObjList);
                        hysysObj.OutletValveAdded = true;
                    }
                }
                hysysObj.SetCreateStreams(createObjList);

                // Defines pass to the HYSYS mixer only when any were parsed; SeparateDefines runs
                // after the list is assigned.
                if (this.GlobalDefine.Count > 0)
                {
                    hysysObj.GlobalDefine = this.GlobalDefine;
                    hysysObj.SeparateDefines();
                }
            }
            catch (Exception)
            {
                DebugPrint.OutputDebugString(DebugLevel.Level2, WarningLevel.High, string.Format(P2Globalization.GetString("ConvertUO"), "MIXER", UID));
            }

            return createObjList.ToArray();
        }
    }
}
