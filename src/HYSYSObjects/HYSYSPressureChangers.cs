using Common;

namespace HYSYSObjects
{
    /// <summary>
    /// A valve with an outlet pressure, outlet temperature or pressure drop.
    /// </summary>
    public class HYSYSValve : HYSYSUnitOperationBase
    {
        public DoubleValue ATTACHED_PRESSURE { get; set; }
        public DoubleValue ATTACHED_PRESSUREDROP { get; set; }
        public DoubleValue ATTACHED_Temperature { get; set; }
    }

    /// <summary>
    /// A pump: outlet pressure, pressure rise or pressure ratio, and efficiency in percent.
    /// </summary>
    public class HYSYSPump : HYSYSUnitOperationBase
    {
        public DoubleValue ATTACHED_PRESSURE { get; set; }
        public DoubleValue ATTACHED_PRESSUREDROP { get; set; }
        public double PRATIO { get; set; }
        public double AdiabaticEfficiency { get; set; }
    }

    /// <summary>
    /// A compressor: outlet conditions or work, efficiencies, speed and performance curves.
    /// </summary>
    public class HYSYSCompressor : HYSYSUnitOperationBase
    {
        public DoubleValue AttachedPressure { get; set; }
        public DoubleValue AttachedDP { get; set; }
        public double AttachedPRatio { get; set; }
        public DoubleValue AttachedTemperature { get; set; }

        /// <summary>
        /// The work of the compressor.
        /// </summary>
        public DoubleValue Duty { get; set; }

        public double AdiabaticEfficiency { get; set; }
        public double PolytropicEfficiency { get; set; }
        public double RPM { get; set; }

        /// <summary>
        /// Curve points: actual gas flows, heads and efficiencies at those flows; the efficiency
        /// kind as given in the input (adiabatic or polytropic).
        /// </summary>
        public DoubleValues CurveRate { get; set; }
        public DoubleValues CurveHead { get; set; }
        public DoubleValues CurveEfficiency { get; set; }
        public string CurveEfficiencyType { get; set; }
    }

    /// <summary>
    /// An expander: outlet pressure, pressure drop or ratio, work and efficiency.
    /// </summary>
    public class HYSYSExpander : HYSYSUnitOperationBase
    {
        public DoubleValue AttachedPressure { get; set; }
        public DoubleValue AttachedDP { get; set; }
        public double AttachedPRatio { get; set; }

        /// <summary>
        /// The work of the expander.
        /// </summary>
        public DoubleValue Duty { get; set; }

        public double AdiabaticEfficiency { get; set; }
    }
}
