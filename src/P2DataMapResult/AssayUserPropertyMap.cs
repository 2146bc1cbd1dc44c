using System.Collections.Generic;
using Common;

namespace P2DataMapResult
{
    /// <summary>
    /// How an assay property of the input goes to a HYSYS user property.
    /// </summary>
    public class AssayUserProperty
    {
        /// <summary>
        /// The HYSYS user property's name.
        /// </summary>
        public string HYSYSKey { get; set; }

        /// <summary>
        /// The input unit of values given without one; empty for the unit system's unit.
        /// </summary>
        public string DefaultUnit { get; set; }

        /// <summary>
        /// The name of the UnitClassEnum the values are converted in; empty for a value without
        /// unit.
        /// </summary>
        public string Qualifier { get; set; }
    }

    /// <summary>
    /// The assay properties that go to HYSYS user properties (Data/AssayUserProperties.txt).
    /// </summary>
    public static class P2ToHYSYSssayUserPropertyMap
    {
        private static IDictionary<string, AssayUserProperty> _Data;

        /// <summary>
        /// The properties by input keyword, in the file's order (callers take the first keyword an
        /// assay line starts with). Read on first use.
        /// </summary>
        public static IDictionary<string, AssayUserProperty> Data
        {
            get
            {
                if (_Data == null)
                {
                    // Entries are only added, so the dictionary keeps the file's order.
                    Dictionary<string, AssayUserProperty> data = new Dictionary<string, AssayUserProperty>();
                    foreach (string line in DataFile.ReadLines("AssayUserProperties.txt"))
                    {
                        string[] columns = DataFile.Columns(line, 4);
                        data.Add(columns[0], new AssayUserProperty
                        {
                            HYSYSKey = columns[1],
                            DefaultUnit = columns[2],
                            Qualifier = columns[3],
                        });
                    }
                    _Data = data;
                }
                return _Data;
            }
        }
    }
}
