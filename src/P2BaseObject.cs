/*
 * A base class for converted objects, holding registries shared by every instance in static
 * properties: a string-keyed map, a UOM instance and a list. The first constructor call creates
 * each one, and later calls keep them. Each instance carries tree links (Parent, Children) and a
 * VisualNode. Derived types override Convert2HYSYSObj and SetConvertStatus.
 */
using Common;
using HYSYSObjects;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace P2Objects
{
    public class P2BaseObject : BaseObject
    {
        public static IDictionary<String, P2BaseObject> g_Map { get; set; }
        //////////////////////////////////////////////////////////
        public static String P2InputFileName { get; set; }
        public static UOM g_UOM { get; set; }

        public P2BaseObject Parent { get; set; }
        public IList<P2BaseObject> Children { get; set; }
        public VisualBaseNode VisualNode { get; set; }

        public static List<P2BaseObject> g_HCurves { get; set; }
        public bool bParsingError { get; set; }                 //data parsing error
        public bool bMappingError  { get; set; }

        public P2BaseObject()
        {
            if (g_Map == null) { g_Map = new Dictionary<String, P2BaseObject>(); }
            if (g_UOM == null) { g_UOM = new UOM(); }
            if (g_HCurves == null) { g_HCurves = new List<P2BaseObject>(); }

            Children = new List<P2BaseObject>();

            // When the inherited _Report is set, each constructed instance adds one to its
            // P2ObjectCount.
            if (_Report != null) _Report.P2ObjectCount++;

        }

        public virtual HYSYSBaseObject[] Convert2HYSYSObj()
        {  
            // The base conversion yields null, not an empty array.
            return null;
        }

        public virtual void SetConvertStatus()
        {
            // Marks the node as passed and clears its message; it does nothing when no VisualNode
            // is attached.
            if (VisualNode != null)
            {
                VisualNode._ConvertResult = VisualBaseNode.ConvertResult.CR_PASSED;
                VisualNode.Message = "";
            }
        }
    }
}
