/*
 * Shared base for parsed unit operations: holds the identity, feeds, products, method, defines and
 * specs that derived parsers such as P2Mixer fill, plus the raw source text. SetHeadData reads the
 * UID and NAME from a block's header, and GetProperty looks a property up by name through
 * reflection. Constructing any unit increments the equipment count on the report when one exists.
 */
using Common;
using System.Collections.Generic;
using System.Reflection;

namespace P2Objects
{
    public class P2UnitOperationBase: P2BaseObject
    {
        public string UID { get; set; }
        public string METHOD { get; set; }
        public List<string> FEED { get; set; }
        public Product PRODUCT { get; set; }
        public string P2Paragraphy { get; set; }

        /// <summary>
        /// True only with two or more feeds; a null FEED counts as not multiple.
        /// </summary>
        public bool IsMultipleFeed
        {
            get
            {
                if (FEED == null)
                    return false;
                else
                    return FEED.Count > 1;
            }
        }
        /// <summary>
        /// Counts phase letters recorded by PRODUCT, so two or more, e.g. V and L, make it
        /// multiple.
        /// </summary>
        public bool IsMultiplePRODUCT
        {
            get
            {
                if (PRODUCT == null)
                    return false;
                else
                    return PRODUCT.AddedPropertyList.Count > 1;
            }
        }
        public List<string> AddedPropertyList { get; set; }
        public List<DEFINE> GlobalDefine { get; set; }
        public List<DEFINE> LocalDefine { get; set; }
        public List<Specification> GlobalSpec { get; set; }
        public List<Specification> LocalSpec { get; set; }
        /// <summary>
        /// A property name longer than three characters matches when its upper-cased form starts
        /// with propertyName, so callers pass an upper-case prefix ("METH" finds METHOD); names of
        /// three characters or fewer need an exact, case-sensitive match ("UID"). The first match
        /// in reflection order wins; null when none match or the name is empty.
        /// </summary>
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
        /// <summary>
        /// Every list starts empty so callers can add without null checks; FEED and PRODUCT stay
        /// null until parsed.
        /// </summary>
        public P2UnitOperationBase()
        {
            AddedPropertyList = new List<string>();

            GlobalDefine = new List<DEFINE>();
            LocalDefine = new List<DEFINE>();

            GlobalSpec = new List<Specification>();
            LocalSpec = new List<Specification>();

            if (BaseObject._Report != null)
                BaseObject._Report.P2EquipmentCount++;
        }
        /// <summary>
        /// Only the UID and NAME keys are split out of the header; each one found is recorded in
        /// AddedPropertyList, and the UID is noted and converted by NameHelper before it is stored.
        /// </summary>
        public void SetHeadData(string head)
        {
            List<string> keys = new List<string>();
            keys.Add(CUnitOperation.UID);
            keys.Add(CUnitOperation.NAME);
            List<PropertyPair> list = ParseUtilty.GetPropertySplit(keys, head);
            foreach (PropertyPair pair in list)
            {
                string data = pair.Content;
                if (data.ToUpper().StartsWith(CUnitOperation.UID))
                {
                    UID = ParseUtilty.GetStringValue(data);
                    AddedPropertyList.Add(CUnitOperation.UID);
                    NameHelper.NotesName(UID, false);
                    UID = NameHelper.ConvertName(UID, false);
                }
                else if (data.ToUpper().StartsWith(CUnitOperation.NAME))
                {
                    this.Name = ParseUtilty.GetStringValue(data);
                    AddedPropertyList.Add(CUnitOperation.NAME);
                }
            }
        }
    }
}
