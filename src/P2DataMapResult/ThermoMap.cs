using System;
using System.Collections.Generic;
using Common;
using System.IO;

namespace P2DataMapResult
{
    /// <summary>
    /// The thermodynamic methods of the input and their HYSYS fluid packages
    /// (Data/ThermoMethods.txt).
    /// </summary>
    public static class P2ToHYSYSThomoMap
    {
        // Per statement key (SYSTEM, KVALUE), the HYSYS fluid package of each EOS method.
        private static readonly Dictionary<string, Dictionary<string, string>> _Packages =
            new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);

        static P2ToHYSYSThomoMap()
        {
            HYSYSActivityProperties = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            ActivityProperties = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            EnthalpyThermoList = new List<string>();
            DensityThermoList = new List<string>();

            foreach (string line in DataFile.ReadLines("ThermoMethods.txt"))
            {
                string[] columns = DataFile.Columns(line, 6);
                string method = columns[0];
                if (columns[1] == "EOS")
                {
                    foreach (string key in columns[2].Split(','))
                    {
                        Dictionary<string, string> packages;
                        if (!_Packages.TryGetValue(key.Trim(), out packages))
                        {
                            packages = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                            _Packages.Add(key.Trim(), packages);
                        }
                        packages.Add(method, columns[3]);
                    }
                }
                else if (columns[1] == "ACTIVITY")
                {
                    ActivityProperties.Add(method, columns[4]);
                    if (columns[3].Length > 0)
                    {
                        HYSYSActivityProperties.Add(method, columns[3]);
                    }
                }
                else
                {
                    throw new InvalidDataException("ThermoMethods.txt: unknown kind in \"" + line + "\"");
                }

                foreach (string setting in columns[5].Split(','))
                {
                    if (setting.Trim() == "LK")
                    {
                        EnthalpyThermoList.Add(method);
                    }
                    else if (setting.Trim() == "RACKETT")
                    {
                        DensityThermoList.Add(method);
                    }
                }
            }
        }

        /// <summary>
        /// The liquid-activity methods that HYSYS has a model of: input method to HYSYS model
        /// (UNIFAC is then told apart as UNIFAC VLE or LLE by the caller).
        /// </summary>
        public static IDictionary<string, string> HYSYSActivityProperties { get; private set; }

        /// <summary>
        /// Every liquid-activity method of the input, to the Aspen Plus property method its
        /// statements are run with (empty when there is none).
        /// </summary>
        public static IDictionary<string, string> ActivityProperties { get; private set; }

        /// <summary>
        /// The methods whose fluid package keeps an ENTHALPY=LK setting.
        /// </summary>
        public static IList<string> EnthalpyThermoList { get; private set; }

        /// <summary>
        /// The methods whose fluid package keeps a DENSITY=RACKETT setting.
        /// </summary>
        public static IList<string> DensityThermoList { get; private set; }

        /// <summary>
        /// The HYSYS fluid package of an equation-of-state or K-value method given under the key
        /// ("SYSTEM" or "KVALUE"); empty when there is none, as for the liquid-activity methods.
        /// </summary>
        public static string GetHysysPropertyKey(string key, string method)
        {
            Dictionary<string, string> packages;
            string package;
            if (key == null || method == null || !_Packages.TryGetValue(key, out packages)
                || !packages.TryGetValue(method.Trim(), out package))
            {
                return string.Empty;
            }
            return package;
        }
    }
}
