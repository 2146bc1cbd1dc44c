/*
 * Parses keyword=value text for a rigorous distillation column into nested settings classes for
 * section hydraulics, packing, flash-zone heating, convergence tolerances, tray geometry and VLLE
 * checks. The parsing constructors list the keywords they expect, have
 * ParseUtilty.GetPropertySplit cut the source into property pairs, and pass each pair's content to
 * a private SetValue. SetValue picks a branch by keyword prefix and stores the parsed value.
 * Packing, FlashZoneCalculation, ToleranceSetting and VLLECheck catch parse exceptions and set the
 * caller's ref bParseError flag instead of throwing, while the public TrayCommon.SetValue lets
 * exceptions reach its caller. Hydraulics.ParseSection strips the section range from a ref string
 * so later keyword parsing does not see it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Common;

namespace P2Objects
{
    #region P2RigorousDistillation operation definition
    /// <summary>
    /// Class of distillation
    /// </summary>
    partial class P2RigorousDistillation : P2UnitOperationBase
    {
        /// <summary>
        /// Class of HYSYS Column UI Tray Section,Tray Sizing and Tray Hydraulics
        /// </summary>
        public class Hydraulics
        {
            /// <summary>
            /// Stays null until ParseSection finds the section keyword and a range after it, so
            /// readers must handle a missing range.
            /// </summary>
            public RangeValue SECTION { get; set; }
            public Hydraulics()
            {
            }

            /// <summary>
            /// Reads the first occurrence of the section keyword from sSource, stores the parsed
            /// range in SECTION and shortens sSource in place. Other keywords in the string are
            /// left for later parsing.
            /// </summary>
            public void ParseSection(ref string sSource)
            {
                // Contains is an ordinal, case-sensitive test, so the keyword must appear exactly
                // as the constant spells it; otherwise the method returns with SECTION and sSource
                // unchanged.
                if (!sSource.Contains(CUnitOperation.SECTION))
                {
                    return;
                }
                // Only the first occurrence is used; any later repeat of the keyword stays in
                // sSource.
                int index = sSource.IndexOf(CUnitOperation.SECTION);
                // The range ends at the second comma after the keyword, or at the end of the
                // string when it is the last entry, so it holds two comma-separated bounds.
                // For example, "SECTION=1,10,PASSES=2" yields
                // "SECTION=1,10".
                int index1 = sSource.IndexOf(",", sSource.IndexOf(",", index) + 1);
                // When exactly one comma follows the keyword, the range is the last entry and runs
                // to the end of the string rather than to a second comma.
                if (index1 < 0 && sSource.IndexOf(",", index) >= 0)
                {
                    // Worked case: for "A=1,SECTION=1,10" the keyword starts at 4, the first comma
                    // after it is at 13, and no comma follows that, so index1 becomes the length
                    // 16 and the substring from 4 of length 12 is "SECTION=1,10".
                    index1 = sSource.Length;
                }
                // If index1 is still negative, no range could be delimited, and both SECTION and
                // sSource are left untouched.
                if (index1 > 0)
                {
                    string sSection = sSource.Substring(index, index1 - index);
                    SECTION = ParseUtilty.GetRangeValue(sSection);
                    // The range and its trailing comma, if any, are removed from the caller's string, which
                    // is passed by ref, so later keyword parsing never sees the section bounds
                    // again.
                    sSource = sSource.Remove(index, Math.Min(index1 - index + 1, sSource.Length - index));
                }
            }
        }

        /// <summary>
        /// Class of Packing in HYSYS Column UI Tray Section,Packing Hydraulics.
        /// </summary>
        public partial class Packing : Hydraulics
        {
            /// <summary>
            /// Each branch tests StartsWith and returns on the first match, so the order of the
            /// branches decides which keyword claims a property whose text begins with more than
            /// one keyword constant. Text that matches no branch is ignored. An exception from any
            /// parse sets bParseError, but values assigned by earlier calls stay in place. The flag
            /// is only ever set to true here and never cleared.
            /// </summary>
            private void SetValue(string strProperty, ref bool bParseError)
            {
                try
                {
                    // TYPE can be overwritten later by any of the named-packing branches below, so
                    // the last relevant property in the input decides the final TYPE.
                    if (strProperty.StartsWith(CUnitOperation.TYPE))
                    {
                        TYPE = ParseUtilty.GetStringValue(strProperty);
                        return;
                    }
                    else if (strProperty.StartsWith(CUnitOperation.SIZE))
                    {
                        SIZE = ParseUtilty.GetDoubleValue(strProperty);
                        return;
                    }
                    else if (strProperty.StartsWith(CUnitOperation.FACTOR))
                    {
                        // FACTOR is read as a qualifier value, not a plain number, which is unlike
                        // the neighbouring size and height branches.
                        FACTOR = ParseUtilty.GetQualifierValue(strProperty);
                        return;
                    }
                    else if (strProperty.StartsWith(CUnitOperation.HEIGHT))
                    {
                        HEIGHT = ParseUtilty.GetDoubleValue(strProperty);
                        return;
                    }
                    else if (strProperty.StartsWith(CUnitOperation.HETP))
                    {
                        HETP = ParseUtilty.GetDoubleValue(strProperty);
                        return;
                    }
                    else if (strProperty.StartsWith(CUnitOperation.HMETHOD))
                    {
                        // A bare keyword without '=' is accepted but leaves the current method
                        // unchanged, so no exception or parse error results.
                        if (strProperty.Contains('='))
                        {
                            _HMETHOD = ParseUtilty.GetStringValue(strProperty);
                        }
                        return;
                    }
                    else if (strProperty.StartsWith(CUnitOperation.DPMETHOD))
                    {
                        if (strProperty.Contains('='))
                        {
                            _DPMETHOD = ParseUtilty.GetStringValue(strProperty);
                        }
                        return;
                    }
                    else if (strProperty.StartsWith(CUnitOperation.DPSECTION))
                    {
                        // Both pressure-drop entries are read with the two-unit parser because
                        // their units are compound. The single-unit GetDoubleValue would not suit
                        // them.
                        DPSECTION = ParseUtilty.GetTwoUnitsDoubleValue(strProperty);
                        return;
                    }
                    else if (strProperty.StartsWith(CUnitOperation.DPPACK))
                    {
                        DPPACK = ParseUtilty.GetTwoUnitsDoubleValue(strProperty);
                        return;
                    }
                    else if (strProperty.StartsWith(CUnitOperation.DIAMETER))
                    {
                        DIAMETER = ParseUtilty.GetDoubleValue(strProperty);
                        return;
                    }
                    else if (strProperty.StartsWith(CUnitOperation.FLOOD))
                    {
                        FLOOD = ParseUtilty.GetDoubleValue(strProperty);
                        // A flood percentage, a design velocity or a flooding approach each clear
                        // _bFLMETHOD. Supplying any one of the three switches that flag off,
                        // whatever order they come in.
                        _bFLMETHOD = false;
                        return;
                    }
                    else if (strProperty.StartsWith(CUnitOperation.DESIGN))
                    {
                        DesignVelocity = ParseUtilty.GetDoubleValue(strProperty);
                        _bFLMETHOD = false;
                        return;
                    }
                    else if (strProperty.StartsWith(CUnitOperation.FLAPPROACH))
                    {
                        if (strProperty.Contains('='))
                        {
                            // double.Parse runs under the current culture and throws on
                            // non-numeric text; the catch below turns that into bParseError,
                            // leaving FLAPPROACH and _bFLMETHOD as they were.
                            FLAPPROACH = double.Parse(ParseUtilty.GetStringValue(strProperty).Trim());
                            _bFLMETHOD = false;
                        }
                        return;
                    }
                    else if (strProperty.StartsWith(CUnitOperation.CSMETHOD))
                    {
                        // The keyword alone turns CSMETHOD on; any value after it is not read, and
                        // nothing here ever sets it back to false.
                        CSMETHOD = true;
                        return;
                    }
                    else if (strProperty.StartsWith(CUnitOperation.CSMAX))
                    {
                        CSMAX = ParseUtilty.GetDoubleValue(strProperty);
                        return;
                    }
                    else if (strProperty.StartsWith(CUnitOperation.CSDESIGN))
                    {
                        CSDESIGN = ParseUtilty.GetDoubleValue(strProperty);
                        return;
                    }
                    else if (strProperty.StartsWith(CUnitOperation.CSAPPROACH))
                    {
                        if (strProperty.Contains('='))
                        {
                            // Without '=' the approach keeps its prior value; with '=' but text
                            // that is not a number, the parse throws and the error flag is set.
                            CSAPPROACH = double.Parse(ParseUtilty.GetStringValue(strProperty).Trim());
                        }
                        return;
                    }
                    else if (strProperty.StartsWith(CUnitOperation.USID))
                    {
                        // USID, CASE and BASESEG keep the trimmed raw text, so their validity is
                        // left to whoever consumes them.
                        USID = ParseUtilty.GetStringValue(strProperty).Trim();
                        return;
                    }
                    else if (strProperty.StartsWith(CUnitOperation.CASE))
                    {
                        CASE = ParseUtilty.GetStringValue(strProperty).Trim();
                        return;
                    }
                    else if (strProperty.StartsWith(CUnitOperation.ESTDIAM))
                    {
                        ESTDIAM = ParseUtilty.GetDoubleValue(strProperty);
                        return;
                    }
                    else if (strProperty.StartsWith(CUnitOperation.BASESEGMENT))
                    {
                        BASESEG = ParseUtilty.GetStringValue(strProperty).Trim();
                        return;
                    }
                    else if (strProperty.StartsWith(CUnitOperation.VOIDFRACTION))
                    {
                        VOIDFRAC = ParseUtilty.GetDoubleValue(strProperty);
                        return;
                    }
                    else if (strProperty.StartsWith(CUnitOperation.LIQMIX))
                    {
                        if (strProperty.Contains('='))
                        {
                            // The value is upper-cased and matched by prefix, so "complete",
                            // "Linear" or "LOGARITHMIC" all map to a mix type. Text with none of
                            // the three prefixes leaves _LIQMIX unchanged without raising a parse
                            // error.
                            string strMIX = ParseUtilty.GetStringValue(strProperty).Trim().ToUpper();
                            if (strMIX.StartsWith("COMP"))
                            {
                                _LIQMIX = LiqVapMixType.COMPLETE;
                            }
                            else if (strMIX.StartsWith("LINE"))
                            {
                                _LIQMIX = LiqVapMixType.LINEAR;
                            }
                            else if (strMIX.StartsWith("LOG"))
                            {
                                _LIQMIX = LiqVapMixType.LOG;
                            }
                        }
                        return;
                    }
                    else if (strProperty.StartsWith(CUnitOperation.VAPMIX))
                    {
                        if (strProperty.Contains('='))
                        {
                            // Same prefix mapping as the liquid branch above, applied to the
                            // vapour mix type.
                            string vapmix = ParseUtilty.GetStringValue(strProperty).Trim().ToUpper();
                            if (vapmix.StartsWith("COMP"))
                            {
                                _VAPMIX = LiqVapMixType.COMPLETE;
                            }
                            else if (vapmix.StartsWith("LINE"))
                            {
                                _VAPMIX = LiqVapMixType.LINEAR;
                            }
                            else if (vapmix.StartsWith("LOG"))
                            {
                                _VAPMIX = LiqVapMixType.LOG;
                            }
                        }
                        return;
                    }
                    else if (strProperty.StartsWith(CUnitOperation.CSURFACETENSION))
                    {
                        CSURFACETENSION = ParseUtilty.GetDoubleValue(strProperty);
                        return;
                    }
                    else if (strProperty.StartsWith(CUnitOperation.SULZER))
                    {
                        SULZER = ParseUtilty.GetStringValue(strProperty).Trim();
                        // A named packing family stores its grade text and also forces TYPE to the
                        // family keyword, replacing any TYPE parsed earlier in the same input.
                        TYPE = CUnitOperation.SULZER;
                        return;
                    }
                    else if (strProperty.StartsWith(CUnitOperation.FLEXE))
                    {
                        FLEXE = ParseUtilty.GetStringValue(strProperty).Trim();
                        TYPE = CUnitOperation.FLEXE;
                        return;
                    }
                    else if (strProperty.StartsWith(CUnitOperation.FLEXI))
                    {
                        FLEXI = ParseUtilty.GetStringValue(strProperty).Trim();
                        TYPE = CUnitOperation.FLEXI;
                        return;
                    }
                    else if (strProperty.StartsWith(CUnitOperation.INTALOX))
                    {
                        INTALOX = ParseUtilty.GetStringValue(strProperty).Trim();
                        TYPE = CUnitOperation.INTALOX;
                        return;
                    }
                    else if (strProperty.StartsWith(CUnitOperation.KGWIREGAUZE))
                    {
                        // Unlike the other named families, this value is stored without Trim, so
                        // surrounding spaces are kept.
                        KGWIREGAUZE = ParseUtilty.GetStringValue(strProperty);
                        TYPE = CUnitOperation.KGWIREGAUZE;
                        return;
                    }else if (strProperty.StartsWith(CUnitOperation.CAPACITY))
                    {
                        CAPACITY = ParseUtilty.GetDoubleValue(strProperty);
                        return;
                    }
                }
                catch (Exception)
                {
                    // Catching every exception means a bad value in one property does not stop the
                    // caller from processing the remaining properties.
                    bParseError = true;
                }
            }
        }

        /// <summary>
        /// Class of FlashZone Calculation to get HeaterEfficiency, LiquidBypassFrac and VapourBypassFrac
        /// </summary>
        public class FlashZoneCalculation
        {
            public int TrayNumber { get; set; }
            /// <summary>
            /// 0.85 stays in effect when the heater-efficiency keyword is absent or has no '='.
            /// </summary>
            private double _HEATEREFFI = 0.85;  //85%
            public double HEATEREFFI
            {
                get
                {
                    return _HEATEREFFI;
                }
                set
                {
                    _HEATEREFFI = value;
                }
            }

            /// <summary>
            /// The liquid and vapour bypass fractions both default to 0.99 and are replaced only by
            /// an explicit '=' entry.
            /// </summary>
            private double _LBYPASSFRC = 0.99;  //99%
            public double LBYPASSFRC
            {
                get
                {
                    return _LBYPASSFRC;
                }
                set
                {
                    _LBYPASSFRC = value;
                }
            }

            private double _VBYPASSFRC = 0.99;  //99%
            public double VBYPASSFRC
            {
                get
                {
                    return _VBYPASSFRC;
                }
                set
                {
                    _VBYPASSFRC = value;
                }
            }

            public DoubleValue TLDT { get; set; }
            public FlashZoneCalculation()
            {

            }

            /// <summary>
            /// Builds the keyword list, splits sSource into pairs and applies each pair in the
            /// order returned. bParseError is only raised, never reset, so a flag that is already
            /// true stays true.
            /// </summary>
            public FlashZoneCalculation(string sSource, ref bool bParseError)
            {
                List<string> liPropertyToFind = new List<string>();
                liPropertyToFind.Add(CUnitOperation.TRAY);
                liPropertyToFind.Add(CUnitOperation.TLDT);
                liPropertyToFind.Add(CUnitOperation.HEATEREFF);
                liPropertyToFind.Add(CUnitOperation.LBYPASSFRAC);
                liPropertyToFind.Add(CUnitOperation.VBYPASSFRAC);
                List<PropertyPair> propertyPairs = ParseUtilty.GetPropertySplit(liPropertyToFind, sSource);
                foreach (PropertyPair pair in propertyPairs)
                {
                    SetValue(pair.Content, ref bParseError);
                }
            }

            private void SetValue(string strProperty, ref bool bParseError)
            {
                try
                {
                    if (strProperty.StartsWith(CUnitOperation.TRAY))
                    {
                        // int.Parse rejects decimal text such as "5.0"; the catch turns that into
                        // bParseError, and TrayNumber keeps its default of 0.
                        TrayNumber = int.Parse(ParseUtilty.GetStringValue(strProperty).Trim());
                        return;
                    }
                    else if (strProperty.StartsWith(CUnitOperation.TLDT))
                    {
                        // TLDT stays null when its keyword is not present in the source.
                        TLDT = ParseUtilty.GetDoubleValue(strProperty);
                        return;
                    }
                    else if (strProperty.StartsWith(CUnitOperation.HEATEREFF))
                    {
                        if (strProperty.Contains('='))
                        {
                            // Only the numeric Value is kept; any unit information carried by the
                            // parsed DoubleValue is discarded for the efficiency and both bypass
                            // fractions.
                            HEATEREFFI = ParseUtilty.GetDoubleValue(strProperty).Value;
                        }
                        return;
                    }
                    else if (strProperty.StartsWith(CUnitOperation.LBYPASSFRAC))
                    {
                        if (strProperty.Contains('='))
                        {
                            LBYPASSFRC = ParseUtilty.GetDoubleValue(strProperty).Value;
                        }
                        return;
                    }
                    else if (strProperty.StartsWith(CUnitOperation.VBYPASSFRAC))
                    {
                        if (strProperty.Contains('='))
                        {
                            VBYPASSFRC = ParseUtilty.GetDoubleValue(strProperty).Value;
                        }
                        return;
                    }
                }
                catch (Exception)
                {
                    bParseError = true;
                }             
            }          
        }

        /// <summary>
        /// Class of ToleranceSetting to get EQUILIBRIUM, ENTHALPY, COMPONENTS and KVALUE
        /// </summary>
        public class ToleranceSetting
        {
            /// <summary>
            /// All four tolerances default to 0.001 and stay at that value unless the source gives
            /// an explicit '=' entry.
            /// </summary>
            private double _EQUILBRIUM = 0.001;  //0.1%
            public double EQUILBRIUM
            {
                get
                {
                    return _EQUILBRIUM;
                }
                set
                {
                    _EQUILBRIUM = value;
                }
            }

            private double _ENTHALPY = 0.001;  //0.1%
            public double ENTHALPY
            {
                get
                {
                    return _ENTHALPY;
                }
                set
                {
                    _ENTHALPY = value;
                }
            }
            private double _COMP = 0.001;  //0.1%
            public double COMP
            {
                get
                {
                    return _COMP;
                }
                set
                {
                    _COMP = value;
                }
            }

            private double _KVALUE = 0.001;  //0.1%
            public double KVALUE
            {
                get
                {
                    return _KVALUE;
                }
                set
                {
                    _KVALUE = value;
                }
            }

            public ToleranceSetting()
            {

            }

            /// <summary>
            /// Pairs without '=' are filtered out here before SetValue is called, so a bare
            /// tolerance keyword keeps its default and never raises bParseError.
            /// </summary>
            public ToleranceSetting(string sSource, ref bool bParseError)
            {
                List<string> liPropertyToFind = new List<string>();
                liPropertyToFind.Add(CUnitOperation.EQUILBRIUM);
                // The keyword list mixes constants from CUnitOperation and CThermo; SetValue must
                // test the same constants for each pair to reach a branch.
                liPropertyToFind.Add(CThermo.ENTHALPY);
                liPropertyToFind.Add(CUnitOperation.COMPONENT);
                liPropertyToFind.Add(CThermo.KVALUE);

                List<PropertyPair> propertyPairs = ParseUtilty.GetPropertySplit(liPropertyToFind, sSource);
                foreach (PropertyPair pair in propertyPairs)
                {
                    if (pair.Content.Contains('='))
                    {
                        SetValue(pair.Content, ref bParseError);
                    }
                }
            }

            /// <summary>
            /// Writes the backing fields directly, which has the same effect as the property
            /// setters. A value that fails to parse leaves the previous tolerance in place and sets
            /// the flag.
            /// </summary>
            private void SetValue(string strProperty, ref bool bParseError)
            {
                try
                {
                    if (strProperty.StartsWith(CUnitOperation.EQUILBRIUM))
                    {
                        _EQUILBRIUM = ParseUtilty.GetDoubleValue(strProperty).Value;
                        return;
                    }
                    else if (strProperty.StartsWith(CThermo.ENTHALPY))
                    {
                        _ENTHALPY = ParseUtilty.GetDoubleValue(strProperty).Value;
                        return;
                    }
                    else if (strProperty.StartsWith(CUnitOperation.COMPONENT))
                    {
                        _COMP = ParseUtilty.GetDoubleValue(strProperty).Value;
                        return;
                    }
                    else if (strProperty.StartsWith(CThermo.KVALUE))
                    {
                        _KVALUE = ParseUtilty.GetDoubleValue(strProperty).Value;
                        return;
                    }
                }
                catch (Exception)
                {
                    bParseError = true;
                }
            }
        }

        /// <summary>
        /// Class of tray common including non-sectionable ones and sectionable ones. 
        /// </summary>
        public class TrayCommon : Hydraulics
        {
            /// <summary>
            /// TrayCommon has no parsing constructor; callers feed it properties one at a time
            /// through SetValue.
            /// </summary>
            private int _PASSES = 1;
            public int PASSES
            {
                get
                {
                    return _PASSES;
                }
                set
                {
                    _PASSES = value;
                }
            }

            /// <summary>
            /// The default spacing is 24 in "IN" with type "TRAY". A parsed spacing replaces this
            /// with an empty type string.
            /// </summary>
            private TypeUnitValue _TRAYSPACING = new TypeUnitValue("IN", "TRAY", 24);
            public TypeUnitValue TRAYSPACING
            {
                get
                {
                    return _TRAYSPACING;
                }
                set
                {
                    _TRAYSPACING = value;
                }
            }

            /// <summary>
            /// DPCALC and SFACTOR default to 1, and TRAYSPERSEGMENT defaults to one tray per
            /// segment.
            /// </summary>
            private double _DPCALC = 1;
            public double DPCALC
            {
                get
                {
                    return _DPCALC;
                }
                set
                {
                    _DPCALC = value;
                }
            }

            private double _SFACTOR = 1;
            public double SFACTOR
            {
                get
                {
                    return _SFACTOR;
                }
                set
                {
                    _SFACTOR = value;
                }
            }

            private int _TRAYSPERSEGMENT = 1;
            public int TRAYSPERSEGMENT
            {
                get
                {
                    return _TRAYSPERSEGMENT;
                }
                set
                {
                    _TRAYSPERSEGMENT = value;
                }
            }

            /// <summary>
            /// No initializer is given, so both mix types start at the enum's default member until
            /// a recognised LIQMIX or VAPMIX value is parsed.
            /// </summary>
            private LiqVapMixType _LIQMIX;
            public LiqVapMixType LIQMIX
            {
                get
                {
                    return _LIQMIX;
                }
                set
                {
                    _LIQMIX = value;
                }
            }

            private LiqVapMixType _VAPMIX;
            public LiqVapMixType VAPMIX
            {
                get
                {
                    return _VAPMIX;
                }
                set
                {
                    _VAPMIX = value;
                }
            }

            /// <summary>
            /// These tray geometry values stay null unless their keywords are supplied.
            /// </summary>
            public DoubleValue DCRESTIME { get; set; }
            public DoubleValue ACTAREA { get; set; }
            public DoubleValue WLEN { get; set; }
            public DoubleValue DCAREA { get; set; }
            public DoubleValue ESTDIAM { get; set; }
            public DoubleValue VAPVOLPCT { get; set; }

            public TrayCommon()
            {

            }

            public void SetValue(string strProperty)
            {

                if (strProperty.StartsWith(CUnitOperation.PASSES))
                {
                    if (strProperty.Contains('='))
                    {
                        _PASSES = int.Parse(ParseUtilty.GetStringValue(strProperty).Trim());
                        return;
                    }
                }
                else if (strProperty.StartsWith(CUnitOperation.SPACING))
                {
                    if (strProperty.Contains('='))
                    {
                        // The unit comes from the parenthesised qualifier after dropping any
                        // "TRAY" token. If several tokens remain, the last one wins; with no
                        // parentheses the unit is empty.
                        string parentheses = ParseUtilty.GetParentheses(strProperty);
                        string unit = string.Empty;
                        if (!string.IsNullOrEmpty(parentheses))
                        {
                            string[] strSplit = ParseUtilty.CutBySpaceOrComma(parentheses.Trim());
                            foreach (string s in strSplit)
                            {
                                if (s.ToUpper().Trim() != "TRAY")
                                {
                                    unit = s.Trim();
                                }
                            }
                        }
                        // For example, "SPACING (M TRAY) = 0.6" would give the unit "M" and the
                        // value 0.6, assuming the helpers return the parenthesised text and the
                        // text after '='.
                        double value = Convert.ToDouble(ParseUtilty.GetStringValue(strProperty).Trim());
                        _TRAYSPACING = new TypeUnitValue(unit, "", value);
                        return;
                    }
                }
                else if (strProperty.StartsWith(CUnitOperation.DPCALC))
                {
                    if (strProperty.Contains('='))
                    {
                        _DPCALC = double.Parse(ParseUtilty.GetStringValue(strProperty).Trim());
                        return;
                    }
                }
                else if (strProperty.StartsWith("SF"))
                {
                    if (strProperty.Contains('='))
                    {
                        _SFACTOR = double.Parse(ParseUtilty.GetStringValue(strProperty).Trim());
                        return;
                    }
                }
                else if (strProperty.StartsWith(CUnitOperation.TRAYSPERSEGMENT))
                {
                    if (strProperty.Contains('='))
                    {
                        _TRAYSPERSEGMENT = int.Parse(ParseUtilty.GetStringValue(strProperty).Trim());
                        return;
                    }
                }
                else if (strProperty.StartsWith(CUnitOperation.LIQMIX))
                {
                    if (strProperty.Contains('='))
                    {
                        string strMIX = ParseUtilty.GetStringValue(strProperty).Trim().ToUpper();
                        // Unrecognised mix text falls through without an assignment, so the
                        // earlier setting or the default stays in place.
                        if (strMIX.StartsWith("COMP"))
                        {
                            _LIQMIX = LiqVapMixType.COMPLETE;
                            return;
                        }
                        else if (strMIX.StartsWith("LINE"))
                        {
                            _LIQMIX = LiqVapMixType.LINEAR;
                            return;
                        }
                        else if (strMIX.StartsWith("LOG"))
                        {
                            _LIQMIX = LiqVapMixType.LOG;
                            return;
                        }
                    }

                }
                else if (strProperty.StartsWith(CUnitOperation.VAPMIX))
                {
                    if (strProperty.Contains('='))
                    {
                        string vapmix = ParseUtilty.GetStringValue(strProperty).Trim().ToUpper();
                        if (vapmix.StartsWith("COMP"))
                        {
                            _VAPMIX = LiqVapMixType.COMPLETE;
                            return;
                        }
                        else if (vapmix.StartsWith("LINE"))
                        {
                            _VAPMIX = LiqVapMixType.LINEAR;
                            return;
                        }
                        else if (vapmix.StartsWith("LOG"))
                        {
                            _VAPMIX = LiqVapMixType.LOG;
                            return;
                        }
                    }
                }
                else if (strProperty.StartsWith(CUnitOperation.DCRESTIME))
                {
                    // Like the other DoubleValue properties below, this one is only set and not
                    // checked here; GetDoubleValue decides how a missing value is represented.
                    DCRESTIME = ParseUtilty.GetDoubleValue(strProperty);
                    return;
                }
                else if (strProperty.StartsWith(CUnitOperation.ACTAREA))
                {
                    ACTAREA = ParseUtilty.GetDoubleValue(strProperty);
                    return;
                }
                else if (strProperty.StartsWith(CUnitOperation.WLEN))
                {
                    WLEN = ParseUtilty.GetDoubleValue(strProperty);
                    return;
                }
                else if (strProperty.StartsWith(CUnitOperation.DCAREA))
                {
                    DCAREA = ParseUtilty.GetDoubleValue(strProperty);
                    return;
                }
                else if (strProperty.StartsWith(CUnitOperation.ESTDIAM))
                {
                    ESTDIAM = ParseUtilty.GetDoubleValue(strProperty);
                    return;
                }
                else if (strProperty.StartsWith(CUnitOperation.VAPVOLPCT))
                {
                    VAPVOLPCT = ParseUtilty.GetDoubleValue(strProperty);
                    return;
                }
            }
        }

        /// <summary>
        /// Class of VLLE Check on stage.
        /// </summary>
        public class VLLECheck
        {
            public bool CHECKON { get; set; }
            public int TRAYS { get; set; }
            public string SET { get; set; }

            public VLLECheck()
            {

            }

            /// <summary>
            /// Applies CHECK, SET and TRAY pairs in the order GetPropertySplit returns them; any
            /// parse error sets bParseError.
            /// </summary>
            public VLLECheck(string sSource, ref bool bParseError)
            {
                List<string> liPropertyToFind = new List<string>();
                liPropertyToFind.Add(CUnitOperation.CHECK);
                liPropertyToFind.Add(CThermo.SET);
                liPropertyToFind.Add(CUnitOperation.TRAY);
                List<PropertyPair> propertyPairs = ParseUtilty.GetPropertySplit(liPropertyToFind, sSource);
                foreach (PropertyPair pair in propertyPairs)
                {
                    SetValue(pair.Content, ref bParseError);
                }
            }

            private void SetValue(string strProperty, ref bool bParseError)
            {
                try
                {
                    if (strProperty.StartsWith(CUnitOperation.CHECK))
                    {
                        string strON = ParseUtilty.GetStringValue(strProperty).Trim();
                        // The match is exact and case-sensitive after trimming, so "on" or "Yes"
                        // leave CHECKON at its previous value, which is false by default.
                        if (strON == "ON")
                        {
                            CHECKON = true;
                        }
                        else if (strON == "OFF")
                        {
                            CHECKON = false;
                        }

                        return;
                    }
                    else if (strProperty.StartsWith(CUnitOperation.TRAY))
                    {
                        // The tray count must be integer text; int.Parse failures are caught below
                        // and reported through bParseError.
                        TRAYS = int.Parse(ParseUtilty.GetStringValue(strProperty).Trim());
                        return;
                    }
                    else if (strProperty.StartsWith(CThermo.SET))
                    {
                        // SET holds the trimmed raw text and stays null when its keyword is
                        // absent.
                        SET = ParseUtilty.GetStringValue(strProperty).Trim();
                        return;
                    }
                }
                catch (Exception)
                {
                    bParseError = true;
                }
            }
        }
    }
    #endregion
}
