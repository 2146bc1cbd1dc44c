using Common;
using System.Collections.Generic;

namespace HYSYSObjects
{
    /// <summary>
    /// Kind of separator. The upper-case and the other spellings name the same kinds; a
    /// three-outlet separator is a three-phase one (vapour, light and heavy liquid).
    /// </summary>
    public enum HYSYSSeparatorType
    {
        TwoPhase,
        TWO_PHASE = TwoPhase,
        ThreePhase,
        THREE_PHASE = ThreePhase,
        ThreeOutlet = ThreePhase
    }

    /// <summary>
    /// A flash drum: a two- or three-phase separator with its outlet conditions.
    /// </summary>
    public class HYSYSSeparator : HYSYSUnitOperationBase
    {
        /// <summary>
        /// Carry-over of one phase into another outlet.
        /// </summary>
        public class HYSYSEntrainment
        {
            public string FROM { get; set; }
            public string TO { get; set; }
            public double FRACTION { get; set; }
            public TypeUnitValue RATE { get; set; }
        }

        public HYSYSSeparatorType SeparatorType { get; set; }
        public string VapourOutletStream { get; set; }
        public string LiquidOutletStream { get; set; }
        public string HeavyLiquidtStream { get; set; }
        public string EnergyStream { get; set; }

        /// <summary>
        /// True when the mixed product is rebuilt by a mixer from the vapour and liquid outlets.
        /// </summary>
        public bool HasMixedProduct { get; set; }

        public bool IsAdiabatic { get; set; }
        public bool IsIsothermal { get; set; }
        public bool IsDew { get; set; }
        public bool IsBubble { get; set; }
        public bool HasSpec { get; set; }
        public DoubleValue Duty { get; set; }
        public DoubleValue OutLetStreamTemp { get; set; }
        public DoubleValue OutletStreamPressure { get; set; }
        public DoubleValue InletDeltaPressure { get; set; }

        /// <summary>
        /// The flash's controller-type specification, if any.
        /// </summary>
        public Specification SPEC { get; set; }

        /// <summary>
        /// Null until the first entrainment is added.
        /// </summary>
        public List<HYSYSEntrainment> Entrainments { get; set; }

        /// <summary>
        /// The vapour, liquid and heavy liquid outlets count with OutletStreams.
        /// </summary>
        protected override void CollectStreams(List<string> inlets, List<string> outlets)
        {
            base.CollectStreams(inlets, outlets);
            AddStreams(outlets, new[] { VapourOutletStream, LiquidOutletStream, HeavyLiquidtStream });
        }
    }
}
