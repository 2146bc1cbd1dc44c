/*
 * Turns a unit class, plus a rate basis for flow rates, into the key the unit table files that
 * class under. Only the flow class reads the basis; every other class has one fixed key. A class
 * with no case raises an ArgumentException instead of returning a fallback key.
 */
using System;

namespace Common
{
    /// <summary>
    /// The unit classes of the unit table (Data/Units.txt).
    /// </summary>
    public class UOM
    {
        /// <summary>
        /// The unit table's key of a class. A title's DIMENSION entry (TEMP=C, PRES=BAR, WT=KG,
        /// LIQV=M3...) applies to every class whose key starts with the entry's first four
        /// letters, so each key starts with the keyword that sets its unit: TEMPDIFF follows
        /// TEMP, PRESDROP follows PRES. The flow class picks its key by rateBasis: M (or none),
        /// WT/W, LV/V/L, GV/G.
        /// </summary>
        public static string GetUnitClassKey(UnitClassEnum unitClass, string rateBasis)
        {
            // Alias names such as DP, Delta_P or PRESSUREDROPHYSYS share PressureDrop's underlying
            // value, so they land on the same case and get the same key.
            switch (unitClass)
            {
                case UnitClassEnum.Temperature:
                // Cool duty shares the temperature key, so a TEMP entry in the title's DIMENSION
                // line sets its unit too.
                case UnitClassEnum.PvpCoolDuty:
                    return "TEMPERATURE";
                case UnitClassEnum.DeltaT:
                    return "TEMPDIFF";
                case UnitClassEnum.Pressure:
                    return "PRESSURE";
                case UnitClassEnum.PressureDrop:
                    return "PRESDROP";
                case UnitClassEnum.Mass:
                    return "WT";
                case UnitClassEnum.Time:
                    return "TIME";
                case UnitClassEnum.Length:
                    return "LENGTH";
                case UnitClassEnum.LengthClass:
                    return "FLENGTH";
                case UnitClassEnum.Area:
                    return "AREA";
                case UnitClassEnum.Volume:
                    return "LIQVOLUME";
                case UnitClassEnum.StdGasVolume:
                    return "VAPVOLUME";
                case UnitClassEnum.VolumeFlowRate:
                    // A null basis becomes empty, then it is trimmed and upper-cased before
                    // matching, so " wt " becomes "WT" and gives MASSFLOW.
                    switch ((rateBasis ?? string.Empty).Trim().ToUpper())
                    {
                        case "WT":
                        case "W":
                            return "MASSFLOW";
                        case "LV":
                        case "V":
                        case "L":
                            return "LVFLOW";
                        case "GV":
                        case "G":
                            return "GVFLOW";
                        // "M", an empty or null basis, and any basis not listed above, such as
                        // "X", all fall through to the mole flow key.
                        default:
                            return "MOLEFLOW";
                    }
                // The basis is ignored here, so a "WT" basis still gives LVFLOW, unlike
                // VolumeFlowRate.
                case UnitClassEnum.LiquidVolumeFlow:
                    return "LVFLOW";
                case UnitClassEnum.StdGasVolumeRate:
                    return "GVFLOW";
                case UnitClassEnum.MolarVolumeRate:
                    // The actual gas volume flow class gets its own key, separate from the
                    // standard gas flow key GVFLOW.
                    return "ACTVOLFLOW";
                case UnitClassEnum.Heat:
                    return "ENERGY";
                case UnitClassEnum.Work:
                    return "WORK";
                case UnitClassEnum.Duty:
                    return "DUTY";
                case UnitClassEnum.EnergyPerMole:
                    return "MOLARENERGY";
                case UnitClassEnum.MolarEnthalpy:
                    return "MOLARENTHALPY";
                case UnitClassEnum.Enthalpy:
                    return "ENTHALPY";
                case UnitClassEnum.HTC:
                    return "HTC";
                case UnitClassEnum.HeatTransferCoefficient:
                    return "UA";
                case UnitClassEnum.FOULING_FACTOR:
                    return "FOULING";
                case UnitClassEnum.CONDUCTIVITY:
                    return "CONDUCTIVITY";
                case UnitClassEnum.MassDensity:
                    return "XDENSITY";
                case UnitClassEnum.DNST:
                    return "LDENSITY";
                case UnitClassEnum.MolarVolume:
                    return "MOLARVOLUME";
                case UnitClassEnum.KinematicViscosity:
                    return "KVISCOSITY";
                case UnitClassEnum.DY_DIPOLEMOMENT:
                    return "DIPOLE";
                case UnitClassEnum.DY_RADIUSGYRATION:
                    return "RADIUS";
                case UnitClassEnum.Fraction:
                    return "FRACTION";
                // The Cost class holds heat capacity values, so it reads the SPECIFICHEAT entry of
                // the table.
                case UnitClassEnum.Cost:
                    return "SPECIFICHEAT";
                // Each named class has a case above, so only an integer cast to UnitClassEnum
                // outside the declared values reaches this throw.
                default:
                    throw new ArgumentException("No unit class key for " + unitClass);
            }
        }
    }
}
