namespace Common
{
    /// <summary>
    /// The unit classes of the unit table.
    /// </summary>
    public class UOM
    {
    }
}
