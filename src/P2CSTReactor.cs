/*
 * Reads one CSTR keyword block into properties and turns it into HYSYS objects: a CST reactor plus
 * any mixers, separators, heater and reaction set it needs. The constructor resets the shared
 * parse flag, fills default sub-objects, runs SetValue over the head and child lines, and
 * registers the instance in g_Map. Later, Convert2HYSYSObj builds a fresh reactor and runs
 * ConvertStreams, ConvertSetAndReactions, ConvertOperation, ConvertRXCALC and ConvertOtherKeyWords
 * in that order, all writing into _HysysCSTReactor and _ObjectCollection. Keywords with no HYSYS
 * counterpart become text in the reactor's ConvertNotes, and the nested types each parse one
 * sub-keyword line and record failures in the static _isParsError.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Common;
using HYSYSObjects;

namespace P2Objects
{
    /// <summary>
    /// Holds the parsed values of one CSTR block and produces its HYSYS objects; each
    /// Convert2HYSYSObj call rebuilds the reactor and the object list from these properties.
    /// </summary>
    public class P2CSTReactor : P2UnitOperationBase
    {
        #region Private Fields

        /// <summary>
        /// Static, so every instance and every nested parser shares it. The constructor clears it,
        /// the nested parsers set it, and the constructor's finally block reads it. A value set
        /// while parsing one reactor stays visible until the next reactor's constructor clears it.
        /// </summary>
        private static bool _isParsError;
        /// <summary>
        /// Built at the start of Convert2HYSYSObj; every Convert* helper and CreateHYSYSHeater
        /// writes into it, so they must only run after that assignment.
        /// </summary>
        private HYSYSCSTReactor _HysysCSTReactor;
        /// <summary>
        /// Objects returned by Convert2HYSYSObj. The reactor is added first, then mixers,
        /// separators, the heater and the reaction set in the order the helpers append them.
        /// </summary>
        private List<HYSYSBaseObject> _ObjectCollection;

        #endregion Private Fields

        #region Public Properties

        /// <summary>
        /// Defines the name of the REACTION SET for all the REACTIONS.
        /// Parsed from keyword RXSTOIC RXSET
        /// </summary>
        public string RXSTOIC_RXSET { get; set; }

        /// <summary>
        /// Defines the path to put the information
        /// Paresed from keyword PRINT PATH
        /// </summary>
        public string PRINT_PATH { get; set; }

        /// <summary>
        /// OPERATION
        /// </summary>
        public Operation OPERATION { get; set; }

        /// <summary>
        /// REACTION
        /// </summary>
        public List<Reaction> Reactions { get; set; }

        /// <summary>
        /// RXCLAC
        /// </summary>
        public Rxcalc RXCALC { get; set; }

        /// <summary>
        /// NONVOLATILE
        /// </summary>
        public Nonvolatile NONVOLATILE { get; set; }

        /// <summary>
        /// PARAMETER
        /// </summary>
        public Parameter PARAMETER { get; set; }

        /// <summary>
        /// FESTIMATE
        /// </summary>
        public Dictionary<int, double> FESTIMATE { get; set; }

        /// <summary>
        /// TOLERANCE
        /// </summary>
        public Tolerance TOLERANCE { get; set; }

        #endregion Public Properties

        /// <summary>
        /// The catch only logs, so a failing block still yields an object, but it is not registered
        /// in g_Map when the exception comes from SetValue.
        /// </summary>
        public P2CSTReactor(P2BaseObject obj)
        {
            try
            {
                _isParsError = false;

                // These four get default instances before parsing so conversion finds non-null
                // objects even when the keyword is absent; NONVOLATILE, FESTIMATE and Reactions
                // stay null unless a matching line is parsed.
                this.TOLERANCE = new Tolerance();
                this.PARAMETER = new Parameter();
                this.RXCALC = new Rxcalc();
                this.OPERATION = new Operation();

                SetValue(obj);

                // The key is the CSTReactor prefix joined to UID. This line is reached only when
                // SetValue returns normally.
                g_Map.Add(CUnitOperation.CSTReactor + UID, this);
            }
            catch (Exception)
            {
                DebugPrint.OutputDebugString(DebugLevel.P2ObjectParseError, WarningLevel.High,
                    string.Format(P2Globalization.GetString("ParseUO"), "CSTR", UID));
            }
            finally
            {
                // Reports a parse problem if any child line failed (this object's flag) or any nested
                // keyword failed (static flag). This runs even when the catch above already
                // reported. In that case the same message is written twice.
                if (bParsingError || _isParsError)
                {
                    DebugPrint.OutputDebugString(DebugLevel.P2ObjectParseError, WarningLevel.High,
                        string.Format(P2Globalization.GetString("ParseUO"), "CSTR", UID));
                }
            }
        }

        private void SetValue(P2BaseObject obj)
        {
            // A null object or empty head leaves every property at its default and P2Paragraphy
            // unset.
            if (obj == null || string.IsNullOrEmpty(obj.Name))
                return;

            // P2Paragraphy gathers the raw text of the head and every child line; Convert2HYSYSObj
            // copies it into the reactor's notes.
            this.P2Paragraphy = obj.ToString() + "\n";
            // The first word is dropped and the rest, upper-cased, goes to SetHeadData.
            string s = ParseUtilty.RemoveHead(obj.Name, ' ');
            SetHeadData(s.Trim().ToUpper());
            if (obj.Children == null || obj.Children.Count == 0)
                return;

            // Each child is parsed inside its own try, so one bad line only sets bParsingError and
            // the loop moves on to the next child.
            for (int l = 0; l < obj.Children.Count; l++)
            {
                try
                {
                    P2BaseObject t_Child = obj.Children[l];
                    this.P2Paragraphy += t_Child.ToString() + "\n";
                    // Matching is on the upper-cased name with StartsWith, tested in the order
                    // below, so the first keyword prefix that fits takes the line and later tests
                    // never see it.
                    string t_ItemName = t_Child.Name.ToUpper();
                    if (string.IsNullOrEmpty(t_ItemName))
                        continue;

                    if (t_ItemName.StartsWith(CUnitOperation.FEED))
                    {
                        // A new list per FEED line, so a second FEED line discards the names from
                        // an earlier one. Each name is passed to NotesName before ConvertName
                        // rewrites it.
                        FEED = new List<string>();
                        t_ItemName = ParseUtilty.RemoveHead(t_ItemName, ' ');
                        string[] t_strCS = ParseUtilty.CutBySpaceOrComma(t_ItemName);
                        foreach (string t_item in t_strCS)
                        {
                            string t_Name = t_item.Trim();
                            NameHelper.NotesName(t_Name, true);
                            t_Name = NameHelper.ConvertName(t_Name, true);
                            FEED.Add(t_Name);
                        }
                        continue;
                    }

                    if (t_ItemName.StartsWith(CUnitOperation.PRODUCT))
                    {
                        t_ItemName = ParseUtilty.RemoveHead(t_ItemName, ' ').Trim();
                        // The whole remainder of the line goes to Product, which later supplies
                        // the stream keys and names read by ConvertStreams.
                        PRODUCT = new Product(t_ItemName);
                        continue;
                    }

                    if (t_ItemName.StartsWith(CUnitOperation.RXSTOIC))
                    {
                        RXSTOIC_RXSET = ParseUtilty.GetStringValue(t_ItemName);
                        continue;
                    }

                    if (t_ItemName.StartsWith(CUnitOperation.REACTION))
                    {
                        // Created lazily, so Reactions stays null when no REACTION line exists,
                        // which ConvertSetAndReactions treats as nothing to convert.
                        if (Reactions == null)
                            Reactions = new List<Reaction>();

                        Reaction t_Reaction = new Reaction();
                        t_Reaction.RXID = ParseUtilty.GetStringValue(ParseUtilty.RemoveHead(t_ItemName, ' '));
                        if (t_Child.Children != null && t_Child.Children.Count > 0)
                        {
                            // Only KINETICS, KORDER and KPHASE sub-lines are used; any other
                            // sub-line is ignored without a flag.
                            foreach (P2BaseObject t_SubChild in t_Child.Children)
                            {
                                string t_SubChildName = t_SubChild.Name.ToUpper();
                                if (t_SubChildName.StartsWith(CUnitOperation.KINETICS))
                                {
                                    // The full trimmed line is passed; SetKinetic strips the
                                    // keyword itself.
                                    t_Reaction.SetKinetic(t_SubChildName.Trim());
                                    continue;
                                }

                                if (t_SubChildName.StartsWith(CUnitOperation.KORDER))
                                {
                                    t_Reaction.SetKorder(t_SubChildName.Trim());
                                    continue;
                                }

                                if (t_SubChildName.StartsWith(CReactionData.KPHASE))
                                {
                                    // Stored as the whole line, keyword included; conversion only
                                    // checks that it is non-empty.
                                    t_Reaction.KPHASE = t_SubChildName;
                                    continue;
                                }

                            }
                        }
                        Reactions.Add(t_Reaction);
                        continue;
                    }

                    if (t_ItemName.StartsWith(CUnitOperation.OPERATION))
                    {
                        // OPERATION, RXCALC, NONVOLATILE, PARAMETER and TOLERANCE below replace
                        // the constructor defaults with newly parsed instances; a repeated keyword
                        // line replaces the earlier one.
                        OPERATION = new Operation(t_Child);
                        continue;
                    }

                    if (t_ItemName.StartsWith(CUnitOperation.RXCALC))
                    {
                        RXCALC = new Rxcalc(t_Child);
                        continue;
                    }

                    if (t_ItemName.StartsWith(CUnitOperation.NONVOLATILE))
                    {
                        NONVOLATILE = new Nonvolatile(t_Child);
                        continue;

                    }

                    if (t_ItemName.StartsWith(CUnitOperation.PARAMETER))
                    {
                        PARAMETER = new Parameter(t_Child);
                        continue;

                    }

                    if (t_ItemName.StartsWith(CUnitOperation.FESTIMATE))
                    {
                        // The whole line is parsed into component number and value pairs;
                        // ConvertOtherKeyWords only reports them.
                        FESTIMATE = ParseUtilty.GetIntDoubleDic(t_ItemName);
                        continue;

                    }

                    if (t_ItemName.StartsWith(CUnitOperation.TOLERANCE))
                    {
                        TOLERANCE = new Tolerance(t_Child);
                        continue;

                    }

                    if (t_ItemName.StartsWith(CUnitOperation.PRINT))
                    {
                        // Only a marker: the literal "PATH" is stored, and conversion only tests
                        // it for non-empty to add a not-converted note.
                        PRINT_PATH = "PATH";
                        continue;

                    }

                    if (t_ItemName.StartsWith(CUnitOperation.DEFINE))
                    {
                        t_ItemName = ParseUtilty.RemoveHead(t_ItemName, ' ');
                        // DEFINE lines whose remainder starts with PDATA are skipped; the others
                        // are queued with "CSTR" and UID for the reactor's SeparateDefines step.
                        if (!t_ItemName.StartsWith("PDATA"))
                        {
                            DEFINE def = new DEFINE(t_ItemName, "CSTR", UID);
                            base.GlobalDefine.Add(def);
                        }
                        continue;
                    }

                    if (t_ItemName.StartsWith(CUnitOperation.METHOD))
                    {
                        // METHOD later becomes the FluidPackage of the reactor, the feed mixer and
                        // the heater when it is non-empty.
                        METHOD = ParseUtilty.GetStringValue(ParseUtilty.RemoveHead(t_ItemName, ' '));
                        continue;
                    }
                }

                catch (Exception)
                {

                    // Sets the instance flag only; the constructor's finally block turns it into
                    // the parse warning.
                    bParsingError = true;
                }
            }
        }

        /// <summary>
        /// Returns the reactor first, followed by any helper objects, or null if any step throws;
        /// in that case everything built in this call is discarded after the error is logged.
        /// </summary>
        public override HYSYSBaseObject[] Convert2HYSYSObj()
        {
            HYSYSBaseObject[] hyNull = null;
            try
            {
                _HysysCSTReactor = new HYSYSCSTReactor();
                this._HysysCSTReactor.ConvertNotes.Add(this.P2Paragraphy);
                _HysysCSTReactor.UID = UID;
                _HysysCSTReactor.Name = this.Name;
                // A new energy stream name is generated on every call.
                this._HysysCSTReactor.EnergyName = NameHelper.CreateEnergyStreamName();

                if (!string.IsNullOrEmpty(this.METHOD))
                {
                    _HysysCSTReactor.FluidPackage = this.METHOD;
                }

                _ObjectCollection = new List<HYSYSBaseObject>();
                _ObjectCollection.Add(_HysysCSTReactor);

                if (!string.IsNullOrEmpty(PRINT_PATH))
                {
                    _HysysCSTReactor.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "PRINT PATH"));
                }

                // The order matters: ConvertStreams fills InletStreams, which CreateHYSYSHeater
                // reads at index 0, and ConvertSetAndReactions may overwrite OPERATION.PHASE
                // before ConvertOperation branches on it.
                ConvertStreams();
                ConvertSetAndReactions();
                ConvertOperation();
                ConvertRXCALC();
                ConvertOtherKeyWords();
                // Called after all helpers have appended their objects, so the reactor sees the
                // complete collection.
                _HysysCSTReactor.SetCreateStreams(_ObjectCollection);

                // Defines are handed over and split only when DEFINE lines were parsed.
                if (this.GlobalDefine.Count > 0)
                {
                    _HysysCSTReactor.GlobalDefine = this.GlobalDefine;
                    _HysysCSTReactor.SeparateDefines();

                }

                return _ObjectCollection.ToArray();
            }
            catch (Exception)
            {
                hyNull = null;
                DebugPrint.OutputDebugString(DebugLevel.P2ObjectConvertError, WarningLevel.High,
                    string.Format(P2Globalization.GetString("ConvertUO"), "CSTR", UID));
            }
            return hyNull;
        }

        private void ConvertStreams()
        {
            // Maps each product key from PRODUCT.AddedPropertyList to its stream name; the checks
            // below read keys such as "S", "M", "L" and "V" from it.
            Dictionary<string, string> t_Stream = new Dictionary<string, string>();

            //Create Streams
            if (FEED != null)
            {
                for (int i = 0; i < FEED.Count; i++)
                {
                    _HysysCSTReactor.InletStreams.Add(FEED[i]);
                }
            }


            // The feed mixer is built only when IsMultipleFeed holds and the operation is
            // isothermal; an ADIABATIC OPERATION line clears ISOTHERMAL, so adiabatic reactors get
            // no mixer here.
            if (this.IsMultipleFeed)
            {
                if (this.OPERATION.ISOTHERMAL)
                {
                    //Create Mixer Object
                    _HysysCSTReactor.ConvertNotes.Add(string.Format(P2Globalization.GetString("UOAdded"), "mixer", "multiple feeds"));
                    // A null result adds nothing; otherwise the mixer is placed after the reactor
                    // in the collection and picks up METHOD as its fluid package.
                    HYSYSMixer t_Mixer = HYSYSObjectHelper.HandleMultipleFeedToMixer(_HysysCSTReactor);
                    if (t_Mixer != null)
                    {
                        if (!string.IsNullOrEmpty(METHOD))
                        {
                            t_Mixer.FluidPackage = METHOD;
                        }
                        this._ObjectCollection.Add(t_Mixer);
                        t_Mixer.SetCreateStreams(_ObjectCollection);
                    }
                }
            }

            //Create outstreams
            if (PRODUCT != null)
            {
                foreach (string item in PRODUCT.AddedPropertyList)
                {
                    // Each product stream name goes both to the reactor outlets and to t_Stream
                    // under its key.
                    _HysysCSTReactor.OutletStreams.Add(PRODUCT.GetProperty(item).ToString());
                    t_Stream.Add(item, PRODUCT.GetProperty(item).ToString());
                }

                //if has solid stream, notes that this stream will not been converted
                if (t_Stream.ContainsKey("S"))
                {
                    string t_str = P2Globalization.GetString("Flash_ProductSolidStream") + " " + t_Stream["S"] + " " + P2Globalization.GetString("WasNotConverted");
                    _HysysCSTReactor.ConvertNotes.Add(t_str);
                    if (_HysysCSTReactor.OutletStreams.Contains(t_Stream["S"]))
                    {
                        _HysysCSTReactor.OutletStreams.Remove(t_Stream["S"]);
                    }
                    t_Stream.Remove("S");
                }


                //if there is only M stream.Create Multiple Product Object.
                if (_HysysCSTReactor.OutletStreams.Count == 1 && PRODUCT.AddedPropertyList.Contains("M"))
                {
                    //Create top and bottom streams
                    string t_str = NameHelper.CreateName(true);
                    _HysysCSTReactor.LquidOutlet = t_str;
                    _HysysCSTReactor.OutletStreams.Add(t_str);
                    string t_topStreamName = NameHelper.CreateName(true);
                    _HysysCSTReactor.VapourOutlet = t_topStreamName;
                    _HysysCSTReactor.OutletStreams.Add(t_topStreamName);

                    this._HysysCSTReactor.ConvertNotes.Add(string.Format(P2Globalization.GetString("UOAdded"), "mixer", "M stream"));
                    HYSYSMixer t_Mixer = HYSYSObjectHelper.HandleMultipleProductToMixer(_HysysCSTReactor, t_Stream["M"]);
                    if (t_Mixer != null)
                    {
                        _ObjectCollection.Add(t_Mixer);
                        t_Mixer.SetCreateStreams(_ObjectCollection);
                        // Returns once the mixer exists; a null mixer falls through to the end of
                        // the method without further changes.
                        return;
                    }

                }
                else
                {
                    // With exactly L and V products, their streams map straight onto the reactor's
                    // liquid and vapour outlets, and no extra object is created.
                    if (t_Stream.Count == 2 && t_Stream.ContainsKey("L") && t_Stream.ContainsKey("V")
                        || (t_Stream.Count == 3 && t_Stream.ContainsKey("L") && t_Stream.ContainsKey("V") && t_Stream.ContainsKey("S")))
                    {
                        if (t_Stream.ContainsKey("S"))
                        {
                            string t_str = P2Globalization.GetString("Flash_ProductSolidStream") + " " + t_Stream["S"] + " " + P2Globalization.GetString("WasNotConverted");
                            _HysysCSTReactor.ConvertNotes.Add(t_str);
                        }
                        _HysysCSTReactor.VapourOutlet = t_Stream["V"];
                        _HysysCSTReactor.LquidOutlet = t_Stream["L"];
                        return;
                    }
                    // Any other set of two or more outlets is routed through separators. A single
                    // non-M outlet, such as only L, reaches neither branch and stays as it is.
                    if (_HysysCSTReactor.OutletStreams.Count > 1)
                    {
                        _HysysCSTReactor.ConvertNotes.Add(string.Format(P2Globalization.GetString("UOAdded"), "Separator", P2Globalization.GetString("MultipleProducts")));
                        // Called before the outlets are cleared, so the helper still sees the
                        // reactor's original outlet list together with the key map.
                        List<HYSYSUnitOperationBase> t_Sep = HYSYSObjectHelper.FlashMultipleProduct(t_Stream, _HysysCSTReactor);

                        // The original outlets are replaced by two new generated streams, bottom
                        // as liquid and top as vapour.
                        _HysysCSTReactor.OutletStreams.Clear();
                        string t_bottomStreamName = "";
                        string t_topStreamName = "";
                        string t_str = NameHelper.CreateName(true);
                        _HysysCSTReactor.LquidOutlet = t_str;
                        _HysysCSTReactor.OutletStreams.Add(t_str);
                        t_bottomStreamName = t_str;
                        t_topStreamName = NameHelper.CreateName(true);
                        _HysysCSTReactor.VapourOutlet = t_topStreamName;
                        _HysysCSTReactor.OutletStreams.Add(t_topStreamName);
                        if (t_Sep != null)
                        {
                            foreach (var obj in t_Sep)
                            {
                                HYSYSSeparator t_Separator = obj as HYSYSSeparator;
                                if (t_Separator != null)
                                {
                                    // Every separator returned has its inlets replaced by the
                                    // reactor's two new outlets; objects of other types are added
                                    // unchanged.
                                    t_Separator.InletStreams.Clear();
                                    if (!string.IsNullOrEmpty(t_bottomStreamName))
                                    {
                                        t_Separator.InletStreams.Add(t_bottomStreamName);
                                    }
                                    if (!string.IsNullOrEmpty(t_topStreamName))
                                    {
                                        t_Separator.InletStreams.Add(t_topStreamName);
                                    }
                                }
                                _ObjectCollection.Add(obj);
                                obj.SetCreateStreams(_ObjectCollection);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the reaction set and its kinetic reactions, and may overwrite OPERATION.PHASE,
        /// which ConvertOperation reads next.
        /// </summary>
        private void ConvertSetAndReactions()
        {
            if (!string.IsNullOrEmpty(RXSTOIC_RXSET))
            {
                // The set is named UID + "_CSTR_" + set name, e.g. U1_CSTR_RS1.
                _HysysCSTReactor.ReactionSet = new HYSYSReactionSet(UID + "_CSTR_" + RXSTOIC_RXSET);
            }

            if (!g_Map.ContainsKey("ReactionData") || (Reactions == null || Reactions.Count == 0))
                return;

            P2ReactionData t_P2ReactionData = (P2ReactionData)g_Map["ReactionData"];
            RXPhase t_cPhase = RXPhase.V;
            bool t_DiffByP = false;
            int t_index = 0;
            foreach (Reaction item in Reactions)
            {
                // Looks up the set named by RXSTOIC, then the reaction by its RXID; null entries
                // are skipped.
                P2ReactionData.P2Reaction t_P2Reaction = t_P2ReactionData.P2RXSetsDic[this.RXSTOIC_RXSET].P2RXsDic[item.RXID];
                if (t_P2Reaction != null)
                {
                    // The first found reaction's default phase becomes the reference, and any
                    // later reaction with a different default sets t_DiffByP. Example: defaults V,
                    // V, L give t_DiffByP true.
                    if (t_index == 0)
                    {
                        t_cPhase = t_P2Reaction.KPHASE.DEFAULT;
                    }

                    if (t_cPhase != t_P2Reaction.KPHASE.DEFAULT)
                    {
                        t_DiffByP = true;
                    }
                    t_index++;
                }
            }

            // If all found reactions agree, PHASE becomes "V" for V and "L" for any other phase,
            // replacing a parsed value such as BOIL. If no reaction was found, t_cPhase keeps V
            // and PHASE becomes "V".
            if (!t_DiffByP)
            {
                if (t_cPhase == RXPhase.V)
                {
                    this.OPERATION.PHASE = RXPhase.V.ToString();
                }
                else
                {
                    this.OPERATION.PHASE = RXPhase.L.ToString();
                }
            }

            foreach (Reaction item in Reactions)
            {
                P2ReactionData.P2Reaction t_P2Reaction = t_P2ReactionData.P2RXSetsDic[this.RXSTOIC_RXSET].P2RXsDic[item.RXID];
                if (t_P2Reaction != null)
                {
                    // Reaction IDs are UID_set_RXID, e.g. U1_RS1_R1.
                    string t_ReactionID = UID + "_" + this.RXSTOIC_RXSET + "_" + item.RXID;
                    HYSYSKineticReaction t_HYSYSReaction = t_P2ReactionData.CreateHYSYSKineticRX(item.RXID, t_P2Reaction);

                    if (t_HYSYSReaction != null)
                    {
                        t_HYSYSReaction.ID = t_ReactionID;
                        // COMPONENT 0 is the int default, meaning it was not given, so the base
                        // component from CreateHYSYSKineticRX is kept.
                        if (item.COMPONENT != 0)
                        {
                            t_HYSYSReaction.BaseComponent = P2Component.GetHYSYSCompName(item.COMPONENT);
                        }

                        // PEXP defaults to 1, so only a value other than 1 replaces the frequency
                        // factor from the reaction data.
                        if (item.PEXP.Value != 1)
                        {
                            t_HYSYSReaction.FrequencyFactor = item.PEXP.Value;
                        }


                        // Uses the kinetic value when it is non-zero, or when the data gives no
                        // activation energy or a zero one; the value is converted as an Energy
                        // quantity.
                        if (item.ACTIVATION.Value != 0 || t_HYSYSReaction.ActivationEnergy == null || t_HYSYSReaction.ActivationEnergy.Value == 0)
                        {
                            t_HYSYSReaction.ActivationEnergy = UnitConverter.GetHysysValue(UnitClassEnum.Energy, item.ACTIVATION);
                        }

                        // Same rule for the temperature exponent, copied as a plain number without
                        // unit conversion.
                        if (item.TEXPONENT.Value != 0 || t_HYSYSReaction.ExtReacRateConst == 0)
                        {
                            t_HYSYSReaction.ExtReacRateConst = item.TEXPONENT.Value;

                        }

                        // A parsed KORDER replaces all forward orders. Component numbers map to
                        // HYSYS names, and entries with no name are dropped.
                        if (item.KORDER != null && item.KORDER.Count > 0)
                        {
                            if (t_HYSYSReaction.FwdOrder == null)
                            {
                                t_HYSYSReaction.FwdOrder = new Dictionary<string, double>();
                            }
                            else
                            {
                                t_HYSYSReaction.FwdOrder.Clear();
                            }
                            foreach (var kItem in item.KORDER)
                            {
                                if (t_HYSYSReaction.FwdOrder == null)
                                {
                                    t_HYSYSReaction.FwdOrder = new Dictionary<string, double>();
                                }
                                string compName = P2Component.GetHYSYSCompName(kItem.Key);
                                if (!string.IsNullOrEmpty(compName))
                                {
                                    t_HYSYSReaction.FwdOrder.Add(compName, kItem.Value);
                                }
                            }
                        }

                        // KPHASE is only reported as not converted.
                        if (!string.IsNullOrEmpty(item.KPHASE))
                        {
                            _HysysCSTReactor.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "REACTION KPHASE"));
                        }

                        if (this.OPERATION != null)
                        {
                            // Copies the phase, which may have just been set from the reaction
                            // defaults above.
                            t_HYSYSReaction.RxnPhase = this.OPERATION.PHASE;

                        }
                        if (this.RXCALC != null)
                        {
                            // The activity basis comes from RXCALC only for phase "L" or "V"; any
                            // other phase, such as BOIL, leaves the basis as CreateHYSYSKineticRX
                            // set it.
                            if (this.OPERATION.PHASE == "L")
                            {
                                t_HYSYSReaction.Basis = this.RXCALC.ActivityBasisLiquid;

                            }
                            if (this.OPERATION.PHASE == "V")
                            {
                                t_HYSYSReaction.Basis = this.RXCALC.ActivityBasisVapor;
                            }

                        }

                        if (t_HYSYSReaction != null)
                        {
                            _HysysCSTReactor.ReactionSet.HYSYSReactions.Add(t_HYSYSReaction);

                        }
                    }
                }
            }

            // The set is added once, after all of its reactions.
            this._ObjectCollection.Add(_HysysCSTReactor.ReactionSet);
        }

        /// <summary>
        /// Maps OPERATION onto reactor pressures, volume, liquid fraction and energy mode, possibly
        /// adding a feed heater. It relies on InletStreams from ConvertStreams and on PHASE from
        /// ConvertSetAndReactions.
        /// </summary>
        private void ConvertOperation()
        {
            if (this.OPERATION == null)
                return;

            _HysysCSTReactor.DeltaPresure = UnitConverter.GetHysysValue(UnitClassEnum.DeltaPressure, OPERATION.DP);
            _HysysCSTReactor.ProductPressure = UnitConverter.GetHysysValue(UnitClassEnum.Pressure, OPERATION.PRESSURE);
            // Liquid volume fraction passed to LiquidVolumnPercent1. It is 0.5 unless the phase
            // branch below sets it. BOIL with VOLUMN sets it to VOLUMN / VMax, e.g. 30 / 100 =
            // 0.3. L with a volume sets 1, and V with a volume sets 0. The BOIL ratio converts
            // both values to the same volume unit first.
            double t_LiquidFraction = 0.5;
            // Single-phase unless the phase is BOIL.
            _HysysCSTReactor.IsSinglePhase = true;
            if (this.OPERATION.PHASE != null)
            {
                if (OPERATION.PHASE.StartsWith("BOIL"))
                {
                    _HysysCSTReactor.IsSinglePhase = false;
                    // VMax starts as 100 M3, so this fallback of twice VESTIMATE, e.g. 5 becoming
                    // 10 in the same unit, applies only when VMax holds null.
                    if (PARAMETER.VESTIMATE != null)
                    {
                        if (this.OPERATION.VMax == null)
                        {
                            this.OPERATION.VMax = new DoubleValue(PARAMETER.VESTIMATE.Unit, PARAMETER.VESTIMATE.Value * 2);
                        }
                    }

                    if(this.OPERATION.VMax != null && OPERATION.VOLUMN != null)
                    {
                        // A VOLUMN of zero or less, or a failed VMax conversion, leaves the
                        // fraction at 0.5.
                        if(OPERATION.VOLUMN.Value > 0)
                        {
                            DoubleValue t_Volumn = UnitConverter.GetHysysValue(UnitClassEnum.Volume, OPERATION.VOLUMN);
                            DoubleValue t_VMax = P2DataMapResult.HYSYSUOMMap.GetConvertedValue(UnitClassEnum.Volume, UnitConverter.GetHysysValue(UnitClassEnum.Volume, OPERATION.VMax), t_Volumn.Unit);
                            if (t_VMax != null)
                            {
                                t_LiquidFraction = t_Volumn.Value / t_VMax.Value;
                            }
                        }
                      
                    }
                    // For BOIL the reactor volume is VMax, not VOLUMN.
                    _HysysCSTReactor.Volumn = UnitConverter.GetHysysValue(UnitClassEnum.Volume, this.OPERATION.VMax);

                }
                else if (OPERATION.PHASE.StartsWith("L"))
                {
                    if (OPERATION.VOLUMN != null)
                    {

                        _HysysCSTReactor.Volumn = UnitConverter.GetHysysValue(UnitClassEnum.Volume, OPERATION.VOLUMN);
                        t_LiquidFraction = 1;
                    }

                }
                else if (OPERATION.PHASE.StartsWith("V"))
                {
                    if (OPERATION.VOLUMN != null)
                    {

                        _HysysCSTReactor.Volumn = UnitConverter.GetHysysValue(UnitClassEnum.Volume, OPERATION.VOLUMN);
                        t_LiquidFraction = 0;
                    }
                }
            }
       
            _HysysCSTReactor.LiquidVolumnPercent1 = t_LiquidFraction;

            //Create Heater Object
            if (OPERATION.ISOTHERMAL)
            {
                if (this.OPERATION.TEMPERATURE != null)
                {
                    CreateHYSYSHeater();
                    _HysysCSTReactor.OutletStreamTemperature = UnitConverter.GetHysysValue(UnitClassEnum.Temperature, OPERATION.TEMPERATURE);
                }
                else
                {
                    try
                    {
                        string t_Warning = string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "ISOTHERMAL");
                        // Without TEMPERATURE and with exactly one inlet, the temperature of the
                        // matching stream in the global stream list becomes the outlet
                        // temperature; if several match, the last one with a temperature wins.
                        if (_HysysCSTReactor.InletStreams != null && _HysysCSTReactor.InletStreams.Count == 1)
                        {
                            IList<P2Stream.BaseStream> t_Stream = (P2BaseObject.g_Map[Categories.Stream] as P2Stream).Streams;
                            if (t_Stream != null)
                            {
                                foreach (P2Stream.BaseStream item in t_Stream)
                                {
                                    if (item.Stream == _HysysCSTReactor.InletStreams[0])
                                    {
                                        if (item.Temp != null)
                                        {
                                            _HysysCSTReactor.OutletStreamTemperature = UnitConverter.GetHysysValue(UnitClassEnum.Temperature, item.Temp);
                                        }

                                    }
                                }
                            }
                        }

                        // The note is added only when no temperature was found.
                        if (_HysysCSTReactor.OutletStreamTemperature == null)
                        {
                            _HysysCSTReactor.ConvertNotes.Add(t_Warning);
                        }
                    }
                    catch
                    {

                    }
                }

            }
            else if (OPERATION.ADIABATIC)
            {
                _HysysCSTReactor.Duty = UnitConverter.GetHysysValue(UnitClassEnum.HeatFlow, OPERATION.DUTY);
            }

        }

        private void CreateHYSYSHeater()
        {

            HYSYSHeatExchanger t_Heater = new HYSYSHeatExchanger();
            t_Heater.UID = NameHelper.CreateName(false);

            // The heater is placed into the reactor's first inlet stream and is given a generated
            // UID.
            HYSYSObjectHelper.InsertObjectInStream(_HysysCSTReactor, _HysysCSTReactor.InletStreams[0], true, t_Heater);

            if (t_Heater != null)
            {
                // The heater's cold-side outlet temperature is set from the reactor TEMPERATURE
                // before LoadStreams runs.
                t_Heater.ExchangerType = HysysHeatExchangerType.OtherSide;
                if (this.OPERATION.TEMPERATURE != null)
                {
                    t_Heater.ColdSideOutletTemperature = UnitConverter.GetHysysValue(UnitClassEnum.Temperature, this.OPERATION.TEMPERATURE);
                }
                t_Heater.LoadStreams();

                if (!string.IsNullOrEmpty(METHOD))
                {
                    t_Heater.FluidPackage = METHOD;
                }

                this._ObjectCollection.Add(t_Heater);
                t_Heater.SetCreateStreams(_ObjectCollection);
            }
        }

        /// <summary>
        /// Only POWERLAW kinetics is treated as converted, and that is also the Rxcalc default, so
        /// a note appears only for another parsed value.
        /// </summary>
        private void ConvertRXCALC()
        {
            if (this.RXCALC == null)
                return;

            if (this.RXCALC.KINETICS.Value != "POWERLAW")
            {
                string t_Warning = string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "KINETICS");
                _HysysCSTReactor.ConvertNotes.Add(t_Warning);
            }
        }

        /// <summary>
        /// Only adds notes for keywords that have no HYSYS counterpart; it changes no reactor
        /// values.
        /// </summary>
        private void ConvertOtherKeyWords()
        {

            //Convert Parameter
            if (PARAMETER != null)
            {
                string t_Warning = string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "BTRIAL");
                _HysysCSTReactor.ConvertNotes.Add(t_Warning);
                t_Warning = string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "DERIV");
                _HysysCSTReactor.ConvertNotes.Add(t_Warning);

                DoubleValue t_Value = UnitConverter.GetHysysValue(UnitClassEnum.Volume, PARAMETER.VESTIMATE);
                if (t_Value != null)
                {
                    t_Warning = string.Format(" PARAMETER VESTIMATE={0} {1} {2}", t_Value.Value, t_Value.Unit, P2Globalization.GetString("WasNotConverted"));
                    _HysysCSTReactor.ConvertNotes.Add(t_Warning);
                }

                t_Value = UnitConverter.GetHysysValue(UnitClassEnum.Temperature, PARAMETER.TESTIMATE);
                if (t_Value != null)
                {
                    t_Warning = string.Format(" PARAMETER TESTIMATE={0} {1}  {2}", t_Value.Value, t_Value.Unit, P2Globalization.GetString("WasNotConverted"));
                    _HysysCSTReactor.ConvertNotes.Add(t_Warning);
                }
            }


            //Convert NONVOLATILE
            if (NONVOLATILE != null)
            {
                // The unit is read from the first entry only, with "(M) " used when it is empty.
                // Values follow as key,value/ pairs, e.g. entries 1→2.5 and 3→1.0 give " 1,2.5/
                // 3,1/".
                if (NONVOLATILE.CHARGE != null && NONVOLATILE.CHARGE.Count > 0)
                {
                    string t_Note = "";
                    string t_values = "";
                    t_Note = string.Format("NONVOLATILE CHARGE");
                    foreach (var item in NONVOLATILE.CHARGE)
                    {
                        if (string.IsNullOrEmpty(item.Value.Unit))
                        {
                            t_Note += "(M) ";
                            break;
                        }
                        t_Note += item.Value.Unit;
                        break;
                    }
                    foreach (var item in NONVOLATILE.CHARGE)
                    {
                        t_values += string.Format(" {0},{1}/", item.Key, item.Value.Value);
                    }
                    t_Note = string.Format("{0} {1} " + P2Globalization.GetString("WasNotConverted"), t_Note, t_values);
                    _HysysCSTReactor.ConvertNotes.Add(t_Note);
                }

                // Same format as CHARGE, without the leading space per pair, e.g. "1,2.5/3,1/".
                if (NONVOLATILE.FRACTION != null && NONVOLATILE.FRACTION.Count > 0)
                {
                    string t_Note = "";
                    string t_values = "";
                    t_Note = string.Format("NONVOLATILE FRACTION");
                    foreach (var item in NONVOLATILE.FRACTION)
                    {
                        if (string.IsNullOrEmpty(item.Value.Unit))
                        {
                            t_Note += "(M) ";
                            break;
                        }
                        t_Note += item.Value.Unit;
                        break;
                    }
                    foreach (var item in NONVOLATILE.FRACTION)
                    {
                        t_values += string.Format("{0},{1}/", item.Key, item.Value.Value);
                    }
                    t_Note = string.Format("{0} {1} " + P2Globalization.GetString("WasNotConverted"), t_Note, t_values);
                    _HysysCSTReactor.ConvertNotes.Add(t_Note);
                }


            }

            //Convert FESTIMATE
            if (FESTIMATE != null && FESTIMATE.Count > 0)
            {
                string t_Note = "";
                string t_values = "";
                t_Note = string.Format("FESTIMATE ");

                foreach (var item in FESTIMATE)
                {
                    t_values += string.Format("{0},{1}/", item.Key, item.Value);
                }
                t_Note = string.Format("{0} {1} " + P2Globalization.GetString("WasNotConverted"), t_Note, t_values);
                _HysysCSTReactor.ConvertNotes.Add(t_Note);
            }

            //Convert TOLERANCE
            if (TOLERANCE != null)
            {
                DoubleValue t_Value = UnitConverter.GetHysysValue(UnitClassEnum.Temperature, TOLERANCE.TEMP);
                string t_Note = string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "TOLERANCE TEMP");
                _HysysCSTReactor.ConvertNotes.Add(t_Note);
            }

        }

        #region Nested Types

        /// <summary>
        /// Values from the OPERATION line. The defaults are PHASE L, ISOTHERMAL true, VMax 100 M3,
        /// TMax 3000 K, TMin 1 K, and DP and DUTY 0 with an empty unit; VOLUMN, PRESSURE and
        /// TEMPERATURE stay null until parsed.
        /// </summary>
        public class Operation
        {

            #region Private Fields
            private string _PHASE = "L";
            private bool _ISOTHERMAL = true;
            private DoubleValue _VMax = new DoubleValue("M3", 100);
            private DoubleValue _TMax = new DoubleValue("K", 3000);
            private DoubleValue _TMin = new DoubleValue("K", 1);
            private DoubleValue _DP = new DoubleValue("", 0);
            private DoubleValue _DUTY = new DoubleValue("", 0);
            #endregion Private Fields

            #region Public Properties
            public DoubleValue VOLUMN { get; set; }

            public string PHASE
            {
                get { return _PHASE; }
                set { _PHASE = value; }
            }
            /// <summary>
            /// DoubleValue
            /// </summary>
            public DoubleValue PRESSURE { get; set; }

            /// <summary>
            /// //Thamal/ADIABATIC
            /// </summary>
            public bool ISOTHERMAL
            {
                get { return _ISOTHERMAL; }
                set { _ISOTHERMAL = value; }
            }

            public DoubleValue TEMPERATURE { get; set; }

            public bool ADIABATIC { get; set; }

            public DoubleValue VMax
            {
                get { return _VMax; }
                set { _VMax = value; }
            }

            public DoubleValue TMax
            {
                get { return _TMax; }
                set { _TMax = value; }
            }

            public DoubleValue TMin
            {
                get { return _TMin; }
                set { _TMin = value; }
            }
            /// <summary>
            /// DP
            /// </summary>
            public DoubleValue DP
            {
                get { return _DP; }
                set { _DP = value; }
            }

            /// <summary>
            /// DUTY
            /// </summary>
            public DoubleValue DUTY
            {
                get { return _DUTY; }
                set { _DUTY = value; }
            }

            #endregion Public Properties

            public Operation() { }

            /// <summary>
            /// GetPropertySplit cuts the line at the listed keywords, and each piece is matched by
            /// StartsWith in the order below, so the first matching prefix wins. Most keys are
            /// taken only when the piece contains '='; VOLUMN, PRESSURE and TEMPERATURE are parsed
            /// without that check.
            /// </summary>
            public Operation(P2BaseObject obj)
            {
                if (string.IsNullOrEmpty(obj.Name))
                    return;

                string t_Value = ParseUtilty.RemoveHead(obj.Name.ToUpper(), ' ').Trim();
                List<PropertyPair> t_Pair = ParseUtilty.GetPropertySplit(new List<string>()
                { 
                    CUnitOperation.VOLUMN,
                    CUnitOperation.VMax,
                    CUnitOperation.TMax,
                    CUnitOperation.TMin,
                    CUnitOperation.PHASE,
                    CUnitOperation.DLTAPRESSURE,
                    CUnitOperation.PRESSURE,
                    CUnitOperation.ISOTHERMAL,
                    CUnitOperation.THERMAL,
                    CUnitOperation.TEMPERATURE,
                    CUnitOperation.ADIABATIC,
                    CUnitOperation.DUTY
                }, t_Value.ToUpper());

                List<string> t_Content = new List<string>();
                foreach (var item in t_Pair)
                {
                    t_Content.Add(item.Content);
                }
                string[] t_Values = t_Content.ToArray();
                if (t_Values == null || t_Values.Length == 0)
                    return;

                for (int i = 0; i < t_Values.Length; i++)
                {
                    try
                    {
                        if (t_Values[i].StartsWith(CUnitOperation.VOLUMN))
                        {
                            VOLUMN = ParseUtilty.GetDoubleValue(t_Values[i]);
                            continue;

                        }
                        if (t_Values[i].StartsWith(CUnitOperation.VMax))
                        {
                            if (t_Values[i].Contains('='))
                            {
                                VMax = ParseUtilty.GetDoubleValue(t_Values[i]);
                            }

                            continue;
                        }

                        if (t_Values[i].StartsWith(CUnitOperation.TMax))
                        {
                            if (t_Values[i].Contains('='))
                            {
                                TMax = ParseUtilty.GetDoubleValue(t_Values[i]);
                            }
                            continue;
                        }

                        if (t_Values[i].StartsWith(CUnitOperation.TMin))
                        {
                            if (t_Values[i].Contains('='))
                            {
                                TMin = ParseUtilty.GetDoubleValue(t_Values[i]);
                            }
                            continue;
                        }
                        if (t_Values[i].StartsWith(CUnitOperation.PHASE))
                        {
                            if (t_Values[i].Contains('='))
                            {
                                PHASE = ParseUtilty.GetStringValue(t_Values[i]).Trim();
                            }
                            continue;
                        }

                        if (t_Values[i].StartsWith(CUnitOperation.DLTAPRESSURE))
                        {
                            if (t_Values[i].Contains('='))
                            {
                                DP = ParseUtilty.GetDoubleValue(t_Values[i]);
                            }
                            continue;
                        }

                        if (t_Values[i].StartsWith(CUnitOperation.PRESSURE))
                        {
                            PRESSURE = ParseUtilty.GetDoubleValue(t_Values[i]);
                            continue;
                        }

                        // Sets ISOTHERMAL without clearing ADIABATIC; when both appear, the later
                        // piece decides ISOTHERMAL, and ConvertOperation tests ISOTHERMAL first.
                        if (t_Values[i].StartsWith(CUnitOperation.THERMAL))
                        {
                            ISOTHERMAL = true;
                            continue;
                        }

                        if (t_Values[i].StartsWith(CUnitOperation.TEMPERATURE))
                        {
                            TEMPERATURE = ParseUtilty.GetDoubleValue(t_Values[i]);
                            continue;
                        }

                        if (t_Values[i].StartsWith(CUnitOperation.ADIABATIC))
                        {
                            ISOTHERMAL = false;
                            ADIABATIC = true;
                            continue;
                        }

                        if (t_Values[i].StartsWith(CUnitOperation.DUTY))
                        {
                            if (t_Values[i].Contains('='))
                            {
                                DUTY = ParseUtilty.GetDoubleValue(t_Values[i]);
                            }
                            continue;
                        }
                    }
                    catch (Exception)
                    {
                        // Failures set the shared static flag rather than the reactor's
                        // bParsingError, and the remaining pieces are still parsed.
                        _isParsError = true;
                    }
                }
            }

        }

        /// <summary>
        /// One REACTION entry. PEXP 1, ACTIVATION 0 and TEXPONENT 0 are the defaults that
        /// ConvertSetAndReactions treats as not given, and COMPONENT 0 likewise means unset.
        /// </summary>
        public class Reaction
        {
            #region Private Fields
            private DoubleValue _PEXP = new DoubleValue(string.Empty, 1);
            private DoubleValue _ACTIVATION = new DoubleValue(string.Empty, 0);
            private DoubleValue _TEXPONENT = new DoubleValue(string.Empty, 0);
            #endregion Private Fields

            #region Public Properties
            public string RXID { get; set; }

            public int COMPONENT { get; set; }

            /// <summary>
            /// PEXP
            /// </summary>
            public DoubleValue PEXP
            {
                get { return _PEXP; }
                set { _PEXP = value; }
            }

            /// <summary>
            /// ACTIVATION
            /// </summary>
            public DoubleValue ACTIVATION
            {
                get { return _ACTIVATION; }
                set { _ACTIVATION = value; }
            }
            /// <summary>
            /// TEXPONENT
            /// </summary>
            public DoubleValue TEXPONENT
            {
                get { return _TEXPONENT; }
                set { _TEXPONENT = value; }
            }

            public string KPHASE { get; set; }

            public Dictionary<int, double> KORDER { get; set; }

            #endregion Public Properties

            public Reaction() { }

            /// <summary>
            /// Parses the KINETICS line; COMPONENT goes through int.Parse, so non-integer text
            /// throws, sets the flag and leaves 0.
            /// </summary>
            public void SetKinetic(string sSource)
            {
                if (string.IsNullOrEmpty(sSource))
                    return;

                sSource = ParseUtilty.RemoveHead(sSource, ' ');
                List<PropertyPair> t_Pair = ParseUtilty.GetPropertySplit(new List<string>()
                { 
                    CUnitOperation.COMPONENT,
                    CUnitOperation.PEXP,
                    CUnitOperation.ACTIVATION,
                    CUnitOperation.TEXPONENT
                }, sSource.ToUpper());

                List<string> t_Content = new List<string>();
                foreach (var item in t_Pair)
                {
                    t_Content.Add(item.Content);
                }
                string[] t_Values = t_Content.ToArray();
                if (t_Values == null || t_Values.Length == 0)
                    return;

                for (int i = 0; i < t_Values.Length; i++)
                {
                    try
                    {
                        if (t_Values[i].StartsWith(CUnitOperation.COMPONENT))
                        {
                            COMPONENT = int.Parse(ParseUtilty.GetStringValue(t_Values[i]).Trim());
                            continue;
                        }

                        if (t_Values[i].StartsWith(CUnitOperation.PEXP))
                        {
                            if (t_Values[i].Contains('='))
                            {
                                PEXP = ParseUtilty.GetDoubleValue(t_Values[i]);
                            }
                            continue;
                        }

                        if (t_Values[i].StartsWith(CUnitOperation.ACTIVATION))
                        {
                            if (t_Values[i].Contains('='))
                            {
                                ACTIVATION = ParseUtilty.GetDoubleValue(t_Values[i]);
                            }
                            continue;
                        }

                        if (t_Values[i].StartsWith(CUnitOperation.TEXPONENT))
                        {
                            if (t_Values[i].Contains('='))
                            {
                                TEXPONENT = ParseUtilty.GetDoubleValue(t_Values[i]);

                            }
                            continue;
                        }


                    }
                    catch (Exception)
                    {
                        _isParsError = true;
                    }
                }
            }

            /// <summary>
            /// Example: the remainder "1,1.5/2 2" is cut at the slash into "1,1.5" and "2 2",
            /// giving {1: 1.5, 2: 2}. Pieces without exactly two tokens are skipped silently, and a
            /// repeated component number throws on Add, sets the flag and keeps the first value.
            /// Further KORDER lines add to the same dictionary.
            /// </summary>
            public void SetKorder(string sSource)
            {
                if (string.IsNullOrEmpty(sSource))
                    return;

                sSource = ParseUtilty.RemoveHead(sSource, ' ');
                string[] t_Values = ParseUtilty.CutBySlash(sSource);
                if (t_Values == null || t_Values.Length == 0)
                    return;

                for (int i = 0; i < t_Values.Length; i++)
                {
                    try
                    {
                        string[] o_strCS = ParseUtilty.CutBySpaceOrComma(t_Values[i]);
                        if (o_strCS != null && o_strCS.Length == 2)
                        {
                            if (KORDER == null)
                            {
                                KORDER = new Dictionary<int, double>();
                            }

                            KORDER.Add(int.Parse(o_strCS[0]), double.Parse(o_strCS[1]));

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
        /// Component-number dictionaries for CHARGE and FRACTION; each stays null when absent, and
        /// a repeated piece replaces the earlier dictionary. Conversion only reports them.
        /// </summary>
        public class Nonvolatile
        {
            public Dictionary<int, DoubleValue> CHARGE { get; set; }

            public Dictionary<int, DoubleValue> FRACTION { get; set; }

            public Nonvolatile(P2BaseObject obj)
            {
                if (string.IsNullOrEmpty(obj.Name))
                    return;

                string t_Value = ParseUtilty.RemoveHead(obj.Name.ToUpper(), ' ').Trim();
                List<PropertyPair> t_Pair = ParseUtilty.GetPropertySplit(new List<string>()
                { 
                    CUnitOperation.CHARGE,
                    CUnitOperation.FRACTION
                }, t_Value.ToUpper());

                List<string> t_Content = new List<string>();
                foreach (var item in t_Pair)
                {
                    t_Content.Add(item.Content);
                }
                string[] t_Values = t_Content.ToArray();
                if (t_Values == null || t_Values.Length == 0)
                    return;

                for (int i = 0; i < t_Values.Length; i++)
                {
                    try
                    {
                        if (t_Values[i].StartsWith(CUnitOperation.CHARGE))
                        {
                            CHARGE = ParseUtilty.GetDoubleValueDic(t_Values[i]);
                            continue;
                        }

                        if (t_Values[i].StartsWith(CUnitOperation.FRACTION))
                        {
                            FRACTION = ParseUtilty.GetDoubleValueDic(t_Values[i]);
                            continue;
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
        /// BTRIAL defaults to 3 and DERIV to 0.01, and both are only reported. VESTIMATE serves as
        /// the BOIL VMax fallback and is reported, and TESTIMATE is only reported.
        /// </summary>
        public class Parameter
        {
            #region Private Fields
            private double _BTRIAL = 3;
            private double _DERIV = 0.01;
            #endregion Private Fields

            #region Public Properties
            /// <summary>
            /// 默认值
            /// </summary>
            public double BTRIAL
            {
                get { return _BTRIAL; }
                set { _BTRIAL = value; }
            }

            /// <summary>
            /// 默认值
            /// </summary>
            public double DERIV
            {
                get { return _DERIV; }
                set { _DERIV = value; }
            }

            public DoubleValue VESTIMATE { get; set; }

            public DoubleValue TESTIMATE { get; set; }

            #endregion Public Properties

            public Parameter() { }

            public Parameter(P2BaseObject obj)
            {
                if (string.IsNullOrEmpty(obj.Name))
                    return;

                string t_Value = ParseUtilty.RemoveHead(obj.Name.ToUpper(), ' ').Trim();
                List<PropertyPair> t_Pair = ParseUtilty.GetPropertySplit(new List<string>()
                { 
                    CUnitOperation.BTRIAL,
                    CUnitOperation.DERIV,
                    CUnitOperation.VESTIMATE,
                    CUnitOperation.TESTIMATE
                }, t_Value.ToUpper());

                List<string> t_Content = new List<string>();
                foreach (var item in t_Pair)
                {
                    t_Content.Add(item.Content);
                }
                string[] t_Values = t_Content.ToArray();
                if (t_Values == null || t_Values.Length == 0)
                    return;

                for (int i = 0; i < t_Values.Length; i++)
                {
                    try
                    {
                        if (t_Values[i].StartsWith(CUnitOperation.BTRIAL))
                        {
                            if (t_Values[i].Contains('='))
                            {
                                BTRIAL = double.Parse(ParseUtilty.GetStringValue(t_Values[i]).Trim());
                            }
                            continue;
                        }

                        if (t_Values[i].StartsWith(CUnitOperation.DERIV))
                        {
                            if (t_Values[i].Contains('='))
                            {
                                DERIV = double.Parse(ParseUtilty.GetStringValue(t_Values[i]).Trim());
                            }
                            continue;
                        }

                        if (t_Values[i].StartsWith(CUnitOperation.VESTIMATE))
                        {
                            VESTIMATE = ParseUtilty.GetDoubleValue(t_Values[i]);
                            continue;
                        }

                        if (t_Values[i].StartsWith(CUnitOperation.TESTIMATE))
                        {
                            TESTIMATE = ParseUtilty.GetDoubleValue(t_Values[i]);
                            continue;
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
        /// TEMP defaults to 0.1 F, COMP to 0.00001 and ENTH to 0.0001. COMP is read from the
        /// COMPONENT piece and TEMP from the TEMPERATURE piece.
        /// </summary>
        public class Tolerance
        {
            #region Private Fields
            private DoubleValue _TEMP = new DoubleValue("F", 0.1);
            private double _COMP = 0.00001;
            private double _ENTH = 0.0001;
            #endregion Private Fields

            #region Public Properties
            public DoubleValue TEMP
            {
                get { return _TEMP; }
                set { _TEMP = value; }
            }

            public double COMP
            {
                get { return _COMP; }
                set { _COMP = value; }
            }

            public double ENTH
            {
                get { return _ENTH; }
                set { _ENTH = value; }
            }
            #endregion Public Properties

            public Tolerance() { }

            public Tolerance(P2BaseObject obj)
            {
                if (string.IsNullOrEmpty(obj.Name))
                    return;

                string t_Value = ParseUtilty.RemoveHead(obj.Name.ToUpper(), ' ').Trim();
                List<PropertyPair> t_Pair = ParseUtilty.GetPropertySplit(new List<string>()
                { 
                    CUnitOperation.TEMPERATURE,
                    CUnitOperation.COMPONENT,
                    CUnitOperation.ENTH
                }, t_Value.ToUpper());

                List<string> t_Content = new List<string>();
                foreach (var item in t_Pair)
                {
                    t_Content.Add(item.Content);
                }
                string[] t_Values = t_Content.ToArray();
                if (t_Values == null || t_Values.Length == 0)
                    return;

                for (int i = 0; i < t_Values.Length; i++)
                {
                    try
                    {
                        if (t_Values[i].StartsWith(CUnitOperation.TEMPERATURE))
                        {
                            if (t_Values[i].Contains('='))
                            {
                                TEMP = ParseUtilty.GetDoubleValue(t_Values[i]);
                            }
                            continue;
                        }

                        if (t_Values[i].StartsWith(CUnitOperation.COMPONENT))
                        {
                            if (t_Values[i].Contains('='))
                            {
                                COMP = double.Parse(ParseUtilty.GetStringValue(t_Values[i]).Trim());
                            }
                            continue;
                        }

                        if (t_Values[i].StartsWith(CUnitOperation.ENTH))
                        {
                            if (t_Values[i].Contains('='))
                            {
                                ENTH = double.Parse(ParseUtilty.GetStringValue(t_Values[i]).Trim());
                            }
                            continue;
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
        /// Activity bases for vapour and liquid start at the RXBasis default and KINETICS starts at
        /// POWERLAW. The basis text is upper-cased before Enum.Parse, which is case-sensitive, so
        /// text that matches no member exactly throws, sets the flag and keeps the previous basis.
        /// </summary>
        public class Rxcalc
        {
            #region Private Fields
            private RXBasis _ActivityBasisVapor;
            private RXBasis _ActivityBasisLiquid;
            private QualifierValue _KINETICS = new QualifierValue("", "POWERLAW");
            #endregion Private Fields

            #region Public Properties
            public RXBasis ActivityBasisVapor
            {
                get { return _ActivityBasisVapor; }
                set { _ActivityBasisVapor = value; }
            }

            public RXBasis ActivityBasisLiquid
            {
                get { return _ActivityBasisLiquid; }
                set { _ActivityBasisLiquid = value; }
            }

            public QualifierValue KINETICS
            {
                get { return _KINETICS; }
                set { _KINETICS = value; }
            }

            #endregion Public Properties

            public Rxcalc() { }

            public Rxcalc(P2BaseObject obj)
            {
                if (string.IsNullOrEmpty(obj.Name))
                    return;

                string t_Value = ParseUtilty.RemoveHead(obj.Name.ToUpper(), ' ').Trim();

                List<PropertyPair> t_Pair = ParseUtilty.GetPropertySplit(new List<string>()
                { 
                    CUnitOperation.VAPOR,
                    CUnitOperation.LIQUID,
                    CUnitOperation.KINETICS
                }, t_Value.ToUpper());

                List<string> t_Content = new List<string>();
                foreach (var item in t_Pair)
                {
                    t_Content.Add(item.Content);
                }
                string[] t_Values = t_Content.ToArray();
                if (t_Values == null || t_Values.Length == 0)
                    return;

                for (int i = 0; i < t_Values.Length; i++)
                {
                    try
                    {
                        if (t_Values[i].StartsWith(CUnitOperation.VAPOR))
                        {
                            this.ActivityBasisVapor = (RXBasis)Enum.Parse(typeof(RXBasis), ParseUtilty.GetStringValue(t_Values[i]).Trim());
                            continue;
                        }

                        if (t_Values[i].StartsWith(CUnitOperation.LIQUID))
                        {
                            this.ActivityBasisLiquid = (RXBasis)Enum.Parse(typeof(RXBasis), ParseUtilty.GetStringValue(t_Values[i]).Trim());

                            continue;
                        }

                        if (t_Values[i].StartsWith(CUnitOperation.KINETICS))
                        {
                            this.KINETICS = ParseUtilty.GetQualifierValue(t_Values[i]);

                            continue;
                        }
                    }
                    catch (Exception)
                    {
                        _isParsError = true;
                    }
                }
            }
        }

        #endregion Nested Types
    }
}
