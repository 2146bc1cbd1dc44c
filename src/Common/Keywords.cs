/*
 * Holds the keyword strings that input text is compared against, in one static class per input
 * section: section headers, TITLE, COMPONENT DATA, STREAM DATA, THERMODYNAMIC DATA, RXDATA and
 * unit operations. Every member is a const string, so C# copies its value into each place that
 * uses it, and a changed value reaches other assemblies only when they are rebuilt. Many constants
 * hold the same text, within one class or across classes, and a string test cannot tell them
 * apart, so which keyword is meant has to come from where the test is made. Where one value is a
 * prefix of another, a StartsWith test on the shorter one also accepts the longer word, so the
 * longer one has to be tested first.
 */
namespace Common
{
    // The input language recognises a keyword by its first four letters, so most constants hold
    // those four letters in upper case and are matched with StartsWith against the upper-cased
    // statement or parameter. Shorter keywords are written whole. A comment marks each value
    // that is not simply the keyword's first four letters.

    /// <summary>
    /// Section headers of the input as written at column 1; they are also the g_Map keys of the
    /// section objects.
    /// </summary>
    public static class Categories
    {
        /// <summary>
        /// These values are whole headers, blanks included, not four-letter prefixes. Cut to four
        /// letters, "COMPONENT DATA" would become "COMP", the same text as several unit-operation
        /// keywords.
        /// </summary>
        public const string Component = "COMPONENT DATA";
        public const string Stream = "STREAM DATA";
        public const string Thermodynamic = "THERMODYNAMIC DATA";
        /// <summary>
        /// TITLE is kept whole at five letters. As a header it is compared in full, unlike the
        /// prefixes of the keyword classes below.
        /// </summary>
        public const string Title = "TITLE";
    }

    /// <summary>
    /// Keywords of the TITLE section.
    /// </summary>
    public static class CTitle
    {
        /// <summary>
        /// "DIME" accepts both DIMENSION and any shortened spelling of at least four letters, such
        /// as "DIMEN", because the test only looks at how the text starts.
        /// </summary>
        public const string Dimension = "DIME";
    }

    /// <summary>
    /// Keywords of the COMPONENT DATA section.
    /// </summary>
    public static class CComponent
    {
        public const string ACENTRIC = "ACEN";
        /// <summary>
        /// API has only three letters, so a StartsWith test accepts every word that begins with
        /// API. CStream.API holds the same text.
        /// </summary>
        public const string API = "API";
        public const string ASSAY = "ASSA";
        public const string BANK = "BANK";
        public const string BLEND = "BLEN";
        public const string CHARACTERIZE = "CHAR";
        public const string CNUM = "CNUM";
        public const string CONVERSION = "CONV";
        public const string CURVEFIT = "CURV";
        /// <summary>
        /// CUTPOINTS and CUTSET share "CUT" and differ only at the fourth letter. That is why these
        /// keywords need four letters to tell them apart.
        /// </summary>
        public const string CUTPOINTS = "CUTP";
        public const string CUTSET = "CUTS";
        public const string DEFAULT = "DEFA";
        public const string DENSITY = "DENS";
        public const string DIPOLE = "DIPO";
        public const string FILL = "FILL";
        public const string FIT = "FIT";
        public const string GHV = "GHV";
        public const string GRAVITY = "GRAV";
        public const string HCOMBUST = "HCOM";
        public const string HFUSION = "HFUS";
        /// <summary>
        /// HLTB and HLTM differ only in their last letter, as do SLTB and SLTM below. A
        /// three-letter match would accept both members of each pair.
        /// </summary>
        public const string HLTB = "HLTB";
        public const string HLTM = "HLTM";
        public const string HVAPORIZE = "HVAP";
        public const string HVTB = "HVTB";
        public const string KVRECONCILE = "KVRE";
        public const string LHV = "LHV";
        public const string LIBID = "LIBI";
        public const string MOLVOL = "MOLV";
        /// <summary>
        /// MW is written whole at two letters, so any parameter beginning with MW matches it. The
        /// CStream.MW constant holds the same text.
        /// </summary>
        public const string MW = "MW";
        public const string NBP = "NBP";
        public const string NMP = "NMP";
        public const string NONLIBRARY = "NONL";
        public const string PC = "PC";
        public const string PETROLEUM = "PETR";
        public const string PHASE = "PHAS";
        public const string PTP = "PTP";
        public const string RACKETT = "RACK";
        public const string RADIUS = "RADI";
        public const string SLTB = "SLTB";
        public const string SLTM = "SLTM";
        public const string SOLUPARA = "SOLU";
        public const string SPGR = "SPGR";
        /// <summary>
        /// The STDDENSITY prefix "STDD" and the DENSITY prefix "DENS" do not overlap. "STDDENSITY"
        /// does not start with "DENS", so the two keywords need no test order.
        /// </summary>
        public const string STDDENSITY = "STDD";
        public const string SVTB = "SVTB";
        public const string TABULAR = "TABU";
        /// <summary>
        /// TBPCUTS, TBPEP and TBPIP share "TBP" and differ at the fourth letter. CStream.TBP, being
        /// only "TBP", would accept all three if it were tested in this section.
        /// </summary>
        public const string TBPCUTS = "TBPC";
        public const string TBPEP = "TBPE";
        public const string TBPIP = "TBPI";
        public const string TC = "TC";
        public const string TTP = "TTP";
        public const string VC = "VC";
        public const string ZC = "ZC";
        public const string ZNUM = "ZNUM";
    }

    /// <summary>
    /// Keywords of the STREAM DATA section and of stream specifications.
    /// </summary>
    public static class CStream
    {
        /// <summary>
        /// The value equals CComponent.API. The stream and component sections share several keyword
        /// texts, such as ASSA, BLEN, DENS, GRAV/SPGR and MOLV.
        /// </summary>
        public const string API = "API";
        public const string ASSAY = "ASSA";
        public const string AVERAGE = "AVER";
        public const string BLEND = "BLEN";
        /// <summary>
        /// "COND" is also CThermo.CONDUCTIVITY and CUnitOperation.CONDENSER. The string alone
        /// cannot say which of the three is meant.
        /// </summary>
        public const string CONDUCTIVITY = "COND";
        public const string D1160 = "D1160"; // the whole keyword
        /// <summary>
        /// D86 is three characters. "D86" and "D1160" differ from the second character on, so
        /// neither keyword's test accepts the other's.
        /// </summary>
        public const string D86 = "D86";
        public const string DATA = "DATA";
        public const string DENSITY = "DENS";
        public const string ENTHALPY = "ENTH";
        /// <summary>
        /// LFRAC, VFRAC and WFRAC do not start with "FRAC", so FRACTION's test accepts none of
        /// them. Each of those keywords is told apart by its first letter.
        /// </summary>
        public const string FRACTION = "FRAC";
        public const string GRAINS = "GRAI";
        public const string HOTVOL = "HOTV";
        public const string LFACT = "LFAC";
        public const string LFRAC = "LFRA";
        public const string MATCH = "MATC";
        public const string MOISTURE = "MOIS";
        public const string MOLVOL = "MOLV";
        public const string MW = "MW";
        /// <summary>
        /// "NOMATCH" does not start with "MATC", so the MATCH and NOMATCH tests never accept each
        /// other's word, whichever is tested first.
        /// </summary>
        public const string NOMATCH = "NOMA";
        public const string NORMALIZE = "NORM";
        public const string PERCENT = "PERC";
        public const string PHASE = "PHAS";
        public const string PPM = "PPM";
        public const string PRESSURE = "PRES";
        public const string PROP = "PROP";
        public const string RATE = "RATE";
        public const string REFSTREAM = "REFS";
        public const string RVP = "RVP";
        public const string SET = "SET";
        public const string SPGR = "SPGR";
        public const string SPROPERTY = "SPRO";
        public const string STREAM = "STRE";
        public const string SURFACE = "SURF";
        /// <summary>
        /// TBP has three letters, so any word beginning with TBP matches it, including the
        /// component keywords TBPCUTS, TBPEP and TBPIP.
        /// </summary>
        public const string TBP = "TBP";
        public const string TEMP = "TEMP";
        public const string TVP = "TVP";
        public const string VFRAC = "VFRA";
        public const string VISCOSITY = "VISC";
        public const string WFRAC = "WFRA";
        public const string XBLEND = "XBLE";
    }

    /// <summary>
    /// Keywords of the THERMODYNAMIC DATA section.
    /// </summary>
    public static class CThermo
    {
        /// <summary>
        /// Several thermodynamic keywords (COND, DENS, ENTH, SURF, VISC, PROP, SET) hold the same
        /// text as CStream keywords. The section of the statement is what separates them.
        /// </summary>
        public const string CONDUCTIVITY = "COND";
        public const string DECANT = "DECA";
        public const string DEFAULT = "DEFA";
        public const string DENSITY = "DENS";
        public const string DIFFUSIVITY = "DIFF";
        public const string ENTHALPY = "ENTH";
        public const string ENTROPY = "ENTR";
        public const string FLPO = "FLPO";
        public const string HENRY = "HENR";
        /// <summary>
        /// "KVAL" is the prefix for matching statement text. The separate KVALUE_key below holds
        /// the full word, for a map lookup.
        /// </summary>
        public const string KVALUE = "KVAL";
        // key for P2ToHYSYSThomoMap.GetHysysPropertyKey, not a prefix
        public const string KVALUE_key = "KVALUE";
        /// <summary>
        /// L1KEY and L2KEY differ only in their digit, at the second character. The four-letter
        /// prefixes "L1KE" and "L2KE" keep that digit.
        /// </summary>
        public const string L1KEY = "L1KE";
        public const string L2KEY = "L2KE";
        // KVALUE qualifiers: compared whole (==) with the text in brackets
        public const string LLE = "LLE";
        public const string METHOD = "METH";
        /// <summary>
        /// PHI is three letters, written whole. A StartsWith test accepts any word that begins with
        /// PHI.
        /// </summary>
        public const string PHI = "PHI";
        public const string PROPERTY = "PROP";
        public const string RVPMETHOD = "RVPM";
        public const string SET = "SET";
        public const string SLLE = "SLLE"; // see LLE
        public const string SOLUBILITY = "SOLU";
        public const string SURFACE = "SURF";
        public const string SYSTEM = "SYST";
        // key for P2ToHYSYSThomoMap.GetHysysPropertyKey, not a prefix
        public const string SYSTEM_key = "SYSTEM";
        public const string TRANSPORT = "TRAN";
        public const string TVPMETHOD = "TVPM";
        public const string VISCOSITY = "VISC";
        public const string VLE = "VLE"; // see LLE
        public const string VLLE = "VLLE"; // see LLE
        public const string WATER = "WATE";
    }

    /// <summary>
    /// Keywords of the RXDATA section.
    /// </summary>
    public static class CReactionData
    {
        public const string ACTIVATION = "ACTI";
        public const string COMPONENT = "COMP";
        /// <summary>
        /// EBASIS and KBASIS, like EPHASE/KPHASE and EEXPONENT/KORDER, differ in their first letter
        /// only, so the first letter decides between the two keywords of each pair.
        /// </summary>
        public const string EBASIS = "EBAS";
        public const string EEXPONENT = "EEXP";
        public const string EPHASE = "EPHA";
        public const string EQUILIBRIUM = "EQUI";
        public const string HEAT = "HEAT";
        public const string HORX = "HORX";
        /// <summary>
        /// ID is two letters, so any word beginning with ID matches it.
        /// </summary>
        public const string ID = "ID";
        public const string KBASIS = "KBAS";
        /// <summary>
        /// "KINE" equals CUnitOperation.KINETICS. A string test alone cannot tell the two apart.
        /// </summary>
        public const string KINETIC = "KINE";
        public const string KORDER = "KORD";
        public const string KPHASE = "KPHA";
        public const string LIQUID = "LIQU";
        public const string NAME = "NAME";
        public const string PEXP = "PEXP";
        /// <summary>
        /// REFCOMP, REFPHASE and REFTEMP share "REF" and differ only at the fourth letter, so all
        /// four letters are needed to tell them apart.
        /// </summary>
        public const string REFCOMP = "REFC";
        public const string REFPHASE = "REFP";
        public const string REFTEMP = "REFT";
        public const string STOICHIOMETRY = "STOI";
        public const string TEXPONENT = "TEXP";
        public const string VAPOR = "VAPO";
    }

    /// <summary>
    /// Keywords of the UNIT OPERATIONS section: the unit statements, their sub-statements and
    /// parameters.
    /// </summary>
    public static class CUnitOperation
    {
        /// <summary>
        /// ACTIVATION and ACTIVITY both hold "ACTI", so a test against either constant accepts
        /// exactly the same words.
        /// </summary>
        public const string ACTAREA = "ACTA";
        public const string ACTIVATION = "ACTI";
        public const string ACTIVITY = "ACTI";
        public const string ADIABATIC = "ADIA";
        public const string AFAC = "AFAC";
        public const string AIRCOOLEDHX = "ACE"; // the air-cooled exchanger statement is ACE
        public const string AIRSIDE = "AIR"; // SIDE(AIR): compared whole, ignoring case
        public const string APPROACH = "APPR";
        public const string AROUGH = "AROUGH"; // whole word: P2Pipe splits at AROUGH + "="
        public const string ATTACH = "ATTA";
        public const string BACK = "BACK";
        public const string BAFFLE = "BAFF";
        /// <summary>
        /// BASE and BASESEGMENT are the same text. The two names give no separate match.
        /// </summary>
        public const string BASE = "BASE";
        public const string BASESEGMENT = "BASE";
        // stream calculator specs FBTMS, RBTMS, CBTMS: they must not start with BTMS (tested
        // first); R marks a rate spec
        public const string BOTTOMCOMP = "CBTM";
        public const string BOTTOMFRACTION = "FBTM"; // see BOTTOMCOMP
        public const string BOTTOMRATE = "RBTM"; // see BOTTOMCOMP
        /// <summary>
        /// BTEMP, BTMS and BTRIAL share only "BT". BTEM and BTRI differ from BTMS at the third
        /// letter, so none of them is a prefix of another.
        /// </summary>
        public const string BTEMP = "BTEM";
        public const string BTMS = "BTMS";
        public const string BTRIAL = "BTRI";
        public const string BUBBLE = "BUBB";
        public const string BUBBLETEMPERATURE = "BUBT"; // stream calculator product flag BUBT
        public const string BULK = "BULK";
        public const string BVLE = "BVLE";
        public const string CALC = "CALC";
        /// <summary>
        /// CAP is a prefix of CAPA, so a CAP test also accepts CAPACITY; for example,
        /// "CAPACITY".StartsWith("CAP") is true. CAPACITY has to be tested before CAP.
        /// </summary>
        public const string CAP = "CAP";
        public const string CAPACITY = "CAPA";
        public const string CASE = "CASE";
        public const string CATALYST = "CATA";
        public const string CAVE = "CAVE";
        public const string CBASIS = "CBAS";
        public const string CEFF = "CEFF";
        public const string CESTIMATE = "CEST";
        /// <summary>
        /// CF and CV are two letters each. CV is also a prefix of CVAR, so a CV test accepts CVAR
        /// words as well.
        /// </summary>
        public const string CF = "CF";
        public const string CHARGE = "CHAR";
        public const string CHECK = "CHEC";
        public const string CHEMDIST = "CHEM";
        public const string COCURRENT = "COCU";
        public const string COLD = "COLD";
        public const string COLUMN = "COLU";
        // SIDE(COMBUSTION): compared whole, ignoring case
        public const string COMBUSTIONSIDE = "COMBUSTION";
        /// <summary>
        /// COMPONENT, COMPONENTS and COMPRESSOR all hold "COMP", so a test against any one of them
        /// accepts the words of all three.
        /// </summary>
        public const string COMPONENT = "COMP";
        public const string COMPONENTS = "COMP";
        public const string COMPRESSOR = "COMP";
        public const string CONC = "CONC";
        public const string CONCENTRATION = "CONC";
        /// <summary>
        /// CONDENSER has the same text as CStream.CONDUCTIVITY and CThermo.CONDUCTIVITY.
        /// </summary>
        public const string CONDENSER = "COND";
        public const string CONFIG = "CONF";
        public const string CONSTANT = "CONS";
        /// <summary>
        /// CONTINUE and CONTROL both hold "CONT". The fourth letter does not separate them.
        /// </summary>
        public const string CONTINUE = "CONT";
        public const string CONTROL = "CONT";
        /// <summary>
        /// CONVERSION "CONV" and CONVERSIONREACTOR "CONR" differ at the fourth letter. Neither
        /// one's test accepts the other's word.
        /// </summary>
        public const string CONVERSION = "CONV";
        public const string CONVERSIONREACTOR = "CONR"; // the statement is CONREACTOR
        public const string COOLER = "COOL";
        public const string COUNTERCURRENT = "COUN";
        /// <summary>
        /// CP is a prefix of CPAR and CPLO, so a CP test also accepts CPARAMETER and CPLOT. The
        /// longer ones have to be tested first.
        /// </summary>
        public const string CP = "CP";
        public const string CPARAMETER = "CPAR";
        public const string CPLOT = "CPLO";
        public const string CRYSTALLIZER = "CRYS";
        public const string CSAPPROACH = "CSAP";
        public const string CSDESIGN = "CSDE";
        public const string CSIZE = "CSIZ";
        public const string CSMAX = "CSMA";
        public const string CSMETHOD = "CSME";
        public const string CSTEP = "CSTE";
        public const string CSTReactor = "CSTR";
        public const string CSURFACETENSION = "CSUR";
        public const string CTEMP = "CTEM";
        public const string CUTOFF = "CUTO";
        public const string CV = "CV";
        public const string CVAR = "CVAR";
        public const string DAMP = "DAMP";
        public const string DATA = "DATA";
        public const string DCAREA = "DCAR";
        public const string DCC = "DCC";
        public const string DCOEF = "DCOE";
        public const string DCRESTIME = "DCRE";
        public const string DCW = "DCW";
        public const string DEFINE = "DEFI";
        public const string DELX = "DELX";
        public const string DEPRESSURE = "DEPR";
        public const string DERIV = "DERI";
        public const string DESIGN = "DESI";
        // also a bare flag (BVLE, CONSTANT=DEW, RATEFRAC DEW=), so no space or "=" may follow
        public const string DEW = "DEW";
        /// <summary>
        /// DEWHC, DEWTEMPERATURE and DEWWATER all start with "DEW". A plain StartsWith("DEW") test
        /// would accept each of them as the DEW flag.
        /// </summary>
        public const string DEWHC = "DEWH";
        public const string DEWTEMPERATURE = "DEWT"; // stream calculator product flag DEWT
        public const string DEWWATER = "DEWW";
        public const string DIAGRAM = "DIAG";
        public const string DIAMETER = "DIAM";
        public const string DISSOLVER = "DISS";
        /// <summary>
        /// DP is a prefix of every DP keyword below (DPCA, DPCO, DPES, DPFL, DPIN, DPMA, DPME,
        /// DPPA, DPSE, DPTO, DPTR), so a bare DP test accepts all of them.
        /// </summary>
        public const string DLTAPRESSURE = "DP"; // the pressure-drop keyword is DP
        public const string DMIN = "DMIN";
        public const string DNAME = "DNAM";
        public const string DPCALC = "DPCA";
        /// <summary>
        /// DPCOL and DPCORR are the same text, "DPCO".
        /// </summary>
        public const string DPCOL = "DPCO";
        public const string DPCORR = "DPCO";
        public const string DPEST = "DPES";
        public const string DPFLOOD = "DPFL";
        public const string DPIN = "DPIN";
        public const string DPMAX = "DPMA";
        public const string DPMETHOD = "DPME";
        public const string DPPACK = "DPPA";
        public const string DPSECTION = "DPSE";
        public const string DPTOL = "DPTO";
        public const string DPTRAY = "DPTR";
        public const string DRAW = "DRAW";
        /// <summary>
        /// Without the "=", a DT test would also accept DTADIABATIC-style words, that is DTAD,
        /// DTBB, DTFE and DTIM.
        /// </summary>
        public const string DT = "DT"; // P2RigorousDistillation appends "=" itself
        public const string DTAD = "DTAD";
        public const string DTBB = "DTBB";
        public const string DTFEED = "DTFE";
        public const string DTIME = "DTIM";
        public const string DUTY = "DUTY";
        public const string EFACTOR = "EFAC";
        /// <summary>
        /// EFF is a prefix of EFFI, so an EFF test also accepts EFFICIENCY. EFFICIENCY has to be
        /// tested before EFF.
        /// </summary>
        public const string EFF = "EFF";
        public const string EFFICIENCY = "EFFI";
        public const string ELEMENTS = "ELEM";
        public const string ELEVATION = "ELEV";
        public const string ELIMINATE = "ELIM";
        // whole word: split keys are found inside words, and IO would cut ENHA|NCED|IO apart
        public const string ENHANCEDIO = "ENHANCEDIO";
        public const string ENTH = "ENTH";
        public const string ENTRAINMENT = "ENTR";
        public const string EQUILBRIUM = "EQUI";
        public const string EQUILIBRIUMREACTOR = "EQUR"; // the statement is EQUREACTOR
        public const string ERRINC = "ERRI";
        public const string ESTDIAM = "ESTD";
        public const string ESTIMATE = "ESTI";
        public const string EVALUATE = "EVAL";
        public const string EXPANDER = "EXPA";
        public const string EXTENT = "EXTE";
        public const string FACTOR = "FACT";
        public const string FANE = "FANE";
        public const string FANH = "FANH";
        public const string FEED = "FEED";
        public const string FESTIMATE = "FEST";
        public const string FIBTOL = "FIBT";
        public const string FINALTIME = "FINA";
        public const string FINS = "FINS";
        public const string FLAPPROACH = "FLAP";
        public const string FLASH = "FLAS";
        // FLEXE and FLEXI differ in the fifth letter; the packing type is later tested with
        // "FLEXE"/"FLEXI"
        public const string FLEXE = "FLEXE";
        public const string FLEXI = "FLEXI"; // see FLEXE
        public const string FLOOD = "FLOO";
        public const string FLOWEFF = "FLOW";
        public const string FRACTION = "FRAC";
        public const string FREEWATER = "FREE";
        public const string FREQUENCY = "FREQ";
        public const string FRICTION = "FRIC";
        public const string FRIDATA = "FRID";
        public const string FROM = "FROM";
        public const string FURNACE = "FURN";
        public const string FZONE = "FZON";
        public const string GEAR = "GEAR";
        public const string GIBBSREACTOR = "GIBB";
        public const string HCURVE = "HCUR";
        public const string HEAD = "HEAD";
        /// <summary>
        /// HEAT and HEATEREFF hold the same text. HEAT also equals CReactionData.HEAT.
        /// </summary>
        public const string HEAT = "HEAT";
        public const string HEATEREFF = "HEAT";
        public const string HEIGHT = "HEIG";
        public const string HETP = "HETP";
        public const string HMETHOD = "HMET";
        public const string HOLDUP = "HOLD";
        public const string HOLEAREA = "HOLE";
        public const string HOMOTOPY = "HOMO";
        public const string HORIZONTAL = "HORI";
        public const string HOT = "HOT";
        public const string HTAREA = "HTAR";
        // a prefix of HTCVAP and HTCLIQ, as P2DEPRESSUREUtility says
        public const string HTC = "HTC";
        public const string HTCFAC = "HTCF";
        public const string HTCLIQ = "HTCL";
        /// <summary>
        /// HTCO and HTCOEF are the same text, and both start with HTC, so an HTC test accepts them
        /// as well as HTCF, HTCL and HTCV.
        /// </summary>
        public const string HTCO = "HTCO";
        public const string HTCOEF = "HTCO";
        public const string HTCVAP = "HTCV";
        public const string HTRATE = "HTRA";
        public const string HVARYFLAG = "HVAR";
        /// <summary>
        /// HXCALC starts with "HX", so a SIMPLEHEATEXCHANGER test accepts it too, as it does HXRIG.
        /// </summary>
        public const string HXCALC = "HXCA";
        public const string HYDRATE = "HYDR";
        public const string INHIBITOR = "INHI";
        /// <summary>
        /// INITIAL and INITIALPHASE, like INTEGER and INTERFACE below, are pairs with one text
        /// each, so the test cannot separate the two words of a pair.
        /// </summary>
        public const string INITIAL = "INIT";
        public const string INITIALPHASE = "INIT";
        public const string INTALOX = "INTA";
        public const string INTEGER = "INTE";
        public const string INTERFACE = "INTE";
        /// <summary>
        /// IO is two letters. A StartsWith test accepts any word beginning with IO, and a search
        /// inside a word also finds it in ENHANCEDIO.
        /// </summary>
        public const string IO = "IO";
        public const string IPLOT = "IPLO";
        public const string IPRESSURE = "IPRE";
        public const string IPRINT = "IPRI";
        public const string ISENTROPIC = "ISEN";
        public const string ISOTHERMAL = "ISO"; // ISO, which also starts ISOTHERMAL
        public const string ITEMP = "ITEM";
        /// <summary>
        /// ITER and ITERATIONS are the same text.
        /// </summary>
        public const string ITER = "ITER";
        public const string ITERATIONS = "ITER";
        public const string IWAREA = "IWAR";
        /// <summary>
        /// KEY is a prefix of KEYH and KEYL, so a KEY test also accepts KEYH and KEYL words. Those
        /// have to be tested first.
        /// </summary>
        public const string KEY = "KEY";
        public const string KEYH = "KEYH";
        public const string KEYL = "KEYL";
        public const string KFACTOR = "KFAC";
        public const string KGWIREGAUZE = "KGWI";
        public const string KINETICS = "KINE";
        public const string KORDER = "KORD";
        public const string KPRINT = "KPRI";
        public const string L1DRAW = "L1DR";
        public const string L1PART = "L1PA";
        public const string L2DRAW = "L2DR";
        public const string L2PART = "L2PA";
        public const string LBYPASSFRAC = "LBYP";
        public const string LDRAW = "LDRA";
        public const string LENGTH = "LENG";
        public const string LFEST = "LFES";
        public const string LFRAC = "LFRA";
        public const string LINE = "LINE";
        public const string LIQHEIGHT = "LIQH";
        public const string LIQMIX = "LIQM";
        public const string LIQUID = "LIQU";
        public const string LLEX = "LLEX";
        public const string LNGHEATEXCHANGER = "LNGH"; // the statement is LNGHX
        public const string LOG = "LOG";
        public const string LSODA = "LSOD";
        public const string MAKEUP = "MAKE";
        public const string MATERIAL = "MATE";
        public const string MAXPRESSURE = "MAXP";
        public const string MAXSTEPS = "MAXS";
        /// <summary>
        /// MAXTEMP and MAXTRIAL both hold "MAXT". MAXPRESSURE and MAXSTEPS differ from them at the
        /// fourth letter.
        /// </summary>
        public const string MAXTEMP = "MAXT";
        public const string MAXTRIAL = "MAXT";
        public const string MELTER = "MELT";
        public const string METHOD = "METH";
        public const string MIXER = "MIXE";
        public const string MODEL = "MODE";
        public const string MTCOEF = "MTCO";
        public const string MTRATE = "MTRA";
        /// <summary>
        /// NAME and NAMES hold the same text. NAME also equals CReactionData.NAME.
        /// </summary>
        public const string NAME = "NAME";
        public const string NAMES = "NAME";
        public const string NET = "NET";
        public const string NOACCEL = "NOAC";
        public const string NOHBALANCE = "NOHB";
        public const string NONVOLATILE = "NONV";
        public const string NOPRINT = "NOPR";
        public const string NOTSEPARATE = "NOTS";
        public const string NPS = "NPS";
        public const string NSTEPS = "NSTE";
        public const string NUMBER = "NUMB";
        public const string OPENPIPE = "OPEN";
        /// <summary>
        /// OPERATION and OPERATION_PHASE share "OPER", so telling them apart rests on context.
        /// </summary>
        public const string OPERATION = "OPER";
        public const string OPERATION_PHASE = "OPER"; // the flash OPERATION PHASE=... statement
        public const string OPTION = "OPTI";
        // stream calculator specs FOVHD, ROVHD, COVHD: they must not start with OVHD (tested
        // first); R marks a rate spec
        public const string OVERHEADCOMP = "COVH";
        public const string OVERHEADFRACTION = "FOVH"; // see OVERHEADCOMP
        public const string OVERHEADRATE = "ROVH"; // see OVERHEADCOMP
        public const string OVHD = "OVHD";
        // head of the flash notes, followed by the UID
        public const string P2Head_Flash = "FLASH UID=";
        /// <summary>
        /// PA is a prefix of PACK, PARA, PART and PASS, so a PA test accepts PACKING, PARAMETER,
        /// PARTIALPRESSURE and PASSES too.
        /// </summary>
        public const string PA = "PA";
        public const string PACKING = "PACK";
        public const string PARAMETER = "PARA";
        public const string PARTIALPRESSURE = "PART";
        public const string PASSES = "PASS";
        public const string PBACK = "PBAC";
        public const string PDESIGN = "PDES";
        public const string PDIAM = "PDIA";
        public const string PERCENT = "PERC";
        /// <summary>
        /// PEST and PESTIMATE are the same text.
        /// </summary>
        public const string PEST = "PEST";
        public const string PESTIMATE = "PEST";
        public const string PEXP = "PEXP";
        public const string PFINAL = "PFIN";
        public const string PHASE = "PHAS";
        public const string PHYSPROP = "PHYS";
        /// <summary>
        /// PIN is a prefix of PINL, so a PIN test also accepts PINLET. PINLET has to be tested
        /// first.
        /// </summary>
        public const string PIN = "PIN";
        public const string PINLET = "PINL";
        public const string PIPE = "PIPE";
        public const string PLENGTH = "PLEN";
        public const string PLOT = "PLOT";
        public const string PLUGFLOW = "PLUG";
        public const string PMIN = "PMIN";
        public const string POINTS = "POIN";
        public const string POLY = "POLY";
        public const string POPT = "POPT";
        public const string PORDER = "PORD";
        public const string PORO = "PORO";
        public const string POUTLET = "POUT";
        public const string PPROFILE = "PPRO";
        public const string PRATIO = "PRAT";
        public const string PRELIEF = "PREL";
        public const string PRESSURE = "PRES";
        public const string PRINT = "PRIN";
        public const string PROCESSSIDE = "PROCESS"; // SIDE(PROCESS): compared whole, ignoring case
        public const string PRODUCT = "PROD";
        // stream calculator specs FPRODUCT, RPRODUCT, CPRODUCT: they must not start with PROD
        // (tested first)
        public const string PRODUCTCOMP = "CPRO";
        public const string PRODUCTFRACTION = "FPRO"; // see PRODUCTCOMP
        public const string PRODUCTRATE = "RPRO"; // see PRODUCTCOMP
        /// <summary>
        /// PROFILE and PROFLAG hold "PROF", and PROPTABLES holds "PROP". The last equals
        /// CStream.PROP and CThermo.PROPERTY.
        /// </summary>
        public const string PROFILE = "PROF";
        public const string PROFLAG = "PROF";
        public const string PROPTABLES = "PROP";
        public const string PRSWITCH = "PRSW";
        public const string PSHAPE = "PSHA";
        public const string PSPEC = "PSPE";
        public const string PSTART = "PSTA";
        public const string PTOP = "PTOP";
        public const string PUMP = "PUMP";
        /// <summary>
        /// QCOL and QCOLUMN are the same text.
        /// </summary>
        public const string QCOL = "QCOL";
        public const string QCOLUMN = "QCOL";
        public const string QCOND = "QCON";
        public const string QFAC = "QFAC";
        public const string QREBO = "QREB";
        public const string QSPEC = "QSPE";
        public const string QTRAY = "QTRA";
        /// <summary>
        /// RATE and RATEFRAC share "RATE", which is also CStream.RATE.
        /// </summary>
        public const string RATE = "RATE";
        public const string RATEFRAC = "RATE";
        /// <summary>
        /// REACTANTS and REACTION share "REAC".
        /// </summary>
        public const string REACTANTS = "REAC";
        public const string REACTION = "REAC";
        public const string REBOILER = "REBO";
        public const string RECOVERY = "RECO";
        public const string REFLUX = "REFL";
        public const string REFRPM = "REFR";
        public const string REFSTRM = "REFS";
        /// <summary>
        /// RELIEFTIME and RELIEFVALVE share "RELI".
        /// </summary>
        public const string RELIEFTIME = "RELI";
        public const string RELIEFVALVE = "RELI";
        public const string RESET = "RESE";
        public const string RETURNUNIT = "RETU";
        public const string RFCALC = "RFCA";
        public const string RFIEG = "RFIE";
        public const string RFPRINT = "RFPR";
        // the statement is HXRIG (tested before HX)
        public const string RIGOROUSHEATEXCHANGER = "HXRI";
        public const string RPM = "RPM";
        public const string RRATIO = "RRAT";
        public const string RROUGH = "RROUGH"; // whole word: P2Pipe splits at RROUGH + "="
        public const string RTEMP = "RTEM";
        public const string RTEST = "RTES";
        public const string RUNGEKUTTA = "RUNG";
        public const string RXCALC = "RXCA";
        public const string RXSTOIC = "RXST";
        public const string SECTION = "SECT";
        public const string SEGMENTS = "SEGM";
        public const string SEPARATE = "SEPA";
        public const string SFACTOR = "SFAC";
        public const string SHEL = "SHEL";
        public const string SHELL = "SHELL"; // the long spelling, tested beside SHEL
        public const string SIDE = "SIDE";
        // whole word: both side columns share SIDE; also the column identification
        public const string SIDERECTIFIER = "SIDERECTIFIER";
        // whole word: both side columns share SIDE; also the column identification
        public const string SIDESTRIPPER = "SIDESTRIPPER";
        public const string SIEVE = "SIEV";
        public const string SIMPLEHEATEXCHANGER = "HX"; // the statement is HX
        public const string SIZE = "SIZE";
        public const string SNOZZLE = "SNOZ";
        public const string SOLVE = "SOLV";
        public const string SPACING = "SPAC";
        /// <summary>
        /// SPEC and SPECIFICATION share one text, as do SPHE and SPHERICAL, and SPLITFRAC and
        /// SPLITTER below.
        /// </summary>
        public const string SPEC = "SPEC";
        public const string SPECIFICATION = "SPEC";
        public const string SPHE = "SPHE";
        public const string SPHERICAL = "SPHE";
        public const string SPLITFRAC = "SPLI";
        public const string SPLITTER = "SPLI";
        public const string START = "STAR";
        /// <summary>
        /// STEPSIZE and STEPTIME share "STEP".
        /// </summary>
        public const string STEPSIZE = "STEP";
        public const string STEPTIME = "STEP";
        public const string STOP = "STOP";
        public const string STREAM = "STRE";
        public const string STREAMCALCULATOR = "STCA"; // the statement is STCALCULATOR
        public const string SULZER = "SULZ";
        public const string SUMMARY = "SUMM";
        public const string SUPERCEDE = "SUPE";
        public const string SURE = "SURE";
        public const string TAMBIENT = "TAMB";
        public const string TEFF = "TEFF";
        public const string TEMPERATURE = "TEMP";
        public const string TESTIMATE = "TEST";
        public const string TEXPONENT = "TEXP";
        public const string TFLOW = "TFLO";
        public const string THERMAL = "THER";
        public const string THICKNESS = "THIC";
        public const string TIN = "TIN";
        public const string TLDT = "TLDT";
        public const string TLOAD = "TLOA";
        /// <summary>
        /// TMAX and TMax, and TMIN and TMin, are the same text under two spellings of the name.
        /// VMAX and VMax below are alike.
        /// </summary>
        public const string TMAX = "TMAX";
        public const string TMax = "TMAX";
        public const string TMIN = "TMIN";
        public const string TMin = "TMIN";
        public const string TNOZZLE = "TNOZ";
        /// <summary>
        /// TO is a prefix of TOLE, TOTA and TOUT, so a TO test accepts TOLERANCE, TOTAL and TOUT
        /// words unless those are tested first.
        /// </summary>
        public const string TO = "TO";
        public const string TOLERANCE = "TOLE";
        public const string TOTAL = "TOTA";
        public const string TOUT = "TOUT";
        public const string TPROFILE = "TPRO";
        public const string TPSPEC = "TPSP";
        public const string TRATE = "TRAT";
        public const string TRAY = "TRAY";
        /// <summary>
        /// TRAY and TRAYSPERSEGMENT share "TRAY".
        /// </summary>
        public const string TRAYSPERSEGMENT = "TRAY";
        public const string TRIAL = "TRIA";
        /// <summary>
        /// TSFEED, TSIZE, TSLIQUID, TSTR and TSVAPOR differ from the third letter on, so none of
        /// them is a prefix of another.
        /// </summary>
        public const string TSFEED = "TSFE";
        public const string TSIZE = "TSIZ";
        public const string TSLIQUID = "TSLI";
        public const string TSTR = "TSTR";
        public const string TSVAPOR = "TSVA";
        public const string TTEMP = "TTEM";
        public const string TUBES = "TUBE"; // the TUBE statement; SIDE(TUBE) is compared whole
        public const string TYPE = "TYPE";
        /// <summary>
        /// A StartsWith test on U alone also accepts UID, UPPE, USID and UTIL words. U works as a
        /// keyword of its own only when compared whole or with more text after it.
        /// </summary>
        public const string U = "U";
        public const string UID = "UID";
        public const string UPPERDEWPOINT = "UPPE";
        public const string USID = "USID";
        public const string UTILITY = "UTIL";
        /// <summary>
        /// V1 and V4 differ in their digit and are two characters each.
        /// </summary>
        public const string V1 = "V1";
        public const string V4 = "V4";
        public const string VALUE = "VALU";
        public const string VALVE = "VALV";
        public const string VAPMIX = "VAPM";
        public const string VAPOR = "VAPO";
        public const string VAPVOLPCT = "VAPV";
        public const string VARY = "VARY";
        public const string VBYPASSFRAC = "VBYP";
        public const string VDRAW = "VDRA";
        public const string VERSION = "VERS";
        public const string VERTICAL = "VERT";
        public const string VESSEL = "VESS";
        public const string VESTIMATE = "VEST";
        public const string VFEST = "VFES";
        public const string VFRAC = "VFRA";
        /// <summary>
        /// VLLECHECK holds "VLLE", the same text as the CThermo VLLE qualifier.
        /// </summary>
        public const string VLLECHECK = "VLLE";
        public const string VMAX = "VMAX";
        public const string VMax = "VMAX";
        public const string VOIDFRACTION = "VOID";
        public const string VOLFACTOR = "VOLF";
        /// <summary>
        /// VOLUME and VOLUMN are the same text.
        /// </summary>
        public const string VOLUME = "VOLU";
        public const string VOLUMN = "VOLU";
        public const string VTOL = "VTOL";
        public const string WATER = "WATE";
        public const string WEIGHT = "WEIG";
        public const string WEIRHEIGHT = "WEIR";
        public const string WLEN = "WLEN";
        public const string WORK = "WORK";
        public const string WTOL = "WTOL";
        public const string XCOMP = "XCOM";
        public const string XOPTION = "XOPT";
        public const string XVALUES = "XVAL";
        public const string YCOMP = "YCOM";
        /// <summary>
        /// ZONES is matched by its prefix "ZONE", which accepts both ZONE and ZONES.
        /// </summary>
        public const string ZONES = "ZONE";
    }
}
