using System;
using System.Collections.Generic;
using Common;

namespace HYSYSObjects
{
    /// <summary>
    /// The fluid packages made from the thermodynamic METHOD statements. Each package is named
    /// by the SET= name of its statement, and units refer to it through their METHOD SET=
    /// value (see GetMethodName).
    /// </summary>
    public class HYSYSFluidPackages : HYSYSBaseObject
    {
        /// <summary>
        /// The packages of the last conversion: the one made most recently.
        /// </summary>
        private static HYSYSFluidPackages _Current;

        /// <summary>
        /// Packages of equation-of-state (and other non-activity) methods.
        /// </summary>
        public List<HYSYSFluidPackage> EOSFluidPackages { get; set; }

        /// <summary>
        /// Packages of activity-coefficient methods.
        /// </summary>
        public List<HYSYSFluidPackage> ActivityFluidPackages { get; set; }

        /// <summary>
        /// The SET name of every method statement, whether or not it gave a package.
        /// </summary>
        public List<string> AllPropertyNames { get; set; }

        /// <summary>
        /// SET name of the method marked DEFAULT.
        /// </summary>
        public string DefaultMehodeName { get; set; }

        public bool HasAspenPlusActivityProperty { get; set; }
        public bool IsEOSUsingAspenPlus { get; set; }

        /// <summary>
        /// Thermodynamic input lines handed to the external property run.
        /// </summary>
        public List<string> StringsForAspenPlus { get; set; }

        /// <summary>
        /// A new container replaces the packages GetMethodName looks in, so each conversion sees
        /// only its own packages.
        /// </summary>
        public HYSYSFluidPackages()
        {
            EOSFluidPackages = new List<HYSYSFluidPackage>();
            ActivityFluidPackages = new List<HYSYSFluidPackage>();
            AllPropertyNames = new List<string>();
            _Current = this;
        }

        /// <summary>
        /// The name of the fluid package that a unit's METHOD SET= value refers to: the package
        /// of the last conversion whose SET name matches, ignoring case and surrounding blanks
        /// (EOS packages first, then activity ones). A set that gave no package, or any name when
        /// no conversion has run, is returned as given.
        /// </summary>
        public static string GetMethodName(string method)
        {
            if (string.IsNullOrEmpty(method) || _Current == null)
            {
                return method;
            }

            string key = method.Trim();
            foreach (List<HYSYSFluidPackage> packages in new[] { _Current.EOSFluidPackages, _Current.ActivityFluidPackages })
            {
                foreach (HYSYSFluidPackage package in packages)
                {
                    if (package.Name != null && string.Equals(package.Name.Trim(), key, StringComparison.OrdinalIgnoreCase))
                    {
                        return package.Name;
                    }
                }
            }

            return method;
        }
    }

    /// <summary>
    /// One fluid package: the HYSYS property package chosen for a method set, with the enthalpy
    /// and density options carried over; what could not be carried goes to ConvertNotes.
    /// </summary>
    public class HYSYSFluidPackage : HYSYSBaseObject
    {
        /// <summary>
        /// Whether the package is computed by the external (Aspen Plus) property run.
        /// </summary>
        public bool IsAspenPlus { get; set; }

        /// <summary>
        /// Whether the method set is marked DEFAULT.
        /// </summary>
        public bool IsDefault { get; set; }

        /// <summary>
        /// The HYSYS property package name (e.g. "Peng-Robinson", "UNIFAC VLE").
        /// </summary>
        public string PropertyPackage { get; set; }

        /// <summary>
        /// The ENTHALPY option carried over (LK), or null.
        /// </summary>
        public QualifierValue Enthalpy { get; set; }

        /// <summary>
        /// The DENSITY option carried over (RACKETT), or null.
        /// </summary>
        public QualifierValue Density { get; set; }

        /// <summary>
        /// The source method name (SYSTEM= or KVALUE= value) the package was mapped from.
        /// </summary>
        public string P2MethodName { get; set; }

        /// <param name="name">The SET name of the method statement; the package's name.</param>
        public HYSYSFluidPackage(string name, bool isAspenPlus, bool isDefault, string propertyPackage,
                                 QualifierValue enthalpy, QualifierValue density, string p2MethodName)
        {
            Name = name;
            IsAspenPlus = isAspenPlus;
            IsDefault = isDefault;
            PropertyPackage = propertyPackage;
            Enthalpy = enthalpy;
            Density = density;
            P2MethodName = p2MethodName;
        }
    }
}
