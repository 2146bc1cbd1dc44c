/*
 * Parses a valve block of the P2 input tree and converts it into a HYSYS valve plus any helper
 * units it needs. The constructor calls SetValue, which fills FEED, PRODUCT, OPERATION, METHOD and
 * GlobalDefine from the child lines and records FEED, PRODUCT and OPERATION in AddedPropertyList.
 * It then registers the object in g_Map under VALVE plus UID. Convert2HYSYSObj builds the
 * HYSYSValve from those fields and adds a mixer for multiple feeds and flash units for multiple
 * products. It returns them together, or null if any step throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using HYSYSObjects;

namespace P2Objects
{
    public class P2Valve : P2UnitOperationBase
    {
        /// <summary>
        /// Pressure settings from an OPERATION line. DP starts at 0 with an empty unit while
        /// PRESSURE starts null, so only PRESSURE's presence shows whether it was given.
        /// </summary>
        public class ValveOperation : PropertyItem
        {
            public DoubleValue PRESSURE {set; get;}

            private DoubleValue _dp = new DoubleValue("", 0);
            public DoubleValue DP
            {
                set { _dp = value; }
                get { return _dp; }
            }
        }

        public ValveOperation OPERATION { set; get; }

        /// <summary>
        /// If SetValue throws, the ParseUO warning is logged and the valve is not added to g_Map.
        /// </summary>
        public P2Valve(P2BaseObject obj)
        {
            try
            {
                this.SetValue(obj);
                g_Map.Add(CUnitOperation.VALVE + UID, this);
            }
            catch (Exception)
            {
                DebugPrint.OutputDebugString(DebugLevel.Conv2Apr, WarningLevel.Normal,
                                             string.Format(P2Globalization.GetString("ParseUO"), "VALVE", UID));
            }
        }

        private void SetValue(P2BaseObject obj)
        {
            string lineName = ParseUtilty.RemoveHead(obj.Name, ' ').Trim();   
            this.SetHeadData(lineName);
            // P2Paragraphy collects the header and every child line, each ending in a newline, and
            // later becomes the valve's first conversion note.
            P2Paragraphy = obj + "\n";
            string strName = string.Empty;
            foreach (P2BaseObject child in obj.Children)
            {
                P2Paragraphy += child + "\n"; 
                strName = child.Name.ToUpper();
                string stmp = string.Empty;
                if (strName.StartsWith(CUnitOperation.FEED))
                {
                    // A new list is made for each FEED line, so a later FEED line replaces the
                    // streams of an earlier one.
                    FEED = new List<string>();
                    stmp = ParseUtilty.RemoveHead(strName, ' ').Trim();
                    string[] tmpFeeds = ParseUtilty.CutBySpaceOrComma(stmp);
                    for (int i = 0; i < tmpFeeds.Length; i++)
                    {
                        string iFeed = tmpFeeds.GetValue(i).ToString();
                        // Each feed name goes through NameHelper.NotesName in its original form
                        // before ConvertName replaces it with the stored form.
                        NameHelper.NotesName(iFeed, true);
                        iFeed = NameHelper.ConvertName(iFeed, true);
                        FEED.Add(iFeed);
                    }
                    AddedPropertyList.Add(CUnitOperation.FEED);
                }
                else if (strName.StartsWith(CUnitOperation.PRODUCT))
                {
                    stmp = ParseUtilty.RemoveHead(strName, ' ').Trim();
                    PRODUCT = new Product(stmp);
                    AddedPropertyList.Add(CUnitOperation.PRODUCT);
                }
                else if (strName.StartsWith(CUnitOperation.OPERATION))
                {
                    // OPERATION is rebuilt for each OPERATION line, so values from an earlier line
                    // are dropped.
                    AddedPropertyList.Add(CUnitOperation.OPERATION);
                    stmp = ParseUtilty.RemoveHead(strName, ' ').Trim();
                    OPERATION = new ValveOperation();
                    List<string> strKeys = new List<string>
                                               {
                                                   CUnitOperation.DLTAPRESSURE,
                                                   CUnitOperation.PRESSURE
                                               };
                    // The rest of the line is split using the DP and PRESSURE keys, and each
                    // resulting cell is matched by prefix. Cells matching neither key are ignored.
                    List<PropertyPair> res = ParseUtilty.GetPropertySplit(strKeys, stmp.ToUpper());
                    List<string> result = new List<string>();
                    foreach (PropertyPair pp in res)
                    {
                        result.Add(pp.Content);
                    }

                    string[] strCells = result.ToArray();
                    foreach (string strCell in strCells)
                    {
                        if (strCell.StartsWith(CUnitOperation.DLTAPRESSURE))
                        {
                            OPERATION.DP = ParseUtilty.GetDoubleValue(strCell);
                        }
                        else if (strCell.StartsWith(CUnitOperation.PRESSURE))
                        {
                            OPERATION.PRESSURE = ParseUtilty.GetDoubleValue(strCell);
                        }
                    }
                }
                else if (strName.StartsWith(CUnitOperation.DEFINE))
                {
                    // Unlike the other branches, the text after the keyword is not trimmed before
                    // DEFINE parses it.
                    stmp = ParseUtilty.RemoveHead(child.Name.ToUpper(), ' ');
                    var d = new DEFINE(stmp, "VALVE", UID);
                    GlobalDefine.Add(d);
                }
                else if (strName.StartsWith(CUnitOperation.METHOD))
                {
                    stmp = ParseUtilty.RemoveHead(strName, ' ').Trim();
                    METHOD = ParseUtilty.GetStringValue(stmp);
                }
            }     
        }

        public override HYSYSBaseObject[] Convert2HYSYSObj()
        {
            // Any exception, including Dictionary.Add on a repeated product key, logs ConvertUO
            // and makes the method return null rather than a partial array.
            HYSYSBaseObject[] retO = null;
            try
            {
                HYSYSValve hv = new HYSYSValve();
                List<HYSYSBaseObject> retOs = new List<HYSYSBaseObject>();
                retOs.Add(hv);
                hv.ConvertNotes.Add(P2Paragraphy);
                hv.UID = UID;
                hv.Name = Name;

                if (null != FEED)
                {
                    foreach (var strFeed in FEED)
                    {
                        hv.InletStreams.Add(strFeed);
                    }
                }

                // ss maps each product property name to its outlet stream name. It is passed to
                // FlashMultipleProduct when there are several products.
                var ss = new Dictionary<string, string>();
                if (null != PRODUCT)
                {
                    foreach (var p in this.PRODUCT.AddedPropertyList)
                    {
                        var s = PRODUCT.GetProperty(p).ToString();
                        hv.OutletStreams.Add(s);
                        ss.Add(p, s);
                    }
                }

                if (null != OPERATION)
                {
                    if (null != OPERATION.DP)
                    {
                        // Because DP defaults to 0, a valve with an OPERATION line gets an
                        // attached pressure drop even when no DP was given, unless parsing set DP
                        // to null.
                        hv.ATTACHED_PRESSUREDROP = UnitConverter.GetHysysValue(UnitClassEnum.PressureChange, OPERATION.DP);
                    }
                    if (null != OPERATION.PRESSURE)
                    {
                        hv.ATTACHED_PRESSURE = UnitConverter.GetHysysValue(UnitClassEnum.Pressure, OPERATION.PRESSURE);
                    }
                }

                if (!string.IsNullOrEmpty(METHOD))
                {
                    hv.FluidPackage = METHOD;
                }    

                // The mixer and then each flash unit are appended after the valve. Each takes the
                // valve's fluid package when one is set and gets SetCreateStreams with the list
                // built so far. The valve's own SetCreateStreams runs last, on the full list.
                if (IsMultipleFeed)
                {
                    var hmix = HYSYSObjectHelper.HandleMultipleFeedToMixer(hv);
                    retOs.Add(hmix);
                    if (!string.IsNullOrEmpty(hv.FluidPackage))
                    {
                        hmix.FluidPackage = hv.FluidPackage;
                    }
                    hmix.SetCreateStreams(retOs);
                }

                if (IsMultiplePRODUCT)
                {
                    var lsFlash = HYSYSObjectHelper.FlashMultipleProduct(ss, hv);
                    var b = false;
                    if (!string.IsNullOrEmpty(hv.FluidPackage))
                    {
                        b = true;
                    }
                    if (null != lsFlash)
                    {
                        foreach (var flash in lsFlash)
                        {
                            retOs.Add(flash);
                            if (b)
                            {
                                flash.FluidPackage = hv.FluidPackage;
                            }
                            flash.SetCreateStreams(retOs);
                        }
                    }
                }

                hv.SetCreateStreams(retOs);

                // GlobalDefine is handed to the valve, and SeparateDefines is called only when at
                // least one DEFINE line was parsed.
                if (GlobalDefine.Count > 0)
                {
                    hv.GlobalDefine = GlobalDefine;
                    hv.SeparateDefines();
                }

                retO = retOs.ToArray();
            }
            catch (Exception)
            {
                DebugPrint.OutputDebugString(DebugLevel.Conv2Apr, WarningLevel.Normal,
                                             string.Format(P2Globalization.GetString("ConvertUO"),
                                                           "VALVE", UID));
                retO = null;
            }

            return retO;
        }
    }
}
