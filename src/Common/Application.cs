using System;

namespace Common
{
    /// <summary>
    /// The name of the target application. Messages meant for HYSYS users are written only when
    /// it is "HYSYS" (case and surrounding blanks ignored).
    /// </summary>
    public static class ApplicationName
    {
        public static string appName = "HYSYS";
    }

    /// <summary>
    /// Conversion options.
    /// </summary>
    public static class Options
    {
        /// <summary>
        /// True (the default): equation-of-state methods stay with the HYSYS property packages,
        /// and only the activity-model thermo lines go to the external property run. False: every
        /// thermo line goes to the external run, which then also handles the EOS methods.
        /// </summary>
        public static bool IsEosHYSYSProp { get; set; } = true;
    }

    /// <summary>
    /// An error of the converter itself, as opposed to one of the input.
    /// </summary>
    public class P2CException : Exception
    {
    }
}
