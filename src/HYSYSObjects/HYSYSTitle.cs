using System.Collections.Generic;
using Common;

namespace HYSYSObjects
{
    /// <summary>
    /// The title of the case: the unit system and its per-class overrides.
    /// </summary>
    public class HYSYSTitle : HYSYSBaseObject
    {
        /// <summary>
        /// The DIMENSION unit system as written (ENGLISH, METRIC, SI...).
        /// </summary>
        public string Dimension { get; set; }

        /// <summary>
        /// Per-class unit overrides of the DIMENSION line, e.g. Name "TEMP", Value "C".
        /// </summary>
        public List<StringValue> SpecialDefine { get; set; }
    }
}
