using System.Collections.Generic;
using Common;

namespace HYSYSObjects
{
    /// <summary>
    /// The component list of the case: library components by their HYSYS names, petroleum
    /// (hypothetical) components, non-library components defined by their fixed properties, and
    /// the assays and blends built from the assay streams.
    /// </summary>
    public class HYSYSComponent : HYSYSBaseObject
    {
        /// <summary>
        /// HYSYS names of the library components.
        /// </summary>
        public List<string> TraditionalComponents { get; set; }

        public List<HYSYSPetrol> Petroleums { get; set; }

        public List<HYSYSAssay> Assays { get; set; }

        public List<HYSYSBlend> Blends { get; set; }

        public List<NoLibrary> NoLibraries { get; set; }

        /// <summary>
        /// Library components that map to a HYSYS name already taken, by source component index.
        /// </summary>
        public Dictionary<int, ReNameLibComponent> DuplicateNamedLibComp { get; set; }

        /// <summary>
        /// The fixed properties of a petroleum or non-library component.
        /// </summary>
        public class FixedProperties
        {
            public string Name { get; set; }
            public double MW { get; set; }
            public DoubleValue NBP { get; set; }
            public double ACENTRIC { get; set; }
            public TypeUnitValue VC { get; set; }
            public DoubleValue TC { get; set; }
            public DoubleValue PC { get; set; }
            public double RACKETT { get; set; }
            public DoubleValue DIPOLE { get; set; }
            public DoubleValue RADIUS { get; set; }
            public double SOLUPARA { get; set; }
            public TypeUnitValue MOLVOL { get; set; }
            public TypeUnitValue HCOMBUST { get; set; }

            /// <summary>
            /// Keywords of the properties that were set from the input ("MW", "TC"...).
            /// </summary>
            public List<string> AddedProperties { get; set; }

            public FixedProperties()
            {
                AddedProperties = new List<string>();
            }
        }

        /// <summary>
        /// A petroleum component: its index and standard liquid density besides the fixed
        /// properties given for its index.
        /// </summary>
        public class HYSYSPetrol : FixedProperties
        {
            /// <summary>
            /// Index of the component in the source component list.
            /// </summary>
            public int nIndex { get; set; }

            public DoubleValue StdLiqDensity { get; set; }
        }

        /// <summary>
        /// A non-library component defined only by its fixed properties.
        /// </summary>
        public class NoLibrary : FixedProperties
        {
            public DoubleValue SPGR { get; set; }
            public DoubleValue API { get; set; }
            public DoubleValue STDDENSITY { get; set; }
        }

        /// <summary>
        /// The ASSAY settings of the component data, shared by every assay.
        /// </summary>
        public class AssaySetting
        {
            public string Characterize { get; set; }
            public string MW { get; set; }
            public string Conversion { get; set; }
            public string Curvefit { get; set; }
            public string Gravity { get; set; }
        }

        /// <summary>
        /// The assay of one assay stream: distillation curve, bulk density and density curve,
        /// molecular weight, light ends, user properties and viscosity.
        /// </summary>
        public class HYSYSAssay
        {
            /// <summary>
            /// "A" + assay index + "_" + stream, at most 12 characters.
            /// </summary>
            public string AssayName { get; set; }

            public string StreamName { get; set; }

            /// <summary>
            /// The ASSAY basis of the stream (LV, WT...).
            /// </summary>
            public string AssayBasis { get; set; }

            public DistillationTypeEnum DistillationType { get; set; }
            public DoubleValue DistillationPressure { get; set; }

            /// <summary>
            /// Whether the D86 data allow for cracking.
            /// </summary>
            public bool Cracking { get; set; }

            /// <summary>
            /// Percent distilled of each distillation point; BoilingTempValues holds the
            /// temperatures at the same indexes, in DistillationTempUnit.
            /// </summary>
            public double[] AssayBoillingPercent { get; set; }
            public double[] BoilingTempValues { get; set; }
            public string DistillationTempUnit { get; set; }

            /// <summary>
            /// Average gravity; with IsWATSONK it is the Watson K factor, without unit.
            /// </summary>
            public DoubleValue BulkMassDensity { get; set; }
            public bool IsWATSONK { get; set; }

            /// <summary>
            /// Percent of each gravity point; DensityValues holds the values at the same indexes.
            /// </summary>
            public double[] DensityPercent { get; set; }
            public double[] DensityValues { get; set; }

            public double MWAverage { get; set; }

            /// <summary>
            /// Molecular weight curve, percent to value.
            /// </summary>
            public IDictionary<double, double> MWData { get; set; }

            public LightEnd LightEndData { get; set; }
            public List<HYSYSUserProperty> UserProperties { get; set; }
            public HYSYSKinematicViscosity KVIS { get; set; }
            public AssaySetting Settings { get; set; }
        }

        /// <summary>
        /// Light ends of an assay stream.
        /// </summary>
        public class LightEnd
        {
            public string StreamName { get; set; }

            /// <summary>
            /// Component index to amount; used only when the light ends are given explicitly.
            /// </summary>
            public IDictionary<int, double> COMPOSITION { get; set; }
            public string COMPOSITIONBasis { get; set; }
            public string COMPOSITIONUnit { get; set; }

            public QualifierValue RATE { get; set; }
            public QualifierValue FRACTION { get; set; }
            public QualifierValue PERCENT { get; set; }
            public string MATCH { get; set; }
            public string NOMATCH { get; set; }
        }

        /// <summary>
        /// A user property curve of an assay stream.
        /// </summary>
        public class HYSYSUserProperty
        {
            /// <summary>
            /// HYSYS property name, at most 12 characters.
            /// </summary>
            public string Name { get; set; }
            public string Stream { get; set; }

            /// <summary>
            /// The unit class name of the property (a UnitClassEnum name), when known.
            /// </summary>
            public string VariableType { get; set; }

            public DoubleValue Average { get; set; }

            /// <summary>
            /// Percent to value.
            /// </summary>
            public IDictionary<double, double> Data { get; set; }
            public string DataUnit { get; set; }
        }

        /// <summary>
        /// Kinematic viscosity data of an assay stream at two temperatures.
        /// </summary>
        public class HYSYSKinematicViscosity
        {
            public string Stream { get; set; }
            public string KinematicViscosityUnit { get; set; }
            public DoubleValue Average1 { get; set; }
            public DoubleValue Average2 { get; set; }
            public DoubleValue Temp1 { get; set; }
            public DoubleValue Temp2 { get; set; }

            /// <summary>
            /// Viscosity curves at Temp1 and Temp2, percent to value.
            /// </summary>
            public Dictionary<double, double> DataTemp1 { get; set; }
            public Dictionary<double, double> DataTemp2 { get; set; }
        }

        /// <summary>
        /// The blend of one assay stream: its assay and the cut ranges.
        /// </summary>
        public class HYSYSBlend
        {
            /// <summary>
            /// "B" + assay index + "_" + stream, at most 12 characters.
            /// </summary>
            public string BlendName { get; set; }

            /// <summary>
            /// Name of the assay the blend is made from (HYSYSAssay.AssayName).
            /// </summary>
            public string AssaysName { get; set; }
            public string StreamName { get; set; }

            /// <summary>
            /// Whether the cut ranges below are used instead of the default cuts.
            /// </summary>
            public bool IsUserRanges { get; set; }
            public double InitialCutPointValue { get; set; }

            /// <summary>
            /// End temperature of each range, with the number of cuts of that range at the same
            /// index of NumberOfCutsInRangeValue.
            /// </summary>
            public double[] EndRangeTemperatureValue { get; set; }
            public double[] NumberOfCutsInRangeValue { get; set; }
            public string TempUnit { get; set; }
        }
    }
}
