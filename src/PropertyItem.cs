/*
 * Base for parsed property groups: AddedPropertyList records which keys were read, and GetProperty
 * finds a public property by name with the same rules as P2UnitOperationBase, an upper-cased
 * prefix match for names over three characters and an exact match otherwise.
 */
using System.Collections.Generic;
using System.Reflection;

namespace P2Objects
{
    public class PropertyItem
    {
        public List<string> AddedPropertyList { get; set; }
        public PropertyItem()
        {
            AddedPropertyList = new List<string>();
        }
        public object GetProperty(string propertyName)
        {
            if (string.IsNullOrEmpty(propertyName)) return null;
            PropertyInfo[] properties = GetType().GetProperties();
            foreach (PropertyInfo pInfo in properties)
            {
                if (pInfo.Name.Length > 3)
                {
                    if (pInfo.Name.ToUpper().StartsWith(propertyName))
                        return pInfo.GetValue(this, null);
                }
                else if (pInfo.Name == propertyName)
                    return pInfo.GetValue(this, null);
            }
            return null;
        }
    }
}
