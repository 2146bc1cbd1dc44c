using System;
using System.Collections.Generic;
using System.Linq;
using Common;

namespace HYSYSObjects
{
    /// <summary>
    /// Condenser kinds. PartialCondenserOnly comes first, so it is the type of a condenser whose
    /// source type has no mapping (a plain partial condenser).
    /// </summary>
    public enum HYSYSCondenserTypeEnum
    {
        PartialCondenserOnly,
        TotalCondenser,
        NoCondenser
    }

    /// <summary>
    /// Reboiler kinds: kettle, and thermosiphon with (1) or without (2) baffle.
    /// </summary>
    public enum HYSYSReboilerTypeEnum
    {
        KETTLE,
        THERMOSIPHON1,
        THERMOSIPHON2
    }

    public enum TrayTypeEnum
    {
        SIEVE,
        VALVE,
        BUBBLECAP
    }

    public enum StructuredPackTypeEnum
    {
        FlexeChevron,
        FlexiPak,
        IntaloxSaddles,
        KoschWire,
        SulzerGauze
    }

    /// <summary>
    /// SIZING comes first: it is the mode of a section that gives no diameter.
    /// </summary>
    public enum HydraulicsCalulationModeEnum
    {
        SIZING,
        RATING
    }

    /// <summary>
    /// A distillation column. Stages are numbered from 1 at the top; with a condenser stage 1 is
    /// the condenser, and with a reboiler the last stage is the reboiler.
    /// </summary>
    public class HYSYSColumn : HYSYSUnitOperationBase
    {
        private int _LastDutyNO;

        public string IDENTIFICATION { get; set; }

        #region solver
        public SolveMethodTypeEnum SolvingMethod { get; set; }
        public ColumnPhaseEnum PhaseType { get; set; }
        public int MaxInterationNumber { get; set; }
        public DoubleValue fixingDampFactor { get; set; }
        public double EquilTolerance { get; set; }
        public double HeatSpecTolerance { get; set; }
        public bool bVLLECheckOn { get; set; }
        public int VLLECheckTrays { get; set; }

        /// <summary>
        /// Fluid package used for the VLLE check.
        /// </summary>
        public string VLLECheckSet { get; set; }
        #endregion

        #region stages, feeds and products
        /// <summary>
        /// Number of stages, condenser and reboiler included.
        /// </summary>
        public int stageNumber { get; set; }

        /// <summary>
        /// Feed stream name to feed stage.
        /// </summary>
        public Dictionary<string, int> ColumnFeeds { get; set; }

        /// <summary>
        /// Whether feeds are flashed (separated) before entering their stage.
        /// </summary>
        public bool bFlashFeed { get; set; }

        /// <summary>
        /// Product stream name to its one draw stage and flow rate (null when no rate was given).
        /// </summary>
        public Dictionary<string, Dictionary<int, TypeUnitValue>> ColumnProducts { get; set; }

        /// <summary>
        /// Pseudo products: stream name to source stage.
        /// </summary>
        public Dictionary<string, int> ExportNetLiquidFlow { get; set; }
        public Dictionary<string, int> ExportNetVaporFlow { get; set; }
        public Dictionary<string, int> ExportTotalLiquidFlow { get; set; }
        public Dictionary<string, int> ExportTotalVaporFlow { get; set; }

        /// <summary>
        /// Pumparound pseudo products: stream name to source (StartValue) and return (EndValue)
        /// stage.
        /// </summary>
        public Dictionary<string, RangeValue> ExportPumpAroundLiquidFlow { get; set; }
        public Dictionary<string, RangeValue> ExportPumpAroundVaporFlow { get; set; }

        public string ExportFeedToReboiler { get; set; }
        public string ExportLiquidFromReboiler { get; set; }
        public string ExportVaporFromReboiler { get; set; }

        public List<PumpAround> PA { get; set; }
        #endregion

        #region condenser
        public bool bCondenserExist { get; set; }
        public HYSYSCondenserTypeEnum CondenserType { get; set; }
        public DoubleValue CondenserPressure { get; set; }
        public DoubleValue CondenserPressureDrop { get; set; }
        public DoubleValue CondenserTemperature { get; set; }
        public DoubleValue CondenserEstimateTemp { get; set; }
        public DoubleValue CondenserSubcoolDT { get; set; }
        public bool bDrawWaterFromCondenser { get; set; }
        #endregion

        #region reboiler
        public bool bReboilerExist { get; set; }
        public HYSYSReboilerTypeEnum ReboilerType { get; set; }
        public DoubleValue ReboilerPressureDrop { get; set; }
        public DoubleValue ReboilerTemperature { get; set; }
        public DoubleValue ReboilerTemperatureRise { get; set; }
        public TypeUnitValue ReboilerCirculationRate { get; set; }
        public TypeUnitValue ReboilerReturnStreamLiquidFrac { get; set; }
        public TypeUnitValue ReboilerReturnStreamVaporFrac { get; set; }
        public TypeUnitValue ReboilerLiqProdToReboilerFeedRatioEstimate { get; set; }
        public TypeUnitValue ReboilerVapProdToTeboilerFeedRatioEstimate { get; set; }
        public TypeUnitValue ReboilerMolarFeedFlowrateEstimate { get; set; }
        #endregion

        #region duties
        /// <summary>
        /// Duty ID to its one stage and duty.
        /// </summary>
        public Dictionary<int, Dictionary<int, TypeUnitValue>> DutySpec { get; set; }

        /// <summary>
        /// Duty IDs of DutySpec (key and value alike).
        /// </summary>
        public Dictionary<int, int> DutyNO { get; set; }

        /// <summary>
        /// Heat loss or gain: duty number (from getDutyNO) to its one stage and duty.
        /// </summary>
        public Dictionary<int, Dictionary<int, TypeUnitValue>> HeatLossGainSpec { get; set; }
        #endregion

        #region pressure
        /// <summary>
        /// Stage to pressure.
        /// </summary>
        public Dictionary<int, DoubleValue> PressureProfile { get; set; }
        public DoubleValue ColumnTopPressure { get; set; }
        public DoubleValue ColumnBottomPressure { get; set; }
        public DoubleValue ColumnPressureDrop { get; set; }
        #endregion

        #region estimates
        public bool CheckProgramGenerateEstimates { get; set; }

        /// <summary>
        /// Whether a reflux ratio or reflux flow estimate was given.
        /// </summary>
        public bool bRROrRefluxEstExist { get; set; }

        /// <summary>
        /// Reflux ratio estimate: Value, basis in Type (M, WT, LV, GV) and reflux kind in Name
        /// (L, LD, L1, L2, LF).
        /// </summary>
        public TypeUnitValue EstRRatio { get; set; }
        public TypeUnitValue EstReflux { get; set; }

        /// <summary>
        /// Stage to estimate.
        /// </summary>
        public Dictionary<int, DoubleValue> TempProfileEstimate { get; set; }
        public Dictionary<int, TypeUnitValue> VaporFlowProfileEstimate { get; set; }
        public Dictionary<int, TypeUnitValue> LiquidFlowProfileEstimate { get; set; }

        /// <summary>
        /// Stage to composition (component index to amount) of each phase.
        /// </summary>
        public Dictionary<int, Dictionary<int, double>> LiqPhaseCompositionProfileEstimate { get; set; }
        public Dictionary<int, Dictionary<int, double>> L1PhaseCompositionProfileEstimate { get; set; }
        public Dictionary<int, Dictionary<int, double>> L2PhaseCompositionProfileEstimate { get; set; }
        public Dictionary<int, Dictionary<int, double>> VapPhaseCompositionProfileEstimate { get; set; }
        #endregion

        #region specifications varied
        public List<string> VaryDutyIDs { get; set; }
        public List<string> VaryDutyNames { get; set; }
        public List<string> VaryDrawStreamIDs { get; set; }
        public List<string> VaryFeedStreamIDs { get; set; }
        #endregion

        #region heating curves
        /// <summary>
        /// Curve key (curve UID + "_" + position) to number of points.
        /// </summary>
        public Dictionary<string, int> HCurvePoints { get; set; }

        /// <summary>
        /// Curve key to the duty (side) the curve is attached to.
        /// </summary>
        public Dictionary<string, int> HCurveDutyNO { get; set; }

        /// <summary>
        /// Duty to number of points of its curve.
        /// </summary>
        public Dictionary<int, int> DutyHCurvePlotPoints { get; set; }

        /// <summary>
        /// Curve key to the pressures of the curve.
        /// </summary>
        public Dictionary<string, List<DoubleValue>> HCurvePressureColl { get; set; }
        #endregion

        #region internals
        public List<ColumnTray> colTrays { get; set; }
        public List<columnPack> colPacks { get; set; }
        #endregion

        public HYSYSColumn()
        {
            ColumnFeeds = new Dictionary<string, int>();
            ColumnProducts = new Dictionary<string, Dictionary<int, TypeUnitValue>>();
            ExportNetLiquidFlow = new Dictionary<string, int>();
            ExportNetVaporFlow = new Dictionary<string, int>();
            ExportTotalLiquidFlow = new Dictionary<string, int>();
            ExportTotalVaporFlow = new Dictionary<string, int>();
            ExportPumpAroundLiquidFlow = new Dictionary<string, RangeValue>();
            ExportPumpAroundVaporFlow = new Dictionary<string, RangeValue>();
            PA = new List<PumpAround>();

            DutySpec = new Dictionary<int, Dictionary<int, TypeUnitValue>>();
            DutyNO = new Dictionary<int, int>();
            HeatLossGainSpec = new Dictionary<int, Dictionary<int, TypeUnitValue>>();

            PressureProfile = new Dictionary<int, DoubleValue>();

            TempProfileEstimate = new Dictionary<int, DoubleValue>();
            VaporFlowProfileEstimate = new Dictionary<int, TypeUnitValue>();
            LiquidFlowProfileEstimate = new Dictionary<int, TypeUnitValue>();
            LiqPhaseCompositionProfileEstimate = new Dictionary<int, Dictionary<int, double>>();
            L1PhaseCompositionProfileEstimate = new Dictionary<int, Dictionary<int, double>>();
            L2PhaseCompositionProfileEstimate = new Dictionary<int, Dictionary<int, double>>();
            VapPhaseCompositionProfileEstimate = new Dictionary<int, Dictionary<int, double>>();

            VaryDutyIDs = new List<string>();
            VaryDutyNames = new List<string>();
            VaryDrawStreamIDs = new List<string>();
            VaryFeedStreamIDs = new List<string>();

            HCurvePoints = new Dictionary<string, int>();
            HCurveDutyNO = new Dictionary<string, int>();
            DutyHCurvePlotPoints = new Dictionary<int, int>();
            HCurvePressureColl = new Dictionary<string, List<DoubleValue>>();

            colTrays = new List<ColumnTray>();
            colPacks = new List<columnPack>();
        }

        /// <summary>
        /// A new duty number, above every duty ID and heat loss/gain number used so far and above
        /// any number given before, so it clashes with none of them.
        /// </summary>
        public int getDutyNO()
        {
            int max = _LastDutyNO;
            foreach (int id in DutyNO.Keys.Concat(DutySpec.Keys).Concat(HeatLossGainSpec.Keys))
            {
                max = Math.Max(max, id);
            }

            _LastDutyNO = max + 1;
            return _LastDutyNO;
        }
    }

    /// <summary>
    /// Tray hydraulics of a stage range, rated or sized.
    /// </summary>
    public class ColumnTray
    {
        public HydraulicsCalulationModeEnum CalculationMode { get; set; }
        public int StartStage { get; set; }
        public int EndStage { get; set; }
        public TrayTypeEnum TrayType { get; set; }
        public DoubleValue TraySpacing { get; set; }
        public DoubleValue SectionDiameter { get; set; }
        public int NumberOfFlowPaths { get; set; }
        public DoubleValue TrayThickness { get; set; }
        public DoubleValue ValveThickness { get; set; }

        /// <summary>
        /// Hole area as a fraction of the active area.
        /// </summary>
        public DoubleValue HoleArea { get; set; }
        public DoubleValue DowncomerClearaness { get; set; }
        public DoubleValue SieveHoleDiameter { get; set; }
        public DoubleValue WeirHeight { get; set; }

        /// <summary>
        /// Downcomer top widths by position.
        /// </summary>
        public DoubleValue SideDCTopWidth { get; set; }
        public DoubleValue CenterDCTopWidth { get; set; }
        public DoubleValue OffCenterDCTopWidth { get; set; }
        public DoubleValue OffSideDCTopWidth { get; set; }

        /// <summary>
        /// Maximum flooding, percent.
        /// </summary>
        public double MaxFlooding { get; set; }
    }

    /// <summary>
    /// Packing of a stage range: random packing by numeric type code and size, or structured
    /// packing by kind.
    /// </summary>
    public class columnPack
    {
        public HydraulicsCalulationModeEnum CalculationMode { get; set; }
        public int StartStage { get; set; }
        public int EndStage { get; set; }
        public bool IsRandomPack { get; set; }
        public int RandomPackType { get; set; }
        public DoubleValue RandomPackSize { get; set; }
        public StructuredPackTypeEnum StructurePackType { get; set; }
        public DoubleValue SectionDiameter { get; set; }
    }
}
