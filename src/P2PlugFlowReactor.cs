/*
 * Parses a plug-flow reactor block from a keyword tree into typed settings, then turns those
 * settings into HYSYS objects for the converted case. The constructor fills the settings through
 * SetValue, and the nested classes parse their own sub-lines. Convert2HYSYSObj then builds the
 * reactor and runs the Convert* helpers in a fixed order: streams, reactions, operation,
 * calculation options, profiles, pipe, bed, catalyst and hot/cold sides. Any extra valve, heater,
 * mixer or separator is added to the same object collection. Keywords with no HYSYS counterpart
 * become text entries in the reactor's ConvertNotes. Parse failures are reported through
 * bParsingError and a static flag that the nested parsers also set.
 */
using Common;
using HYSYSObjects;
using System;
using System.Collections.Generic;
using System.Linq;

namespace P2Objects
{
    /// <summary>
    /// Holds the parsed settings of one plug-flow reactor. It also converts them into a
    /// HYSYSPlugFlowReactor plus the extra unit operations and streams the conversion needs.
    /// </summary>
    public class P2PlugFlowReactor : P2UnitOperationBase
    {
        /// <summary>
        /// Parses obj and registers this instance in g_Map under CUnitOperation.EQUILIBRIUMREACTOR
        /// followed by UID. If parsing throws, the error is logged and the instance is left partly
        /// filled. The finally block logs a second error when either failure flag ended up set.
        /// </summary>
        public P2PlugFlowReactor(P2BaseObject obj)
        {
            try
            {
                // The flag is static and shared by every nested parser in the class, so it is
                // reset here before this reactor's lines are parsed.
                _isParsError = false;

                // The calculation and operation settings get default instances first, so
                // Convert2HYSYSObj still has values (for example a V phase, one tube and
                // isothermal mode) when the block has no RXCALC or OPERATION line.
                RXCALC = new Rxcalc();
                OPERATION = new Operation();

                SetValue(obj);

                // Registration comes after parsing, so the stored object already carries its
                // parsed settings. A second reactor with the same UID would hit a duplicate key
                // here, and the catch below would log it.
                g_Map.Add(CUnitOperation.EQUILIBRIUMREACTOR + UID, this);
            }
            catch (Exception)
            {
                DebugPrint.OutputDebugString(DebugLevel.Error, WarningLevel.Serious, string.Format(P2Globalization.GetString("ParseUO"), "PLUGFLOW", UID));
            }
            finally
            {
                // bParsingError is set by the per-child catch in SetValue, and _isParsError by the
                // nested class parsers. Either one produces the same "ParseUO" message.
                if (this.bParsingError || _isParsError)
                {
                    DebugPrint.OutputDebugString(DebugLevel.Error, WarningLevel.Serious, string.Format(P2Globalization.GetString("ParseUO"), "PLUGFLOW", UID));
                }
            }
        }

        /// <summary>
        /// Walks the block's children once. Each child's upper-cased name is dispatched by its
        /// leading keyword, and the first matching branch wins. Unknown keywords are skipped
        /// silently.
        /// </summary>
        private void SetValue(P2BaseObject obj)
        {
            #region PLUGFLOW
            // A missing object or an empty name leaves every setting at its default, and the
            // constructor still registers the instance.
            if (obj == null || string.IsNullOrEmpty(obj.Name)) return;

            // P2Paragraphy collects the raw source text of the block and each child.
            // Convert2HYSYSObj later attaches it as the first conversion note.
            P2Paragraphy += obj.ToString() + "\n";

            // The first word is dropped, and the rest of the header line goes to SetHeadData,
            // upper-cased and trimmed.
            string sHead = ParseUtilty.RemoveHead(obj.Name, ' ');
            SetHeadData(sHead.Trim().ToUpper());
            if (obj.Children == null || obj.Children.Count == 0)
                return;
            // Each child is parsed inside its own try block, so one bad line only sets
            // bParsingError and the loop moves on to the next child.
            for (int i = 0; i < obj.Children.Count; i++)
            {
                try
                {
                    P2BaseObject child = obj.Children[i];
                    P2Paragraphy += child.ToString() + "\n";
                    string childText = child.Name.ToUpper();

                    if (string.IsNullOrEmpty(childText))
                        continue;

                    if (childText.StartsWith(CUnitOperation.FEED))
                    {
                        // A new list is made for each FEED line, so if the block has several FEED
                        // lines only the last one's streams survive.
                        FEED = new List<string>();
                        childText = ParseUtilty.RemoveHead(childText, ' ');
                        string[] feeds = ParseUtilty.CutBySpaceOrComma(childText);

                        foreach (string f in feeds)
                        {
                            string sTem = f.Trim();
                            // Each feed name is passed to NameHelper.NotesName and then replaced
                            // by the result of NameHelper.ConvertName before it is stored, so FEED
                            // holds the converted names.
                            NameHelper.NotesName(sTem);
                            sTem = NameHelper.ConvertName(sTem);
                            FEED.Add(sTem);
                        }

                    }
                    else if (childText.StartsWith(CUnitOperation.PRODUCT))
                    {
                        // The text after the keyword goes to the Product constructor.
                        // ConvertStreams reads the outlet names back from it through
                        // AddedPropertyList and GetProperty.
                        childText = ParseUtilty.RemoveHead(childText, ' ').Trim();
                        PRODUCT = new Product(childText);
                    }
                    else if (childText.StartsWith(CUnitOperation.RXSTOIC))
                    {
                        // The reaction set id given here is the key later used to look up every
                        // listed reaction in the shared ReactionData entry.
                        RXSTOIC_RXSET = ParseUtilty.GetStringValue(childText);
                    }
                    else if (childText.StartsWith(CUnitOperation.REACTION))
                    {
                        // Unlike FEED, reactions accumulate: each REACTION line adds one Reaction,
                        // and the list is created on first use.
                        if (Reactions == null)
                        {
                            Reactions = new List<Reaction>();
                        }
                        Reaction reaction = new Reaction();
                        // RXID is the value after the keyword. It has to match a reaction id
                        // inside the RXSTOIC set for ConvertSetAndReactions to find it.
                        reaction.RXID = ParseUtilty.GetStringValue(ParseUtilty.RemoveHead(childText, ' '));
                        if (child.Children != null && child.Children.Count > 0)
                        {
                            // KINETICS and KORDER sub-lines of the reaction are handed to the
                            // Reaction itself. Other nested lines are ignored.
                            foreach (P2BaseObject childchild in child.Children)
                            {
                                string childtext = childchild.Name.ToUpper();
                                if (childtext.StartsWith(CUnitOperation.KINETICS))
                                {
                                    reaction.SetKinetic(childtext.Trim());
                                }
                                else if (childtext.StartsWith(CUnitOperation.KORDER))
                                {
                                    reaction.SetKorder(childtext.Trim());
                                }
                            }
                        }
                        Reactions.Add(reaction);
                    }
                    else if (childText.StartsWith(CUnitOperation.OPERATION))
                    {
                        // OPERATION, RXCALC, the profiles, OPENPIPE, CATALYST, HOT and COLD each
                        // replace the earlier value, so a repeated keyword keeps only its last
                        // occurrence.
                        OPERATION = new Operation(child);
                    }
                    else if (childText.StartsWith(CUnitOperation.RXCALC))
                    {
                        RXCALC = new Rxcalc(child);
                    }
                    else if (childText.StartsWith(CUnitOperation.TPROFILE))
                    {
                        // A profile keeps the bracketed unit list and the remaining text.
                        // ConvertProfile uses only the units, to produce a not-converted note.
                        TPROFILE = new Profile(ParseUtilty.GetStringsInBracket(childText), ParseUtilty.RemoveHead(childText, ' '));
                    }
                    else if (childText.StartsWith(CUnitOperation.PPROFILE))
                    {
                        PPROFILE = new Profile(ParseUtilty.GetStringsInBracket(childText), ParseUtilty.RemoveHead(childText, ' '));
                    }
                    else if (childText.StartsWith(CUnitOperation.PROFILE))
                    {
                        PROFILE = new Profile(ParseUtilty.GetStringsInBracket(childText), ParseUtilty.RemoveHead(childText, ' '));
                    }
                    else if (childText.StartsWith(CUnitOperation.PRINT))
                    {
                        // Only the presence of PRINT is recorded. The marker text is never parsed
                        // further and just triggers a note during conversion.
                        PRINT_PATH = "PATH";
                    }
                    else if (childText.StartsWith(CUnitOperation.OPENPIPE))
                    {
                        OPENPIPE = new Openpipe(child);
                    }
                    else if (childText.StartsWith(CUnitOperation.PACKING))
                    {
                        // A PACKING line without '=' leaves PACKING_DPCORR at its ERGUN default.
                        if (childText.Contains("="))
                            PACKING_DPCORR = ParseUtilty.GetStringValue(ParseUtilty.RemoveHead(childText, ' '));
                    }
                    else if (childText.StartsWith(CUnitOperation.CATALYST))
                    {
                        CATALYST = new Catalyst(child);
                    }
                    else if (childText.StartsWith(CUnitOperation.HOT))
                    {
                        HOT = new Hot(child);
                    }
                    else if (childText.StartsWith(CUnitOperation.COLD))
                    {
                        COLD = new Cold(child);
                    }
                    else if (childText.StartsWith(CUnitOperation.DEFINE))
                    {
                        childText = ParseUtilty.RemoveHead(childText, ' ');
                        // DEFINE lines whose target starts with PDATA are dropped. All others go
                        // into GlobalDefine, tagged "PLUG" and with this reactor's UID.
                        if (!childText.StartsWith("PDATA"))
                        {
                            DEFINE d = new DEFINE(childText, "PLUG", UID);
                            GlobalDefine.Add(d);
                        }
                    }
                    else if (childText.StartsWith(CUnitOperation.METHOD))
                    {
                        METHOD = ParseUtilty.GetStringValue(ParseUtilty.RemoveHead(childText, ' '));
                    }
                }
                catch (Exception)
                {
                    // Marks the block as partly parsed. The constructor's finally block turns this
                    // into a logged error.
                    bParsingError = true;
                }
            }

            #endregion
        }

        /// <summary>
        /// Static, so the nested classes' constructors can report failures without a reference to
        /// the reactor. Its value is therefore shared by all reactors parsed in the same process.
        /// </summary>
        private static bool _isParsError = false;
        /// <summary>
        /// Builds the HYSYS reactor and returns it together with every helper object created for
        /// it. The reactor is first in the array, followed by any mixer, separators, reaction set,
        /// valve and heater. Returns null and logs "ConvertUO" if any step throws.
        /// </summary>
        public override HYSYSBaseObject[] Convert2HYSYSObj()
        {
            HYSYSBaseObject[] objs = null;
            try
            {
                // A fresh reactor is created on each call, and the Convert* helpers below all
                // write into this field and into _ObjectCollection, so they work only after these
                // two are set.
                _HysysPlugFlowReactor = new HYSYSPlugFlowReactor();

                _HysysPlugFlowReactor.ConvertNotes.Add(P2Paragraphy);
                _HysysPlugFlowReactor.UID = this.UID;
                _HysysPlugFlowReactor.Name = this.Name;
                // The reactor gets a newly generated energy stream name instead of one from the
                // source.
                _HysysPlugFlowReactor.EnergyName = NameHelper.CreateEnergyStreamName();

                // METHOD becomes the fluid package of the reactor and of every helper unit created
                // below, whenever it was given.
                if (!string.IsNullOrEmpty(METHOD))
                {
                    _HysysPlugFlowReactor.FluidPackage = METHOD;
                }

                _ObjectCollection = new List<HYSYSBaseObject>();
                _ObjectCollection.Add(_HysysPlugFlowReactor);

                // Streams must be converted first, because the valve and heater created in
                // ConvertOperation take over whatever the reactor's inlet list holds at that
                // moment.
                ConvertStreams();

                // ConvertSetAndReactions may overwrite OPERATION.PHASE and copies it onto each
                // kinetic reaction. It must run while OPERATION still holds the parsed phase.
                ConvertSetAndReactions();

                ConvertOperation();

                ConvertRXCALC();

                ConvertProfile();

                #region PRINT PATH
                // PRINT PATH has no HYSYS counterpart and only leaves a note.
                if (!string.IsNullOrEmpty(PRINT_PATH))
                {
                    _HysysPlugFlowReactor.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "PRINT PATH"));
                }
                #endregion
                ConvertOpenPipe();

                #region BedCorrelation
                // The match is on the first four letters, so the default ERGUN and any other
                // ERGU-prefixed value enable the Ergun bed setting. Anything else only leaves a
                // note.
                if (PACKING_DPCORR.StartsWith("ERGU"))
                {
                    _HysysPlugFlowReactor.IsEngun = true;
                }
                else
                {
                    string sTemp = string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "PACKING DPCORR");
                    _HysysPlugFlowReactor.ConvertNotes.Add(sTemp);
                }
                #endregion
                ConvertCatalyst();

                #region HOT
                // HOT and COLD are only reported as not converted, and only when their source text
                // was captured.
                if (HOT != null && !string.IsNullOrEmpty(HOT.SourceString))
                {
                    string sTemp = string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "HOT");
                    _HysysPlugFlowReactor.ConvertNotes.Add(sTemp);
                }
                #endregion
                #region COLD
                if (COLD != null && !string.IsNullOrEmpty(COLD.SourceString))
                {
                    string sTemp = string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "COLD");
                    _HysysPlugFlowReactor.ConvertNotes.Add(sTemp);
                }
                #endregion
                // Streams are created last, after every helper unit has been added to
                // _ObjectCollection.
                _HysysPlugFlowReactor.SetCreateStreams(_ObjectCollection);
                // Defines are attached only when GlobalDefine has entries. SeparateDefines then
                // splits them on the reactor.
                if (GlobalDefine.Count > 0)
                {
                    _HysysPlugFlowReactor.GlobalDefine = GlobalDefine;
                    _HysysPlugFlowReactor.SeparateDefines();
                }
                // The array is a snapshot of the collection at this point, so it includes
                // everything the helpers added.
                objs = _ObjectCollection.ToArray();
            }
            catch (Exception)
            {
                // Any exception discards all partial results. Callers get null instead of an
                // incomplete set of objects.
                objs = null;
                DebugPrint.OutputDebugString(DebugLevel.Error, WarningLevel.Serious, string.Format(P2Globalization.GetString("ConvertUO"), "PLUGFLOW", UID));
            }

            return objs;
        }

        /// <summary>
        /// Copies feeds and products onto the reactor and adds a mixer or separators when the
        /// reactor has more than one inlet or outlet. It picks one outlet as the Product stream and
        /// drops a solid product with a note.
        /// </summary>
        private void ConvertStreams()
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            // Feeds are copied in their parsed order. With no FEED line the reactor starts with no
            // inlets.
            if (FEED != null)
            {
                for (int i = 0; i < FEED.Count; i++)
                {
                    _HysysPlugFlowReactor.InletStreams.Add(FEED[i]);
                }
            }
            // IsMultipleFeed comes from the base class. When set, HandleMultipleFeedToMixer builds
            // a mixer for the feeds and a note records that a mixer was added.
            if (this.IsMultipleFeed)
            {
                _HysysPlugFlowReactor.ConvertNotes.Add(string.Format(P2Globalization.GetString("UOAdded"), "mixer", "multiple feeds"));

                // A null result adds nothing. The reactor keeps its inlets as they were left by
                // the helper.
                HYSYSMixer mix = HYSYSObjectHelper.HandleMultipleFeedToMixer(_HysysPlugFlowReactor);
                if (mix != null)
                {
                    if (!string.IsNullOrEmpty(METHOD))
                    {
                        mix.FluidPackage = METHOD;

                    }
                    _ObjectCollection.Add(mix);
                    mix.SetCreateStreams(_ObjectCollection);
                }
            }
            // dic maps each product key to its stream name. The key "S" marks a solid product,
            // which HYSYS does not take here.
            if (this.PRODUCT != null)
            {
                foreach (string t in this.PRODUCT.AddedPropertyList)
                {
                    _HysysPlugFlowReactor.OutletStreams.Add(this.PRODUCT.GetProperty(t).ToString());
                    dic.Add(t, this.PRODUCT.GetProperty(t).ToString());
                }

                // One outlet: it becomes the Product directly.
                if (_HysysPlugFlowReactor.OutletStreams.Count == 1)
                {
                    _HysysPlugFlowReactor.Product = _HysysPlugFlowReactor.OutletStreams[0];
                }
                else if (_HysysPlugFlowReactor.OutletStreams.Count == 2 && dic.ContainsKey("S"))
                {
                    // Two outlets with one solid: the solid is removed with a note and the
                    // remaining stream becomes the Product. For example V and S outlets leave only
                    // V.
                    string str = P2Globalization.GetString("Flash_ProductSolidStream") + " " + dic["S"] + " " + P2Globalization.GetString("WasNotConverted");
                    _HysysPlugFlowReactor.ConvertNotes.Add(str);

                    if (_HysysPlugFlowReactor.OutletStreams.Contains(dic["S"]))
                    {
                        _HysysPlugFlowReactor.OutletStreams.Remove(dic["S"]);
                    }
                    dic.Remove("S");

                    _HysysPlugFlowReactor.Product = _HysysPlugFlowReactor.OutletStreams[0];

                }
                else if (_HysysPlugFlowReactor.OutletStreams.Count > 1)
                {
                    // Three or more outlets, or two with no solid: the solid is dropped first if
                    // present, then FlashMultipleProduct builds separators from the remaining dic
                    // entries.
                    if (dic.ContainsKey("S"))
                    {
                        string str = P2Globalization.GetString("Flash_ProductSolidStream") + " " + dic["S"] + " " + P2Globalization.GetString("WasNotConverted");
                        _HysysPlugFlowReactor.ConvertNotes.Add(str);

                        if (_HysysPlugFlowReactor.OutletStreams.Contains(dic["S"]))
                        {
                            _HysysPlugFlowReactor.OutletStreams.Remove(dic["S"]);
                        }
                        dic.Remove("S");
                    }
                    // The separators get dic after "S" is removed, so no solid stream is routed
                    // through them.
                    List<HYSYSUnitOperationBase> sephys = HYSYSObjectHelper.FlashMultipleProduct(dic, _HysysPlugFlowReactor);
                    if (sephys != null)
                    {
                        _HysysPlugFlowReactor.ConvertNotes.Add(string.Format(P2Globalization.GetString("UOAdded"), "Separator", P2Globalization.GetString("MultipleProducts")));
                    }

                    // Whatever is first in OutletStreams after the separator helper runs becomes
                    // the Product, if any outlet is left.
                    if (_HysysPlugFlowReactor.OutletStreams != null && _HysysPlugFlowReactor.OutletStreams.Count > 0)
                    {
                        _HysysPlugFlowReactor.Product = _HysysPlugFlowReactor.OutletStreams[0];
                    }

                    // Each separator is added to the returned objects and creates its own streams
                    // from the shared collection.
                    if (sephys != null)
                    {
                        foreach (HYSYSUnitOperationBase sep in sephys)
                        {
                            _ObjectCollection.Add(sep);
                            sep.SetCreateStreams(_ObjectCollection);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the HYSYS reaction set for this reactor from the shared ReactionData entry. It
        /// first settles one reaction phase from the reactions' default phases, then turns each
        /// listed reaction into a kinetic reaction with this block's overrides.
        /// </summary>
        private void ConvertSetAndReactions()
        {
            #region Reaction Set
            // The set name combines UID, "_PFR_" and the set id, so two reactors using the same
            // set id get separate reaction sets.
            if (!string.IsNullOrEmpty(RXSTOIC_RXSET))
            {
                _HysysPlugFlowReactor.ReactionSet = new HYSYSReactionSet(this.UID + "_PFR_" + RXSTOIC_RXSET);
            }
            #endregion

            #region Reactions
            // Reactions are converted only when the global ReactionData object was parsed and this
            // block listed at least one REACTION.
            if (P2BaseObject.g_Map.ContainsKey("ReactionData") && Reactions != null && Reactions.Count > 0)
            {
                P2ReactionData P2RXData = (P2ReactionData)P2BaseObject.g_Map["ReactionData"];
                // sDefaultPhase starts as V and is replaced by the first found reaction's default
                // phase. isDefaultPhaseNONE becomes true as soon as any later reaction has a
                // different one.
                RXPhase sDefaultPhase = RXPhase.V;
                bool isDefaultPhaseNONE = false;
                int count = 0;
                // Worked case: defaults V, V leave the phase as V. Defaults L, L give L. Defaults
                // V, L set isDefaultPhaseNONE, and the phase parsed from OPERATION stays.
                foreach (Reaction reac in Reactions)
                {
                    P2ReactionData.P2Reaction p2reaction = P2RXData.P2RXSetsDic[RXSTOIC_RXSET].P2RXsDic[reac.RXID];
                    if (p2reaction != null)
                    {
                        if (count == 0)
                            sDefaultPhase = p2reaction.KPHASE.DEFAULT;

                        if (sDefaultPhase != p2reaction.KPHASE.DEFAULT)
                            isDefaultPhaseNONE = true;
                        count++;
                    }
                }
                // When all found reactions agree, their phase overrides OPERATION.PHASE: V stays
                // V, and any other agreed phase is written as L.
                if (!isDefaultPhaseNONE)
                {
                    if (sDefaultPhase == RXPhase.V)
                    {
                        this.OPERATION.PHASE = RXPhase.V.ToString();
                    }
                    else
                    {
                        this.OPERATION.PHASE = RXPhase.L.ToString();
                    }

                }
                // Second pass over the same reactions. It looks each one up again and converts it.
                foreach (Reaction reac in Reactions)
                {
                    P2ReactionData.P2Reaction p2reaction = P2RXData.P2RXSetsDic[RXSTOIC_RXSET].P2RXsDic[reac.RXID];
                    if (p2reaction != null)
                    {
                        // The reaction id is UID, set id and RXID joined by underscores, so it is
                        // unique per reactor and per set.
                        string reacName = this.UID + "_" + RXSTOIC_RXSET + "_" + reac.RXID;
                        // CreateHYSYSKineticRX supplies the base kinetics from ReactionData. The
                        // checks below override only the parts this block sets.
                        HYSYSKineticReaction hyreac = P2RXData.CreateHYSYSKineticRX(reac.RXID, p2reaction);
                        hyreac.ID = reacName;
                        if (hyreac != null)
                        {
                            // COMPONENT 0 is the unset default. Any other number is mapped to a
                            // HYSYS component name as the base component.
                            if (reac.COMPONENT != 0)
                            {
                                hyreac.BaseComponent = P2Component.GetHYSYSCompName(reac.COMPONENT);
                            }
                            // PEXP defaults to 1, so the frequency factor from ReactionData is
                            // replaced only by a value other than 1.
                            if (reac.PEXP.Value != 1)
                            {
                                hyreac.FrequencyFactor = reac.PEXP.Value;
                            }
                            // The activation energy is taken from this block when it is nonzero,
                            // or when the base reaction has none or a zero value. In that case a
                            // zero from this block is written as well.
                            if (reac.ACTIVATION.Value != 0 || hyreac.ActivationEnergy == null || hyreac.ActivationEnergy.Value == 0)
                            {
                                hyreac.ActivationEnergy = UnitConverter.GetHysysValue(UnitClassEnum.ENERGY_QUANTITY, reac.ACTIVATION);
                            }

                            // The same rule applies to the temperature exponent: a nonzero local
                            // value always wins, and a zero base value is replaced even by zero.
                            if (reac.TEXPONENT.Value != 0 || hyreac.ExtReacRateConst == 0)
                            {
                                hyreac.ExtReacRateConst = reac.TEXPONENT.Value;
                            }

                            // Local KORDER entries replace the whole forward order map rather than
                            // merging with it. Component numbers that map to an empty name are
                            // skipped.
                            if (reac.KORDER != null && reac.KORDER.Count > 0)
                            {
                                if (hyreac.FwdOrder == null)
                                {
                                    hyreac.FwdOrder = new Dictionary<string, double>();
                                }
                                else
                                {
                                    hyreac.FwdOrder.Clear();
                                }
                                foreach (KeyValuePair<int, double> item in reac.KORDER)
                                {
                                    if (hyreac.FwdOrder == null)
                                    {
                                        hyreac.FwdOrder = new Dictionary<string, double>();
                                    }
                                    string compName = P2Component.GetHYSYSCompName(item.Key);
                                    if (!string.IsNullOrEmpty(compName))
                                    {
                                        hyreac.FwdOrder.Add(compName, item.Value);
                                    }
                                }
                            }

                            // Phase and activity basis come from the reactor's settings, so every
                            // reaction in this set shares them.
                            if (OPERATION != null)
                            {
                                hyreac.RxnPhase = OPERATION.PHASE;
                            }
                            if (RXCALC != null)
                            {
                                hyreac.Basis = RXCALC.ActivityBasis;
                            }
                            if (hyreac != null)
                            {
                                _HysysPlugFlowReactor.ReactionSet.HYSYSReactions.Add(hyreac);
                            }
                        }
                    }
                }
                // The reaction set joins the returned objects once, after all its reactions are
                // added.
                _ObjectCollection.Add(_HysysPlugFlowReactor.ReactionSet);
            }
            #endregion
        }
        /// <summary>
        /// Copies tube geometry and pressures onto the reactor. It inserts an inlet valve when an
        /// inlet pressure or pressure drop is given, and a heater for isothermal operation with a
        /// temperature. Thermal modes HYSYS cannot express are left as notes.
        /// </summary>
        private void ConvertOperation()
        {
            #region OPERATION
            if (OPERATION == null)
                return;

            // Each value goes through UnitConverter with the unit class matching its meaning, so
            // source units become HYSYS units.
            _HysysPlugFlowReactor.TubleLength = UnitConverter.GetHysysValue(UnitClassEnum.LENGTH, OPERATION.Length);
            _HysysPlugFlowReactor.TubleDiameter = UnitConverter.GetHysysValue(UnitClassEnum.DIAMETER, OPERATION.DIAMETER);
            _HysysPlugFlowReactor.NumberOfTubes = OPERATION.TUBES;
            // PIN takes precedence: with both PIN and DPIN set, only the outlet pressure is set on
            // the valve. DPIN is used only when it is nonzero.
            if (OPERATION.PIN != null)
            {
                // CreateHYSYSValve rewires the reactor's current inlets through the new valve, so
                // ConvertStreams must already have filled them.
                HYSYSValve valve = CreateHYSYSValve();
                valve.ATTACHED_PRESSURE = UnitConverter.GetHysysValue(UnitClassEnum.PRESSURE_PDROP, OPERATION.PIN);
            }
            else if (OPERATION.DPIN != null && OPERATION.DPIN.Value != 0)
            {
                HYSYSValve valve = CreateHYSYSValve();
                valve.ATTACHED_PRESSUREDROP = UnitConverter.GetHysysValue(UnitClassEnum.PRESSURE_PDROP, OPERATION.DPIN);
            }
            // DP and PRESSURE are converted with the pressure-drop unit class.
            _HysysPlugFlowReactor.DeltaPresure = UnitConverter.GetHysysValue(UnitClassEnum.PRESSURE_PDROP, OPERATION.DP);
            _HysysPlugFlowReactor.ProductPressure = UnitConverter.GetHysysValue(UnitClassEnum.PRESSURE_PDROP, OPERATION.PRESSURE);

            // POINTS is always noted as not converted, even when left at its default of 10.
            string sTemp = string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "POINTS");
            _HysysPlugFlowReactor.ConvertNotes.Add(sTemp);
            // ISOTHERMAL defaults to true. With a temperature, a heater is placed before the
            // reactor and the outlet temperature is set. Without one, only a THERMAL note is
            // added.
            if (OPERATION.ISOTHERMAL)
            {
                if (OPERATION.TEMPERATURE != null)
                {
                    // The heater goes on InletStreams[0], which after a valve insertion is the
                    // valve's outlet, so the order becomes valve, heater, reactor.
                    CreateHYSYSHeater();
                    _HysysPlugFlowReactor.OutletStreamTemperature = UnitConverter.GetHysysValue(UnitClassEnum.Temperature, OPERATION.TEMPERATURE);
                }
                else
                {
                    sTemp = string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "THERMAL");
                    _HysysPlugFlowReactor.ConvertNotes.Add(sTemp);
                }
            }
            else
            {
                // ADIABATIC sets the reactor duty from DUTY, which defaults to zero. COCURRENT and
                // COUNTERCURRENT only add notes.
                if (OPERATION.ADIABATIC)
                {
                    _HysysPlugFlowReactor.Duty = UnitConverter.GetHysysValue(UnitClassEnum.POSITIVEPOWER, OPERATION.DUTY);
                }
                else if (OPERATION.COCURRENT)
                {
                    sTemp = string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "COCURRENT");
                    _HysysPlugFlowReactor.ConvertNotes.Add(sTemp);
                }
                else if (OPERATION.COUNTERCURRENT)
                {
                    sTemp = string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "COUNTERCURRENT");
                    _HysysPlugFlowReactor.ConvertNotes.Add(sTemp);
                }
            }


            #endregion
        }
        /// <summary>
        /// Adds notes for the RXCALC options that are not converted. Every integration method is
        /// reported, and kinetics other than POWERLAW is reported as well.
        /// </summary>
        private void ConvertRXCALC()
        {
            #region RXCALC
            if (RXCALC == null)
                return;

            // RUNGEKUTTA is the default, so a block without RXCALC still gets the RUNGEKUTTA and
            // NSTEPS notes, plus STEPSIZE when one was given.
            if (RXCALC.IntegrationMethod == IntegrationMethodEnum.RUNGEKUTTA)
            {
                string sTemp = string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "RUNGEKUTTA");
                _HysysPlugFlowReactor.ConvertNotes.Add(sTemp);

                sTemp = string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "NSTEPS");
                _HysysPlugFlowReactor.ConvertNotes.Add(sTemp);
                if (RXCALC.STEPSIZE != null)
                {
                    sTemp = string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "STEPSIZE");
                    _HysysPlugFlowReactor.ConvertNotes.Add(sTemp);
                }
            }
            else if (RXCALC.IntegrationMethod == IntegrationMethodEnum.GEAR)
            {
                string sTemp = string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "GEAR");
                _HysysPlugFlowReactor.ConvertNotes.Add(sTemp);

                sTemp = string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "GEAR TORLERANCE(PCT)");
                _HysysPlugFlowReactor.ConvertNotes.Add(sTemp);
            }
            else if (RXCALC.IntegrationMethod == IntegrationMethodEnum.LSODA)
            {
                string sTemp = string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "LSODA");
                _HysysPlugFlowReactor.ConvertNotes.Add(sTemp);

                sTemp = string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "LSODA TORLERANCE(PCT)");
                _HysysPlugFlowReactor.ConvertNotes.Add(sTemp);
            }
            // KINETICS defaults to POWERLAW, so this note appears only when the block named
            // another kinetics model.
            if (RXCALC.KINETICS.Value != "POWERLAW")
            {
                string sTemp = string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "KINETICS");
                _HysysPlugFlowReactor.ConvertNotes.Add(sTemp);
            }
            #endregion
        }
        /// <summary>
        /// Only the first profile present is handled, in the order TPROFILE, PPROFILE, PROFILE. Its
        /// unit strings are mapped to HYSYS units, and a not-converted note is added for it.
        /// </summary>
        private void ConvertProfile()
        {
            List<string> Units = new List<string>();

            if (TPROFILE != null)
            {
                // Source units are copied into a four-slot array, so a profile with fewer units
                // passes null for the missing slots to GetHysysUnit.
                string[] us = new string[4];
                if (TPROFILE.Units != null && TPROFILE.Units.Length > 0)
                {
                    for (int i = 0; i < TPROFILE.Units.Length; i++)
                    {
                        us[i] = TPROFILE.Units[i];
                    }
                }
                // TPROFILE units are read as time, length and temperature. PPROFILE uses pressure
                // in the third slot. PROFILE has four slots, with temperature then pressure.
                Units.Add(UnitConverter.GetHysysUnit(UnitClassEnum.TIME, us[0]));
                Units.Add(UnitConverter.GetHysysUnit(UnitClassEnum.LENGTH, us[1]));
                Units.Add(UnitConverter.GetHysysUnit(UnitClassEnum.TEMPERATURE, us[2]));
                if (Units != null && Units.Count == 3)
                {
                    string sTemp = string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "TPROFILE");
                    _HysysPlugFlowReactor.ConvertNotes.Add(sTemp);
                }
            }
            else if (PPROFILE != null)
            {
                string[] us = new string[4];
                if (PPROFILE.Units != null && PPROFILE.Units.Length > 0)
                {
                    for (int i = 0; i < PPROFILE.Units.Length; i++)
                    {
                        us[i] = PPROFILE.Units[i];
                    }
                }
                Units.Add(UnitConverter.GetHysysUnit(UnitClassEnum.TIME, us[0]));
                Units.Add(UnitConverter.GetHysysUnit(UnitClassEnum.LENGTH, us[1]));
                Units.Add(UnitConverter.GetHysysUnit(UnitClassEnum.PRESSURE_PDROP, us[2]));
                if (Units != null && Units.Count == 3)
                {
                    string sTemp = string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "PPROFILE");
                    _HysysPlugFlowReactor.ConvertNotes.Add(sTemp);
                }
            }
            else if (PROFILE != null)
            {
                string[] us = new string[4];
                if (PROFILE.Units != null && PROFILE.Units.Length > 0)
                {
                    for (int i = 0; i < PROFILE.Units.Length; i++)
                    {
                        us[i] = PROFILE.Units[i];
                    }
                }
                Units.Add(UnitConverter.GetHysysUnit(UnitClassEnum.TIME, us[0]));
                Units.Add(UnitConverter.GetHysysUnit(UnitClassEnum.LENGTH, us[1]));
                Units.Add(UnitConverter.GetHysysUnit(UnitClassEnum.TEMPERATURE, us[2]));
                Units.Add(UnitConverter.GetHysysUnit(UnitClassEnum.PRESSURE_PDROP, us[3]));
                if (Units != null && Units.Count == 4)
                {
                    string sTemp = string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "PROFILE");
                    _HysysPlugFlowReactor.ConvertNotes.Add(sTemp);
                }
            }
        }
        /// <summary>
        /// OPENPIPE settings are parsed but only produce a not-converted note.
        /// </summary>
        private void ConvertOpenPipe()
        {
            if (OPENPIPE == null)
                return;
            string sTemp = string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "OPENPIPE");
            _HysysPlugFlowReactor.ConvertNotes.Add(sTemp);
        }

        /// <summary>
        /// Inserts a valve ahead of the reactor: the valve takes all current reactor inlets, and
        /// the reactor is fed from one new stream that the valve produces.
        /// </summary>
        private HYSYSValve CreateHYSYSValve()
        {
            // Without a reactor there is nothing to rewire, and null is returned.
            if (_HysysPlugFlowReactor == null)
                return null;
            HYSYSValve valve = new HYSYSValve();
            valve.UID = NameHelper.CreateName(false);
            // The inlet list is copied before it is cleared below, so every feed, or the mixer
            // output if present, moves to the valve.
            valve.InletStreams.AddRange(_HysysPlugFlowReactor.InletStreams);
            string name = NameHelper.CreateName();
            valve.OutletStreams.Add(name);
            // Afterwards the reactor has exactly one inlet, the newly named valve outlet.
            _HysysPlugFlowReactor.InletStreams.Clear();
            _HysysPlugFlowReactor.InletStreams.Add(name);
            if (!string.IsNullOrEmpty(METHOD))
            {
                valve.FluidPackage = METHOD;
            }
            // The valve is registered in the returned objects and creates its streams from the
            // shared collection. The caller then sets its pressure or pressure drop.
            _ObjectCollection.Add(valve);
            valve.SetCreateStreams(_ObjectCollection);
            return valve;
        }
        /// <summary>
        /// Adds a heater on the reactor's first inlet and sets its outlet temperature from
        /// OPERATION.TEMPERATURE. It needs at least one inlet stream, or the index below throws.
        /// </summary>
        private void CreateHYSYSHeater()
        {
            HYSYSHeatExchanger heater = new HYSYSHeatExchanger();
            heater.UID = NameHelper.CreateName(false);
            // InsertObjectInStream splices the heater into that inlet stream of the reactor.
            HYSYSObjectHelper.InsertObjectInStream(_HysysPlugFlowReactor, _HysysPlugFlowReactor.InletStreams[0], true, heater);
            if (heater != null)
            {
                heater.ExchangerType = HysysHeatExchangerType.Heater;
                if (OPERATION.TEMPERATURE != null)
                {
                    heater.ColdSideOutletTemperature = UnitConverter.GetHysysValue(UnitClassEnum.TEMPERATURE, OPERATION.TEMPERATURE);
                }
                // LoadStreams runs after the temperature is set and before the heater joins the
                // collection and creates its streams.
                heater.LoadStreams();
                if (!string.IsNullOrEmpty(METHOD))
                {
                    heater.FluidPackage = METHOD;
                }
                _ObjectCollection.Add(heater);
                heater.SetCreateStreams(_ObjectCollection);
            }
        }
        /// <summary>
        /// Maps catalyst particle data onto the reactor's packed-bed settings: diameter, sphericity
        /// and void fraction. For cylinders, the equivalent-sphere diameter and sphericity are
        /// derived from diameter and length.
        /// </summary>
        private void ConvertCatalyst()
        {
            #region CATALYST
            if (CATALYST == null)
                return;
            // PDIAM gives the particle diameter directly, unless a cylinder calculation below
            // overwrites it.
            if (CATALYST.PDIAM != null)
            {
                _HysysPlugFlowReactor.ParticleDiameter = UnitConverter.GetHysysValue(UnitClassEnum.DIAMETER, CATALYST.PDIAM);
            }
            // SPHE defaults to 1, so this branch runs unless SPHE was set to 0. A SPHERICAL shape
            // with zero SPHE falls back to a sphericity of 1.
            if (CATALYST.SPHE != 0)
            {
                _HysysPlugFlowReactor.ParticleSphericity = new DoubleValue(string.Empty, CATALYST.SPHE);
            }
            else if (CATALYST.PSHAPE != null && CATALYST.PSHAPE.StartsWith(CUnitOperation.SPHERICAL))
            {
                _HysysPlugFlowReactor.ParticleSphericity = new DoubleValue(string.Empty, 1);
            }

            // A cylinder needs both PLENGTH and PSHAPE. Any other shape, or a missing length,
            // leaves only a PSHAPE note, and the sphericity set above stays.
            if (CATALYST.PLENGTH != null && CATALYST.PSHAPE != null && CATALYST.PSHAPE.StartsWith("CYLI"))
            {
                // Both lengths are brought to one unit with the diameter class, so the formulas
                // below mix consistent numbers.
                DoubleValue lengW = UnitConverter.GetP2Value(UnitClassEnum.DIAMETER, CATALYST.PLENGTH.Value, CATALYST.PLENGTH.Unit, "");
                DoubleValue diaW = UnitConverter.GetP2Value(UnitClassEnum.DIAMETER, CATALYST.PDIAM.Value, CATALYST.PDIAM.Unit, "");

                // v is the cube of the diameter of a sphere with the cylinder's volume, because
                // pi·d²·L/4 = pi·de³/6 gives de³ = 1.5·d²·L. a is the cylinder's surface divided
                // by pi, d²/2 + d·L.
                double v = 1.5 * Math.Pow(diaW.Value, 2) * lengW.Value;
                double a = 0.5 * Math.Pow(diaW.Value, 2) + diaW.Value * lengW.Value;
                // Sphericity is de²/a, the sphere's surface over the cylinder's surface. For d = 1
                // and L = 1: v = 1.5, a = 1.5, and s = 1.5^(2/3)/1.5 ≈ 0.874.
                double s = Math.Pow(v, 0.6666666666666666) / a;

                _HysysPlugFlowReactor.ParticleSphericity = new DoubleValue(string.Empty, s);
                // The particle diameter becomes the equivalent-sphere diameter v^(1/3). For the
                // example above this is ≈ 1.145, in the unit returned for the diameter.
                _HysysPlugFlowReactor.ParticleDiameter = new DoubleValue(diaW.Unit, Math.Pow(v, 0.3333333333333333));
            }
            else
            {
                string sTemp = string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "CATALYST PSHAPE");
                _HysysPlugFlowReactor.ConvertNotes.Add(sTemp);
            }
            // PORO is passed through unchanged as the packed-bed void fraction.
            if (CATALYST.PORO != null)
            {
                _HysysPlugFlowReactor.PackedBedVoidFraction = CATALYST.PORO;
            }
            #endregion
        }

        #region Properties

        /// <summary>
        /// Set at the start of each Convert2HYSYSObj call. The private Convert* and Create* helpers
        /// all write into it.
        /// </summary>
        private HYSYSPlugFlowReactor _HysysPlugFlowReactor = null;
        /// <summary>
        /// Every object returned by Convert2HYSYSObj is gathered here, and helper units read it in
        /// SetCreateStreams.
        /// </summary>
        private List<HYSYSBaseObject> _ObjectCollection;

        /// <summary>
        /// Reaction set id from the RXSTOIC line. It is the key into ReactionData and part of the
        /// HYSYS set name.
        /// </summary>
        public string RXSTOIC_RXSET { get; set; }
        public Profile TPROFILE { get; set; }
        public Profile PPROFILE { get; set; }
        public Profile PROFILE { get; set; }
        /// <summary>
        /// Non-empty only when a PRINT line appeared. It is used only to add a note.
        /// </summary>
        public string PRINT_PATH { get; set; }
        public Operation OPERATION { get; set; }
        public Rxcalc RXCALC { get; set; }
        public Catalyst CATALYST { get; set; }
        public Openpipe OPENPIPE { get; set; }
        public List<Reaction> Reactions { get; set; }
        /// <summary>
        /// Defaults to ERGUN, so a block without PACKING converts to the Ergun bed correlation.
        /// </summary>
        private string _PACKING_DPCORR = "ERGUN";
        public string PACKING_DPCORR
        {
            get { return _PACKING_DPCORR; }
            set { _PACKING_DPCORR = value; }
        }

        public Hot HOT { get; set; }
        public Cold COLD { get; set; }

        #endregion

        #region Inner class

        /// <summary>
        /// Integration methods from RXCALC. Each one only leads to not-converted notes.
        /// </summary>
        public enum IntegrationMethodEnum
        {
            RUNGEKUTTA,
            GEAR,
            LSODA
        }

        /// <summary>
        /// Settings parsed from an OPERATION line: tube geometry, inlet and outlet pressures, and
        /// the thermal mode.
        /// </summary>
        public class Operation : PropertyItem
        {
            #region
            public DoubleValue Length { get; set; }
            public DoubleValue DIAMETER { get; set; }
            /// <summary>
            /// Defaults to V. ConvertSetAndReactions may overwrite it when all reactions agree on a
            /// default phase.
            /// </summary>
            private string _PHASE = RXPhase.V.ToString();
            public string PHASE
            {
                get { return _PHASE; }
                set { _PHASE = value; }
            }
            public DoubleValue PIN { get; set; }
            public DoubleValue PRESSURE { get; set; }
            /// <summary>
            /// Defaults to true. ADIABATIC, COCURRENT and COUNTERCURRENT each turn it off, and
            /// THERMAL turns it back on.
            /// </summary>
            private bool _ISOTHERMAL = true;
            public bool ISOTHERMAL
            {
                get { return _ISOTHERMAL; }
                set { _ISOTHERMAL = value; }
            }
            public DoubleValue TEMPERATURE { get; set; }
            public bool ADIABATIC { get; set; }
            public bool COCURRENT { get; set; }
            public bool COUNTERCURRENT { get; set; }
            /// <summary>
            /// Defaults to one tube. POINTS defaults to 10.
            /// </summary>
            private int _TUBES = 1;
            public int TUBES
            {
                get { return _TUBES; }
                set { _TUBES = value; }
            }
            private int _POINTS = 10;
            public int POINTS
            {
                get { return _POINTS; }
                set { _POINTS = value; }
            }
            /// <summary>
            /// The pressure-drop defaults are zero-valued with no unit. ConvertOperation treats a
            /// zero DPIN as unset.
            /// </summary>
            private DoubleValue _DPIN = new DoubleValue(string.Empty, 00);
            public DoubleValue DPIN
            {
                get { return _DPIN; }
                set { _DPIN = value; }
            }
            private DoubleValue _DP = new DoubleValue(string.Empty, 0);
            public DoubleValue DP
            {
                get { return _DP; }
                set { _DP = value; }
            }
            private DoubleValue _DUTY = new DoubleValue(string.Empty, 0);
            public DoubleValue DUTY
            {
                //热负荷
                get { return _DUTY; }
                set { _DUTY = value; }
            }
            #endregion
            public Operation() { }
            /// <summary>
            /// Splits the line's text on the known keywords and sets the matching property for each
            /// part. A part that fails to parse sets the shared static flag, and the loop goes on.
            /// </summary>
            public Operation(P2BaseObject obj)
            {
                if (string.IsNullOrEmpty(obj.Name))
                    return;
                // The first word (the OPERATION keyword) is removed before splitting.
                string sHead = ParseUtilty.RemoveHead(obj.Name.ToUpper(), ' ').Trim();
                // GetPropertySplit breaks the text at each listed keyword, and the dispatch below
                // only reads each part's Content.
                List<PropertyPair> FormatStrList = ParseUtilty.GetPropertySplit(new List<string>() 
                {CUnitOperation.LENGTH,CUnitOperation.DIAMETER,CUnitOperation.TUBES,CUnitOperation.PHASE,CUnitOperation.DPIN,CUnitOperation.PIN,
                    CUnitOperation.DLTAPRESSURE,CUnitOperation.PRESSURE,CUnitOperation.ISOTHERMAL,CUnitOperation.THERMAL,CUnitOperation.TEMPERATURE,
                    CUnitOperation.ADIABATIC,CUnitOperation.DUTY,CUnitOperation.COCURRENT,CUnitOperation.COUNTERCURRENT,CUnitOperation.POINTS}, sHead.ToUpper());

                List<string> str = new List<string>();
                foreach (var item in FormatStrList)
                {
                    str.Add(item.Content);
                }
                string[] strs = str.ToArray();
                if (strs == null || strs.Length == 0)
                    return;

                // Parts are handled in text order, so when modes conflict the later keyword
                // decides ISOTHERMAL.
                for (int i = 0; i < strs.Length; i++)
                {
                    try
                    {
                        if (strs[i].StartsWith(CUnitOperation.LENGTH))
                        {
                            Length = ParseUtilty.GetDoubleValue(strs[i]);
                        }
                        else if (strs[i].StartsWith(CUnitOperation.DIAMETER))
                        {
                            DIAMETER = ParseUtilty.GetDoubleValue(strs[i]);
                        }
                        else if (strs[i].StartsWith(CUnitOperation.TUBES))
                        {
                            // A non-integer TUBES value throws here and only sets _isParsError.
                            // TUBES keeps its previous value.
                            TUBES = int.Parse(ParseUtilty.GetStringValue(strs[i]).Trim());
                        }
                        else if (strs[i].StartsWith(CUnitOperation.PHASE))
                        {
                            if (strs[i].Contains('='))
                                PHASE = ParseUtilty.GetStringValue(strs[i]).Trim();

                        }
                        else if (strs[i].StartsWith(CUnitOperation.DPIN))
                        {
                            if (strs[i].Contains('='))
                                DPIN = ParseUtilty.GetDoubleValue(strs[i]);

                        }
                        else if (strs[i].StartsWith(CUnitOperation.POINTS))
                        {
                            // POINTS is read as a double and truncated, so 12.7 becomes 12.
                            if (strs[i].Contains('='))
                                POINTS = (int)ParseUtilty.GetDoubleValue(strs[i]).Value;

                        }
                        else if (strs[i].StartsWith(CUnitOperation.PIN))
                        {
                            PIN = ParseUtilty.GetDoubleValue(strs[i]);
                        }
                        else if (strs[i].StartsWith(CUnitOperation.DLTAPRESSURE))
                        {
                            if (strs[i].Contains('='))
                                DP = ParseUtilty.GetDoubleValue(strs[i]);

                        }
                        else if (strs[i].StartsWith(CUnitOperation.PRESSURE))
                        {
                            PRESSURE = ParseUtilty.GetDoubleValue(strs[i]);
                        }
                        else if (strs[i].StartsWith(CUnitOperation.THERMAL))
                        {
                            // THERMAL is the keyword that selects isothermal mode.
                            ISOTHERMAL = true;
                        }
                        else if (strs[i].StartsWith(CUnitOperation.TEMPERATURE))
                        {
                            TEMPERATURE = ParseUtilty.GetDoubleValue(strs[i]);
                        }
                        else if (strs[i].StartsWith(CUnitOperation.ADIABATIC))
                        {
                            // ADIABATIC switches off isothermal mode, so ConvertOperation uses
                            // DUTY instead of a heater.
                            ISOTHERMAL = false;
                            ADIABATIC = true;
                        }
                        else if (strs[i].StartsWith(CUnitOperation.DUTY))
                        {
                            if (strs[i].Contains('='))
                                DUTY = ParseUtilty.GetDoubleValue(strs[i]);

                        }
                        else if (strs[i].StartsWith(CUnitOperation.COCURRENT))
                        {
                            // Both flow modes turn off isothermal mode but still only produce
                            // notes during conversion.
                            COCURRENT = true;
                            ISOTHERMAL = false;
                        }
                        else if (strs[i].StartsWith(CUnitOperation.COUNTERCURRENT))
                        {
                            COUNTERCURRENT = true;
                            ISOTHERMAL = false;
                        }

                    }
                    catch (Exception)
                    {

                        _isParsError = true;
                    }
                }
            }
        }
        /// <summary>
        /// Reaction calculation options from an RXCALC line: activity basis, integration method and
        /// its step settings, and the kinetics model.
        /// </summary>
        public class Rxcalc
        {
            /// <summary>
            /// The basis defaults to concentration and is copied onto every converted kinetic
            /// reaction.
            /// </summary>
            private RXBasis _ActivityBasis = RXBasis.CONCENTRATION;
            public RXBasis ActivityBasis
            {
                get { return _ActivityBasis; }
                set { _ActivityBasis = value; }
            }
            private IntegrationMethodEnum _IntegrationMethod = IntegrationMethodEnum.RUNGEKUTTA;
            public IntegrationMethodEnum IntegrationMethod
            {
                get { return _IntegrationMethod; }
                set { _IntegrationMethod = value; }
            }
            /// <summary>
            /// Defaults: 20 steps, a tolerance of 0.1 PCT, and POWERLAW kinetics.
            /// </summary>
            private int _NSTEPS = 20;
            public int NSTEPS
            {
                get { return _NSTEPS; }
                set { _NSTEPS = value; }
            }
            public DoubleValue STEPSIZE { get; set; }
            private DoubleValue _TOLERANCE = new DoubleValue("PCT", 0.1);
            public DoubleValue TOLERANCE
            {
                get { return _TOLERANCE; }
                set { _TOLERANCE = value; }
            }
            private QualifierValue _KINETICS = new QualifierValue("", "POWERLAW");
            public QualifierValue KINETICS
            {
                get { return _KINETICS; }
                set { _KINETICS = value; }
            }

            public Rxcalc() { }
            /// <summary>
            /// Parses an RXCALC line in the same way as Operation: split on keywords, dispatch on
            /// each part, and record failures in the shared static flag.
            /// </summary>
            public Rxcalc(P2BaseObject obj)
            {
                if (string.IsNullOrEmpty(obj.Name))
                    return;
                string sHead = ParseUtilty.RemoveHead(obj.Name.ToUpper(), ' ').Trim();
                List<PropertyPair> FormatStrList = ParseUtilty.GetPropertySplit(new List<string>() 
                {CUnitOperation.CONCENTRATION,CUnitOperation.PARTIALPRESSURE,CUnitOperation.ACTIVITY,CUnitOperation.RUNGEKUTTA,CUnitOperation.GEAR,CUnitOperation.LSODA,
                    CUnitOperation.NSTEPS,CUnitOperation.STEPSIZE,CUnitOperation.TOLERANCE,CUnitOperation.KINETICS}, sHead.ToUpper());

                List<string> str = new List<string>();
                foreach (var item in FormatStrList)
                {
                    str.Add(item.Content);
                }
                string[] strs = str.ToArray();
                if (strs == null || strs.Length == 0)
                    return;
                for (int i = 0; i < strs.Length; i++)
                {
                    try
                    {
                        if (strs[i].StartsWith(CUnitOperation.CONCENTRATION))
                        {
                            ActivityBasis = RXBasis.CONCENTRATION;
                        }
                        else if (strs[i].StartsWith(CUnitOperation.PARTIALPRESSURE))
                        {
                            ActivityBasis = RXBasis.PARTIALPRESSURE;
                        }
                        else if (strs[i].StartsWith(CUnitOperation.ACTIVITY))
                        {
                            // The ACTIVITY keyword maps to the ACTIVITY_NONE basis.
                            ActivityBasis = RXBasis.ACTIVITY_NONE;
                        }
                        else if (strs[i].StartsWith(CUnitOperation.RUNGEKUTTA))
                        {
                            IntegrationMethod = IntegrationMethodEnum.RUNGEKUTTA;
                        }
                        else if (strs[i].StartsWith(CUnitOperation.GEAR))
                        {
                            IntegrationMethod = IntegrationMethodEnum.GEAR;
                        }
                        else if (strs[i].StartsWith(CUnitOperation.LSODA))
                        {
                            IntegrationMethod = IntegrationMethodEnum.LSODA;
                        }
                        else if (strs[i].StartsWith(CUnitOperation.NSTEPS))
                        {
                            // A non-integer NSTEPS throws, sets _isParsError, and leaves the
                            // default of 20.
                            if (strs[i].Contains('='))
                                NSTEPS = int.Parse(ParseUtilty.GetStringValue(strs[i]).Trim());

                        }
                        else if (strs[i].StartsWith(CUnitOperation.STEPSIZE))
                        {
                            STEPSIZE = ParseUtilty.GetDoubleValue(strs[i]);
                        }
                        else if (strs[i].StartsWith(CUnitOperation.TOLERANCE))
                        {
                            if (strs[i].Contains('='))
                                TOLERANCE = ParseUtilty.GetDoubleValue(strs[i]);
                        }

                        else if (strs[i].StartsWith(CUnitOperation.KINETICS))
                        {
                            KINETICS = ParseUtilty.GetQualifierValue(strs[i]);
                        }

                    }
                    catch (Exception)
                    {

                        _isParsError = true;
                    }
                }
            }
        }
        /// <summary>
        /// Particle data from a CATALYST line, used by ConvertCatalyst for the bed's particle
        /// diameter, sphericity and void fraction.
        /// </summary>
        public class Catalyst
        {
            #region
            public DoubleValue PDIAM { get; set; }
            public DoubleValue PORO { get; set; }
            /// <summary>
            /// SPHE defaults to 1, which ConvertCatalyst treats as a given sphericity.
            /// </summary>
            private double _SPHE = 1;
            public double SPHE
            {
                get { return _SPHE; }
                set { _SPHE = value; }
            }
            public string PSHAPE { get; set; }
            public DoubleValue PLENGTH { get; set; }
            #endregion
            /// <summary>
            /// Parses the catalyst line by keyword. A bad number leaves that property unchanged and
            /// sets the shared static flag.
            /// </summary>
            public Catalyst(P2BaseObject obj)
            {
                if (string.IsNullOrEmpty(obj.Name))
                    return;
                string sHead = ParseUtilty.RemoveHead(obj.Name.ToUpper(), ' ').Trim();
                List<PropertyPair> FormatStrList = ParseUtilty.GetPropertySplit(new List<string>() 
                {CUnitOperation.PDIAM,CUnitOperation.PORO,CUnitOperation.SPHE,CUnitOperation.PSHAPE,CUnitOperation.PLENGTH}, sHead.ToUpper());

                List<string> str = new List<string>();
                foreach (var item in FormatStrList)
                {
                    str.Add(item.Content);
                }
                string[] strs = str.ToArray();
                if (strs == null || strs.Length == 0)
                    return;
                for (int i = 0; i < strs.Length; i++)
                {
                    try
                    {
                        if (strs[i].StartsWith(CUnitOperation.PDIAM))
                        {
                            PDIAM = ParseUtilty.GetDoubleValue(strs[i]);
                        }
                        else if (strs[i].StartsWith(CUnitOperation.PORO))
                        {
                            PORO = ParseUtilty.GetDoubleValue(strs[i]);
                        }
                        else if (strs[i].StartsWith(CUnitOperation.SPHE))
                        {
                            // SPHE is parsed as a bare double, so a value with a unit or other
                            // text throws and is skipped.
                            if (strs[i].Contains('='))
                                SPHE = double.Parse(ParseUtilty.GetStringValue(strs[i]));
                        }
                        else if (strs[i].StartsWith(CUnitOperation.PSHAPE))
                        {
                            PSHAPE = ParseUtilty.GetStringValue(strs[i]);
                        }
                        else if (strs[i].StartsWith(CUnitOperation.PLENGTH))
                        {
                            PLENGTH = ParseUtilty.GetDoubleValue(strs[i]);
                        }
                    }
                    catch (Exception)
                    {

                        _isParsError = true;
                    }
                }
            }
        }
        /// <summary>
        /// Open-pipe settings from an OPENPIPE line. ConvertOpenPipe only reports them as not
        /// converted.
        /// </summary>
        public class Openpipe
        {
            #region
            /// <summary>
            /// The pressure-drop correlation defaults to BBM.
            /// </summary>
            private string _DPCORR = "BBM";
            public string DPCORR
            {
                get { return _DPCORR; }
                set { _DPCORR = value; }
            }
            public DoubleValue DPTOL { get; set; }
            public DoubleValue FLOWEFF { get; set; }
            public DoubleValue FRICTION { get; set; }
            public DoubleValue AROUGH { get; set; }
            public string RROUGH { get; set; }
            public string NOACCEL { get; set; }
            public string SourceString { get; set; }
            #endregion
            /// <summary>
            /// Parses the OPENPIPE line by keyword. Failures go to the shared static flag.
            /// </summary>
            public Openpipe(P2BaseObject obj)
            {
                if (string.IsNullOrEmpty(obj.Name))
                    return;
                // The untouched source text is kept next to the parsed parts.
                this.SourceString = obj.Name;
                string sHead = ParseUtilty.RemoveHead(obj.Name.ToUpper(), ' ').Trim();
                List<PropertyPair> FormatStrList = ParseUtilty.GetPropertySplit(new List<string>() 
                {CUnitOperation.DPCORR,CUnitOperation.DPTOL,CUnitOperation.FLOWEFF,CUnitOperation.FRICTION,CUnitOperation.AROUGH,CUnitOperation.RROUGH,CUnitOperation.NOACCEL}, sHead.ToUpper());

                List<string> str = new List<string>();
                foreach (var item in FormatStrList)
                {
                    str.Add(item.Content);
                }
                string[] strs = str.ToArray();
                if (strs == null || strs.Length == 0)
                    return;
                for (int i = 0; i < strs.Length; i++)
                {
                    try
                    {
                        if (strs[i].StartsWith(CUnitOperation.DPCORR))
                        {
                            if (strs[i].Contains('='))
                                DPCORR = ParseUtilty.GetStringValue(strs[i]);
                        }
                        else if (strs[i].StartsWith(CUnitOperation.DPTOL))
                        {
                            DPTOL = ParseUtilty.GetDoubleValue(strs[i]);
                        }
                        else if (strs[i].StartsWith(CUnitOperation.FLOWEFF))
                        {
                            FLOWEFF = ParseUtilty.GetDoubleValue(strs[i]);
                        }
                        else if (strs[i].StartsWith(CUnitOperation.FRICTION))
                        {
                            FRICTION = ParseUtilty.GetDoubleValue(strs[i]);
                        }
                        else if (strs[i].StartsWith(CUnitOperation.AROUGH))
                        {
                            AROUGH = ParseUtilty.GetDoubleValue(strs[i]);
                        }
                        else if (strs[i].StartsWith(CUnitOperation.RROUGH))
                        {
                            this.RROUGH = ParseUtilty.GetStringValue(strs[i]);
                        }
                        else if (strs[i].StartsWith(CUnitOperation.NOACCEL))
                        {
                            this.NOACCEL = ParseUtilty.GetStringValue(strs[i]);
                        }
                    }
                    catch (Exception)
                    {

                        _isParsError = true;
                    }
                }
            }
        }
        /// <summary>
        /// Hot-side settings from a HOT line. Besides PIN and DPIN, every other comma-separated
        /// part is gathered as stream text.
        /// </summary>
        public class Hot
        {
            public DoubleValue PIN { get; set; }
            private DoubleValue _DPIN = new DoubleValue(string.Empty, 0);
            public string FEED_ProductStrs { get; set; }
            public string SourceString { get; set; }
            public DoubleValue DPIN
            {
                get { return _DPIN; }
                set { _DPIN = value; }
            }

            /// <summary>
            /// Splits the text after the keyword on commas instead of on keywords. Parts that are
            /// not PIN or DPIN are joined into FEED_ProductStrs.
            /// </summary>
            public Hot(P2BaseObject obj)
            {
                if (string.IsNullOrEmpty(obj.Name))
                    return;
                // SourceString is what Convert2HYSYSObj checks to decide whether to add the HOT
                // note.
                this.SourceString = obj.Name;
                string[] strs = ParseUtilty.CutByComma(ParseUtilty.RemoveHead(obj.Name.ToUpper(), ' ').Trim());
                if (strs == null || strs.Length == 0)
                    return;

                for (int i = 0; i < strs.Length; i++)
                {
                    try
                    {
                        // PIN is tested before DPIN. A DPIN part does not start with PIN, so both
                        // are reached.
                        if (strs[i].StartsWith(CUnitOperation.PIN))
                        {

                            this.PIN = ParseUtilty.GetDoubleValue(strs[i]);
                        }
                        else if (strs[i].StartsWith(CUnitOperation.DPIN))
                        {
                            if (strs[i].Contains('='))
                                this.DPIN = ParseUtilty.GetDoubleValue(strs[i]);
                        }
                        else if (strs[i].Length > 0 && !string.IsNullOrEmpty(FEED_ProductStrs))
                        {
                            // Later parts are appended with ", ". For example, parts S1 and S2
                            // give "S1, S2".
                            FEED_ProductStrs += ", " + strs[i];
                        }
                        else if (strs[i].Length > 0)
                        {
                            // The first non-empty unmatched part starts the string.
                            FEED_ProductStrs = strs[i];
                        }
                    }
                    catch (Exception)
                    {

                        _isParsError = true;
                    }
                }
            }
        }
        /// <summary>
        /// Cold-side settings from a COLD line: outlet pressure and temperature, heat transfer
        /// coefficient, pressure drop and inlet temperature. Only the presence of the line is used
        /// in conversion.
        /// </summary>
        public class Cold
        {
            public DoubleValue POUT { get; set; }
            public DoubleValue TOUT { get; set; }
            public DoubleValue U { get; set; }
            private DoubleValue _DP = new DoubleValue(string.Empty, 0);
            public DoubleValue TIN { get; set; }
            public string HTCO { get; set; }
            public string TSTR { get; set; }
            public string SourceString { get; set; }
            //冷流
            //POUT=[Value Range]
            //TOUT=[Value Range]
            //U=[Value Range]
            //DP=[Value Range] 冷出口压力（cold outlet pressure change,Value Range,0）
            //TIN=[Value Range]
            //HTCO=value
            public DoubleValue DP
            {
                get { return _DP; }
                set { _DP = value; }
            }
            /// <summary>
            /// Splits on commas like Hot and dispatches each part by its leading keyword. Unmatched
            /// parts are ignored.
            /// </summary>
            public Cold(P2BaseObject obj)
            {
                if (string.IsNullOrEmpty(obj.Name))
                    return;
                this.SourceString = obj.Name;
                string[] strs = ParseUtilty.CutByComma(ParseUtilty.RemoveHead(obj.Name.ToUpper(), ' ').Trim());
                if (strs == null || strs.Length == 0)
                    return;

                for (int i = 0; i < strs.Length; i++)
                {
                    try
                    {
                        // The outlet pressure is matched with the POUTLET keyword constant.
                        if (strs[i].StartsWith(CUnitOperation.POUTLET))
                        {
                            this.POUT = ParseUtilty.GetDoubleValue(strs[i]);
                        }
                        else if (strs[i].StartsWith(CUnitOperation.TOUT))
                        {
                            this.TOUT = ParseUtilty.GetDoubleValue(strs[i]);
                        }
                        else if (strs[i].StartsWith(CUnitOperation.U))
                        {
                            this.U = ParseUtilty.GetDoubleValue(strs[i]);
                        }
                        else if (strs[i].StartsWith(CUnitOperation.DLTAPRESSURE))
                        {
                            if (strs[i].Contains('='))
                                this.DP = ParseUtilty.GetDoubleValue(strs[i]);
                        }
                        else if (strs[i].StartsWith(CUnitOperation.TIN))
                        {
                            this.TIN = ParseUtilty.GetDoubleValue(strs[i]);
                        }
                        else if (strs[i].StartsWith(CUnitOperation.HTCO))
                        {
                            this.HTCO = ParseUtilty.GetStringValue(strs[i]);
                        }
                        else if (strs[i].StartsWith(CUnitOperation.TSTR))
                        {
                            this.TSTR = ParseUtilty.GetStringValue(strs[i]);
                        }
                    }
                    catch (Exception)
                    {

                        _isParsError = true;
                    }
                }

            }
        }
        /// <summary>
        /// One REACTION entry: its id plus local kinetic overrides that ConvertSetAndReactions
        /// applies on top of the ReactionData definition.
        /// </summary>
        public class Reaction
        {
            public string RXID { get; set; }
            public int COMPONENT { get; set; }
            /// <summary>
            /// PEXP defaults to 1 and ACTIVATION and TEXPONENT to 0. These are the values that
            /// ConvertSetAndReactions reads as "not set" for the frequency factor and partly for
            /// the other two.
            /// </summary>
            private DoubleValue _PEXP = new DoubleValue(string.Empty, 1);
            public DoubleValue PEXP
            {
                get { return _PEXP; }
                set { _PEXP = value; }
            }
            private DoubleValue _ACTIVATION = new DoubleValue(string.Empty, 0);
            public DoubleValue ACTIVATION
            {
                get { return _ACTIVATION; }
                set { _ACTIVATION = value; }
            }
            private DoubleValue _TEXPONENT = new DoubleValue(string.Empty, 0);
            public DoubleValue TEXPONENT
            {
                get { return _TEXPONENT; }
                set { _TEXPONENT = value; }
            }
            /// <summary>
            /// Maps component number to reaction order. It stays null until a KORDER line gives a
            /// valid pair.
            /// </summary>
            public Dictionary<int, double> KORDER { get; set; }
            /// <summary>
            /// Parses a KINETICS sub-line after dropping its first word. COMPONENT, PEXP,
            /// ACTIVATION and TEXPONENT set the overrides, and failures set the shared static flag.
            /// </summary>
            public void SetKinetic(string sSource)
            {
                if (string.IsNullOrEmpty(sSource))
                    return;
                sSource = ParseUtilty.RemoveHead(sSource, ' ');
                List<PropertyPair> FormatStrList1 = ParseUtilty.GetPropertySplit(new List<string>() 
                {CUnitOperation.COMPONENT,CUnitOperation.PEXP,CUnitOperation.ACTIVATION,CUnitOperation.TEXPONENT}, sSource.ToUpper());

                List<string> str = new List<string>();
                foreach (var item in FormatStrList1)
                {
                    str.Add(item.Content);
                }
                string[] strs = str.ToArray();
                if (strs == null || strs.Length == 0)
                    return;
                for (int i = 0; i < strs.Length; i++)
                {
                    try
                    {
                        if (strs[i].StartsWith(CUnitOperation.COMPONENT))
                        {
                            // A non-integer component number throws and leaves COMPONENT at 0,
                            // which conversion treats as unset.
                            this.COMPONENT = int.Parse(ParseUtilty.GetStringValue(strs[i]).Trim());
                        }
                        else if (strs[i].StartsWith(CUnitOperation.PEXP))
                        {
                            if (strs[i].Contains('='))
                                this.PEXP = ParseUtilty.GetDoubleValue(strs[i]);
                        }
                        else if (strs[i].StartsWith(CUnitOperation.ACTIVATION))
                        {
                            if (strs[i].Contains('='))
                                this.ACTIVATION = ParseUtilty.GetDoubleValue(strs[i]);
                        }
                        else if (strs[i].StartsWith(CUnitOperation.TEXPONENT))
                        {
                            if (strs[i].Contains('='))
                                this.TEXPONENT = ParseUtilty.GetDoubleValue(strs[i]);
                        }

                    }
                    catch (Exception)
                    {

                        _isParsError = true;
                    }
                }
            }

            /// <summary>
            /// Parses a KORDER sub-line: entries are separated by slashes, and each entry is a
            /// component number and an order.
            /// </summary>
            public void SetKorder(string sSource)
            {
                if (string.IsNullOrEmpty(sSource))
                    return;
                sSource = ParseUtilty.RemoveHead(sSource, ' ');
                // Each slash-separated piece is one component/order pair.
                string[] kordes = ParseUtilty.CutBySlash(sSource);
                if (kordes == null || kordes.Length == 0)
                    return;
                for (int i = 0; i < kordes.Length; i++)
                {
                    try
                    {
                        // Only pieces that split into exactly two tokens are used. For example
                        // "1,1.5" gives KORDER[1] = 1.5, and other pieces are skipped without
                        // error.
                        string[] ks = ParseUtilty.CutBySpaceOrComma(kordes[i]);
                        if (ks != null && ks.Length == 2)
                        {
                            if (KORDER == null)
                            {
                                KORDER = new Dictionary<int, double>();
                            }
                            // A repeated component number makes Dictionary.Add throw. The catch
                            // keeps the first order and sets the shared parse flag.
                            KORDER.Add(int.Parse(ks[0]), double.Parse(ks[1]));
                        }

                    }
                    catch (Exception)
                    {

                        _isParsError = true;
                    }
                }
            }

        }
        /// <summary>
        /// A parsed profile line: its bracketed unit list and the remaining text.
        /// </summary>
        public class Profile
        {
            private string[] _units;

            public string[] Units
            {
                get { return _units; }
                set { _units = value; }
            }


            public string Content { get; set; }

            /// <summary>
            /// Stores both values as given. Units may be null when the line had no brackets, and
            /// ConvertProfile allows for that.
            /// </summary>
            public Profile(string[] strs, string content)
            {
                Units = strs;
                Content = content;
            }
        }
        #endregion
    }
}
