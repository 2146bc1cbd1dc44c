using System.Collections.Generic;
using Common;

namespace HYSYSObjects
{
    /// <summary>
    /// A material stream: its conditions, flow and composition, and the units it connects.
    /// </summary>
    public class HYSYSStream : HYSYSBaseObject
    {
        /// <summary>
        /// The stream name.
        /// </summary>
        public string Stream { get; set; }

        public string FluidPackage { get; set; }
        public DoubleValue Temp { get; set; }
        public DoubleValue Pressure { get; set; }
        public DoubleValue VaporFrac { get; set; }
        public TypeUnitValue Rate { get; set; }

        /// <summary>
        /// Name of the stream whose conditions this one takes by reference.
        /// </summary>
        public string RefStream { get; set; }

        public bool IsAssayStream { get; set; }

        public StreamComposition Composition { get; set; }

        /// <summary>
        /// The unit the stream leaves (null for a feed).
        /// </summary>
        public HYSYSUnitOperationBase Source { get; set; }

        /// <summary>
        /// The unit the stream enters (null for a product).
        /// </summary>
        public HYSYSUnitOperationBase Destination { get; set; }

        public HYSYSStream()
        {
            Composition = new StreamComposition();
        }

        /// <summary>
        /// Composition of a stream: HYSYS component name to amount, on one basis and unit.
        /// </summary>
        public class StreamComposition
        {
            public CompostionBasisTypes Basis { get; set; }
            public string CompositionUOM { get; set; }
            public Dictionary<string, double> Data { get; set; }

            public StreamComposition()
            {
                Data = new Dictionary<string, double>();
            }
        }
    }
}
