using Common;
using System.Collections.Generic;

namespace HYSYSObjects
{
    /// <summary>
    /// Base of the converted unit operations: the fluid package, the inlet and outlet stream
    /// names, and the defines and specifications of the unit.
    /// </summary>
    public class HYSYSUnitOperationBase : HYSYSBaseObject
    {
        public string FluidPackage { get; set; }
        public List<string> InletStreams { get; set; }
        public List<string> OutletStreams { get; set; }

        /// <summary>
        /// The unit's defines; after SeparateDefines only those that read objects outside the
        /// unit.
        /// </summary>
        public List<DEFINE> GlobalDefine { get; set; }

        /// <summary>
        /// Defines that read only the unit itself and its own streams.
        /// </summary>
        public List<DEFINE> LocalDefine { get; set; }

        public List<Specification> GlobalSpec { get; set; }
        public List<Specification> LocalSpec { get; set; }

        public HYSYSUnitOperationBase()
        {
            InletStreams = new List<string>();
            OutletStreams = new List<string>();
            GlobalDefine = new List<DEFINE>();
            LocalDefine = new List<DEFINE>();
            GlobalSpec = new List<Specification>();
            LocalSpec = new List<Specification>();
        }

        /// <summary>
        /// Called once the unit's streams are final, with every object its conversion has made so
        /// far. Each inlet and outlet stream of the unit that has no HYSYSStream in the list yet
        /// gets one, appended to the list (so the new streams follow the unit in the output); the
        /// unit becomes the Destination of its inlets and the Source of its outlets, unless an
        /// object handled earlier is already recorded there.
        /// </summary>
        public virtual void SetCreateStreams(List<HYSYSBaseObject> objects)
        {
            List<string> inlets = new List<string>();
            List<string> outlets = new List<string>();
            CollectStreams(inlets, outlets);
            foreach (string name in inlets)
            {
                HYSYSStream stream = GetOrCreateStream(objects, name);
                if (stream.Destination == null)
                {
                    stream.Destination = this;
                }
            }
            foreach (string name in outlets)
            {
                HYSYSStream stream = GetOrCreateStream(objects, name);
                if (stream.Source == null)
                {
                    stream.Source = this;
                }
            }
        }

        /// <summary>
        /// Moves the defines that read only this unit (its UID) or its own streams from
        /// GlobalDefine to LocalDefine. GlobalDefine keeps the others, and their texts are recorded
        /// in g_mapDefine under the unit's UID (replacing an earlier record).
        /// </summary>
        public virtual void SeparateDefines()
        {
            List<string> inlets = new List<string>();
            List<string> outlets = new List<string>();
            CollectStreams(inlets, outlets);
            HashSet<string> ownNames = new HashSet<string>(inlets);
            ownNames.UnionWith(outlets);
            if (UID != null)
            {
                ownNames.Add(UID);
            }

            List<DEFINE> globalDefines = new List<DEFINE>();
            foreach (DEFINE define in GlobalDefine)
            {
                if (define.RefersOnlyTo(ownNames))
                {
                    LocalDefine.Add(define);
                }
                else
                {
                    globalDefines.Add(define);
                }
            }
            GlobalDefine = globalDefines;

            if (UID != null)
            {
                if (globalDefines.Count > 0)
                {
                    g_mapDefine[UID] = globalDefines.ConvertAll(d => d.P2DefineExpression);
                }
                else
                {
                    g_mapDefine.Remove(UID);
                }
            }
        }

        /// <summary>
        /// Adds the names of the streams entering and leaving the unit (blank names skipped,
        /// each name once). The base takes InletStreams and OutletStreams; units whose streams
        /// are also kept in other members add those.
        /// </summary>
        protected virtual void CollectStreams(List<string> inlets, List<string> outlets)
        {
            AddStreams(inlets, InletStreams);
            AddStreams(outlets, OutletStreams);
        }

        /// <summary>
        /// Adds each non-blank name not already in the list.
        /// </summary>
        protected static void AddStreams(List<string> names, IEnumerable<string> streams)
        {
            if (streams == null)
            {
                return;
            }
            foreach (string stream in streams)
            {
                if (!string.IsNullOrEmpty(stream) && !names.Contains(stream))
                {
                    names.Add(stream);
                }
            }
        }

        private static HYSYSStream GetOrCreateStream(List<HYSYSBaseObject> objects, string name)
        {
            foreach (HYSYSBaseObject obj in objects)
            {
                HYSYSStream existing = obj as HYSYSStream;
                if (existing != null && existing.Stream == name)
                {
                    return existing;
                }
            }
            HYSYSStream stream = new HYSYSStream();
            stream.Stream = name;
            objects.Add(stream);
            return stream;
        }
    }
}
