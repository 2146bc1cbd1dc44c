/*
 * Rewires converted unit operations by splicing helper units (mixers, splitters, separators,
 * valves, heaters) into their stream connections. The splicing methods name the helper from the
 * host's UID with NameHelper.CreateName(false, ...), create linking streams with CreateName(true,
 * ...), move the host's existing stream names onto the helper and point the host at the new
 * stream, so the stream graph stays connected. The host object is changed in place, and the helper
 * is either returned for the caller to collect or passed in and filled. CheckOrder and
 * RetrieveHCurveObject only read data: one finds breaks in a monotonic series, the other finds a
 * heating curve by linked ID.
 */
using Common;
using HYSYSObjects;
using System;
using System.Collections.Generic;

namespace P2Objects
{
    public class HYSYSObjectHelper
    {
        /// <summary>
        /// Puts a mixer ahead of the unit so the unit sees a single feed: every current inlet moves
        /// to the mixer, and one new stream links the mixer outlet to the unit inlet. E.g. inlets
        /// [F1, F2] become F1, F2 -&gt; mixer -&gt; new stream -&gt; unit.
        /// </summary>
        public static HYSYSMixer HandleMultipleFeedToMixer(HYSYSObjects.HYSYSUnitOperationBase hysysObj)
        {
            HYSYSMixer hysysMixerObj = null;
            hysysMixerObj = new HYSYSMixer();
            hysysMixerObj.UID = NameHelper.CreateName(false, hysysObj.UID);
            if (hysysObj.InletStreams != null)
            {
                for (int i = 0; i < hysysObj.InletStreams.Count; i++)
                {
                    hysysMixerObj.InletStreams.Add(hysysObj.InletStreams[i]);
                }
            }
            // Clearing after the copy is what moves the feeds; the unit keeps only the linking
            // stream added below.
            hysysObj.InletStreams.Clear();
            string streamName = NameHelper.CreateName(true, hysysObj.UID);
            hysysMixerObj.OutletStreams.Add(streamName);
            hysysObj.InletStreams.Add(streamName);

            // The mixer takes the unit's fluid package, as it handles the same fluid.
            hysysMixerObj.FluidPackage = hysysObj.FluidPackage;
            return hysysMixerObj;
        }

        /// <summary>
        /// Recombines a separator's phases: the mixer takes over the separator's first outlet as
        /// its own outlet, and two new streams carry the separator's vapour and liquid into the
        /// mixer. Returns null for a null separator.
        /// </summary>
        public static HYSYSMixer AddMixerToSeparator(HYSYSObjects.HYSYSSeparator flash)
        {
            if (flash == null)
            {
                return null;
            }
            HYSYSMixer mixer = new HYSYSMixer();
            mixer.UID = NameHelper.CreateName(false, flash.UID);
            if (flash.OutletStreams != null)
            {
                // Only the first outlet is carried to the mixer; any further outlets are dropped
                // by the Clear below.
                mixer.OutletStreams.Add(flash.OutletStreams[0]);
            }
            flash.OutletStreams.Clear();
            string stream1 = NameHelper.CreateName(true, flash.UID);
            string stream2 = NameHelper.CreateName(true, flash.UID);
            flash.OutletStreams.Add(stream1);
            flash.OutletStreams.Add(stream2);

            mixer.InletStreams.Add(stream1);
            mixer.InletStreams.Add(stream2);
            // Any vapour or liquid outlet set earlier, as FlashMultipleProduct does, is
            // overwritten here by the new link streams.
            flash.VapourOutletStream = stream1;
            flash.LiquidOutletStream = stream2;

            mixer.FluidPackage = flash.FluidPackage;
            return mixer;
        }
        /// <summary>
        /// Routes every product except MStream through a mixer whose outlet is MStream. The unit
        /// keeps the other product names as outlets and the mixer takes the same names as inlets,
        /// so they become the links. E.g. outlets [A, M, B] with MStream M: unit outlets [A, B],
        /// mixer inlets [A, B], mixer outlet M.
        /// </summary>
        public static HYSYSMixer HandleMultipleProductToMixer(HYSYSObjects.HYSYSUnitOperationBase hysysObj, string MStream)
        {
            HYSYSMixer hysysMixerObj = null;
            hysysMixerObj = new HYSYSMixer();
            hysysMixerObj.UID = NameHelper.CreateName(false, hysysObj.UID);
            if (hysysObj.OutletStreams != null)
            {
                for (int i = 0; i < hysysObj.OutletStreams.Count; i++)
                {
                    // Comparison is by string value, so every occurrence of MStream is dropped and
                    // the unit no longer produces it directly.
                    if (hysysObj.OutletStreams[i] != MStream)
                    {
                        hysysMixerObj.InletStreams.Add(hysysObj.OutletStreams[i]);
                    }
                }
            }
            hysysObj.OutletStreams.Clear();
            // Rebuilds the unit's outlets from the mixer inlet list, keeping the original order
            // without MStream.
            for (int i = 0; i < hysysMixerObj.InletStreams.Count; i++)
            {
                hysysObj.OutletStreams.Add(hysysMixerObj.InletStreams[i]);

            }
            hysysMixerObj.OutletStreams.Add(MStream);

            hysysMixerObj.FluidPackage = hysysObj.FluidPackage;
            return hysysMixerObj;
        }

        /// <summary>
        /// Feeds all of a unit's products from one splitter: the unit's outlets move to the
        /// splitter, and a new stream links the unit to the splitter inlet.
        /// </summary>
        public static HYSYSSplitter HandleMultipleProductInSamePhase(HYSYSObjects.HYSYSUnitOperationBase hysysobj)
        {
            HYSYSSplitter spli = null;
            try
            {
                spli = new HYSYSSplitter();
                spli.UID = NameHelper.CreateName(false, hysysobj.UID);
                // Outlets move only when there are two or more; with fewer the splitter gets none,
                // yet the unit's outlets are still replaced by the new feed stream below.
                if (hysysobj.OutletStreams != null && hysysobj.OutletStreams.Count > 1)
                {
                    foreach (string stream in hysysobj.OutletStreams)
                        spli.OutletStreams.Add(stream);
                }
                hysysobj.OutletStreams.Clear();
                string feed = NameHelper.CreateName(true, hysysobj.UID);
                spli.InletStreams.Add(feed);
                hysysobj.OutletStreams.Add(feed);
            }
            catch (Exception) { }
            // After an exception the splitter is still returned, holding whatever was set before
            // the failure.
            return spli;
        }
        /// <summary>
        /// Replaces a unit's phase products with a separator fed by the unit. StreamCollection maps
        /// phase letters (V, L, W, M, S) to stream names; the result lists the mixer first when one
        /// is built, then the separator.
        /// </summary>
        public static List<HYSYSUnitOperationBase> FlashMultipleProduct(Dictionary<string, string> StreamCollection, HYSYSUnitOperationBase hysysObj)
        {
            // Null when there is nothing to separate: no map, fewer than two entries, or two
            // entries where one is the solid, which leaves a single fluid product.
            if (StreamCollection == null || StreamCollection.Count < 2 || (StreamCollection.Count == 2 && StreamCollection.ContainsKey("S")))
                return null;

            List<HYSYSUnitOperationBase> result = new List<HYSYSUnitOperationBase>();
            HYSYSSeparator sep = null;
            string solidStream = null;
            // Solid products are not carried over: a warning is logged, the stream is remembered
            // so it can be skipped, and S is removed from the caller's dictionary, so later checks
            // no longer see it.
            if (StreamCollection.ContainsKey("S"))
            {
                string err = "Unit : " + hysysObj.UID + P2Globalization.GetString("Flash_ProductSolidStream") + " " + StreamCollection["S"] + " " + P2Globalization.GetString("WasNotConverted");
                DebugPrint.OutputDebugString(DebugLevel.Level2, WarningLevel.Level1, err);
                solidStream = StreamCollection["S"];
                StreamCollection.Remove("S");
            }
            sep = new HYSYSSeparator();
            sep.UID = NameHelper.CreateName(false, hysysObj.UID);
            // The separator takes every unit outlet except the solid one.
            for (int i = 0; i < hysysObj.OutletStreams.Count; i++)
            {
                if (hysysObj.OutletStreams[i] != solidStream)
                    sep.OutletStreams.Add(hysysObj.OutletStreams[i]);
            }

            // Three-phase when there are more than two outlets besides a solid one, when W appears
            // together with V or M, or when L and W came with a solid; otherwise two-phase.
            if (sep.OutletStreams.Count > 2 ||
                ((StreamCollection.ContainsKey("V") && StreamCollection.ContainsKey("W")) ||
                (StreamCollection.ContainsKey("M") && StreamCollection.ContainsKey("W")) ||
                (solidStream != null && StreamCollection.ContainsKey("L") && StreamCollection.ContainsKey("W"))))
            {
                sep.SeparatorType = HYSYSSeparatorType.THREE_PHASE;

                // Vapour outlet: a fresh stream name when neither V nor M is present, otherwise V
                // when present; when M is present AddMixerToSeparator below replaces it in any
                // case.
                if (!StreamCollection.ContainsKey("V") && !StreamCollection.ContainsKey("M"))
                {
                    sep.VapourOutletStream = NameHelper.CreateName(true, hysysObj.UID);
                }
                else if (StreamCollection.ContainsKey("V"))
                {
                    sep.VapourOutletStream = StreamCollection["V"];
                }

                if (StreamCollection.ContainsKey("L"))
                {
                    sep.LiquidOutletStream = StreamCollection["L"];
                }
                if (StreamCollection.ContainsKey("W"))
                {
                    // W becomes the heavy liquid outlet.
                    sep.HeavyLiquidtStream = StreamCollection["W"];
                }
                // A mixed product M is rebuilt by recombination: the outlets are cut to M so
                // AddMixerToSeparator makes M the mixer's outlet and links the separator to it
                // through two new vapour and liquid streams; W is then appended as a further
                // separator outlet. E.g. {M: m, W: w} gives separator outlets [new1, new2, w] and
                // new1, new2 -> mixer -> m.
                if (StreamCollection.ContainsKey("M"))
                {
                    sep.HasMixedProduct = true;
                    sep.OutletStreams.Clear();
                    sep.OutletStreams.Add(StreamCollection["M"]);

                    var mixer = AddMixerToSeparator(sep);
                    if (mixer != null)
                        result.Add(mixer);
                    if (StreamCollection.ContainsKey("W"))
                        sep.OutletStreams.Add(StreamCollection["W"]);
                }
            }
            else
            {
                // Two-phase liquid comes from L or W only when exactly one of them is present;
                // with both, e.g. {L, W} and two outlets, no liquid outlet is assigned.
                sep.SeparatorType = HYSYSSeparatorType.TWO_PHASE;
                if (StreamCollection.ContainsKey("V"))
                {
                    sep.VapourOutletStream = StreamCollection["V"];
                }
                if (StreamCollection.ContainsKey("L") && !StreamCollection.ContainsKey("W"))
                {
                    sep.LiquidOutletStream = StreamCollection["L"];
                }
                else if (StreamCollection.ContainsKey("W") && !StreamCollection.ContainsKey("L"))
                {
                    sep.LiquidOutletStream = StreamCollection["W"];
                }
            }

            // The unit's outlets collapse to one new stream that feeds the separator, so the unit
            // now outputs a single stream.
            hysysObj.OutletStreams.Clear();
            string feed = NameHelper.CreateName(true, hysysObj.UID);
            sep.InletStreams.Add(feed);
            hysysObj.OutletStreams.Add(feed);

            sep.FluidPackage = hysysObj.FluidPackage;

            if (sep != null)
                result.Add(sep);
            return result;
        }

        /// <summary>
        /// Splices hysysObj into streamName on connectedObj's inlet side (bInletStream true) or
        /// outlet side. Inlet side: streamName -&gt; hysysObj -&gt; new -&gt; connectedObj. Outlet
        /// side: connectedObj -&gt; new -&gt; hysysObj -&gt; streamName. Does nothing when
        /// connectedObj is null.
        /// </summary>
        public static void InsertObjectInStream(HYSYSUnitOperationBase connectedObj, string streamName, bool bInletStream,
                                                HYSYSUnitOperationBase hysysObj)
        {
            if (connectedObj == null)
                return;
            // The link stream name is derived from hysysObj's UID, so set the UID before calling,
            // as P2Mixer does.
            string cool = NameHelper.CreateName(true, hysysObj.UID);
            if (bInletStream)
            {
                hysysObj.OutletStreams.Add(cool);
                hysysObj.InletStreams.Add(streamName);

                // Remove then Add moves the replacement to the end of connectedObj's list, so
                // stream order there changes; Remove deletes only the first match.
                connectedObj.InletStreams.Remove(streamName);
                connectedObj.InletStreams.Add(cool);
            }
            else
            {
                hysysObj.InletStreams.Add(cool);
                hysysObj.OutletStreams.Add(streamName);

                connectedObj.OutletStreams.Remove(streamName);
                connectedObj.OutletStreams.Add(cool);
            }

            hysysObj.FluidPackage = connectedObj.FluidPackage;
        }

        /// <summary>
        /// Finds keys whose value breaks a monotonic trend. Keys are visited in ascending order; a
        /// key is reported when its value is not strictly above (isIncrease) or not strictly below
        /// the previous key's value. E.g. increasing {1:10, 2:20, 3:15}: key 3 is reported since 15
        /// &lt;= 20. Returns null for null or empty input or when nothing breaks the order.
        /// </summary>
        public static List<double> CheckOrder(SortedDictionary<double, double> values, bool isIncrease)
        {
            if (values == null || values.Count == 0)
                return null;
            List<double> needAdjustOrder = new List<double>();
            List<double> temp = new List<double>();
            foreach (KeyValuePair<double, double> pair in values)
                temp.Add(pair.Key);
            if (isIncrease)
            {
                // Scanning from the last key down lists offending keys in descending order; the
                // first key is never reported as it has no predecessor, so a single entry gives
                // null.
                for (int i = temp.Count - 1; i > 0; i--)
                {
                    if (values[temp[i]] <= values[temp[i - 1]])
                        needAdjustOrder.Add(temp[i]);
                }
            }
            else
            {
                for (int i = temp.Count - 1; i > 0; i--)
                {
                    if (values[temp[i]] >= values[temp[i - 1]])
                        needAdjustOrder.Add(temp[i]);
                }

            }
            if (needAdjustOrder != null && needAdjustOrder.Count > 0)
                return needAdjustOrder;
            return null;
        }

        /// <summary>
        /// Puts a splitter in front of the unit on streamName so only a set factor of that feed
        /// reaches the unit. The unit's inlet streamName is swapped for a new stream DownStream; a
        /// second new splitter outlet is created but not connected to the unit here.
        /// </summary>
        public static HYSYSSplitter AddSplitterForFeedBlending(HYSYSUnitOperationBase hysysobj, double scalingfactor, string streamName)
        {
            HYSYSSplitter sp = null;
            try
            {
                sp = new HYSYSSplitter();
                sp.UID = NameHelper.CreateName(false, hysysobj.UID);
                // When the unit has no inlets the splitter is returned with only its UID set.
                if (hysysobj.InletStreams != null && hysysobj.InletStreams.Count > 0)
                {
                    sp.InletStreams.Add(streamName);
                    hysysobj.InletStreams.Remove(streamName);
                    string DownStream = NameHelper.CreateName(true, hysysobj.UID);
                    string ShellDesign = NameHelper.CreateName(true, hysysobj.UID);

                    sp.OutletStreams.Add(DownStream);
                    sp.OutletStreams.Add(ShellDesign);

                    hysysobj.InletStreams.Add(DownStream);

                    // The spec sets DownStream's rate to scalingfactor times REFFEED's rate, e.g.
                    // 0.4 gives 40% of it.
                    Specification spec = new Specification();
                    spec.SpecType = SpecificationType.STREAM;
                    spec.PrimaryPropertyName = "RATE";
                    spec.PrimaryID = DownStream;
                    spec.Operator = Specification.OperatorType.FACTOR;
                    spec.ReferenceName = "REFFEED";
                    spec.Value = new DoubleValue("", scalingfactor);

                    sp.LocalSpec.Add(spec);

                }
            }
            catch (Exception)
            {
                // Any failure returns null rather than a part-built splitter.
                sp = null;
            }
            return sp;

        }

        /// <summary>
        /// Returns the first heating curve in the global g_HCurves list whose LinkedIDs contain id;
        /// entries that are not P2HCURVE are skipped. Null when none matches or an exception
        /// occurs.
        /// </summary>
        public static P2HCURVE RetrieveHCurveObject(string id)
        {
            P2HCURVE curve = null;
            try
            {
                foreach (P2BaseObject obj in P2BaseObject.g_HCurves)
                {
                    if ((obj as P2HCURVE) != null && ((P2HCURVE)obj).LinkedIDs.Contains(id))
                    {
                        curve = (P2HCURVE)obj;
                        break;
                    }
                }

            }
            catch (Exception)
            {
                curve = null;
            }
            return curve;
        }

        /// <summary>
        /// Builds a standalone heater with inlet and outlet on its cold side, named from hysysUID;
        /// no unit's stream lists are touched. Null if construction fails.
        /// </summary>
        public static HYSYSHeatExchanger AddHeaterToUO(string hysysUID, string inlet, string outlet)
        {
            HYSYSHeatExchanger heater = null;

            try
            {
                heater = new HYSYSHeatExchanger();
                heater.UID = NameHelper.CreateName(false, hysysUID);
                heater.ExchangerType = HysysHeatExchangerType.HEATER;
                heater.ColdSideInletStreams.Add(inlet);
                heater.ColdSideOutletStreams.Add(outlet);
            }
            catch (Exception)
            {
                heater = null;
            }
            return heater;
        }
    }
}
