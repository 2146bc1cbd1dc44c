using Common;
using System.Collections.Generic;

namespace HYSYSObjects
{
    /// <summary>
    /// A phase envelope of a stream (also made to go with a hydrate utility).
    /// </summary>
    public class HYSYSPhaseEnvelope : HYSYSBaseObject
    {
        public string StreamName { get; set; }
        public int Points { get; set; }

        /// <summary>
        /// True for the envelope made for a hydrate utility.
        /// </summary>
        public bool IsHydrate { get; set; }
    }

    /// <summary>
    /// A hydrate formation utility of a stream.
    /// </summary>
    public class HYSYSHydrateUtility : HYSYSBaseObject
    {
        public string StreamName { get; set; }
        public DoubleValue InitPressure { get; set; }
    }

    /// <summary>
    /// A property table of a stream: a heating curve, a dew or bubble point curve (in temperature
    /// or pressure), or a K-value table of two components.
    /// </summary>
    public class HYSYSPropertyTableUtility : HYSYSBaseObject
    {
        public string StreamID { get; set; }
        public bool IsHCurve { get; set; }
        public bool IsDewBubT { get; set; }
        public bool IsDewBubP { get; set; }
        public bool Kvalue { get; set; }

        /// <summary>
        /// HYSYS names of the two components of a K-value table.
        /// </summary>
        public string COMPi { get; set; }
        public string COMPj { get; set; }

        public DoubleValues TEMPERATUREs { get; set; }
        public DoubleValues PRESSUREs { get; set; }
        public DoubleValue TEMP { get; set; }
        public DoubleValue PRESSURE { get; set; }
        public DoubleValue DT { get; set; }
        public DoubleValue DP { get; set; }
        public int Points { get; set; }

        /// <summary>
        /// 1 for a dew point curve, 0 for a bubble point curve.
        /// </summary>
        public DoubleValue VaporFraction { get; set; }
    }

    /// <summary>
    /// A depressuring utility: the vessel, its heat input, the relief valve and the time
    /// settings.
    /// </summary>
    public class HYSYSDerpessureUtility : HYSYSBaseObject
    {
        public enum HeatOperatingMode
        {
            Adiabatic,
            HeatFlux
        }

        public enum VapourFlowEquation
        {
            Supersonic,
            Subsonic,
            User
        }

        /// <summary>
        /// Heat input to the vessel: the mode and, for a heat flux, the fire equation data.
        /// </summary>
        public class HeatFluxSettings
        {
            public HeatOperatingMode Mode { get; set; }
            public List<double> FireDataC { get; set; }

            public HeatFluxSettings()
            {
                FireDataC = new List<double>();
            }
        }

        /// <summary>
        /// The relief valve: flow equation, area and coefficients, back pressure.
        /// </summary>
        public class ValveParameters
        {
            public VapourFlowEquation Equation { get; set; }
            public DoubleValue Area { get; set; }
            public double Cd { get; set; }
            public DoubleValue Cf { get; set; }
            public DoubleValue Cv { get; set; }
            public DoubleValue BackPressure { get; set; }
        }

        /// <summary>
        /// Time settings of the depressuring run.
        /// </summary>
        public class OperatingConditions
        {
            public DoubleValue TimeStepSize { get; set; }
            public DoubleValue DepressuringTime { get; set; }
        }

        /// <summary>
        /// The stream in the vessel.
        /// </summary>
        public string Feed { get; set; }

        public string MakeUpStringName { get; set; }
        public bool IsVertical { get; set; }
        public DoubleValue Height { get; set; }
        public DoubleValue Diameter { get; set; }
        public HeatFluxSettings HeatFlux { get; set; }
        public ValveParameters ValvePara { get; set; }
        public OperatingConditions OperationConditions { get; set; }

        public HYSYSDerpessureUtility()
        {
            HeatFlux = new HeatFluxSettings();
            ValvePara = new ValveParameters();
            OperationConditions = new OperatingConditions();
        }
    }
}
