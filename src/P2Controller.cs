/*
 * Builds a controller from a parsed node and registers it in the shared P2BaseObject.g_Map under
 * CUnitOperation.CONTROL plus its UID. The node's name carries header data, and its children carry
 * SPEC, VARY and CPARAMETER lines. The two static lookups scan that same map and pick controllers
 * by a field of their SPEC, so they only find controllers whose constructor has finished
 * registering them. The nested SpecificationVariable and Cparameter classes split their source
 * text into keyword properties with ParseUtilty.GetPropertySplit. They then act on the
 * comma-separated values of each property.
 */
using Common;
using System;
using System.Collections.Generic;

namespace P2Objects
{
    public class P2Controller : P2UnitOperationBase
    {
        public Specification SPEC { get; set;}

        public SpecificationVariable VARY { get; set;}

        public Cparameter CPARAMETER { get; set; }

        public string VaryString { get; set;}

        /// <summary>
        /// Collects every registered controller whose SPEC.PrimaryID equals uid. It returns null,
        /// not an empty list, when nothing matches, so callers must check for null.
        /// </summary>
        public static List<P2Controller> GetControlList(string uid)
        {
            List<P2Controller> lstP2Control = new List<P2Controller>();
            foreach (var varKey in P2BaseObject.g_Map)
            {
                // The exact type comparison skips instances of any subclass of P2Controller.
                if (varKey.Value.GetType() == typeof(P2Controller))
                {
                    P2Controller CtlValue = varKey.Value as P2Controller;
                    if (CtlValue != null)
                    {
                        if (CtlValue.SPEC.PrimaryID == uid)
                        {
                            lstP2Control.Add(CtlValue);
                        }
                    }
                }
            }

            if (lstP2Control.Count > 0)
                return lstP2Control;
            return null;
        }

        /// <summary>
        /// Works like GetControlList but matches on SPEC.PrimaryName, and also returns null when no
        /// controller matches.
        /// </summary>
        public static List<P2Controller> GetAllControllerByUnitOpType(string unitOpType)
        {
            List<P2Controller> lstP2Control = new List<P2Controller>();
            foreach (var varKey in P2BaseObject.g_Map)
            {
                if (varKey.Value.GetType() == typeof(P2Controller))
                {
                    P2Controller CtlValue = varKey.Value as P2Controller;
                    if (CtlValue != null)
                    {
                        if (CtlValue.SPEC.PrimaryName == unitOpType)
                        {
                            lstP2Control.Add(CtlValue);
                        }
                    }
                }
            }

            if (lstP2Control.Count > 0)
                return lstP2Control;
            return null;
        }

        /// <summary>
        /// Any exception from parsing or from adding to g_Map is logged with its stack trace and
        /// swallowed. The caller can therefore get back a partly filled object that was never
        /// registered.
        /// </summary>
        public P2Controller(P2BaseObject obj)
        {
            DebugPrint.OutputDebugString(DebugLevel.Debug, WarningLevel.None, String.Format("Build P2 P2Controller"));
            try
            {
                SetValue(obj);
                // Registration comes after SetValue, so the key is built only after the header
                // data has been applied.
                P2BaseObject.g_Map.Add(CUnitOperation.CONTROL + UID, this);
            }
            catch (Exception ex)
            {
                DebugPrint.OutputDebugString(DebugLevel.Debug, WarningLevel.Error, String.Format("Build P2 P2Controller {0}", ex.StackTrace));
            }
        }

        /// <summary>
        /// Drops the first space-separated token of the node name and passes the rest to
        /// SetHeadData. Each child name is upper-cased before the keyword test, so keywords match
        /// in any case. A repeated keyword replaces the earlier object, and children with other
        /// prefixes are ignored.
        /// </summary>
        private void SetValue(P2BaseObject obj)
        {
            string strValue = ParseUtilty.RemoveHead(obj.Name, ' ').Trim();
            SetHeadData(strValue);

            foreach (var varData in obj.Children)
            {
                string strTemp = varData.Name.ToUpper();
                if (strTemp.StartsWith(CUnitOperation.SPEC))
                {
                    strTemp = ParseUtilty.RemoveHead(strTemp, ' ').Trim();
                    // The specification receives the fixed kind "CONTROLLER" and this controller's
                    // UID.
                    SPEC = new Specification(strTemp, "CONTROLLER", this.UID);
                }
                else if (strTemp.StartsWith(CUnitOperation.VARY))
                {
                    strTemp = ParseUtilty.RemoveHead(strTemp, ' ').Trim();
                    VARY = new SpecificationVariable(strTemp);
                    // The raw text after the VARY keyword is also kept as VaryString.
                    VaryString = strTemp;
                }
                else if (strTemp.StartsWith(CUnitOperation.CPARAMETER))
                {
                    strTemp = ParseUtilty.RemoveHead(strTemp, ' ').Trim();
                    CPARAMETER = new Cparameter(strTemp);
                }
            }
        }

        /// <summary>
        /// Holds the four value lists of a VARY line, one per keyword.
        /// </summary>
        public class SpecificationVariable
        {
            public List<string> DUTY { get; set; }

            public List<string> DNAME { get; set; }

            public List<string> DRAW { get; set; }

            public List<string> FEED { get; set; }

            /// <summary>
            /// This constructor leaves all four lists null, so SetValue must not be called on an
            /// instance built this way.
            /// </summary>
            public SpecificationVariable()
            {

            }

            /// <summary>
            /// The lists are created before parsing, so a source with none of the keywords still
            /// yields four empty lists.
            /// </summary>
            public SpecificationVariable(string sSource)
            {
                DUTY = new List<string>();
                DNAME = new List<string>();
                DRAW = new List<string>();
                FEED = new List<string>();

                List<string> lstF = new List<string>();
                lstF.Add(CUnitOperation.DUTY);
                lstF.Add(CUnitOperation.DNAME);
                lstF.Add(CUnitOperation.DRAW);
                lstF.Add(CUnitOperation.FEED);

                List<PropertyPair> lstP = ParseUtilty.GetPropertySplit(lstF, sSource);
                foreach (var varP in lstP)
                {
                    SetValue(varP.Content);
                }
            }

            /// <summary>
            /// Cuts the property's value at commas and appends each trimmed piece to the list
            /// chosen by the property's keyword prefix. The prefixes are tested in this order, and
            /// the first match wins.
            /// </summary>
            private void SetValue(string strProperty)
            {
                string[] lstP = ParseUtilty.CutByComma(ParseUtilty.GetStringValue(strProperty));
                foreach (var varV in lstP)
                {
                    if (strProperty.StartsWith(CUnitOperation.DUTY))
                    {
                        DUTY.Add(varV.Trim());
                    }
                    else if (strProperty.StartsWith(CUnitOperation.DNAME))
                    {
                        DNAME.Add(varV.Trim());
                    }
                    else if (strProperty.StartsWith(CUnitOperation.DRAW))
                    {
                        DRAW.Add(varV.Trim());
                    }
                    else if (strProperty.StartsWith(CUnitOperation.FEED))
                    {
                        FEED.Add(varV.Trim());
                    }
                }
            }
        }

        /// <summary>
        /// Holds the CPARAMETER settings. When a keyword is absent, ITER stays 10, Statue stays
        /// "SOLVE", IPRINT stays false and RETURNUNIT stays null.
        /// </summary>
        public class Cparameter
        {
            public int ITER
            {
                get
                {
                    return _ITER;
                }
                set
                {
                    _ITER = value;
                }
            }

            public bool IPRINT { get; set; }

            public string Statue
            {
                get
                {
                    return _Statue;
                }
                set
                {
                    _Statue = value;
                }
            }

            public string RETURNUNIT { get; set; }

            private int _ITER = 10;

            private string _Statue = "SOLVE";

            /// <summary>
            /// IPRINT and NOPRINT are opposite switches, as are SOLVE, STOP and CONTINUE. Whichever
            /// of them is applied last decides the final value.
            /// </summary>
            public Cparameter(string sSource)
            {
                List<string> lstF = new List<string>();
                lstF.Add(CUnitOperation.ITER);
                lstF.Add(CUnitOperation.IPRINT);
                lstF.Add(CUnitOperation.NOPRINT);
                lstF.Add(CUnitOperation.SOLVE);
                lstF.Add(CUnitOperation.STOP);
                lstF.Add(CUnitOperation.CONTINUE);
                lstF.Add(CUnitOperation.RETURNUNIT);
                
                List<PropertyPair> lstP = ParseUtilty.GetPropertySplit(lstF, sSource);
                foreach (var varP in lstP)
                {
                    SetValue(varP.Content);
                }
            }

            /// <summary>
            /// Each comma piece is handled on its own inside try. A piece that fails to parse is
            /// silently skipped, and the earlier value is kept.
            /// </summary>
            private void SetValue(string strProperty)
            {
                string[] lstP = ParseUtilty.CutByComma(ParseUtilty.GetStringValue(strProperty));
                foreach (var varV in lstP)
                {
                    try
                    {
                        if (strProperty.StartsWith(CUnitOperation.ITER))
                        {
                            // The double is truncated toward zero, so 12.7 gives 12. If
                            // GetDoubleValue yields no value, .Value throws and ITER keeps its old
                            // value. When several pieces are given, the last valid one wins.
                            ITER = (int)ParseUtilty.GetDoubleValue(varV).Value;
                        }
                        else if (strProperty.StartsWith(CUnitOperation.IPRINT))
                        {
                            IPRINT = true;
                        }
                        else if (strProperty.StartsWith(CUnitOperation.NOPRINT))
                        {
                            IPRINT = false;
                        }
                        else if (strProperty.StartsWith(CUnitOperation.SOLVE))
                        {
                            Statue = "SOLVE";
                        }
                        else if (strProperty.StartsWith(CUnitOperation.STOP))
                        {
                            Statue = "STOP";
                        }
                        else if (strProperty.StartsWith(CUnitOperation.CONTINUE))
                        {
                            Statue = "CONTINUE";
                        }
                        else if (strProperty.StartsWith(CUnitOperation.RETURNUNIT))
                        {
                            // Each piece replaces the last, so RETURNUNIT holds the string value
                            // of the final comma piece.
                            RETURNUNIT = ParseUtilty.GetStringValue(varV);
                        }
                    }
                    catch { }
                }
            }
        }
    }
}
