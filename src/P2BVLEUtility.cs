/*
 * Parses one utility block, made of a parent object and its child lines, into a list of EVALUATE
 * settings, then turns each setting into property-table utility objects. The constructor calls
 * SetValue, which fills the shared P2Paragraphy text, the head data, METHOD and the EVALUATEs
 * list. Only after SetValue succeeds is the instance registered in g_Map. Convert2HYSYSObj later
 * reads EVALUATEs, converts only entries whose PLOT starts with KVAL or ALL, and attaches notes
 * listing the settings that were not carried over.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Common;
using HYSYSObjects;

namespace P2Objects
{
    public class P2BVLEUtility : P2UnitOperationBase
    {
        /// <summary>
        /// Holds the settings of one EVALUATE child line. Reference-typed values stay null when
        /// their keyword is absent, and Convert2HYSYSObj checks PEST, TEST and DELX for null before
        /// writing notes; XVALUES defaults to 0.0 and 1.0 and POINTS to 21.
        /// </summary>
        public class EVALUATE
        {
            /// <summary>
            /// Component numbers stay 0 unless the COMPONENT entry has exactly two values; on
            /// conversion they are turned into names through P2Component.GetHYSYSCompName.
            /// </summary>
            public int COMPi { get; set; }
            public int COMPj { get; set; }
            public DoubleValue PRESSURE { get; set; }
            public DoubleValue TEMP { get; set; }
            public DoubleValue TEST { get; set; }
            public DoubleValue PEST { get; set; }
            private double _XVALUES1 = 0.0;
            public double XVALUES1 { get { return _XVALUES1; } set { _XVALUES1 = value; } }
            private double _XVALUES2 = 1.0;
            public double XVALUES2 { get { return _XVALUES2; } set { _XVALUES2 = value; } }
            private int _POINTS = 21;
            public int POINTS { get { return _POINTS; } set { _POINTS = value; } }
            public DoubleValue DELX { get; set; }
            public bool DEW { get; set; }
            public string PLOT { get; set; }
        }
        /// <summary>
        /// Created on the first child line of any kind, so it is null when the block has no
        /// children; Convert2HYSYSObj treats null and empty alike.
        /// </summary>
        public List<EVALUATE> EVALUATEs { get; set; }
        public P2BVLEUtility(P2BaseObject obj)
        {
            try
            {

                SetValue(obj);
                // Registration happens only after SetValue returns; if parsing throws, the catch
                // logs the error and the instance is never added to the map.
                g_Map.Add(CUnitOperation.UTILITY + this.UID, this);
            }

            catch (Exception ex)
            {
                DebugPrint.OutputDebugString(DebugLevel.Error, WarningLevel.Medium, String.Format(P2Globalization.GetString("ParseUO".ToString()), "BVLE", this.UID));
            }
            finally
            {
                // This check runs after either path, so a thrown exception together with
                // bMappingError logs the same message twice.
                if (this.bMappingError == true)
                {
                    DebugPrint.OutputDebugString(DebugLevel.Error, WarningLevel.Medium, String.Format(P2Globalization.GetString("ParseUO".ToString()), "BVLE", this.UID));
                }
            }
        }
        private void SetValue(P2BaseObject obj)
        {
            // P2Paragraphy collects the block's own text and every child's text, each ending in a
            // newline; every converted object carries it as a note.
            this.P2Paragraphy = obj + "\n";
            string strHead = ParseUtilty.RemoveHead(obj.Name, ' ').Trim();
            this.SetHeadData(strHead);
            foreach (P2BaseObject child in obj.Children)
            {
                this.P2Paragraphy = this.P2Paragraphy + child.ToString() + "\n";
                if (EVALUATEs == null) EVALUATEs = new List<EVALUATE>();
                // Child names are upper-cased before matching, so keywords match whatever case the
                // input used.
                string strPro = child.Name.ToUpper();
                if (strPro.StartsWith(CUnitOperation.METHOD))
                {
                    strPro = ParseUtilty.RemoveHead(strPro, ' ').Trim();
                    this.METHOD = ParseUtilty.GetStringValue(strPro);
                }
                else if (strPro.StartsWith(CUnitOperation.EVALUATE))
                {
                    // The entry is added before its properties are parsed, so an EVALUATE line
                    // whose values fail to parse still yields an entry holding the defaults.
                    EVALUATE evl = new EVALUATE();
                    this.EVALUATEs.Add(evl);
                    // GetPropertySplit breaks the line at the listed keywords; only the Content of
                    // each part is kept and checked against the same keywords below.
                    List<PropertyPair> props = ParseUtilty.GetPropertySplit(new List<string> { CUnitOperation.COMPONENT, CUnitOperation.PRESSURE, CUnitOperation.TEMPERATURE,
                                                                                                CUnitOperation.TESTIMATE, CUnitOperation.PEST, CUnitOperation.XVALUES,CUnitOperation.POINTS,
                                                                                                CUnitOperation.DELX,CUnitOperation.DEW,CUnitOperation.PLOT}, strPro.ToUpper());

                    List<String> lineArray = new List<string>();
                    foreach (PropertyPair pro in props)
                    {
                        lineArray.Add(pro.Content);
                    }


                    string[] Lines = lineArray.ToArray();
                    if (Lines != null && Lines.Length > 0)
                    {
                        for (int i = 0; i < Lines.Length; i++)
                        {
                            try
                            {
                                // Branches test prefixes in order and the first match wins, so a
                                // keyword that is a prefix of a later one in this chain would
                                // capture that later keyword's lines.
                                if (Lines[i].StartsWith(CUnitOperation.COMPONENT))
                                {
                                    string[] strValues = ParseUtilty.CutBySpaceOrComma(ParseUtilty.GetStringValue(Lines[i]));
                                    // Exactly two values are required; any other count is ignored
                                    // without a flag, leaving both numbers at 0.
                                    if (strValues != null && strValues.Length == 2)
                                    {
                                        evl.COMPi = int.Parse(strValues[0].Trim());
                                        evl.COMPj = int.Parse(strValues[1].Trim());
                                    }
                                }
                                else if (Lines[i].StartsWith(CUnitOperation.PRESSURE))
                                {
                                    evl.PRESSURE = ParseUtilty.GetDoubleValue(Lines[i]);
                                }
                                else if (Lines[i].StartsWith(CUnitOperation.TEMPERATURE))
                                {
                                    evl.TEMP = ParseUtilty.GetDoubleValue(Lines[i]);
                                }
                                else if (Lines[i].StartsWith(CUnitOperation.TESTIMATE))
                                {

                                    evl.TEST = ParseUtilty.GetDoubleValue(Lines[i]);

                                }
                                else if (Lines[i].StartsWith(CUnitOperation.PEST))
                                {

                                    evl.PEST = ParseUtilty.GetDoubleValue(Lines[i]);

                                }
                                else if (Lines[i].StartsWith(CUnitOperation.XVALUES))
                                {
                                    // Without '=' the line is skipped and the defaults 0.0 and 1.0
                                    // stay.
                                    if (Lines[i].Contains('='))
                                    {
                                        string[] strValues = ParseUtilty.CutBySpaceOrComma(ParseUtilty.GetStringValue(Lines[i]));

                                        if (strValues != null && strValues.Length == 2)
                                        {
                                            // Invariant culture keeps '.' as the decimal sign
                                            // whatever the machine locale, so 0.25 parses as 0.25
                                            // everywhere.
                                            evl.XVALUES1 = double.Parse(strValues[0].Trim(), CultureInfo.InvariantCulture);

                                            evl.XVALUES2 = double.Parse(strValues[1].Trim(), CultureInfo.InvariantCulture);
                                        }
                                    }

                                }
                                else if (Lines[i].StartsWith(CUnitOperation.POINTS))
                                {
                                    if (Lines[i].Contains('='))
                                    {
                                        // The cast truncates toward zero, so POINTS=21.9 stores
                                        // 21.
                                        evl.POINTS = (int)ParseUtilty.GetDoubleValue(Lines[i]).Value;
                                    }
                                }
                                else if (Lines[i].StartsWith(CUnitOperation.DELX))
                                {
                                    evl.DELX = ParseUtilty.GetDoubleValue(Lines[i]);
                                }
                                else if (Lines[i].StartsWith(CUnitOperation.DEW))
                                {
                                    // The keyword alone switches DEW on; any value after it is not
                                    // read.
                                    evl.DEW = true;
                                }
                                else if (Lines[i].StartsWith(CUnitOperation.PLOT))
                                {
                                    evl.PLOT = ParseUtilty.GetStringValue(Lines[i]);
                                }
                            }
                            catch (Exception ex)
                            {
                                // A failure only flags bParsingError and moves to the next part,
                                // so the other properties of the same line are still read.
                                bParsingError = true;
                            }
                        }

                    }

                }
            }
        }
        public override HYSYSBaseObject[] Convert2HYSYSObj()
        {
            List<HYSYSBaseObject> lstobjs = new List<HYSYSBaseObject>();
            String str = "";
            if (EVALUATEs != null && EVALUATEs.Count > 0)
            {
                // count advances at the top of every iteration, skipped entries included, so the
                // UID suffix is the entry's index in EVALUATEs: with the first entry skipped and
                // the second converted, a UID of B1 gives B1_1.
                Int32 count = -1;
                foreach (EVALUATE evl in EVALUATEs)
                {

                    count = count + 1;
                    try
                    {
                        HYSYSPropertyTableUtility obj = new HYSYSPropertyTableUtility();
                        obj.ConvertNotes.Add(P2Paragraphy);
                        // Only PLOT values starting with KVAL or ALL are converted; for ALL a note
                        // records that only the KVALUE plot was converted.
                        if (!String.IsNullOrEmpty(evl.PLOT) && (evl.PLOT.StartsWith("KVAL") || evl.PLOT.StartsWith("ALL")))
                        {
                            obj.Kvalue = true;
                            if (evl.PLOT.StartsWith("ALL"))
                            {
                                 str  = String.Format("Only KVALUE Plot was converted.");
                                obj.ConvertNotes.Add(str);
                            }

                        }
                        else
                        {
                            // Any other or missing PLOT is logged and the loop moves on; the
                            // object built above is dropped and its index is not reused.
                            str = String.Format("BVLE " + this.UID + " EVALUATE COMP " + evl.COMPi.ToString() + " " + evl.COMPj.ToString() + "  Plot " + evl.PLOT + " were not converted.");
                            DebugPrint.OutputDebugString(DebugLevel.Normal, WarningLevel.High, str);
                            continue;
                        }

                        // The object joins the result before its fields are set, so an exception
                        // in the steps below leaves it in the list with only the fields filled so
                        // far, after the catch logs the error.
                        lstobjs.Add(obj);
                        obj.UID = this.UID + "_" + count.ToString();

                        obj.COMPi = P2Component.GetHYSYSCompName(evl.COMPi);
                        obj.COMPj = P2Component.GetHYSYSCompName(evl.COMPj);
                        // These values are passed on even when the input gave none and they are
                        // null.
                        obj.PRESSURE = UnitConverter.GetHysysValue((UnitClassEnum)UnitClassEnum.PRESSURE, evl.PRESSURE);
                        obj.TEMP = UnitConverter.GetHysysValue((UnitClassEnum)UnitClassEnum.TEMPERATURE, evl.TEMP);
                        string msg = string.Format("POINTS={0} was not converted.", evl.POINTS);
                        obj.ConvertNotes.Add(msg);
                        if (evl.DEW == true)
                        {
                            msg = string.Format("DEW was not converted.");
                            obj.ConvertNotes.Add(msg);
                        }
                        if (evl.PEST != null)
                        {
                            // PEST is converted as a pressure only so the note shows it in target
                            // units with its unit name.
                            DoubleValue value = UnitConverter.GetHysysValue(UnitClassEnum.PRESSURE, evl.PEST);
                            msg = string.Format("PEST=" + value.Value.ToString() + " " + value.Unit + " was not converted.");
                            obj.ConvertNotes.Add(msg);

                        }


                        // This note is written for every converted entry, showing the defaults 0
                        // and 1 when XVALUES was not given.
                        msg = string.Format("XVALUES" + " " + evl.XVALUES1 + " " + evl.XVALUES2 + " were not converted.");
                        obj.ConvertNotes.Add(msg);
                        msg = string.Format("POINTS = " + evl.POINTS + " was ignored.");
                        obj.ConvertNotes.Add(msg);

                        if (evl.DELX != null)
                        {
                            msg = string.Format("DELX=" + evl.DELX.ToString() + " was not converted.");
                            obj.ConvertNotes.Add(msg);
                        }

                        if (evl.TEST != null)
                        {
                            // TEST is converted as a temperature for the same reason as PEST, only
                            // to word the note.
                            DoubleValue value = UnitConverter.GetHysysValue(UnitClassEnum.TEMPERATURE, evl.TEST);
                            msg = string.Format("TEST=" + value.Value.ToString() + " " + value.Unit + " was not converted.");
                            obj.ConvertNotes.Add(msg);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure for one entry is logged and the loop continues with the next
                        // one.
                        DebugPrint.OutputDebugString(DebugLevel.Error, WarningLevel.Medium, String.Format(P2Globalization.GetString("ConvertUO".ToString()), "BVLE", this.UID));
                    }

                }
            }
            

            // An empty array comes back when EVALUATEs is null or empty, or when no PLOT
            // qualifies.
            return lstobjs.ToArray();
        }

    }
}
