/*
 * Turns one parsed P2 pump block into HYSYS objects. The constructor reads the block's child lines
 * (feeds, product, operating values, method and defines) into fields, then registers the instance
 * in g_Map. Convert2HYSYSObj later reads those fields to build a HYSYSPump. It adds a mixer when
 * there are several feeds and splitters when there are several products, and returns all of them
 * as one array. PumpOperation holds the pressure, pressure-drop, ratio and efficiency values that
 * pass between the two steps.
 */
using System;
using System.Collections.Generic;
using Common;
using HYSYSObjects;
using System.Linq;
namespace P2Objects
{
    class P2Pump : P2UnitOperationBase
    {
        //hysys #NAME To Unit
        //hysys #PRODUCT To Product
        //P2 OPERATION has sub property DP,PRESSURE,PRATIO,EFF

        public PumpOperation OPERATION
        {
            get { return _operation; }
            set { _operation = value; }
        }
        /// <summary>
        /// Starts with a default instance, so Convert2HYSYSObj can read OPERATION fields even when
        /// the block has no OPERATION line.
        /// </summary>
        private PumpOperation _operation = new PumpOperation();

        public P2Pump(P2BaseObject obj)
        {
            try
            {

                // Parsing runs before registration; if SetValue throws, g_Map.Add is skipped and
                // the pump is only reported through the error log.
                SetValue(obj);
                g_Map.Add(CUnitOperation.PUMP + this.UID, this);
            }
            catch (Exception ex)
            {
                DebugPrint.OutputDebugString(DebugLevel.DEBUGERROR, WarningLevel.ERROR, string.Format(P2Globalization.GetString("ParseUO"), CUnitOperation.PUMP, UID));
            }
        }


        ///UID, FEED, PRODUCT, OPERATION, METHOD, DEFINE
        ///#UID(#NAME), #FEED STREAM, #PRODUCT (STREAM PHASE),#OPERATION (DP, PRESSURE, PRATIO, EFF), #METHOD
        private void SetValue(P2BaseObject obj)
        {
            //get #header name
            string strName = ParseUtilty.RemoveHead(obj.Name, ' ').Trim();
            SetHeadData(strName);
            // Keeps the raw header text and, below, every child line separated by newlines;
            // Convert2HYSYSObj attaches this text to the pump's ConvertNotes.
            this.P2Paragraphy = obj.ToString() + "\n";
            //get child items
            string strUpper = string.Empty;
            foreach (P2BaseObject child in obj.Children)
            {
                this.P2Paragraphy = this.P2Paragraphy + child.ToString() + "\n";
                strUpper = child.Name.ToUpper();

                string childKey = string.Empty;
                // Child lines are matched by upper-cased keyword prefix, so the order of these
                // checks decides which branch wins when prefixes overlap.
                if (strUpper.StartsWith(CUnitOperation.FEED))
                {
                    // Each FEED line starts a new list, so a later FEED line replaces the streams
                    // of an earlier one.
                    this.FEED = new List<string>();
                    childKey = ParseUtilty.RemoveHead(strUpper, ' ').Trim();
                    // Names come from the upper-cased line with its keyword removed, split on
                    // spaces or commas, so every listed stream becomes one FEED entry.
                    string[] strStreamArray = ParseUtilty.CutBySpaceOrComma(childKey);
                    for (int i = 0; i < strStreamArray.Length; i++)
                    {
                        string aStream = strStreamArray.GetValue(i).ToString();
                        NameHelper.NotesName(aStream, true);
                        aStream = NameHelper.ConvertName(aStream, true);
                        FEED.Add(aStream);
                    }
                    AddedPropertyList.Add(CUnitOperation.FEED);
                }
                else if (strUpper.StartsWith(CUnitOperation.PRODUCT))
                {
                    childKey = ParseUtilty.RemoveHead(strUpper, ' ').Trim();
                    this.PRODUCT = new Product(childKey);
                    AddedPropertyList.Add(CUnitOperation.PRODUCT);
                }
                else if (strUpper.StartsWith(CUnitOperation.OPERATION))
                {
                    AddedPropertyList.Add(CUnitOperation.OPERATION);
                    childKey = ParseUtilty.RemoveHead(strUpper, ' ').Trim();
                    // A fresh PumpOperation resets DP to 0, EFF to 100 PCT, PRESSURE to null and
                    // PRATIO to 0. Values on this line are then applied on top of those defaults.
                    this.OPERATION = new PumpOperation();
                    List<PropertyPair> pairlist = ParseUtilty.GetPropertySplit(new List<string>() { CUnitOperation.DLTAPRESSURE, CUnitOperation.PRESSURE, CUnitOperation.PRATIO, CUnitOperation.EFF }, childKey.ToUpper());
                    List<string> pList = new List<string>();

                    foreach (var p in pairlist)
                    {
                        pList.Add(p.Content);
                    }

                    foreach (string p in pList.ToArray())
                    {
                        // DP and EFF are taken only when their text contains "="; otherwise they
                        // keep the defaults above.
                        if (p.StartsWith(CUnitOperation.DLTAPRESSURE))
                        {
                            if (p.Contains("="))
                            {
                                this.OPERATION.DP = ParseUtilty.GetDoubleValue(p);
                            }
                        }
                        else if (p.StartsWith(CUnitOperation.PRESSURE))
                        {
                            this.OPERATION.PRESSURE = ParseUtilty.GetDoubleValue(p);
                        }
                        else if (p.StartsWith(CUnitOperation.PRATIO))
                        {
                            this.OPERATION.PRATIO = Convert.ToDouble(ParseUtilty.GetStringValue(p));
                        }
                        else if (p.StartsWith(CUnitOperation.EFF))
                        {
                            if (p.Contains("="))
                            {
                                this.OPERATION.EFF = ParseUtilty.GetDoubleValue(p);
                            }
                        }
                    }

                }
                else if (strUpper.StartsWith(CUnitOperation.DEFINE))
                {
                    childKey = ParseUtilty.RemoveHead(child.Name.ToUpper(), ' ');
                    // Each DEFINE is tagged with "PUMP" and this UID and collected in
                    // GlobalDefine, which Convert2HYSYSObj hands to the HYSYS pump.
                    DEFINE d = new DEFINE(childKey, "PUMP", UID);
                    GlobalDefine.Add(d);
                }
                else if (strUpper.StartsWith(CUnitOperation.METHOD))
                {
                    childKey = ParseUtilty.RemoveHead(strUpper, ' ').Trim();
                    METHOD = ParseUtilty.GetStringValue(childKey);
                }
            }
        }

        public override HYSYSBaseObject[] Convert2HYSYSObj()
        {
            HYSYSBaseObject[] res = null;

            try
            {
                HYSYSPump pump = new HYSYSPump();
                List<HYSYSBaseObject> hList = new List<HYSYSBaseObject>();
                Dictionary<string, string> onlyForProduct = new Dictionary<string, string>();
                // The pump is always the first element of the returned array; the mixer and
                // splitters follow it.
                hList.Add(pump);

                pump.ConvertNotes.Add(this.P2Paragraphy);

                ///SET COMMON PROPERTY
                pump.UID = this.UID;
                pump.Name = Name;

                if (this.FEED != null)
                {
                    foreach (string av in this.FEED)
                    {
                        pump.InletStreams.Add(av);
                    }
                }
                if (this.PRODUCT != null)
                {

                    // Each product property value becomes an outlet stream and is also recorded
                    // under its key for FlashMultipleProduct; a repeated key makes Dictionary.Add
                    // throw, which the catch below turns into a null result.
                    foreach (string key in this.PRODUCT.AddedPropertyList)
                    {
                        string val = this.PRODUCT.GetProperty(key).ToString();
                        pump.OutletStreams.Add(val);
                        onlyForProduct.Add(key, val);
                    }

                }
                //if only dp then pressure
                if (this.OPERATION.DP != null)
                {
                    if (OPERATION.DP.Value != 0)
                        pump.ATTACHED_PRESSUREDROP = UnitConverter.GetHysysValue(UnitClassEnum.PressureDrop, this.OPERATION.DP);
                }
                if (this.OPERATION.PRESSURE != null)
                {
                    pump.ATTACHED_PRESSURE = UnitConverter.GetHysysValue(UnitClassEnum.Pressure, this.OPERATION.PRESSURE);
                }
                else
                {
                    pump.ATTACHED_PRESSUREDROP = UnitConverter.GetHysysValue(UnitClassEnum.PressureDrop, this.OPERATION.DP);
                }

                // EFF defaults to 100 PCT, so the efficiency is written even when the input gives
                // none.
                if (this.OPERATION.EFF != null)
                {
                    pump.AdiabaticEfficiency = this.OPERATION.EFF.Value;
                }

                // A ratio of 0, the default, counts as not given.
                if (this.OPERATION.PRATIO != 0)
                {
                    pump.PRATIO = this.OPERATION.PRATIO;
                }

                if (!string.IsNullOrEmpty(this.METHOD))
                {
                    pump.FluidPackage = this.METHOD;
                }

                // With several feeds, a mixer combines them and connects to the pump. It shares
                // the pump's fluid package and creates its streams against the whole object list.
                if (this.IsMultipleFeed)
                {
                    //combine all feed to mixer and connect to pump
                    HYSYSMixer mxrMainFeed = HYSYSObjectHelper.HandleMultipleFeedToMixer(pump);
                    hList.Add(mxrMainFeed);
                    if (!string.IsNullOrEmpty(pump.FluidPackage))
                    {
                        mxrMainFeed.FluidPackage = pump.FluidPackage;
                    }
                    mxrMainFeed.SetCreateStreams(hList);
                }

                if (this.IsMultiplePRODUCT)
                {
                    // Splitters returned for multiple products join the list, take the pump's
                    // fluid package and create their streams one by one against the growing list.
                    List<HYSYSUnitOperationBase> spitterList = HYSYSObjectHelper.FlashMultipleProduct(onlyForProduct, pump);
                    if (spitterList != null)
                    {
                        foreach (HYSYSUnitOperationBase spitter in spitterList)
                        {
                            hList.Add(spitter);
                            if (!string.IsNullOrEmpty(pump.FluidPackage))
                            {
                                spitter.FluidPackage = pump.FluidPackage;
                            }
                            spitter.SetCreateStreams(hList);
                        }
                    }
                }

                // The pump creates its streams only after any mixer and splitters are in hList, so
                // it sees all the objects connected to it.
                pump.SetCreateStreams(hList);


                //Defines
                if (this.GlobalDefine.Count > 0)
                {
                    pump.GlobalDefine = this.GlobalDefine;
                    // SeparateDefines runs only after the pump has received the collected DEFINE
                    // entries.
                    pump.SeparateDefines();
                }
                res = hList.ToArray();

            }
            catch (Exception ex)
            {
                // Any failure during conversion yields null rather than a partial array, and the
                // failure is logged with this pump's UID.
                res = null;
                DebugPrint.OutputDebugString(DebugLevel.DEBUGERROR, WarningLevel.ERROR, String.Format(P2Globalization.GetString("ConvertUO"), CUnitOperation.PUMP, UID));
            }


            return res;
        }


        /// <summary>
        /// Holds the OPERATION values. PRESSURE stays null unless parsed, which Convert2HYSYSObj
        /// uses to choose between outlet pressure and pressure drop.
        /// </summary>
        public class PumpOperation : PropertyItem
        {
            public DoubleValue DP
            {
                get { return _dp; }
                set { _dp = value; }
            }
            public DoubleValue EFF
            {
                get { return _eff; }
                set { _eff = value; }
            }
            public DoubleValue PRESSURE { get; set; }
            public double PRATIO { get; set; }
            /// <summary>
            /// Defaults: no pressure drop (0 with no unit) and 100 percent efficiency.
            /// </summary>
            private DoubleValue _dp = new DoubleValue("", 0);
            private DoubleValue _eff = new DoubleValue("PCT", 100);
        }
    }
}
