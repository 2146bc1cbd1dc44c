using Common;

namespace HYSYSObjects
{
    /// <summary>
    /// Base of every object the conversion produces.
    /// </summary>
    public class HYSYSBaseObject : BaseObject
    {
    }
}
