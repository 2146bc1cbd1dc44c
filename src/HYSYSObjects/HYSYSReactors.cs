using Common;
using System.Collections.Generic;

namespace HYSYSObjects
{
    /// <summary>
    /// A reactor with vapour (V) and liquid (L) outlets and a reaction set; the input's other
    /// products (M, W, S) are kept by name for the helpers that make them.
    /// </summary>
    public class HYSYSPhaseReactor : HYSYSUnitOperationBase
    {
        public string V { get; set; }
        public string L { get; set; }
        public string M { get; set; }
        public string W { get; set; }
        public string S { get; set; }
        public HYSYSReactionSet ReactionSet { get; set; }
        public DoubleValue AttachedTemperature { get; set; }
        public DoubleValue AttachedPressure { get; set; }
        public DoubleValue DP { get; set; }
        public DoubleValue Duty { get; set; }

        /// <summary>
        /// The vapour and liquid outlets count with OutletStreams.
        /// </summary>
        protected override void CollectStreams(List<string> inlets, List<string> outlets)
        {
            base.CollectStreams(inlets, outlets);
            AddStreams(outlets, new[] { V, L });
        }
    }

    /// <summary>
    /// A conversion reactor.
    /// </summary>
    public class HYSYSConversionReactor : HYSYSPhaseReactor
    {
        /// <summary>
        /// Temperature change of the feed.
        /// </summary>
        public DoubleValue AttachedDTFEED { get; set; }
    }

    /// <summary>
    /// An equilibrium reactor.
    /// </summary>
    public class HYSYSEquilibriumReactor : HYSYSPhaseReactor
    {
        /// <summary>
        /// Temperature change of the feed.
        /// </summary>
        public DoubleValue AttachedDTFEED { get; set; }
    }

    /// <summary>
    /// A Gibbs reactor: a water (W) outlet besides vapour and liquid, inert components, and fixed
    /// component flows or fractions.
    /// </summary>
    public class HYSYSGibbsReactor : HYSYSPhaseReactor
    {
        public bool IsAdiabatic { get; set; }
        public int MaxIteration { get; set; }
        public double Tolerance { get; set; }

        /// <summary>
        /// Numbers (1-based, input order) of the components that do not react.
        /// </summary>
        public int[] InertComponents { get; set; }

        /// <summary>
        /// Fixed product flow by component number.
        /// </summary>
        public Dictionary<int, DoubleValue> CompFixedSpec { get; set; }

        /// <summary>
        /// Fraction of the feed left unreacted, by component number.
        /// </summary>
        public Dictionary<int, double> CompFracSpec { get; set; }

        public HYSYSGibbsReactor()
        {
            CompFixedSpec = new Dictionary<int, DoubleValue>();
            CompFracSpec = new Dictionary<int, double>();
        }

        /// <summary>
        /// The water outlet counts too.
        /// </summary>
        protected override void CollectStreams(List<string> inlets, List<string> outlets)
        {
            base.CollectStreams(inlets, outlets);
            AddStreams(outlets, new[] { W });
        }
    }

    /// <summary>
    /// A continuous stirred tank reactor with kinetic reactions.
    /// </summary>
    public class HYSYSCSTReactor : HYSYSUnitOperationBase
    {
        public string VapourOutlet { get; set; }
        public string LquidOutlet { get; set; }
        public string EnergyName { get; set; }
        public HYSYSReactionSet ReactionSet { get; set; }

        /// <summary>
        /// False only for a boiling (vapour and liquid) reactor.
        /// </summary>
        public bool IsSinglePhase { get; set; }

        public DoubleValue Volumn { get; set; }

        /// <summary>
        /// Fraction of the volume taken by liquid (0 to 1).
        /// </summary>
        public double LiquidVolumnPercent1 { get; set; }

        public DoubleValue DeltaPresure { get; set; }
        public DoubleValue ProductPressure { get; set; }
        public DoubleValue OutletStreamTemperature { get; set; }
        public DoubleValue Duty { get; set; }

        /// <summary>
        /// The vapour and liquid outlets count with OutletStreams.
        /// </summary>
        protected override void CollectStreams(List<string> inlets, List<string> outlets)
        {
            base.CollectStreams(inlets, outlets);
            AddStreams(outlets, new[] { VapourOutlet, LquidOutlet });
        }
    }

    /// <summary>
    /// A plug flow reactor with kinetic reactions: tube geometry and catalyst bed.
    /// </summary>
    public class HYSYSPlugFlowReactor : HYSYSUnitOperationBase
    {
        /// <summary>
        /// The reactor's one product stream.
        /// </summary>
        public string Product { get; set; }

        public string EnergyName { get; set; }
        public HYSYSReactionSet ReactionSet { get; set; }

        /// <summary>
        /// True when the bed pressure drop is calculated with the Ergun equation.
        /// </summary>
        public bool IsEngun { get; set; }

        public DoubleValue TubleLength { get; set; }
        public DoubleValue TubleDiameter { get; set; }
        public int NumberOfTubes { get; set; }
        public DoubleValue DeltaPresure { get; set; }
        public DoubleValue ProductPressure { get; set; }
        public DoubleValue OutletStreamTemperature { get; set; }
        public DoubleValue Duty { get; set; }
        public DoubleValue PackedBedVoidFraction { get; set; }
        public DoubleValue ParticleDiameter { get; set; }
        public DoubleValue ParticleSphericity { get; set; }

        /// <summary>
        /// The product counts with OutletStreams.
        /// </summary>
        protected override void CollectStreams(List<string> inlets, List<string> outlets)
        {
            base.CollectStreams(inlets, outlets);
            AddStreams(outlets, new[] { Product });
        }
    }
}
