namespace Common
{
    /// <summary>
    /// Where a message passed to <see cref="DebugPrint.OutputDebugString"/> comes from. Names
    /// that mean the same thing share one value.
    /// </summary>
    public enum DebugLevel
    {
        All = 0,
        ALL = All,
        Trace = 1,
        Debug = 2,
        P2_DEBUG = Debug,
        PARSEDEBUG = 3,
        CONVERTDEBUG = 4,
        Normal = 5,
        NotBad = 6,
        Medium = 7,
        High = 8,
        Level2 = 9,
        Level4 = 10,
        Release = 11,
        Warning = 12,
        Warn = Warning,
        Warnning = Warning,
        F_WARNING = Warning,
        DL_USERWARNING = 13,
        Error = 14,
        DL_ERROR = Error,
        DEBUGERROR = Error,
        F_ERROR = Error,
        errorimformation = Error,
        P2Assert = 15,
        P2ObjectParseError = 16,
        P2ObjectConvertError = 17,
        P2 = 18,
        P2DATAPARSER = 19,
        Conv2Apr = 20,
        Simulator = 21,
        BATCH = 22,
        ALG = 23,
        COMPONENT_INVARIANT = 24,
        COMPONENT_DATAMAP = 25,
        COMPONENT_ASSAY = 26
    }

    /// <summary>
    /// How serious a message passed to <see cref="DebugPrint.OutputDebugString"/> is. Names that
    /// mean the same thing share one value.
    /// </summary>
    public enum WarningLevel
    {
        None = 0,
        Message = 1,
        Normal = 2,
        Low = 3,
        Level1 = 4,
        Level2 = 5,
        Level4 = 6,
        Medium = 7,
        Yellow = 8,
        NOT_CONFIRMED = 9,
        NOT_CONVERT = 10,
        NotImport = 11,
        PARSEWARNING = 12,
        CONVERTWARNING = 13,
        WARNING = 14,
        Warning = WARNING,
        WL_WARNING = WARNING,
        HIGH = 15,
        High = HIGH,
        H = HIGH,
        ALERT = 16,
        Mandatory = 17,
        Serious = 18,
        Red = 19,
        ERROR = 20,
        Error = ERROR,
        WL_ERROR = ERROR,
        ProgramerAssert = 21,
        CRASH = 22,
        P2_EMERG = 23
    }

    /// <summary>
    /// Basis of a reaction's rate or equilibrium expression. CONCENTRATION comes first, so it is
    /// the basis a reaction keeps when its input gives none. ACTIVITY_NONE is the plug-flow
    /// reactor's ACTIVITY keyword.
    /// </summary>
    public enum RXBasis
    {
        CONCENTRATION,
        PARTIALPRESSURE,
        FUGACITY,
        ACTIVITY,
        MOLEFRACTION,
        MASSFRACTION,
        ACTIVITY_NONE
    }

    /// <summary>
    /// Utility fluid of a simple heat exchanger.
    /// </summary>
    public enum UtilityType
    {
        WATER,
        AIR,
        STEAM,
        HEATINGMEDIUM,
        REFRIGERANT
    }

    /// <summary>
    /// Tube layout pattern: triangular at 30, 45 or 60 degrees, or square (90).
    /// </summary>
    public enum TubeLayoutEnum
    {
        Tri30,
        Tri45,
        Tri60,
        Square
    }

    /// <summary>
    /// The tube dimension the target computes from the two that are given.
    /// </summary>
    public enum TubeDiameterCalEnum
    {
        ID,
        OD,
        Thickness
    }

    /// <summary>
    /// Basis of a stream composition. The "Dessalter" bases are for compositions given as flows
    /// (no total rate), the others for fractions given with a total rate.
    /// </summary>
    public enum CompostionBasisTypes
    {
        Mole,
        MoleFrac,
        WtFrac,
        LiqVFrac,
        GasVFrac,
        MFracDessalter,
        WtFracDessalter,
        LFracDessalter,
        GVFracDessalter
    }

    /// <summary>
    /// Type of an assay distillation curve.
    /// </summary>
    public enum DistillationTypeEnum
    {
        TBP,
        D86,
        D1160,
        D2887
    }

    /// <summary>
    /// Phases a column solves for: QUICK (vapour-liquid), LDRAWWATER (free water drawn),
    /// THREE (two liquid phases) or LL (liquid-liquid extractor).
    /// </summary>
    public enum ColumnPhaseEnum
    {
        QUICK,
        LDRAWWATER,
        THREE,
        LL
    }

    /// <summary>
    /// Column solving method.
    /// </summary>
    public enum SolveMethodTypeEnum
    {
        Default,
        Strong_Electrolytes
    }

    /// <summary>
    /// The property a RESET holds constant. TEMPERATURE comes first, so it is kept when the input
    /// names no known basis.
    /// </summary>
    public enum TransferBasisEnum
    {
        TEMPERATURE,
        ENTHALPY,
        VAPOURFRACTION,
        DEWTEMPERATURE,
        BUBBLETEMPERATURE
    }
}
