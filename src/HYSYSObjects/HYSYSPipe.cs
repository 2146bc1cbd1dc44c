using Common;
using System.Collections.Generic;

namespace HYSYSObjects
{
    /// <summary>
    /// A pipe segment: geometry, heat transfer and pressure drop settings.
    /// </summary>
    public class HYSYSPipe : HYSYSUnitOperationBase
    {
        public DoubleValue DIAMETER { get; set; }

        /// <summary>
        /// Nominal pipe size and schedule: the size mapped to the schedule number.
        /// </summary>
        public Dictionary<DoubleValue, int> NPS { get; set; }

        public DoubleValue LENGTH { get; set; }
        public int SEGMENTSCOUNT { get; set; }
        public DoubleValue ELEVATION { get; set; }
        public DoubleValue ROUGHNESS { get; set; }
        public DoubleValue DUTY { get; set; }
        public bool ISOTHERMAL { get; set; }
        public DoubleValue HTC { get; set; }
        public DoubleValue TAMB { get; set; }

        /// <summary>
        /// True for the Beggs and Brill pressure drop correlation.
        /// </summary>
        public bool BBDPCORR { get; set; }

        /// <summary>
        /// True when the acceleration term counts in the pressure drop.
        /// </summary>
        public bool ACCEL { get; set; }

        /// <summary>
        /// True when the pipe has the fixed pressure drop DP instead of a calculated one.
        /// </summary>
        public bool UseDP { get; set; }

        public DoubleValue DP { get; set; }
    }
}
