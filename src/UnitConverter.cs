/*
 * Converts a value and its unit key, given in the program's own units, into a HYSYS unit key and a
 * scaled value, and converts values between two such units. A unit table is loaded once, and each
 * call reads the title object in P2BaseObject.g_Map for its default dimensional system and its
 * special-define unit overrides. The private GetHysysValue does the work. It normalizes the key,
 * picks the unit type, fills an empty key from special defines, derived base units or the table
 * default, and multiplies by the chosen unit's HYSYSMutiCoef. The public overloads wrap it. For
 * volume flow rates with no basis they first probe the "M", "WT" and "V" bases, muting warnings
 * through the shared isNeedOutPutException flag while they do.
 */
using System;
using System.Collections.Generic;

using Common;
using P2DataMapResult;

namespace P2Objects
{
    public class UnitConverter
    {
        /// <summary>
        /// Shared across all calls. When false, the catch in the private GetHysysValue writes no
        /// warning. The volume-flow basis probing sets it to false, and GetHysysValue's public
        /// overload sets it back to true before its real conversion.
        /// </summary>
        static bool isNeedOutPutException = true;
        /// <summary>
        /// Unit table keyed by dimensional system and unit-type key. Every lookup in this class
        /// goes through it.
        /// </summary>
        static UnitTypes UnitTypesData { get; set; }

        /// <summary>
        /// Runs once, before the first use of the class, so the table is in place before any
        /// conversion.
        /// </summary>
        static UnitConverter()
        {
            if (UnitTypesData == null)
            {
                UnitTypesData = P2DataMapResultInputer.LoadP2DataMapResult();
            }
        }

        /// <summary>
        /// Core conversion. The result's Type is always unitClassType. Unit is the HYSYS key of the
        /// chosen unit, and Value is valueIn times that unit's coefficient, with extra factors for
        /// duty, molar enthalpy and velocity. The out key receives the chosen unit's Symbol, or
        /// stays empty when no table unit matched. Any exception inside the try yields valueIn with
        /// an empty Unit.
        /// </summary>
        private static TypeUnitValue GetHysysValue(UnitClassEnum unitClass, double valueIn, string unitKey, string unitClassType, out string p2RetrunKey)
        {
            if (!string.IsNullOrEmpty(unitKey))
            {
                // Normalizes the key so it can match the table. "kgmole/hour" becomes
                // "KGMOLE/HOUR", then "KGMOLE/H", then "KGMOL/H".
                unitKey = unitKey.ToUpper();
                unitKey = HandleUnitWithSlashTime(unitKey);
                if (unitKey.Contains("MOLE"))
                {
                    unitKey = unitKey.Replace("MOLE", "MOL");
                }
            }

            // These reads happen before the try, so a failure here reaches the caller instead of
            // becoming the pass-through result.
            P2Title title = P2BaseObject.g_Map[Categories.Title] as P2Title;
            IList<StringValue> specialDefine = title.SpecialDefine;
            Dimensional defaultDimensional = title.DefaultDimensional;

            // Assigned before the try so the out parameter is set on every path, the catch
            // included.
            p2RetrunKey = string.Empty;

            TypeUnitValue retValue = new TypeUnitValue();
            retValue.Type = unitClassType;
            // PvpCoolDuty has no unit type of its own and is looked up as a temperature.
            if (unitClass == UnitClassEnum.PvpCoolDuty)
            {
                unitClass = UnitClassEnum.Temperature;
            }

            try
            {
                // The unit-type key depends on both the class and the basis. Later steps compare
                // it with "DUTY", "MOLARENTHALPY" and "VELO".
                string unitTypeKey = UOM.GetUnitClassKey(unitClass, unitClassType);
                UnitType unitType = UnitTypesData.GetUnitType(defaultDimensional, unitTypeKey);
                // With no overrides and no key, mass density in the English or FPS system switches
                // to the DNST class and its unit type. The rest of the method then sees DNST.
                if (specialDefine == null && string.IsNullOrEmpty(unitKey) && unitClass == UnitClassEnum.MassDensity)
                {
                    if (defaultDimensional == Dimensional.English || defaultDimensional == Dimensional.FPS)
                    {
                        unitTypeKey = UOM.GetUnitClassKey(UnitClassEnum.DNST, string.Empty);
                        unitType = UnitTypesData.GetUnitType(defaultDimensional, unitTypeKey);
                        unitClass = UnitClassEnum.DNST;
                    }
                }

                // Overrides apply only when the caller gave no key. A define matches when its name
                // starts with the first four characters of the unit-type key, upper-cased. "DUTY"
                // gives "DUTY" and "MOLARENTHALPY" gives "MOLA". A key shorter than four
                // characters is used whole.
                if (specialDefine != null && string.IsNullOrEmpty(unitKey) && specialDefine.Count > 0)
                {
                    foreach (StringValue sv in specialDefine)
                    {
                        string priuintClass = string.Empty;
                        if (unitTypeKey.Length >= 4)
                        {
                            priuintClass = unitTypeKey.Substring(0, 4).ToUpper();
                        }
                        else
                        {
                            priuintClass = unitTypeKey.ToUpper();
                        }

                        if (sv.Name.ToUpper().StartsWith(priuintClass))
                        {
                            // A mass-density define named "XDEN..." whose value starts with "DENS"
                            // switches the class to DNST. The key is then taken from the first
                            // define named "LDEN...". If there is none, the key stays empty and
                            // later steps fill it.
                            if (unitClass == UnitClassEnum.MassDensity && sv.Value.ToUpper().StartsWith("DENS") && sv.Name.ToUpper().StartsWith("XDEN"))
                            {
                                unitTypeKey = UOM.GetUnitClassKey(UnitClassEnum.DNST, string.Empty);
                                unitType = UnitTypesData.GetUnitType(defaultDimensional, unitTypeKey);
                                unitClass = UnitClassEnum.DNST;
                                foreach (StringValue item in specialDefine)
                                {
                                    if (item.Name.ToUpper().StartsWith("LDEN"))
                                    {
                                        unitKey = item.Value;
                                        break;
                                    }
                                }

                                break;
                            }
                            else if (unitClass == UnitClassEnum.Enthalpy)
                            {
                                foreach (StringValue item in specialDefine)
                                {
                                    if (item.Name.ToUpper().StartsWith("ENTH"))
                                    {
                                        unitKey = item.Value;
                                        break;
                                    }
                                }

                                break;
                            }

                            // Otherwise the first matching define's value becomes the key and the
                            // scan stops.
                            unitKey = sv.Value;
                            break;
                        }
                        else if (unitClass == UnitClassEnum.Pressure && sv.Name.ToUpper() == "PRES")
                        {
                            unitKey = sv.Value;
                        }
                    }
                }

                // Still no key, so one is built from base units. It stays empty for classes
                // GetDerivedKey does not handle.
                if (string.IsNullOrEmpty(unitKey))
                {
                    unitKey = GetDerivedKey(unitClass, unitClassType);
                }

                // Shortens time suffixes for flow classes and upper-cases any non-empty key, so
                // the exact dictionary lookup below can match.
                unitKey = CheckUnitDividedByTime(unitClass, unitKey);

                // No key could be resolved, so the table's default unit for this unit type is
                // used.
                if (string.IsNullOrEmpty(unitKey))
                {
                    retValue.Unit = unitType.DefaultUnit.HYSYSKey;
                    p2RetrunKey = unitType.DefaultUnit.Symbol;

                    // Duty is reported in the table's "KJ/H" unit. The value is valueIn times that
                    // unit's coefficient, times the base-unit factor from GetDefaultDutyUnit,
                    // times 1000000.
                    if (unitTypeKey == "DUTY")
                    {
                        DoubleValue defaultDutyUnit = GetDefaultDutyUnit();
                        retValue.Unit = unitType.Get(defaultDutyUnit.Unit).HYSYSKey;
                        p2RetrunKey = unitType.Get(defaultDutyUnit.Unit).Symbol;
                        retValue.Value = valueIn * unitType.Get(defaultDutyUnit.Unit).HYSYSMutiCoef * defaultDutyUnit.Value * 1000000d;
                    }
                    else if (unitTypeKey == "MOLARENTHALPY")
                    {
                        // With no key, molar enthalpy uses the default unit's coefficient times
                        // 1000.
                        retValue.Value = valueIn * unitType.DefaultUnit.HYSYSMutiCoef * 1000d;
                    }
                    else if (unitTypeKey == "VELO")
                    {
                        // Velocity is reported in the table's "M/S" unit, scaled by the base
                        // length-per-time factor from GetDefultVelocity.
                        DoubleValue velocityValue = GetDefultVelocity();
                        retValue.Unit = unitType.Get(velocityValue.Unit).HYSYSKey;
                        p2RetrunKey = unitType.Get(velocityValue.Unit).Symbol;
                        retValue.Value = valueIn * unitType.Get(velocityValue.Unit).HYSYSMutiCoef * velocityValue.Value;
                    }
                    else
                    {
                        // For example, a default unit with coefficient 2 turns valueIn 3 into 6.
                        retValue.Value = valueIn * unitType.DefaultUnit.HYSYSMutiCoef;
                    }
                }
                else if (unitType.Units.ContainsKey(unitKey))
                {
                    retValue.Unit = unitType.Get(unitKey).HYSYSKey;
                    p2RetrunKey = unitType.Get(unitKey).Symbol;

                    if (unitTypeKey == "DUTY")
                    {
                        retValue.Value = valueIn * unitType.Get(unitKey).HYSYSMutiCoef * 1000000d;
                    }
                    else if (unitTypeKey == "MOLARENTHALPY")
                    {
                        retValue.Value = valueIn * unitType.Get(unitKey).HYSYSMutiCoef * 1000d;
                    }
                    else
                    {
                        retValue.Value = valueIn * unitType.Get(unitKey).HYSYSMutiCoef;
                    }
                }
                else if (unitClass == UnitClassEnum.LiquidVolumeRate)
                {
                    foreach (KeyValuePair<string, Unit> item in unitType.Units)
                    {
                        if (item.Value.Symbol.StartsWith(unitKey))
                        {
                            retValue.Unit = item.Value.HYSYSKey;
                            retValue.Value = valueIn * item.Value.HYSYSMutiCoef;
                            break;
                        }
                    }
                }
                else
                {
                    // An unknown key passes the value through unchanged with an empty Unit. The
                    // basis probing in the public overloads reads an empty Unit as "not found".
                    retValue.Value = valueIn;
                    retValue.Unit = string.Empty;
                }

                // A fraction with no resolvable key keeps its scaled value but reports no unit.
                if (unitClass == UnitClassEnum.Fraction && string.IsNullOrEmpty(unitKey))
                {
                    retValue.Unit = string.Empty;
                }
            }
            catch (Exception ex)
            {
                // The warning text comes from the localized "UnitNotConverted" format, filled with
                // the class, value, key and exception message.
                if (isNeedOutPutException)
                {
                    DebugPrint.OutputDebugString(DebugLevel.ALG, WarningLevel.Warning,
                  string.Format(P2Globalization.GetString("UnitNotConverted"), unitClass.ToString(), valueIn, unitKey, ex.Message));
                }

                retValue.Value = valueIn;
                retValue.Unit = string.Empty;
            }

            return retValue;
        }

        /// <summary>
        /// For a volume flow rate with no basis, the basis is chosen first. With no key and no
        /// basis it defaults to "M". With a key but no basis, "M", "WT" and "V" are tried in that
        /// order with warnings muted, and the first to yield a non-empty Unit is kept. If none
        /// does, the basis stays empty. The probe results are discarded, and the conversion runs
        /// again below.
        /// </summary>
        public static TypeUnitValue GetHysysValue(UnitClassEnum unitClass, double valueIn, string unitKey, string unitClassType)
        {
            isNeedOutPutException = true;
            if (unitClass == UnitClassEnum.VolumeFlowRate)
            {
                if (string.IsNullOrEmpty(unitKey) && string.IsNullOrEmpty(unitClassType))
                {
                    unitClassType = "M";
                }
                else if (string.IsNullOrEmpty(unitClassType) && !string.IsNullOrEmpty(unitKey))
                {
                    isNeedOutPutException = false;
                    string temp = string.Empty;
                    TypeUnitValue tempValue = GetHysysValue(unitClass, valueIn, unitKey, "M", out temp);

                    if (tempValue == null || string.IsNullOrEmpty(tempValue.Unit))
                    {
                        tempValue = GetHysysValue(unitClass, valueIn, unitKey, "WT", out temp);
                        if (tempValue == null || string.IsNullOrEmpty(tempValue.Unit))
                        {
                            tempValue = GetHysysValue(unitClass, valueIn, unitKey, "V", out temp);
                            if (tempValue != null && !string.IsNullOrEmpty(tempValue.Unit))
                            {
                                unitClassType = "V";
                            }
                        }
                        else if (tempValue != null && !string.IsNullOrEmpty(tempValue.Unit))
                        {
                            unitClassType = "WT";
                        }
                    }
                    else if (tempValue != null && !string.IsNullOrEmpty(tempValue.Unit))
                    {
                        unitClassType = "M";
                    }
                }
            }
            // Warnings are turned back on before the real conversion, so only the probing calls
            // are silent.
            isNeedOutPutException = true;

            string p2RetrunKey;
            TypeUnitValue typeUnitValue = GetHysysValue(unitClass, valueIn, unitKey, unitClassType, out p2RetrunKey);

            return typeUnitValue;
        }

        /// <summary>
        /// Runs the same basis selection as the public GetHysysValue but returns only the chosen
        /// basis. For any class other than VolumeFlowRate, the given unitClassType comes back
        /// unchanged. The probes still convert valueIn, but their values are not returned.
        /// </summary>
        public static string GetHysysRateType(UnitClassEnum unitClass, double valueIn, string unitKey, string unitClassType)
        {
            isNeedOutPutException = true;
            if (unitClass == UnitClassEnum.VolumeFlowRate)
            {
                if (string.IsNullOrEmpty(unitKey) && string.IsNullOrEmpty(unitClassType))
                {
                    unitClassType = "M";
                }
                else if (string.IsNullOrEmpty(unitClassType) && !string.IsNullOrEmpty(unitKey))
                {
                    isNeedOutPutException = false;
                    string temp = string.Empty;
                    TypeUnitValue tempValue = GetHysysValue(unitClass, valueIn, unitKey, "M", out temp);

                    if (tempValue == null || string.IsNullOrEmpty(tempValue.Unit))
                    {
                        tempValue = GetHysysValue(unitClass, valueIn, unitKey, "WT", out temp);
                        if (tempValue == null || string.IsNullOrEmpty(tempValue.Unit))
                        {
                            tempValue = GetHysysValue(unitClass, valueIn, unitKey, "V", out temp);
                            if (tempValue != null && !string.IsNullOrEmpty(tempValue.Unit))
                            {
                                unitClassType = "V";
                            }
                        }
                        else if (tempValue != null && !string.IsNullOrEmpty(tempValue.Unit))
                        {
                            unitClassType = "WT";
                        }
                    }
                    else if (tempValue != null && !string.IsNullOrEmpty(tempValue.Unit))
                    {
                        unitClassType = "M";
                    }
                }
            }

            return unitClassType;
        }

        /// <summary>
        /// Applies only to the four flow classes and upper-cases any non-empty input. Only the
        /// first pattern found, checked in the order HR, SEC, YR, MIN, WK, DAY, is replaced, and
        /// every occurrence of it is replaced. For example, "M3/HR" becomes "M3/H".
        /// </summary>
        private static string CheckUnitDividedByTime(UnitClassEnum unitClass, string unit)
        {

            if (string.IsNullOrEmpty(unit))
            {
                return unit;
            }

            unit = unit.ToUpper();

            if (unitClass == UnitClassEnum.VolumeFlowRate ||
                unitClass == UnitClassEnum.massFlow ||
                 unitClass == UnitClassEnum.StdGasVolumeRate ||
                 unitClass == UnitClassEnum.LiquidVolumeFlow)
            {
                if (unit.IndexOf("/HR") > -1)
                {
                    unit = unit.Replace("/HR", "/H");
                }
                else if (unit.IndexOf("/SEC") > -1)
                {
                    unit = unit.Replace("/SEC", "/S");
                }
                else if (unit.IndexOf("/YR") > -1)
                {
                    unit = unit.Replace("/YR", "/Y");
                }
                else if (unit.IndexOf("/MIN") > -1)
                {
                    unit = unit.Replace("/MIN", "/M");
                }
                else if (unit.IndexOf("/WK") > -1)
                {
                    unit = unit.Replace("/WK", "/W");
                }
                else if (unit.IndexOf("/DAY") > -1)
                {
                    unit = unit.Replace("/DAY", "/D");
                }
            }

            return unit;
        }

        /// <summary>
        /// Gives the "KJ/H" label and a factor. The factor is GetP2Value's result for one base heat
        /// unit into "KJ", divided by its result for one base time unit into "HR". If both base
        /// units are already KJ and HR, both conversions return 1 and the factor is 1.
        /// </summary>
        private static DoubleValue GetDefaultDutyUnit()
        {
            string basedUnitKey = GetBasedUnitKey(UnitClassEnum.Heat);
            string sepBasedUnitKey = GetBasedUnitKey(UnitClassEnum.Time);
            DoubleValue value = GetP2Value(UnitClassEnum.Heat, 1, basedUnitKey, "KJ");
            DoubleValue value1 = GetP2Value(UnitClassEnum.Time, 1, sepBasedUnitKey, "HR");
            return new DoubleValue() { Unit = "KJ/H", Value = value.Value / value1.Value };
        }

        /// <summary>
        /// Converts a TypeUnitValue and carries its Name onto the result. val must not be null,
        /// because its members are read directly.
        /// </summary>
        public static TypeUnitValue GetHysysValue(UnitClassEnum unitClass, TypeUnitValue val)
        {
            TypeUnitValue typeUnit = GetHysysValue(unitClass, val.Value, val.Unit, val.Type);
            typeUnit.Name = val.Name;
            return typeUnit;
        }

        /// <summary>
        /// Removes all spaces, then replaces a full time word with its short form. This happens
        /// only when the word ends the string and does not start it, so "KG/ HOUR" becomes "KG/H"
        /// but "/HOUR" alone is left as is. The patterns are upper-case, so the caller upper-cases
        /// the key first. At most one pattern can end a given string.
        /// </summary>
        private static string HandleUnitWithSlashTime(string unitSring)
        {
            unitSring = unitSring.Trim().Replace(" ", "");
            Dictionary<string, string> dicUnitInfo = new Dictionary<string, string>();
            dicUnitInfo.Add("/SECOND", "/S");
            dicUnitInfo.Add("/MINUTE", "/M");
            dicUnitInfo.Add("/HOUR", "/H");
            dicUnitInfo.Add("/DAY", "/D");
            dicUnitInfo.Add("/WEEK", "/W");
            dicUnitInfo.Add("/MONTH", "/MON");
            dicUnitInfo.Add("/YEAR", "/Y");

            foreach (var item in dicUnitInfo)
            {
                int indexOf = unitSring.IndexOf(item.Key);
                if (indexOf > 0 && (indexOf + item.Key.Length) == unitSring.Length)
                {
                    unitSring = unitSring.Substring(0, indexOf) + item.Value;
                    break;
                }
            }

            return unitSring;
        }

        /// <summary>
        /// Passes an empty basis, so a volume flow rate with a key goes through the basis probing.
        /// </summary>
        public static DoubleValue GetHysysValue(UnitClassEnum unitClass, double valueIn, string unitKey)
        {
            TypeUnitValue value = GetHysysValue(unitClass, valueIn, unitKey, string.Empty);
            return new DoubleValue(value.Unit, value.Value);
        }

        /// <summary>
        /// A null input returns null rather than throwing.
        /// </summary>
        public static DoubleValue GetHysysValue(UnitClassEnum unitClass, DoubleValue doubleValue)
        {
            if (doubleValue == null)
            {
                return null;
            }

            TypeUnitValue value = GetHysysValue(unitClass, doubleValue.Value, doubleValue.Unit, string.Empty);
            return new DoubleValue(value.Unit, value.Value);
        }

        /// <summary>
        /// Converts in two steps. The value is first converted as a volume flow rate on the "GV"
        /// basis. The resulting HYSYS key, upper-cased, and value are then converted again as a
        /// molar volume rate. If the first step yields an empty Unit, the second step resolves its
        /// own key from overrides or defaults.
        /// </summary>
        public static DoubleValue GetHysysActGasVRate(DoubleValue doubleValue)
        {
            if (doubleValue == null)
            {
                return null;
            }

            TypeUnitValue tempValue = GetHysysValue(UnitClassEnum.VolumeFlowRate, doubleValue.Value, doubleValue.Unit, "GV");
            return GetHysysValue(UnitClassEnum.MolarVolumeRate, new DoubleValue(tempValue.Unit.ToUpper(), tempValue.Value));
        }

        /// <summary>
        /// Returns null when either argument is missing. For the gas and liquid volume bases "G",
        /// "GV", "L" and "LV", the first result is run again as a mole flow, and only its value and
        /// unit are taken. Type stays the given basis.
        /// </summary>
        public static TypeUnitValue GetHysysStdGasVRate(DoubleValue doubleValue, string unitClassType)
        {
            if (doubleValue == null || string.IsNullOrEmpty(unitClassType))
            {
                return null;
            }

            TypeUnitValue retValue = GetHysysValue(UnitClassEnum.VolumeFlowRate, doubleValue.Value, doubleValue.Unit, unitClassType);
            if (unitClassType == "G" || unitClassType == "GV" || unitClassType == "L" || unitClassType == "LV")
            {
                DoubleValue tempValue = GetHysysValue(UnitClassEnum.MoleFlow, new DoubleValue(retValue.Unit.ToUpper(), retValue.Value));
                retValue.Value = tempValue.Value;
                retValue.Unit = tempValue.Unit;
            }

            return retValue;
        }

        /// <summary>
        /// After the mass-density conversion, the "API_60" key is reported as "API".
        /// </summary>
        public static DoubleValue GetHysysMassDensityValue(DoubleValue doubleValue)
        {
            if (doubleValue == null)
            {
                return null;
            }

            TypeUnitValue value = GetHysysValue(UnitClassEnum.MassDensity, doubleValue.Value, doubleValue.Unit, string.Empty);
            if (value.Unit == "API_60")
            {
                value.Unit = "API";
            }

            return new DoubleValue(value.Unit, value.Value);
        }

        /// <summary>
        /// Same as the single-value version: the array is converted and "API_60" is relabelled as
        /// "API".
        /// </summary>
        public static DoubleValues GetHysysMassDensityValues(DoubleValues doubleValues)
        {
            if (doubleValues == null)
            {
                return null;
            }

            DoubleValues value = GetHysysValues(UnitClassEnum.MassDensity, doubleValues.Values, doubleValues.Unit, string.Empty);
            if (value.Unit == "API_60")
            {
                value.Unit = "API";
            }

            return value;
        }

        /// <summary>
        /// Converts 1 to get a single factor and unit, then multiplies each element by that factor.
        /// With a factor of 3.6, the array [2, 5] becomes [7.2, 18]. A null or empty array gives an
        /// empty array, not null. If an exception reaches this method, the input array and key are
        /// returned unchanged.
        /// </summary>
        public static DoubleValues GetHysysValues(UnitClassEnum unitClass, double[] valueIn, string unitKey, string unitClassType)
        {
            DoubleValues doubleValues = new DoubleValues();

            try
            {
                TypeUnitValue value = GetHysysValue(unitClass, 1, unitKey, unitClassType);
                doubleValues.Unit = value.Unit;

                List<double> resultList = new List<double>();
                if (valueIn != null && valueIn.Length > 0)
                {
                    for (int i = 0; i < valueIn.Length; i++)
                    {
                        resultList.Add(valueIn[i] * value.Value);
                    }
                }

                doubleValues.Values = resultList.ToArray();
            }
            catch (Exception)
            {
                doubleValues.Values = valueIn;
                doubleValues.Unit = unitKey;
            }

            return doubleValues;
        }

        public static DoubleValues GetHysysValues(UnitClassEnum unitClass, double[] valueIn, string unitKey)
        {
            return GetHysysValues(unitClass, valueIn, unitKey, string.Empty);
        }

        public static DoubleValues GetHysysValues(UnitClassEnum unitClass, DoubleValues doubleValues)
        {
            if (doubleValues == null)
            {
                return null;
            }

            return GetHysysValues(unitClass, doubleValues.Values, doubleValues.Unit, string.Empty);
        }


        /// <summary>
        /// Converts 1 only to read the resulting HYSYS key.
        /// </summary>
        public static string GetHysysUnit(UnitClassEnum unitClass, string unitKey)
        {
            return GetHysysValue(unitClass, 1, unitKey).Unit;
        }

        /// <summary>
        /// Like the overload above, but with an explicit basis. For volume flow rates, an empty
        /// basis still goes through the basis probing.
        /// </summary>
        public static string GetHysysUnit(UnitClassEnum unitClass, string unitKey, string unitBasis)
        {
            return GetHysysValue(unitClass, 1, unitKey, unitBasis).Unit;
        }

        /// <summary>
        /// Returns the user's base unit for a class: the value of the first special define whose
        /// name starts with the first four characters of the class key, or else the table default's
        /// Symbol. Unlike the main lookup, define names are compared here without upper-casing.
        /// </summary>
        private static string GetBasedUnitKey(UnitClassEnum unitClass)
        {
            P2Title title = P2BaseObject.g_Map[Categories.Title] as P2Title;
            IList<StringValue> specialDefine = title.SpecialDefine;
            Dimensional defaultDimensional = title.DefaultDimensional;

            UnitType unitType;
            string tempKey;
            string retValue = string.Empty;

            tempKey = UOM.GetUnitClassKey(unitClass, string.Empty);
            unitType = UnitTypesData.GetUnitType(defaultDimensional, tempKey);

            foreach (StringValue specialDefineItem in specialDefine)
            {
                string priuintClass = string.Empty;
                if (tempKey.Length >= 4)
                {
                    priuintClass = tempKey.Substring(0, 4).ToUpper();
                }
                else
                {
                    priuintClass = tempKey.ToUpper();
                }
                if (specialDefineItem.Name.StartsWith(priuintClass))
                {
                    retValue = specialDefineItem.Value;
                    break;
                }
            }

            if (string.IsNullOrEmpty(retValue))
            {
                retValue = unitType.DefaultUnit.Symbol;
            }

            return retValue;
        }

        /// <summary>
        /// Looks up the unit type for a class with an empty basis in the title's default
        /// dimensional system.
        /// </summary>
        private static UnitType GetUnitTypeByClass(UnitClassEnum unitClass)
        {
            P2Title title = P2BaseObject.g_Map[Categories.Title] as P2Title;
            IList<StringValue> specialDefine = title.SpecialDefine;

            Dimensional defaultDimensional = title.DefaultDimensional;
            string retUnitString = string.Empty;
            UnitType unitType;
            string unitClassKey = UOM.GetUnitClassKey(unitClass, string.Empty);

            unitType = UnitTypesData.GetUnitType(defaultDimensional, unitClassKey);

            return unitType;
        }

        /// <summary>
        /// Builds a unit key from base units when none was given, and returns empty for classes not
        /// handled below.
        /// </summary>
        private static string GetDerivedKey(UnitClassEnum unitClass, string unitClassType)
        {
            string basedUnitKey = string.Empty;
            string sepBasedUnitKey = string.Empty;

            string derivedSepBasedUnitKey = string.Empty;

            switch (unitClass)
            {
                case UnitClassEnum.Area:
                    // A base length of "M" gives "M2".
                    return basedUnitKey = GetBasedUnitKey(UnitClassEnum.Length) + "2";
                // The time part is "MON" for months and otherwise the first letter of the base
                // time key, so "HR" gives "H". An empty time key throws here, and the caller's
                // catch turns that into a pass-through.
                case UnitClassEnum.VolumeFlowRate:
                    sepBasedUnitKey = GetBasedUnitKey(UnitClassEnum.Time);
                    if (sepBasedUnitKey.StartsWith("MON"))
                    {
                        //Month
                        sepBasedUnitKey = "MON";
                    }
                    else
                    {
                        sepBasedUnitKey = sepBasedUnitKey[0].ToString();
                    }
                    // On the mole basis the mass key gets a mole form: named tonne keys are mapped
                    // to their own forms, and any other key gets a trailing "M". "KG" with "HR"
                    // gives "KGM/H".
                    if (unitClassType == "M")
                    {
                        basedUnitKey = GetBasedUnitKey(UnitClassEnum.Mass);
                        if (basedUnitKey == "TONM")
                        {
                            basedUnitKey = "TMM";
                        }
                        else if (basedUnitKey == "KTONM")
                        {
                            basedUnitKey = "KTMM";
                        }
                        else if (basedUnitKey == "TON")
                        {
                            basedUnitKey = "TSM";
                        }
                        else if (basedUnitKey == "TONL")
                        {
                            basedUnitKey = "TLM";
                        }
                        else if (basedUnitKey == "G" || basedUnitKey == "GR")
                        {
                            basedUnitKey = "GM";
                        }
                        else
                        {
                            basedUnitKey = basedUnitKey + "M";
                        }

                        return basedUnitKey + "/" + sepBasedUnitKey;
                    }
                    else if (unitClassType == "WT" || unitClassType == "W")
                    {
                        basedUnitKey = GetBasedUnitKey(UnitClassEnum.Mass);
                        if (basedUnitKey == "TONM")
                        {
                            basedUnitKey = "TM";
                        }
                        else if (basedUnitKey == "KTONM")
                        {
                            basedUnitKey = "KTM";
                        }
                        else if (basedUnitKey == "TON")
                        {
                            basedUnitKey = "TS";
                        }
                        else if (basedUnitKey == "TONL")
                        {
                            basedUnitKey = "TL";
                        }
                        else if (basedUnitKey == "G" || basedUnitKey == "GR")
                        {
                            basedUnitKey = "G";
                        }

                        return basedUnitKey + "/" + sepBasedUnitKey;
                    }
                    else if (unitClassType == "LV" || unitClassType == "V")
                    {
                        basedUnitKey = GetBasedUnitKey(UnitClassEnum.Volume);
                        return basedUnitKey + "/" + sepBasedUnitKey;
                    }
                    else if (unitClassType == "GV" || unitClassType == "G")
                    {
                        basedUnitKey = GetBasedUnitKey(UnitClassEnum.StdGasVolume);
                        return basedUnitKey + "/" + sepBasedUnitKey;
                    }

                    // Any other basis falls through and returns empty.
                    break;
                case UnitClassEnum.MolarEnthalpy:
                    basedUnitKey = GetBasedUnitKey(UnitClassEnum.Heat);
                    derivedSepBasedUnitKey = GetBasedUnitKey(UnitClassEnum.Volume);
                    return basedUnitKey + "/" + derivedSepBasedUnitKey;
                // The duty key and the squared length are joined with no separator. A duty key
                // "KJ/H" and length "M" give "KJ/HM2".
                case UnitClassEnum.HeatTransferCoefficient:
                    basedUnitKey = GetBasedUnitKey(UnitClassEnum.Duty);
                    sepBasedUnitKey = GetBasedUnitKey(UnitClassEnum.Length) + "2";
                    return basedUnitKey + sepBasedUnitKey;
                // Picks the first cost unit key that contains the base heat, mass and temperature
                // keys, in the dictionary's enumeration order. If none matches, or any base key is
                // empty, the table default's Symbol is used.
                case UnitClassEnum.Cost:
                    basedUnitKey = GetBasedUnitKey(UnitClassEnum.Heat);
                    sepBasedUnitKey = GetBasedUnitKey(UnitClassEnum.Mass);
                    derivedSepBasedUnitKey = GetBasedUnitKey(UnitClassEnum.Temperature);
                    UnitType unitType = GetUnitTypeByClass(UnitClassEnum.Cost);
                    IDictionary<string, Unit> units = unitType.GetUnits();
                    string symbole = string.Empty;
                    foreach (KeyValuePair<string, Unit> unitItem in units)
                    {
                        if (!string.IsNullOrEmpty(basedUnitKey) && !string.IsNullOrEmpty(sepBasedUnitKey) && !string.IsNullOrEmpty(derivedSepBasedUnitKey))
                        {
                            if ((unitItem.Key.IndexOf(basedUnitKey) > -1) &&
                                (unitItem.Key.IndexOf(sepBasedUnitKey) > -1) &&
                                (unitItem.Key.IndexOf(derivedSepBasedUnitKey) > -1))
                            {
                                symbole = unitItem.Key;
                                break;
                            }
                        }
                    }
                    if (string.IsNullOrEmpty(symbole))
                    {
                        symbole = unitType.DefaultUnit.Symbol;
                    }
                    return symbole;
                default:
                    break;
            }

            return string.Empty;
        }

        /// <summary>
        /// Gives the "M/S" label and a factor. The factor is GetP2Value's result for one base
        /// length unit into "M", divided by its result for one base time unit into "SEC".
        /// </summary>
        private static DoubleValue GetDefultVelocity()
        {
            string basedUnitKey = GetBasedUnitKey(UnitClassEnum.Length);
            string sepBasedUnitKey = GetBasedUnitKey(UnitClassEnum.Time);
            DoubleValue value = GetP2Value(UnitClassEnum.Length, 1, basedUnitKey, "M");
            DoubleValue value1 = GetP2Value(UnitClassEnum.Time, 1, sepBasedUnitKey, "SEC");
            return new DoubleValue() { Unit = "M/S", Value = value.Value / value1.Value };
        }

        /// <summary>
        /// With isUA false, the coefficient key and area key are concatenated, each filled from the
        /// base units when empty, so "KJ/H" and "M2" give "KJ/HM2". With isUA true, the area key is
        /// ignored and only four duty keys map to per-degree keys. Any other duty key leaves the
        /// key empty and returns null.
        /// </summary>
        public static DoubleValue GetHysysUA(string heatTransferCoefficientKey, string areaKey, double value, bool isUA)
        {
            DoubleValue doubleValue = null;
            string unitKey = string.Empty;
            if (string.IsNullOrEmpty(heatTransferCoefficientKey))
            {
                heatTransferCoefficientKey = GetBasedUnitKey(UnitClassEnum.Duty);
            }

            if (!isUA)
            {
                if (string.IsNullOrEmpty(areaKey))
                {
                    areaKey = GetDerivedKey(UnitClassEnum.Area, string.Empty);
                }

                unitKey = heatTransferCoefficientKey + areaKey;
            }
            else
            {
                switch (heatTransferCoefficientKey)
                {
                    case "KW/MK":
                        unitKey = "KW/K";
                        break;
                    case "KC/H":
                        unitKey = "KC/HC";
                        break;
                    case "KJ/H":
                        unitKey = "KJ/HK";
                        break;
                    case "BTU/H":
                        unitKey = "BTU/HF";
                        break;
                    default:
                        break;
                }
            }

            if (!string.IsNullOrEmpty(unitKey))
            {
                doubleValue = GetHysysValue(UnitClassEnum.HeatTransferCoefficient, value, unitKey);
            }

            return doubleValue;
        }

        /// <summary>
        /// Returns the Symbol of the unit the core conversion resolves for an empty key. Depending
        /// on the title, that is the special-define unit, the derived unit or the default unit. It
        /// is empty when the resolved key is not in the table.
        /// </summary>
        public static string GetP2GlobalUnit(UnitClassEnum unitClass)
        {
            if (string.IsNullOrEmpty(unitClass.ToString()))
            {
                return string.Empty;
            }

            string p2RetrunKey;
            TypeUnitValue tempValue = GetHysysValue(unitClass, 1d, string.Empty, string.Empty, out p2RetrunKey);

            return p2RetrunKey;
        }

        /// <summary>
        /// Same as the overload above, with the given basis passed through, which matters for
        /// volume flow rates.
        /// </summary>
        public static string GetP2GlobalUnit(UnitClassEnum unitClass, string rateClassType)
        {
            if (string.IsNullOrEmpty(unitClass.ToString()))
            {
                return string.Empty;
            }

            string p2RetrunKey;
            TypeUnitValue tempValue = GetHysysValue(unitClass, 1d, string.Empty, rateClassType, out p2RetrunKey);

            return p2RetrunKey;
        }

        /// <summary>
        /// Converts val from one unit of a class to another. Both keys are mapped to HYSYS keys,
        /// and HYSYSUOMMap then gives each a coefficient and an offset. An empty target becomes the
        /// class's global unit. If a lookup fails, val is returned unchanged, labelled with the
        /// global unit. The result is labelled with targetUnit as given, not its HYSYS key.
        /// </summary>
        public static DoubleValue GetP2Value(UnitClassEnum unitClass, double val, string initialUnit, string targetUnit, string rateType)
        {
            if (string.IsNullOrEmpty(unitClass.ToString()))
            {
                return null;
            }

            string globalUnit = string.Empty;
            if (unitClass == UnitClassEnum.VolumeFlowRate)
            {
                globalUnit = GetP2GlobalUnit(unitClass, rateType);
            }
            else
            {
                globalUnit = GetP2GlobalUnit(unitClass);
            }

            if (string.IsNullOrEmpty(targetUnit))
            {
                targetUnit = GetP2GlobalUnit(unitClass, rateType);
            }

            TypeUnitValue initialTUV = GetHysysValue(unitClass, 1d, initialUnit, rateType);
            TypeUnitValue targetTUV = GetHysysValue(unitClass, 1d, targetUnit, rateType);

            if (initialTUV == null || targetTUV == null)
            {
                return new DoubleValue(globalUnit, val);
            }

            double intialOffset;
            double targetOffset;
            DoubleValue initialUOM = P2DataMapResult.HYSYSUOMMap.GetUnitCoefficient(unitClass, initialTUV.Unit, rateType, out intialOffset);
            DoubleValue targetUOM = P2DataMapResult.HYSYSUOMMap.GetUnitCoefficient(unitClass, targetTUV.Unit, rateType, out targetOffset);

            if (initialUOM == null || targetUOM == null)
            {
                return new DoubleValue(globalUnit, val);
            }

            DoubleValue targetTempValue = new DoubleValue();
            targetTempValue.Unit = targetUnit;

            // Temperature uses the map's own conversion, because a single coefficient and offset
            // pair is not used for it here.
            if ((int)unitClass == (int)UnitClassEnum.Temperature)
            {
                targetTempValue.Value = P2DataMapResult.HYSYSUOMMap.GetTempConvertedValue(val, initialTUV.Unit, targetTUV.Unit);
            }
            else
            {
                // Example: initial coefficient 1 and target coefficient 1000, both with offset 0,
                // turn 2 into 2000.
                targetTempValue.Value = ((val - intialOffset) * targetUOM.Value / initialUOM.Value) + targetOffset;
            }

            return targetTempValue;
        }

        /// <summary>
        /// Uses an empty rate type, so for a volume flow rate the global unit is resolved with an
        /// empty basis.
        /// </summary>
        public static DoubleValue GetP2Value(UnitClassEnum unitClass, double val, string initialUnit, string targetUnit)
        {
            return GetP2Value(unitClass, val, initialUnit, targetUnit, string.Empty);
        }

        /// <summary>
        /// Converts the input to the map's default "GV" volume flow unit. It then multiplies by the
        /// fixed factor 0.0422115 and labels the result "kgmole/s", whatever the default unit is.
        /// </summary>
        public static DoubleValue CovertGVToMV(DoubleValue valin)
        {
            string vol = P2DataMapResult.HYSYSUOMMap.GetDefault(UnitClassEnum.VolumeFlowRate, "GV").Unit;
            DoubleValue inputvalue = P2DataMapResult.HYSYSUOMMap.GetConvertedValue(UnitClassEnum.VolumeFlowRate, valin, vol, "GV");
            inputvalue = new DoubleValue("kgmole/s", inputvalue.Value * 0.0422115);
            return inputvalue;
        }

    }
}
