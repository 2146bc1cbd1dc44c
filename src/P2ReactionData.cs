/*
 * Builds an in-memory model of reaction sets from a tree of parsed profile nodes, then turns
 * single reactions into simulator reaction objects. The constructor walks the tree once. Each
 * child of the given node becomes a P2ReactionSet and each grandchild a P2Reaction. Each node
 * below a reaction is matched by keyword prefix and parsed into stoichiometry, heat, kinetic,
 * phase, basis, order, equilibrium or exponent data held in the nested classes. The finished
 * object is registered in g_Map under Key. The Create...RX methods each read one P2Reaction: they
 * call ConvertBasicRXInfo for the ID and name-keyed stoichiometry, then fill the fields their
 * reaction type uses.
 */
#region Using Directives
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Common;
using HYSYSObjects;
#endregion

namespace P2Objects
{
    #region P2ReactionData Class
    /// <summary>
    /// A class for reading reaction data from profile-2 and convert these data to HYSYS data
    /// </summary>
    public class P2ReactionData:P2BaseObject
    {
        #region Public member

        /// <summary>
        /// A list to hold all the P2ReactionSet objects
        /// </summary>
        public List<P2ReactionSet> P2ReactionSets;
        /// <summary>
        /// Key of the reaction data in the global map
        /// </summary>
        public const string Key = "ReactionData";
        /// <summary>
        /// The P2ReactionSet objects by their ID
        /// </summary>
        public IDictionary<string, P2ReactionSet> P2RXSetsDic;

        #endregion

        #region public method

        /// <summary>
        /// Parses the reaction tree under obj and registers the result in g_Map under Key. An
        /// exception from SetValue is caught and logged rather than passed on, so sets and
        /// reactions read before the failure stay in P2ReactionSets.
        /// </summary>
        public P2ReactionData(P2BaseObject obj)
        {
            try
            {
                // Created before parsing so the list exists, possibly partly filled, even when
                // SetValue throws.
                P2ReactionSets = new List<P2ReactionSet>();

                SetValue(obj);
            }
            catch (Exception)
            {
                DebugPrint.OutputDebugString(DebugLevel.All, 
                    WarningLevel.ProgramerAssert, 
                    string.Format(P2Globalization.GetString("ParseReactionData")));
            }
            // Runs after the catch, so the object is registered even when parsing stopped part
            // way.
            g_Map.Add(Key, this);
        }

        #endregion

        #region private method
        /// <summary>
        /// Read the reaction sets and their reactions from the child objects.
        /// </summary>
        /// <param name="obj"></param>
        private void  SetValue(P2BaseObject obj)
        {
            // Reads three levels: set headers, reaction headers inside each set, and detail lines
            // inside each reaction. A null Children at any level skips that level, and the set
            // dictionary at the end is still built.
            if (obj.Children != null)
            {
                // Shared by both header loops. It holds the header text after its leading keyword
                // is removed, which SetHeadData then splits into its ID and NAME entries.
                string sHeadContent = string.Empty;
                foreach (P2BaseObject curRXset in obj.Children)
                {
                    #region Read 'RXsSet' ProfileObject
                    //Read 'RXsSet' ProfileObject
                    sHeadContent = ParseUtilty.RemoveHead(curRXset.Name, ' ');
                    // The set's ID and NAME come from SetHeadData, and an entry it does not find
                    // stays null.
                    P2ReactionSet tmpSet = new P2ReactionSet();
                    tmpSet.ID = SetHeadData(sHeadContent)[0];
                    tmpSet.NAME = SetHeadData(sHeadContent)[1];
                    // The set is added before its reactions are read, so a set whose reactions all
                    // fail is still kept, with those reactions in its list.
                    P2ReactionSets.Add(tmpSet);

                    // Keyed by reaction ID. A reaction is added only after all of its detail lines
                    // parse without an exception.
                    tmpSet.P2RXsDic = new Dictionary<string, P2Reaction>();
                    #endregion

                    #region Read 'RX' ProfileObject
                    if (curRXset.Children != null)
                    {
                        foreach (P2BaseObject curRX in curRXset.Children)
                        {
                            // Each reaction has its own try. A bad detail line drops just that
                            // reaction from P2RXsDic, and parsing moves on to the next reaction in
                            // the set.
                            try
                            {
                                //Read 'RX' ProfileObject
                                sHeadContent = ParseUtilty.RemoveHead(curRX.Name, ' ');
                                P2Reaction tmpRX = new P2Reaction();
                                tmpRX.ID = SetHeadData(sHeadContent)[0];
                                tmpRX.NAME = SetHeadData(sHeadContent)[1];
                                // Added to the list before the details are read. A reaction whose
                                // details throw therefore remains in P2Reactions, with whatever
                                // fields were set, while P2RXsDic leaves it out.
                                tmpSet.P2Reactions.Add(tmpRX);

                                #region Read Details of RX
                                if (curRX.Children != null)
                                {
                                    string strLine = string.Empty;
                                    // Each detail line's upper-cased start is tested against the
                                    // keyword constants in the order of the branches below. The
                                    // first match wins, so order matters if one keyword starts
                                    // with another, and a line matching none is ignored.
                                    foreach (P2BaseObject curData in curRX.Children)
                                    {
                                        // The text after the keyword is cut at slashes into one
                                        // piece per component, and each piece is read as a
                                        // component ID, then a coefficient. For example, a piece
                                        // "2 -1.5" gives ID 2 and coefficient -1.5. Both the
                                        // ID-keyed and the name-keyed dictionaries are filled from
                                        // it.
                                        if (curData.Name.ToUpper().StartsWith(CReactionData.STOICHIOMETRY))
                                        {
                                            strLine = ParseUtilty.RemoveHead(curData.Name, ' ');
                                            string[] strArrStoi = ParseUtilty.CutBySlash(strLine);
                                            for (int i = 0; i < strArrStoi.Length; i++)
                                            {
                                                Int16 int_CID = Convert.ToInt16(ParseUtilty.CutBySpaceOrComma(strArrStoi[i])[0]);
                                                double value = Convert.ToDouble(ParseUtilty.CutBySpaceOrComma(strArrStoi[i])[1]);
                                                string componetName = P2Component.GetHYSYSCompName(int_CID);
                                                // A repeated component ID makes this Add throw,
                                                // which ends the reaction in the catch below.
                                                tmpRX.STOICHIOMETRY.Add(int_CID, value);
                                                // An ID with no simulator name is kept only in
                                                // STOICHIOMETRY, so ConvertBasicRXInfo, which passes
                                                // on the name-keyed dictionary, leaves it out. The
                                                // warning is shown only when the application name is
                                                // HYSYS, compared without case and after trimming.
                                                if (componetName == null || componetName == string.Empty)
                                                {
                                                    string errMsg = string.Format(P2Globalization.GetString(@"ReactantNotFound"), tmpSet.ID, tmpRX.ID, int_CID);
                                                    if (string.Compare(ApplicationName.appName.Trim(), "HYSYS", true) == 0)
                                                    {
                                                        DebugPrint.OutputDebugString(DebugLevel.All, WarningLevel.Warning, errMsg);
                                                    }
                                                }
                                                else if (!tmpRX.STOI_HYSYSName.Keys.Contains(componetName))
                                                {
                                                    tmpRX.STOI_HYSYSName.Add(componetName, value);
                                                }
                                                else
                                                {
                                                    // A second ID that maps to a name already present is
                                                    // stored under that name with "1" appended. For
                                                    // example, IDs 3 and 7 both named Water give the
                                                    // keys Water and Water1. A third such ID would make
                                                    // this Add throw.
                                                    tmpRX.STOI_HYSYSName.Add(componetName + "1", value);
                                                    string errMsg = string.Format(P2Globalization.GetString(@"ReactantDuplicate"), tmpSet.ID, tmpRX.ID, componetName);
                                                    if (string.Compare(ApplicationName.appName.Trim(), "HYSYS", true) == 0)
                                                    {
                                                        DebugPrint.OutputDebugString(DebugLevel.All, WarningLevel.Warning, errMsg);
                                                    }
                                                }
                                            }
                                        }

                                        else if (curData.Name.ToUpper().StartsWith(CReactionData.HORX))
                                        {
                                            // HORX line: the text is upper-cased and split into
                                            // property pairs at the HEAT, REFCOMP, REFTEMP and
                                            // REFPHASE keywords. Because of the upper-casing, a
                                            // REFPHASE value is stored in upper case.
                                            tmpRX.HORX = new HORX();
                                            strLine = ParseUtilty.RemoveHead(curData.Name, ' ');
                                            List<PropertyPair> ppl;
                                            ppl = ParseUtilty.GetPropertySplit(new List<string>() { CReactionData.HEAT, CReactionData.REFCOMP, CReactionData.REFTEMP, CReactionData.REFPHASE }, strLine.ToUpper());

                                            // Only the Content of each pair is kept, and the
                                            // branches below find the keyword again by prefix.
                                            List<string> strArrHORX = new List<string>();
                                            foreach (PropertyPair pp in ppl)
                                            {
                                                strArrHORX.Add(pp.Content);
                                            }

                                            string[] strArrTmp = strArrHORX.ToArray();

                                            for (int i = 0; i < strArrTmp.Length; i++)
                                            {
                                                if (strArrTmp[i].ToUpper().StartsWith(CReactionData.HEAT))
                                                {
                                                    tmpRX.HORX.HEAT = ParseUtilty.GetDoubleValue(strArrTmp[i]);
                                                }
                                                else if (strArrTmp[i].ToUpper().StartsWith(CReactionData.REFCOMP))
                                                {
                                                    // REFCOMP goes through Convert.ToInt16, so a value
                                                    // outside the Int16 range throws even though the
                                                    // property is Int32.
                                                    tmpRX.HORX.REFCOMP = Convert.ToInt16(ParseUtilty.GetStringValue(strArrTmp[i]));
                                                }
                                                else if (strArrTmp[i].ToUpper().StartsWith(CReactionData.REFTEMP))
                                                {
                                                    tmpRX.HORX.REFTEMP = ParseUtilty.GetDoubleValue(strArrTmp[i]);
                                                }
                                                else if (strArrTmp[i].ToUpper().StartsWith(CReactionData.REFPHASE))
                                                {
                                                    tmpRX.HORX.REFPHASE = ParseUtilty.GetStringValue(strArrTmp[i]);
                                                }
                                            }
                                        }
                                        else if (curData.Name.ToUpper().StartsWith(CReactionData.KINETIC))
                                        {
                                            // KINETIC line: split at the PEXP, ACTIVATION and
                                            // TEXPONENT keywords in the same way as HORX. A
                                            // keyword that is not present keeps the KINETIC
                                            // default for its value.
                                            tmpRX.KINETIC = new KINETIC();
                                            strLine = ParseUtilty.RemoveHead(curData.Name, ' ');

                                            List<PropertyPair> ppl;
                                            ppl = ParseUtilty.GetPropertySplit(new List<string>() { CReactionData.PEXP, CReactionData.ACTIVATION, CReactionData.TEXPONENT }, strLine.ToUpper());

                                            List<string> strArrHORX = new List<string>();
                                            foreach (PropertyPair pp in ppl)
                                            {
                                                strArrHORX.Add(pp.Content);
                                            }

                                            string[] strArrTmp = strArrHORX.ToArray();

                                            for (int i = 0; i < strArrTmp.Length; i++)
                                            {
                                                if (strArrTmp[i].ToUpper().StartsWith(CReactionData.PEXP))
                                                {
                                                    // PEXP and TEXPONENT keep only the number from the
                                                    // DoubleValue. ACTIVATION keeps the whole
                                                    // DoubleValue, which CreateHYSYSKineticRX passes to
                                                    // UnitConverter.
                                                    tmpRX.KINETIC.PEXP = ParseUtilty.GetDoubleValue(strArrTmp[i]).Value;
                                                }
                                                else if (strArrTmp[i].ToUpper().StartsWith(CReactionData.ACTIVATION))
                                                {
                                                    tmpRX.KINETIC.ACTIVATION = ParseUtilty.GetDoubleValue(strArrTmp[i]);
                                                }
                                                else if (strArrTmp[i].ToUpper().StartsWith(CReactionData.TEXPONENT))
                                                {
                                                    tmpRX.KINETIC.TEXPONENT = ParseUtilty.GetDoubleValue(strArrTmp[i]).Value;
                                                }
                                            }
                                        }
                                        else if (curData.Name.ToUpper().StartsWith(CReactionData.KPHASE))
                                        {
                                            // KPHASE line: the flag is set as soon as the line is
                                            // seen, even if no DEFAULT phase is read.
                                            // CreateHYSYSConversionRX uses the flag to tell an
                                            // explicit line from the constructor's default.
                                            tmpRX.IsKPhaseDefaultSet = true;
                                            // Replaces the KPHASE made by the P2Reaction
                                            // constructor, so component phases from an earlier
                                            // KPHASE line of the same reaction are dropped.
                                            tmpRX.KPHASE = new KPHASE();
                                            strLine = ParseUtilty.RemoveHead(curData.Name, ' ');
                                            // Two slots: [0] for the DEFAULT part and [1] for the
                                            // COMPONENT part. Without COMPONENT, slot [1] stays
                                            // null and no per-component phases are read.
                                            string[] strArrTmp = new string[2];
                                            // The search for COMPONENT is done on the upper-cased
                                            // line, but the split below works on the original
                                            // text.
                                            if (strLine.ToUpper().Contains(CReactionData.COMPONENT))
                                            {
                                                char[] charSeparators = new char[] { ',' };
                                                // With a limit of 2, only the first comma splits the
                                                // line. For example "DEFAULT=V, COMPONENT=1 L/2 V"
                                                // gives "DEFAULT=V" and " COMPONENT=1 L/2 V", and
                                                // the commas inside the component list stay in the
                                                // second part. If COMPONENT appears with no comma at
                                                // all, the whole line is taken as the component part.
                                                strArrTmp = strLine.Split(charSeparators, 2);
                                                if (strArrTmp.Length < 2)
                                                {
                                                    strArrTmp = new string[] { null, strLine };
                                                }
                                            }
                                            else
                                            {
                                                strArrTmp[0] = strLine;
                                            }

                                            // A null DEFAULT part keeps DEFAULT at L from the
                                            // KPHASE constructor, and so does a value other than
                                            // V, L, L1 or L2, compared without case.
                                            if (strArrTmp[0] != null)
                                            {
                                                if (ParseUtilty.GetStringValue(strArrTmp[0]).ToUpper() == "V")
                                                {
                                                    tmpRX.KPHASE.DEFAULT = RXPhase.V;
                                                }
                                                else if (ParseUtilty.GetStringValue(strArrTmp[0]).ToUpper() == "L")
                                                {
                                                    tmpRX.KPHASE.DEFAULT = RXPhase.L;
                                                }
                                                else if (ParseUtilty.GetStringValue(strArrTmp[0]).ToUpper() == "L1")
                                                {
                                                    tmpRX.KPHASE.DEFAULT = RXPhase.L1;
                                                }
                                                else if (ParseUtilty.GetStringValue(strArrTmp[0]).ToUpper() == "L2")
                                                {
                                                    tmpRX.KPHASE.DEFAULT = RXPhase.L2;
                                                }
                                            }

                                            // The COMPONENT value is cut at slashes, and each
                                            // piece gives a component ID and a phase. For example,
                                            // "1 L/2 V" gives component 1 in L and component 2 in
                                            // V.
                                            if (strArrTmp[1] != null)
                                            {
                                                string[] strArrDetail = ParseUtilty.CutBySlash
                                                    (ParseUtilty.GetStringValue(strArrTmp[1].Trim()));
                                                for (int i = 0; i < strArrDetail.Length; i++)
                                                {
                                                    int componentID = Convert.ToInt16(
                                                        ParseUtilty.CutBySpaceOrComma(strArrDetail[i])[0]);
                                                    // Unrecognised phase text falls back to L, the value
                                                    // set here before the switch.
                                                    RXPhase Phase = RXPhase.L;
                                                    switch (ParseUtilty.CutBySpaceOrComma(strArrDetail[i])[1].ToUpper())
                                                    {
                                                        case "V":
                                                            Phase = RXPhase.V;
                                                            break;
                                                        case "L":
                                                            Phase = RXPhase.L;
                                                            break;
                                                        case "L1":
                                                            Phase = RXPhase.L1;
                                                            break;
                                                        case "L2":
                                                            Phase = RXPhase.L2;
                                                            break;
                                                    }
                                                    // A repeated component ID makes Add throw, ending
                                                    // this reaction in the catch.
                                                    tmpRX.KPHASE.COMPONENT.Add(componentID, Phase);
                                                }
                                            }

                                        }
                                        else if (curData.Name.ToUpper().StartsWith(CReactionData.KBASIS))
                                        {
                                            // KBASIS line: split at the VAPOR and LIQUID keywords.
                                            // The line was upper-cased before the split, so the
                                            // values compared in the switches are upper case. A
                                            // value matching no case leaves that basis at the
                                            // RXBasis default value.
                                            tmpRX.KBASIS = new KBASIS();
                                            strLine = ParseUtilty.RemoveHead(curData.Name, ' ');

                                            List<PropertyPair> ppl;
                                            ppl = ParseUtilty.GetPropertySplit(new List<string>() { CReactionData.VAPOR, CReactionData.LIQUID }, strLine.ToUpper());

                                            List<string> strArrHORX = new List<string>();
                                            foreach (PropertyPair pp in ppl)
                                            {
                                                strArrHORX.Add(pp.Content);
                                            }

                                            string[] strArrTmp = strArrHORX.ToArray();


                                            for (int i = 0; i < strArrTmp.Length; i++)
                                            {
                                                if (strArrTmp[i].ToUpper().StartsWith(CReactionData.VAPOR))
                                                {

                                                    // Compared exactly after trimming, so only the five
                                                    // listed words set the vapor basis.
                                                    string str = ParseUtilty.GetStringValue(strArrTmp[i]).Trim();
                                                    switch (str)
                                                    {
                                                        case "CONCENTRATION":
                                                            tmpRX.KBASIS.VAPOR = RXBasis.CONCENTRATION;
                                                            break;
                                                        case "PARTIALPRESSURE":
                                                            tmpRX.KBASIS.VAPOR = RXBasis.PARTIALPRESSURE;
                                                            break;
                                                        case "FUGACITY":
                                                            tmpRX.KBASIS.VAPOR = RXBasis.FUGACITY;
                                                            break;
                                                        case "MOLEFRACTION":
                                                            tmpRX.KBASIS.VAPOR = RXBasis.MOLEFRACTION;
                                                            break;
                                                        case "MASSFRACTION":
                                                            tmpRX.KBASIS.VAPOR = RXBasis.MASSFRACTION;
                                                            break;
                                                    }
                                                    // Skips the LIQUID test for a pair already handled
                                                    // as VAPOR.
                                                    continue;
                                                }

                                                // The liquid mapping differs from the vapor one for
                                                // two values: PARTIALPRESSURE becomes FUGACITY, and
                                                // FUGACITY becomes ACTIVITY.
                                                if (strArrTmp[i].ToUpper().StartsWith(CReactionData.LIQUID))
                                                {
                                                    string str = ParseUtilty.GetStringValue(strArrTmp[i]).Trim();
                                                    switch (str)
                                                    {
                                                        case "CONCENTRATION":
                                                            tmpRX.KBASIS.LIQUID = RXBasis.CONCENTRATION;
                                                            break;
                                                        case "PARTIALPRESSURE":
                                                            tmpRX.KBASIS.LIQUID = RXBasis.FUGACITY;
                                                            break;
                                                        case "FUGACITY":
                                                            tmpRX.KBASIS.LIQUID = RXBasis.ACTIVITY;
                                                            break;
                                                        case "MOLEFRACTION":
                                                            tmpRX.KBASIS.LIQUID = RXBasis.MOLEFRACTION;
                                                            break;
                                                        case "MASSFRACTION":
                                                            tmpRX.KBASIS.LIQUID = RXBasis.MASSFRACTION;
                                                            break;
                                                    }
                                                }
                                            }
                                        }
                                        else if (curData.Name.ToUpper().StartsWith(CReactionData.KORDER))
                                        {
                                            // KORDER line: a new dictionary replaces the
                                            // constructor's one, so only the last KORDER line of a
                                            // reaction counts. Each slash piece is a component ID
                                            // and a power; for example, "1 0.5" gives order 0.5
                                            // for component 1. A repeated ID makes Add throw.
                                            tmpRX.KORDER = new Dictionary<int, double>();
                                            strLine = ParseUtilty.RemoveHead(curData.Name, ' ');
                                            string[] strArrTmp = ParseUtilty.CutBySlash(strLine);

                                            for (int i = 0; i < strArrTmp.Length; i++)
                                            {
                                                Int16 CompoID = Convert.ToInt16
                                                    (ParseUtilty.CutBySpaceOrComma(strArrTmp[i])[0].Trim());
                                                double PowerExponent = Convert.ToDouble
                                                    (ParseUtilty.CutBySpaceOrComma(strArrTmp[i])[1].Trim());
                                                tmpRX.KORDER.Add(CompoID, PowerExponent);
                                            }
                                        }
                                        else if (curData.Name.ToUpper().StartsWith(CReactionData.EQUILIBRIUM))
                                        {
                                            // EQUILIBRIUM line: the text is cut at spaces or
                                            // commas into NAME=VALUE items such as "A=1.5". Names
                                            // are not upper-cased, so only the upper-case letters
                                            // A to H are stored, other names are skipped, and
                                            // letters not given stay 0.
                                            tmpRX.EQUILIBRIUM = new EQUILIBRIUM();
                                            strLine = ParseUtilty.RemoveHead(curData.Name, ' ');
                                            string[] strArrTmp = ParseUtilty.CutBySpaceOrComma(strLine);
                                            string ParaName;
                                            double ParaValue;
                                            for (int i = 0; i < strArrTmp.Length; i++)
                                            {
                                                ParaName = ParseUtilty.CutByEqual(strArrTmp[i])[0];
                                                // The value is converted before the name is checked,
                                                // so a non-numeric value throws even when its name
                                                // is not one of A to H.
                                                ParaValue = Convert.ToDouble(ParseUtilty.CutByEqual(strArrTmp[i])[1]);
                                                switch (ParaName)
                                                {
                                                    case "A":
                                                        tmpRX.EQUILIBRIUM.A = ParaValue;
                                                        break;
                                                    case "B":
                                                        tmpRX.EQUILIBRIUM.B = ParaValue;
                                                        break;
                                                    case "C":
                                                        tmpRX.EQUILIBRIUM.C = ParaValue;
                                                        break;
                                                    case "D":
                                                        tmpRX.EQUILIBRIUM.D = ParaValue;
                                                        break;
                                                    case "E":
                                                        tmpRX.EQUILIBRIUM.E = ParaValue;
                                                        break;
                                                    case "F":
                                                        tmpRX.EQUILIBRIUM.F = ParaValue;
                                                        break;
                                                    case "G":
                                                        tmpRX.EQUILIBRIUM.G = ParaValue;
                                                        break;
                                                    case "H":
                                                        tmpRX.EQUILIBRIUM.H = ParaValue;
                                                        break;
                                                }
                                            }
                                        }
                                        else if (curData.Name.ToUpper().StartsWith(CReactionData.EPHASE))//call by the equibulum reaction
                                        {
                                            // EPHASE line: parsed in the same way as KPHASE above,
                                            // including the split at the first comma. The result
                                            // goes into EPHASE and IsEPhaseDefaultSet, which the
                                            // equilibrium and conversion converters read.
                                            tmpRX.IsEPhaseDefaultSet = true;
                                            tmpRX.EPHASE = new EPHASE();
                                            strLine = ParseUtilty.RemoveHead(curData.Name, ' ');
                                            string[] strArrTmp = new string[2];
                                            if (strLine.ToUpper().Contains(CReactionData.COMPONENT))
                                            {
                                                char[] charSeparators = new char[] { ',' };
                                                strArrTmp = strLine.Split(charSeparators, 2);
                                                if (strArrTmp.Length < 2)
                                                {
                                                    // COMPONENT with no comma: the whole line becomes
                                                    // the component part, and DEFAULT stays L.
                                                    strArrTmp = new string[] { null, strLine };
                                                }
                                            }
                                            else
                                            {
                                                strArrTmp[0] = strLine;
                                            }

                                            if (strArrTmp[0] != null)
                                            {
                                                if (ParseUtilty.GetStringValue(strArrTmp[0]).ToUpper() == "V")
                                                {
                                                    tmpRX.EPHASE.DEFAULT = RXPhase.V;
                                                }
                                                else if (ParseUtilty.GetStringValue(strArrTmp[0]).ToUpper() == "L")
                                                {
                                                    tmpRX.EPHASE.DEFAULT = RXPhase.L;
                                                }
                                                else if (ParseUtilty.GetStringValue(strArrTmp[0]).ToUpper() == "L1")
                                                {
                                                    tmpRX.EPHASE.DEFAULT = RXPhase.L1;
                                                }
                                                else if (ParseUtilty.GetStringValue(strArrTmp[0]).ToUpper() == "L2")
                                                {
                                                    tmpRX.EPHASE.DEFAULT = RXPhase.L2;
                                                }
                                            }

                                            // Each slash piece is read as a component ID and a
                                            // phase, with L for any other phase text. A repeated
                                            // ID makes Add throw.
                                            if (strArrTmp[1] != null)
                                            {
                                                string[] strArrDetail = ParseUtilty.CutBySlash
                                                    (ParseUtilty.GetStringValue(strArrTmp[1].Trim()));
                                                for (int i = 0; i < strArrDetail.Length; i++)
                                                {
                                                    int componentID = Convert.ToInt16(
                                                        ParseUtilty.CutBySpaceOrComma(strArrDetail[i])[0]);
                                                    RXPhase Phase = RXPhase.L;
                                                    switch (ParseUtilty.CutBySpaceOrComma(strArrDetail[i])[1].ToUpper())
                                                    {
                                                        case "V":
                                                            Phase = RXPhase.V;
                                                            break;
                                                        case "L":
                                                            Phase = RXPhase.L;
                                                            break;
                                                        case "L1":
                                                            Phase = RXPhase.L1;
                                                            break;
                                                        case "L2":
                                                            Phase = RXPhase.L2;
                                                            break;
                                                    }
                                                    tmpRX.EPHASE.COMPONENT.Add(componentID, Phase);
                                                }
                                            }

                                        }
                                        else if (curData.Name.ToUpper().StartsWith(CReactionData.EBASIS))
                                        {
                                            // EBASIS line: uses the same split and matching as
                                            // KBASIS, including the different liquid mapping, and
                                            // stores the result in EBASIS.
                                            tmpRX.EBASIS = new EBASIS();
                                            strLine = ParseUtilty.RemoveHead(curData.Name, ' ');
                                            List<PropertyPair> ppl;
                                            ppl = ParseUtilty.GetPropertySplit(new List<string>() { CReactionData.VAPOR, CReactionData.LIQUID }, strLine.ToUpper());

                                            List<string> strArrHORX = new List<string>();
                                            foreach (PropertyPair pp in ppl)
                                            {
                                                strArrHORX.Add(pp.Content);
                                            }

                                            string[] strArrTmp = strArrHORX.ToArray();
                                            for (int i = 0; i < strArrTmp.Length; i++)
                                            {
                                                if (strArrTmp[i].ToUpper().StartsWith(CReactionData.VAPOR))
                                                {
                                                    string str = ParseUtilty.GetStringValue(strArrTmp[i]).Trim();
                                                    switch (str)
                                                    {
                                                        case "CONCENTRATION":
                                                            tmpRX.EBASIS.VAPOR = RXBasis.CONCENTRATION;
                                                            break;
                                                        case "PARTIALPRESSURE":
                                                            tmpRX.EBASIS.VAPOR = RXBasis.PARTIALPRESSURE;
                                                            break;
                                                        case "FUGACITY":
                                                            tmpRX.EBASIS.VAPOR = RXBasis.FUGACITY;
                                                            break;
                                                        case "MOLEFRACTION":
                                                            tmpRX.EBASIS.VAPOR = RXBasis.MOLEFRACTION;
                                                            break;
                                                        case "MASSFRACTION":
                                                            tmpRX.EBASIS.VAPOR = RXBasis.MASSFRACTION;
                                                            break;
                                                    }
                                                    continue;
                                                }

                                                if (strArrTmp[i].ToUpper().StartsWith(CReactionData.LIQUID))
                                                {
                                                    string str = ParseUtilty.GetStringValue(strArrTmp[i]).Trim();
                                                    switch (str)
                                                    {
                                                        case "CONCENTRATION":
                                                            tmpRX.EBASIS.LIQUID = RXBasis.CONCENTRATION;
                                                            break;
                                                        case "PARTIALPRESSURE":
                                                            tmpRX.EBASIS.LIQUID = RXBasis.FUGACITY;
                                                            break;
                                                        case "FUGACITY":
                                                            tmpRX.EBASIS.LIQUID = RXBasis.ACTIVITY;
                                                            break;
                                                        case "MOLEFRACTION":
                                                            tmpRX.EBASIS.LIQUID = RXBasis.MOLEFRACTION;
                                                            break;
                                                        case "MASSFRACTION":
                                                            tmpRX.EBASIS.LIQUID = RXBasis.MASSFRACTION;
                                                            break;
                                                    }
                                                }
                                            }
                                        }
                                        else if (curData.Name.ToUpper().StartsWith(CReactionData.EEXPONENT))
                                        {
                                            // EEXPONENT line: read like KORDER into a fresh
                                            // dictionary of component ID to exponent, so the last
                                            // such line wins.
                                            tmpRX.EEXPONENT = new Dictionary<int, double>();
                                            strLine = ParseUtilty.RemoveHead(curData.Name, ' ');
                                            string[] strArrTmp = ParseUtilty.CutBySlash(strLine);

                                            for (int i = 0; i < strArrTmp.Length; i++)
                                            {
                                                Int16 CompoID = Convert.ToInt16
                                                    (ParseUtilty.CutBySpaceOrComma(strArrTmp[i])[0].Trim());
                                                double PowerExponent = Convert.ToDouble
                                                    (ParseUtilty.CutBySpaceOrComma(strArrTmp[i])[1].Trim());
                                                tmpRX.EEXPONENT.Add(CompoID, PowerExponent);
                                            }
                                        }
                                    }
                                }
                                #endregion

                                // A duplicate or null reaction ID makes Add throw. The reaction is
                                // then logged and left out of the dictionary, but it stays in
                                // P2Reactions.
                                tmpSet.P2RXsDic.Add(tmpRX.ID, tmpRX);
                            }
                            catch(Exception)
                            {
                                // The message names the set and reaction lines, and parsing
                                // continues with the next reaction.
                                DebugPrint.OutputDebugString(DebugLevel.All, WarningLevel.ProgramerAssert, string.Format(P2Globalization.GetString("ParseReactionError"), curRXset.Name, curRX.Name));
                            }
                        }
                    }

                    #endregion
                }
            }

            // Built only after all sets are read. A duplicate or null set ID makes Add throw, and
            // the exception leaves SetValue to be logged by the constructor. Sets after that point
            // are then missing from the dictionary, though still in P2ReactionSets.
            P2RXSetsDic = new Dictionary<string, P2ReactionSet>();
            for (int i = 0; i < P2ReactionSets.Count; i++)
            {
               P2RXSetsDic.Add(P2ReactionSets[i].ID, P2ReactionSets[i]);
            }
        }

        /// <summary>
        /// Set the data of the head.
        /// </summary>
        /// <param name="head">The head of the line</param>
        /// <returns>A string array that holds the ID and the name</returns>
        public string[] SetHeadData(string head)
        {
            // The header is cut at spaces or commas. Each token that starts with the ID or NAME
            // keyword gives its value through GetStringValue. The result always has two slots, [0]
            // for ID and [1] for NAME. A missing entry stays null, and a repeated one keeps its
            // last value.
            string[] strArrTmp = ParseUtilty.CutBySpaceOrComma(head);
            string[] strArrHeadData = new string[2];
            for (int i = 0; i < strArrTmp.Length; i++)
            {
                string sTmp = strArrTmp[i];
                // The ID test comes first, so a token that starts with both keywords counts as ID.
                if (sTmp.ToUpper().StartsWith(CReactionData.ID))
                {
                    strArrHeadData[0] = ParseUtilty.GetStringValue(sTmp);
                }
                else if (sTmp.ToUpper().StartsWith(CReactionData.NAME))
                {
                    strArrHeadData[1] = ParseUtilty.GetStringValue(sTmp);
                }
            }
            return strArrHeadData;
        }

        /// <summary>
        /// Create hysys equilibrium reaction object from p2reaction object.
        /// </summary>
        /// <param name="RXID">The equilibrium reaction id which is to be created</param>
        /// <param name="P2RX">The p2 reation which is the data source</param>
        /// <returns></returns>
        public HYSYSEquilibriumReaction CreateHYSYSEquilibriumRX(string RXID, P2Reaction P2RX)
        {
            // Builds the equilibrium reaction: shared data first, then the Keq coefficients and
            // the phase. Kinetic data on the source reaction is not used, and the trace message
            // reports that.
            HYSYSEquilibriumReaction HYSYSeRX = new HYSYSEquilibriumReaction();

            ConvertBasicRXInfo(RXID, HYSYSeRX, P2RX);

            DebugPrint.OutputDebugString(DebugLevel.Trace, WarningLevel.Warning, P2Globalization.GetString("KineticDataIgnored4EquilRxn"));

            // Without an EQUILIBRIUM line, KeqParams is not created and the ln-equation flag is
            // not set.
            if (P2RX.EQUILIBRIUM != null)
            {
                HYSYSeRX.KeqParams = new HYSYSEquilibriumReaction.KeqParameters();
                HYSYSeRX.IsKeqSourceLnEuqation = true;
                HYSYSeRX.KeqParams.A = P2RX.EQUILIBRIUM.A;
                HYSYSeRX.KeqParams.B = P2RX.EQUILIBRIUM.B;
                HYSYSeRX.KeqParams.C = P2RX.EQUILIBRIUM.C;
                HYSYSeRX.KeqParams.D = P2RX.EQUILIBRIUM.D;
                HYSYSeRX.KeqParams.E = P2RX.EQUILIBRIUM.E;
                HYSYSeRX.KeqParams.F = P2RX.EQUILIBRIUM.F;
                HYSYSeRX.KeqParams.G = P2RX.EQUILIBRIUM.G;
                HYSYSeRX.KeqParams.H = P2RX.EQUILIBRIUM.H;
            }

            // The P2Reaction constructor creates EPHASE, so this branch runs unless a caller
            // cleared it. DEFAULT L maps to Overall and V to Vapour, while L1 and L2 leave Phase
            // unchanged.
            if (P2RX.EPHASE != null)
            {
                switch (P2RX.EPHASE.DEFAULT)
                {
                    case RXPhase.L:
                        HYSYSeRX.Phase = EquilibriumReactionPhase.Overall;
                        break;
                    case RXPhase.V:
                        HYSYSeRX.Phase = EquilibriumReactionPhase.Vapour;
                        break;
                }
            }

            return HYSYSeRX;
        }

        /// <summary>
        /// Create hysys conversion reaction object from p2reaction object.
        /// </summary>
        /// <param name="RXID">The conversion reaction id which is to be created</param>
        /// <param name="P2RX">The p2 reation which is the data source</param>
        /// <returns></returns>
        public HYSYSConversionReaction CreateHYSYSConversionRX(string RXID, P2Reaction P2RX)
        {
            // Conversion reactions take only the phase from the source. Kinetic data is not
            // copied, which the trace message reports.
            HYSYSConversionReaction HYSYScRX = new HYSYSConversionReaction();

            ConvertBasicRXInfo(RXID, HYSYScRX, P2RX);

            DebugPrint.OutputDebugString(DebugLevel.Trace, WarningLevel.Warning, P2Globalization.GetString("KineticDataIgnored4ConvRxn"));

            // ReactionBasis is created only when a phase line was seen. The KPHASE default is
            // applied first and the EPHASE default second, so with both lines present the EPHASE
            // value wins. For example, KPHASE DEFAULT=V with EPHASE DEFAULT=L gives Overall.
            if (P2RX.IsKPhaseDefaultSet)
            {
                if (HYSYScRX.ReactionBasis == null)
                    HYSYScRX.ReactionBasis = new HYSYSConversionReaction.HYSYSConversionReactionBasis();

                // L maps to Overall and V to Vapour, while L1 and L2 leave ReactionPhase
                // unchanged.
                switch (P2RX.KPHASE.DEFAULT)
                {
                    case RXPhase.L:
                        HYSYScRX.ReactionBasis.ReactionPhase = HYSYSConversionReactionPhase.Overall;
                        break;
                    case RXPhase.V:
                        HYSYScRX.ReactionBasis.ReactionPhase = HYSYSConversionReactionPhase.Vapour;
                        break;

                }
            }

            if (P2RX.IsEPhaseDefaultSet)
            {
                if (HYSYScRX.ReactionBasis == null)
                    HYSYScRX.ReactionBasis = new HYSYSConversionReaction.HYSYSConversionReactionBasis();

                // An EPHASE default of L1 or L2 does not overwrite a phase already set from
                // KPHASE.
                switch (P2RX.EPHASE.DEFAULT)
                {
                    case RXPhase.L:
                        HYSYScRX.ReactionBasis.ReactionPhase = HYSYSConversionReactionPhase.Overall;
                        break;
                    case RXPhase.V:
                        HYSYScRX.ReactionBasis.ReactionPhase = HYSYSConversionReactionPhase.Vapour;
                        break;
                }
            }
            return HYSYScRX;
        }

        /// <summary>
        /// Create hysys kinetic reaction object from p2reaction object.
        /// </summary>
        /// <param name="rxID">The kinetic reaction id which is to be created</param>
        /// <param name="p2RX">The p2 reation which is the data source</param>
        /// <returns></returns>
        public HYSYSKineticReaction CreateHYSYSKineticRX(string rxID, P2ReactionData.P2Reaction p2RX)
        {
            // Kinetic reactions take the phase, basis, rate parameters and forward orders from the
            // source reaction.
            HYSYSKineticReaction HYSYSRX = new HYSYSKineticReaction();

            ConvertBasicRXInfo(rxID, HYSYSRX, p2RX);

            // KPHASE is created by the P2Reaction constructor with DEFAULT L, so RxnPhase becomes
            // the enum name, "L", unless a KPHASE line gave V, L1 or L2.
            if (p2RX.KPHASE != null)
            {
                HYSYSRX.RxnPhase = p2RX.KPHASE.DEFAULT.ToString();
            }

            // The basis is chosen by the phase text: "L" takes the liquid basis and "V" the vapor
            // basis. "L1" or "L2" leave Basis unset.
            if (p2RX.KBASIS != null)
            {
                if (HYSYSRX.RxnPhase == "L")
                {
                    HYSYSRX.Basis = p2RX.KBASIS.LIQUID;
                }
                else if (HYSYSRX.RxnPhase == "V")
                {
                    HYSYSRX.Basis = p2RX.KBASIS.VAPOR;
                }
            }

            // The frequency factor and temperature exponent are copied as plain numbers. The
            // activation energy is converted from its DoubleValue into the simulator's
            // energy-per-mole unit.
            if (p2RX.KINETIC != null)
            {
                HYSYSRX.FrequencyFactor = p2RX.KINETIC.PEXP;
                HYSYSRX.ActivationEnergy = UnitConverter.GetHysysValue(UnitClassEnum.EnergyPerMole, p2RX.KINETIC.ACTIVATION);
                HYSYSRX.ExtReacRateConst = p2RX.KINETIC.TEXPONENT;
            }

            // The orders are keyed by simulator component name. An ID with no name is skipped with
            // a warning, and the dictionary Add throws if two IDs map to the same name.
            if (p2RX.KORDER != null
                && p2RX.KORDER.Count > 0)
            {
                foreach (KeyValuePair<int, double> korder in p2RX.KORDER)
                {
                    // FwdOrder is created on the first order entry. It stays null when KORDER is
                    // empty, and it can end up empty when every ID lacks a simulator name.
                    if (HYSYSRX.FwdOrder == null)
                    {
                        HYSYSRX.FwdOrder = new Dictionary<string, double>();
                    }
                    string compName = P2Component.GetHYSYSCompName(korder.Key);
                    if (string.IsNullOrEmpty(compName))
                    {
                        if (string.Compare(ApplicationName.appName.Trim(), "HYSYS", true) == 0)
                        {
                            DebugPrint.OutputDebugString(DebugLevel.All, WarningLevel.Warning, string.Format(P2Globalization.GetString(@"KOrderComponentNotFound"), p2RX.ID, korder.Key));
                        }
                        continue;
                    }
                    HYSYSRX.FwdOrder.Add(compName, korder.Value);
                }
            }

            return HYSYSRX;
        }

        /// <summary>
        /// Convert (copy) the same information for a new HYSYSRX object. No any rxset/reacton specific info
        /// are set to hysysrx object, as these infomation are different egg RXID, conversion etc
        /// </summary>
        /// <param name="RXID"></param>
        /// <param name="HYSYSRX"></param>
        /// <param name="P2RX"></param>
        public void ConvertBasicRXInfo(string RXID, HYSYSReaction HYSYSRX, P2Reaction P2RX)
        {
            // Sets what every reaction type shares: the ID and the name-keyed stoichiometry.
            // Heat-of-reaction data is not converted; the trace only reports that it is there.
            string msg;
            DebugPrint.OutputDebugString(DebugLevel.Trace, WarningLevel.Message, P2Globalization.GetString("ConvertP2Rxn"));

            // An empty RXID keeps whatever ID the new reaction already has.
            if (!string.IsNullOrEmpty(RXID))
                HYSYSRX.ID = RXID;

            // The mapping message is written only when the source has an ID and the application
            // name is HYSYS.
            if (!string.IsNullOrEmpty(P2RX.ID) && string.Compare(ApplicationName.appName.Trim(), "HYSYS", true) == 0)
            {
                msg = string.Format(P2Globalization.GetString("ConvertP2Rxn2HYSYSRxn"), P2RX.ID, RXID);
                DebugPrint.OutputDebugString(DebugLevel.Trace, WarningLevel.Message, msg);
            }

            // STOICHIOMETRY is created by the P2Reaction constructor, so this normally runs. It
            // passes STOI_HYSYSName, so only components with a simulator name, plus any
            // "1"-suffixed duplicates, reach the reaction.
            if (P2RX.STOICHIOMETRY != null)
            {
                HYSYSRX.Stoichiometry = P2RX.STOI_HYSYSName;
            }

            if (P2RX.HORX != null)
            {
                DebugPrint.OutputDebugString(DebugLevel.Trace, WarningLevel.Warning, P2Globalization.GetString("HORXDataNotConverted"));
            }
        }
        #endregion

        #region P2ReactionSet Class
        /// <summary>
        /// A class that contains all the data of a reactionset from profile-2
        /// </summary>
        public class P2ReactionSet
        {
            /// <summary>
            /// ID and NAME come from the set header through SetHeadData, and either can be null.
            /// </summary>
            public string ID { get; set; }
            public string NAME { get; set; }
            public KineticsType KineticsType { get; set; }
            /// <summary>
            /// Every reaction read in this set, in file order, including those whose details failed
            /// to parse.
            /// </summary>
            public List<P2Reaction> P2Reactions { get; set; }

            /// <summary>
            /// Null until SetValue fills it. It holds only the reactions that parsed fully, keyed
            /// by reaction ID.
            /// </summary>
            public Dictionary<string, P2Reaction> P2RXsDic { get; set; }

            /// <summary>
            /// Only the list is created here. The dictionary is assigned by SetValue.
            /// </summary>
            public P2ReactionSet()
            {
                P2Reactions = new List<P2Reaction>();
            }
        }
        #endregion

        #region P2Reaction Class
        /// <summary>
        /// A class that contains all data of a Reaction from profile-2
        /// </summary>
        public class P2Reaction
        {
            /// <summary>
            /// ID and NAME come from the reaction header through SetHeadData, and either can be
            /// null.
            /// </summary>
            public string ID { get; set; }
            public string NAME { get; set; }
            /// <summary>
            /// Component ID to coefficient, as read from the STOICHIOMETRY line.
            /// </summary>
            public IDictionary<int, double> STOICHIOMETRY { get; set; }
            /// <summary>
            /// The same coefficients keyed by simulator component name; this is the dictionary
            /// ConvertBasicRXInfo passes on.
            /// </summary>
            public IDictionary<string, double> STOI_HYSYSName { get; set; }
           
            /// <summary>
            /// HORX, KINETIC, KBASIS, EQUILIBRIUM and EBASIS stay null unless their line appears,
            /// and the converters test them for null.
            /// </summary>
            public HORX HORX { get; set; }
            public KINETIC KINETIC { get; set; }
            public KPHASE KPHASE { get; set; }
            public KBASIS KBASIS { get; set; }
            public IDictionary<int, double> KORDER { get; set; }
            public EPHASE EPHASE { get; set; }
            public EBASIS EBASIS { get; set; }
            public EQUILIBRIUM EQUILIBRIUM { get; set; }
            public IDictionary<int, double> EEXPONENT { get; set; }

            /// <summary>
            /// Set when a KPHASE or EPHASE line is read. They are needed because KPHASE and EPHASE
            /// always exist with DEFAULT L, so a non-null object does not show that the line
            /// existed.
            /// </summary>
            public bool IsKPhaseDefaultSet { get; set; }
            public bool IsEPhaseDefaultSet { get; set; }

            /// <summary>
            /// Creates the dictionaries and both phase objects, so parsing and conversion can add
            /// to or read them without null checks.
            /// </summary>
            public P2Reaction()
            {
                STOICHIOMETRY = new Dictionary<int, double>();
                STOI_HYSYSName = new Dictionary<string, double>();
                KORDER = new Dictionary<int, double>();
                EEXPONENT = new Dictionary<int, double>();
                KPHASE = new KPHASE();
                EPHASE = new EPHASE();
            }
        }
        #endregion

        #region HORX

        /// <summary>
        ///  A class that contains the HORX data from profile-2
        /// </summary>
        public class HORX
        {
            /// <summary>
            /// Filled from the HORX line: HEAT and REFTEMP as DoubleValue, REFCOMP as a component
            /// ID, and REFPHASE as upper-case text.
            /// </summary>
            public DoubleValue HEAT { get; set; }
            public Int32 REFCOMP { get; set; }

            public DoubleValue REFTEMP
            {
                get { return _REFTEMP; }
                set { _REFTEMP = value; }
            }

            public string REFPHASE { get; set; }

            DoubleValue _REFTEMP = new DoubleValue("C", 25);

            public HORX()
            {
                HEAT = new DoubleValue();
                REFTEMP = new DoubleValue();
            }
        }

        #endregion

        #region KINETIC

        /// <summary>
        /// A class that contains the KINETIC data from profile-2
        /// </summary>
        public class KINETIC
        {
            /// <summary>
            /// Defaults kept when the KINETIC line omits a keyword: PEXP 1, ACTIVATION 0 and
            /// TEXPONENT 0.
            /// </summary>
            double _PEXP = 1;
            DoubleValue _ACTIVATION = new DoubleValue(string.Empty, 0);
            double _TEXPONENT = 0;

            public double PEXP
            {
                get { return _PEXP; }
                set { _PEXP = value; }
            }

            public DoubleValue ACTIVATION
            {
                get { return _ACTIVATION; }
                set { _ACTIVATION = value; }
            }

            public double TEXPONENT
            {
                get { return _TEXPONENT; }
                set { _TEXPONENT = value; }
            }

        }

        #endregion

        #region KPHASE

        /// <summary>
        /// A class that contains the KPHASE data from profile-2
        /// </summary>
        public class KPHASE
        {
            /// <summary>
            /// DEFAULT is the reaction phase, and COMPONENT maps component IDs to their own phase.
            /// </summary>
            public RXPhase DEFAULT { get; set; }
            public IDictionary<int, RXPhase> COMPONENT { get; set; }
            public KPHASE()
            {
                COMPONENT = new Dictionary<int, RXPhase>();
                // Starts at L, the same fallback the parser uses for unknown phase text.
                DEFAULT = RXPhase.L;
            }
        }

        #endregion

        #region KBASIS

        /// <summary>
        /// A class that contains the KBASIS data from profile-2
        /// </summary>
        public class KBASIS
        {

            /// <summary>
            /// Both fields hold the RXBasis default value until a KBASIS line sets them.
            /// </summary>
            RXBasis _VAPOR;
            RXBasis _LIQUID;

            public RXBasis VAPOR
            {
                get { return _VAPOR; }
                set { _VAPOR = value; }
            }

            public RXBasis LIQUID
            {
                get { return _LIQUID; }
                set { _LIQUID = value; }
            }

        }

        #endregion

        #region EQUILIBRIUM

        /// <summary>
        /// A class that contains the EQUILIBRIUM data from profile-2
        /// </summary>
        public class EQUILIBRIUM
        {
            /// <summary>
            /// Coefficients A to H from the EQUILIBRIUM line, each 0 if not given. They are copied
            /// in order into the equilibrium reaction's KeqParams.
            /// </summary>
            public double A { get; set; }
            public double B { get; set; }
            public double C { get; set; }
            public double D { get; set; }
            public double E { get; set; }
            public double F { get; set; }
            public double G { get; set; }
            public double H { get; set; }
        }

        #endregion

        #region EPHASE

        /// <summary>
        /// A class that contains the EPHASE data from profile-2
        /// </summary>
        public class EPHASE
        {
            /// <summary>
            /// Same shape and DEFAULT L as KPHASE. The equilibrium and conversion converters read
            /// it.
            /// </summary>
            public RXPhase DEFAULT { get; set; }
            public IDictionary<int, RXPhase> COMPONENT { get; set; }
            public EPHASE()
            {
                COMPONENT = new Dictionary<int, RXPhase>();
                DEFAULT = RXPhase.L;
            }
        }

        #endregion

        #region EBASIS

        /// <summary>
        /// A class that contains the EBASIS data from profile-2
        /// </summary>
        public class EBASIS
        {
            /// <summary>
            /// Filled from the EBASIS line in the same way as KBASIS, with the same liquid mapping.
            /// </summary>
            RXBasis _VAPOR;
            RXBasis _LIQUID;

            public RXBasis VAPOR
            {
                get { return _VAPOR; }
                set { _VAPOR = value; }
            }

            public RXBasis LIQUID
            {
                get { return _LIQUID; }
                set { _LIQUID = value; }
            }
        }

        #endregion
    }
    #endregion
}
