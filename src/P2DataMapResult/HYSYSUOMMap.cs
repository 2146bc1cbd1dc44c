using System;
using System.Collections.Generic;
using System.IO;
using Common;

namespace P2DataMapResult
{
    /// <summary>
    /// Conversions between two HYSYS units of one class (Data/HYSYSUnits.txt). Each HYSYS unit has
    /// a coefficient and an offset against its quantity's base unit:
    /// value in unit = value in base unit * coefficient + offset.
    /// </summary>
    public static class HYSYSUOMMap
    {
        private class Quantity
        {
            public string BaseUnit;
            public Dictionary<string, double[]> Units = new Dictionary<string, double[]>();
        }

        private static Dictionary<string, Quantity> _Quantities;

        /// <summary>
        /// The coefficient of the HYSYS unit against the base unit of the class's quantity, as a
        /// DoubleValue (Unit = the HYSYS unit), and its offset; null (offset 0) when the class has
        /// no such HYSYS unit. rateType picks the flow basis of the flow class (M, WT, LV, GV).
        /// </summary>
        public static DoubleValue GetUnitCoefficient(UnitClassEnum unitClass, string hysysUnit, string rateType, out double offset)
        {
            offset = 0d;
            double[] coefficient = Find(GetQuantity(unitClass, rateType), hysysUnit);
            if (coefficient == null)
            {
                return null;
            }
            offset = coefficient[1];
            return new DoubleValue(hysysUnit, coefficient[0]);
        }

        /// <summary>
        /// The value, given in a HYSYS unit of the class, in the target HYSYS unit; null when the
        /// value is null or either unit is not a unit of the class.
        /// </summary>
        public static DoubleValue GetConvertedValue(UnitClassEnum unitClass, DoubleValue value, string targetUnit)
        {
            return GetConvertedValue(unitClass, value, targetUnit, string.Empty);
        }

        /// <summary>
        /// As GetConvertedValue(unitClass, value, targetUnit), the flow class on the given basis.
        /// </summary>
        public static DoubleValue GetConvertedValue(UnitClassEnum unitClass, DoubleValue value, string targetUnit, string basis)
        {
            if (value == null)
            {
                return null;
            }
            Quantity quantity = GetQuantity(unitClass, basis);
            double[] from = Find(quantity, value.Unit);
            double[] to = Find(quantity, targetUnit);
            if (from == null || to == null)
            {
                return null;
            }
            return new DoubleValue(targetUnit, Convert(value.Value, from, to));
        }

        /// <summary>
        /// The base unit of the class's quantity (for the flow class, of the basis), with its
        /// coefficient 1 as the value.
        /// </summary>
        public static DoubleValue GetDefault(UnitClassEnum unitClass, string basis)
        {
            return new DoubleValue(GetQuantity(unitClass, basis).BaseUnit, 1d);
        }

        /// <summary>
        /// The temperature in the HYSYS unit fromUnit (C, K, F, R) converted to toUnit; throws
        /// ArgumentException for an unknown unit.
        /// </summary>
        public static double GetTempConvertedValue(double value, string fromUnit, string toUnit)
        {
            Quantity temperature = GetQuantity(UnitClassEnum.Temperature, string.Empty);
            double[] from = Find(temperature, fromUnit);
            double[] to = Find(temperature, toUnit);
            if (from == null || to == null)
            {
                throw new ArgumentException(string.Format("Unknown temperature unit \"{0}\" or \"{1}\".", fromUnit, toUnit));
            }
            return Convert(value, from, to);
        }

        private static double Convert(double value, double[] from, double[] to)
        {
            return (value - from[1]) / from[0] * to[0] + to[1];
        }

        private static Quantity GetQuantity(UnitClassEnum unitClass, string basis)
        {
            if (_Quantities == null)
            {
                _Quantities = Load("HYSYSUnits.txt");
            }
            string classKey = UOM.GetUnitClassKey(unitClass, basis);
            // A class has the same quantity in every unit system.
            string name = P2DataMapResultInputer.LoadP2DataMapResult().GetUnitType(Dimensional.d_SI, classKey).Quantity;
            Quantity quantity;
            if (!_Quantities.TryGetValue(name, out quantity))
            {
                throw new KeyNotFoundException("No HYSYS unit table \"" + name + "\" for unit class " + classKey);
            }
            return quantity;
        }

        /// <summary>
        /// The unit's coefficient and offset; the exact spelling first, then ignoring case (the
        /// callers sometimes pass HYSYS units upper-cased).
        /// </summary>
        private static double[] Find(Quantity quantity, string unit)
        {
            if (unit == null)
            {
                return null;
            }
            double[] coefficient;
            if (quantity.Units.TryGetValue(unit, out coefficient))
            {
                return coefficient;
            }
            foreach (KeyValuePair<string, double[]> entry in quantity.Units)
            {
                if (string.Equals(entry.Key, unit, StringComparison.OrdinalIgnoreCase))
                {
                    return entry.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// Reads "QUANTITY name baseunit" headers, each followed by "unit coefficient [offset]"
        /// lines ("-" for the empty unit of dimensionless values).
        /// </summary>
        private static Dictionary<string, Quantity> Load(string fileName)
        {
            Dictionary<string, Quantity> quantities = new Dictionary<string, Quantity>();
            Quantity current = null;
            foreach (string line in DataFile.ReadLines(fileName))
            {
                string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (words[0] == "QUANTITY")
                {
                    current = new Quantity { BaseUnit = words[2] == "-" ? string.Empty : words[2] };
                    quantities.Add(words[1], current);
                }
                else if (current == null || words.Length < 2)
                {
                    throw new InvalidDataException(fileName + ": unexpected line \"" + line + "\"");
                }
                else
                {
                    current.Units.Add(words[0] == "-" ? string.Empty : words[0], new[]
                    {
                        DataFile.ParseNumber(words[1]),
                        words.Length > 2 ? DataFile.ParseNumber(words[2]) : 0d,
                    });
                }
            }
            return quantities;
        }
    }
}
