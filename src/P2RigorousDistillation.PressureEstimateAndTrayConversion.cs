/*
 * Maps the column's parsed input data onto a HYSYS column object. ColumnParameter holds solver
 * settings that its constructor reads from a keyword source string. The private Convert methods
 * each take the same HYSYSColumn and fill one area of it: the pressure profile, top and bottom
 * pressures, condenser and reboiler pressure drops, temperature, flow and composition estimates,
 * vary lists, tolerances, VLLE check, heater curves, and tray or packing hydraulics. Most of these
 * methods wrap their work in try/catch and set bMappingError instead of throwing. ConvertTolerance
 * and ConvertVLLECheck have no handler, so their exceptions reach the caller.
 * ConvertTempProfileEst overwrites TempProfileEstimate entries that already exist, so per-tray
 * estimates replace the stage estimates from ConvertEstimateGenerator only if it runs after that
 * method.
 */
using Common;
using P2DataMapResult;
using System;
using System.Collections.Generic;
using System.Linq;

namespace P2Objects
{
    #region Internal Class
    internal partial class P2RigorousDistillation : P2UnitOperationBase
    {
        #region Class - ColumnParameter
        public partial class ColumnParameter
        {
            #region Variable
            /// <summary>
            /// These starting values hold unless a property setter replaces them; _MaxInteration
            /// and _CAVE start at zero because they have no initializer.
            /// </summary>
            private int _MaxInteration;
            private double _ERRINC = 1.0;
            private double _DAMP = 0.2;
            private int _STOP = 5;
            private int _CAVE;
            private double _CUTOFF = 1.0E-8;
            private CVAROption _CVAR;
            #endregion

            #region Default Constructor
            public ColumnParameter() { }
            #endregion

            #region Constructor with ss specification file parser
            /// <summary>
            /// GetPropertySplit cuts sSource into pairs at the listed keywords, including the
            /// literal "FREE". Each pair's Content then goes to SetValue. bParseError is passed
            /// through by reference so SetValue can flag a bad item to the caller; this constructor
            /// never resets the flag itself.
            /// </summary>
            public ColumnParameter(string sSource, ref bool bParseError)
            {
                /*Example: 1. (Partial item)PARAMETER  ALGORITHM=STANDARD  NUMBER=ANY  CUTOFF=.1E-03*/
                List<Common.PropertyPair> lstPair = Common.ParseUtilty.GetPropertySplit(new List<string>(){Common.CUnitOperation.IO,Common.CUnitOperation.SURE,Common.CUnitOperation.CHEMDIST,Common.CUnitOperation.ENHANCEDIO,Common.CUnitOperation.RATEFRAC,Common.CUnitOperation.LLEX,
                                                                                                           Common.CUnitOperation.ERRINC,Common.CUnitOperation.DAMP,Common.CUnitOperation.TRAY,Common.CUnitOperation.STOP,Common.CUnitOperation.CAVE,Common.CUnitOperation.KEY,"FREE",Common.CUnitOperation.CUTOFF,Common.CUnitOperation.CVAR,Common.CUnitOperation.SEGMENTS},sSource);

                // An empty pair list leaves every property at its default value.
                foreach (Common.PropertyPair p in lstPair)
                {
                    SetValue(p.Content, ref bParseError);
                }
            }
            #endregion
            #region Algorithm
            public ColumnAlgorithmType ALGORITHM { get; set; }
            #endregion

            #region MaxInteration
            public int MaxInteration
            {
                get { return _MaxInteration; }
                set { _MaxInteration = value; }
            }
            #endregion
            #region StageNumber
            /// <summary>
            /// The conversion methods treat this count as including the condenser and reboiler
            /// stages. ConvertPressureSetting subtracts one for each of them to get the tray count,
            /// and ConvertEstimateGenerator puts the bottom tray estimate at StageNumber - 1 when a
            /// reboiler exists.
            /// </summary>
            public int StageNumber { get; set; }
            #endregion
            #region ERRINC
            public double ERRINC
            {
                get { return _ERRINC; }
                set { _ERRINC = value; }
            }
            #endregion

            #region DAMP
            public double DAMP { get { return _DAMP; } set { _DAMP = value; } }
            #endregion

            #region STOP
            public int STOP { get { return _STOP; } set { _STOP = value; } }
            #endregion

            #region CAVE
            public int CAVE { get { return _CAVE; } set { _CAVE = value; } }
            #endregion

            #region KEY
            public string KEY { get; set; }
            #endregion

            #region FREEWATER
            public bool FREEWATER { get; set; }
            #endregion

            #region CUTOFF
            public double CUTOFF { get { return _CUTOFF; } set { _CUTOFF = value; } }
            #endregion

            #region CVAR
            public CVAROption CVAR { get { return _CVAR; } set { _CVAR = value; } }
            #endregion

            #region Segment
            public int SEGMENTS { get; set; }
            #endregion
        }
        #endregion

        #region private method
        /// <summary>
        /// Fills the column's pressure data from one of three sources, in priority order: an
        /// explicit per-tray pressure list, a PSPEC top pressure with a per-tray or whole-column
        /// drop, or nothing. An exception from a missing profile key, a failed conversion or a
        /// duplicate Add is caught and only sets bMappingError, which can leave the column partly
        /// filled.
        /// </summary>
        private void ConvertPressureSetting(HYSYSObjects.HYSYSColumn column)
        {
            try
            {

                // This is the per-tray list branch. It returns at its end, so the zero-drop
                // defaults at the bottom of the method never apply to it.
                if (PressureData.PRESSURE != null && PressureData.PRESSURE.Count > 0)
                {
                    // nIndex counts list entries from 1. nSecondPressureIndex takes the tray
                    // number of the second entry, and nBottomPressureIndex takes the tray number
                    // of the second-to-last entry. Example: trays 1, 5, 10, 20 give Count 4,
                    // second = 5 and bottom = 10 (nIndex 3). A single-entry list leaves both at 0,
                    // and a two-entry list makes bottom the first tray.
                    int nIndex = 1;
                    int nBottomPressureIndex = 0;
                    int nSecondPressureIndex = 0;

                    // The condenser pressure goes in first at key 1, so a tray-1 entry in the list
                    // is skipped by the Contains check below. Add throws if key 1 is already
                    // present, and the catch turns that into bMappingError.
                    if (Condenser != null)
                    {
                        if (column.CondenserPressure != null)
                        {
                            column.PressureProfile.Add(1, column.CondenserPressure);
                        }
                    }

                    foreach (P2RigorousDistillation.TrayPressure tP in PressureData.PRESSURE)
                    {
                        int nTrayNumber = tP.TrayNumber;
                        Common.DoubleValue v1 = UnitConverter.GetHysysValue(Common.UnitClassEnum.PRESSURE, tP.PressureValue);

                        // The first value seen for a tray number wins, and later duplicates are
                        // dropped. Duplicates are still counted by nIndex.
                        if (!column.PressureProfile.Keys.Contains<int>(nTrayNumber))
                        {
                            column.PressureProfile.Add(nTrayNumber, v1);
                        }

                        if (nIndex == 2)
                        {
                            nSecondPressureIndex = nTrayNumber;
                        }

                        if (nIndex == PressureData.PRESSURE.Count - 1)
                        {
                            nBottomPressureIndex = nTrayNumber;
                        }

                        nIndex++;
                    }

                    // The top pressure is derived only when none is set. Without a condenser,
                    // stage 1 is the top. With a condenser, stage 2 is used if listed; otherwise
                    // it is interpolated linearly from stage 1 toward the second listed tray.
                    // Example: P1 = 1.0 and tray 5 at 1.4 give 1.0 + 0.4/4 = 1.1.
                    if (column.ColumnTopPressure == null)
                    {
                        double dValue;
                        string sUnit = string.Empty;
                        if (Condenser == null)
                        {
                            dValue = column.PressureProfile[1].Value;
                        }
                        else
                        {
                            if (column.PressureProfile.Keys.Contains<int>(2))
                            {
                                dValue = column.PressureProfile[2].Value;
                                sUnit = column.PressureProfile[2].Unit;
                            }
                            else
                            {
                                dValue = column.PressureProfile[1].Value + (column.PressureProfile[nSecondPressureIndex].Value - column.PressureProfile[1].Value) / (nSecondPressureIndex - 1);
                            }
                        }

                        // Only the stage-2 case sets sUnit, so the other cases take the unit of
                        // the stage-1 entry.
                        if (string.IsNullOrEmpty(sUnit))
                        {
                            sUnit = column.PressureProfile[1].Unit;
                        }

                        column.ColumnTopPressure = new Common.DoubleValue(sUnit, dValue);
                    }

                    // Without a reboiler, the last stage is the bottom. With one, the bottom is
                    // one stage above the last, on the line from the last stage to
                    // nBottomPressureIndex. Example: stage 20 at 2.0 and tray 10 at 1.5 give 2.0 -
                    // 0.5/10 = 1.95. A missing last-stage key throws and ends in bMappingError.
                    if (column.ColumnBottomPressure == null)
                    {
                        double dValue;

                        if (Reboiler == null)
                        {
                            dValue = column.PressureProfile[column.stageNumber].Value;
                        }
                        else
                        {
                            dValue = column.PressureProfile[column.stageNumber].Value - (column.PressureProfile[column.stageNumber].Value - column.PressureProfile[nBottomPressureIndex].Value) / (column.stageNumber - nBottomPressureIndex);
                        }

                        column.ColumnBottomPressure = new Common.DoubleValue(column.PressureProfile[column.stageNumber].Unit, dValue);
                    }

                    // Both values are converted to bar before subtracting, so profile entries in
                    // different units still compare. Example: top 1.1 bar and condenser 1.0 bar
                    // give a drop of 0.1 bar. This overwrites any drop already set.
                    if (Condenser != null)
                    {
                        Common.DoubleValue condenserP = HYSYSUOMMap.GetConvertedValue(Common.UnitClassEnum.PRESSURE, column.PressureProfile[1], "bar");
                        Common.DoubleValue colTopP = HYSYSUOMMap.GetConvertedValue(Common.UnitClassEnum.PRESSURE, column.ColumnTopPressure, "bar");
                        column.CondenserPressureDrop = new Common.DoubleValue("bar", colTopP.Value - condenserP.Value);
                    }

                    // The drop is the reboiler stage pressure minus the column bottom pressure, in
                    // bar; in the example above, 2.0 - 1.95 = 0.05 bar.
                    if (Reboiler != null)
                    {
                        Common.DoubleValue colBottomP = HYSYSUOMMap.GetConvertedValue(Common.UnitClassEnum.PRESSURE, column.ColumnBottomPressure, "bar");
                        Common.DoubleValue reboilerP = HYSYSUOMMap.GetConvertedValue(Common.UnitClassEnum.PRESSURE, column.PressureProfile[column.stageNumber], "bar");

                        column.ReboilerPressureDrop = new Common.DoubleValue("bar", reboilerP.Value - colBottomP.Value);
                    }

                    return;
                }
                else if (PressureData.PSPEC != null)
                {
                    if (PressureData.PSPEC.PTOP != null)
                    {
                        // PTOP is converted before its empty unit is filled with the global unit.
                        // The conversion sees the unit as given, while the later unit comparisons
                        // see the filled-in unit. The fill also changes the PSPEC data itself.
                        column.ColumnTopPressure = UnitConverter.GetHysysValue(Common.UnitClassEnum.PRESSURE, PressureData.PSPEC.PTOP);
                        if (string.IsNullOrEmpty(PressureData.PSPEC.PTOP.Unit))
                        {
                            PressureData.PSPEC.PTOP.Unit = UnitConverter.GetP2GlobalUnit(Common.UnitClassEnum.PRESSURE);
                        }

                        //if pressure drop exist,then calculate column bottom stage pressure
                        if (Condenser != null)
                        {
                            if (Condenser.PRESSURE != null)
                            {
                                // The condenser drop is PTOP minus the condenser pressure, in
                                // PTOP's unit. The condenser value is converted only when the unit
                                // strings differ exactly. Example: 30 and 28 in the same unit give
                                // 2.
                                double dCondenserPressureDrop = PressureData.PSPEC.PTOP.Value - Condenser.PRESSURE.Value;
                                if (PressureData.PSPEC.PTOP.Unit != Condenser.PRESSURE.Unit)
                                {
                                    Common.DoubleValue v1 = UnitConverter.GetP2Value(Common.UnitClassEnum.PRESSURE, Condenser.PRESSURE.Value, Condenser.PRESSURE.Unit, PressureData.PSPEC.PTOP.Unit);
                                    dCondenserPressureDrop = PressureData.PSPEC.PTOP.Value - v1.Value;
                                }

                                column.CondenserPressureDrop = UnitConverter.GetHysysValue(Common.UnitClassEnum.PRESSUREDROP,
                                                                                                  dCondenserPressureDrop,
                                                                                                  PressureData.PSPEC.PTOP.Unit);
                            }
                        }
                    }

                    // Gives the number of trays between condenser and reboiler. Example:
                    // StageNumber 20 with both units gives 18 trays, and 17 tray-to-tray
                    // intervals.
                    int nProcessColStageNumber = PARAMETER.StageNumber;
                    if (Condenser != null)
                    {
                        nProcessColStageNumber--;
                    }

                    if (Reboiler != null)
                    {
                        nProcessColStageNumber--;
                    }

                    if (PressureData.PSPEC.DPTRAY != null)
                    {
                        // The total drop is the per-tray drop times the intervals, kept in
                        // DPTRAY's own unit. Example: 0.1 × 17 = 1.7.
                        column.ColumnPressureDrop = new Common.DoubleValue(PressureData.PSPEC.DPTRAY.Unit, PressureData.PSPEC.DPTRAY.Value * (nProcessColStageNumber - 1));
                        double dBottomPressure;
                        Common.DoubleValue sample;
                        string originalUnit;

                        // Without a top pressure, no bottom pressure can be formed. A note is
                        // recorded and the method returns, which skips the default drops below and
                        // the zero-drop block at the end. ColumnPressureDrop stays set.
                        if (PressureData.PSPEC.PTOP == null)
                        {
                            Common.DoubleValue hysysValue = UnitConverter.GetHysysValue(Common.UnitClassEnum.PRESSUREDROP, PressureData.PSPEC.DPTRAY);
                            string sConvertNote = "Tray pressure drop(value=" + hysysValue.Value + ",unit=" + hysysValue.Unit + ") column top pressure is empty";
                            column.ConvertNotes.Add(sConvertNote);
                            return;
                        }
                        else
                        {
                            sample = PressureData.PSPEC.DPTRAY;
                            originalUnit = string.Empty;
                            if (!string.IsNullOrEmpty(PressureData.PSPEC.DPTRAY.Unit))
                            {
                                originalUnit = PressureData.PSPEC.DPTRAY.Unit;
                            }

                            // The unit test is a substring check. "psi" matches "psia", and an
                            // empty DPTRAY unit always matches because Contains("") is true, so an
                            // empty unit is read as PTOP's unit. Otherwise DPTRAY is converted
                            // into PTOP's unit first.
                            if (PressureData.PSPEC.PTOP.Unit.Contains(originalUnit))
                            {
                                dBottomPressure = PressureData.PSPEC.PTOP.Value + PressureData.PSPEC.DPTRAY.Value * (nProcessColStageNumber - 1);
                            }
                            else
                            {
                                sample = UnitConverter.GetP2Value(Common.UnitClassEnum.PRESSUREDROP, PressureData.PSPEC.DPTRAY.Value, originalUnit, PressureData.PSPEC.PTOP.Unit);
                                dBottomPressure = PressureData.PSPEC.PTOP.Value + sample.Value * (nProcessColStageNumber - 1);
                            }
                        }

                        // sample holds either DPTRAY or its converted copy, so both branches
                        // produce the same figure as dBottomPressure.
                        if (Reboiler == null)
                        {
                            column.ColumnBottomPressure = UnitConverter.GetHysysValue(Common.UnitClassEnum.PRESSURE, dBottomPressure, PressureData.PSPEC.PTOP.Unit);
                        }
                        else
                        {
                            column.ColumnBottomPressure = UnitConverter.GetHysysValue(Common.UnitClassEnum.PRESSURE, PressureData.PSPEC.PTOP.Value + sample.Value * (nProcessColStageNumber - 1), PressureData.PSPEC.PTOP.Unit);
                        }

                        // The condenser and reboiler drops fall back to one tray's drop only when
                        // not set earlier. The condenser drop may already come from
                        // Condenser.PRESSURE above.
                        if (Condenser != null)
                        {
                            if (column.CondenserPressureDrop == null)
                            {
                                column.CondenserPressureDrop = UnitConverter.GetHysysValue(Common.UnitClassEnum.PRESSUREDROP, PressureData.PSPEC.DPTRAY);
                            }
                        }

                        if (Reboiler != null)
                        {
                            if (column.ReboilerPressureDrop == null)
                            {
                                column.ReboilerPressureDrop = UnitConverter.GetHysysValue(Common.UnitClassEnum.PRESSUREDROP, PressureData.PSPEC.DPTRAY);
                            }
                        }
                    }
                    else if (PressureData.PSPEC.DPCOL != null)
                    {
                        // In this branch DPCOL is the whole-column drop and is stored as given,
                        // without conversion.
                        column.ColumnPressureDrop = PressureData.PSPEC.DPCOL;
                        double dBottomPressure;
                        Common.DoubleValue sample;
                        string originalUnit;

                        if (PressureData.PSPEC.PTOP == null)
                        {
                            Common.DoubleValue hysysValue = UnitConverter.GetHysysValue(Common.UnitClassEnum.PRESSUREDROP, PressureData.PSPEC.DPCOL);
                            string sConvertNote = "Column pressure drop(value=" + hysysValue.Value + ",unit=" + hysysValue.Unit + ") column top pressure is empty";
                            column.ConvertNotes.Add(sConvertNote);
                            return;
                        }
                        else
                        {
                            // This first sum is replaced by one of the two branches below.
                            dBottomPressure = PressureData.PSPEC.PTOP.Value + PressureData.PSPEC.DPCOL.Value;

                            sample = PressureData.PSPEC.DPCOL;
                            originalUnit = string.Empty;
                            if (!string.IsNullOrEmpty(PressureData.PSPEC.DPCOL.Unit))
                            {
                                originalUnit = PressureData.PSPEC.DPCOL.Unit;
                            }

                            // Unlike the DPTRAY branch, an empty DPCOL unit does not count as a
                            // match. It goes through GetP2Value with an empty source unit.
                            if (!string.IsNullOrEmpty(originalUnit) && PressureData.PSPEC.PTOP.Unit.Contains(originalUnit))
                            {
                                dBottomPressure = PressureData.PSPEC.PTOP.Value + PressureData.PSPEC.DPCOL.Value;
                            }
                            else
                            {
                                sample = UnitConverter.GetP2Value(Common.UnitClassEnum.PRESSUREDROP, PressureData.PSPEC.DPCOL.Value, originalUnit, PressureData.PSPEC.PTOP.Unit);
                                dBottomPressure = PressureData.PSPEC.PTOP.Value + sample.Value;
                            }
                        }

                        column.ColumnBottomPressure = UnitConverter.GetHysysValue(Common.UnitClassEnum.PRESSURE,
                                                                                         dBottomPressure,
                                                                                         PressureData.PSPEC.PTOP.Unit);

                        // The column drop is spread evenly over the trays to get a per-tray
                        // figure. Example: 1.8 over 18 trays gives 0.1. With a reboiler, one such
                        // drop is taken off the bottom pressure, and the same figure becomes the
                        // default condenser and reboiler drop.
                        double dPressureDrop = sample.Value / nProcessColStageNumber;
                        if (Reboiler != null)
                        {
                            column.ColumnBottomPressure.Value -= dPressureDrop;
                        }

                        if (Condenser != null)
                        {
                            if (column.CondenserPressureDrop == null)
                            {
                                column.CondenserPressureDrop = UnitConverter.GetHysysValue(Common.UnitClassEnum.PRESSUREDROP, dPressureDrop, sample.Unit);
                            }
                        }

                        if (Reboiler != null)
                        {
                            if (column.ReboilerPressureDrop == null)
                            {
                                column.ReboilerPressureDrop = UnitConverter.GetHysysValue(Common.UnitClassEnum.PRESSUREDROP, dPressureDrop, sample.Unit);
                            }
                        }
                    }
                    else
                    {
                        // With no drop specified, the bottom takes the top pressure if it is not
                        // already set, meaning no drop across the column.
                        if (column.ColumnBottomPressure == null)
                        {
                            column.ColumnBottomPressure = column.ColumnTopPressure;
                        }
                    }
                }

                // This block is reached after the PSPEC branch when it does not return early, or
                // when there is neither a pressure list nor PSPEC. Any drop still unset becomes
                // zero with an empty unit. It tests the column's own bCondenserExist and
                // bReboilerExist flags rather than Condenser and Reboiler.
                if (column.bCondenserExist)
                {
                    if (column.CondenserPressureDrop == null)
                    {
                        column.CondenserPressureDrop = new Common.DoubleValue(string.Empty, 0);
                    }
                }

                if (column.bReboilerExist)
                {
                    if (column.ReboilerPressureDrop == null)
                    {
                        column.ReboilerPressureDrop = new Common.DoubleValue(string.Empty, 0);
                    }
                }
            }
            catch (Exception)
            {
                bMappingError = true;
            }
        }

        /// <summary>
        /// Places scalar temperature estimates at fixed stage positions and builds the reflux ratio
        /// and reflux rate estimates. Dictionary Add throws if a stage key is already taken, which
        /// ends in bMappingError and skips every later item.
        /// </summary>
        private void ConvertEstimateGenerator(HYSYSObjects.HYSYSColumn column)
        {
            try
            {
                // CTEMP is used only with a condenser, at stage 1. TTEMP goes to stage 2 with a
                // condenser and stage 1 without. BTEMP goes to StageNumber - 1 with a reboiler and
                // StageNumber without. RTEMP goes to StageNumber, only with a reboiler. Example:
                // StageNumber 20 with a reboiler puts BTEMP at 19 and RTEMP at 20.
                if (ESTIMATE.CTEMP != null)
                {
                    if (Condenser != null)
                    {
                        column.TempProfileEstimate.Add(1, UnitConverter.GetHysysValue(Common.UnitClassEnum.TEMPERATURE, ESTIMATE.CTEMP));
                    }
                }

                if (ESTIMATE.TTEMP != null)
                {
                    if (Condenser != null)
                    {
                        column.TempProfileEstimate.Add(2, UnitConverter.GetHysysValue(Common.UnitClassEnum.TEMPERATURE, ESTIMATE.TTEMP));
                    }
                    else
                    {
                        column.TempProfileEstimate.Add(1, UnitConverter.GetHysysValue(Common.UnitClassEnum.TEMPERATURE, ESTIMATE.TTEMP));
                    }
                }

                if (ESTIMATE.BTEMP != null)
                {
                    if (Reboiler != null)
                    {
                        column.TempProfileEstimate.Add(PARAMETER.StageNumber - 1, UnitConverter.GetHysysValue(Common.UnitClassEnum.TEMPERATURE, ESTIMATE.BTEMP));
                    }
                    else
                    {
                        column.TempProfileEstimate.Add(PARAMETER.StageNumber, UnitConverter.GetHysysValue(Common.UnitClassEnum.TEMPERATURE, ESTIMATE.BTEMP));
                    }
                }

                if (ESTIMATE.RTEMP != null)
                {
                    if (Reboiler != null)
                    {
                        column.TempProfileEstimate.Add(PARAMETER.StageNumber, UnitConverter.GetHysysValue(Common.UnitClassEnum.TEMPERATURE, ESTIMATE.RTEMP));
                    }
                }

                // An empty value keeps the ratio at 3.0 with Type "M" and Name "L". Qualifier
                // tokens are split on spaces or commas and upper-cased. Known name tokens set
                // Name, known type tokens set Type, later tokens override earlier ones, and
                // unknown tokens are ignored. Example: "ld, wt" gives Name LD and Type WT.
                if (ESTIMATE.RATIO != null)
                {
                    column.bRROrRefluxEstExist = true;

                    double dRatio = 3.0;//default Value

                    if (!string.IsNullOrEmpty(ESTIMATE.RATIO.Value))
                    {
                        // double.Parse uses the current culture. Text that is not a number throws
                        // and ends in bMappingError.
                        dRatio = double.Parse(Common.ParseUtilty.GetStringValue(ESTIMATE.RATIO.Value));
                    }

                    string sQualifier = ESTIMATE.RATIO.Qualifier;

                    column.EstRRatio = new Common.TypeUnitValue();
                    column.EstRRatio.Value = dRatio;//default Value
                    column.EstRRatio.Type = "M";//DefaultValue
                    column.EstRRatio.Name = "L";//DefaultValue

                    if (!string.IsNullOrEmpty(sQualifier))
                    {
                        foreach (string s in Common.ParseUtilty.CutBySpaceOrComma(sQualifier))
                        {
                            string upperStr = s.ToUpper();

                            switch (upperStr)
                            {
                                case "L":
                                    column.EstRRatio.Name = upperStr;
                                    break;
                                case "LD":
                                    column.EstRRatio.Name = upperStr;
                                    break;
                                case "L1":
                                    column.EstRRatio.Name = upperStr;
                                    break;
                                case "L2":
                                    column.EstRRatio.Name = upperStr;
                                    break;
                                case "LF":
                                    column.EstRRatio.Name = upperStr;
                                    break;
                                case "M":
                                    column.EstRRatio.Type = upperStr;
                                    break;
                                case "WT":
                                    column.EstRRatio.Type = upperStr;
                                    break;
                                case "LV":
                                    column.EstRRatio.Type = upperStr;
                                    break;
                                case "GV":
                                    column.EstRRatio.Type = upperStr;
                                    break;
                            }
                        }
                    }
                }

                // Unlike RATIO, REFLUX has no default value. A value that does not parse throws,
                // so EstReflux stays unset and bMappingError is raised. The qualifier is passed
                // along with the value into the MASSFLOWRATE conversion.
                if (ESTIMATE.REFLUX != null)
                {
                    column.bRROrRefluxEstExist = true;

                    double dValue = double.Parse(Common.ParseUtilty.GetStringValue(ESTIMATE.REFLUX.Value));

                    string sQualifier = ESTIMATE.REFLUX.Qualifier;

                    column.EstReflux = UnitConverter.GetHysysValue(Common.UnitClassEnum.MASSFLOWRATE, new Common.TypeUnitValue(sQualifier, "M", dValue));
                }
            }
            catch (Exception)
            {
                bMappingError = true;
            }
        }


        /// <summary>
        /// Per-tray temperature estimates replace any entry already at that tray, such as one from
        /// ConvertEstimateGenerator, through the indexer. Duplicate tray numbers do not throw, and
        /// the last one wins.
        /// </summary>
        void ConvertTempProfileEst(HYSYSObjects.HYSYSColumn column)
        {
            try
            {
                foreach (var value in TempProfileEstimate)
                {
                    if (column.TempProfileEstimate.Keys.Contains<int>(value.TrayNumber))
                    {
                        column.TempProfileEstimate[value.TrayNumber] = UnitConverter.GetHysysValue(UnitClassEnum.TEMPERATURE, value.TemperatureValue);
                    }
                    else
                    {
                        column.TempProfileEstimate.Add(value.TrayNumber, UnitConverter.GetHysysValue(UnitClassEnum.TEMPERATURE, value.TemperatureValue));
                    }
                }

            }
            catch (Exception)
            {
                bMappingError = true;
            }
        }

        /// <summary>
        /// Each tray's vapour flow is converted under MASSFLOWRATE. Add throws on a repeated tray
        /// number, which sets bMappingError and skips the remaining entries.
        /// </summary>
        void ConvertVapFlowProfileEst(HYSYSObjects.HYSYSColumn column)
        {
            try
            {
                foreach (P2RigorousDistillation.TrayFlowRate v in VaporProfileEstimate)
                {
                    column.VaporFlowProfileEstimate.Add(v.TrayNumber, UnitConverter.GetHysysValue(UnitClassEnum.MASSFLOWRATE, v.FlowRate));
                }
            }
            catch (Exception)
            {
                bMappingError = true;
            }
        }

        /// <summary>
        /// This mirrors the vapour flow method for liquid flows. A repeated tray number likewise
        /// ends the loop with bMappingError.
        /// </summary>
        void ConvertLiqFlowProfileEst(HYSYSObjects.HYSYSColumn column)
        {
            try
            {
                foreach (P2RigorousDistillation.TrayFlowRate v in LiquidProfileEstimate)
                {
                    column.LiquidFlowProfileEstimate.Add(v.TrayNumber, UnitConverter.GetHysysValue(UnitClassEnum.MASSFLOWRATE, v.FlowRate));
                }
            }
            catch (Exception)
            {
                bMappingError = true;
            }
        }

        /// <summary>
        /// Compositions are routed by an exact, case-sensitive phase code: L, L1, L2 or V. Any
        /// other code is ignored. The composition object is stored as is, with no unit conversion.
        /// A repeated tray within one phase throws and ends in bMappingError.
        /// </summary>
        void ConvertCompositionProfileEst(HYSYSObjects.HYSYSColumn column)
        {
            try
            {
                foreach (P2RigorousDistillation.TrayComposition obj in CompositionProfileEstimate)
                {

                    if(obj.Phase == "L")
                    {
                        column.LiqPhaseCompositionProfileEstimate.Add(obj.TrayNumber, obj.composition);
                    }
                    else if(obj.Phase == "L1")
                    {
                        column.L1PhaseCompositionProfileEstimate.Add(obj.TrayNumber, obj.composition);
                    }
                    else if(obj.Phase == "L2")
                    {
                        column.L2PhaseCompositionProfileEstimate.Add(obj.TrayNumber, obj.composition);
                    }
                    else if(obj.Phase == "V")
                    {
                        column.VapPhaseCompositionProfileEstimate.Add(obj.TrayNumber, obj.composition);
                    }

                }
            }
            catch (Exception)
            {
                bMappingError = true;
            }
        }

        /// <summary>
        /// Appends the duty IDs, duty names, draw stream IDs and feed stream IDs of every VARY
        /// entry to the matching column lists. Order and duplicates are kept. A null list on an
        /// entry throws at its Count check, which sets bMappingError.
        /// </summary>
        void ConvertSpecVary(HYSYSObjects.HYSYSColumn column)
        {
            try
            {
                foreach (P2RigorousDistillation.SpecificationVariable obj in VARY)
                {
                    if (obj.DUTY.Count > 0)
                    {
                        foreach (string s in obj.DUTY)
                        {
                            column.VaryDutyIDs.Add(s);
                        }
                    }

                    if (obj.DNAME.Count > 0)
                    {
                        foreach (string s in obj.DNAME)
                        {
                            column.VaryDutyNames.Add(s);
                        }
                    }

                    if (obj.DRAW.Count > 0)
                    {
                        foreach (string s in obj.DRAW)
                        {
                            column.VaryDrawStreamIDs.Add(s);
                        }
                    }

                    if (obj.FEED.Count > 0)
                    {
                        foreach (string s in obj.FEED)
                        {
                            column.VaryFeedStreamIDs.Add(s);
                        }
                    }
                }
            }
            catch (Exception)
            {
                bMappingError = true;
            }
        }

        /// <summary>
        /// This method has no try/catch, so a null TOLERANCE throws to the caller instead of
        /// setting bMappingError.
        /// </summary>
        void ConvertTolerance(HYSYSObjects.HYSYSColumn column)
        {
            column.EquilTolerance = TOLERANCE.EQUILBRIUM;
            column.HeatSpecTolerance = TOLERANCE.ENTHALPY;
        }

        /// <summary>
        /// The VLLE set is stored as the method name that GetMethodName returns for it, not as the
        /// raw value. Like ConvertTolerance, this method has no handler.
        /// </summary>
        void ConvertVLLECheck(HYSYSObjects.HYSYSColumn column)
        {
            column.bVLLECheckOn = VLLECHECK.CHECKON;
            column.VLLECheckTrays = VLLECHECK.TRAYS;
            column.VLLECheckSet = HYSYSObjects.HYSYSFluidPackages.GetMethodName(VLLECHECK.SET);
        }
        #endregion

        #region Correct Ahpen syntax isue
        /// <summary>
        /// When head contains a comma, the text from its first digit onward moves to the front of
        /// strSource, with no separator added. Example: head "TEMP2,300" and strSource " F" become
        /// head "TEMP" and strSource "2,300 F". A head with a comma but no digit is left unchanged.
        /// </summary>
        private void CorrectUserEstimateParseIssue(ref string head, ref string strSource)
        {
            if (head.Contains(","))
            {
                int nIndex = 0;
                bool bFound = false;
                foreach (char c in head)
                {
                    if (char.IsDigit(c))
                    {
                        bFound = true;
                        break;
                    }
                    nIndex++;
                }

                if (bFound)
                {
                    strSource = head.Substring(nIndex) + strSource;
                    head = head.Substring(0, nIndex);
                }
            }
        }
        #endregion

        #region Convert Heater Curve Information
        /// <summary>
        /// Each unit curve whose UID matches the column UID, ignoring case, is stored under a key
        /// made of the curve object UID, "_" and the curve's 1-based position in UnitCurves. That
        /// position counts all curves, not just the matching ones. A repeated key throws on Add and
        /// ends in bMappingError.
        /// </summary>
        private void ConvertHCurves(HYSYSObjects.HYSYSColumn column)
        {
            //Get H Curve Object
            try
            {
                P2HCURVE pHCurve = HYSYSObjectHelper.RetrieveHCurveObject(column.UID);

                if (pHCurve != null)
                {
                    for (int i = 0; i < pHCurve.UnitCurves.Count; i++)
                    {
                        string collKey = pHCurve.UID + "_" + (i + 1).ToString();

                        // A new list is made for each curve, but it is stored only when the curve
                        // has pressure values.
                        List<Common.DoubleValue> presColl = new List<DoubleValue>();
                        if (string.Compare(pHCurve.UnitCurves[i].UID, column.UID, true) == 0)
                        {
                            P2HCURVE.UOCurve uoCurve = pHCurve.UnitCurves[i];

                            //pack points value
                            if (uoCurve.POINTS > 0)
                            {
                                column.HCurvePoints.Add(collKey, uoCurve.POINTS);
                            }

                            //pack duty no value
                            short nDutySide = Convert.ToInt16(uoCurve.ConnectSide);
                            column.HCurveDutyNO.Add(collKey, nDutySide);

                            // Only the first positive point count seen for a duty side is kept for
                            // plotting. Later curves on the same side do not replace it.
                            if (!column.DutyHCurvePlotPoints.Keys.Contains<int>(nDutySide))
                            {
                                if (uoCurve.POINTS > 0)
                                {
                                    column.DutyHCurvePlotPoints.Add(nDutySide, uoCurve.POINTS);
                                }
                            }

                            //pack pressure value
                            if (uoCurve.PRESSURE != null)
                            {
                                if (uoCurve.PRESSURE.Values.Length > 0)
                                {
                                    string stdUnit = uoCurve.PRESSURE.Unit;

                                    foreach (double dValue in uoCurve.PRESSURE.Values)
                                    {
                                        // Each pressure point is converted using the curve's own
                                        // unit.
                                        presColl.Add(UnitConverter.GetHysysValue(Common.UnitClassEnum.PRESSURE, dValue, stdUnit));
                                    }

                                    column.HCurvePressureColl.Add(collKey, presColl);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                bMappingError = true;
            }
        }
        #endregion

        #region Convert Sizing/Rating Item
        /// <summary>
        /// Each rating entry becomes one ColumnTray in RATING mode and is added to colTrays.
        /// Without SECTION, the start and end stages keep their ColumnTray defaults. Any exception
        /// stops the loop, so that tray and all later ones are not added.
        /// </summary>
        private void ConvertTRate(HYSYSObjects.HYSYSColumn column)
        {
            try
            {
                foreach (P2RigorousDistillation.TrayRating tRate in TRATE)
                {
                    HYSYSObjects.ColumnTray tray = new HYSYSObjects.ColumnTray();
                    tray.CalculationMode = HYSYSObjects.HydraulicsCalulationModeEnum.RATING;
                    if (tRate.SECTION != null)
                    {
                        tray.StartStage = Convert.ToInt16(tRate.SECTION.StartValue);
                        tray.EndStage = Convert.ToInt16(tRate.SECTION.EndValue);
                    }

                    //Default tray type is valve if no tray type is specified
                    tray.TrayType = HYSYSObjects.TrayTypeEnum.VALVE;
                    // CAP maps to bubble cap and SIEVE maps to sieve. Every other type stays
                    // valve.
                    if (tRate.TYPE == TrayType.CAP)
                    {
                        tray.TrayType = HYSYSObjects.TrayTypeEnum.BUBBLECAP;
                    }
                    else if (tRate.TYPE == TrayType.SIEVE)
                    {
                        tray.TrayType = HYSYSObjects.TrayTypeEnum.SIEVE;
                    }

                    if (tRate.TRAYSPACING != null)
                        tray.TraySpacing = UnitConverter.GetHysysValue(Common.UnitClassEnum.LENGTH, tRate.TRAYSPACING.Value, tRate.TRAYSPACING.Unit);

                    if (tRate.TrayDiameter != null) tray.SectionDiameter = UnitConverter.GetHysysValue(Common.UnitClassEnum.LENGTH, tRate.TrayDiameter.Value, tRate.TrayDiameter.Unit);

                    if (tRate.PASSES > 0) tray.NumberOfFlowPaths = tRate.PASSES;

                    if (tRate.DECKTHICKNESS != null) tray.TrayThickness = UnitConverter.GetHysysValue(Common.UnitClassEnum.LENGTH, tRate.DECKTHICKNESS.Value, tRate.DECKTHICKNESS.Unit);

                    if (tRate.VALVETHICKNESS != null) tray.ValveThickness = UnitConverter.GetHysysValue(Common.UnitClassEnum.LENGTH, tRate.VALVETHICKNESS.Value, tRate.VALVETHICKNESS.Unit);

                    if (tRate.HOLEAREA != null) tray.HoleArea = UnitConverter.GetHysysValue(Common.UnitClassEnum.FRACTION, tRate.HOLEAREA);

                    if (tRate.DCC != null) tray.DowncomerClearaness = UnitConverter.GetHysysValue(Common.UnitClassEnum.LENGTH, tRate.DCC);

                    // InternalDiameter is used as the hole diameter only for sieve trays and is
                    // ignored for the other types.
                    if (tRate.InternalDiameter != null)
                    {
                        if (tRate.TYPE == TrayType.SIEVE)
                        {
                            tray.SieveHoleDiameter = UnitConverter.GetHysysValue(Common.UnitClassEnum.LENGTH, tRate.InternalDiameter.Value, tRate.InternalDiameter.Unit);
                        }
                    }

                    if (tRate.WEIR != null)
                    {
                        tray.WeirHeight = UnitConverter.GetHysysValue(Common.UnitClassEnum.LENGTH, tRate.WEIR);
                    }

                    // The DCW list is read from index 1, and index 0 is never used. PASSES picks
                    // the entries: 1 uses [1] for side; 2 uses [1] side and [2] center; 3 uses [1]
                    // side and [3] off-center; 4 uses [1], [2] and [3]; 5 uses [1] side, [3]
                    // off-center and [4] off-side. A list that is too short throws and ends in
                    // bMappingError. Pass counts outside 1 to 5 set no widths.
                    if (tRate.DCW.Count > 0)
                    {
                        //DCW=(.625 in .492 in .35 in)

                        if (tRate.PASSES == 1)
                        {
                            tray.SideDCTopWidth = UnitConverter.GetHysysValue(Common.UnitClassEnum.LENGTH, tRate.DCW[1]);
                        }
                        else if (tRate.PASSES == 2)
                        {
                            tray.SideDCTopWidth = UnitConverter.GetHysysValue(Common.UnitClassEnum.LENGTH, tRate.DCW[1]);
                            tray.CenterDCTopWidth = UnitConverter.GetHysysValue(Common.UnitClassEnum.LENGTH, tRate.DCW[2]);
                        }
                        else if (tRate.PASSES == 3)
                        {
                            tray.SideDCTopWidth = UnitConverter.GetHysysValue(Common.UnitClassEnum.LENGTH, tRate.DCW[1]);
                            tray.OffCenterDCTopWidth = UnitConverter.GetHysysValue(Common.UnitClassEnum.LENGTH, tRate.DCW[3]);
                        }
                        else if (tRate.PASSES == 4)
                        {
                            tray.SideDCTopWidth = UnitConverter.GetHysysValue(Common.UnitClassEnum.LENGTH, tRate.DCW[1]);
                            tray.CenterDCTopWidth = UnitConverter.GetHysysValue(Common.UnitClassEnum.LENGTH, tRate.DCW[2]);
                            tray.OffCenterDCTopWidth = UnitConverter.GetHysysValue(Common.UnitClassEnum.LENGTH, tRate.DCW[3]);

                        }
                        else if (tRate.PASSES == 5)
                        {
                            tray.SideDCTopWidth = UnitConverter.GetHysysValue(Common.UnitClassEnum.LENGTH, tRate.DCW[1]);
                            tray.OffCenterDCTopWidth = UnitConverter.GetHysysValue(Common.UnitClassEnum.LENGTH, tRate.DCW[3]);
                            tray.OffSideDCTopWidth = UnitConverter.GetHysysValue(Common.UnitClassEnum.LENGTH, tRate.DCW[4]);
                        }
                    }

                    column.colTrays.Add(tray);
                }
            }
            catch (Exception)
            {
                bMappingError = true;
            }
        }

        /// <summary>
        /// Each sizing entry becomes a SIZING-mode ColumnTray with only its stage range, type,
        /// spacing, passes and flooding limit. A zero or negative pass count or FFACTOR leaves the
        /// ColumnTray default in place.
        /// </summary>
        private void ConvertTSize(HYSYSObjects.HYSYSColumn column)
        {
            try
            {
                foreach (P2RigorousDistillation.TraySizing tSize in TSIZE)
                {
                    HYSYSObjects.ColumnTray tray = new HYSYSObjects.ColumnTray();
                    tray.CalculationMode = HYSYSObjects.HydraulicsCalulationModeEnum.SIZING;
                    if (tSize.SECTION != null)
                    {
                        tray.StartStage = Convert.ToInt16(tSize.SECTION.StartValue);
                        tray.EndStage = Convert.ToInt16(tSize.SECTION.EndValue);
                    }

                    //Default tray type is valve if no tray type is specified
                    tray.TrayType = HYSYSObjects.TrayTypeEnum.VALVE;
                    if (tSize.TYPE == TrayType.CAP)
                    {
                        tray.TrayType = HYSYSObjects.TrayTypeEnum.BUBBLECAP;
                    }
                    else if (tSize.TYPE == TrayType.SIEVE)
                    {
                        tray.TrayType = HYSYSObjects.TrayTypeEnum.SIEVE;
                    }

                    if (tSize.TRAYSPACING != null) tray.TraySpacing = UnitConverter.GetHysysValue(Common.UnitClassEnum.LENGTH, tSize.TRAYSPACING.Value, tSize.TRAYSPACING.Unit);

                    if (tSize.PASSES > 0) tray.NumberOfFlowPaths = tSize.PASSES;

                    if (tSize.FFACTOR > 0.0) tray.MaxFlooding = tSize.FFACTOR;

                    column.colTrays.Add(tray);
                }
            }
            catch (Exception)
            {
                bMappingError = true;
            }
        }

        /// <summary>
        /// A TYPE made only of digits is treated as a random packing with that number as its type
        /// code. Any other TYPE is matched to a structured packing by prefix, and an unknown prefix
        /// leaves StructurePackType unset. A TYPE that is only spaces counts as all digits after
        /// Trim, so Convert.ToInt16 gets an empty string, throws, and ends in bMappingError.
        /// </summary>
        private void ConvertPacking(HYSYSObjects.HYSYSColumn column)
        {
            try
            {
                foreach (P2RigorousDistillation.Packing objPack in PACKING)
                {
                    HYSYSObjects.columnPack pack = new HYSYSObjects.columnPack();
                    if (objPack.SECTION != null)
                    {
                        pack.StartStage = Convert.ToInt16(objPack.SECTION.StartValue);
                        pack.EndStage = Convert.ToInt16(objPack.SECTION.EndValue);
                    }

                    if (!string.IsNullOrEmpty(objPack.TYPE))
                    {
                        string packType = objPack.TYPE.ToUpper().Trim();

                        bool bRandom = true;
                        foreach (char c in packType)
                        {
                            if (!Char.IsDigit(c))
                            {
                                bRandom = false;
                            }
                        }

                        pack.IsRandomPack = bRandom;
                        if (bRandom)
                        {
                            pack.RandomPackType = Convert.ToInt16(packType);
                        }
                        else
                        {
                            if (packType.StartsWith("FLEXE"))
                            {
                                pack.StructurePackType = HYSYSObjects.StructuredPackTypeEnum.FlexeChevron;
                            }
                            else if (packType.StartsWith("FLEXI"))
                            {
                                pack.StructurePackType = HYSYSObjects.StructuredPackTypeEnum.FlexiPak;
                            }
                            else if (packType.StartsWith("INTA"))
                            {
                                pack.StructurePackType = HYSYSObjects.StructuredPackTypeEnum.IntaloxSaddles;
                            }
                            else if (packType.StartsWith("KGWI"))
                            {
                                pack.StructurePackType = HYSYSObjects.StructuredPackTypeEnum.KoschWire;
                            }
                            else if (packType.StartsWith("SULZ"))
                            {
                                pack.StructurePackType = HYSYSObjects.StructuredPackTypeEnum.SulzerGauze;
                            }
                        }
                    }
                    // SIZE is stored as the random packing size whether or not the packing is
                    // random.
                    if (objPack.SIZE != null)
                    {
                        pack.RandomPackSize = UnitConverter.GetHysysValue(Common.UnitClassEnum.LENGTH, objPack.SIZE);
                    }

                    // A diameter switches the section to RATING mode. Without one, the mode keeps
                    // its columnPack default.
                    if (objPack.DIAMETER != null)
                    {
                        pack.CalculationMode = HYSYSObjects.HydraulicsCalulationModeEnum.RATING;
                        pack.SectionDiameter = UnitConverter.GetHysysValue(Common.UnitClassEnum.LENGTH, objPack.DIAMETER);
                    }

                    column.colPacks.Add(pack);
                }
            }
            catch (Exception)
            {
                bMappingError = true;
            }
        }
        #endregion
    }
    #endregion
}
