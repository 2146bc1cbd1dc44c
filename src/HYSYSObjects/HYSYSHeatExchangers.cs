using Common;
using System.Collections.Generic;

namespace HYSYSObjects
{
    /// <summary>
    /// Kind of heat exchanger. Condenser (a cooler: hot side only) comes first, so it is the kind
    /// of an exchanger whose kind is not set, e.g. a compressor's after-cooler. Heater, HEATER and
    /// OtherSide have the cold side only; Exchanger (simple) and CombinedSTHX (rigorous shell and
    /// tube) have both sides.
    /// </summary>
    public enum HysysHeatExchangerType
    {
        Condenser,
        Heater,
        HEATER = Heater,
        OtherSide,
        Exchanger,
        CombinedSTHX
    }

    /// <summary>
    /// A heater, cooler or two-sided (simple or shell-and-tube) heat exchanger.
    /// </summary>
    public class HYSYSHeatExchanger : HYSYSUnitOperationBase
    {
        public HysysHeatExchangerType ExchangerType { get; set; }

        public List<string> HotSideInletStreams { get; set; }
        public List<string> HotSideOutletStreams { get; set; }
        public List<string> ColdSideInletStreams { get; set; }
        public List<string> ColdSideOutletStreams { get; set; }
        public string HotSideMethod { get; set; }
        public string ColdSideMethod { get; set; }

        #region Operation (simple exchanger)
        public DoubleValue Duty { get; set; }
        public DoubleValue HotSideOutletTemperature { get; set; }
        public DoubleValue ColdSideOutletTemperature { get; set; }
        public DoubleValue ColdSideOutletPressure { get; set; }
        public DoubleValue HotSideDeltaPressure { get; set; }
        public DoubleValue ColdSideDeltaPressure { get; set; }
        public DoubleValue HLFRAC { get; set; }
        public DoubleValue CLFRAC { get; set; }
        public DoubleValue HOCI { get; set; }
        public DoubleValue HICO { get; set; }
        public DoubleValue HOCO { get; set; }
        public DoubleValue MITA { get; set; }
        public DoubleValue HDTBB { get; set; }
        public DoubleValue CDTBB { get; set; }
        public DoubleValue HDTAD { get; set; }
        public DoubleValue CDTAD { get; set; }
        public DoubleValue OverallUA { get; set; }
        public DoubleValue FTFactor { get; set; }
        public DoubleValue Tolerance { get; set; }
        public string FlowDirection { get; set; }
        public int ShellPasses { get; set; }
        public int TubePasses { get; set; }
        public QualifierValue ZONES { get; set; }
        public UtilityType UTILITYTYPE { get; set; }
        public string PLOT { get; set; }

        /// <summary>
        /// Number of points of the heating curve asked for this exchanger.
        /// </summary>
        public int HcurvePlotPoint { get; set; }
        #endregion

        #region Rigorous shell and tube
        /// <summary>
        /// True for an exchanger converted from a rigorous (shell and tube) exchanger.
        /// </summary>
        public bool MapForHXRIG { get; set; }

        public bool bHotSideIsTube { get; set; }
        public string TEMAType { get; set; }
        public string ExchangerOrientation { get; set; }
        public TubeDiameterCalEnum CalculateTube { get; set; }

        public DoubleValue TubeLength { get; set; }
        public DoubleValue TubeOD { get; set; }
        public DoubleValue TubeID { get; set; }
        public DoubleValue TubeThickness { get; set; }
        public int TubeNumberPerShell { get; set; }
        public TubeLayoutEnum TubeLayout { get; set; }
        public DoubleValue TubePitch { get; set; }
        public DoubleValue TubeMaterialDensity { get; set; }
        public DoubleValue TubeMaterialConductivity { get; set; }
        public DoubleValue TubeFoul { get; set; }
        public DoubleValue TubesideFilmCoeff { get; set; }
        public DoubleValue TubeAbsoluteRoughness { get; set; }
        public DoubleValue TSDPSHELL { get; set; }
        public DoubleValue TSDPUNIT { get; set; }
        public DoubleValue TSNozzleInsideDiameter { get; set; }
        public DoubleValue TSNozzleOutsideDiameter { get; set; }

        public bool bLowFinTube { get; set; }
        public int FinNumber { get; set; }
        public DoubleValue FinHeight { get; set; }
        public DoubleValue FinThickness { get; set; }
        public DoubleValue FinRootDiameter { get; set; }

        public DoubleValue ShellInnerDiameter { get; set; }
        public int ShellInSeries { get; set; }
        public int ShellInParallel { get; set; }
        public DoubleValue ShellFouling { get; set; }
        public DoubleValue ShellsideFilmCoeff { get; set; }
        public DoubleValue SSDPSHELL { get; set; }
        public DoubleValue SSDPUNIT { get; set; }
        public DoubleValue ShellNozzleInnerDiameter { get; set; }
        public DoubleValue ShellNozzleOuterDiameter { get; set; }
        public string ShellBaffleType { get; set; }
        public DoubleValue ShellBaffleCut { get; set; }
        public DoubleValue ShellBaffleThickness { get; set; }
        public DoubleValue ShellBaffleSpacing { get; set; }
        public DoubleValue ShellBaffleInSpacing { get; set; }
        public DoubleValue ShellBaffleOutSpacing { get; set; }
        public bool NoTubeInWindow { get; set; }
        #endregion

        public HYSYSHeatExchanger()
        {
            HotSideInletStreams = new List<string>();
            HotSideOutletStreams = new List<string>();
            ColdSideInletStreams = new List<string>();
            ColdSideOutletStreams = new List<string>();
        }

        /// <summary>
        /// Copies InletStreams and OutletStreams onto the one side of a one-sided exchanger: the
        /// hot side of a Condenser (cooler), the cold side of a heater (Heater, HEATER,
        /// OtherSide). The side lists are replaced. A two-sided exchanger is left as it is,
        /// because its general lists do not tell the sides apart.
        /// </summary>
        public void LoadStreams()
        {
            switch (ExchangerType)
            {
                case HysysHeatExchangerType.Condenser:
                    Replace(HotSideInletStreams, InletStreams);
                    Replace(HotSideOutletStreams, OutletStreams);
                    break;
                case HysysHeatExchangerType.Heater:
                case HysysHeatExchangerType.OtherSide:
                    Replace(ColdSideInletStreams, InletStreams);
                    Replace(ColdSideOutletStreams, OutletStreams);
                    break;
            }
        }

        /// <summary>
        /// Rebuilds InletStreams and OutletStreams from the side lists, hot side first.
        /// </summary>
        public void SetInletAndOutletStreams()
        {
            InletStreams.Clear();
            InletStreams.AddRange(HotSideInletStreams);
            InletStreams.AddRange(ColdSideInletStreams);
            OutletStreams.Clear();
            OutletStreams.AddRange(HotSideOutletStreams);
            OutletStreams.AddRange(ColdSideOutletStreams);
        }

        /// <summary>
        /// The side lists count with the general lists (a heater built on a unit's streams fills
        /// only its cold side).
        /// </summary>
        protected override void CollectStreams(List<string> inlets, List<string> outlets)
        {
            base.CollectStreams(inlets, outlets);
            AddStreams(inlets, HotSideInletStreams);
            AddStreams(inlets, ColdSideInletStreams);
            AddStreams(outlets, HotSideOutletStreams);
            AddStreams(outlets, ColdSideOutletStreams);
        }

        private static void Replace(List<string> target, List<string> source)
        {
            target.Clear();
            target.AddRange(source);
        }
    }

    /// <summary>
    /// An air cooler. Only the tube side is a process side; the air-side streams of the input are
    /// listed for deletion, since the air is part of the cooler itself.
    /// </summary>
    public class HYSYSAirCooler : HYSYSUnitOperationBase
    {
        public List<string> TubeSideInletStreams { get; set; }
        public List<string> TubeSideOutletStreams { get; set; }
        public List<string> AirSideInletStreams { get; set; }

        /// <summary>
        /// Streams of the input that have no place in the converted case (the air streams).
        /// </summary>
        public List<string> TobeDeletedStreams { get; set; }

        public bool IsCoCurrent { get; set; }
        public bool IsInlineBundle { get; set; }
        public bool IsFanForced { get; set; }
        public string TubeMaterial { get; set; }
        public string FinMaterial { get; set; }
        public int TubeNumber { get; set; }
        public int TubePassNumber { get; set; }
        public int TubeRowNumber { get; set; }
        public int BundleNumberPerBay { get; set; }
        public int BayNumberPerUnit { get; set; }
        public int FanNumber { get; set; }
        public DoubleValue TubeLength { get; set; }
        public DoubleValue TubeID { get; set; }
        public DoubleValue TubeOD { get; set; }
        public DoubleValue TubeThickness { get; set; }
        public DoubleValue TransPitch { get; set; }
        public DoubleValue LongPitch { get; set; }
        public DoubleValue TubeTCond { get; set; }
        public DoubleValue TubeFoul { get; set; }
        public DoubleValue FinThickness { get; set; }
        public DoubleValue FinTCond { get; set; }
        public DoubleValue AirFouling { get; set; }
        public DoubleValue FanDiameter { get; set; }
        public double FanEfficiency { get; set; }
        public DoubleValue NozInID { get; set; }
        public DoubleValue NozOutID { get; set; }

        #region Specifications
        public DoubleValue TTempSpec { get; set; }
        public DoubleValue HOCISpec { get; set; }
        public DoubleValue HICOSpec { get; set; }
        public DoubleValue HIHOSpec { get; set; }
        public DoubleValue TLFracSpec { get; set; }
        public DoubleValue ATempSpec { get; set; }
        public DoubleValue COCISpec { get; set; }
        public DoubleValue DP { get; set; }
        public DoubleValue MAXDP { get; set; }
        #endregion

        public HYSYSAirCooler()
        {
            TubeSideInletStreams = new List<string>();
            TubeSideOutletStreams = new List<string>();
            AirSideInletStreams = new List<string>();
            TobeDeletedStreams = new List<string>();
        }
    }

    /// <summary>
    /// An LNG exchanger: numbered hot and cold sides, each with its streams and conditions. The
    /// side dictionaries are keyed by the side's position in the input.
    /// </summary>
    public class HYSYSLNGHeatExchanger : HYSYSUnitOperationBase
    {
        public Dictionary<int, List<string>> HotSidesInletStreams { get; set; }
        public Dictionary<int, List<string>> HotSidesOutletStreams { get; set; }
        public Dictionary<int, List<string>> ColdSidesInletStreams { get; set; }
        public Dictionary<int, List<string>> ColdSidesOutletStreams { get; set; }
        public Dictionary<int, DoubleValue> HotSideDuties { get; set; }
        public Dictionary<int, DoubleValue> ColdSideDuties { get; set; }
        public Dictionary<int, DoubleValue> HotSideTemperatures { get; set; }
        public Dictionary<int, DoubleValue> ColdSideTemperatures { get; set; }
        public Dictionary<int, DoubleValue> HotSideDeltaPressures { get; set; }
        public Dictionary<int, DoubleValue> ColdSideDeltaPressures { get; set; }
        public Dictionary<int, string> HotSideMethods { get; set; }
        public Dictionary<int, string> ColdSideMethods { get; set; }
        public QualifierValue ZONES { get; set; }

        /// <summary>
        /// True when the input gives a heat leak (OPERATION).
        /// </summary>
        public bool IsHeatLeak { get; set; }

        public HYSYSLNGHeatExchanger()
        {
            HotSidesInletStreams = new Dictionary<int, List<string>>();
            HotSidesOutletStreams = new Dictionary<int, List<string>>();
            ColdSidesInletStreams = new Dictionary<int, List<string>>();
            ColdSidesOutletStreams = new Dictionary<int, List<string>>();
            HotSideDuties = new Dictionary<int, DoubleValue>();
            ColdSideDuties = new Dictionary<int, DoubleValue>();
            HotSideTemperatures = new Dictionary<int, DoubleValue>();
            ColdSideTemperatures = new Dictionary<int, DoubleValue>();
            HotSideDeltaPressures = new Dictionary<int, DoubleValue>();
            ColdSideDeltaPressures = new Dictionary<int, DoubleValue>();
            HotSideMethods = new Dictionary<int, string>();
            ColdSideMethods = new Dictionary<int, string>();
        }
    }

    /// <summary>
    /// A fired heater: tube (process) side, combustion side and the combustion air feed.
    /// </summary>
    public class HYSYSFiredHeater : HYSYSUnitOperationBase
    {
        public List<string> TUBESIDEINLETSTREAMS { get; set; }
        public List<string> TUBESIDEOUTLETSTREAMS { get; set; }
        public List<string> COMBSIDEINLETSTREAMS { get; set; }
        public List<string> COMBSIDEOUTLETSTREAMS { get; set; }
        public List<string> AIRSIDESTREAMS { get; set; }
        public DoubleValue TUBESIDETOUT { get; set; }

        public HYSYSFiredHeater()
        {
            TUBESIDEINLETSTREAMS = new List<string>();
            TUBESIDEOUTLETSTREAMS = new List<string>();
            COMBSIDEINLETSTREAMS = new List<string>();
            COMBSIDEOUTLETSTREAMS = new List<string>();
            AIRSIDESTREAMS = new List<string>();
        }
    }
}
