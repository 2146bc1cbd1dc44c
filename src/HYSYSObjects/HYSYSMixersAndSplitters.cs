using Common;
using System.Collections.Generic;

namespace HYSYSObjects
{
    /// <summary>
    /// A mixer; a set outlet pressure or pressure drop is carried by a valve added on its outlet.
    /// </summary>
    public class HYSYSMixer : HYSYSUnitOperationBase
    {
        public DoubleValue ATTACHED_PRESSURE { get; set; }
        public DoubleValue ATTACHED_PRESSUREDROP { get; set; }

        /// <summary>
        /// True when a valve was inserted on the outlet to take the pressure setting.
        /// </summary>
        public bool OutletValveAdded { get; set; }
    }

    /// <summary>
    /// A tee splitting one feed into several products; its flow specifications are in LocalSpec.
    /// </summary>
    public class HYSYSSplitter : HYSYSUnitOperationBase
    {
        /// <summary>
        /// True when a valve was inserted on the inlet to take the pressure setting.
        /// </summary>
        public bool InletValveAdded { get; set; }
    }

    /// <summary>
    /// A component splitter (from a stream calculator): overhead and bottoms products with their
    /// conditions and specifications.
    /// </summary>
    public class HYSYSComponentSplitter : HYSYSUnitOperationBase
    {
        public List<string> OVHDStreams { get; set; }
        public List<string> BTMStreams { get; set; }
        public List<Specification> OVHDSpecs { get; set; }
        public List<Specification> BTMSSpecs { get; set; }
        public DoubleValue OVHDPressure { get; set; }
        public DoubleValue BTMSPressure { get; set; }
        public DoubleValue OVHDTemperature { get; set; }
        public DoubleValue BTMSTemperature { get; set; }
        public DoubleValue OVHDDP { get; set; }
        public DoubleValue BTMSDP { get; set; }
        public DoubleValue OVHDDT { get; set; }
        public DoubleValue BTMSDT { get; set; }
        public DoubleValue DUTY { get; set; }

        public HYSYSComponentSplitter()
        {
            OVHDStreams = new List<string>();
            BTMStreams = new List<string>();
        }

        /// <summary>
        /// The overhead and bottoms products count with OutletStreams.
        /// </summary>
        protected override void CollectStreams(List<string> inlets, List<string> outlets)
        {
            base.CollectStreams(inlets, outlets);
            AddStreams(outlets, OVHDStreams);
            AddStreams(outlets, BTMStreams);
        }
    }

    /// <summary>
    /// A stream cutter (from RESET): passes its feed on, transferring state on the given basis.
    /// </summary>
    public class HYSYSCutter : HYSYSUnitOperationBase
    {
        public TransferBasisEnum TransferBasis { get; set; }
    }
}
