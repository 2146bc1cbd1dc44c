/*
 * Reads a thermodynamic-method block from a tree of named nodes and maps each method to a
 * fluid-package object in the HYSYSObjects types. The constructor first builds two text listings
 * from the sibling nodes with GetActivityMethodInfo. It then sorts each child into SystemMethodes
 * or IndividualMethodes and registers itself in g_Map under Categories.Thermodynamic.
 * Convert2HYSYSObj walks both lists, looks each method up in P2DataMapResult.P2ToHYSYSThomoMap and
 * files it as an EOS or activity package, with CreateConvertNotes recording the settings it could
 * not carry. IsNeedEnableEOSSelection reruns that conversion and combines the result with
 * assay-stream and component checks. Parse and mapping errors are logged as warnings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;

namespace P2Objects
{
    /// <summary>
    /// Holds one parsed thermodynamic block. The lists and the flag are filled once by the
    /// constructor; Convert2HYSYSObj reads them on every call without changing them.
    /// </summary>
    public class P2ThermoDynamic : P2BaseObject
    {
        /// <summary>
        /// Listing built by GetActivityMethodInfo: the title and component blocks, the thermo
        /// header, only those method lines whose SYSTEM or KVALUE matches an ActivityProperties
        /// key, and a fixed trailer. Convert2HYSYSObj hands it out when Options.IsEosHYSYSProp is
        /// true.
        /// </summary>
        private List<string> stringsForAcitivity;
        /// <summary>
        /// Listing of every title, component and thermo line with no indentation, plus the same
        /// trailer. Convert2HYSYSObj hands it out when Options.IsEosHYSYSProp is false.
        /// </summary>
        private List<string> stringsForAllThermoProps;

        /// <summary>
        /// Children whose upper-cased name contains CThermo.SYSTEM. Convert2HYSYSObj maps them by
        /// their SYSTEM qualifier value through CThermo.SYSTEM_key.
        /// </summary>
        public List<P2SystemMethod> SystemMethodes { get; set; }
        /// <summary>
        /// Every other child. Convert2HYSYSObj maps them by their first non-empty K-value, taken in
        /// the order VLE, VLLE, LLE, through CThermo.KVALUE_key.
        /// </summary>
        public List<P2SystemMethod> IndividualMethodes { get; set; }
        /// <summary>
        /// Set to true by GetActivityMethodInfo when any thermo method's SYSTEM or K-value contains
        /// an ActivityProperties key. Nothing here sets it back to false. Convert2HYSYSObj copies
        /// it into HasAspenPlusActivityProperty, unless the component check overrides it.
        /// </summary>
        public bool HasAspenPlusActivityMethod { get; set; }

        /// <summary>
        /// obj is the thermo node itself. GetActivityMethodInfo reads obj.Parent.Children, so obj
        /// needs a parent whose Children list is set.
        /// </summary>
        public P2ThermoDynamic(P2BaseObject obj)
        {
            try
            {
                // Runs before the Children check, so the text listings and
                // HasAspenPlusActivityMethod are set even when obj has no method children.
                GetActivityMethodInfo(obj);
                // Both lists are created before the early return. A childless node therefore
                // leaves empty lists for Convert2HYSYSObj to iterate, not null ones.
                SystemMethodes = new List<P2SystemMethod>();
                IndividualMethodes = new List<P2SystemMethod>();
                // This return also skips the g_Map registration at the end.
                if (obj.Children == null)
                    return;

                // Each child name is the header line of one method statement. The child's own
                // children are its continuation lines.
                foreach (var child in obj.Children)
                {
                    // Upper-casing makes this test case-insensitive. The WATER test below is
                    // case-sensitive and checks the raw header.
                    if (child.Name.ToUpper().Contains(CThermo.SYSTEM))
                    {
                        var item = new P2SystemMethod();
                        bool bError=false;
                        // P2MethodSetting parses the header text and reports a parse problem
                        // through bError rather than by throwing.
                        item.Setting = new P2MethodSetting(child.Name, ref bError);
                        // bParsingError takes this child's result, replacing any earlier child's
                        // value, and the finally block reads it.
                        bParsingError = bError;
                        foreach (var e in child.Children)
                        {   
                            // Each continuation line is kept on its own in P2SubStatementStr, so
                            // CreateConvertNotes can list it separately.
                            item.Setting.P2SubStatementStr.Add(e.Name);

                            // Rebuilds the full statement text. For example, lines "A" then "B"
                            // append "\n  A\n  B" to whatever text the parser stored from the
                            // header.
                            item.Setting.P2StatementStr += "\n  " + e.Name; 
                            //首先判断名称是否以WATER开头
                            if (child.Name.StartsWith(CThermo.WATER))
                                item.SpecificWater = new P2ThomoSpecificWater(e.Name);//普通方法解析
                        }
                        // Added even when a parse error was flagged for this child.
                        SystemMethodes.Add(item);
                    }
                    else
                    {
                        // Same handling as the system branch above, but the method goes to
                        // IndividualMethodes. Because the WATER test checks the header, each
                        // continuation line of a WATER-headed method replaces SpecificWater, so
                        // the last line wins.
                        P2SystemMethod p2m = new P2SystemMethod();
                        bool bError = false;
                        p2m.Setting = new P2MethodSetting(child.Name, ref bError);
                        bParsingError = bError;
                        foreach (var p2s in child.Children)
                        {
                            // Kept one by one, as in the system branch, for the per-line notes in
                            // CreateConvertNotes.
                            p2m.Setting.P2SubStatementStr.Add(p2s.Name);

                            // Same statement rebuild as in the system branch, with a newline and
                            // two spaces before each line.
                            p2m.Setting.P2StatementStr += "\n  " + p2s.Name ;
                            //首先判断名称是否以WATER开头
                            if (child.Name.StartsWith(CThermo.WATER))
                                p2m.SpecificWater = new P2ThomoSpecificWater(p2s.Name);//水分计算方法解析
                        }
                        // Added even when a parse error was flagged for this child.
                        IndividualMethodes.Add(p2m);
                    }
                }
                // Reached only when obj had children and no exception occurred. HasAssay reads
                // other entries of this same map, such as Categories.Stream.
                g_Map.Add(Categories.Thermodynamic, this);

            }
            catch (P2CException e )
            {
                // Handles only P2CException; other exception types leave the constructor. The
                // object keeps whatever methods were added before the failure.
                DebugPrint.OutputDebugString(DebugLevel.BATCH,WarningLevel.WARNING,string.Format(P2Globalization.GetString("ParseThermo")));              
                return ;

            }
            finally
            {
                // Runs on every path, including the early return and after the catch. A flagged
                // parse error therefore logs the same warning, and if the catch also ran, the
                // warning appears twice.
                if (bParsingError)
                    DebugPrint.OutputDebugString(DebugLevel.BATCH, WarningLevel.WARNING, string.Format(P2Globalization.GetString("ParseThermo")));
            }
        }

        /// <summary>
        /// Builds a fresh one-element array on each call. Its single HYSYSFluidPackages receives at
        /// most one package per method, either in EOSFluidPackages or in ActivityFluidPackages. A
        /// method that matches neither mapping table gets no package and no notes.
        /// </summary>
        public override HYSYSObjects.HYSYSBaseObject[] Convert2HYSYSObj()
        {
            // Callers, including IsNeedEnableEOSSelection, read only element [0].
            HYSYSObjects.HYSYSFluidPackages[] fps = new HYSYSObjects.HYSYSFluidPackages[1];
            fps[0] = new HYSYSObjects.HYSYSFluidPackages();
            try
            {
                // The try sits inside the loop, so one method that throws is skipped and the rest
                // are still converted.
                foreach (var method in SystemMethodes)//SystemMethodes系统方法集合,包含Name(WATER,CHAO_SYSTEM),Description
                {
                    try
                    {
                        // SET is recorded before any lookup, so methods that end up unconverted
                        // still appear in AllPropertyNames.
                        fps[0].AllPropertyNames.Add(method.Setting.SET);
                        // If SYSTEM is null, qv.Value throws and the catch below skips the method
                        // and sets bMappingError.
                        QualifierValue qv = method.Setting.SYSTEM;

                        // A later DEFAULT method overwrites an earlier one. System methods are
                        // processed before individual ones, so the last DEFAULT in that combined
                        // order wins.
                        if (method.Setting.DEFAULT)
                        {
                            fps[0].DefaultMehodeName = method.Setting.SET;
                        }
                        // Both stay null unless the enthalpy or density checks below accept a
                        // value. Activity packages are always built with nulls.
                        QualifierValue qvel = null;
                        QualifierValue qved = null;
                        #region 根据P2SetThermo类的qv.Value属性转换成hysys对应的属性
                        //根据P2SetThermo类的qv.Value属性转换成hysys对应的属性
                        string hyName = P2DataMapResult.P2ToHYSYSThomoMap.GetHysysPropertyKey(CThermo.SYSTEM_key, qv.Value);
                        //转换失败
                        if (string.IsNullOrEmpty(hyName))
                        {
                            // An empty EOS name sends the value to the activity table. If that
                            // table lacks it too, the method is skipped with no package or notes.
                            if (P2DataMapResult.P2ToHYSYSThomoMap.HYSYSActivityProperties.ContainsKey(qv.Value))
                            {
                                var hyActiName = P2DataMapResult.P2ToHYSYSThomoMap.HYSYSActivityProperties[qv.Value];
                                // A method that has a VLE K-value turns the "UNIFAC" mapping into
                                // "UNIFAC VLE"; otherwise it becomes "UNIFAC LLE". Other activity
                                // names pass through unchanged.
                                if (!string.IsNullOrEmpty(method.Setting.KVALUE_VLE))
                                {
                                    if (hyActiName == "UNIFAC")
                                    {
                                        hyActiName = "UNIFAC VLE";
                                    }
                                }
                                else
                                {
                                    if (hyActiName == "UNIFAC")
                                    {
                                        hyActiName = "UNIFAC LLE";
                                    }
                                }
                                // The last argument is the original SYSTEM value, kept next to the
                                // mapped name.
                                HYSYSObjects.HYSYSFluidPackage exState = new HYSYSObjects.HYSYSFluidPackage(method.Setting.SET,
                                                                                                            false,
                                                                                                            method.Setting.DEFAULT,
                                                                                                            hyActiName,
                                                                                                            qvel, qved, qv.Value);

                                // isEOS false makes CreateConvertNotes list every enthalpy and
                                // density setting as not converted, because activity packages
                                // carry neither.
                                CreateConvertNotes(method, exState, false, qv.Value);
                                fps[0].ActivityFluidPackages.Add(exState);
                            }
                            // Every value without an EOS name ends here, so the enthalpy, density
                            // and EOS steps below never see it.
                            continue;
                        }
                        #endregion 
                        //对ENTHALPY
                        if (P2DataMapResult.P2ToHYSYSThomoMap.EnthalpyThermoList.Contains(qv.Value))
                        {
                            // Only an "LK" value is carried, and the first slot is tested first.
                            // For example, if ENTHALPY and ENTHALPY2 are both "LK", ENTHALPY is
                            // used.
                            if (method.Setting.ENTHALPY != null && method.Setting.ENTHALPY.Value == "LK")
                            {
                                qvel = method.Setting.ENTHALPY;
                            }
                            else if (method.Setting.ENTHALPY2 != null && method.Setting.ENTHALPY2.Value == "LK")
                            {
                                qvel = method.Setting.ENTHALPY2;
                            }
                        }
                        // Same pattern for density: only a "RACKETT" value is carried, and DENSITY
                        // is tested before DENSITY2.
                        if (P2DataMapResult.P2ToHYSYSThomoMap.DensityThermoList.Contains(qv.Value))
                        {
                            if (method.Setting.DENSITY != null && method.Setting.DENSITY.Value == "RACKETT")
                            {
                                qved = method.Setting.DENSITY;
                            }
                            else if (method.Setting.DENSITY2 != null && method.Setting.DENSITY2.Value == "RACKETT")
                            {
                                qved = method.Setting.DENSITY2;
                            }
                        }
                        // hyName is the mapped EOS property name; qv.Value keeps the source SYSTEM
                        // value.
                        HYSYSObjects.HYSYSFluidPackage state = new HYSYSObjects.HYSYSFluidPackage(method.Setting.SET,
                                                                                                           false,
                                                                                                           method.Setting.DEFAULT,
                                                                                                           hyName, qvel, qved, qv.Value);
                        // isEOS true suppresses the enthalpy and density notes for LK and RACKETT
                        // values that the package can carry.
                        CreateConvertNotes(method, state, true, qv.Value);
                        fps[0].EOSFluidPackages.Add(state);
                    }
                    catch (Exception)
                    {
                        // The exception is dropped. The flag makes the finally block log one
                        // "ConvertThermo" warning for the whole call.
                        bMappingError = true;
                    }

                }

                // Same flow as the system loop, but the lookup key is the method's K-value instead
                // of its SYSTEM value.
                foreach (var method in IndividualMethodes)//IndividualMethodes个别方法集合,包含Name,Description,Children
                {
                    try
                    {                        
                        // Recorded before the K-value check, so a method with no K-value still
                        // appears in AllPropertyNames.
                        fps[0].AllPropertyNames.Add(method.Setting.SET);
                        // Fallback order is VLE, then VLLE, then LLE. For example, with VLE empty
                        // and VLLE set to "X", kv is "X". If all three are empty, the method gets
                        // no package, no notes and no DEFAULT assignment.
                        string kv = method.Setting.KVALUE_VLE;
                        //VLE不成功选择VLLE
                        if (string.IsNullOrEmpty(kv))
                        {
                            kv = method.Setting.KVALUE_VLLE;
                            if (string.IsNullOrEmpty(kv))
                            {
                                kv = method.Setting.KVALUE_LLE;
                                if (string.IsNullOrEmpty(kv))
                                {
                                    continue;
                                }
                            }

                        }
                        // Checked only after a K-value was found, unlike the system loop, where
                        // DEFAULT is set before any lookup.
                        if (method.Setting.DEFAULT)
                        {
                            fps[0].DefaultMehodeName = method.Setting.SET;
                        }

                        QualifierValue qvel = null;
                        QualifierValue qved = null;
                        #region 根据KVALUE的值转换成对应HYSYS的Propertie 
                        //conver to hysys property:
                        string hyName = P2DataMapResult.P2ToHYSYSThomoMap.GetHysysPropertyKey(CThermo.KVALUE_key, kv);
                        //最核心,判断是否转换成功
                        if (string.IsNullOrEmpty(hyName))
                        {
                            // A value with no EOS name goes to the activity table. If the table
                            // lacks it, the method is skipped.
                            if (P2DataMapResult.P2ToHYSYSThomoMap.HYSYSActivityProperties.ContainsKey(kv))
                            {
                                var hyActiName = P2DataMapResult.P2ToHYSYSThomoMap.HYSYSActivityProperties[kv];
                                // Only a VLE K-value gives "UNIFAC VLE". A kv taken from VLLE or
                                // LLE gives "UNIFAC LLE".
                                if (!string.IsNullOrEmpty(method.Setting.KVALUE_VLE))
                                {
                                    if (hyActiName == "UNIFAC")
                                    {
                                        hyActiName = "UNIFAC VLE";
                                    }
                                }
                                else
                                {
                                    if (hyActiName == "UNIFAC")
                                    {
                                        hyActiName = "UNIFAC LLE";
                                    }
                                }
                                if (P2DataMapResult.P2ToHYSYSThomoMap.HYSYSActivityProperties.ContainsKey(kv))
                                {
                                    // Activity package with null enthalpy and density; kv is kept
                                    // as the source value.
                                    HYSYSObjects.HYSYSFluidPackage exState = new HYSYSObjects.HYSYSFluidPackage(method.Setting.SET,
                                                                                                            false,
                                                                                                            method.Setting.DEFAULT,
                                                                                                            hyActiName,
                                                                                                            qvel, qved, kv);
                                    // isEOS false makes CreateConvertNotes note every enthalpy and
                                    // density setting.
                                    CreateConvertNotes(method, exState, false, kv);
                                    fps[0].ActivityFluidPackages.Add(exState);

                                }

                            }
                            // Every K-value without an EOS name leaves the loop iteration here.
                            continue;
                        }
                        #endregion

                        //对ENTHALPY,DENSITY的值的判断
                        if (P2DataMapResult.P2ToHYSYSThomoMap.EnthalpyThermoList.Contains(kv))
                        {
                            // Same "LK" rule as in the system loop, with ENTHALPY tested before
                            // ENTHALPY2.
                            if (method.Setting.ENTHALPY != null && method.Setting.ENTHALPY.Value == "LK")
                            {
                                qvel = method.Setting.ENTHALPY;
                            }
                            else if (method.Setting.ENTHALPY2 != null && method.Setting.ENTHALPY2.Value == "LK")
                            {
                                qvel = method.Setting.ENTHALPY2;
                            }
                        }

                        // Same "RACKETT" rule as in the system loop, with DENSITY tested before
                        // DENSITY2.
                        if (P2DataMapResult.P2ToHYSYSThomoMap.DensityThermoList.Contains(kv))
                        {
                            if (method.Setting.DENSITY != null && method.Setting.DENSITY.Value == "RACKETT")
                            {
                                qved = method.Setting.DENSITY;
                            }
                            else if (method.Setting.DENSITY2 != null && method.Setting.DENSITY2.Value == "RACKETT")
                            {
                                qved = method.Setting.DENSITY2;
                            }
                        }

                        // EOS package keyed by the K-value, not by a SYSTEM value.
                        HYSYSObjects.HYSYSFluidPackage state = new HYSYSObjects.HYSYSFluidPackage(method.Setting.SET,
                                                                                                           false,
                                                                                                           method.Setting.DEFAULT,
                                                                                                           hyName, qvel, qved, kv);
                        // isEOS true suppresses the notes for LK and RACKETT values that were
                        // carried.
                        CreateConvertNotes(method, state, true, kv);
                        fps[0].EOSFluidPackages.Add(state);
                    }
                    catch (Exception  e)
                    {
                        // Same handling as the system loop: the method is skipped and the flag is
                        // set.
                        bMappingError = true;
                    }

                }

                //如发现常规组分中有注释的，就强行不启用Activity状态包。
                bool bCanNoeety = P2Component.HasNoIncludedCompInTraditionalCompoents();
                // Starts from the value found during parsing. A true result from
                // HasNoIncludedCompInTraditionalCompoents then forces it to false.
                fps[0].HasAspenPlusActivityProperty = HasAspenPlusActivityMethod;
                if (bCanNoeety == true)
                {
                    fps[0].HasAspenPlusActivityProperty = false;
                }

                // Picks one of the two listings built in the constructor. The list is assigned by
                // reference, so a caller that edits StringsForAspenPlus edits this object's list.
                if (!Options.IsEosHYSYSProp)
                {
                    fps[0].StringsForAspenPlus = stringsForAllThermoProps;
                    fps[0].IsEOSUsingAspenPlus = true;
                }
                else
                {
                    fps[0].StringsForAspenPlus = stringsForAcitivity;
                    fps[0].IsEOSUsingAspenPlus = false;

                }

            }
            catch (P2CException)
            {
                // Per-method failures are already caught inside the loops. Whatever was filled in
                // before this point is still returned.
                DebugPrint.OutputDebugString(DebugLevel.BATCH, WarningLevel.WARNING, string.Format(P2Globalization.GetString("ConvertThermo")));
            }
            finally
            {
                // Nothing in this method clears bMappingError, so after one mapping failure every
                // later call also logs the warning.
                if (bMappingError)
                    DebugPrint.OutputDebugString(DebugLevel.BATCH, WarningLevel.WARNING, string.Format(P2Globalization.GetString("ConvertThermo")));
            }
            
            return fps;
            
        }

        /// <summary>
        /// Appends to package0.ConvertNotes the full statement text, then one line for each setting
        /// the package does not carry, each ending with the localized "WasNotConverted" text. A
        /// slot with a Qualifier is written as NAME(qualifier)=value; without one it is NAME=
        /// value. Spacing varies slightly between slots.
        /// </summary>
        private List<string> CreateConvertNotes(P2SystemMethod method, HYSYSObjects.HYSYSFluidPackage package0, bool isEOS, string kval)
        {
            List<string> list = new List<string>();
            // The full original statement comes first and ends with an extra newline.
            package0.ConvertNotes.Add(method.Setting.P2StatementStr + "\n");
            //State包的属性是否转换到里面
            if (isEOS)
            {
                // In the EOS case an enthalpy slot is noted unless kval is in EnthalpyThermoList
                // and the slot's value is "LK". For example, ENTHALPY=LK with kval outside the
                // list is still noted.
                if (method.Setting.ENTHALPY != null)
                {
                    if (!P2DataMapResult.P2ToHYSYSThomoMap.EnthalpyThermoList.Contains(kval) || (method.Setting.ENTHALPY.Value != "LK"))
                    {
                        if (string.IsNullOrEmpty(method.Setting.ENTHALPY.Qualifier))
                        {
                            package0.ConvertNotes.Add(
                                string.Format(
                                    "ENTHALPY= {0} {1}",
                                    method.Setting.ENTHALPY.Value,
                                    P2Globalization.GetString("WasNotConverted")));
                        }
                        else
                        {
                            package0.ConvertNotes.Add(
                                string.Format(
                                    "ENTHALPY({0})={1} {2}",
                                    method.Setting.ENTHALPY.Qualifier,
                                    method.Setting.ENTHALPY.Value,
                                    P2Globalization.GetString("WasNotConverted")));
                        }
                    }
                }
                // The second enthalpy slot follows the same rule as the first.
                if (method.Setting.ENTHALPY2 != null)
                {
                    if (!P2DataMapResult.P2ToHYSYSThomoMap.EnthalpyThermoList.Contains(kval) || (method.Setting.ENTHALPY2.Value != "LK"))
                    {
                        if (string.IsNullOrEmpty(method.Setting.ENTHALPY2.Qualifier))
                        {
                            package0.ConvertNotes.Add(
                                string.Format(
                                    "ENTHALPY={0} {1}",
                                    method.Setting.ENTHALPY2.Value,
                                    P2Globalization.GetString("WasNotConverted")));
                        }
                        else
                        {
                            package0.ConvertNotes.Add(
                                string.Format(
                                    "ENTHALPY ({0})={1} {2}",
                                    method.Setting.ENTHALPY2.Qualifier,
                                    method.Setting.ENTHALPY2.Value,
                                    P2Globalization.GetString("WasNotConverted")));
                        }
                    }
                }
                // A density slot is noted unless kval is in DensityThermoList and its value is
                // "RACKETT".
                if (method.Setting.DENSITY != null)
                {
                    if (!P2DataMapResult.P2ToHYSYSThomoMap.DensityThermoList.Contains(kval) || (method.Setting.DENSITY.Value != "RACKETT"))
                    {
                        if (string.IsNullOrEmpty(method.Setting.DENSITY.Qualifier))
                        {
                            package0.ConvertNotes.Add(
                                string.Format(
                                    "DENSITY= {0} {1}",
                                    method.Setting.DENSITY.Value,
                                    P2Globalization.GetString("WasNotConverted")));
                        }
                        else
                        {
                            package0.ConvertNotes.Add(
                                string.Format(
                                    "DENSITY({0})={1} {2}",
                                    method.Setting.DENSITY.Qualifier,
                                    method.Setting.DENSITY.Value,
                                    P2Globalization.GetString("WasNotConverted")));
                        }
                    }
                }
                // The second density slot follows the same rule.
                if (method.Setting.DENSITY2 != null)
                {
                    if (!P2DataMapResult.P2ToHYSYSThomoMap.DensityThermoList.Contains(kval) || (method.Setting.DENSITY2.Value != "RACKETT"))
                    {
                        if (string.IsNullOrEmpty(method.Setting.DENSITY2.Qualifier))
                        {
                            package0.ConvertNotes.Add(
                                string.Format(
                                    "DENSITY={0} {1}",
                                    method.Setting.DENSITY2.Value,
                                    P2Globalization.GetString("WasNotConverted")));
                        }
                        else
                        {
                            package0.ConvertNotes.Add(
                                string.Format(
                                    "DENSITY ({0})={1} {2}",
                                    method.Setting.DENSITY2.Qualifier,
                                    method.Setting.DENSITY2.Value,
                                    P2Globalization.GetString("WasNotConverted")));
                        }
                    }
                }
            }
            else
            {
                // Activity packages carry neither enthalpy nor density, so every slot that is
                // present is noted.
                if (method.Setting.ENTHALPY != null)
                {
                    if (string.IsNullOrEmpty(method.Setting.ENTHALPY.Qualifier))
                    {
                        package0.ConvertNotes.Add(
                            string.Format(
                                "ENTHALPY= {0} {1}",
                                method.Setting.ENTHALPY.Value,
                                P2Globalization.GetString("WasNotConverted")));
                    }
                    else
                    {
                        package0.ConvertNotes.Add(
                            string.Format(
                                "ENTHALPY({0})={1} {2}",
                                method.Setting.ENTHALPY.Qualifier,
                                method.Setting.ENTHALPY.Value,
                                P2Globalization.GetString("WasNotConverted")));
                    }
                }
                if (method.Setting.ENTHALPY2 != null)
                {
                    if (string.IsNullOrEmpty(method.Setting.ENTHALPY2.Qualifier))
                    {
                        package0.ConvertNotes.Add(
                            string.Format(
                                "ENTHALPY={0} {1}",
                                method.Setting.ENTHALPY2.Value,
                                P2Globalization.GetString("WasNotConverted")));
                    }
                    else
                    {
                        package0.ConvertNotes.Add(
                            string.Format(
                                "ENTHALPY ({0})={1} {2}",
                                method.Setting.ENTHALPY2.Qualifier,
                                method.Setting.ENTHALPY2.Value,
                                P2Globalization.GetString("WasNotConverted")));
                    }
                }
                if (method.Setting.DENSITY != null)
                {
                    if (string.IsNullOrEmpty(method.Setting.DENSITY.Qualifier))
                    {
                        package0.ConvertNotes.Add(
                            string.Format(
                                "DENSITY= {0} {1}",
                                method.Setting.DENSITY.Value,
                                P2Globalization.GetString("WasNotConverted")));
                    }
                    else
                    {
                        package0.ConvertNotes.Add(
                            string.Format(
                                "DENSITY({0})={1} {2}",
                                method.Setting.DENSITY.Qualifier,
                                method.Setting.DENSITY.Value,
                                P2Globalization.GetString("WasNotConverted")));
                    }
                }
                if (method.Setting.DENSITY2 != null)
                {
                    if (string.IsNullOrEmpty(method.Setting.DENSITY2.Qualifier))
                    {
                        package0.ConvertNotes.Add(
                            string.Format(
                                "DENSITY={0} {1}",
                                method.Setting.DENSITY2.Value,
                                P2Globalization.GetString("WasNotConverted")));
                    }
                    else
                    {
                        package0.ConvertNotes.Add(
                            string.Format(
                                "DENSITY({0})={1} {2}",
                                method.Setting.DENSITY2.Qualifier,
                                method.Setting.DENSITY2.Value,
                                P2Globalization.GetString("WasNotConverted")));
                    }
                }
            }
            // From here to the end, each setting that is present is noted whatever isEOS is,
            // because neither kind of package carries these settings.
            if (!string.IsNullOrEmpty(method.Setting.L1KEY))
            {
                package0.ConvertNotes.Add(
                    string.Format(
                        "L1KEY={0} {1}",
                        method.Setting.L1KEY,
                        P2Globalization.GetString("WasNotConverted")));
            }
            if (!string.IsNullOrEmpty(method.Setting.L2KEY))
            {
                package0.ConvertNotes.Add(
                    string.Format(
                        "L2KEY ={0} {1}",
                        method.Setting.L2KEY,
                        P2Globalization.GetString("WasNotConverted")));
            }
            // Viscosity slots follow the same qualifier-or-plain format as the enthalpy notes.
            if (method.Setting.VISCOSITY != null)
            {
                if (string.IsNullOrEmpty(method.Setting.VISCOSITY.Qualifier))
                {
                    package0.ConvertNotes.Add(
                        string.Format(
                            "VISCOSITY= {0} {1}",
                            method.Setting.VISCOSITY.Value,
                            P2Globalization.GetString("WasNotConverted")));
                }
                else
                {
                    package0.ConvertNotes.Add(
                        string.Format(
                            "VISCOSITY ({0})={1} {2}",
                            method.Setting.VISCOSITY.Qualifier,
                            method.Setting.VISCOSITY.Value,
                            P2Globalization.GetString("WasNotConverted")));
                }
            }
            if (method.Setting.VISCOSITY2 != null)
            {
                if (string.IsNullOrEmpty(method.Setting.VISCOSITY2.Qualifier))
                {
                    package0.ConvertNotes.Add(
                        string.Format(
                            "VISCOSITY={0} {1}",
                            method.Setting.VISCOSITY2.Value,
                            P2Globalization.GetString("WasNotConverted")));
                }
                else
                {
                    package0.ConvertNotes.Add(
                        string.Format(
                            "VISCOSITY ({0})={1} {2}",
                            method.Setting.VISCOSITY2.Qualifier,
                            method.Setting.VISCOSITY2.Value,
                            P2Globalization.GetString("WasNotConverted")));
                }
            }
            // Entropy slots use the same pattern.
            if (method.Setting.ENTROPY != null)
            {
                if (string.IsNullOrEmpty(method.Setting.ENTROPY.Qualifier))
                {
                    package0.ConvertNotes.Add(
                        string.Format(
                            "ENTROPY= {0} {1}",
                            method.Setting.ENTROPY.Value,
                            P2Globalization.GetString("WasNotConverted")));
                }
                else
                {
                    package0.ConvertNotes.Add(
                        string.Format(
                            "ENTROPY ({0})={1} {2}",
                            method.Setting.ENTROPY.Qualifier,
                            method.Setting.ENTROPY.Value,
                            P2Globalization.GetString("WasNotConverted")));
                }
            }
            if (method.Setting.ENTROPY2 != null)
            {
                if (string.IsNullOrEmpty(method.Setting.ENTROPY2.Qualifier))
                {
                    package0.ConvertNotes.Add(
                        string.Format(
                            "ENTROPY={0} {1}",
                            method.Setting.ENTROPY2.Value,
                            P2Globalization.GetString("WasNotConverted")));
                }
                else
                {
                    package0.ConvertNotes.Add(
                        string.Format(
                            "ENTROPY ({0})={1} {2}",
                            method.Setting.ENTROPY2.Qualifier,
                            method.Setting.ENTROPY2.Value,
                            P2Globalization.GetString("WasNotConverted")));
                }
            }
            // Settings held as plain strings are noted only when they are non-empty.
            if (!string.IsNullOrEmpty(method.Setting.RVPMETHOD))
            {
                package0.ConvertNotes.Add(
                    string.Format(
                        "RVPMETHOD ={0} {1}",
                        method.Setting.RVPMETHOD,
                        P2Globalization.GetString("WasNotConverted")));
            }
            if (!string.IsNullOrEmpty(method.Setting.TVPMETHOD))
            {
                package0.ConvertNotes.Add(
                    string.Format(
                        "TVPMETHOD ={0} {1}",
                        method.Setting.TVPMETHOD,
                        P2Globalization.GetString("WasNotConverted")));
            }
            if (!string.IsNullOrEmpty(method.Setting.PHI))
            {
                package0.ConvertNotes.Add(
                    string.Format(
                        "PHI ={0} {1}",
                        method.Setting.PHI,
                        P2Globalization.GetString("WasNotConverted")));
            }
            if (!string.IsNullOrEmpty(method.Setting.HENRY))
            {
                package0.ConvertNotes.Add(
                    string.Format(
                        "HENRY ={0} {1}",
                        method.Setting.HENRY,
                        P2Globalization.GetString("WasNotConverted")));
            }
            if (!string.IsNullOrEmpty(method.Setting.TRANSPORT))
            {
                package0.ConvertNotes.Add(
                    string.Format(
                        "TRANSPORT ={0} {1}",
                        method.Setting.TRANSPORT,
                        P2Globalization.GetString("WasNotConverted")));
            }
            if (!string.IsNullOrEmpty(method.Setting.FLPO))
            {
                package0.ConvertNotes.Add(
                    string.Format(
                        "FLPO ={0} {1}",
                        method.Setting.FLPO,
                        P2Globalization.GetString("WasNotConverted")));
            }
            // Each continuation line is listed again on its own, even though the first note
            // already holds it inside the full statement text.
            foreach (var substr in method.Setting.P2SubStatementStr)
            {
                package0.ConvertNotes.Add(string.Format("{0} {1}", substr, P2Globalization.GetString("WasNotConverted")));
            }
            // Conductivity slots use the same qualifier-or-plain pattern.
            if (method.Setting.CONDUCTIVITY != null)
            {
                if (string.IsNullOrEmpty(method.Setting.CONDUCTIVITY.Qualifier))
                {
                    package0.ConvertNotes.Add(
                        string.Format(
                            "CONDUCTIVITY= {0} {1}",
                            method.Setting.CONDUCTIVITY.Value,
                            P2Globalization.GetString("WasNotConverted")));
                }
                else
                {
                    package0.ConvertNotes.Add(
                        string.Format(
                            "CONDUCTIVITY ({0})={1} {2}",
                            method.Setting.CONDUCTIVITY.Qualifier,
                            method.Setting.CONDUCTIVITY.Value,
                            P2Globalization.GetString("WasNotConverted")));
                }

            }
            if (method.Setting.CONDUCTIVITY2 != null)
            {
                if (string.IsNullOrEmpty(method.Setting.CONDUCTIVITY2.Qualifier))
                {
                    package0.ConvertNotes.Add(
                        string.Format(
                            "CONDUCTIVITY={0} {1}",
                            method.Setting.CONDUCTIVITY2.Value,
                            P2Globalization.GetString("WasNotConverted")));
                }
                else
                {
                    package0.ConvertNotes.Add(
                        string.Format(
                            "CONDUCTIVITY ({0})={1} {2}",
                            method.Setting.CONDUCTIVITY2.Qualifier,
                            method.Setting.CONDUCTIVITY2.Value,
                            P2Globalization.GetString("WasNotConverted")));
                }

            }
            if (!string.IsNullOrEmpty(method.Setting.SURFACE))
            {
                package0.ConvertNotes.Add(
                    string.Format(
                        "SURFACE ={0} {1}",
                        method.Setting.SURFACE,
                        P2Globalization.GetString("WasNotConverted")));
            }
            // Always written in the qualifier form. An empty Qualifier produces "DIFFUSIVITY
            // ()=value".
            if (method.Setting.DIFFUSIVITY != null)
            {
                package0.ConvertNotes.Add(
                        string.Format(
                            "DIFFUSIVITY ({0})={1} {2}",
                            method.Setting.DIFFUSIVITY.Qualifier,
                            method.Setting.DIFFUSIVITY.Value,
                            P2Globalization.GetString("WasNotConverted")));
            }

            return list;
        }

        /// <summary>
        /// Returns true only when the conversion produced at least one EOS package, no assay stream
        /// exists and HasNoIncludedCompInTraditionalCompoents returns false. It runs the whole
        /// conversion again, so it can log the "ConvertThermo" warning again.
        /// </summary>
        public bool IsNeedEnableEOSSelection()
        {
            bool bCanNoeety = P2Component.HasNoIncludedCompInTraditionalCompoents();
            bool bHasAssay = HasAssay();

            // A throwaway conversion, used here only to count EOS packages.
            HYSYSObjects.HYSYSBaseObject[] baseObj = this.Convert2HYSYSObj();
            var hysysfps = baseObj as HYSYSObjects.HYSYSFluidPackages[]; 
            bool state = true;
            // state stays true when the array is null or empty, or when EOSFluidPackages is null.
            // Only an existing, empty EOS list turns it false.
            if ((null != hysysfps) && (hysysfps.Count() >= 1))
            {
                var hsysob = (HYSYSObjects.HYSYSFluidPackages)hysysfps[0];
                if ((null != hsysob.EOSFluidPackages) && (hsysob.EOSFluidPackages.Count == 0))
                {
                    state = false;
                }
            }
            
            // if EOS method doesn't exiist, we should set ACTIVITY popup to Enable and Selected.
            return ((state && (!bHasAssay)) && (!bCanNoeety));
        }
        /// <summary>
        /// Returns true when g_Map has a Stream entry whose Streams list holds an element of type
        /// P2Stream.AssayStream. It returns false when the entry or its list is missing. The Stream
        /// entry must be a P2Stream for Streams to be read.
        /// </summary>
        private bool HasAssay()
        {
            if (!g_Map.ContainsKey(Categories.Stream))
            {
                return false;
            }

            var w = g_Map[Categories.Stream] as P2Stream;
            var streams = w.Streams;
            if (null == streams)
            {
                return false;
            }

            foreach (var s in streams)
            {
                // An exact type match, so a type derived from AssayStream does not count.
                if (s.GetType() == typeof(P2Stream.AssayStream))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Walks the siblings of the thermo node, obj itself included, in order, and fills both
        /// listings. Title and component nodes go to both, with their lines indented in the
        /// activity listing. A thermo node's lines all go to the full listing but reach the
        /// activity listing only when they match ActivityProperties. Both listings then get the
        /// same five-line trailer.
        /// </summary>
        private void GetActivityMethodInfo(P2BaseObject obj)
        {
            // obj.Parent and its Children must be set; neither is checked for null.
            var p2BaseObjects = obj.Parent.Children;
            stringsForAcitivity = new List<string>();
            stringsForAllThermoProps = new List<string>();
            foreach (var child in p2BaseObjects)
            {
                // Each sibling is tested as a title, then a component, then a thermo node.
                // Continue ensures it matches at most one.
                if (child.Name.StartsWith(Categories.Title))
                {
                    stringsForAcitivity.Add(child.Name);
                    stringsForAllThermoProps.Add(child.Name);
                    foreach (var child1 in child.Children)
                    {
                        stringsForAcitivity.Add("  " + child1.Name);
                        stringsForAllThermoProps.Add(child1.Name);
                    }
                    continue;
                }
                if (child.Name.StartsWith(Categories.Component))
                {
                    stringsForAcitivity.Add(child.Name);
                    stringsForAllThermoProps.Add(child.Name);
                    foreach (var  child1 in child.Children)
                    {
                        stringsForAcitivity.Add("  " + child1.Name);
                        stringsForAllThermoProps.Add(child1.Name);
                    }
                    continue;
                }
                // The thermo header goes to both listings. Method lines are filtered only for the
                // activity listing.
                if (child.Name.StartsWith(Categories.Thermodynamic))
                {
                    stringsForAcitivity.Add(child.Name);
                    stringsForAllThermoProps.Add(child.Name);
                    foreach (var thermoNode in child.Children)
                    {
                        // Every method line and its own lines go to the full listing with no
                        // indentation.
                        stringsForAllThermoProps.Add(thermoNode.Name);
                        foreach (var node in thermoNode.Children)
                        {
                            stringsForAllThermoProps.Add(node.Name);
                        }
                        string strSystem;
                        // This test is case-sensitive, unlike the upper-cased test in the
                        // constructor.
                        if (thermoNode.Name.Contains(CThermo.SYSTEM))
                        {
                            // Splits the header after RemoveHead into tokens. The first token that
                            // starts with CThermo.SYSTEM gives strSystem through
                            // GetQualifierValue.
                            var p2state = ParseUtilty.CutBySpaceOrComma(ParseUtilty.RemoveHead(thermoNode.Name, ' '));
                            strSystem = string.Empty;
                            foreach (var str in p2state)
                            {
                                if (str.StartsWith(CThermo.SYSTEM))
                                {
                                    strSystem = ParseUtilty.GetQualifierValue(str).Value;
                                    break;
                                }
                            }
                            // A substring match. For example, a key "AB" matches a SYSTEM value
                            // "XABY".
                            foreach (var item in P2DataMapResult.P2ToHYSYSThomoMap.ActivityProperties)
                            {
                                string p2SystemMode = item.Key;
                                if (strSystem.Contains(p2SystemMode))
                                {
                                    // The method line is indented by two spaces; its own lines are
                                    // added without indentation.
                                    stringsForAcitivity.Add("  " + thermoNode.Name);
                                    if (null != thermoNode.Children)
                                    {
                                        foreach (var node in thermoNode.Children)
                                        {
                                            stringsForAcitivity.Add(node.Name);
                                        }
                                    }
                                    ParseUtilty.IsAspenPlusInstalled();
                                        
                                    // Set when any method matches. Break stops after the first
                                    // matching key, so a line is added to the activity listing at
                                    // most once.
                                    HasAspenPlusActivityMethod = true;

                                    break;
                                }
                            }
                            // SYSTEM lines never go through the K-value test below.
                            continue;
                        }
                        // Takes the first KVALUE token, in token order, whose qualifier is VLE,
                        // VLLE or empty. Tokens with an LLE qualifier are ignored here, unlike in
                        // Convert2HYSYSObj.
                        string strKvalue = string.Empty;
                        var strValues = ParseUtilty.CutBySpaceOrComma(ParseUtilty.RemoveHead(thermoNode.Name, ' '));
                        foreach (var str in strValues)
                        {
                            if (str.StartsWith(CThermo.KVALUE))
                            {
                                var qv = ParseUtilty.GetQualifierValue(str);
                                if (qv.Qualifier == CThermo.VLE || string.IsNullOrEmpty(qv.Qualifier))
                                {
                                    strKvalue = qv.Value;
                                    break;
                                }
                                if ((qv.Qualifier == CThermo.VLLE) || string.IsNullOrEmpty(qv.Qualifier))
                                {
                                    strKvalue = qv.Value;
                                    break;
                                }
                            }
                        }
                        // Same substring match against each ActivityProperties key as for SYSTEM
                        // values.
                        foreach (var item in P2DataMapResult.P2ToHYSYSThomoMap.ActivityProperties)
                        {
                            // foreach P2SYSTEM and K_Value
                            // find activity P2_System
                            string p2Mode = item.Key;
                            if (strKvalue.Contains(p2Mode))
                            {
                                stringsForAcitivity.Add("  " + thermoNode.Name);
                                foreach (var node in thermoNode.Children)
                                {
                                    stringsForAcitivity.Add(node.Name);
                                }
                                ParseUtilty.IsAspenPlusInstalled();
                                // Same flag as in the SYSTEM path; break keeps the line from being
                                // added twice.
                                HasAspenPlusActivityMethod = true;
                                    
                                break;
                            }
                        }
                    }

                }
            }
            // A fixed trailer with no streams or units, ending with "END". It is added once, after
            // every sibling has been handled.
            stringsForAcitivity.Add("STREAM DATA");
            stringsForAcitivity.Add("$ *** NO STREAM OBJECTS ***");
            stringsForAcitivity.Add("UNIT OPERATIONS");
            stringsForAcitivity.Add("$ *** NO UNITS ***");
            stringsForAcitivity.Add("END");

            // The full listing gets the same five trailer lines in the same order.
            stringsForAllThermoProps.Add("STREAM DATA");
            stringsForAllThermoProps.Add("$ *** NO STREAM OBJECTS ***");
            stringsForAllThermoProps.Add("UNIT OPERATIONS");
            stringsForAllThermoProps.Add("$ *** NO UNITS ***");
            stringsForAllThermoProps.Add("END");

        }
    }

    /// <summary>
    /// Pairs a parsed method header with its optional water-specific settings. SpecificWater stays
    /// null unless the header starts with CThermo.WATER and the method has continuation lines.
    /// </summary>
    public class P2SystemMethod
    {
        public P2MethodSetting Setting { get; set; }
        public P2ThomoSpecificWater SpecificWater { get; set; }
    }
}
