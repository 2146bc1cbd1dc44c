using System;
using System.Collections.Generic;
using System.IO;
using Common;

namespace P2DataMapResult
{
    /// <summary>
    /// One unit of the input language and the HYSYS unit its values are given in.
    /// </summary>
    public class Unit
    {
        /// <summary>
        /// The input's symbol, upper case (the key of <see cref="UnitType.Units"/>).
        /// </summary>
        public string Symbol { get; set; }

        /// <summary>
        /// The HYSYS unit text; empty for a dimensionless value.
        /// </summary>
        public string HYSYSKey { get; set; }

        /// <summary>
        /// value in Symbol * HYSYSMutiCoef = value in HYSYSKey.
        /// </summary>
        public double HYSYSMutiCoef { get; set; }
    }

    /// <summary>
    /// The units of one unit class as seen from one unit system: the class's units and that
    /// system's default unit.
    /// </summary>
    public class UnitType
    {
        internal UnitType(string quantity, Unit defaultUnit, IDictionary<string, Unit> units)
        {
            Quantity = quantity;
            DefaultUnit = defaultUnit;
            Units = units;
        }

        /// <summary>
        /// The quantity table of Data/HYSYSUnits.txt that holds the class's HYSYS units.
        /// </summary>
        internal string Quantity { get; private set; }

        public Unit DefaultUnit { get; private set; }

        /// <summary>
        /// The class's units by input symbol; the lookup ignores case.
        /// </summary>
        public IDictionary<string, Unit> Units { get; private set; }

        /// <summary>
        /// The unit of the symbol; throws KeyNotFoundException when the class has no such unit.
        /// </summary>
        public Unit Get(string key)
        {
            Unit unit;
            if (key == null || !Units.TryGetValue(key, out unit))
            {
                throw new KeyNotFoundException(string.Format("Unit \"{0}\" is not in the unit table.", key));
            }
            return unit;
        }

        public IDictionary<string, Unit> GetUnits()
        {
            return Units;
        }
    }

    /// <summary>
    /// The unit table (Data/Units.txt): every unit class by its key (UOM.GetUnitClassKey).
    /// </summary>
    public class UnitTypes
    {
        // Per class key, its UnitType in each unit system, indexed by the Dimensional value.
        private readonly Dictionary<string, UnitType[]> _Types = new Dictionary<string, UnitType[]>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The class's units with the default unit of the unit system (USUNITS and FPS being
        /// English); throws KeyNotFoundException for an unknown class key.
        /// </summary>
        public UnitType GetUnitType(Dimensional dimensional, string classKey)
        {
            UnitType[] types;
            if (classKey == null || !_Types.TryGetValue(classKey, out types))
            {
                throw new KeyNotFoundException(string.Format("Unit class \"{0}\" is not in the unit table.", classKey));
            }
            if (dimensional == Dimensional.USUNITS || dimensional == Dimensional.FPS)
            {
                dimensional = Dimensional.d_ENGLISH;
            }
            return types[(int)dimensional];
        }

        /// <summary>
        /// Reads Data/Units.txt: "CLASS key quantity ENGLISH=u METRIC=u SI=u" starts a class, each
        /// following line is "symbol HYSYSunit [factor]" ("-" for an empty HYSYS unit).
        /// </summary>
        internal static UnitTypes Load(string fileName)
        {
            UnitTypes table = new UnitTypes();
            string key = null;
            string quantity = null;
            string[] defaults = null;
            Dictionary<string, Unit> units = null;
            foreach (string line in DataFile.ReadLines(fileName))
            {
                string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (words[0] == "CLASS")
                {
                    table.Add(fileName, key, quantity, defaults, units);
                    key = words[1];
                    quantity = words[2];
                    defaults = new string[3];
                    for (int i = 3; i < words.Length; i++)
                    {
                        string[] pair = words[i].Split('=');
                        defaults[(int)ParseSystem(pair[0], line)] = pair[1];
                    }
                    units = new Dictionary<string, Unit>(StringComparer.OrdinalIgnoreCase);
                }
                else if (units == null || words.Length < 2)
                {
                    throw new InvalidDataException(fileName + ": unexpected line \"" + line + "\"");
                }
                else
                {
                    units.Add(words[0], new Unit
                    {
                        Symbol = words[0],
                        HYSYSKey = words[1] == "-" ? string.Empty : words[1],
                        HYSYSMutiCoef = words.Length > 2 ? DataFile.ParseNumber(words[2]) : 1d,
                    });
                }
            }
            table.Add(fileName, key, quantity, defaults, units);
            return table;
        }

        private void Add(string fileName, string key, string quantity, string[] defaults, Dictionary<string, Unit> units)
        {
            if (key == null)
            {
                return;
            }
            UnitType[] types = new UnitType[defaults.Length];
            for (int i = 0; i < defaults.Length; i++)
            {
                Unit defaultUnit;
                if (defaults[i] == null || !units.TryGetValue(defaults[i], out defaultUnit))
                {
                    throw new InvalidDataException(fileName + ": class " + key + " lacks a default unit of a unit system");
                }
                types[i] = new UnitType(quantity, defaultUnit, units);
            }
            _Types.Add(key, types);
        }

        private static Dimensional ParseSystem(string name, string line)
        {
            switch (name)
            {
                case "ENGLISH":
                    return Dimensional.d_ENGLISH;
                case "METRIC":
                    return Dimensional.d_METRIC;
                case "SI":
                    return Dimensional.d_SI;
                default:
                    throw new InvalidDataException("Unknown unit system in \"" + line + "\"");
            }
        }
    }

    /// <summary>
    /// Loads the unit table.
    /// </summary>
    public static class P2DataMapResultInputer
    {
        private static UnitTypes _UnitTypes;

        /// <summary>
        /// The unit table, read from Data/Units.txt on the first call and shared afterwards.
        /// </summary>
        public static UnitTypes LoadP2DataMapResult()
        {
            if (_UnitTypes == null)
            {
                _UnitTypes = UnitTypes.Load("Units.txt");
            }
            return _UnitTypes;
        }
    }
}
