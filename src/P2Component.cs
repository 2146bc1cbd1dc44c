/*
 * Parses the children of a component-data P2BaseObject into library component IDs, nonlibrary
 * components, petroleum pseudocomponents, assay settings, cutpoint sets and per-component property
 * tables, then converts them into a single HYSYSComponent. The constructor is the first call: it
 * sends each child line to a Build method by keyword prefix and registers the instance in the
 * shared g_Map under Categories.Component, which is what the static name-lookup helpers read.
 * Convert2HYSYSObj is the second call; its assay and blend parts also read the stream object
 * registered in g_Map under Categories.Stream. Parse failures set bParsingError and mapping
 * failures set bMappingError, and each phase logs a message when its flag is set. Conversion can
 * open modal dialogs for component and assay-curve problems.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Common;
using HYSYSObjects;
using P2DataMapResult;

namespace P2Objects
{
    /// <summary>
    /// component class
    /// </summary>
    public class P2Component : P2BaseObject
    {
        #region inner class

        /// <summary>
        /// library component id
        /// </summary>
        public class LIBID
        {
            /// <summary>
            /// components of library
            /// </summary>
            public IDictionary<string, CompLIBID> LIBIDs { get; set; }

            /// <summary>
            /// local library (from where ?)
            /// </summary>
            public CompBank Bank { get; set; }

            /// <summary>
            /// deal with additional informations
            /// </summary>
            public string Fill { get; set; }

            /// <summary>
            /// Creates the dictionary and Bank up front because BuildLIBID writes into LIBIDs, Fill
            /// and Bank without null checks. P2Component's constructor creates one LIBID on the
            /// first LIBID line, so every later LIBID line adds to this same object. Fill stays
            /// null unless a FILL part is present.
            /// </summary>
            public LIBID()
            {
                // Keys are the component index text exactly as written in the input, not the
                // parsed number. The same index repeated with the same spelling makes Add throw;
                // BuildLIBID catches that, sets bParsingError and drops the rest of that line.
                // Entries diverted as duplicate names never land here.
                LIBIDs = new Dictionary<string, CompLIBID>();
                Bank = new CompBank();
            }

            /// <summary>
            /// Receives the values after BANK=: the first token goes to LIBID and the second, when
            /// present, to BankID. Both stay null when no LIBID line has a BANK part.
            /// </summary>
            public class CompBank
            {
                public string LIBID { get; set; }
                public string BankID { get; set; }
            }

            /// <summary>
            /// One library entry. nIndex is the component number that GetAllComponents uses as key
            /// and that the InvariantProperties tables share; Name is the key passed to the
            /// component map lookups and the name reported in notes and logs.
            /// </summary>
            public class CompLIBID
            {
                /// <summary>
                /// component id
                /// </summary>
                public int nIndex { get; set; }

                /// <summary>
                /// compoennt name
                /// </summary>
                public string Name { get; set; }

                /// <summary>
                /// if there are more than one components with same name this identifier must be added. Otherwise the software is not able to identify the right component.
                /// * For flash3 calculations with different components, e.g. with WATER and WATER-2 the correct CAS-Registry-no must be introduced, 
                /// in order to converge correctly (otherwise the solver uses one component instead of two).
                /// </summary>
                public string Number { get; set; }

                /// <summary>
                /// Multiple aliases for component. In the case of OASIS simultation
                /// </summary>
                public string Alias { get; set; }
            }
        }

        /// <summary>
        /// not lib component class
        /// </summary>
        public class Nonlibrary
        {
            /// <summary>
            /// not lib component id ?
            /// </summary>
            public IDictionary<int, string> Data { get; set; }

            /// <summary>
            /// deal with additional informations
            /// </summary>
            public string Fill { get; set; }

            /// <summary>
            /// Data maps component number to name. BuildNonlibrary assigns a new Nonlibrary for
            /// every NONLIBRARY line, so only the entries of the last such line survive.
            /// </summary>
            public Nonlibrary()
            {
                Data = new Dictionary<int, string>();
            }
        }

        /// <summary>
        /// Assay section
        /// </summary>
        public class Assay
        {
            /// <summary>
            /// mathematical procedure to be used to describe basic assay data
            /// default is Spline
            /// </summary>
            public string Fit { get; set; }

            /// <summary>
            /// mathematical procedure to be used to characterize assay data for use in calculations
            /// default is SIMSCI
            /// </summary>
            public string Characterize { get; set; }

            /// <summary>
            /// which method used for calculating molecular weights
            /// default is SIMSCI
            /// </summary>
            public string MW { get; set; }

            /// <summary>
            /// the method used to convert ASTM D86 or D1160 data to the equivalent TBP assay
            /// default is API
            /// </summary>
            public string Conversion { get; set; }

            /// <summary>
            /// whether to read the HYSIM/HYSYS blend block into Curve Fit
            /// deault is CURRENT
            /// </summary>
            public string Curvefit { get; set; }

            /// <summary>
            /// data type for API gravity
            /// deault is WATSONK
            /// </summary>
            public string Gravity { get; set; }

            /// <summary>
            /// starting % volume on TBP curve for Simulation Assay
            /// deault is 1
            /// </summary>
            public double TBPIP { get; set; }

            /// <summary>
            /// ending % volume on TBP curve for Simulation Assay
            /// deault is 98
            /// </summary>
            public double TBPEP { get; set; }

            /// <summary>
            /// how to use normal boiling points or molecular weights 
            /// when they are included on the assay data
            /// </summary>
            public string NBP { get; set; }

            /// <summary>
            /// how to ajust Simulation Kvreconcile for Simulation Assay
            /// </summary>
            public string Kvreconcile { get; set; }

            /// <summary>
            /// for traceablity
            /// </summary>
            public string SourceStr { get; set; }

            /// <summary>
            /// Defaults that BuildAssayInfo overwrites keyword by keyword, so a keyword missing
            /// from the ASSAY line keeps the value set here. NBP and SourceStr are not defaulted
            /// and stay null until BuildAssay or BuildAssayInfo sets them.
            /// </summary>
            public Assay()
            {
                Fit = "SPLINE";
                Characterize = "SIMSCI";
                MW = "SIMSCI";
                Conversion = "API87";
                Curvefit = "CURRENT";
                Gravity = "WATSONK";
                Kvreconcile = "TAIL";

                // BuildAssayInfo replaces these only when a TBPIP or TBPEP entry parses as a
                // double; a failed parse leaves the default and sets bParsingError.
                TBPIP = 1.0;
                TBPEP = 98.0;
            }
        }

        /// <summary>
        /// cutpoints class
        /// </summary>
        public class Cutpoint
        {
            /// <summary>
            /// starting temperature
            /// </summary>
            public double StartCutPoint { get; set; }
            /// <summary>
            /// the name of the Cutset to use.
            /// </summary>
            public string CUTSET { get; set; }

            /// <summary>
            /// the name of the Blend for which to use the cutpoints.
            /// </summary>
            public string BLEND { get; set; }

            /// <summary>
            /// use the Cuts on the STREAM Property Input Default Data panel.
            /// </summary>
            public bool DEFAULT { get; set; }

            /// <summary>
            /// the number of Cuts to be made in order, starting with the lowest
            /// </summary>
            public Dictionary<double, double> TBPCUTS { get; set; }
        }

        /// <summary>
        /// invariant properties
        /// </summary>
        public class InvariantProperties
        {
            // molecular weight of compoennt
            public Dictionary<int, double> MW { get; set; }

            // specific gravity
            public Dictionary<int, double> SPGR { get; set; }

            /// <summary>
            /// Values keyed by component number. GetPETROLEUMs and CreateHYSYSNolibrary wrap each
            /// one in a DoubleValue tagged "API" and pass it to the mass-density converter rather
            /// than using it directly.
            /// </summary>
            public Dictionary<int, double> API { get; set; }

            // normal boiling point
            public Dictionary<int, DoubleValue> NBP { get; set; }

            // acentric factor
            public Dictionary<int, double> ACENTRIC { get; set; }

            // molar volume
            public Dictionary<int, TypeUnitValue> VC { get; set; }

            // critical temperature of component
            public Dictionary<int, DoubleValue> TC { get; set; }

            // critical pressure of component
            public Dictionary<int, DoubleValue> PC { get; set; }

            // critical compressibility factor of component
            public Dictionary<int, double> ZC { get; set; }

            // rackett compressibility
            public Dictionary<int, double> RACKETT { get; set; }

            // carbon number of component
            public Dictionary<int, double> CNUM { get; set; }

            // atomic number of component
            public Dictionary<int, double> ZNUM { get; set; }

            // dipole of component
            public Dictionary<int, DoubleValue> DIPOLE { get; set; }
            // radius of gyration
            public Dictionary<int, DoubleValue> RADIUS { get; set; }
            // solubility parameter
            public Dictionary<int, double> SOLUPARA { get; set; }
            // molar volume type Molar/Mass
            public Dictionary<int, TypeUnitValue> MOLVOL { get; set; }

            // bulk densit
            public Dictionary<int, DoubleValue> STDDENSITY { get; set; }
            // heat of combustion in solid state
            public Dictionary<int, TypeUnitValue> HCOMBUST { get; set; }

            // heat of vaporization at boiling point
            public Dictionary<int, TypeUnitValue> HVAPORIZE { get; set; }

            // heat of fusion at melting point
            public Dictionary<int, TypeUnitValue> HFUSION { get; set; }

            // melt point
            public Dictionary<int, DoubleValue> NMP { get; set; }

            // triple point pressure
            public Dictionary<int, DoubleValue> PTP { get; set; }

            // triple point temperature
            public Dictionary<int, DoubleValue> TTP { get; set; }

            // gross high heating value
            public Dictionary<int, TypeUnitValue> GHV { get; set; }

            // lower higt heating value
            public Dictionary<int, TypeUnitValue> LHV { get; set; }

            // solid vapor pressure template
            public Dictionary<int, double> SVTB { get; set; }

            // solid liquid temperature template
            public Dictionary<int, double> SLTB { get; set; }

            // solid liquid melting temperature template
            public Dictionary<int, double> SLTM { get; set; }

            // heat of vaporization template
            public Dictionary<int, double> HVTB { get; set; }

            // heat of fusion template
            public Dictionary<int, double> HLTB { get; set; }

            // melting point template
            public Dictionary<int, double> HLTM { get; set; }

            /// <summary>
            /// Filled only from DENSITY lines containing the TABULAR keyword: each component number
            /// maps to the average of its tabulated values, in the unit taken from the line's
            /// brackets. CreateHYSYSNolibrary uses it as the standard density only when that
            /// component has no STDDENSITY, SPGR or API entry.
            /// </summary>
            public Dictionary<int, DoubleValue> DENSITY { get; set; }
        }

        #endregion

        #region static helpers

        /// <summary>
        /// get all components by their index
        /// </summary>
        /// <returns></returns>
        public static Dictionary<int, string> GetAllComponents()
        {
            // The result maps component number to display name; library names stay bare while
            // petroleum, nonlibrary and renamed duplicate names end in "*".
            Dictionary<int, string> components = new Dictionary<int, string>();

            // Returns null, not an empty map, when the constructor has not registered a component
            // section; the other static helpers check the same key before calling this.
            if (!g_Map.ContainsKey(Categories.Component))
            {
                return null;
            }

            // g_Map is shared state: the first P2Component constructed registers itself here, so
            // every static helper reads that one instance.
            P2Component component = g_Map[Categories.Component] as P2Component;

            if (component.LIBIDs != null && component.LIBIDs.LIBIDs != null)
            {
                // Component numbers must be unique across library, petroleum, nonlibrary and
                // duplicate entries: a number seen twice makes Add throw, and nothing in this
                // method catches it, so the exception reaches the caller.
                foreach (LIBID.CompLIBID lib in component.LIBIDs.LIBIDs.Values.ToList())
                {
                    components.Add(lib.nIndex, lib.Name);
                }
            }

            if (component.PETROLEUMs != null)
            {
                foreach (PETROLEUM p in component.PETROLEUMs)
                {
                    // Petroleum names are trimmed and marked with "*". GetHYSYSCompName returns
                    // this starred form unchanged when the component map has no entry for it.
                    components.Add(p.nIndex, p.Name.Trim() + "*");
                }
            }

            if (component.NONLIBRARY != null)
            {
                foreach (KeyValuePair<int, string> nonLib in component.NONLIBRARY.Data)
                {
                    components.Add(nonLib.Key, nonLib.Value.Trim() + "*");
                }
            }

            // Entries BuildLIBID diverted because an earlier library component maps to the same
            // target menu name. Their display name is built from HYSYSName, then "-2" repeated
            // Number - 1 times, then "*".
            if (component.DuplicateNamedLibComp != null)
            {
                foreach (KeyValuePair<int, ReNameLibComponent> entry in component.DuplicateNamedLibComp)
                {
                    string name = string.Empty;
                    // Number is the ordinal BuildLIBID computed, starting at 1. Example with
                    // HYSYSName X: Number 1 gives "X*", Number 2 gives "X-2*", Number 3 gives
                    // "X-2-2*". A Number below 1 would leave the name empty.
                    if (entry.Value.Number == 1)
                    {
                        name = entry.Value.HYSYSName + "*";
                    }
                    else if (entry.Value.Number > 1)
                    {
                        string suffix = string.Empty;
                        for (int i = 0; i < entry.Value.Number - 1; i++)
                        {
                            suffix += "-2";
                        }
                        name = entry.Value.HYSYSName + suffix + "*";
                    }
                    // The key is the duplicate's own component number, not the number of the
                    // component it duplicates.
                    components.Add(entry.Key, name);
                }
            }

            return components;
        }

        /// <summary>
        /// get the hysys component name of a pro2 component index
        /// </summary>
        /// <param name="p2CompIndex"></param>
        /// <returns></returns>
        public static string GetHYSYSCompName(int p2CompIndex)
        {
            // Translates a component number into a target component name through the component
            // map: null when no component section is registered or the number is unknown, an empty
            // string when the instance has no map, otherwise the mapped name or the display name.
            if (!g_Map.ContainsKey(Categories.Component))
            {
                return null;
            }

            P2Component component = g_Map[Categories.Component] as P2Component;
            string hysysName = string.Empty;
            // The full component list is rebuilt on every call, so repeated lookups repeat the
            // scan of all four sources. It cannot be null here, because a missing registration is
            // the only case that makes GetAllComponents return null and the check above already
            // returned.
            Dictionary<int, string> components = GetAllComponents();

            if (!components.ContainsKey(p2CompIndex))
            {
                return null;
            }

            if (components != null && component._Map != null)
            {
                // The mapping is looked up by display name, so non-library names are looked up
                // with their trailing "*".
                P2DataMapResult.P2Component mapped = component._Map.GetP2Component(components[p2CompIndex]);
                if (mapped != null)
                {
                    // A mapping whose CAS number equals this literal always yields "D-XYLOSE", the
                    // same name CreateHYSYSTraditionalComponents adds for it, regardless of the
                    // mapping's print name. BuildLIBID writes the same literal as Number when it
                    // renames DEXTROSE aliased XYLOSE.
                    if (!string.IsNullOrEmpty(mapped.CASNumber) && string.Equals(mapped.CASNumber, "58-86-6"))
                    {
                        hysysName = "D-XYLOSE";
                    }
                    else
                    {
                        // The print name is preferred; an empty one falls back to
                        // AspenComponent.Name, which may itself be empty.
                        hysysName = mapped.HYSYSComponent.PrintName;
                        if (string.IsNullOrEmpty(hysysName))
                        {
                            hysysName = mapped.AspenComponent.Name;
                        }
                    }
                }
                else
                {
                    // Without a mapping the display name is returned as is, so petroleum,
                    // nonlibrary and duplicate names keep their "*".
                    hysysName = components[p2CompIndex];
                }
            }

            return hysysName;
        }

        /// <summary>
        /// get the pro2 component name from a hysys component name
        /// </summary>
        /// <param name="hysysCompName"></param>
        /// <returns></returns>
        public static string GetPlusCompNameFromHYSYS(string hysysCompName)
        {
            // Reverse lookup: builds a table from target print name to display name over all
            // components, points renamed duplicates at their P2Key, then returns the entry for
            // hysysCompName cut to 8 characters. Unknown names give an empty string; null comes
            // back only when no component section is registered.
            if (!g_Map.ContainsKey(Categories.Component))
            {
                return null;
            }

            string p2Name = string.Empty;
            P2Component component = g_Map[Categories.Component] as P2Component;
            Dictionary<int, string> components = GetAllComponents();
            Dictionary<string, string> hysysToP2 = new Dictionary<string, string>();

            foreach (KeyValuePair<int, string> kvp in components)
            {
                string hysysName = string.Empty;
                // Unlike GetHYSYSCompName there is neither the CAS-number special case nor the
                // AspenComponent.Name fallback: a mapping with an empty PrintName produces an
                // empty key and the component is skipped below.
                if (component._Map.GetP2Component(kvp.Value) != null)
                {
                    hysysName = component._Map.GetP2Component(kvp.Value).HYSYSComponent.PrintName;
                }
                else
                {
                    hysysName = kvp.Value;
                }

                if (!string.IsNullOrEmpty(hysysName))
                {
                    // Two components whose print names coincide make Add throw; there is no catch
                    // in this method, so the exception goes to the caller.
                    hysysToP2.Add(hysysName, kvp.Value);
                }
            }

            // For renamed duplicates the starred name is rebuilt exactly as in GetAllComponents.
            // It is a key when that starred display name had no mapping, since the fallback above
            // then used the display name itself as key; its value is then replaced with the
            // entry's P2Key. Example: an unmapped Number 2 duplicate shows as "X-2*", so
            // hysysToP2["X-2*"] is redirected to its P2Key.
            if (component.DuplicateNamedLibComp != null)
            {
                foreach (KeyValuePair<int, ReNameLibComponent> entry in component.DuplicateNamedLibComp)
                {
                    string name = string.Empty;
                    if (entry.Value.Number == 1)
                    {
                        name = entry.Value.HYSYSName + "*";
                    }
                    else if (entry.Value.Number > 1)
                    {
                        string suffix = string.Empty;
                        for (int i = 0; i < entry.Value.Number - 1; i++)
                        {
                            suffix += "-2";
                        }
                        name = entry.Value.HYSYSName + suffix + "*";
                    }

                    if (hysysToP2.ContainsKey(name))
                    {
                        hysysToP2[name] = entry.Value.P2Key;
                    }
                }
            }

            if (hysysToP2.ContainsKey(hysysCompName))
            {
                p2Name = hysysToP2[hysysCompName];
            }

            // Names are cut to 8 characters. Example: "ABCDEFGHIJ" becomes "ABCDEFGH"; a starred
            // name longer than 8 characters loses its "*" along with the other trailing
            // characters.
            if (p2Name.Length > 8)
            {
                p2Name = p2Name.Substring(0, 8);
            }

            return p2Name;
        }

        /// <summary>
        /// whether a library component is not included in the traditional components
        /// </summary>
        /// <returns></returns>
        public static bool HasNoIncludedCompInTraditionalCompoents()
        {
            // Returns true as soon as one library component either has no map entry (other than
            // D-XYLOSE and DEXTROSE) or has a map entry but is also listed by source name in
            // UserCompMapLib. Returns false when none qualify, when LIBIDs is null, or when no
            // component section is registered.
            bool notIncluded = false;

            if (!g_Map.ContainsKey(Categories.Component))
            {
                return false;
            }

            P2Component component = g_Map[Categories.Component] as P2Component;
            // A new UserCompoent supplies UserCompMapLib on each call; that list is consulted only
            // for components the map knows.
            UserCompoent uc = new UserCompoent();

            if (component.LIBIDs != null)
            {
                foreach (KeyValuePair<string, LIBID.CompLIBID> kv in component.LIBIDs.LIBIDs)
                {
                    LIBID.CompLIBID comp = kv.Value;
                    if (component._Map.GetP2Component(comp.Name) != null)
                    {
                        if (uc.UserCompMapLib != null && uc.UserCompMapLib.Count > 0)
                        {
                            foreach (UserCompoent.NotConvertedComp c in uc.UserCompMapLib)
                            {
                                if (c.Pro2Key == comp.Name)
                                {
                                    notIncluded = true;
                                    break;
                                }
                            }
                        }
                    }
                    else if (comp.Name == "D-XYLOSE" || comp.Name == "DEXTROSE")
                    {
                        // Keeps the flag false for these two names, which have no map entry but
                        // are handled by name in BuildLIBID and CreateHYSYSTraditionalComponents.
                        notIncluded = false;
                    }
                    else
                    {
                        notIncluded = true;
                    }

                    // Stops at the first qualifying component, so the result is true exactly when
                    // any component qualifies.
                    if (notIncluded)
                    {
                        break;
                    }
                }
            }

            return notIncluded;
        }

        #endregion

        #region get properties

        /// <summary>
        /// library component id
        /// </summary>
        public LIBID LIBIDs { get; set; }

        /// <summary>
        /// not lib component 
        /// </summary>
        public Nonlibrary NONLIBRARY { get; set; }

        /// <summary>
        /// component assay ?
        /// </summary>
        public Assay ASSAY { get; set; }

        /// <summary>
        /// components
        /// </summary>
        public List<PETROLEUM> PETROLEUMs { get; set; }

        /// <summary>
        /// TBP cut points
        /// </summary>
        public List<Cutpoint> CUTPOINTs { get; set; }

        /// <summary>
        /// invariant indices
        /// </summary>
        public InvariantProperties InvariantProperty { get; set; }

        /// <summary>
        /// Library components diverted by BuildLIBID because an earlier component maps to the same
        /// target menu name, keyed by their own component number. Null until the first such entry;
        /// Convert2HYSYSObj hands it to the output object as is.
        /// </summary>
        public Dictionary<int, ReNameLibComponent> DuplicateNamedLibComp { get; set; }

        /// <summary>
        /// Is Solid component exists.
        /// Temper code right now 
        /// </summary>
        public bool SolidComponentExists
        {
            // Within this class only the PHASE check in the constructor assigns it, and always to
            // true.
            get { return _SolidComponentExists; }
            set { _SolidComponentExists = value; }
        }
        private bool _SolidComponentExists = false;

        /// <summary>
        /// Names of library components with no map entry. CreateHYSYSTraditionalComponents
        /// recreates it on each run and Convert2HYSYSObj reads it afterwards, so that call order
        /// must be kept.
        /// </summary>
        private List<string> notConvertedTraditionalComponents;
        #endregion

        #region private properties
        /// <summary>
        /// map
        /// </summary>
        public P2ComponentMap _Map = P2MapInputer.LoadCompMap();

        #endregion

        #region constructor and data access functions (first call)
        /// <summary>
        /// .ctor
        /// </summary>
        /// <param name="obj"></param>
        public P2Component(P2BaseObject obj)
        {
            // The whole parse runs in one try: an exception raised in the loop skips the remaining
            // children and also the g_Map registration and petroleum naming below, so the static
            // helpers then see no component section. The Build methods catch most of their own
            // errors and only set bParsingError.
            try
            {
                // Each child is one input line. Prefixes are tested on the uppercased name in this
                // order and the first match wins; anything unrecognised goes to
                // BuildInvariantProperties, which creates the InvariantProperty holder even for a
                // line it then ignores.
                foreach (P2BaseObject child in obj.Children)
                {
                    if (child.Name.ToUpper().StartsWith(CComponent.LIBID))
                    {
                        // Created lazily so several LIBID lines add to one LIBID object;
                        // BuildLIBID relies on it being non-null.
                        if (LIBIDs == null) LIBIDs = new LIBID();

                        BuildLIBID(child);
                    }
                    else if (child.Name.ToUpper().StartsWith(CComponent.NONLIBRARY))
                    {
                        BuildNonlibrary(child);
                    }
                    else if (child.Name.ToUpper().StartsWith(CComponent.PETROLEUM))
                    {
                        if (PETROLEUMs == null) PETROLEUMs = new List<PETROLEUM>();

                        // Both unit strings come from the bracketed pair on the keyword line and
                        // apply to every petroleum on it; BuildPetroleum reads units[0] as the
                        // density unit and units[1] as the temperature unit.
                        string[] units = ParseUtilty.GetPairStringInBracket(child.Name);
                        string secondstring = ParseUtilty.RemoveHead(child.Name, ' ');

                        // A slash anywhere in the line means several petroleum definitions; each
                        // slash-separated piece becomes its own PETROLEUM with the same units.
                        if (child.Name.IndexOf('/') > -1)
                        {
                            string[] petroleums = ParseUtilty.CutBySlash(secondstring);
                            for (int i = 0; i < petroleums.Length; i++)
                            {
                                PETROLEUMs.Add(BuildPetroleum(petroleums[i], units));
                            }
                        }
                        else
                        {
                            PETROLEUMs.Add(BuildPetroleum(secondstring, units));
                        }
                    }
                    else if (child.Name.ToUpper().StartsWith(CComponent.PHASE))
                    {
                        // PHASE lines matter only for detecting a solid assignment, written with
                        // upper or lower case s and with or without a space before the equals
                        // sign; everything else on the line is ignored.
                        string secondstring = ParseUtilty.RemoveHead(child.Name, ' ');
                        if (!string.IsNullOrEmpty(secondstring))
                        {
                            if (
                               secondstring.Contains("s=")
                               || secondstring.Contains("s =")
                               || secondstring.Contains("S=")
                               || secondstring.Contains("S =")
                               )
                            {
                                SolidComponentExists = true;
                            }
                        }
                    }
                    else if (child.Name.ToUpper().StartsWith(CComponent.ASSAY))
                    {
                        // BuildAssay replaces ASSAY on each call, so only the last ASSAY line is
                        // kept.
                        BuildAssay(child);
                    }
                    else if (child.Name.ToUpper().StartsWith(CComponent.CUTPOINTS)
                        || child.Name.ToUpper().StartsWith(CComponent.TBPCUTS))
                    {
                        if (CUTPOINTs == null)
                            CUTPOINTs = new List<Cutpoint>();

                        // TBPCUTS lines are rewritten into the CUTPOINTS TBPCUTS=... form so
                        // BuildCUTPOINT handles one shape. Without '=', what remains after
                        // removing the head up to the first space is appended after TBPCUTS=; with
                        // '=', the head up to the '=' is removed instead. CUTPOINTS lines pass
                        // through unchanged. The rewrite changes child.Name on the shared
                        // P2BaseObject, so anything else holding that object sees the new text.
                        if (child.Name.ToUpper().StartsWith(CComponent.TBPCUTS) && (child.Name.IndexOf('=') < 0))
                        {
                            child.Name = ParseUtilty.RemoveHead(child.Name, ' ');
                            child.Name = CComponent.CUTPOINTS + " " + CComponent.TBPCUTS + "=" + child.Name;
                        }
                        else if (child.Name.ToUpper().StartsWith(CComponent.TBPCUTS) && (child.Name.IndexOf('=') > 0))
                        {
                            child.Name = ParseUtilty.RemoveHead(child.Name, '=');
                            child.Name = CComponent.CUTPOINTS + " " + CComponent.TBPCUTS + "=" + child.Name;
                        }

                        // Each CUTPOINTS or TBPCUTS line adds its own Cutpoint; GetHysysBlend
                        // later chooses among them per assay stream.
                        CUTPOINTs.Add(BuildCUTPOINT(child));
                    }
                    else
                    {
                        BuildInvariantProperties(child);
                    }
                }

                // Registers only when no component object is registered yet, so the first
                // constructed instance stays the one the static helpers read. Registration happens
                // after all children have been parsed.
                if (!g_Map.ContainsKey(Categories.Component))
                    g_Map.Add(Categories.Component, this);

                #region Variable Initialization and post-check
                if (PETROLEUMs != null)
                {
                    // Gives each unnamed petroleum a name "Petro<n>" that no named petroleum
                    // already uses. Example: named {"Petro0"} and two unnamed entries: the first
                    // tries Petro0 (taken), moves to Petro1 and takes it, leaving the counter at
                    // 2; the second takes Petro2. Generated names are not added to the list, but
                    // the counter only grows, so two generated names never repeat.
                    int petrolCount = 0;
                    //the petroluem name must be unique
                    //petrocomp name's defination is different from HYSYS.
                    //Pro2 Name must be less than 8 characters
                    //HYSYS name must be less than 12 characters
                    //but the hysys petrocomp name can follow the pro2 petrocomp name, for example:
                    //Pro2:PC100
                    //HYSYS:PC100 and PC1000
                    List<string> names = new List<string>();
                    // Collects the names given in the input before any generated name is assigned.
                    foreach (PETROLEUM p in PETROLEUMs)
                    {
                        if (!String.IsNullOrEmpty(p.Name))
                        {
                            names.Add(p.Name);
                        }
                    }
                    foreach (PETROLEUM p in PETROLEUMs)
                    {
                        if (String.IsNullOrEmpty(p.Name))
                        {
                            while (true)
                            {
                                p.Name = "Petro" + petrolCount;
                                if (!names.Contains(p.Name))
                                {
                                    break;
                                }
                                else
                                {
                                    petrolCount++;
                                }
                            }
                            petrolCount++;
                            continue;
                        }
                    }
                }
                #endregion
            }
            catch (Exception)
            {
                // Logs a crash-level parse message; the finally block logs the same message again
                // when a Build method set bParsingError, so both can appear for one component
                // section.
                DebugPrint.OutputDebugString(
                    DebugLevel.ALL, WarningLevel.CRASH,
                    string.Format(P2Globalization.GetString("ParseComp")));
            }
            finally
            {
                if (bParsingError)
                {
                    DebugPrint.OutputDebugString(
                        DebugLevel.ALL, WarningLevel.CRASH,
                        string.Format(P2Globalization.GetString("ParseComp")));
                }
            }
        }
        #endregion

        #region build pro2 objects
        /// <summary>
        /// build cutpoint
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        Cutpoint BuildCUTPOINT(P2BaseObject obj)
        {
            // Parses one CUTPOINTS line, already normalised by the constructor, into a Cutpoint.
            // Each segment is handled in its own try, so a bad segment sets bParsingError while
            // the others still apply.
            Cutpoint cutppoint = new Cutpoint();

            string secondstring = obj.Name;
            ParseUtilty.RemoveHead(ref secondstring, ' ');

            // The keyword list includes short and '='-suffixed spellings for the split. The text
            // is uppercased first, so BLEND and CUTSET values are stored in uppercase;
            // GetHysysBlend compares BLEND with the stream's blend name case-sensitively.
            List<PropertyPair> pairs = ParseUtilty.GetPropertySplit(
                new List<string>()
                {
                    CComponent.DEFAULT,
                    CComponent.BLEND,
                    CComponent.CUTSET + "=",
                    CComponent.TBPCUTS + "=", "TBPCUTS=","TBPCUTS","TBPC",
                    "CUTSET=","CUTSET","CUTS"
                }, secondstring.ToUpper()
                );

            List<string> strsLst = new List<string>();
            foreach (PropertyPair pair in pairs)
            {
                strsLst.Add(pair.Content);
            }
            string[] strs = strsLst.ToArray();

            for (int i = 0; i < strs.Length; i++)
            {
                try
                {
                    // Each segment's Content is tested for the keyword it starts with; a segment
                    // starting with none of them is ignored.
                    if (strs[i].ToUpper().StartsWith(CComponent.DEFAULT))
                    {
                        cutppoint.DEFAULT = true;
                    }
                    else if (strs[i].ToUpper().StartsWith(CComponent.BLEND))
                    {
                        // The value after '=' is kept; a segment without '=' makes the index [1]
                        // throw, which the catch turns into bParsingError.
                        string[] substr = ParseUtilty.CutByEqual(strs[i]);
                        cutppoint.BLEND = substr[1];
                    }
                    else if (strs[i].ToUpper().StartsWith(CComponent.CUTSET))
                    {
                        string[] substr = ParseUtilty.CutByEqual(strs[i]);
                        cutppoint.CUTSET = substr[1];
                    }
                    else if (strs[i].ToUpper().StartsWith(CComponent.TBPCUTS))
                    {
                        // A later TBPCUTS segment replaces the cuts of an earlier one instead of
                        // adding to them.
                        cutppoint.TBPCUTS = new Dictionary<double, double>();

                        // Cuts are slash-separated groups of comma-separated numbers. A
                        // three-number group is start temperature, end temperature and number of
                        // cuts; a two-number group is end temperature and number of cuts. Example:
                        // "100,300,10/500,5" gives StartCutPoint 100 and cuts {300: 10, 500: 5}.
                        // GetHysysBlend reads the keys as range end temperatures and the values as
                        // cut counts.
                        string[] cuts = ParseUtilty.CutBySlash(ParseUtilty.GetStringValue(strs[i]));
                        foreach (string cut in cuts)
                        {
                            string[] num = ParseUtilty.CutByComma(cut);
                            if (num != null && num.Length != 0)
                            {
                                if (num.Length == 3)
                                {
                                    // A later three-number group overwrites StartCutPoint. A
                                    // repeated end temperature makes Add throw, and a one-number
                                    // group fails on num[1]; both end this segment with
                                    // bParsingError, keeping the cuts added before the failure.
                                    cutppoint.StartCutPoint = double.Parse(num[0].Trim());
                                    cutppoint.TBPCUTS.Add(double.Parse(num[1].Trim()), double.Parse(num[2].Trim()));
                                }
                                else
                                {
                                    cutppoint.TBPCUTS.Add(double.Parse(num[0].Trim()), double.Parse(num[1].Trim()));
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    bParsingError = true;
                }
            }
            return cutppoint;
        }

        /// <summary>
        /// build petroluem
        /// </summary>
        /// <param name="name"></param>
        /// <param name="units"></param>
        /// <returns></returns>
        PETROLEUM BuildPetroleum(string name, string[] units)
        {
            // Parses one comma-separated petroleum definition: index, name, then up to three
            // numbers stored as MW, standard liquid density in units[0] and normal boiling point
            // in units[1]. Unparsable numbers become 0 through TryParse without any error flag.
            // Any exception, such as units holding fewer than two entries, sets bParsingError and
            // returns the petroleum with whatever was filled so far.
            PETROLEUM petroleum = new PETROLEUM();

            try
            {
                //excample
                //P1(801, CRUDEOIL, 200, 40, 68, BULK MASS DENSITY_MW_ NBP_Acentric factor_MolarVol_MolarVol Type)
                string[] thirdstr = name.Split(new char[] { ',' });

                // These indexes are read before any field, so missing units leave the returned
                // PETROLEUM with no index and no name; the constructor's post-check then names it
                // Petro<n>.
                string mqu = units[0];
                string tqu = units[1];

                if (thirdstr != null && thirdstr.Length >= 1 && !string.IsNullOrEmpty(thirdstr[0]))
                {
                    int index;
                    // A non-numeric index leaves 0 in index.
                    int.TryParse(thirdstr[0], out index);

                    // Index and name are set only when a name field exists; text holding just a
                    // number yields an empty PETROLEUM. Spaces inside the name are removed.
                    // Example: given "801, CRUDE OIL, 200, 0.85, 150" this yields index 801, name
                    // "CRUDEOIL", MW 200, density 0.85 in units[0] and NBP 150 in units[1].
                    if (thirdstr.Length >= 2)
                    {
                        petroleum.nIndex = index;
                        petroleum.Name = thirdstr[1].Replace(" ", "");

                        //Bulk mass density: 
                        if (thirdstr.Length >= 3)
                        {
                            double mw;
                            double.TryParse(thirdstr[2], out mw);
                            petroleum.MW = mw;

                            if (thirdstr.Length >= 4)
                            {
                                double.TryParse(thirdstr[3], out mw);
                                petroleum.StdLiqDensity = new DoubleValue(mqu, mw);

                                //Normal boilpoint:
                                if (thirdstr.Length >= 5)
                                {
                                    double.TryParse(thirdstr[4], out mw);
                                    petroleum.NBP = new DoubleValue(tqu, mw);
                                }
                            }
                        }
                    }
                }
            }

            catch (Exception)
            {
                bParsingError = true;
            }
            return petroleum;
        }

        /// <summary>
        /// build non library components
        /// </summary>
        /// <param name="obj"></param>
        void BuildNonlibrary(P2BaseObject obj)
        {
            // Parses a NONLIBRARY line: the first part holds slash-separated "index name" pairs,
            // and any text after that part is read as key=value with the value stored in Fill. The
            // object is replaced each time, so a later NONLIBRARY line discards entries from an
            // earlier one.
            try
            {
                NONLIBRARY = new Nonlibrary();

                // GetSlashLength marks where the component list ends; when it equals the full
                // length there is no trailing part and Fill stays null.
                int length = ParseUtilty.GetSlashLength(obj.Name, 2);
                string secondstring = obj.Name.Substring(0, length);

                ParseUtilty.RemoveHead(ref secondstring, ' ');

                foreach (string str in ParseUtilty.CutBySlash(secondstring))
                {
                    string[] strs = ParseUtilty.CutBySpaceOrComma(str);
                    // int.Parse fails on a non-numeric index and Add fails on a repeated one;
                    // either jumps to the catch, keeping pairs already added and skipping the rest
                    // of the line, including Fill.
                    NONLIBRARY.Data.Add(int.Parse(strs[0]), strs[1]);
                }

                if (length != obj.Name.Length)
                {
                    // The trailing part starts one character after the component list, skipping
                    // the separator; the value after '=' becomes Fill, and a part without '='
                    // fails on strs[1].
                    string[] strs = ParseUtilty.CutByEqual(obj.Name.Substring(length + 1, obj.Name.Length - length - 1));
                    NONLIBRARY.Fill = strs[1];
                }
            }
            catch (Exception)
            {
                bParsingError = true;
            }
        }

        /// <summary>
        /// build library component id
        /// </summary>
        /// <param name="obj"></param>
        void BuildLIBID(P2BaseObject obj)
        {
            // Parses a LIBID line into CompLIBID entries. Trailing BANK and FILL parts are split
            // off first and mark where the component list ends; then each slash-separated entry
            // becomes one CompLIBID, either added to LIBIDs or, when its target menu name repeats
            // an earlier entry's, recorded in DuplicateNamedLibComp. Any exception sets
            // bParsingError and stops the line, keeping entries added before it.
            try
            {
                #region remove head and split str
                string secondstring = obj.Name;
                ParseUtilty.RemoveHead(ref secondstring, ' ');

                // LastIndexOf finds the final occurrence of each keyword; the earlier of the two
                // positions, or the end of the text when neither is present, is where the
                // component list stops.
                int IND_BANK = secondstring.LastIndexOf(CComponent.BANK);
                int IND_FILL = secondstring.LastIndexOf(CComponent.FILL);

                int lastIndexOfComponent;
                #region deal with additional informations
                //without BANK and FILL
                if (IND_BANK == -1 && IND_FILL == -1)
                {
                    lastIndexOfComponent = secondstring.Length;
                }
                //only with FILL
                else if (IND_BANK == -1)
                {
                    // Only FILL: the FILL part through the end of the text is split at '=' and the
                    // value after it stored in Fill; a FILL part without '=' throws on
                    // fillInfo[1].
                    string[] fillInfo = ParseUtilty.CutByEqual(secondstring.Substring(IND_FILL + 1, secondstring.Length - IND_FILL - 1));
                    LIBIDs.Fill = fillInfo[1];

                    lastIndexOfComponent = IND_FILL;
                }
                //olny with BANK
                else if (IND_FILL == -1)
                {
                    // Only BANK: the value after '=' is split by spaces or commas; the first token
                    // becomes Bank.LIBID and a second one, if present, Bank.BankID. Further tokens
                    // are ignored.
                    string[] fillInfo = ParseUtilty.CutBySpaceOrComma(ParseUtilty.CutByEqual(secondstring.Substring(IND_BANK, secondstring.Length - IND_BANK).Trim())[1]);
                    LIBIDs.Bank.LIBID = fillInfo[0];
                    if (fillInfo.Length > 1)
                    {
                        LIBIDs.Bank.BankID = fillInfo[1];
                    }

                    lastIndexOfComponent = IND_BANK;
                }
                //with both BANK and FILL
                else
                {
                    string bank, fill;
                    // Both present: whichever keyword comes first runs up to the start of the
                    // other, and the later one runs to the end of the text.
                    if (IND_BANK < IND_FILL)
                    {
                        bank = secondstring.Substring(IND_BANK, IND_FILL - IND_BANK).Trim();
                        fill = secondstring.Substring(IND_FILL, secondstring.Length - IND_FILL).Trim();
                    }
                    else
                    {
                        fill = secondstring.Substring(IND_FILL, IND_BANK - IND_FILL).Trim();
                        bank = secondstring.Substring(IND_BANK, secondstring.Length - IND_BANK).Trim();
                    }
                    string[] fillInfo = ParseUtilty.CutByEqual(fill);
                    LIBIDs.Fill = fillInfo[1];

                    // Here the BANK value is split on commas only and a second value is required:
                    // a BANK part with one value throws, and because the component list is parsed
                    // after this block, the whole line is lost with bParsingError set.
                    string[] bankStr = ParseUtilty.CutByComma(ParseUtilty.CutByEqual(bank)[1]);
                    LIBIDs.Bank.LIBID = bankStr[0];
                    LIBIDs.Bank.BankID = bankStr[1];
                    lastIndexOfComponent = IND_BANK < IND_FILL ? IND_BANK : IND_FILL;
                }
                #endregion

                #region get components
                // Everything before the earliest BANK or FILL keyword is the component list, and a
                // single trailing comma is removed before splitting at slashes. An empty list
                // makes the last-character Substring throw, ending the line with bParsingError.
                string secondstrComponents = secondstring.Substring(0, lastIndexOfComponent).Trim();
                //e.g. 313, NBUTANE,1,14,0,1 BANK = LIBID 1,1,HYP_LIB,
                //In this case, the secondstrComponents will be 313, NBUTANE. and 1,14,0,1 is skip.
                string lastChar = secondstrComponents.Substring(secondstrComponents.Length - 1, 1);
                if (lastChar[0] == ',')
                {
                    secondstrComponents = secondstrComponents.Substring(0, secondstrComponents.Length - 1);
                }
                string[] thridstrs = ParseUtilty.CutBySlash(secondstrComponents);
                #endregion
                #endregion

                for (int i = 0; i < thridstrs.Length; i++)
                {
                    #region build component
                    // Each entry splits into index, name and an optional number and alias.
                    // int.Parse on a non-numeric index throws and ends the whole line, keeping
                    // entries already added.
                    string[] tmpstrs = ParseUtilty.CutBySpaceOrComma(thridstrs[i]);
                    if (tmpstrs != null && tmpstrs.Length >= 1)
                    {
                        int nIndex = int.Parse(tmpstrs[0]);
                        string Name = tmpstrs.Length > 1 ? tmpstrs[1] : "";

                        string Number = string.Empty;
                        string Alias = string.Empty;

                        // With three tokens the third may be a number or an alias, so the raw
                        // comma fields decide: three fields mean a number; four fields with an
                        // empty third field mean an alias. Trace of the example below: splitting
                        // on ',' gives "3 ", "BENZENE", "" and "MULTIPLE-MI", four fields with the
                        // third empty, so Alias becomes "MULTIPLE-MI" and Number stays empty. Any
                        // other field count sets neither.
                        if (tmpstrs.Length == 3)
                        {
                            string[] tmpdoublestrs = thridstrs[i].Split(new char[] { ',' });
                            if (tmpdoublestrs.Length == 3)
                            {
                                Number = tmpstrs[2];
                            }
                            else if (tmpdoublestrs.Length == 4)
                            {
                                //3 ,BENZENE,,MULTIPLE-MI
                                if (!String.IsNullOrEmpty(tmpdoublestrs[2]))
                                {
                                    Number = tmpstrs[2];
                                }
                                else
                                {
                                    Alias = tmpstrs[2];
                                }
                            }
                        }
                        else if (tmpstrs.Length == 4)
                        {
                            Number = tmpstrs[2];
                            Alias = tmpstrs[3];
                        }

                        // DEXTROSE aliased XYLOSE is renamed D-XYLOSE with a fixed CAS number, the
                        // same literal GetHYSYSCompName and CreateHYSYSTraditionalComponents check
                        // on mapped components.
                        if (Alias == "XYLOSE" && Name == "DEXTROSE")
                        {
                            Name = "D-XYLOSE";
                            Number = "58-86-6";
                        }

                        LIBID.CompLIBID cp = new LIBID.CompLIBID()
                        {
                            nIndex = nIndex,
                            Name = Name,
                            Number = Number,
                            Alias = Alias
                        };

                        //the same component, but in HYSYS, the boiling point is different, there will be two same components, so 
                        //we should distinguish between them by changing its name
                        bool flag = false;
                        // Duplicate detection: the new entry is compared with every entry already
                        // in LIBIDs through the component map, and a match on a non-empty MenuName
                        // makes it a duplicate of the first such entry, whose number and print
                        // name are kept. Example: A (index 1) and later B (index 5) map to the
                        // same menu name: A stays in LIBIDs and B goes to DuplicateNamedLibComp
                        // under 5, so input order decides which entry is kept. Entries without a
                        // map entry are never duplicates.
                        int firstIndex = 0;
                        string hysysName = string.Empty;
                        foreach (KeyValuePair<string, LIBID.CompLIBID> kvp in LIBIDs.LIBIDs)
                        {
                            P2DataMapResult.P2Component tmpP2Coponent = _Map.GetP2Component(kvp.Value.Name);
                            P2DataMapResult.P2Component p2Coponent = _Map.GetP2Component(cp.Name);
                            if (tmpP2Coponent != null
                                && p2Coponent != null
                                && !String.IsNullOrEmpty(tmpP2Coponent.HYSYSComponent.MenuName)
                                && tmpP2Coponent.HYSYSComponent.MenuName == p2Coponent.HYSYSComponent.MenuName)
                            {
                                flag = true;
                                firstIndex = kvp.Value.nIndex;
                                hysysName = tmpP2Coponent.HYSYSComponent.PrintName;
                                break;
                            }
                        }

                        if (!flag)
                        {
                            // Keyed by the index text as written; a repeated index text throws and
                            // ends the line with bParsingError.
                            LIBIDs.LIBIDs.Add(tmpstrs[0], cp);
                        }
                        else
                        {
                            if (DuplicateNamedLibComp == null)
                            {
                                DuplicateNamedLibComp = new Dictionary<int, ReNameLibComponent>();
                            }

                            // The ordinal starts at 1 and grows by one for each recorded duplicate
                            // whose HYSYSName equals the print name found above; GetAllComponents
                            // turns it into the "-2" suffixes.
                            int eqals = 1;
                            if (DuplicateNamedLibComp != null)
                            {
                                foreach (KeyValuePair<int, ReNameLibComponent> entry in this.DuplicateNamedLibComp)
                                {
                                    if (entry.Value.HYSYSName == hysysName)
                                    {
                                        eqals++;
                                    }
                                }
                            }
                            // Recorded under the duplicate's own number; a number already present
                            // throws and ends the line. The entry is not added to LIBIDs, so
                            // CreateHYSYSTraditionalComponents and
                            // HasNoIncludedCompInTraditionalCompoents never see it.
                            DuplicateNamedLibComp.Add(cp.nIndex, new ReNameLibComponent(cp.Name, cp.nIndex, firstIndex, hysysName, eqals));
                        }
                    }
                    #endregion
                }
            }
            catch (Exception)
            {
                bParsingError = true;
            }
        }

        /// <summary>
        /// build assay
        /// </summary>
        /// <param name="obj"></param>
        void BuildAssay(P2BaseObject obj)
        {
            // Builds ASSAY from the ASSAY line in two passes: the text is split into comma pieces,
            // each cut further at known keywords so space-separated settings become separate
            // entries, and then BuildAssayInfo applies each entry. SourceStr keeps the original
            // line for the not-converted message in GetHYSYSAssay.
            string[] strs;
            List<string> newStr = new List<string>();

            try
            {
                ASSAY = new Assay();
                ASSAY.SourceStr = obj.Name;
                string secondstr = obj.Name;
                ParseUtilty.RemoveHead(ref secondstr, ' ');

                strs = ParseUtilty.CutByComma(secondstr);

                #region split
                //if assay string with dot, for example:
                //ASSAY FIT=SPLINE  CHARACTERIZE=SIMSCI MW=SIMSCI CONVERSION=API87  CURVEFIT=CURRENT GRAVITY=WATSONK TBPIP=1.0 TBPEP=98.0, KVRECONCILE=TAIL 

                //but what if KVRECONCILE is before CURVEFIT, e.g.:
                //ASSAY FIT=SPLINE  CHARACTERIZE=SIMSCI MW=SIMSCI CONVERSION=API87 KVRECONCILE=SPLINE CURVEFIT=CURRENT GRAVITY=WATSONK TBPIP=1.0 TBPEP=98.0

                //to conquer this difficulties
                List<string> names = new List<string>();
                // Several spellings of the same keyword are listed so that abbreviated or
                // '='-suffixed forms also start a new entry when a piece is cut.
                names.Add(CComponent.FIT + "=");
                names.Add(CComponent.CHARACTERIZE);
                names.Add(CComponent.MW);
                names.Add(CComponent.CONVERSION);
                names.Add(CComponent.CURVEFIT + "=");
                names.Add("CURV"); //carefule - for cross scale analyzation
                names.Add("CURVEFIT=");
                names.Add(CComponent.GRAVITY);
                names.Add(CComponent.TBPIP);
                names.Add(CComponent.TBPEP);
                names.Add(CComponent.NBP);
                names.Add(CComponent.KVRECONCILE);
                names.Add("KVRECONCILE=");
                names.Add("KVRE=");
                names.Add("KVRECONCILE");

                foreach (string str in strs)
                {
                    // A comma piece beginning with KVRECONCILE before any uppercasing is skipped
                    // entirely, so Kvreconcile keeps its default in that case; a KVRECONCILE
                    // inside a longer piece is cut out by GetPropertySplit and applied by
                    // BuildAssayInfo.
                    if (!str.StartsWith(CComponent.KVRECONCILE))
                    {
                        // The piece is uppercased before splitting, so stored settings come out in
                        // uppercase. Each pair's Content becomes one entry for BuildAssayInfo.
                        List<Common.PropertyPair> pairs = ParseUtilty.GetPropertySplit(names, str.ToUpper());
                        List<String> tmpStr = new List<String>();
                        foreach (Common.PropertyPair pair in pairs)
                        {
                            tmpStr.Add(pair.Content);
                        }
                        newStr.AddRange(tmpStr);
                    }
                }
                strs = newStr.ToArray();
                #endregion
            }
            catch (Exception)
            {
                // If splitting fails, ASSAY keeps its defaults and SourceStr, and no entry is
                // applied.
                bParsingError = true;
                return;
            }

            // Entries are applied one at a time in separate try blocks, so a bad entry leaves only
            // its own setting at the default.
            foreach (string s in strs)
            {
                try
                {
                    BuildAssayInfo(s.Trim());
                }
                catch (Exception)
                {
                    bParsingError = true;
                }
            }
        }

        /// <summary>
        /// build assay information
        /// </summary>
        /// <param name="str"></param>
        void BuildAssayInfo(string str)
        {
            // Each entry goes to the first keyword it starts with, so the order of these tests
            // decides between keywords sharing a prefix. The value is the part after '='; an entry
            // without one throws on substr[1] and BuildAssay's catch flags it. TBPIP and TBPEP
            // must parse as doubles. Entries matching no keyword are ignored.
            if (str.ToUpper().StartsWith(CComponent.FIT))
            {
                string[] substr = ParseUtilty.CutByEqual(str);
                ASSAY.Fit = substr[1];
            }
            else if (str.ToUpper().StartsWith(CComponent.CHARACTERIZE))
            {
                string[] substr = ParseUtilty.CutByEqual(str);
                ASSAY.Characterize = substr[1];
            }
            else if (str.ToUpper().StartsWith(CComponent.MW))
            {
                string[] substr = ParseUtilty.CutByEqual(str);
                ASSAY.MW = substr[1];
            }
            else if (str.ToUpper().StartsWith(CComponent.CONVERSION))
            {
                string[] substr = ParseUtilty.CutByEqual(str);
                ASSAY.Conversion = substr[1];
            }
            else if (str.ToUpper().StartsWith(CComponent.CURVEFIT))
            {
                string[] substr = ParseUtilty.CutByEqual(str);
                ASSAY.Curvefit = substr[1];
            }
            else if (str.ToUpper().StartsWith(CComponent.GRAVITY))
            {
                string[] substr = ParseUtilty.CutByEqual(str);
                ASSAY.Gravity = substr[1];
            }
            else if (str.ToUpper().StartsWith(CComponent.TBPIP))
            {
                string[] substr = ParseUtilty.CutByEqual(str);
                ASSAY.TBPIP = double.Parse(substr[1]);
            }
            else if (str.ToUpper().StartsWith(CComponent.TBPEP))
            {
                string[] substr = ParseUtilty.CutByEqual(str);
                ASSAY.TBPEP = double.Parse(substr[1]);
            }
            else if (str.ToUpper().StartsWith(CComponent.NBP))
            {
                string[] substr = ParseUtilty.CutByEqual(str);
                ASSAY.NBP = substr[1];
            }
            else if (str.ToUpper().StartsWith(CComponent.KVRECONCILE))
            {
                string[] substr = ParseUtilty.CutByEqual(str);
                ASSAY.Kvreconcile = substr[1];
            }
        }

        /// <summary>
        /// build invariant properties
        /// </summary>
        /// <param name="obj"></param>
        void BuildInvariantProperties(P2BaseObject obj)
        {
            // Fills InvariantProperty from one property line. The first keyword the line starts
            // with picks the table; the table is created by the first line for that property and
            // later lines merge into it, so the same component number given twice for one property
            // throws, sets bParsingError and drops the rest of that line. A line matching no
            // keyword leaves the tables unchanged.
            if (InvariantProperty == null)
                InvariantProperty = new InvariantProperties();

            try
            {
                // Only the prefix test uses uppercase; the parse helpers receive the trimmed
                // original text.
                string str = obj.Name.Trim();
                if (str.ToUpper().StartsWith(CComponent.MW))
                {
                    if (InvariantProperty.MW == null)
                    {
                        InvariantProperty.MW = ParseUtilty.GetIntDoubleDic(str);
                    }
                    else
                    {
                        // GetIntDoubleDic parses the line again for the merge; a null result adds
                        // nothing.
                        if (ParseUtilty.GetIntDoubleDic(str) != null)
                        {
                            foreach (KeyValuePair<int, double> kic in ParseUtilty.GetIntDoubleDic(str))
                            {
                                InvariantProperty.MW.Add(kic.Key, kic.Value);
                            }
                        }
                    }
                }
                else if (str.ToUpper().StartsWith(CComponent.SPGR))
                {
                    if (InvariantProperty.SPGR == null)
                    {
                        InvariantProperty.SPGR = ParseUtilty.GetIntDoubleDic(str);
                    }
                    else
                    {
                        if (ParseUtilty.GetIntDoubleDic(str) != null)
                        {
                            foreach (KeyValuePair<int, double> kic in ParseUtilty.GetIntDoubleDic(str))
                            {
                                InvariantProperty.SPGR.Add(kic.Key, kic.Value);
                            }
                        }
                    }
                }
                else if (str.ToUpper().StartsWith(CComponent.API))
                {
                    if (InvariantProperty.API == null)
                    {
                        InvariantProperty.API = ParseUtilty.GetIntDoubleDic(str);
                    }
                    else
                    {
                        if (ParseUtilty.GetIntDoubleDic(str) != null)
                        {
                            foreach (KeyValuePair<int, double> kic in ParseUtilty.GetIntDoubleDic(str))
                            {
                                InvariantProperty.API.Add(kic.Key, kic.Value);
                            }
                        }
                    }
                }
                else if (str.ToUpper().StartsWith("NBP"))
                {
                    if (InvariantProperty.NBP == null)
                    {
                        // NBP is matched with a literal instead of a constant; its values carry a
                        // unit so later conversion can treat them as temperatures.
                        InvariantProperty.NBP = ParseUtilty.GetDoubleValueDic(str);
                    }
                    else
                    {
                        if (ParseUtilty.GetDoubleValueDic(str) != null)
                        {
                            foreach (KeyValuePair<int, DoubleValue> kic in ParseUtilty.GetDoubleValueDic(str))
                            {
                                InvariantProperty.NBP.Add(kic.Key, kic.Value);
                            }
                        }
                    }
                }
                else if (str.ToUpper().StartsWith(CComponent.ACENTRIC))
                {
                    if (InvariantProperty.ACENTRIC == null)
                    {
                        InvariantProperty.ACENTRIC = ParseUtilty.GetIntDoubleDic(str);
                    }
                    else
                    {
                        if (ParseUtilty.GetIntDoubleDic(str) != null)
                        {
                            foreach (KeyValuePair<int, double> kic in ParseUtilty.GetIntDoubleDic(str))
                            {
                                InvariantProperty.ACENTRIC.Add(kic.Key, kic.Value);
                            }
                        }
                    }
                }
                else if (str.ToUpper().StartsWith(CComponent.VC))
                {
                    if (InvariantProperty.VC == null)
                    {
                        // Unit-and-type tables start empty and are always filled through the loop
                        // below so a missing type can be defaulted; the later conversion uses only
                        // entries of type "M" and reports the others as not converted.
                        InvariantProperty.VC = new Dictionary<int, TypeUnitValue>();
                    }

                    if (ParseUtilty.GetTypeUniteDic(str) != null)
                    {
                        foreach (KeyValuePair<int, TypeUnitValue> kic in ParseUtilty.GetTypeUniteDic(str))
                        {
                            if (String.IsNullOrEmpty(kic.Value.Type))
                            {
                                //Pro2 Defaiult is MOLAR.
                                kic.Value.Type = "M";
                            }
                            InvariantProperty.VC.Add(kic.Key, kic.Value);
                        }
                    }
                }
                else if (str.ToUpper().StartsWith(CComponent.TC))
                {
                    if (InvariantProperty.TC == null)
                    {
                        InvariantProperty.TC = ParseUtilty.GetDoubleValueDic(str);
                    }
                    else
                    {
                        if (ParseUtilty.GetDoubleValueDic(str) != null)
                        {
                            foreach (KeyValuePair<int, DoubleValue> kic in ParseUtilty.GetDoubleValueDic(str))
                            {
                                InvariantProperty.TC.Add(kic.Key, kic.Value);
                            }
                        }
                    }
                }
                else if (str.ToUpper().StartsWith(CComponent.PC))
                {
                    if (InvariantProperty.PC == null)
                    {
                        InvariantProperty.PC = ParseUtilty.GetDoubleValueDic(str);
                    }
                    else
                    {
                        if (ParseUtilty.GetDoubleValueDic(str) != null)
                        {
                            foreach (KeyValuePair<int, DoubleValue> kic in ParseUtilty.GetDoubleValueDic(str))
                            {
                                InvariantProperty.PC.Add(kic.Key, kic.Value);
                            }
                        }
                    }
                }
                else if (str.ToUpper().StartsWith(CComponent.ZC))
                {
                    if (InvariantProperty.ZC == null)
                    {
                        InvariantProperty.ZC = ParseUtilty.GetIntDoubleDic(str);
                    }
                    else
                    {
                        if (ParseUtilty.GetIntDoubleDic(str) != null)
                        {
                            foreach (KeyValuePair<int, double> kic in ParseUtilty.GetIntDoubleDic(str))
                            {
                                InvariantProperty.ZC.Add(kic.Key, kic.Value);
                            }
                        }
                    }
                }
                else if (str.ToUpper().StartsWith(CComponent.RACKETT))
                {
                    if (InvariantProperty.RACKETT == null)
                    {
                        InvariantProperty.RACKETT = ParseUtilty.GetIntDoubleDic(str);
                    }
                    else
                    {
                        if (ParseUtilty.GetIntDoubleDic(str) != null)
                        {
                            foreach (KeyValuePair<int, double> kic in ParseUtilty.GetIntDoubleDic(str))
                            {
                                InvariantProperty.RACKETT.Add(kic.Key, kic.Value);
                            }
                        }
                    }
                }
                else if (str.ToUpper().StartsWith(CComponent.CNUM))
                {
                    if (InvariantProperty.CNUM == null)
                    {
                        InvariantProperty.CNUM = ParseUtilty.GetIntDoubleDic(str);
                    }
                    else
                    {
                        if (ParseUtilty.GetIntDoubleDic(str) != null)
                        {
                            foreach (KeyValuePair<int, double> kic in ParseUtilty.GetIntDoubleDic(str))
                            {
                                InvariantProperty.CNUM.Add(kic.Key, kic.Value);
                            }
                        }
                    }
                }
                else if (str.ToUpper().StartsWith(CComponent.ZNUM))
                {
                    if (InvariantProperty.ZNUM == null)
                    {
                        InvariantProperty.ZNUM = ParseUtilty.GetIntDoubleDic(str);
                    }
                    else
                    {
                        if (ParseUtilty.GetIntDoubleDic(str) != null)
                        {
                            foreach (KeyValuePair<int, double> kic in ParseUtilty.GetIntDoubleDic(str))
                            {
                                InvariantProperty.ZNUM.Add(kic.Key, kic.Value);
                            }
                        }
                    }
                }
                else if (str.ToUpper().StartsWith(CComponent.DIPOLE))
                {
                    if (InvariantProperty.DIPOLE == null)
                    {
                        InvariantProperty.DIPOLE = ParseUtilty.GetDoubleValueDic(str);
                    }
                    else
                    {
                        if (ParseUtilty.GetDoubleValueDic(str) != null)
                        {
                            foreach (KeyValuePair<int, DoubleValue> kic in ParseUtilty.GetDoubleValueDic(str))
                            {
                                InvariantProperty.DIPOLE.Add(kic.Key, kic.Value);
                            }
                        }
                    }
                }
                else if (str.ToUpper().StartsWith(CComponent.RADIUS))
                {
                    if (InvariantProperty.RADIUS == null)
                    {
                        InvariantProperty.RADIUS = ParseUtilty.GetDoubleValueDic(str);
                    }
                    else
                    {
                        if (ParseUtilty.GetDoubleValueDic(str) != null)
                        {
                            foreach (KeyValuePair<int, DoubleValue> kic in ParseUtilty.GetDoubleValueDic(str))
                            {
                                InvariantProperty.RADIUS.Add(kic.Key, kic.Value);
                            }
                        }
                    }
                }
                else if (str.ToUpper().StartsWith(CComponent.SOLUPARA))
                {
                    if (InvariantProperty.SOLUPARA == null)
                    {
                        InvariantProperty.SOLUPARA = ParseUtilty.GetIntDoubleDic(str);
                    }
                    else
                    {
                        if (ParseUtilty.GetIntDoubleDic(str) != null)
                        {
                            foreach (KeyValuePair<int, double> kic in ParseUtilty.GetIntDoubleDic(str))
                            {
                                InvariantProperty.SOLUPARA.Add(kic.Key, kic.Value);
                            }
                        }
                    }
                }
                else if (str.ToUpper().StartsWith(CComponent.MOLVOL))
                {
                    if (InvariantProperty.MOLVOL == null)
                    {
                        InvariantProperty.MOLVOL = new Dictionary<int, TypeUnitValue>();
                    }

                    if (ParseUtilty.GetTypeUniteDic(str) != null)
                    {
                        foreach (KeyValuePair<int, TypeUnitValue> kic in ParseUtilty.GetTypeUniteDic(str))
                        {
                            if (String.IsNullOrEmpty(kic.Value.Type))
                            {
                                // Same defaulting as VC: an untyped MOLVOL value is taken as type
                                // "M", so it is converted later.
                                kic.Value.Type = "M";
                            }
                            InvariantProperty.MOLVOL.Add(kic.Key, kic.Value);
                        }
                    }
                }
                else if (str.ToUpper().StartsWith(CComponent.STDDENSITY))
                {
                    if (InvariantProperty.STDDENSITY == null)
                    {
                        InvariantProperty.STDDENSITY = ParseUtilty.GetDoubleValueDic(str);
                    }
                    else
                    {
                        if (ParseUtilty.GetDoubleValueDic(str) != null)
                        {
                            foreach (KeyValuePair<int, DoubleValue> kic in ParseUtilty.GetDoubleValueDic(str))
                            {
                                InvariantProperty.STDDENSITY.Add(kic.Key, kic.Value);
                            }
                        }
                    }
                }
                else if (str.ToUpper().StartsWith(CComponent.HCOMBUST))
                {
                    if (InvariantProperty.HCOMBUST == null)
                    {
                        // HCOMBUST, HVAPORIZE, HFUSION, GHV and LHV share the VC pattern; only
                        // HCOMBUST is converted later, and the other four are reported as not
                        // converted.
                        InvariantProperty.HCOMBUST = new Dictionary<int, TypeUnitValue>();
                    }

                    if (ParseUtilty.GetTypeUniteDic(str) != null)
                    {
                        foreach (KeyValuePair<int, TypeUnitValue> kic in ParseUtilty.GetTypeUniteDic(str))
                        {
                            if (String.IsNullOrEmpty(kic.Value.Type))
                            {
                                kic.Value.Type = "M";
                            }
                            InvariantProperty.HCOMBUST.Add(kic.Key, kic.Value);
                        }
                    }
                }
                else if (str.ToUpper().StartsWith(CComponent.HVAPORIZE))
                {
                    if (InvariantProperty.HVAPORIZE == null)
                    {
                        InvariantProperty.HVAPORIZE = new Dictionary<int, TypeUnitValue>();
                    }

                    if (ParseUtilty.GetTypeUniteDic(str) != null)
                    {
                        foreach (KeyValuePair<int, TypeUnitValue> kic in ParseUtilty.GetTypeUniteDic(str))
                        {
                            if (String.IsNullOrEmpty(kic.Value.Type))
                            {
                                kic.Value.Type = "M";
                            }
                            InvariantProperty.HVAPORIZE.Add(kic.Key, kic.Value);
                        }
                    }
                }
                else if (str.ToUpper().StartsWith(CComponent.HFUSION))
                {
                    if (InvariantProperty.HFUSION == null)
                    {
                        InvariantProperty.HFUSION = new Dictionary<int, TypeUnitValue>();
                    }

                    if (ParseUtilty.GetTypeUniteDic(str) != null)
                    {
                        foreach (KeyValuePair<int, TypeUnitValue> kic in ParseUtilty.GetTypeUniteDic(str))
                        {
                            if (String.IsNullOrEmpty(kic.Value.Type))
                            {
                                kic.Value.Type = "M";
                            }
                            InvariantProperty.HFUSION.Add(kic.Key, kic.Value);
                        }
                    }
                }
                else if (str.ToUpper().StartsWith(CComponent.NMP))
                {
                    if (InvariantProperty.NMP == null)
                    {
                        InvariantProperty.NMP = ParseUtilty.GetDoubleValueDic(str);
                    }
                    else
                    {
                        if (ParseUtilty.GetDoubleValueDic(str) != null)
                        {
                            foreach (KeyValuePair<int, DoubleValue> kic in ParseUtilty.GetDoubleValueDic(str))
                            {
                                InvariantProperty.NMP.Add(kic.Key, kic.Value);
                            }
                        }
                    }
                }
                else if (str.ToUpper().StartsWith(CComponent.PTP))
                {
                    if (InvariantProperty.PTP == null)
                    {
                        InvariantProperty.PTP = ParseUtilty.GetDoubleValueDic(str);
                    }
                    else
                    {
                        if (ParseUtilty.GetDoubleValueDic(str) != null)
                        {
                            foreach (KeyValuePair<int, DoubleValue> kic in ParseUtilty.GetDoubleValueDic(str))
                            {
                                InvariantProperty.PTP.Add(kic.Key, kic.Value);
                            }
                        }
                    }
                }
                else if (str.ToUpper().StartsWith(CComponent.TTP))
                {
                    if (InvariantProperty.TTP == null)
                    {
                        InvariantProperty.TTP = ParseUtilty.GetDoubleValueDic(str);
                    }
                    else
                    {
                        if (ParseUtilty.GetDoubleValueDic(str) != null)
                        {
                            foreach (KeyValuePair<int, DoubleValue> kic in ParseUtilty.GetDoubleValueDic(str))
                            {
                                InvariantProperty.TTP.Add(kic.Key, kic.Value);
                            }
                        }
                    }
                }
                else if (str.ToUpper().StartsWith(CComponent.GHV))
                {
                    if (InvariantProperty.GHV == null)
                    {
                        InvariantProperty.GHV = new Dictionary<int, TypeUnitValue>();
                    }

                    if (ParseUtilty.GetTypeUniteDic(str) != null)
                    {
                        foreach (KeyValuePair<int, TypeUnitValue> kic in ParseUtilty.GetTypeUniteDic(str))
                        {
                            if (String.IsNullOrEmpty(kic.Value.Type))
                            {
                                kic.Value.Type = "M";
                            }
                            InvariantProperty.GHV.Add(kic.Key, kic.Value);
                        }
                    }
                }
                else if (str.ToUpper().StartsWith(CComponent.LHV))
                {
                    if (InvariantProperty.LHV == null)
                    {
                        InvariantProperty.LHV = new Dictionary<int, TypeUnitValue>();
                    }

                    if (ParseUtilty.GetTypeUniteDic(str) != null)
                    {
                        foreach (KeyValuePair<int, TypeUnitValue> kic in ParseUtilty.GetTypeUniteDic(str))
                        {
                            if (String.IsNullOrEmpty(kic.Value.Type))
                            {
                                kic.Value.Type = "M";
                            }
                            InvariantProperty.LHV.Add(kic.Key, kic.Value);
                        }
                    }
                }
                else if (str.ToUpper().StartsWith(CComponent.SVTB))
                {
                    if (InvariantProperty.SVTB == null)
                    {
                        InvariantProperty.SVTB = ParseUtilty.GetIntDoubleDic(str);
                    }
                    else
                    {
                        if (ParseUtilty.GetIntDoubleDic(str) != null)
                        {
                            foreach (KeyValuePair<int, double> kic in ParseUtilty.GetIntDoubleDic(str))
                            {
                                InvariantProperty.SVTB.Add(kic.Key, kic.Value);
                            }
                        }
                    }
                }
                else if (str.ToUpper().StartsWith(CComponent.SLTB))
                {
                    if (InvariantProperty.SLTB == null)
                    {
                        InvariantProperty.SLTB = ParseUtilty.GetIntDoubleDic(str);
                    }
                    else
                    {
                        if (ParseUtilty.GetIntDoubleDic(str) != null)
                        {
                            foreach (KeyValuePair<int, double> kic in ParseUtilty.GetIntDoubleDic(str))
                            {
                                InvariantProperty.SLTB.Add(kic.Key, kic.Value);
                            }
                        }
                    }
                }
                else if (str.ToUpper().StartsWith(CComponent.SLTM))
                {
                    if (InvariantProperty.SLTM == null)
                    {
                        InvariantProperty.SLTM = ParseUtilty.GetIntDoubleDic(str);
                    }
                    else
                    {
                        if (ParseUtilty.GetIntDoubleDic(str) != null)
                        {
                            foreach (KeyValuePair<int, double> kic in ParseUtilty.GetIntDoubleDic(str))
                            {
                                InvariantProperty.SLTM.Add(kic.Key, kic.Value);
                            }
                        }
                    }
                }
                else if (str.ToUpper().StartsWith(CComponent.HVTB))
                {
                    if (InvariantProperty.HVTB == null)
                    {
                        InvariantProperty.HVTB = ParseUtilty.GetIntDoubleDic(str);
                    }
                    else
                    {
                        if (ParseUtilty.GetIntDoubleDic(str) != null)
                        {
                            foreach (KeyValuePair<int, double> kic in ParseUtilty.GetIntDoubleDic(str))
                            {
                                InvariantProperty.HVTB.Add(kic.Key, kic.Value);
                            }
                        }
                    }
                }
                else if (str.ToUpper().StartsWith(CComponent.HLTB))
                {
                    if (InvariantProperty.HLTB == null)
                    {
                        InvariantProperty.HLTB = ParseUtilty.GetIntDoubleDic(str);
                    }
                    else
                    {
                        if (ParseUtilty.GetIntDoubleDic(str) != null)
                        {
                            foreach (KeyValuePair<int, double> kic in ParseUtilty.GetIntDoubleDic(str))
                            {
                                InvariantProperty.HLTB.Add(kic.Key, kic.Value);
                            }
                        }
                    }
                }
                else if (str.ToUpper().StartsWith(CComponent.HLTM))
                {
                    if (InvariantProperty.HLTM == null)
                    {
                        InvariantProperty.HLTM = ParseUtilty.GetIntDoubleDic(str);
                    }
                    else
                    {
                        if (ParseUtilty.GetIntDoubleDic(str) != null)
                        {
                            foreach (KeyValuePair<int, double> kic in ParseUtilty.GetIntDoubleDic(str))
                            {
                                InvariantProperty.HLTM.Add(kic.Key, kic.Value);
                            }
                        }
                    }
                }
                else if (str.ToUpper().StartsWith(CComponent.DENSITY))
                {
                    if (InvariantProperty.DENSITY == null)
                    {
                        InvariantProperty.DENSITY = new Dictionary<int, DoubleValue>();
                    }

                    // Only the tabular form is read. The unit is the third bracketed string when
                    // exactly four are found; otherwise it stays empty.
                    string qu = string.Empty;
                    string[] us = ParseUtilty.GetStringsInBracket(str.ToUpper());
                    if (us != null && us.Length == 4)
                    {
                        qu = us[2];
                    }

                    // TABULAR is searched in the original case; without it the DENSITY line adds
                    // nothing.
                    int tab = str.IndexOf(CComponent.TABULAR);

                    if (tab > -1)
                    {
                        // The text from TABULAR on is split at slashes; the first piece holds the
                        // keyword and is skipped, and each later piece is a component number
                        // followed by its values.
                        string[] temperatures = ParseUtilty.CutBySlash(str.Substring(tab));

                        if (temperatures.Length >= 2)
                        {
                            for (int i = 1; i < temperatures.Length; i++)
                            {
                                string[] n_t = ParseUtilty.CutBySpaceOrComma(temperatures[i]);

                                if (n_t.Length >= 2)
                                {
                                    int n;
                                    int.TryParse(n_t[0].Trim(), out n);
                                    double t = 0;
                                    double sum = 0;
                                    // Averages every value after the number. Example: "3 0.80 0.82
                                    // 0.84" stores (0.80 + 0.82 + 0.84) / 3 = 0.82 for component
                                    // 3. A value that fails to parse adds 0 but still counts in
                                    // the divisor, and a number that fails to parse gives
                                    // component 0.
                                    for (int j = 1; j < n_t.Length; j++)
                                    {
                                        double.TryParse(n_t[j], out t);
                                        sum += t;
                                    }

                                    sum = sum / (n_t.Length - 1);
                                    // A component number repeated across pieces or lines throws,
                                    // setting bParsingError.
                                    InvariantProperty.DENSITY.Add(n, new DoubleValue(qu, sum));
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                bParsingError = true;
            }
        }
        #endregion

        #region create hysys objects
        /// <summary>
        /// get petroleums of hysys
        /// </summary>
        /// <returns></returns>
        List<HYSYSComponent.HYSYSPetrol> GetPETROLEUMs()
        {
            // Builds one HYSYSPetrol per PETROLEUM: values from the PETROLEUM line are converted
            // first, then any InvariantProperty entry with the same component number overrides or
            // adds to them and is named in AddedProperties. Returns null when there are no
            // petroleums or when any exception occurs; the exception also sets bMappingError and
            // discards the petroleums already built.
            List<HYSYSComponent.HYSYSPetrol> petrols = new List<HYSYSComponent.HYSYSPetrol>();

            try
            {
                if (PETROLEUMs != null)
                {
                    foreach (PETROLEUM p in PETROLEUMs)
                    {
                        HYSYSComponent.HYSYSPetrol petrol = new HYSYSComponent.HYSYSPetrol();
                        petrol.Name = p.Name;
                        petrol.MW = p.MW;
                        petrol.nIndex = p.nIndex;
                        // Line values are converted with the units from the PETROLEUM line's
                        // bracket.
                        petrol.StdLiqDensity = UnitConverter.GetHysysMassDensityValue(p.StdLiqDensity);
                        petrol.NBP = UnitConverter.GetHysysValue(UnitClassEnum.DT_TEMPERATURE, p.NBP);

                        if (InvariantProperty != null)
                        {
                            if (InvariantProperty.MW != null
                                && InvariantProperty.MW.Keys.ToList().Contains(p.nIndex))
                            {
                                petrol.MW = InvariantProperty.MW[p.nIndex];
                                petrol.AddedProperties.Add("MW");
                            }

                            // Standard liquid density can be overridden three times, in the order
                            // SPGR, API, STDDENSITY, and the last present wins. Example: a
                            // petroleum with SPGR and API entries ends with the API-based density,
                            // yet AddedProperties lists both; STDDENSITY overrides without adding
                            // a name.
                            if (InvariantProperty.SPGR != null
                                && InvariantProperty.SPGR.Keys.ToList().Contains(p.nIndex))
                            {
                                petrol.StdLiqDensity = UnitConverter.GetHysysValue(UnitClassEnum.DY_SPECDENSITY, InvariantProperty.SPGR[p.nIndex], "SPGR");
                                petrol.AddedProperties.Add("SPGR");
                            }

                            if (InvariantProperty.API != null
                                && InvariantProperty.API.Keys.ToList().Contains(p.nIndex))
                            {
                                petrol.StdLiqDensity = UnitConverter.GetHysysMassDensityValue(new DoubleValue("API", InvariantProperty.API[p.nIndex]));
                                petrol.AddedProperties.Add("API");
                            }
                            if (InvariantProperty.NBP != null
                               && InvariantProperty.NBP.Keys.ToList().Contains(p.nIndex))
                            {
                                petrol.NBP = UnitConverter.GetHysysValue(UnitClassEnum.DT_TEMPERATURE, InvariantProperty.NBP[p.nIndex]);
                                petrol.AddedProperties.Add("NBP");
                            }
                            if (InvariantProperty.ACENTRIC != null
                               && InvariantProperty.ACENTRIC.Keys.ToList().Contains(p.nIndex))
                            {
                                petrol.ACENTRIC = InvariantProperty.ACENTRIC[p.nIndex];
                                petrol.AddedProperties.Add("ACENTRIC");
                            }
                            // Only molar-type VC is converted; a VC of another type is reported as
                            // not converted and the field stays unset. MOLVOL below follows the
                            // same rule.
                            if (InvariantProperty.VC != null
                               && InvariantProperty.VC.Keys.ToList().Contains(p.nIndex)
                               && InvariantProperty.VC[p.nIndex].Type == "M")
                            {
                                petrol.VC = UnitConverter.GetHysysValue(UnitClassEnum.MolarVolume, InvariantProperty.VC[p.nIndex].Value, InvariantProperty.VC[p.nIndex].Unit, string.Empty);
                                petrol.AddedProperties.Add("VC");
                            }
                            else if (InvariantProperty.VC != null
                                  && InvariantProperty.VC.Keys.ToList().Contains(p.nIndex))
                            {
                                DebugPrint.OutputDebugString(
                                   DebugLevel.COMPONENT_INVARIANT, WarningLevel.NOT_CONVERT,
                                      string.Format("COMPONENT DATA PETROLEUM {0}  VC {1}", petrol.Name, P2Globalization.GetString("Comp_VCNotConverted")));
                            }
                            if (InvariantProperty.TC != null
                                && InvariantProperty.TC.Keys.ToList().Contains(p.nIndex))
                            {
                                petrol.TC = UnitConverter.GetHysysValue(UnitClassEnum.DT_TEMPERATURE, InvariantProperty.TC[p.nIndex]);
                                petrol.AddedProperties.Add("TC");
                            }
                            if (InvariantProperty.PC != null
                                  && InvariantProperty.PC.Keys.ToList().Contains(p.nIndex))
                            {
                                petrol.PC = UnitConverter.GetHysysValue(UnitClassEnum.DT_PRESSURE, InvariantProperty.PC[p.nIndex]);
                                petrol.AddedProperties.Add("PC");
                            }
                            if (InvariantProperty.RACKETT != null
                                  && InvariantProperty.RACKETT.Keys.ToList().Contains(p.nIndex))
                            {
                                petrol.RACKETT = InvariantProperty.RACKETT[p.nIndex];
                                petrol.AddedProperties.Add("RACKETT");
                            }
                            if (InvariantProperty.DIPOLE != null
                                  && InvariantProperty.DIPOLE.Keys.ToList().Contains(p.nIndex))
                            {
                                petrol.DIPOLE = UnitConverter.GetHysysValue(UnitClassEnum.DY_DIPOLEMOMENT, InvariantProperty.DIPOLE[p.nIndex]);
                                petrol.AddedProperties.Add("DIPOLE");
                            }
                            if (InvariantProperty.RADIUS != null
                                 && InvariantProperty.RADIUS.Keys.ToList().Contains(p.nIndex))
                            {
                                petrol.RADIUS = UnitConverter.GetHysysValue(UnitClassEnum.DY_RADIUSGYRATION, InvariantProperty.RADIUS[p.nIndex]);
                                petrol.AddedProperties.Add("RADIUS");
                            }
                            if (InvariantProperty.SOLUPARA != null
                                  && InvariantProperty.SOLUPARA.Keys.ToList().Contains(p.nIndex))
                            {
                                petrol.SOLUPARA = InvariantProperty.SOLUPARA[p.nIndex];
                                petrol.AddedProperties.Add("SOLUPARA");
                            }
                            if (InvariantProperty.MOLVOL != null
                                 && InvariantProperty.MOLVOL.Keys.ToList().Contains(p.nIndex)
                                 && InvariantProperty.MOLVOL[p.nIndex].Type == "M")
                            {
                                petrol.MOLVOL = UnitConverter.GetHysysValue(UnitClassEnum.MolarVolume, InvariantProperty.MOLVOL[p.nIndex].Value, InvariantProperty.MOLVOL[p.nIndex].Unit, string.Empty);
                                petrol.AddedProperties.Add("MOLVOL");
                            }
                            else if (InvariantProperty.MOLVOL != null
                                  && InvariantProperty.MOLVOL.Keys.ToList().Contains(p.nIndex))
                            {
                                DebugPrint.OutputDebugString(
                                   DebugLevel.COMPONENT_INVARIANT, WarningLevel.NOT_CONVERT,
                                      string.Format("COMPONENT DATA PETROLEUM {0}  MOLVOL {1} ", petrol.Name, P2Globalization.GetString("Comp_MOLVOLNotConverted")));
                            }
                            if (InvariantProperty.STDDENSITY != null
                                && InvariantProperty.STDDENSITY.Keys.ToList().Contains(p.nIndex))
                            {
                                petrol.StdLiqDensity = UnitConverter.GetHysysValue(UnitClassEnum.MassDensity, InvariantProperty.STDDENSITY[p.nIndex]);
                            }
                            if (InvariantProperty.HCOMBUST != null
                                && InvariantProperty.HCOMBUST.Keys.ToList().Contains(p.nIndex))
                            {
                                petrol.HCOMBUST = UnitConverter.GetHysysValue(UnitClassEnum.DT_MASSENTHALPHY, InvariantProperty.HCOMBUST[p.nIndex].Value, InvariantProperty.HCOMBUST[p.nIndex].Unit, string.Empty);
                                petrol.AddedProperties.Add("HCOMBUST");
                            }

                            // Unsupported properties are reported whenever their table exists,
                            // even if it has no entry for this petroleum, so one ZC line yields
                            // one message per petroleum.
                            if (InvariantProperty.ZC != null)
                            {
                                DebugPrint.OutputDebugString(
                                  DebugLevel.COMPONENT_INVARIANT, WarningLevel.NOT_CONVERT,
                                     string.Format("COMPONENT DATA DATA PETROLEUM {0}  ZC {1}.", petrol.Name, P2Globalization.GetString("WasNotConverted")));
                            }

                            if (InvariantProperty.CNUM != null)
                            {
                                DebugPrint.OutputDebugString(
                                  DebugLevel.COMPONENT_INVARIANT, WarningLevel.NOT_CONVERT,
                                     string.Format("COMPONENT DATA PETROLEUM {0}  CNUM {1}.", petrol.Name, P2Globalization.GetString("WasNotConverted")));
                            }

                            if (InvariantProperty.ZNUM != null)
                            {
                                DebugPrint.OutputDebugString(
                                  DebugLevel.COMPONENT_INVARIANT, WarningLevel.NOT_CONVERT,
                                     string.Format("COMPONENT DATA PETROLEUM {0}  ZNUM {1}.", petrol.Name, P2Globalization.GetString("WasNotConverted")));
                            }

                            if (InvariantProperty.HVAPORIZE != null)
                            {
                                DebugPrint.OutputDebugString(
                                  DebugLevel.COMPONENT_INVARIANT, WarningLevel.NOT_CONVERT,
                                     string.Format("COMPONENT DATA PETROLEUM {0}  HVAPORIZE {1}.", petrol.Name, P2Globalization.GetString("WasNotConverted")));
                            }

                            if (InvariantProperty.HFUSION != null)
                            {
                                DebugPrint.OutputDebugString(
                                  DebugLevel.COMPONENT_INVARIANT, WarningLevel.NOT_CONVERT,
                                     string.Format("COMPONENT DATA PETROLEUM {0}  HFUSION {1}.", petrol.Name, P2Globalization.GetString("WasNotConverted")));
                            }

                            if (InvariantProperty.NMP != null)
                            {
                                DebugPrint.OutputDebugString(
                                  DebugLevel.COMPONENT_INVARIANT, WarningLevel.NOT_CONVERT,
                                     string.Format("COMPONENT DATA PETROLEUM {0}  NMP {1}.", petrol.Name, P2Globalization.GetString("WasNotConverted")));
                            }

                            if (InvariantProperty.PTP != null)
                            {
                                DebugPrint.OutputDebugString(
                                  DebugLevel.COMPONENT_INVARIANT, WarningLevel.NOT_CONVERT,
                                     string.Format("COMPONENT DATA PETROLEUM {0}  PTP {1}.", petrol.Name, P2Globalization.GetString("WasNotConverted")));
                            }

                            if (InvariantProperty.TTP != null)
                            {
                                DebugPrint.OutputDebugString(
                                  DebugLevel.COMPONENT_INVARIANT, WarningLevel.NOT_CONVERT,
                                     string.Format("COMPONENT DATA PETROLEUM {0}  TTP {1}.", petrol.Name, P2Globalization.GetString("WasNotConverted")));
                            }

                            if (InvariantProperty.GHV != null)
                            {
                                DebugPrint.OutputDebugString(
                                  DebugLevel.COMPONENT_INVARIANT, WarningLevel.NOT_CONVERT,
                                     string.Format("COMPONENT DATA PETROLEUM {0}  GHV {1}.", petrol.Name, P2Globalization.GetString("WasNotConverted")));
                            }

                            if (InvariantProperty.LHV != null)
                            {
                                DebugPrint.OutputDebugString(
                                  DebugLevel.COMPONENT_INVARIANT, WarningLevel.NOT_CONVERT,
                                     string.Format("COMPONENT DATA PETROLEUM {0}  LHV {1}.", petrol.Name, P2Globalization.GetString("WasNotConverted")));
                            }

                            if (InvariantProperty.SVTB != null)
                            {
                                DebugPrint.OutputDebugString(
                                  DebugLevel.COMPONENT_INVARIANT, WarningLevel.NOT_CONVERT,
                                     string.Format("COMPONENT DATA PETROLEUM {0}  SVTB {1}.", petrol.Name, P2Globalization.GetString("WasNotConverted")));
                            }

                            if (InvariantProperty.SLTB != null)
                            {
                                DebugPrint.OutputDebugString(
                                 DebugLevel.COMPONENT_INVARIANT, WarningLevel.NOT_CONVERT,
                                    string.Format("COMPONENT DATA PETROLEUM {0}  SLTB {1}.", petrol.Name, P2Globalization.GetString("WasNotConverted")));
                            }

                            if (InvariantProperty.SLTM != null)
                            {
                                DebugPrint.OutputDebugString(
                                  DebugLevel.COMPONENT_INVARIANT, WarningLevel.NOT_CONVERT,
                                     string.Format("COMPONENT DATA PETROLEUM {0}  SLTM {1}.", petrol.Name, P2Globalization.GetString("WasNotConverted")));
                            }

                            if (InvariantProperty.HVTB != null)
                            {
                                DebugPrint.OutputDebugString(
                                  DebugLevel.COMPONENT_INVARIANT, WarningLevel.NOT_CONVERT,
                                     string.Format("COMPONENT DATA PETROLEUM {0}  HVTB {1}.", petrol.Name, P2Globalization.GetString("WasNotConverted")));
                            }

                            if (InvariantProperty.HLTB != null)
                            {
                                DebugPrint.OutputDebugString(
                                 DebugLevel.COMPONENT_INVARIANT, WarningLevel.NOT_CONVERT,
                                    string.Format("COMPONENT DATA PETROLEUM {0}  HLTB {1}.", petrol.Name, P2Globalization.GetString("WasNotConverted")));
                            }

                            if (InvariantProperty.HLTM != null)
                            {
                                DebugPrint.OutputDebugString(
                                   DebugLevel.COMPONENT_INVARIANT, WarningLevel.NOT_CONVERT,
                                      string.Format("COMPONENT DATA PETROLEUM {0}  HLTM {1}.", petrol.Name, P2Globalization.GetString("WasNotConverted")));
                            }
                        }

                        petrols.Add(petrol);
                    }
                }

                if (petrols.Count > 0)
                {
                    return petrols;
                }
            }
            catch (Exception)
            {
                bMappingError = true;
            }

            return null;
        }

        /// <summary>
        /// create nolibrary componetns
        /// </summary>
        /// <returns></returns>
        List<HYSYSComponent.NoLibrary> CreateHYSYSNolibrary()
        {
            // Builds one NoLibrary per nonlibrary component from the InvariantProperty entries
            // sharing its number. Returns null when there are no nonlibrary entries or no property
            // tables at all; otherwise a list holding only components that received at least one
            // property. An exception sets bMappingError and returns the components finished so
            // far.
            List<HYSYSComponent.NoLibrary> NoLibraries = new List<HYSYSComponent.NoLibrary>();

            if (NONLIBRARY == null
                || NONLIBRARY.Data == null
                || NONLIBRARY.Data.Count == 0
                || InvariantProperty == null)
            {
                return null;
            }

            try
            {
                foreach (KeyValuePair<int, string> kvp in NONLIBRARY.Data)
                {
                    HYSYSComponent.NoLibrary noCom = new HYSYSComponent.NoLibrary();
                    noCom.Name = kvp.Value;
                    // Becomes true once any property is copied; a component that stays false is
                    // reported as not converted and left out of the list.
                    bool DataLose = false;

                    if (InvariantProperty.MW != null
                        && InvariantProperty.MW.Keys.ToList().Contains(kvp.Key))
                    {
                        noCom.MW = InvariantProperty.MW[kvp.Key];
                        noCom.AddedProperties.Add("MW");
                        DataLose = true;
                    }

                    // SPGR and API go to separate fields here, unlike GetPETROLEUMs where they
                    // overwrite one density.
                    if (InvariantProperty.SPGR != null
                        && InvariantProperty.SPGR.Keys.ToList().Contains(kvp.Key))
                    {
                        noCom.SPGR = UnitConverter.GetHysysValue(UnitClassEnum.DY_SPECDENSITY, InvariantProperty.SPGR[kvp.Key], "SPGR");
                        noCom.AddedProperties.Add("SPGR");
                        DataLose = true;
                    }
                    if (InvariantProperty.API != null
                        && InvariantProperty.API.Keys.ToList().Contains(kvp.Key))
                    {
                        noCom.API = UnitConverter.GetHysysMassDensityValue(new DoubleValue("API", InvariantProperty.API[kvp.Key]));
                        noCom.AddedProperties.Add("API");
                        DataLose = true;
                    }
                    if (InvariantProperty.NBP != null
                       && InvariantProperty.NBP.Keys.ToList().Contains(kvp.Key))
                    {
                        noCom.NBP = UnitConverter.GetHysysValue(UnitClassEnum.DT_TEMPERATURE, InvariantProperty.NBP[kvp.Key]);
                        noCom.AddedProperties.Add("NBP");
                        DataLose = true;
                    }
                    if (InvariantProperty.ACENTRIC != null
                       && InvariantProperty.ACENTRIC.Keys.ToList().Contains(kvp.Key))
                    {
                        noCom.ACENTRIC = InvariantProperty.ACENTRIC[kvp.Key];
                        noCom.AddedProperties.Add("ACENTRIC");
                        DataLose = true;
                    }
                    if (InvariantProperty.VC != null
                       && InvariantProperty.VC.Keys.ToList().Contains(kvp.Key)
                       && InvariantProperty.VC[kvp.Key].Type == "M")
                    {
                        noCom.VC = UnitConverter.GetHysysValue(UnitClassEnum.MolarVolume, InvariantProperty.VC[kvp.Key].Value, InvariantProperty.VC[kvp.Key].Unit, string.Empty);
                        noCom.AddedProperties.Add("VC");
                        DataLose = true;
                    }
                    else if (InvariantProperty.VC != null
                           && InvariantProperty.VC.Keys.ToList().Contains(kvp.Key))
                    {
                        DebugPrint.OutputDebugString(
                              DebugLevel.COMPONENT_INVARIANT, WarningLevel.NOT_CONVERT,
                                 string.Format("COMPONENT DATA NONLIBRARY {0}  VC {1} ", kvp.Value, P2Globalization.GetString("Comp_VCNotConverted")));
                    }

                    if (InvariantProperty.TC != null
                        && InvariantProperty.TC.Keys.ToList().Contains(kvp.Key))
                    {
                        noCom.TC = UnitConverter.GetHysysValue(UnitClassEnum.DT_TEMPERATURE, InvariantProperty.TC[kvp.Key]);
                        noCom.AddedProperties.Add("TC");
                        DataLose = true;
                    }
                    if (InvariantProperty.PC != null
                          && InvariantProperty.PC.Keys.ToList().Contains(kvp.Key))
                    {
                        noCom.PC = UnitConverter.GetHysysValue(UnitClassEnum.DT_PRESSURE, InvariantProperty.PC[kvp.Key]);
                        noCom.AddedProperties.Add("PC");
                        DataLose = true;
                    }
                    if (InvariantProperty.RACKETT != null
                          && InvariantProperty.RACKETT.Keys.ToList().Contains(kvp.Key))
                    {
                        noCom.RACKETT = InvariantProperty.RACKETT[kvp.Key];
                        noCom.AddedProperties.Add("RACKETT");
                        DataLose = true;
                    }
                    if (InvariantProperty.DIPOLE != null
                          && InvariantProperty.DIPOLE.Keys.ToList().Contains(kvp.Key))
                    {
                        noCom.DIPOLE = UnitConverter.GetHysysValue(UnitClassEnum.DY_DIPOLEMOMENT, InvariantProperty.DIPOLE[kvp.Key]);
                        noCom.AddedProperties.Add("DIPOLE");
                        DataLose = true;
                    }
                    if (InvariantProperty.RADIUS != null
                         && InvariantProperty.RADIUS.Keys.ToList().Contains(kvp.Key))
                    {
                        noCom.RADIUS = UnitConverter.GetHysysValue(UnitClassEnum.DY_RADIUSGYRATION, InvariantProperty.RADIUS[kvp.Key]);
                        noCom.AddedProperties.Add("RADIUS");
                        DataLose = true;
                    }
                    if (InvariantProperty.SOLUPARA != null
                          && InvariantProperty.SOLUPARA.Keys.ToList().Contains(kvp.Key))
                    {
                        noCom.SOLUPARA = InvariantProperty.SOLUPARA[kvp.Key];
                        noCom.AddedProperties.Add("SOLUPARA");
                        DataLose = true;
                    }
                    if (InvariantProperty.MOLVOL != null
                         && InvariantProperty.MOLVOL.Keys.ToList().Contains(kvp.Key)
                         && InvariantProperty.MOLVOL[kvp.Key].Type == "M")
                    {
                        noCom.MOLVOL = UnitConverter.GetHysysValue(UnitClassEnum.MolarVolume, InvariantProperty.MOLVOL[kvp.Key].Value, InvariantProperty.MOLVOL[kvp.Key].Unit, string.Empty);
                        noCom.AddedProperties.Add("MOLVOL");
                        DataLose = true;
                    }
                    else if (InvariantProperty.MOLVOL != null
                          && InvariantProperty.MOLVOL.Keys.ToList().Contains(kvp.Key))
                    {
                        DebugPrint.OutputDebugString(
                              DebugLevel.COMPONENT_INVARIANT, WarningLevel.NOT_CONVERT,
                                 string.Format("COMPONENT DATA NONLIBRARY {0}  MOLVOL {1}", kvp.Value, P2Globalization.GetString("Comp_MOLVOLNotConverted")));
                    }
                    if (InvariantProperty.STDDENSITY != null
                        && InvariantProperty.STDDENSITY.Keys.ToList().Contains(kvp.Key))
                    {
                        noCom.STDDENSITY = UnitConverter.GetHysysValue(UnitClassEnum.MassDensity, InvariantProperty.STDDENSITY[kvp.Key]);
                        noCom.AddedProperties.Add("STDDENSITY");
                        DataLose = true;
                    }
                    // DENSITY is a fallback for STDDENSITY, used only when the component has no
                    // STDDENSITY, SPGR or API entry. Example: component 5 with only a tabular
                    // DENSITY average of 0.82 gets that value converted as its standard density.
                    if (InvariantProperty.STDDENSITY == null || !InvariantProperty.STDDENSITY.Keys.ToList().Contains(kvp.Key))
                    {
                        if (InvariantProperty.SPGR == null || !InvariantProperty.SPGR.Keys.ToList().Contains(kvp.Key))
                        {
                            if (InvariantProperty.API == null || !InvariantProperty.API.Keys.ToList().Contains(kvp.Key))
                            {
                                if (InvariantProperty.DENSITY != null
                                    && InvariantProperty.DENSITY.Keys.ToList().Contains(kvp.Key))
                                {
                                    noCom.STDDENSITY = UnitConverter.GetHysysValue(UnitClassEnum.MassDensity, InvariantProperty.DENSITY[kvp.Key]);
                                    noCom.AddedProperties.Add("STDDENSITY");
                                    DataLose = true;
                                }
                            }
                        }
                    }

                    if (InvariantProperty.HCOMBUST != null
                        && InvariantProperty.HCOMBUST.Keys.ToList().Contains(kvp.Key))
                    {
                        // HCOMBUST is converted as a mass enthalpy with its own unit; its Type is
                        // not checked.
                        noCom.HCOMBUST = UnitConverter.GetHysysValue(UnitClassEnum.DT_MASSENTHALPHY, InvariantProperty.HCOMBUST[kvp.Key].Value, InvariantProperty.HCOMBUST[kvp.Key].Unit, string.Empty);
                        noCom.AddedProperties.Add("HCOMBUST");
                        DataLose = true;
                    }
                    else if (InvariantProperty.MOLVOL != null
                          && InvariantProperty.MOLVOL.Keys.ToList().Contains(kvp.Key))
                    {
                        DebugPrint.OutputDebugString(
                            DebugLevel.COMPONENT_INVARIANT, WarningLevel.NOT_CONVERT,
                              string.Format("COMPONENT DATA NONLIBRARY {0}  HCOMBUST {1}", kvp.Value, P2Globalization.GetString("Comp_HCOMBUSTNotConverted")));
                    }

                    if (!DataLose)
                    {
                        DebugPrint.OutputDebugString(
                              DebugLevel.COMPONENT_INVARIANT, WarningLevel.NOT_CONVERT,
                                    string.Format("COMPONENT DATA NONLIBRARY {0} {1}.", kvp.Value, P2Globalization.GetString("WasNotConverted")));
                    }
                    else
                    {
                        // Unsupported tables are reported for each kept component whenever the
                        // table exists, even without an entry for that component.
                        if (InvariantProperty.ZC != null)
                        {
                            DebugPrint.OutputDebugString(
                              DebugLevel.COMPONENT_INVARIANT, WarningLevel.NOT_CONVERT,
                                    string.Format("COMPONENT DATA NONLIBRARY {0}  ZC {1}.", kvp.Value, P2Globalization.GetString("WasNotConverted")));
                        }
                        if (InvariantProperty.CNUM != null)
                        {
                            DebugPrint.OutputDebugString(
                              DebugLevel.COMPONENT_INVARIANT, WarningLevel.NOT_CONVERT,
                                    string.Format("COMPONENT DATA NONLIBRARY {0}  CNUM {1}.", kvp.Value, P2Globalization.GetString("WasNotConverted")));
                        }
                        if (InvariantProperty.ZNUM != null)
                        {
                            DebugPrint.OutputDebugString(
                              DebugLevel.COMPONENT_INVARIANT, WarningLevel.NOT_CONVERT,
                                    string.Format("COMPONENT DATA NONLIBRARY {0}  ZNUM {1}.", kvp.Value, P2Globalization.GetString("WasNotConverted")));
                        }

                        if (InvariantProperty.HVAPORIZE != null)
                        {
                            DebugPrint.OutputDebugString(
                              DebugLevel.COMPONENT_INVARIANT, WarningLevel.NOT_CONVERT,
                                    string.Format("COMPONENT DATA NONLIBRARY {0}  HVAPORIZE {1}.", kvp.Value, P2Globalization.GetString("WasNotConverted")));
                        }

                        if (InvariantProperty.HFUSION != null)
                        {
                            DebugPrint.OutputDebugString(
                              DebugLevel.COMPONENT_INVARIANT, WarningLevel.NOT_CONVERT,
                                    string.Format("COMPONENT DATA NONLIBRARY {0}  HFUSION {1}.", kvp.Value, P2Globalization.GetString("WasNotConverted")));
                        }
                        if (InvariantProperty.NMP != null)
                        {
                            DebugPrint.OutputDebugString(
                              DebugLevel.COMPONENT_INVARIANT, WarningLevel.NOT_CONVERT,
                                    string.Format("COMPONENT DATA NONLIBRARY {0}  NMP {1}.", kvp.Value, P2Globalization.GetString("WasNotConverted")));
                        }

                        if (InvariantProperty.PTP != null)
                        {
                            DebugPrint.OutputDebugString(
                              DebugLevel.COMPONENT_INVARIANT, WarningLevel.NOT_CONVERT,
                                    string.Format("COMPONENT DATA NONLIBRARY {0}  PTP {1}.", kvp.Value, P2Globalization.GetString("WasNotConverted")));
                        }

                        if (InvariantProperty.TTP != null)
                        {
                            DebugPrint.OutputDebugString(
                              DebugLevel.COMPONENT_INVARIANT, WarningLevel.NOT_CONVERT,
                                    string.Format("COMPONENT DATA NONLIBRARY {0}  TTP {1}.", kvp.Value, P2Globalization.GetString("WasNotConverted")));
                        }

                        if (InvariantProperty.GHV != null)
                        {
                            DebugPrint.OutputDebugString(
                              DebugLevel.COMPONENT_INVARIANT, WarningLevel.NOT_CONVERT,
                                    string.Format("COMPONENT DATA NONLIBRARY {0}  GHV {1}.", kvp.Value, P2Globalization.GetString("WasNotConverted")));
                        }
                        if (InvariantProperty.LHV != null)
                        {
                            DebugPrint.OutputDebugString(
                              DebugLevel.COMPONENT_INVARIANT, WarningLevel.NOT_CONVERT,
                                    string.Format("COMPONENT DATA NONLIBRARY {0}  LHV {1}.", kvp.Value, P2Globalization.GetString("WasNotConverted")));
                        }

                        if (InvariantProperty.SVTB != null)
                        {
                            DebugPrint.OutputDebugString(
                              DebugLevel.COMPONENT_INVARIANT, WarningLevel.NOT_CONVERT,
                                    string.Format("COMPONENT DATA NONLIBRARY {0}  SVTB {1}.", kvp.Value, P2Globalization.GetString("WasNotConverted")));
                        }

                        if (InvariantProperty.SLTB != null)
                        {
                            DebugPrint.OutputDebugString(
                             DebugLevel.COMPONENT_INVARIANT, WarningLevel.NOT_CONVERT,
                                   string.Format("COMPONENT DATA NONLIBRARY {0}  SLTB {1}.", kvp.Value, P2Globalization.GetString("WasNotConverted")));
                        }

                        if (InvariantProperty.SLTM != null)
                        {
                            DebugPrint.OutputDebugString(
                              DebugLevel.COMPONENT_INVARIANT, WarningLevel.NOT_CONVERT,
                                   string.Format("COMPONENT DATA NONLIBRARY {0}  SLTM {1}.", kvp.Value, P2Globalization.GetString("WasNotConverted")));
                        }

                        if (InvariantProperty.HVTB != null)
                        {
                            DebugPrint.OutputDebugString(
                                     DebugLevel.COMPONENT_INVARIANT, WarningLevel.NOT_CONVERT,
                                           string.Format("COMPONENT DATA NONLIBRARY {0}  HVTB {1}.", kvp.Value, P2Globalization.GetString("WasNotConverted")));
                        }

                        if (InvariantProperty.HLTB != null)
                        {
                            DebugPrint.OutputDebugString(
                                     DebugLevel.COMPONENT_INVARIANT, WarningLevel.NOT_CONVERT,
                                           string.Format("COMPONENT DATA NONLIBRARY {0}  HLTB {1}.", kvp.Value, P2Globalization.GetString("WasNotConverted")));
                        }

                        if (InvariantProperty.HLTM != null)
                        {
                            DebugPrint.OutputDebugString(
                                     DebugLevel.COMPONENT_INVARIANT, WarningLevel.NOT_CONVERT,
                                           string.Format("COMPONENT DATA NONLIBRARY {0}  HLTM {1}.", kvp.Value, P2Globalization.GetString("WasNotConverted")));
                        }

                        NoLibraries.Add(noCom);
                    }
                }
            }
            catch (Exception)
            {
                bMappingError = true;
            }

            return NoLibraries;
        }

        /// <summary>
        /// test the method--GetAssay, and return true for at least one assay stream
        /// </summary>
        /// <returns></returns>
        bool HasAssay()
        {
            // True when the registered stream object holds at least one stream whose exact runtime
            // type is AssayStream; subclasses do not count. False when the stream section is not
            // registered or has no list.
            if (!g_Map.ContainsKey(Categories.Stream))
            {
                return false;
            }

            IList<P2Stream.BaseStream> streams = (g_Map[Categories.Stream] as P2Stream).Streams;
            if (streams == null) return false;

            foreach (P2Stream.BaseStream stream in streams)
            {
                if (stream.GetType() == typeof(P2Stream.AssayStream))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// create hysys assay settings
        /// </summary>
        /// <returns></returns>
        HYSYSComponent.AssaySetting GetAssaySetting()
        {
            // Copies the five settings the target assay takes and reports the other ASSAY settings
            // as not converted. Returns null when no ASSAY line was parsed. Because Fit,
            // Kvreconcile, TBPIP and TBPEP have non-empty or nonzero defaults, those four are
            // reported for a parsed ASSAY line unless it sets them empty or to 0; NBP is reported
            // only when given.
            HYSYSComponent.AssaySetting setting = new HYSYSComponent.AssaySetting();

            if (ASSAY == null) return null;

            setting.Characterize = ASSAY.Characterize;
            setting.MW = ASSAY.MW;
            setting.Conversion = ASSAY.Conversion;
            setting.Curvefit = ASSAY.Curvefit;
            setting.Gravity = ASSAY.Gravity;

            #region data check
            if (!string.IsNullOrEmpty(ASSAY.Fit))
            {
                DebugPrint.OutputDebugString(
                   DebugLevel.COMPONENT_INVARIANT, WarningLevel.NOT_CONVERT,
                      string.Format("COMPONENT DATA ASSAY FIT {0}", P2Globalization.GetString("WasNotConverted")));
            }

            if (ASSAY.TBPIP != 0.0)
            {
                DebugPrint.OutputDebugString(
                   DebugLevel.COMPONENT_INVARIANT, WarningLevel.NOT_CONVERT,
                      string.Format("COMPONENT DATA ASSAY TBPIP {0}", P2Globalization.GetString("WasNotConverted")));
            }

            if (ASSAY.TBPEP != 0.0)
            {
                DebugPrint.OutputDebugString(
                   DebugLevel.COMPONENT_INVARIANT, WarningLevel.NOT_CONVERT,
                      string.Format("COMPONENT DATA ASSAY TBPEP {0}", P2Globalization.GetString("WasNotConverted")));
            }

            if (!string.IsNullOrEmpty(ASSAY.NBP))
            {
                DebugPrint.OutputDebugString(
                   DebugLevel.COMPONENT_INVARIANT, WarningLevel.NOT_CONVERT,
                      string.Format("COMPONENT DATA ASSAY NBP {0}", P2Globalization.GetString("WasNotConverted")));
            }

            if (!string.IsNullOrEmpty(ASSAY.Kvreconcile))
            {
                DebugPrint.OutputDebugString(
                   DebugLevel.COMPONENT_INVARIANT, WarningLevel.NOT_CONVERT,
                      string.Format("COMPONENT DATA ASSAY KVRECONCILE {0}", P2Globalization.GetString("WasNotConverted")));
            }
            #endregion

            return setting;
        }

        /// <summary>
        /// Create traditional components
        /// </summary>
        /// <returns></returns>
        List<string> CreateHYSYSTraditionalComponents()
        {
            // Builds the list of target menu names for the library components and records which
            // cannot be converted. Per component: a new non-empty MenuName is added; an empty
            // MenuName is handled as D-XYLOSE or noted; a repeated MenuName is checked against the
            // user database; no map entry (other than D-XYLOSE or DEXTROSE) marks it not
            // converted. A summary dialog and a notes file follow when needed. On any exception
            // bMappingError is set and the names gathered so far are returned.
            notConvertedTraditionalComponents = new List<string>();
            List<string> hysysComps = new List<string>();
            // Maps each MenuName to the first source name that produced it; it is filled together
            // with hysysComps, so any MenuName in hysysComps has an entry here.
            Dictionary<string, string> hysysOldComda = new Dictionary<string, string>();

            try
            {
                //：The pro2 components which are not traditional components in HYSYS should be added to the User Component Data Base. 
                UserCompoent uc = new UserCompoent();
                // Reads MainFolder from the running WPF application's properties; when the
                // application or the property is missing, the exception is caught below and an
                // empty list is returned.
                string userDatabase = System.IO.Path.Combine((string)System.Windows.Application.Current.Properties["MainFolder"], UserCompoent.FileName);

                // Counts library components whose MenuName repeats an earlier one and whose name,
                // or the first name for that MenuName, is in the user database's available names;
                // it feeds the summary count.
                int sameCopoment = 0;
                //HYSYS component                
                if (LIBIDs != null)
                {
                    bool hasRace = false;
                    int notIncludeComponent = 0;
                    foreach (KeyValuePair<string, LIBID.CompLIBID> kv in LIBIDs.LIBIDs)
                    {


                        //pro2 Component                            
                        LIBID.CompLIBID comp = kv.Value;
                        P2DataMapResult.P2Component p2Coponent = _Map.GetP2Component(comp.Name);

                        if (p2Coponent != null)
                        {
                            // Each MenuName is added once; a repeat falls through to the duplicate
                            // check below.
                            if (!hysysComps.Contains(p2Coponent.HYSYSComponent.MenuName) && !String.IsNullOrEmpty(p2Coponent.HYSYSComponent.MenuName))
                            {
                                hysysComps.Add(p2Coponent.HYSYSComponent.MenuName);
                                hysysOldComda.Add(p2Coponent.HYSYSComponent.MenuName, comp.Name);
                            }
                            else if (String.IsNullOrEmpty(p2Coponent.HYSYSComponent.MenuName))
                            {
                                // A mapping without MenuName but with this CAS literal is added as
                                // "D-XYLOSE". A second component taking this branch makes the
                                // dictionary Add throw, which the catch turns into bMappingError.
                                if (!String.IsNullOrEmpty(p2Coponent.CASNumber) && string.Equals(p2Coponent.CASNumber, "58-86-6"))
                                {
                                    hysysComps.Add("D-XYLOSE");
                                    hysysOldComda.Add("D-XYLOSE", comp.Name);
                                }
                                else
                                {
                                    string note = string.Format(P2Globalization.GetString("Comp_ComponentNotIncludedInHYSYS"), comp.Name);
                                    // The note is logged only when ApplicationName.appName equals
                                    // the compared literal, ignoring case and surrounding spaces.
                                    if (string.Compare(ApplicationName.appName.Trim(), "HYSYS", true) == 0)
                                    {
                                        DebugPrint.OutputDebugString(
                                            DebugLevel.COMPONENT_DATAMAP, WarningLevel.NOT_CONFIRMED,
                                            note);
                                    }
                                }
                            }
                            else if ((uc.AvailableCompNames.Contains(comp.Name))
                                || (uc.AvailableCompNames.Contains(hysysOldComda[p2Coponent.HYSYSComponent.MenuName])))
                            {
                                // Reached for a repeated MenuName; the note names both this
                                // component and the first source name stored for that MenuName.
                                string note = string.Format(P2Globalization.GetString("Comp_DatabaseMappedCompDuplicated"), comp.Name, hysysOldComda[p2Coponent.HYSYSComponent.MenuName]);
                                sameCopoment++;
                                uc.Notes.Add(note);
                            }
                        }
                        else if (comp.Name != "D-XYLOSE" && comp.Name != "DEXTROSE")
                        {
                            // No map entry: the name is recorded as not converted, and
                            // Convert2HYSYSObj later builds NoLibrary entries for it from
                            // user-database data.
                            uc.Notes.Add(string.Format(P2Globalization.GetString("Comp_ComponentNotConverted"), comp.Name));

                            //user component
                            hasRace = false;
                            notConvertedTraditionalComponents.Add(comp.Name);

                            bool hasInUserCompDatabase = false;
                            // notIncludeComponent counts unconverted components that already have
                            // user data in UserCompMapNoLib; only components without it get the
                            // unknown-component log line.
                            foreach (UserCompoent.NotConvertedComp c in uc.UserCompMapNoLib)
                            {
                                if (c.Pro2Key == comp.Name)
                                {
                                    notIncludeComponent++;
                                    hasInUserCompDatabase = true;
                                    break;
                                }
                            }
                            string note = string.Format(P2Globalization.GetString("Comp_UnKnowLibraryComponent"), comp.Name, userDatabase);
                            if (!hasInUserCompDatabase)
                            {
                                DebugPrint.OutputDebugString(
                                        DebugLevel.COMPONENT_DATAMAP, WarningLevel.NOT_CONFIRMED,
                                        note);
                            }

                            // Components absent from AvailableComp are queued in NotConvertedComps
                            // with a note, for WriteData below.
                            foreach (UserCompoent.NotConvertedComp c in uc.AvailableComp)
                            {
                                if (c.Pro2Key == comp.Name)
                                {
                                    hasRace = true;
                                    break;
                                }
                            }
                            if (!hasRace)
                            {
                                uc.NotConvertedComps.Add(comp.Name);
                                uc.Notes.Add(string.Format(P2Globalization.GetString("Comp_ComponentAddedToUserComponentTable"), comp.Name));
                            }
                        }
                    }

                    // The dialog appears only when some problem is not covered by the user
                    // database. Example: 3 unconverted components, 2 of them in UserCompMapNoLib,
                    // and 1 repeated mapping give total 4 > 2, and the message reports (3 - 2) + 1
                    // = 2.
                    int total = notConvertedTraditionalComponents.Count + sameCopoment;
                    if (total > notIncludeComponent)
                    {

                        int nocon = notConvertedTraditionalComponents.Count - notIncludeComponent;
                        string duplicateComponet = "";
                        if (sameCopoment > 0)
                        {
                            duplicateComponet = string.Format(P2Globalization.GetString("Comp_ComponentsNotMappedCorectly"), sameCopoment);
                        }

                        string message = string.Format(P2Globalization.GetString("Comp_CountComponentNotConverted"), nocon + sameCopoment);
                        string expat = string.Format(P2Globalization.GetString("Comp_ConvertFileAgain"), duplicateComponet, userDatabase);

                        DebugPrint.OutputDebugString(
                                              DebugLevel.COMPONENT_DATAMAP, WarningLevel.NOT_CONFIRMED,
                                              message);

                        string details = string.Empty;
                        foreach (string entry in uc.Notes)
                        {
                            details = details + entry + "\n";
                        }
                        details = details + "\n";
                        details = details + string.Format(P2Globalization.GetString("Comp_OperateDatabaseNote1"), userDatabase);
                        details = details + "\n";
                        details = details + string.Format(P2Globalization.GetString("Comp_OperateDatabaseNote2")) + "\n";
                        details = details + string.Format(P2Globalization.GetString("Comp_OperateDatabaseNote3")) + "\n";

                        // ShowDialog is modal, so conversion waits until the user closes the
                        // dialog.
                        DetailMessageBox db = new DetailMessageBox("Pro/II Converter", message, expat, details);
                        db.ShowDialog();
                    }

                    // Notes are written only when there are any, passing the input file's name
                    // without its directory.
                    if (uc.Notes.Count > 0)
                    {
                        string proFileName = System.IO.Path.GetFileName(P2InputFileName);
                        uc.WriteData(proFileName);
                    }
                }
            }
            catch (Exception)
            {
                bMappingError = true;
            }
            // Returned names keep the enumeration order of LIBIDs.
            return hysysComps;
        }

        /// <summary>
        /// create assay kivs
        /// </summary>
        /// <param name="assayStream"></param>
        /// <returns></returns>
        HYSYSComponent.HYSYSKinematicViscosity CreateHYSYSAssayKivs(P2Stream.AssayStream assayStream)
        {
            // Converts the stream's KVIS block: unit, both averages, both temperatures and the
            // stream name. Returns null when the stream has no KVIS.
            HYSYSComponent.HYSYSKinematicViscosity kivs = new HYSYSComponent.HYSYSKinematicViscosity();

            if (assayStream.KVIS == null)
            {
                return null;
            }

            kivs.KinematicViscosityUnit = UnitConverter.GetHysysUnit(UnitClassEnum.KinematicViscosity, assayStream.KVIS.KinematicViscosityUnit);
            kivs.Average1 = UnitConverter.GetHysysValue(UnitClassEnum.KinematicViscosity, assayStream.KVIS.Average1);
            kivs.Average2 = UnitConverter.GetHysysValue(UnitClassEnum.KinematicViscosity, assayStream.KVIS.Average2);
            kivs.Temp1 = UnitConverter.GetHysysValue(UnitClassEnum.DT_TEMPERATURE, assayStream.KVIS.Temp1);
            kivs.Temp2 = UnitConverter.GetHysysValue(UnitClassEnum.DT_TEMPERATURE, assayStream.KVIS.Temp2);
            kivs.Stream = assayStream.KVIS.Stream;

            // This factor is what 1.0 becomes in the target viscosity unit. The viscosity data
            // values are multiplied by it, and the keys are not changed.
            double factor = UnitConverter.GetHysysValue(UnitClassEnum.KinematicViscosity, 1.0, assayStream.KVIS.KinematicViscosityUnit).Value;

            // The data tables are copied only when both exist; otherwise both stay unset on the
            // result. Source keys are unique, so these Adds cannot collide.
            if (assayStream.KVIS.DataTemp1 != null
                && assayStream.KVIS.DataTemp2 != null)
            {
                kivs.DataTemp1 = new Dictionary<double, double>();
                kivs.DataTemp2 = new Dictionary<double, double>();

                foreach (KeyValuePair<double, double> kv in assayStream.KVIS.DataTemp1)
                {
                    kivs.DataTemp1.Add(kv.Key, kv.Value * factor);
                }

                foreach (KeyValuePair<double, double> kv in assayStream.KVIS.DataTemp2)
                {
                    kivs.DataTemp2.Add(kv.Key, kv.Value * factor);
                }
            }

            return kivs;
        }

        /// <summary>
        /// create assay user properties
        /// </summary>
        /// <param name="assayStream"></param>
        /// <returns></returns>
        List<HYSYSComponent.HYSYSUserProperty> CreateHYSYSAssayUserProperties(P2Stream.AssayStream assayStream)
        {
            // Turns each special property of an assay stream into a HYSYSUserProperty with a name
            // of at most 12 characters, altered when it clashes with an earlier name, units
            // resolved through the mapping qualifier, and a data curve. Returns null when the
            // stream or its list is null. An unknown qualifier makes Enum.Parse throw; nothing
            // here catches it, so GetHYSYSAssay's catch ends its whole assay loop.
            List<HYSYSComponent.HYSYSUserProperty> hysysUsers = new List<HYSYSComponent.HYSYSUserProperty>();

            if (assayStream == null || assayStream.SpetialProperties == null)
            {
                return null;
            }

            // Holds the names given so far for this stream only; each call starts a new list.
            List<string> names = new List<string>();

            foreach (P2Stream.AssayStream.UserProperty user in assayStream.SpetialProperties)
            {
                // begin:hysys name
                HYSYSComponent.HYSYSUserProperty hysysUser = new HYSYSComponent.HYSYSUserProperty();

                string qu = string.Empty;
                string tqu = string.Empty;

                 
                    // MapInfo.HYSYSKey, when set, replaces the source name.
                    if (user.MapInfo != null && !string.IsNullOrEmpty(user.MapInfo.HYSYSKey))
                    {
                        hysysUser.Name = user.MapInfo.HYSYSKey;
                    }
                    else
                    {
                        hysysUser.Name = user.Name;
                    }
                
                
                 // Longer names are cut to 12 characters; a 12-character name is unchanged.
                 if (hysysUser.Name.Length >= 12)
                 {
                     hysysUser.Name = hysysUser.Name.Substring(0, 12);
                 }

                // On a name clash, c counts stored names that the uppercased new name starts with;
                // the name is cut to 10 characters and c appended, so it stays within 12
                // characters while c is below 100. Example: with "VISC" stored, a second "VISC"
                // gives c = 1 and becomes "VISC1".
                if (names.Contains(hysysUser.Name))
                {
                    int c = 0;
                    foreach (string s in names)
                    {
                        if (hysysUser.Name.ToUpper().StartsWith(s))
                        {
                            c++;
                        }
                    }

                    if (hysysUser.Name.Length >= 10)
                    {
                        hysysUser.Name = hysysUser.Name.Substring(0, 10);
                    }
                    hysysUser.Name = hysysUser.Name + c.ToString();
                }

                // Every final name is remembered, including altered ones, for later clash checks.
                names.Add(hysysUser.Name);

                // begin:stream

                hysysUser.Stream = user.Stream;

                // the type ?
                if (user.MapInfo != null)
                {
                    // VariableType is the qualifier text; it stays unset without MapInfo.
                    hysysUser.VariableType = user.MapInfo.Qualifier;
                }

                // the data
                hysysUser.Data = user.Data;

                // the average value
                if ((user.MapInfo != null)
                    && !string.IsNullOrEmpty(user.MapInfo.Qualifier))
                {
                    // The qualifier names a UnitClassEnum member; only with it are units resolved,
                    // otherwise both unit strings stay empty.
                    UnitClassEnum qualifier = (UnitClassEnum)Enum.Parse(typeof(UnitClassEnum), user.MapInfo.Qualifier);

                    // Unit precedence is the property's own average unit, then
                    // MapInfo.DefaultUnit, then the helper's default for an empty unit. The data
                    // unit below follows the same order with DataUnit.
                    if (string.IsNullOrEmpty(user.AverageUnit) && string.IsNullOrEmpty(user.MapInfo.DefaultUnit))
                    {
                        qu = UnitConverter.GetHysysUnit(qualifier, string.Empty);
                    }
                    else if (string.IsNullOrEmpty(user.AverageUnit) && !string.IsNullOrEmpty(user.MapInfo.DefaultUnit))
                    {
                        qu = UnitConverter.GetHysysUnit(qualifier, user.MapInfo.DefaultUnit);
                    }
                    else
                    {
                        qu = UnitConverter.GetHysysUnit(qualifier, user.AverageUnit);
                    }

                    if (string.IsNullOrEmpty(user.DataUnit) && string.IsNullOrEmpty(user.MapInfo.DefaultUnit))
                    {
                        tqu = UnitConverter.GetHysysUnit(qualifier, string.Empty);
                    }
                    else if (string.IsNullOrEmpty(user.DataUnit) && !string.IsNullOrEmpty(user.MapInfo.DefaultUnit))
                    {
                        tqu = UnitConverter.GetHysysUnit(qualifier, user.MapInfo.DefaultUnit);
                    }
                    else
                    {
                        tqu = UnitConverter.GetHysysUnit(qualifier, user.DataUnit);
                    }
                  
                }

                // Average keeps the raw value; only its unit label comes from the helper.
                hysysUser.Average = new DoubleValue(qu, user.Average);
                hysysUser.DataUnit = tqu;

                // No data or two or fewer points are replaced by a flat curve of five points at
                // 10, 30, 50, 70 and 90, each equal to the average. Example: average 5 gives {10:
                // 5, 30: 5, 50: 5, 70: 5, 90: 5}.
                if (hysysUser.Data == null || hysysUser.Data.Count <= 2)
                {
                    Dictionary<double, double> datas = new Dictionary<double, double>();
                    double s = 10.0;
                    for (int i = 0; i < 5; i++)
                    {
                        datas.Add(s, hysysUser.Average.Value);
                        s = s + 20.0;
                    }

                    hysysUser.Data = datas;
                }

                // add to user properties 
                hysysUsers.Add(hysysUser);
            }

            return hysysUsers;
        }

        /// <summary>
        /// get hysys assays
        /// </summary>
        /// <returns></returns>
        List<HYSYSComponent.HYSYSAssay> GetHYSYSAssay()
        {
            // Builds one HYSYSAssay per AssayStream in the registered stream list, named with the
            // same index scheme as GetHysysBlend. Settings are built only when assay streams
            // exist; an ASSAY line without any assay stream is reported and its settings are
            // dropped. Returns null when the stream section is missing or its list is null, and an
            // empty list when there are no assay streams.
            bool hasAssay = HasAssay();
            HYSYSComponent.AssaySetting assaySettings = null;
            if (!hasAssay && ASSAY != null)
            {
                DebugPrint.OutputDebugString(
                   DebugLevel.COMPONENT_DATAMAP, WarningLevel.NOT_CONVERT,
                      string.Format(P2Globalization.GetString("Comp_NoAssayStream"), ASSAY.SourceStr));
            }
            else
            {
                assaySettings = GetAssaySetting();
            }

            List<HYSYSComponent.HYSYSAssay> assays = new List<HYSYSComponent.HYSYSAssay>();

            if (!g_Map.ContainsKey(Categories.Stream))
            {
                return null;
            }

            try
            {
                IList<P2Stream.BaseStream> streams = (g_Map[Categories.Stream] as P2Stream).Streams;
                if (streams == null) return null;

                // index counts assay streams from 0 and builds the assay name; GetHysysBlend
                // counts the same way, so its AssaysName matches.
                int index = -1;

                int count = 1;

                foreach (P2Stream.BaseStream stream in streams)
                {
                    if (stream.GetType() == typeof(P2Stream.AssayStream))
                    {
                        P2Stream.AssayStream assayStream = stream as P2Stream.AssayStream;

                        if (assayStream != null)
                        {
                            index++;

                            // build a hysys assay
                            HYSYSComponent.HYSYSAssay assay = new HYSYSComponent.HYSYSAssay();

                            #region assay name and stream name
                            // Example: the second assay stream, CRUDE1, is named "A1_CRUDE1"; a
                            // 15-character "A1_VERYLONGNAME" is cut to "A1_VERYLONGN".
                            assay.AssayName = "A" + index.ToString() + "_" + assayStream.Stream;
                            if (assay.AssayName.Length >= 12)
                            {
                                assay.AssayName = assay.AssayName.Substring(0, 12);
                            }

                            assay.StreamName = assayStream.Stream;
                            #endregion

                            #region distillation
                            P2Stream.AssayStream.Distillation.BaseDistillation distillation = null;
                            if (assayStream.DISTILLATION != null)
                            {
                                distillation = assayStream.DISTILLATION.DistillationData;
                            }

                            // The distillation type is chosen by the exact runtime type of the
                            // data: TBP, D86 and D1160 also carry a converted pressure when one is
                            // given, D86 adds Cracking, and D2887 sets only the type. Any other
                            // type leaves DistillationType at its default but still copies the
                            // curve below.
                            if (distillation != null && assayStream.DISTILLATION != null)
                            {
                                //Set DISTILLATION data
                                if (assayStream.DISTILLATION.DistillationData != null
                                    && assayStream.DISTILLATION.DistillationData.GetType() == typeof(P2Stream.AssayStream.Distillation.TBP))
                                {
                                    P2Stream.AssayStream.Distillation.TBP d = distillation as P2Stream.AssayStream.Distillation.TBP;

                                    if (d != null)
                                    {
                                        #region set data
                                        if (d.Pressure != null)
                                        {
                                            assay.DistillationPressure = UnitConverter.GetHysysValue(UnitClassEnum.DT_PRESSURE, d.Pressure);
                                        }

                                        assay.DistillationType = DistillationTypeEnum.TBP;
                                        #endregion
                                    }
                                }
                                else if (assayStream.DISTILLATION.DistillationData != null
                                    && assayStream.DISTILLATION.DistillationData.GetType() == typeof(P2Stream.AssayStream.Distillation.D86))
                                {
                                    P2Stream.AssayStream.Distillation.D86 d = distillation as P2Stream.AssayStream.Distillation.D86;

                                    if (d != null)
                                    {
                                        #region set data
                                        if (d.Pressure != null)
                                        {
                                            assay.DistillationPressure = UnitConverter.GetHysysValue(UnitClassEnum.DT_PRESSURE, d.Pressure);
                                        }

                                        assay.Cracking = d.Cracking;
                                        assay.DistillationType = DistillationTypeEnum.D86;
                                        #endregion
                                    }
                                }
                                else if (assayStream.DISTILLATION.DistillationData != null
                                    && assayStream.DISTILLATION.DistillationData.GetType() == typeof(P2Stream.AssayStream.Distillation.D1160))
                                {
                                    P2Stream.AssayStream.Distillation.D1160 d = distillation as P2Stream.AssayStream.Distillation.D1160;

                                    if (d != null)
                                    {
                                        #region set data
                                        if (d.Pressure != null)
                                        {
                                            assay.DistillationPressure = UnitConverter.GetHysysValue(UnitClassEnum.DT_PRESSURE, d.Pressure);
                                        }

                                        assay.DistillationType = DistillationTypeEnum.D1160;
                                        #endregion
                                    }
                                }
                                else if (
                                    assayStream.DISTILLATION.DistillationData != null && assayStream.DISTILLATION.DistillationData.GetType() == typeof(P2Stream.AssayStream.Distillation.D2887)
                                    && distillation is P2Stream.AssayStream.Distillation.D2887)
                                {
                                    assay.DistillationType = DistillationTypeEnum.D2887;
                                }

                                //All
                                if (distillation != null)
                                {
                                    // Keys become percents and values temperatures; both arrays
                                    // come from the same dictionary, so they stay paired. Only the
                                    // unit of the converted 1.0 is kept, as the temperature unit
                                    // label.
                                    assay.AssayBoillingPercent = distillation.Data.Keys.ToArray();
                                    assay.BoilingTempValues = distillation.Data.Values.ToArray();
                                    assay.DistillationTempUnit = UnitConverter.GetHysysValue(UnitClassEnum.DT_TEMPERATURE, 1.0, distillation.Temp).Unit;
                                }
                            }
                            #endregion

                            #region bulk mass density
                            if (assayStream.GRAVITY != null
                                && assayStream.GRAVITY.GetType() == typeof(P2Stream.AssayStream.Gravity))
                            {
                                P2Stream.AssayStream.Gravity gravity = assayStream.GRAVITY;

                                if (gravity != null)
                                {
                                    #region set its data
                                    DoubleValue aveGrav = null;
                                    // API and SPGR averages are converted as specific density; a
                                    // WATSONK average is kept raw with an empty unit and flagged.
                                    // Any other gravity type leaves BulkMassDensity null.
                                    if (gravity.GravityType == P2Stream.AssayStream.GravityTypeEnum.API)
                                    {
                                        aveGrav = UnitConverter.GetHysysValue(UnitClassEnum.DY_SPECDENSITY, gravity.Average, "API");
                                    }

                                    if (gravity.GravityType == P2Stream.AssayStream.GravityTypeEnum.SPGR)
                                    {
                                        aveGrav = UnitConverter.GetHysysValue(UnitClassEnum.DY_SPECDENSITY, gravity.Average, "SPGR");
                                    }

                                    if (gravity.GravityType == P2Stream.AssayStream.GravityTypeEnum.WATSONK)
                                    {
                                        assay.IsWATSONK = true;
                                        aveGrav = new DoubleValue(string.Empty, gravity.Average);
                                    }

                                    // A density curve needs at least two points; a single point is
                                    // reported as not converted and the curve stays unset.
                                    assay.BulkMassDensity = aveGrav;

                                    //Density Curve
                                    if (gravity.Data != null && gravity.Data.Count >= 2)
                                    {
                                        //the temperatures and densitys count must be same
                                        assay.DensityPercent = gravity.Data.Keys.ToArray();
                                        assay.DensityValues = gravity.Data.Values.ToArray();
                                    }
                                    else if (gravity.Data != null && gravity.Data.Count > 0)
                                    {
                                        DebugPrint.OutputDebugString(
                                            DebugLevel.COMPONENT_ASSAY, WarningLevel.NOT_CONVERT,
                                                string.Format("PROPERTY STREAM \"{0}\" ", assayStream.Stream) +
                                                     string.Format(P2Globalization.GetString("Comp_AssayGravityCurveNotConverted"), gravity.GravityType.ToString()));
                                    }
                                    #endregion
                                }
                            }
                            #endregion

                            #region light-end
                            if (assayStream.LIGHTEND != null)
                            {
                                assay.LightEndData = new HYSYSComponent.LightEnd();

                                //Only valid when THW IS REQUEST
                                assay.LightEndData.COMPOSITION = assayStream.LIGHTEND.COMPOSITION;
                                // The light-end block is copied field by field, with the assay
                                // stream's name attached.
                                assay.LightEndData.COMPOSITIONBasis = assayStream.LIGHTEND.COMPOSITIONBasis;
                                assay.LightEndData.COMPOSITIONUnit = assayStream.LIGHTEND.COMPOSITIONUnit;

                                //Valid always
                                assay.LightEndData.RATE = assayStream.LIGHTEND.RATE;
                                assay.LightEndData.FRACTION = assayStream.LIGHTEND.FRACTION;
                                assay.LightEndData.PERCENT = assayStream.LIGHTEND.PERCENT;
                                assay.LightEndData.MATCH = assayStream.LIGHTEND.MATCH;
                                assay.LightEndData.NOMATCH = assayStream.LIGHTEND.NOMATCH;
                                assay.LightEndData.StreamName = assayStream.Stream;
                            }
                            #endregion

                            #region molecular
                            if (assayStream.MW != null)
                            {
                                assay.MWAverage = assayStream.MW.Average;
                                assay.MWData = assayStream.MW.Data;
                            }
                            #endregion

                            #region others
                            assay.AssayBasis = assayStream.ASSAY;

                            //user props
                            assay.UserProperties = CreateHYSYSAssayUserProperties(assayStream);

                            //Kinematic Viscosity
                            assay.KVIS = CreateHYSYSAssayKivs(assayStream);

                            //Settings
                            if (ASSAY != null)
                            {
                                // The same settings object is shared by every assay built in this
                                // call.
                                assay.Settings = assaySettings;
                            }

                            //Add to assay collection
                            assays.Add(assay);

                            count++;
                            #endregion
                        }
                    }
                }
            }
            catch (Exception)
            {
                // An exception stops the loop; assays already built are returned with
                // bMappingError set.
                bMappingError = true;
            }

            return assays;
        }

        /// <summary>
        /// get hysys blend
        /// </summary>
        /// <returns></returns>
        List<HYSYSComponent.HYSYSBlend> GetHysysBlend()
        {
            // Builds one HYSYSBlend per AssayStream, in the same order and with the same index as
            // GetHYSYSAssay, and picks the cutpoint set that supplies its user cut ranges. Returns
            // null when the stream section is missing or its list is null; an exception sets
            // bMappingError and returns the blends built so far.
            List<HYSYSComponent.HYSYSBlend> blends = new List<HYSYSComponent.HYSYSBlend>();

            if (!g_Map.ContainsKey(Categories.Stream))
            {
                return null;
            }

            IList<P2Stream.BaseStream> streams = (g_Map[Categories.Stream] as P2Stream).Streams;
            if (streams == null) return null;

            try
            {
                int index = -1;
                int count = 1;

                foreach (P2Stream.BaseStream stream in streams)
                {
                    if (stream.GetType() == typeof(P2Stream.AssayStream))
                    {
                        P2Stream.AssayStream assayStream = stream as P2Stream.AssayStream;

                        if (assayStream != null)
                        {
                            index++;

                            HYSYSComponent.HYSYSBlend blend = new HYSYSComponent.HYSYSBlend();

                            //accept from blend first, then xblend
                            string bll = assayStream.BLEND;
                            // The stream's BLEND name wins over XBLEND when both are set.
                            if (string.IsNullOrEmpty(bll))
                            {
                                bll = assayStream.XBLEND;
                            }

                            //use bll to find the specific cutpoints
                            Cutpoint curCutpoint = null;
                            if (CUTPOINTs != null)
                            {
                                //default
                                Cutpoint defaultCutpoint = null;

                                // A cutpoint whose BLEND equals the stream's blend name is taken
                                // at once, by ordinal case-sensitive comparison. Meanwhile a
                                // default is remembered: the last cutpoint seen that is marked
                                // DEFAULT or has no BLEND.
                                foreach (Cutpoint c in CUTPOINTs)
                                {
                                    if (!string.IsNullOrEmpty(bll) && c.BLEND == bll)
                                    {
                                        curCutpoint = c;
                                        break;
                                    }

                                    if (c.DEFAULT || string.IsNullOrEmpty(c.BLEND))
                                    {
                                        defaultCutpoint = c;
                                    }
                                }

                                // The default applies only when the stream names no blend; a
                                // stream naming a blend that no cutpoint matches gets no user
                                // ranges. Example: cutpoints [{BLEND empty}, {BLEND "B1"}]: a
                                // stream with blend "B1" takes the second, a stream with none
                                // takes the first, and a stream with "B2" takes neither.
                                if (string.IsNullOrEmpty(bll)
                                    && curCutpoint == null
                                    && defaultCutpoint != null)
                                {
                                    curCutpoint = defaultCutpoint;
                                }
                            }

                            if (curCutpoint != null && curCutpoint.TBPCUTS != null)
                            {
                                // User ranges are enabled only when the chosen cutpoint has
                                // TBPCUTS; a cutpoint carrying only BLEND, CUTSET or DEFAULT
                                // leaves IsUserRanges false.
                                blend.IsUserRanges = true;
                                blend.InitialCutPointValue = curCutpoint.StartCutPoint;
                                // A negative start is clamped to 0; StartCutPoint stays 0 when no
                                // three-number cut group was given.
                                if (blend.InitialCutPointValue < 0.0)
                                {
                                    blend.InitialCutPointValue = 0.0;
                                }
                                // Keys and values of one dictionary enumerate in matching order,
                                // so each range end stays paired with its cut count.
                                blend.NumberOfCutsInRangeValue = curCutpoint.TBPCUTS.Values.ToArray();
                                blend.EndRangeTemperatureValue = curCutpoint.TBPCUTS.Keys.ToArray();
                            }
                            else
                            {
                                blend.IsUserRanges = false;
                            }

                            // Only the unit of the converted 1.0 is used, with an empty source
                            // unit.
                            blend.TempUnit = UnitConverter.GetHysysValue(UnitClassEnum.DT_TEMPERATURE, 1.0, string.Empty).Unit;
                            // Blend and assay names use the same index and the same 12-character
                            // cut, so AssaysName equals the name GetHYSYSAssay gave this stream's
                            // assay.
                            blend.BlendName = "B" + index.ToString() + "_" + assayStream.Stream;
                            if (blend.BlendName.Length >= 12)
                            {
                                blend.BlendName = blend.BlendName.Substring(0, 12);
                            }
                            blend.AssaysName = "A" + index.ToString() + "_" + assayStream.Stream;
                            if (blend.AssaysName.Length >= 12)
                            {
                                blend.AssaysName = blend.AssaysName.Substring(0, 12);
                            }
                            blend.StreamName = assayStream.Stream;

                            blends.Add(blend);

                            count++;
                        }
                    }
                }
            }
            catch (Exception)
            {
                bMappingError = true;
            }

            return blends;
        }
        #endregion

        #region convert pro2 into hysys objects (second call)

        /// <summary>
        /// convert to hysys object
        /// </summary>
        /// <returns></returns>
        public override HYSYSBaseObject[] Convert2HYSYSObj()
        {
            // Assembles the single HYSYSComponent. CreateHYSYSTraditionalComponents must run
            // before the user-data block at the end, because it refills
            // notConvertedTraditionalComponents, which that block reads; CheckAssayData runs after
            // the assays exist and may open dialogs that edit or drop their curves. Any exception
            // returns null; flags set by the helpers only add a log message.
            HYSYSComponent[] comps = null;
            try
            {
                comps = new HYSYSComponent[1];
                comps[0] = new HYSYSComponent();
                comps[0].TraditionalComponents = new List<string>();

                #region Redim properties
                comps[0].TraditionalComponents = CreateHYSYSTraditionalComponents();
                // Petroleums, Assays, Blends and NoLibraries may each be null on the result, since
                // those getters return null when they have nothing to produce.
                comps[0].Petroleums = GetPETROLEUMs();
                comps[0].Assays = GetHYSYSAssay();
                comps[0].Blends = GetHysysBlend();
                comps[0].NoLibraries = CreateHYSYSNolibrary();
                comps[0].DuplicateNamedLibComp = DuplicateNamedLibComp;

                // CheckAssayData edits the assay objects in place and can block on dialogs.
                CheckAssayData(comps[0].Assays);
                #endregion

                #region lose not conver compoemnt
                UserCompoent newUC = new UserCompoent();
                Dictionary<string, int> compIndex = new Dictionary<string, int>();
                // The user-data block runs only when there are library components and the user
                // database lists at least one entry in UserCompMapNoLib.
                if (LIBIDs != null
                    && LIBIDs.LIBIDs != null
                    && newUC.UserCompMapNoLib.Count > 0)
                {
                    foreach (LIBID.CompLIBID lib in LIBIDs.LIBIDs.Values.ToList())
                    {
                        // A repeated name keeps the index of the last library component with
                        // that name.
                        compIndex[lib.Name] = lib.nIndex;
                    }

                    // User-database entries for library components that had no map entry become
                    // NoLibrary components with MW, NBP and density; entries for other names are
                    // ignored.
                    foreach (UserCompoent.NotConvertedComp c in newUC.UserCompMapNoLib)
                    {
                        HYSYSComponent.NoLibrary noLib = new HYSYSComponent.NoLibrary();
                        // notConvertedTraditionalComponents is assigned before
                        // CreateHYSYSTraditionalComponents enters its try, so it is non-null here
                        // even when that method failed.
                        if (notConvertedTraditionalComponents.Contains(c.Pro2Key))
                        {
                            noLib.Name = c.Pro2Key;
                            noLib.MW = c.MW;
                            noLib.NBP = UnitConverter.GetHysysValue(UnitClassEnum.DT_TEMPERATURE, c.NBP);
                            noLib.STDDENSITY = UnitConverter.GetHysysValue(UnitClassEnum.MassDensity, c.Density);
                            noLib.AddedProperties.Add("MW");
                            noLib.AddedProperties.Add("NBP");
                            noLib.AddedProperties.Add("STDDENSITY");

                            // CreateHYSYSNolibrary may have returned null, so the list is created
                            // on demand.
                            if (comps[0].NoLibraries == null)
                            {
                                comps[0].NoLibraries = new List<HYSYSComponent.NoLibrary>();
                            }
                            comps[0].NoLibraries.Add(noLib);
                        }
                    }
                }
                #endregion
            }
            catch (Exception)
            {
                // Any exception discards the whole result and returns null.
                comps = null;
                DebugPrint.OutputDebugString(
                    DebugLevel.ALL, WarningLevel.NOT_CONFIRMED,
                     string.Format(P2Globalization.GetString("Comp_Mapping")));
            }
            finally
            {
                // Helper failures only flag bMappingError; the result is still returned, with a
                // logged message.
                if (bMappingError)
                {
                    DebugPrint.OutputDebugString(
                        DebugLevel.ALL, WarningLevel.NOT_CONFIRMED,
                          string.Format(P2Globalization.GetString("Comp_Mapping")));
                }
            }

            return comps;
        }
        #endregion

        #region post check
        /// <summary>
        /// check the value of assay
        /// </summary>
        /// <param name="assays"></param>
        private void CheckAssayData(List<HYSYSComponent.HYSYSAssay> assays)
        {
            // Checks the boiling, MW, density and kinematic viscosity curves of each assay for the
            // expected order through GetCheckedValue, writing back the returned data, or null when
            // the user gives up on it.
            string caption;
            if (assays == null || assays.Count == 0) return;

            foreach (HYSYSComponent.HYSYSAssay assay in assays)
            {
                //temp
                if (assay.AssayBoillingPercent != null && assay.BoilingTempValues != null)
                {
                    Dictionary<double, double> values = new Dictionary<double, double>();
                    // A repeated percent keeps its first temperature; later repeats are dropped
                    // before checking.
                    for (int i = 0; i < assay.AssayBoillingPercent.Length; i++)
                    {
                        if (!values.ContainsKey(assay.AssayBoillingPercent[i]))
                        {
                            values.Add(assay.AssayBoillingPercent[i], assay.BoilingTempValues[i]);
                        }
                    }

                    caption = "Temperature [" + assay.DistillationTempUnit + "]";

                    Dictionary<double, double> returnValues = this.GetCheckedValue(values, caption, true);
                    if (returnValues != null)
                    {
                        // The returned arrays come from one dictionary, so percents and
                        // temperatures stay paired; a null result clears both arrays.
                        assay.AssayBoillingPercent = returnValues.Keys.ToArray<double>();
                        assay.BoilingTempValues = returnValues.Values.ToArray<double>();
                    }
                    else
                    {
                        assay.AssayBoillingPercent = null;
                        assay.BoilingTempValues = null;
                    }
                }

                //MW check
                if (assay.MWData != null)
                {
                    caption = "MW";
                    Dictionary<double, double> values = new Dictionary<double, double>();
                    foreach (KeyValuePair<double, double> kv in assay.MWData)
                    {
                        values.Add(kv.Key, kv.Value);
                    }

                    // MWData is replaced by the checked result, which is null when the user drops
                    // it.
                    assay.MWData = this.GetCheckedValue(values, caption, true);
                }

                //density check
                if (assay.DensityPercent != null && assay.DensityValues != null)
                {
                    // Density in an API unit is checked as decreasing and any other unit as
                    // increasing; the empty WATSONK unit counts as increasing.
                    bool isIncrease = (assay.BulkMassDensity.Unit.StartsWith("API") ? false : true);

                    caption = "Density [" + assay.BulkMassDensity.Unit + "]";

                    Dictionary<double, double> values = new Dictionary<double, double>();
                    for (int i = 0; i < assay.DensityPercent.Length; i++)
                    {
                        if (!values.ContainsKey(assay.DensityPercent[i]))
                        {
                            values.Add(assay.DensityPercent[i], assay.DensityValues[i]);
                        }
                    }

                    Dictionary<double, double> returnValues = this.GetCheckedValue(values, caption, isIncrease);
                    if (returnValues != null)
                    {
                        assay.DensityPercent = returnValues.Keys.ToArray<double>();
                        assay.DensityValues = returnValues.Values.ToArray<double>();
                    }
                    else
                    {
                        assay.DensityPercent = null;
                        assay.DensityValues = null;
                    }
                }

                //kivs check
                if (assay.KVIS != null && assay.KVIS.DataTemp1 != null)
                {
                    caption = "Kinematic Viscosity [" + assay.KVIS.KinematicViscosityUnit + "]";
                    // Both viscosity tables are checked as increasing and replaced by the result.
                    assay.KVIS.DataTemp1 = this.GetCheckedValue(assay.KVIS.DataTemp1, caption, true);
                }

                if (assay.KVIS != null && assay.KVIS.DataTemp2 != null)
                {
                    caption = "Kinematic Viscosity [" + assay.KVIS.KinematicViscosityUnit + "]";
                    assay.KVIS.DataTemp2 = this.GetCheckedValue(assay.KVIS.DataTemp2, caption, true);
                }
            }
        }

        /// <summary>
        /// Check the inlet data
        /// </summary>
        /// <param name="inletValues">data</param>
        /// <param name="caption">value </param>
        /// <param name="isIncrease">whether data increase</param>
        /// <returns>the output data</returns>
        private Dictionary<double, double> GetCheckedValue(Dictionary<double, double> inletValues, string caption, bool isIncrease)
        {
            // Returns the input unchanged when it is null or already in order. Otherwise the data,
            // sorted by key, is shown in AssayInputCheckTable until the user either leaves with
            // edited values, which are returned, or closes the window and confirms leaving, which
            // returns null.
            if (inletValues != null)
            {
                // The sorted copy is what CheckOrder and the table see; when no problem is found
                // the original, unsorted dictionary is returned.
                SortedDictionary<double, double> sinletValues = new SortedDictionary<double, double>();

                foreach (KeyValuePair<double, double> kv in inletValues)
                {
                    sinletValues.Add(kv.Key, kv.Value);
                }

                // CheckOrder returns the problem values; a null or empty list means the order is
                // acceptable.
                List<double> dError = HYSYSObjectHelper.CheckOrder(sinletValues, isIncrease);
                if (dError != null && dError.Count > 0)
                {
                    bool check;
                    do
                    {
                        check = false;
                        AssayInputCheckTable a1 = new AssayInputCheckTable(sinletValues, caption, isIncrease);

                        if (a1 != null)
                        {
                            a1.ShowDialog();
                            // Closing through the close button asks for confirmation: No shows the
                            // table again and Yes drops the data. No is the default button, so
                            // pressing Enter reopens the table.
                            if (a1.IsCloseButtonClick)
                            {
                                if (System.Windows.Forms.MessageBox.Show("Data still have issues,are you sure to leave now? \n  Click \"No\" to check again,or click \"Yes\", the data will not be converted."
                                    , "Pro/II  Converter", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.No)
                                {
                                    check = true;
                                }
                                else
                                {
                                    inletValues = null;
                                }
                            }
                            else
                            {
                                // Any other way of leaving the table returns its ReturnValues.
                                inletValues = a1.ReturnValues;
                            }
                        }
                    }
                    while (check);
                }
            }

            return inletValues;
        }
        #endregion
    }
}
