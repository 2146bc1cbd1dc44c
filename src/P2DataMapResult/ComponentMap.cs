using System;
using System.Collections.Generic;
using Common;

namespace P2DataMapResult
{
    /// <summary>
    /// The names of a library component in HYSYS: MenuName is the name HYSYS knows it by,
    /// PrintName the name streams show. Both are empty for a component HYSYS lacks.
    /// </summary>
    public class HYSYSComponentName
    {
        public string MenuName { get; set; }

        public string PrintName { get; set; }
    }

    /// <summary>
    /// The name of a library component in Aspen Plus.
    /// </summary>
    public class AspenComponentName
    {
        public string Name { get; set; }
    }

    /// <summary>
    /// One entry of the component table: the HYSYS and Aspen Plus names and the CAS number of a
    /// library component of the input.
    /// </summary>
    public class P2Component
    {
        public HYSYSComponentName HYSYSComponent { get; set; }

        public string CASNumber { get; set; }

        public AspenComponentName AspenComponent { get; set; }
    }

    /// <summary>
    /// The component table (Data/Components.txt), by the input's library name.
    /// </summary>
    public class P2ComponentMap
    {
        private readonly Dictionary<string, P2Component> _Components = new Dictionary<string, P2Component>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The entry of the library name (case ignored), or null when the table lacks it.
        /// </summary>
        public P2Component GetP2Component(string name)
        {
            P2Component component;
            if (name == null || !_Components.TryGetValue(name.Trim(), out component))
            {
                return null;
            }
            return component;
        }

        /// <summary>
        /// Reads lines "input name | HYSYS menu name | HYSYS print name | CAS number | Aspen Plus
        /// name" ("-" for an empty column).
        /// </summary>
        internal static P2ComponentMap Load(string fileName)
        {
            P2ComponentMap map = new P2ComponentMap();
            foreach (string line in DataFile.ReadLines(fileName))
            {
                string[] columns = DataFile.Columns(line, 5);
                map._Components.Add(columns[0], new P2Component
                {
                    HYSYSComponent = new HYSYSComponentName { MenuName = columns[1], PrintName = columns[2] },
                    CASNumber = columns[3],
                    AspenComponent = new AspenComponentName { Name = columns[4] },
                });
            }
            return map;
        }
    }

    /// <summary>
    /// Loads the component table.
    /// </summary>
    public static class P2MapInputer
    {
        private static P2ComponentMap _Map;

        /// <summary>
        /// The component table, read from Data/Components.txt on the first call and shared
        /// afterwards.
        /// </summary>
        public static P2ComponentMap LoadCompMap()
        {
            if (_Map == null)
            {
                _Map = P2ComponentMap.Load("Components.txt");
            }
            return _Map;
        }
    }
}
