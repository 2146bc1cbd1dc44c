namespace Common
{
    /// <summary>
    /// A number with its unit symbol as written in the input (empty when none was given).
    /// </summary>
    public class DoubleValue
    {
        public double Value { get; set; }

        public string Unit { get; set; } = string.Empty;

        public DoubleValue()
        {
        }

        public DoubleValue(string unit, double value)
        {
            Unit = unit;
            Value = value;
        }

        /// <summary>
        /// The number followed by its unit, if any, as the notes write it ("20 KPA", "0.1").
        /// </summary>
        public override string ToString()
        {
            return (Value + " " + Unit).Trim();
        }
    }

    /// <summary>
    /// A list of numbers that share one unit, such as the points of a curve.
    /// </summary>
    public class DoubleValues
    {
        public string Unit { get; set; } = string.Empty;

        public double[] Values { get; set; }
    }

    /// <summary>
    /// A keyword value with the text of the keyword's parentheses, e.g. SYSTEM(VLE)=SRK gives
    /// Qualifier "VLE" and Value "SRK". Either part is empty when the input has none.
    /// </summary>
    public class QualifierValue
    {
        public string Qualifier { get; set; }

        public string Value { get; set; }

        public QualifierValue()
        {
        }

        public QualifierValue(string qualifier, string value)
        {
            Qualifier = qualifier;
            Value = value;
        }
    }

    /// <summary>
    /// A name and its text value, e.g. TEMP=C gives Name "TEMP" and Value "C".
    /// </summary>
    public class StringValue
    {
        public string Name { get; set; }

        public string Value { get; set; }
    }

    /// <summary>
    /// A number with its basis (Type, e.g. M, WT, LV, GV), its unit and an optional Name (the phase
    /// it applies to, e.g. L or V). The texts are empty, never null, unless set so.
    /// </summary>
    public class TypeUnitValue
    {
        public string Name { get; set; } = string.Empty;

        public string Type { get; set; } = string.Empty;

        public string Unit { get; set; } = string.Empty;

        public double Value { get; set; }

        public TypeUnitValue()
        {
        }

        public TypeUnitValue(string unit, string type, double value)
        {
            Unit = unit;
            Type = type;
            Value = value;
        }
    }

    /// <summary>
    /// A number whose unit is written as two parts, e.g. UA(BTU/HR,F)=1000 gives FirstUnit
    /// "BTU/HR" and SecondUnit "F".
    /// </summary>
    public class TwoUnitsDoubleValue
    {
        public string FirstUnit { get; set; } = string.Empty;

        public string SecondUnit { get; set; } = string.Empty;

        public double Value { get; set; }
    }

    /// <summary>
    /// A range "start,end" such as a tray section; the bounds are kept as written.
    /// </summary>
    public class RangeValue
    {
        public string StartValue { get; set; }

        public string EndValue { get; set; }
    }

    /// <summary>
    /// One piece of a statement cut by ParseUtilty.GetPropertySplit: Name is the key that starts
    /// the piece and Content the piece itself, key included.
    /// </summary>
    public class PropertyPair
    {
        public string Name { get; set; }

        public string Content { get; set; }
    }
}
