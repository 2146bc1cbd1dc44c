namespace Common
{
    /// <summary>
    /// A column pumparound in HYSYS units: liquid drawn from one tray and returned to another,
    /// with its rate and its return conditions.
    /// </summary>
    public class PumpAround
    {
        /// <summary>
        /// Position of the pumparound in the column's input (the PA line's index).
        /// </summary>
        public int paId { get; set; }
        public string Name { get; set; }
        public int SourceTrayNo { get; set; }
        public int TargetTrayNo { get; set; }

        /// <summary>
        /// Phase drawn, as the input gives it ("L" by default).
        /// </summary>
        public string DrawPhase { get; set; }
        public TypeUnitValue PumparoundRate { get; set; }
        public TypeUnitValue ReturnStreamLiqFrac { get; set; }
        public DoubleValue ReturnStreamTemp { get; set; }
        public DoubleValue ReturnStreamTempChange { get; set; }
    }
}
