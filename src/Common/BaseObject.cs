namespace Common
{
    /// <summary>
    /// Base of the parsed and the converted objects: a name, and the report whose counters the
    /// objects raise while they are made.
    /// </summary>
    public class BaseObject
    {
        public static ConvertReport _Report { get; set; }

        public string Name { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// Counts of one conversion, printed at its end.
    /// </summary>
    public class ConvertReport
    {
        public int P2ObjectCount { get; set; }
        public int P2EquipmentCount { get; set; }
        public int P2StreamCount { get; set; }
    }
}
