/*
 * Reads one parsed EXPANDER block and turns it into a HYSYSExpander, plus any mixer or flash
 * objects that multiple feeds or products need. The constructor calls SetValue, which walks the
 * block's child lines and fills FEED, PRODUCT, OPERATION, METHOD and GlobalDefine by keyword. Only
 * after parsing succeeds is the instance registered in g_Map. Convert2HYSYSObj later reads that
 * state, maps one pressure-or-work specification and the efficiency, and records notes for
 * keywords it does not map. It returns every created object in a single array, with the expander
 * always first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Common;
using HYSYSObjects;

namespace P2Objects
{
    class P2Expander : P2UnitOperationBase
    {
        /* ---------------------------------------------------------
            EXPANDER columns
         ----------------------------------------------------------*/
        public class Operation : PropertyItem
        {
            /* ---------------------------------------------------------
                OPERATION keywords
             ----------------------------------------------------------*/
            public DoubleValue Pressure { get; set; }
            /// <summary>
            /// Pressure drop value; Convert2HYSYSObj uses it only when neither Work nor Pressure is
            /// set.
            /// </summary>
            public DoubleValue DP { get; set; }
            /// <summary>
            /// Plain double where 0 means not given, so a ratio of exactly 0 cannot be expressed.
            /// </summary>
            public double PRatio { get; set; }
            public DoubleValue Work { get; set; }
            /// <summary>
            /// Default tolerance, kept when the OPERATION line has no WTOL=value entry.
            /// </summary>
            double _WTOL = 0.001;
            public double WTOL
            {
                get { return _WTOL; }
                set
                {
                    _WTOL = value;
                }
            }
            public double PDESIGN { get; set; }
            /// <summary>
            /// Defaults to 100 percent, so an OPERATION line without EFF=value still yields an
            /// efficiency.
            /// </summary>
            DoubleValue _EFF = new DoubleValue("PCT", (double)100);
            public DoubleValue EFF
            {
                get { return _EFF; }
                set
                {
                    _EFF = value;
                }
            }
            public DoubleValue PIN { get; set; }
            public DoubleValue TEST { get; set; }
        }
        public Operation OPERATION { get; set; }
        /// <summary>
        /// Decides at conversion time whether EFF must be non-null before it is copied.
        /// </summary>
        public bool IsEFFSet { set; get; }
        /// <summary>
        /// Set while parsing when WTOL carries a value; conversion then adds a not-converted note.
        /// </summary>
        public bool IsWTOLSet { set; get; }

        public P2Expander(P2BaseObject obj)
        {
            try
            {
                // Parsing runs before registration, so a parse failure leaves this instance out of
                // g_Map.
                SetValue(obj);
                // The map key is the EXPANDER constant joined to UID; a repeated UID makes Add
                // throw, which the catch logs.
                P2BaseObject.g_Map.Add(CUnitOperation.EXPANDER + UID, this);
            }
            catch (Exception)
            {
                // The failure is logged and not rethrown, so the caller still receives a partly
                // filled object.
                DebugPrint.OutputDebugString(DebugLevel.Error, WarningLevel.ALERT, String.Format(P2Globalization.GetString("ParseUO"), "EXPANDER", UID));
            }
        }

        void SetValue(P2BaseObject obj)
        {
            var head = ParseUtilty.RemoveHead(obj.Name, ' ');
            List<string> listDefines = null;
            SetHeadData(head);

            // The raw block text is collected here and later attached to the HYSYS object as a
            // conversion note.
            P2Paragraphy = obj.ToString() + "\n";
            foreach (var item in obj.Children)
            {
                P2Paragraphy += item.ToString() + "\n";
                string tmp = string.Empty;
                // Child lines are matched by upper-cased prefix, and the first matching branch
                // wins.
                if (item.Name.ToUpper().StartsWith(CUnitOperation.FEED))
                {
                    // Each FEED line replaces the list, so with two FEED lines only the names from
                    // the last one survive.
                    FEED = new List<string>();
                    tmp = ParseUtilty.RemoveHead(item.Name, ' ');
                    AddedPropertyList.Add(CUnitOperation.FEED);
                    string[] splits = ParseUtilty.CutByComma(tmp);
                    foreach (var split in splits)
                    {
                        // Entries are split on commas and then on spaces, so "S1 S2, S3" gives
                        // three feed names.
                        string[] strs = ParseUtilty.CutBySpace(split.ToString());
                        if (strs.Length > 0)
                        {
                            for (int i = 0; i < strs.Length; i++)
                            {
                                var str = strs[i];
                                // Each name is passed to NameHelper.NotesName before
                                // NameHelper.ConvertName, and the converted form is what gets
                                // stored.
                                NameHelper.NotesName(str, true);
                                str = NameHelper.ConvertName(str, true);
                                FEED.Add(str);
                            }
                        }
                    }
                }
                else if (item.Name.ToUpper().StartsWith(CUnitOperation.PRODUCT))
                {
                    tmp = ParseUtilty.RemoveHead(item.Name, ' ');
                    AddedPropertyList.Add(CUnitOperation.PRODUCT);
                    PRODUCT = new Product(tmp);
                }
                else if (item.Name.ToUpper().StartsWith(CUnitOperation.OPERATION))
                {
                    tmp = ParseUtilty.RemoveHead(item.Name, ' ');
                    AddedPropertyList.Add(CUnitOperation.OPERATION);
                    OPERATION = new Operation();
                    // Splits the text after the OPERATION head into one piece per listed keyword;
                    // "POUT" is accepted as a spelling of the outlet pressure.
                    List<PropertyPair> list = ParseUtilty.GetPropertySplit(new List<string>{CUnitOperation.PRESSURE
                        , "POUT" ,CUnitOperation.DLTAPRESSURE, CUnitOperation.PRATIO, CUnitOperation.WORK,CUnitOperation.WTOL
                        , CUnitOperation.PDESIGN, CUnitOperation.EFF, CUnitOperation.PIN, CUnitOperation.TESTIMATE
                    }, tmp);
                    List<string> _list = new List<string>();
                    foreach (var pair in list)
                    {
                        _list.Add(pair.Content);
                    }
                    var strArry = _list.ToArray();
                    for (int i = 0; i < strArry.Length; i++)
                    {
                        // Pieces are trimmed and upper-cased so the prefix tests below are
                        // case-insensitive.
                        strArry[i] = strArry[i].Trim().ToUpper();
                        // Tests run in this order and are prefix-based, so a keyword that is a
                        // prefix of a later one would claim that later entry.
                        if (strArry[i].StartsWith(CUnitOperation.PRESSURE) || strArry[i].StartsWith("POUT"))
                        {
                            OPERATION.Pressure = ParseUtilty.GetDoubleValue(strArry[i]);
                        }
                        else if (strArry[i].StartsWith(CUnitOperation.DLTAPRESSURE))
                        {
                            OPERATION.DP = ParseUtilty.GetDoubleValue(strArry[i]);
                        }
                        else if (strArry[i].StartsWith(CUnitOperation.PRATIO))
                        {
                            OPERATION.PRatio = Convert.ToDouble(ParseUtilty.GetStringValue(strArry[i]));
                        }
                        else if (strArry[i].StartsWith(CUnitOperation.WORK))
                        {
                            OPERATION.Work = ParseUtilty.GetDoubleValue(strArry[i]);
                        }
                        else if (strArry[i].StartsWith(CUnitOperation.WTOL)
                            && strArry[i].Contains("="))
                        {
                            IsWTOLSet = true;
                            OPERATION.WTOL = Convert.ToDouble(ParseUtilty.GetStringValue(strArry[i]));
                        }
                        else if (strArry[i].StartsWith(CUnitOperation.PDESIGN))
                        {
                            OPERATION.PDESIGN = Convert.ToDouble(ParseUtilty.GetStringValue(strArry[i]));
                        }
                        else if (strArry[i].StartsWith(CUnitOperation.EFF)
                            && strArry[i].Contains("="))
                        {
                            OPERATION.EFF = ParseUtilty.GetDoubleValue(strArry[i]);
                        }
                        else if (strArry[i].StartsWith(CUnitOperation.PIN))
                        {
                            OPERATION.PIN = ParseUtilty.GetDoubleValue(strArry[i]);
                        }
                        else if (strArry[i].StartsWith(CUnitOperation.TESTIMATE))
                        {
                            OPERATION.TEST = ParseUtilty.GetDoubleValue(strArry[i]);
                        }
                    }
                }
                else if (item.Name.ToUpper().StartsWith(CUnitOperation.DEFINE))
                {
                    tmp = ParseUtilty.RemoveHead(item.Name, ' ');
                    // DEFINE lines are not added to AddedPropertyList; they go into GlobalDefine,
                    // tagged with this expander's UID.
                    var d = new DEFINE(tmp, "Expander", UID);
                    GlobalDefine.Add(d);
                }
                else if (item.Name.ToUpper().StartsWith(CThermo.METHOD))
                {
                    tmp = ParseUtilty.RemoveHead(item.Name, ' ');
                    AddedPropertyList.Add(CThermo.METHOD);
                    // The thermodynamic method name is kept as a string and later becomes the
                    // HYSYS fluid package.
                    METHOD = ParseUtilty.GetStringValue(tmp.Trim());
                }
            }
            if (listDefines != null)
            {
                HYSYSBaseObject.g_mapDefine.Add(UID, listDefines);
            }


        }

        public override HYSYSBaseObject[] Convert2HYSYSObj()
        {
            HYSYSBaseObject[] ret = null;
            try
            {
                HYSYSExpander hExpander = new HYSYSExpander();
                hExpander.UID = UID;
                hExpander.Name = Name;
                Dictionary<string, string> dictHYSYSAttpoll = new Dictionary<string, string>();
                List<HYSYSBaseObject> tmpStreams = new List<HYSYSBaseObject>();
                // The expander goes into the list first, so it is element 0 of the returned array.
                tmpStreams.Add(hExpander);
                hExpander.ConvertNotes.Add(P2Paragraphy);
                #region OPERATION
                // Only one specification is mapped, with priority Work, then Pressure, then DP,
                // then PRatio; for example, with Work and Pressure both given, only Duty is set.
                if (OPERATION.Work != null)
                {
                    hExpander.Duty = UnitConverter.GetHysysValue(Common.UnitClassEnum.EnergyFlow, OPERATION.Work);
                }
                else if (OPERATION.Pressure != null)
                {
                    hExpander.AttachedPressure = UnitConverter.GetHysysValue(Common.UnitClassEnum.Pressure, OPERATION.Pressure);
                }
                else if (OPERATION.DP != null)
                {
                    hExpander.AttachedDP = UnitConverter.GetHysysValue(Common.UnitClassEnum.DeltaP, OPERATION.DP);
                }
                else if (OPERATION.PRatio != 0)
                {
                    hExpander.AttachedPRatio = OPERATION.PRatio;
                }
                if (IsWTOLSet)
                {
                    hExpander.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "WTOL"));
                }
                // PDESIGN 0 counts as absent, so no note is added for it.
                if (OPERATION.PDESIGN != 0)
                {
                    hExpander.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "PDESIGN"));
                }
                // When IsEFFSet is false the efficiency is copied unconditionally; when it is
                // true, EFF must also be non-null.
                if (OPERATION.EFF != null && IsEFFSet
                    || (!IsEFFSet))
                {
                    // If no OPERATION line was parsed, OPERATION is null, the earlier member
                    // access throws, and the method logs and returns null.
                    hExpander.AdiabaticEfficiency = OPERATION.EFF.Value;
                }
                if (OPERATION.PIN != null)
                {
                    hExpander.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "PIN"));
                }
                if (OPERATION.TEST != null)
                {
                    hExpander.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "TEST"));
                }
                #endregion OPERATION
                if (!string.IsNullOrEmpty(METHOD))
                {
                    hExpander.FluidPackage = METHOD;
                }
                #region FEED and PRODUCT
                if (FEED != null)
                {
                    for (int i = 0; i < FEED.Count; i++)
                    {
                        hExpander.InletStreams.Add(FEED[i]);
                    }
                }
                if (PRODUCT != null)
                {
                    // Each named product becomes an outlet stream and is also recorded by property
                    // name for the flash split; a repeated name makes Add throw.
                    foreach (var product in PRODUCT.AddedPropertyList)
                    {
                        hExpander.OutletStreams.Add(PRODUCT.GetProperty(product).ToString());
                        dictHYSYSAttpoll.Add(product, PRODUCT.GetProperty(product).ToString());
                    }
                }
                #endregion FEED and PRODUCT

                if (IsMultipleFeed)
                {
                    // Multiple feeds go through a mixer, which gets the expander's fluid package
                    // and the shared created-stream list.
                    var mixer = HYSYSObjectHelper.HandleMultipleFeedToMixer(hExpander);
                    if (mixer != null)
                    {
                        tmpStreams.Add(mixer);

                        if (!String.IsNullOrEmpty(hExpander.FluidPackage))
                        {
                            mixer.FluidPackage = hExpander.FluidPackage;
                        }
                        mixer.SetCreateStreams(tmpStreams);
                    }
                }
                if (IsMultiplePRODUCT)
                {
                    // Multiple products are split through flash objects, each of which joins the
                    // returned list and inherits the fluid package.
                    var flash = HYSYSObjectHelper.FlashMultipleProduct(dictHYSYSAttpoll, hExpander);
                    if (flash != null)
                    {
                        foreach (var f in flash)
                        {
                            tmpStreams.Add(f);
                            if (!String.IsNullOrEmpty(hExpander.FluidPackage))
                            {
                                f.FluidPackage = hExpander.FluidPackage;
                            }
                            f.SetCreateStreams(tmpStreams);
                        }
                    }
                }
                if (GlobalDefine.Count > 0)
                {
                    hExpander.GlobalDefine = GlobalDefine;
                    // Separation runs only when at least one DEFINE line was parsed.
                    hExpander.SeparateDefines();
                }
                // Called last so the expander sees every mixer and flash object added above.
                hExpander.SetCreateStreams(tmpStreams);
                ret = tmpStreams.ToArray();
            }
            catch (Exception)
            {
                // Any failure discards the partial list and returns null instead of a half-built
                // set.
                ret = null;
                DebugPrint.OutputDebugString(DebugLevel.Error, WarningLevel.ALERT, String.Format(P2Globalization.GetString("ConvertUO"), CUnitOperation.EXPANDER, UID));
            }

            return ret;
        }
    }
}
