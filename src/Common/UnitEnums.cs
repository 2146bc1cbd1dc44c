namespace Common
{
    /// <summary>
    /// The unit classes a value is converted in. The files name one class under several names
    /// (Pressure, PRESSURE, UCUMPRESSURE...); such names share one value, so they convert alike.
    /// UOM.GetUnitClassKey gives each class its key in the unit table.
    /// </summary>
    public enum UnitClassEnum
    {
        /// <summary>Temperature (TEMPERATUREDELTAHYSYS converts outlet temperatures).</summary>
        Temperature,
        TEMPERATURE = Temperature,
        UCUMTEMPERATURE = Temperature,
        DT_TEMPERATURE = Temperature,
        TEMPERATUREDELTAHYSYS = Temperature,

        /// <summary>Temperature difference.</summary>
        DeltaT,
        Delta_T = DeltaT,
        DELTATEMPERATURE = DeltaT,
        DELTA_TEMPERATURE = DeltaT,
        UCUMDELTATEMPERATURE = DeltaT,
        DPTEMPERATURE = DeltaT,
        TEMPERATURE_SMALL = DeltaT,

        /// <summary>Cool duty, which UnitConverter converts as a temperature.</summary>
        PvpCoolDuty,

        /// <summary>Absolute or gauge pressure.</summary>
        Pressure,
        PRESSURE = Pressure,
        UCUMPRESSURE = Pressure,
        DT_PRESSURE = Pressure,
        PRESSURE_PDROP = Pressure,

        /// <summary>Pressure difference.</summary>
        PressureDrop,
        PRESSUREDROP = PressureDrop,
        PRESSUREDROPHYSYS = PressureDrop,
        DeltaPressure = PressureDrop,
        DELTAPRESSURE = PressureDrop,
        DeltaP = PressureDrop,
        Delta_P = PressureDrop,
        DP = PressureDrop,
        P = PressureDrop,
        DPPRESSURE = PressureDrop,
        Pressure_Diff = PressureDrop,
        PressureChange = PressureDrop,
        PRESSURE_VACUUM = PressureDrop,

        Mass,
        MASS = Mass,

        Time,
        TIME = Time,

        Length,
        LENGTH = Length,
        LENGTHHYSYS = Length,

        /// <summary>Fine length: diameters, thicknesses, pitches, roughness.</summary>
        LengthClass,
        LENGTH_B = LengthClass,
        TUBEDIAMETER = LengthClass,
        DIAMETER = LengthClass,

        Area,
        AREA = Area,

        /// <summary>Liquid volume.</summary>
        Volume,
        VOLUMEFLOW = Volume,

        /// <summary>Standard vapour volume.</summary>
        StdGasVolume,

        /// <summary>
        /// Flow rate on a basis given with the value: M (mole), WT or W (weight), LV, V or L
        /// (liquid volume), GV or G (standard gas volume).
        /// </summary>
        VolumeFlowRate,
        FlowRate = VolumeFlowRate,
        StdMolarFlow = VolumeFlowRate,
        MoleFlow = VolumeFlowRate,
        UCUMOLARFLOW = VolumeFlowRate,
        MASSFLOWRATE = VolumeFlowRate,
        MassFlow = VolumeFlowRate,
        massFlow = VolumeFlowRate,

        /// <summary>Liquid volume flow rate, whatever the basis.</summary>
        LiquidVolumeFlow,
        LiquidVolumeRate = LiquidVolumeFlow,

        /// <summary>Standard gas volume flow rate, whatever the basis.</summary>
        StdGasVolumeRate,

        /// <summary>Actual gas volume flow rate.</summary>
        MolarVolumeRate,

        /// <summary>Energy (also compressor heads).</summary>
        Heat,

        /// <summary>Work and power, not in millions.</summary>
        Work,
        EnergyFlow = Work,

        /// <summary>Heat duty, given in millions.</summary>
        Duty,
        DUTY = Duty,
        DUTYHYSYS = Duty,
        HEAT = Duty,
        HeatFlow = Duty,
        HEATFLOW = Duty,
        UCUMENERGYFLOW = Duty,
        Power = Duty,
        POSITIVEPOWER = Duty,

        /// <summary>Energy per mole (activation energies).</summary>
        EnergyPerMole,
        Energy = EnergyPerMole,
        ENERGY_QUANTITY = EnergyPerMole,

        MolarEnthalpy,

        /// <summary>Energy per mass.</summary>
        Enthalpy,
        DT_MASSENTHALPHY = Enthalpy,

        /// <summary>Heat transfer coefficient.</summary>
        HTC,
        OVERALLHTCHYSYS = HTC,

        /// <summary>
        /// The class of UnitConverter.GetHysysUA, which always gives a UA: a UA unit, or a U unit
        /// followed by an area unit for a product U * AREA.
        /// </summary>
        HeatTransferCoefficient,

        FOULING_FACTOR,
        FOULFACTORHYSYS = FOULING_FACTOR,

        CONDUCTIVITY,
        THERMALCONDUCTIVITYHYSYS = CONDUCTIVITY,

        /// <summary>Liquid density or gravity (API, SPGR).</summary>
        MassDensity,
        DY_SPECDENSITY = MassDensity,

        /// <summary>Density in mass per volume.</summary>
        DNST,
        DENSITYHYSYS = DNST,

        MolarVolume,

        KinematicViscosity,

        DY_DIPOLEMOMENT,

        DY_RADIUSGYRATION,

        Fraction,
        FRACTION = Fraction,
        UCUMFRACTION = Fraction,

        /// <summary>Heat capacity (energy per mass and temperature).</summary>
        Cost,
    }

    /// <summary>
    /// The unit systems of the input's DIMENSION statement. The title sets d_ENGLISH, d_METRIC or
    /// d_SI; USUNITS and FPS are further names of English units, which the unit table treats as
    /// English.
    /// </summary>
    public enum Dimensional
    {
        d_ENGLISH = 0,
        English = d_ENGLISH,
        d_METRIC = 1,
        METRIC = d_METRIC,
        d_SI = 2,
        SI = d_SI,
        USUNITS = 3,
        FPS = 4,
    }
}
