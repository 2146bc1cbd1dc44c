/*
 * Parses simulation input statements into objects: thermodynamic method settings, water-handling
 * options, the title section and unit operations. The method-setting and water types split one
 * statement into tokens and assign each token to the property whose keyword constant it starts
 * with. P2Title reads the dimension and CALC child statements, registers itself in g_Map, and
 * later turns into a single HYSYSTitle. P2UnitOperation picks a P2 unit-operation class for each
 * child node by the prefix of its upper-cased name. Children it cannot convert are marked as
 * ignored on their visual node, and null is returned for them.
 */
using System.Collections.Generic;
using Common;
using HYSYSObjects;

namespace P2Objects
{
    /// <summary>
    /// Holds one thermo method statement, parsed token by token. Properties whose keyword never
    /// appears stay null, and DEFAULT stays false.
    /// </summary>
    public class P2MethodSetting
    {
        /// <summary>
        /// Paired properties such as ENTHALPY/ENTHALPY2: the first matching token fills the plain
        /// property and every later one fills the "2" property. With three ENTHALPY tokens, the
        /// third overwrites the second in ENTHALPY2.
        /// </summary>
        public Common.QualifierValue SYSTEM { get; private set; }
        public string SET { get; private set; }
        public bool DEFAULT { get; private set; }
        public string KVALUE_SLLE { get; private set; }
        public string L1KEY { get; private set; }

        public string L2KEY { get; private set; }

        public string KVALUE_VLE { get; private set; }
        public string KVALUE_LLE { get; private set; }
        public string KVALUE_VLLE { get; private set; }

        public Common.QualifierValue ENTHALPY { get; private set; }
        public Common.QualifierValue DENSITY { get; private set; }
        public Common.QualifierValue VISCOSITY { get; private set; }
        public Common.QualifierValue ENTROPY { get; private set; }

        public Common.QualifierValue ENTHALPY2 { get; private set; }
        public Common.QualifierValue DENSITY2 { get; private set; }
        public Common.QualifierValue VISCOSITY2 { get; private set; }
        public Common.QualifierValue ENTROPY2 { get; private set; }
        public Common.QualifierValue CONDUCTIVITY { get; private set; }
        public Common.QualifierValue CONDUCTIVITY2 { get; private set; }
        public Common.QualifierValue DIFFUSIVITY { get; private set; }
        public string SURFACE { get; private set; }
        public string RVPMETHOD { get; private set; }
        public string TVPMETHOD { get; private set; }
        public string PHI { get; private set; }
        public string HENRY { get; private set; }
        public string TRANSPORT { get; private set; }
        public string FLPO { get; private set; }

        /// <summary>
        /// Keeps the full statement as passed in, before the head word is stripped.
        /// </summary>
        public string P2StatementStr { get; set; }
        /// <summary>
        /// Starts empty in the constructor and is not filled there.
        /// </summary>
        public List<string> P2SubStatementStr { get; set; }

        /// <summary>
        /// bParsingError is only ever set to true here, never reset, so the caller should start it
        /// at false and can share one flag across several statements.
        /// </summary>
        public P2MethodSetting(string sSource, ref bool bParsingError)
        {
            P2SubStatementStr = new List<string>();
            P2StatementStr = sSource;
            // Drops the leading statement word so only the parameter tokens are split.
            sSource = ParseUtilty.RemoveHead(sSource, ' ');
            string[] sSubParam = ParseUtilty.CutBySpaceOrComma(sSource);
            // Branches test StartsWith in order, so a token matching several keyword constants
            // goes to the first branch listed. Tokens matching no keyword are silently skipped.
            foreach (string sParam in sSubParam)
            {
                // Each token gets its own try, so a bad token is logged and flagged without losing
                // the properties already set from earlier tokens.
                try
                {
                    if (sParam.StartsWith(CThermo.SYSTEM))
                    {
                        SYSTEM = ParseUtilty.GetQualifierValue(sParam);
                    }
                    else if (sParam.StartsWith(CThermo.SET))
                    {
                        SET = ParseUtilty.GetStringValue(sParam);
                    }
                    else if (sParam.StartsWith(CThermo.SURFACE))
                    {
                        SURFACE = ParseUtilty.GetStringValue(sParam);
                    }
                    else if (sParam.StartsWith(CThermo.DEFAULT))
                    {
                        DEFAULT = true;
                    }
                    else if (sParam.StartsWith(CThermo.L1KEY))
                    {
                        L1KEY = ParseUtilty.GetStringValue(sParam);
                    }
                    else if (sParam.StartsWith(CThermo.L2KEY))
                    {
                        L2KEY = ParseUtilty.GetStringValue(sParam);
                    }
                    else if (sParam.StartsWith(CThermo.KVALUE))
                    {
                        // The qualifier picks which KVALUE property receives the value.
                        var tempKvalue = ParseUtilty.GetQualifierValue(sParam);
                        if (tempKvalue.Qualifier == CThermo.SLLE)
                        {
                            KVALUE_SLLE = tempKvalue.Value;
                        }
                        else if (tempKvalue.Qualifier == CThermo.VLE)
                        {
                            KVALUE_VLE = tempKvalue.Value;
                        }
                        else if (tempKvalue.Qualifier == CThermo.LLE)
                        {
                            KVALUE_LLE = tempKvalue.Value;
                        }
                        else if (tempKvalue.Qualifier == CThermo.VLLE)
                        {
                            KVALUE_VLLE = tempKvalue.Value;
                        }
                        else
                        {
                            KVALUE_VLE = tempKvalue.Value;
                        }
                    }
                    else if (sParam.StartsWith(CThermo.DIFFUSIVITY))
                    {
                        // DIFFUSIVITY has no second slot, so a repeated DIFFUSIVITY token
                        // overwrites the first.
                        DIFFUSIVITY = ParseUtilty.GetQualifierValue(sParam);
                    }


                    else if (sParam.StartsWith(CThermo.ENTHALPY))
                    {
                        // A null primary means this keyword has not appeared yet in the statement.
                        if (ENTHALPY == null)
                        {
                            ENTHALPY = ParseUtilty.GetQualifierValue(sParam);
                        }
                        else
                        {
                            ENTHALPY2 = ParseUtilty.GetQualifierValue(sParam);
                        }
                    }
                    else if (sParam.StartsWith(CThermo.DENSITY))
                    {

                        if (DENSITY == null)
                        {
                            DENSITY = ParseUtilty.GetQualifierValue(sParam);
                        }
                        else
                        {
                            DENSITY2 = ParseUtilty.GetQualifierValue(sParam);
                        }

                    }

                    else if (sParam.StartsWith(CThermo.CONDUCTIVITY))
                    {

                        if (CONDUCTIVITY == null)
                        {
                            CONDUCTIVITY = ParseUtilty.GetQualifierValue(sParam);
                        }
                        else
                        {
                            CONDUCTIVITY2 = ParseUtilty.GetQualifierValue(sParam);
                        }
                    }
                    else if (sParam.StartsWith(CThermo.VISCOSITY))
                    {

                        if (VISCOSITY == null)
                        {
                            VISCOSITY = ParseUtilty.GetQualifierValue(sParam);
                        }
                        else
                        {
                            VISCOSITY2 = ParseUtilty.GetQualifierValue(sParam);
                        }
                    }
                    else if (sParam.StartsWith(CThermo.ENTROPY))
                    {
                        if (ENTROPY == null)
                        {
                            ENTROPY = ParseUtilty.GetQualifierValue(sParam);
                        }
                        else
                        {
                            ENTROPY2 = ParseUtilty.GetQualifierValue(sParam);
                        }
                    }
                    else if (sParam.StartsWith(CThermo.RVPMETHOD))
                    {
                        RVPMETHOD = ParseUtilty.GetStringValue(sParam);
                    }
                    else if (sParam.StartsWith(CThermo.TVPMETHOD))
                    {
                        TVPMETHOD = ParseUtilty.GetStringValue(sParam);
                    }
                    else if (sParam.StartsWith(CThermo.PHI))
                    {
                        PHI = ParseUtilty.GetStringValue(sParam);
                    }
                    else if (sParam.StartsWith(CThermo.HENRY))
                    {
                        HENRY = ParseUtilty.GetStringValue(sParam);
                    }
                    else if (sParam.StartsWith(CThermo.TRANSPORT))
                    {
                        TRANSPORT = ParseUtilty.GetStringValue(sParam);
                    }
                    else if (sParam.StartsWith(CThermo.FLPO))
                    {
                        FLPO = ParseUtilty.GetStringValue(sParam);
                    }
                }
                catch (System.Exception ex)
                {
                    // The exception detail is not logged, only the localized "ParseThermo"
                    // message.
                    DebugPrint.OutputDebugString(DebugLevel.DL_USERWARNING, WarningLevel.WL_ERROR,
                        string.Format(P2Globalization.GetString("ParseThermo")));
                    bParsingError = true;
                    continue;
                }
            }
        }

    }

    /// <summary>
    /// Holds water options from one statement. Unlike P2MethodSetting, tokens are split by comma
    /// only, and there is no try/catch, so a parse exception propagates to the caller.
    /// </summary>
    public class P2ThomoSpecificWater
    {
        public string DECANT { get; private set; }
        public string SOLUBILITY { get; private set; }

        public string PROPERTY { get; private set; }

        public string ENTHALPY { get; private set; }

        public P2ThomoSpecificWater(string sSource)
        {
            sSource = ParseUtilty.RemoveHead(sSource, ' ');
            string[] sSubParam = ParseUtilty.CutByComma(sSource);
            foreach (string sParam in sSubParam)
            {
                // First matching prefix wins. A repeated keyword overwrites the earlier value, and
                // unknown tokens are ignored.
                if (sParam.StartsWith(CThermo.DECANT))
                {
                    DECANT = ParseUtilty.GetStringValue(sParam);
                }
                else if (sParam.StartsWith(CThermo.SOLUBILITY))
                {
                    SOLUBILITY = ParseUtilty.GetStringValue(sParam);
                }
                else if (sParam.StartsWith(CThermo.PROPERTY))
                {
                    PROPERTY = ParseUtilty.GetStringValue(sParam);
                }
                else if (sParam.StartsWith(CThermo.ENTHALPY))
                {
                    ENTHALPY = ParseUtilty.GetStringValue(sParam);
                }
            }
        }
    }

    /// <summary>
    /// Title section: unit system, name=value definitions and the RVP/TVP calculation bases read
    /// from child statements.
    /// </summary>
    public class P2Title : P2BaseObject
    {
        public string Dimension { get; set; }
        public IList<StringValue> SpecialDefine { get; set; }

        public Dimensional DefaultDimensional { get; set; }
        public string RVPBasis { get; set; }
        /// <summary>
        /// Stays null unless a CALC child has a TVP item.
        /// </summary>
        public DoubleValue TVPBasis { get; set; } = null;
        /// <summary>
        /// Any exception in the loop is logged, and the object is then not added to g_Map. Values
        /// set before the failure stay on the object.
        /// </summary>
        public P2Title(P2BaseObject obj) : base()
        {
            // English is the fallback whenever no dimension statement is present or its first
            // token is not an exact, case-sensitive "ENGLISH", "METRIC" or "SI".
            DefaultDimensional = Dimensional.d_ENGLISH;
            try
            {
                // Created before the loop so Convert2HYSYSObj always has a list to copy when
                // construction gets this far.
                SpecialDefine = new List<StringValue>();
                foreach (P2BaseObject child in obj.Children)
                {
                    if (child.Name.StartsWith(CTitle.Dimension))
                    {
                        string[] sSubParam = ParseUtilty.CutBySpaceOrComma(ParseUtilty.RemoveHead(child.Name, ' '));
                        if (sSubParam.Length > 0)
                        {
                            // Dimension keeps the raw first token even when the switch below does
                            // not recognise it.
                            Dimension = sSubParam[0];
                            switch (Dimension)
                            {
                                case "ENGLISH":
                                    DefaultDimensional = Dimensional.d_ENGLISH;
                                    break;
                                case "METRIC":
                                    DefaultDimensional = Dimensional.d_METRIC;
                                    break;
                                case "SI":
                                    DefaultDimensional = Dimensional.d_SI;
                                    break;
                            }
                            // Starts at index 0, so the first token is also checked for '='. Only
                            // tokens that split into exactly two parts are kept. For example, a
                            // token "A=B" becomes Name "A", Value "B", while "A" or "A=B=C" is
                            // dropped.
                            for (int i = 0; i < sSubParam.Length; i++)
                            {
                                string[] sDatas = ParseUtilty.CutByEqual(sSubParam[i]);
                                if (sDatas != null && sDatas.Length == 2)
                                {
                                    StringValue sv = new StringValue();
                                    sv.Name = sDatas[0];
                                    sv.Value = sDatas[1];
                                    SpecialDefine.Add(sv);

                                }
                            }
                        }
                    }
                    else if (child.Name.ToUpper().StartsWith("CALC"))
                    {
                        var strArr = ParseUtilty.CutByComma(ParseUtilty.RemoveHead(child.Name, ' '));
                        foreach (var item in strArr)
                        {
                            // RVPBasis keeps the whole item text, while the TVP item is parsed
                            // into a DoubleValue. A later item of the same kind overwrites an
                            // earlier one.
                            if (item.ToUpper().StartsWith("RVP"))
                                RVPBasis = item;
                            else if (item.ToUpper().StartsWith("TVP"))
                                TVPBasis = ParseUtilty.GetDoubleValue(item);
                        }
                    }
                }
                // Registration happens only after all children parsed without an exception.
                g_Map.Add(Categories.Title, this);
            }
            catch (System.Exception ex)
            {
                DebugPrint.OutputDebugString(DebugLevel.DL_USERWARNING, WarningLevel.WL_ERROR, string.Format(P2Globalization.GetString("ParseTitle")));
            }
        }

       
        /// <summary>
        /// Returns a one-element array on success or null on failure. Only Dimension and
        /// SpecialDefine are carried over; DefaultDimensional, RVPBasis and TVPBasis are not.
        /// </summary>
        public override HYSYSBaseObject[] Convert2HYSYSObj()
        {
            HYSYSTitle[] ppHysysTitle =null;
            try
            {
                ppHysysTitle = new HYSYSTitle[1];
                ppHysysTitle[0] = new HYSYSTitle();
                ppHysysTitle[0].Dimension = Dimension;

                ppHysysTitle[0].SpecialDefine = new List<StringValue>();
                // The new list receives the same StringValue entries, not new ones. If
                // SpecialDefine has been set to null through its public setter, AddRange throws
                // and the catch returns null.
                ppHysysTitle[0].SpecialDefine.AddRange(SpecialDefine);
                return ppHysysTitle;
            }
            catch (System.Exception ex)
            {
                ppHysysTitle = null;
                DebugPrint.OutputDebugString(DebugLevel.DL_USERWARNING, WarningLevel.WL_ERROR, string.Format(P2Globalization.GetString("ConvertTitle")));
                return null;
            }
            finally
            {
                // Runs on both the success and the failure path, so every child of the visual node
                // is reported as passed whatever the conversion outcome.
                foreach (P2BaseObject  child in VisualNode.Children)
                {
                    ((VisualBaseNode)child)._ConvertResult = VisualBaseNode.ConvertResult.CR_PASSED;
                }
            }

        }
    }

    /// <summary>
    /// Container for all unit operations: its Children are the converted results of the source
    /// node's children, in source order.
    /// </summary>
    public class P2UnitOperation : P2BaseObject
    {
        public P2UnitOperation(P2BaseObject obj) : base()
        {
            // Fixed name, independent of the source node's name.
            Name = "P2UnitOperation";
            foreach (P2BaseObject child in obj.Children)
            {
                // The result is appended whatever CreateUnitOperations returns, including null for
                // ignored or unrecognised names.
                Children.Add(CreateUnitOperations(child));
            }
        }


        /// <summary>
        /// Chooses a concrete unit-operation type by testing the upper-cased name against prefixes
        /// in order; the first match wins. The prefix constants are compared as they stand, so they
        /// must be upper case to match.
        /// </summary>
        public P2BaseObject CreateUnitOperations(P2BaseObject obj)
        {
            if (obj.Name.ToUpper().StartsWith(CUnitOperation.FLASH))
            {
                return new P2Flash(obj);
            }
            else if (obj.Name.ToUpper().StartsWith(CUnitOperation.PUMP))
            {
                return new P2Pump(obj);
            }
            else if (obj.Name.ToUpper().StartsWith(CUnitOperation.VALVE))
            {
                return new P2Valve(obj);
            }
            else if (obj.Name.ToUpper().StartsWith(CUnitOperation.MIXER))
            {
                return new P2Mixer(obj);
            }
            else if (obj.Name.ToUpper().StartsWith(CUnitOperation.COMPRESSOR))
            {
                return new P2Compressor(obj);
            }
            else if (obj.Name.ToUpper().StartsWith(CUnitOperation.EXPANDER))
            {
                return new P2Expander(obj);
            }
            else if (obj.Name.ToUpper().StartsWith(CUnitOperation.CONVERSIONREACTOR))
            {
                return new P2ConversionReactor(obj);
            }
            else if (obj.Name.ToUpper().StartsWith(CUnitOperation.EQUILIBRIUMREACTOR))
            {
                return new P2EquilibriumReactor(obj);
            }
            else if (obj.Name.ToUpper().StartsWith(CUnitOperation.GIBBSREACTOR))
            {
                return new P2GibbsReactor(obj);
            }
            else if (obj.Name.ToUpper().StartsWith(CUnitOperation.CSTReactor))
            {
                return new P2CSTReactor(obj);
            }
            else if (obj.Name.ToUpper().StartsWith(CUnitOperation.RIGOROUSHEATEXCHANGER))
            {
                return new P2RigorousHeatExchanger(obj);
            }
            else if (obj.Name.ToUpper().StartsWith(CUnitOperation.PLUGFLOW))
            {
                return new P2PlugFlowReactor(obj);
            }
            else if (obj.Name.ToUpper().StartsWith(CUnitOperation.SIMPLEHEATEXCHANGER))
            {
                return new P2SimpleHeatExchanger(obj);
            }
            else if (obj.Name.ToUpper().StartsWith(CUnitOperation.LNGHEATEXCHANGER))
            {
                return new P2LNGHeatExchanger(obj);
            }
            else if (obj.Name.ToUpper().StartsWith(CUnitOperation.SPLITTER))
            {
                return new P2Splitter(obj);
            }
            else if (obj.Name.ToUpper().StartsWith(CUnitOperation.FURNACE))
            {
                return new P2Furnace(obj);
            }
            else if (obj.Name.ToUpper().StartsWith(CUnitOperation.COLUMN)
                || obj.Name.ToUpper().StartsWith(CUnitOperation.SIDESTRIPPER)
                || obj.Name.ToUpper().StartsWith(CUnitOperation.SIDERECTIFIER))
            {
                return new P2RigorousDistillation(obj);
            }
            else if (obj.Name.ToUpper().StartsWith(CUnitOperation.PIPE))
            {
                return new P2Pipe(obj);
            }
            else if (obj.Name.ToUpper().StartsWith(CUnitOperation.AIRCOOLEDHX))
            {
                return new P2AirCooledHeatExchanger(obj);
            }
            else if (obj.Name.ToUpper().StartsWith(CUnitOperation.PHASE))
            {
                return new P2PhaseEnvelopeUtility(obj);
            }
            else if (obj.Name.ToUpper().StartsWith(CUnitOperation.BVLE))
            {
                return new P2BVLEUtility(obj);
            }
            else if (obj.Name.ToUpper().StartsWith(CUnitOperation.HYDRATE))
            {
                return new P2HydrateUtility(obj);
            }
            else if (obj.Name.ToUpper().StartsWith(CUnitOperation.STREAMCALCULATOR))
            {
                return new P2StreamCalculator(obj);
            }
            else if (obj.Name.ToUpper().StartsWith(CUnitOperation.DEPRESSURE))
            {
                return new P2DEPRESSUREUtility(obj);
            }
            else if (obj.Name.ToUpper().StartsWith(CUnitOperation.HCURVE))
            {
                return new P2HCURVE(obj);
            }
            else if (obj.Name.ToUpper().StartsWith(CUnitOperation.RESET))
            {
                return new P2Reset(obj);
            }
            else if (obj.Name.ToUpper().StartsWith("BLEN")
                || obj.Name.ToUpper().StartsWith("RESE")
                || obj.Name.ToUpper().StartsWith("CREP")
                || obj.Name.ToUpper().StartsWith("CAPE")
                || obj.Name.ToUpper().StartsWith("MEMB")
                || obj.Name.ToUpper().StartsWith("FUEL")
                || obj.Name.ToUpper().StartsWith("DRYE")
                || obj.Name.ToUpper().StartsWith("RFIL")
                || obj.Name.ToUpper().StartsWith("FCEN")
                || obj.Name.ToUpper().StartsWith(CUnitOperation.DISSOLVER)
                || obj.Name.ToUpper().StartsWith(CUnitOperation.CRYSTALLIZER)
                || obj.Name.ToUpper().StartsWith(CUnitOperation.MELTER)
                || obj.Name.ToUpper().StartsWith("FREE")
                || obj.Name.ToUpper().StartsWith("OPTI")
                || obj.Name.ToUpper().StartsWith("HEXT")
                || obj.Name.ToUpper().StartsWith("MVC")
                || obj.Name.ToUpper().StartsWith("UAUO")
                || obj.Name.ToUpper().StartsWith(CUnitOperation.CONTROL)
                || obj.Name.ToUpper().StartsWith("SHOR")
                || obj.Name.ToUpper().StartsWith("CALC"))
            {
                // Only visual nodes can record the ignored status, so a non-visual object in this
                // group is skipped without a message.
                VisualBaseNode vbn = obj as VisualBaseNode;
                if (vbn != null)
                {
                    vbn._ConvertResult = VisualBaseNode.ConvertResult.CR_IGNORED;
                    vbn.Message = string.Format(P2Globalization.GetString("UONotConverted"), obj.Name);
                    // The message is always stored on the node, but it is sent to the debug output
                    // only when the trimmed application name equals "HYSYS", compared
                    // case-insensitively.
                    if (string.Compare(ApplicationName.appName.Trim(), "HYSYS", true) == 0)
                    {
                        DebugPrint.OutputDebugString(DebugLevel.DL_ERROR, WarningLevel.WL_WARNING, vbn.Message);
                    }
                }
            }
            // Reached for ignored and unrecognised names alike; each matched type returns earlier.
            return null;
        }
    }

}
