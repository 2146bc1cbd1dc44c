/*
 * Converts one rigorous distillation column unit operation into a HYSYS column object, plus any
 * objects added to the same list, and returns them as an array. Convert2HYSYSObj builds the column
 * and copies its identity. It then calls a series of Convert helpers in a fixed order, each
 * guarded by whether its source data is present. The helpers share state through fields: product
 * conversion can change the condenser type and set the free-water and two-liquid flags, and
 * parameter conversion sets the all-stages free-water flag, all of which are read later to choose
 * the water draw and phase type. The Convert helpers shown here catch their own exceptions and set
 * bMappingError instead of rethrowing, so one failed section does not stop the sections after it.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using HYSYSObjects;
using Common;


#endregion

namespace P2Objects
{
    partial class P2RigorousDistillation : P2UnitOperationBase
    {
        /// <summary>
        /// The returned array always starts with the column, because the column is added to the
        /// list before any conversion step runs. Objects added to the list later follow it. When an
        /// exception is caught, the list is returned as it stood at that point.
        /// </summary>
        public override HYSYSBaseObject[] Convert2HYSYSObj()
        {
            List<HYSYSBaseObject> ObjList = new List<HYSYSBaseObject>();


            //HYSYS Column
            HYSYSColumn column = new HYSYSColumn();
            ObjList.Add(column);

            // UID, name and identification are copied before the try block, so the column keeps
            // its identity even if a later conversion step throws.
            column.UID = this.UID;
            column.Name = Name;

            column.IDENTIFICATION = this.IDENTIFICATION;
            // P2Paragraphy becomes the first conversion note. Later steps append notes for
            // settings that have no HYSYS counterpart.
            column.ConvertNotes.Add(P2Paragraphy);
            try
            {

                //BASIS
                if (PARAMETER != null)
                {
                    // Must run before the phase-type block near the end. For the LLEX algorithm it
                    // sets the phase type to LL, and for FREEWATER it sets _FreeWaterInAllStages;
                    // that block depends on both.
                    ConvertColumnParameter(column);
                }

                if (Feeds.Count > 0)
                {
                    ConvertFeeds(column);
                }

                if (Products != null)
                {
                    // Its place before ConvertCondenser matters. A liquid or vapor side draw on
                    // tray 1 switches Condenser.TYPE to MIXED, which ConvertCondenser then maps to
                    // a partial condenser. It also sets the free-water and two-liquid flags used
                    // further down.
                    ConvertProduct(column);
                }

                if (PseudoProducts.Count > 0)
                {
                    ConvertPseudoProduct(column);
                }

                if (Condenser != null)
                {
                    // The existence flag is set before the details are converted, so the column
                    // still records a condenser even if ConvertCondenser fails partway through.
                    column.bCondenserExist = true; 
                    ConvertCondenser(column);
                }

                if (DUTY.Count > 0)
                {
                    ConvertDuty(column);
                }

                if (Reboiler != null)
                {
                    column.bReboilerExist = true;
                    ConvertReboiler(column);
                }

                if (ColumnHeatLG != null)
                {
                    // The heat loss or gain is spread only over the trays between the condenser
                    // and the reboiler, so this step depends on Condenser, Reboiler and the stage
                    // count from PARAMETER.
                    ConvertHeatLossGain(column);
                }


                if (PA.Count > 0)
                {
                    ConvertPumpAround(column);
                }

                if (PressureData != null)
                {                    
                    ConvertPressureSetting(column);
                }

                //ESTIMATE
                if (ESTIMATE != null)
                {
                    // The flag is set whenever an ESTIMATE block exists, whatever
                    // ConvertEstimateGenerator then manages to copy.
                    column.CheckProgramGenerateEstimates = true;
                    ConvertEstimateGenerator(column);
                }

                if (TempProfileEstimate.Count > 0)
                {
                    ConvertTempProfileEst(column);
                }

                if (VaporProfileEstimate.Count > 0)
                {
                    ConvertVapFlowProfileEst(column);
                }

                if (LiquidProfileEstimate.Count > 0)
                {
                    ConvertLiqFlowProfileEst(column);
                }

                if (CompositionProfileEstimate.Count > 0)
                {
                    ConvertCompositionProfileEst(column);
                }
                if (FreewaterRatioEstimate.Count > 0)
                {
                    // Free-water ratio estimates are not converted, and neither are the tray
                    // efficiencies, component efficiencies and efficiency scaling factor below.
                    // Each only leaves a localized note carrying this unit's UID on the column.
                    column.ConvertNotes.Add(string.Format(P2Globalization.GetString("FreeWaterEstNotConvert"), this.UID));
                }

                if (GlobalSpec.Count > 0)
                {
                    // Global and local specs and defines are handed to the column as they are,
                    // with no unit conversion at this point.
                    column.GlobalSpec = GlobalSpec;
                }

                if (GlobalDefine.Count > 0)
                {
                    column.GlobalDefine = GlobalDefine;
                }

                if (LocalSpec.Count > 0)
                {
                    column.LocalSpec = LocalSpec;
                }

                if (LocalDefine.Count > 0)
                {
                    column.LocalDefine = LocalDefine;
                }

                if (VARY.Count > 0)
                {
                    ConvertSpecVary(column);
                }

                //TRAY EFFICIENCIES
                if (TrayEff != null)
                {
                    column.ConvertNotes.Add(string.Format(P2Globalization.GetString("TrayEffEstNotConvert"), this.UID));
                }

                if (CompEff != null)
                {
                    column.ConvertNotes.Add(string.Format(P2Globalization.GetString("CompEffEstNotConvert"), this.UID));
                }

                if (EFactor != null)
                {
                    column.ConvertNotes.Add(string.Format(P2Globalization.GetString("EffScalingFactorNotConvert"), this.UID));
                }

                //TSIZE
                if(TRATE.Count > 0)
                {
                    ConvertTRate(column);
                }
                
                if(TSIZE.Count > 0)
                {
                    ConvertTSize(column);
                }

                if (PACKING.Count > 0)
                {
                    ConvertPacking(column);
                }

                if (TOLERANCE != null)
                {
                    ConvertTolerance(column);
                }

                if (String.IsNullOrEmpty(METHOD) == false)
                {
                    // The method name is translated to a HYSYS fluid package name by lookup. A
                    // null or empty METHOD leaves the column's fluid package untouched.
                    column.FluidPackage = HYSYSFluidPackages.GetMethodName(METHOD);
                }

                if (VLLECHECK != null)
                {
                    ConvertVLLECheck(column);
                }

                //WATER因素也会导致需要Water draw的
                if (_FreeWaterInCondenser == true || this._TwoLiquidPhaseExisted == true)
                {
                    // A condenser water draw is requested in two cases: a WATER product leaves
                    // from tray 1, as found by CheckWaterPhase, or any L1/L2 draw or partial
                    // product was seen. ConvertProduct is the only code here that sets either
                    // flag, so this check must come after it.
                    column.bDrawWaterFromCondenser = true; 
                }

                //PhaseType 32 * 0 500 String 37 String 33 OPTION FIELD_ID37,32,33,C
                if (PARAMETER.ALGORITHM != ColumnAlgorithmType.LLEX)
                {
                    // LLEX is skipped so that the LL phase type set by ConvertColumnParameter is
                    // not overwritten. Otherwise two liquid phases take priority over free water
                    // in all stages, and QUICK is the fallback. For example, a column with an
                    // L2DRAW product and FREEWATER set gets THREE.
                    if (_TwoLiquidPhaseExisted == true)
                    {
                        column.PhaseType = ColumnPhaseEnum.THREE;
                    }
                    else if (_FreeWaterInAllStages == true)
                    {
                        column.PhaseType = ColumnPhaseEnum.LDRAWWATER;
                    }
                    else
                    {
                        column.PhaseType = ColumnPhaseEnum.QUICK;
                    }
                }
                
                // Called only after every stream ID, product and spec has been recorded on the
                // column. It receives the same list that is returned, so anything it adds to that
                // list is part of the result.
                column.SetCreateStreams(ObjList);

                ConvertHCurves(column);
                 
            }
            catch (Exception e)
            {
                // The goto leaves the method's body after the finally block has run. The finally
                // block logs a level-4 warning whenever bMappingError is set. That includes errors
                // flagged and swallowed inside the helpers, even when no exception reaches this
                // catch.
                bMappingError = true;
                goto EndOfUO;
            }
            finally
            {
                if (bMappingError)
                {
                    DebugPrint.OutputDebugString( DebugLevel.Level4, WarningLevel.Level4, string.Format(P2Globalization.GetString("ConvertUO"), "Column", this.UID));
                }
            }

            EndOfUO: ;
            return (ObjList.ToArray());
        }


        private void ConvertColumnParameter(HYSYSColumn column)
        {
            ColumnAlgorithmType algorithm = PARAMETER.ALGORITHM;

            try
            {
                if (algorithm.ToString().Length > 0)
                {
                    // Three algorithms share the default solver and CHEMDIST maps to the
                    // strong-electrolyte solver. LLEX changes the phase type instead of the
                    // solver, and RATEFRAC only adds a note. Any other algorithm leaves
                    // SolvingMethod as it was.
                    if (
                        (algorithm == ColumnAlgorithmType.STDIO) ||
                        (algorithm == ColumnAlgorithmType.SURE) ||
                        (algorithm == ColumnAlgorithmType.ENHANCEDIO)
                       )
                    {
                        column.SolvingMethod = SolveMethodTypeEnum.Default;
                    }
                    else if (algorithm == ColumnAlgorithmType.CHEMDIST)
                    {
                        column.SolvingMethod = SolveMethodTypeEnum.Strong_Electrolytes;
                    }
                    else if (algorithm == ColumnAlgorithmType.LLEX)
                    {
                        column.PhaseType = ColumnPhaseEnum.LL;                        
                    }
                    else if (algorithm == ColumnAlgorithmType.RATEFRAC)
                    {
                        column.ConvertNotes.Add( string.Format( P2Globalization.GetString("RateFracNotConvert"), this.UID ) );
                    }
                }

                // Iteration and stage counts are copied only when positive, so zero or a negative
                // value keeps the column's own value. PARAMETER.StageNumber itself is still used
                // unchanged elsewhere in this class, for the bottoms tray and the heat-loss tray
                // range.
                if (PARAMETER.MaxInteration > 0)
                {
                    column.MaxInterationNumber = PARAMETER.MaxInteration;
                }

                if (PARAMETER.StageNumber > 0)
                {
                    column.stageNumber = PARAMETER.StageNumber;
                }

                if(PARAMETER.FREEWATER)
                {
                    _FreeWaterInAllStages = true;                    
                }

                // The damping factor is set unconditionally, with an empty unit string, from
                // whatever value DAMP holds.
                column.fixingDampFactor = new DoubleValue("", PARAMETER.DAMP);
            }
            catch (Exception e)
            {
                bMappingError = true;
                goto EndOfTag;
            }

        EndOfTag: ;
        }

        private void ConvertFeeds(HYSYSColumn column)
        {
            try
            {
                // Each feed is registered twice: as an inlet stream and in the feed-to-tray map.
                // SeparateFeed is copied once after the loop, so it applies to the column as a
                // whole, not to each feed.
                foreach (ColumnFeed feed in Feeds)
                {
                    column.InletStreams.Add(feed.FeedID);
                    column.ColumnFeeds.Add(feed.FeedID, feed.FeedTrayNumber);
                }

                column.bFlashFeed = SeparateFeed;
            }
            catch (Exception e)
            {
                bMappingError = true;
                goto EndOfTag;
            }

        EndOfTag: ;
        }

        private void ConvertProduct(HYSYSColumn column)
        {
            try
            {                
                // These flags record whether a liquid (L or L1) or vapor (V) side draw leaves tray
                // 1, the condenser stage. SetSideDrawProduct can only set them to true, and the
                // overhead block below reads them.
                bool bLDrawFromCondenser = false;
                bool bVDrawFromCondenser = false;

                if(Products.LDRAW.Count > 0)
                {
                    SetSideDrawProduct(Products.LDRAW, column, ref bLDrawFromCondenser, ref bVDrawFromCondenser, "L");
                }
                if(Products.VDRAW.Count > 0)
                {
                    SetSideDrawProduct(Products.VDRAW, column, ref bLDrawFromCondenser, ref bVDrawFromCondenser, "V");
                }
                if(Products.WATER.Count > 0)
                {
                    // Water draws are scanned for tray 1 before being registered, so a water
                    // product taken from the condenser turns on _FreeWaterInCondenser.
                    CheckWaterPhase(Products.WATER);
                    SetSideDrawProduct(Products.WATER, column, ref bLDrawFromCondenser, ref bVDrawFromCondenser, "W");
                }
                if(Products.L1DRAW.Count > 0)
                {
                    // Any first or second liquid-phase draw or partial product marks two liquid
                    // phases. That later selects the THREE phase type and a condenser water draw.
                    // Partial products are registered with the same L1/L2 tag as full draws.
                    this._TwoLiquidPhaseExisted = true;
                    SetSideDrawProduct(Products.L1DRAW, column, ref bLDrawFromCondenser, ref bVDrawFromCondenser, "L1");
                }
                if(Products.L2DRAW.Count > 0)
                {
                    this._TwoLiquidPhaseExisted = true;
                    SetSideDrawProduct(Products.L2DRAW, column, ref bLDrawFromCondenser, ref bVDrawFromCondenser, "L2");
                }
                if(Products.L1PART.Count > 0)
                {
                    this._TwoLiquidPhaseExisted = true; 
                    SetSideDrawProduct(Products.L1PART, column, ref bLDrawFromCondenser, ref bVDrawFromCondenser, "L1");                    
                }
                if(Products.L2PART.Count > 0)
                {
                    this._TwoLiquidPhaseExisted = true; 
                    SetSideDrawProduct(Products.L2PART, column, ref bLDrawFromCondenser, ref bVDrawFromCondenser, "L2");
                }

                if (String.IsNullOrEmpty(Products.OVHDProductID) == false)
                {
                    // With a liquid side draw from the condenser, the overhead is treated as the
                    // vapor product and its flow rate is renamed V. With a vapor side draw it is
                    // renamed L. Either case makes the condenser MIXED, which ConvertCondenser
                    // maps to a partial condenser. When both flags are set, the liquid branch is
                    // taken.
                    if (bLDrawFromCondenser == true)
                    {
                        if (Products.OVHD.FlowRate != null)
                        {
                            Products.OVHD.FlowRate.Name = "V";
                        }
                        Condenser.TYPE = CondenserType.MIXED;
                    }
                    else if(bVDrawFromCondenser == true)
                    {
                        if (Products.OVHD.FlowRate != null)
                        {
                            Products.OVHD.FlowRate.Name = "L";
                        }
                        Condenser.TYPE = CondenserType.MIXED;
                    }                   
                    
                    column.OutletStreams.Add(Products.OVHDProductID);
                    Dictionary<int, TypeUnitValue> TrayToFlowRate_ = new Dictionary<int,TypeUnitValue>();
                    TypeUnitValue flowrate = null; 
                    if (Products.OVHD.FlowRate != null)
                    {
                        // A rate named V whose Type contains V, compared in upper case, is
                        // converted as a standard gas rate and renamed V again after conversion.
                        // Every other rate is converted as a molar flow. For example, a liquid
                        // draw on tray 1 renames the overhead rate V, so a Type such as "v" then
                        // takes the gas-rate path.
                        if (Products.OVHD.FlowRate.Name == "V" && Products.OVHD.FlowRate.Type.ToUpper().Contains("V"))
                        {
                            flowrate = UnitConverter.GetHysysStdGasVRate( new DoubleValue(Products.OVHD.FlowRate.Unit, Products.OVHD.FlowRate.Value), Products.OVHD.FlowRate.Type);
                            flowrate.Name = "V";
                        }
                        else
                        {
                            flowrate = UnitConverter.GetHysysValue(UnitClassEnum.UCUMOLARFLOW, Products.OVHD.FlowRate);
                        }                        
                    }
                    // The overhead is keyed to tray 1 and the bottoms to the last stage. When no
                    // flow rate was given, the value stored is null, but the product is still
                    // registered as an outlet.
                    TrayToFlowRate_.Add(1, flowrate);
                    column.ColumnProducts.Add(Products.OVHDProductID, TrayToFlowRate_);
                }

                if (String.IsNullOrEmpty(Products.BTMSProductID) == false)
                {
                    column.OutletStreams.Add(Products.BTMSProductID);
                    Dictionary<int, TypeUnitValue> TrayToFlowRate_ = new Dictionary<int, TypeUnitValue>();
                    TypeUnitValue flowrate = null;
                    if (Products.BTMS.FlowRate != null)
                    {
                        flowrate = UnitConverter.GetHysysValue(UnitClassEnum.UCUMOLARFLOW, Products.BTMS.FlowRate);
                    }
                    // PARAMETER.StageNumber is used as it is, so the bottoms product sits on the
                    // last stage; in a 20-stage column its key is 20.
                    TrayToFlowRate_.Add(PARAMETER.StageNumber, flowrate);
                    column.ColumnProducts.Add(Products.BTMSProductID, TrayToFlowRate_);
                }


            }
            catch (Exception e)
            {
                bMappingError = true;
                goto EndOfTag;
            }

        EndOfTag: ;
        }

        /// <summary>
        /// Sets _FreeWaterInCondenser when any water draw in the map leaves from tray 1, stopping
        /// at the first match. It never clears the flag, so a flag set earlier stays set.
        /// </summary>
        private void CheckWaterPhase( Dictionary<string, TrayFlowRate> dict)
        {
            foreach ( TrayFlowRate trayFlowRate in dict.Values )
            {
                if (trayFlowRate.TrayNumber == 1)
                {
                    this._FreeWaterInCondenser = true;                    
                    break;
                }
            }
        }

        private void SetSideDrawProduct(Dictionary<string, TrayFlowRate> dict, 
                                        HYSYSColumn column,
                                        ref bool bLDrawFromCondenser, ref bool bVDrawFromCondenser, 
                                        string phase)
        {
            // Each product gets its own one-entry tray-to-flow map, with its flow converted as a
            // molar flow. Only L and L1 draws on tray 1 set the liquid flag, and only V sets the
            // vapor flag. W and L2 draws on tray 1 leave both flags alone.
            foreach (string productId in dict.Keys)
            {
                column.OutletStreams.Add(productId);
                Dictionary<int, TypeUnitValue> TrayToFlowRate_ = new Dictionary<int, TypeUnitValue>();
                TrayFlowRate trayFlowRate = new TrayFlowRate();
                trayFlowRate.FlowRate = UnitConverter.GetHysysValue(UnitClassEnum.UCUMOLARFLOW, dict[productId].FlowRate);
                trayFlowRate.TrayNumber = dict[productId].TrayNumber;
                if (trayFlowRate.TrayNumber == 1)
                {
                    if (phase.Equals("L") || phase.Equals("L1"))
                    {
                        bLDrawFromCondenser = true;
                    }
                    else if (phase.Equals("V"))
                    {
                        bVDrawFromCondenser = true;
                    }                    
                }
                TrayToFlowRate_.Add(trayFlowRate.TrayNumber, trayFlowRate.FlowRate);
                column.ColumnProducts.Add(productId, TrayToFlowRate_);
            }
        }

        private void ConvertPseudoProduct(HYSYSColumn column)
        {
            try
            {
                // Qualifiers are matched by prefix in this order: NET, TOT, PA, then the three
                // reboiler constants. For the first three, the letter inside the parentheses
                // chooses between liquid and vapor. A qualifier that matches no prefix, or has a
                // letter other than L or V, is skipped without a note.
                foreach (ColumnPseudoProduct pseudoProduct in PseudoProducts)
                {
                    if (pseudoProduct.PseudoStream.Qualifier.StartsWith(CUnitOperation.NET))
                    {
                        if( ParseUtilty.GetParentheses(pseudoProduct.PseudoStream.Qualifier.Trim()) == "L" )
                        {
                            column.ExportNetLiquidFlow.Add(pseudoProduct.PseudoStream.Value, pseudoProduct.SourceTrayNumber);
                        }
                        else if (ParseUtilty.GetParentheses(pseudoProduct.PseudoStream.Qualifier.Trim()) == "V")
                        {
                            column.ExportNetVaporFlow.Add(pseudoProduct.PseudoStream.Value, pseudoProduct.SourceTrayNumber);
                        }
                    }
                    else if (pseudoProduct.PseudoStream.Qualifier.StartsWith("TOT"))
                    {
                        if (ParseUtilty.GetParentheses(pseudoProduct.PseudoStream.Qualifier.Trim()) == "L")
                        {
                            column.ExportTotalLiquidFlow.Add(pseudoProduct.PseudoStream.Value, pseudoProduct.SourceTrayNumber);
                        }
                        else if (ParseUtilty.GetParentheses(pseudoProduct.PseudoStream.Qualifier.Trim()) == "V")
                        {
                            column.ExportTotalVaporFlow.Add(pseudoProduct.PseudoStream.Value, pseudoProduct.SourceTrayNumber);                            
                        }
                    }
                    else if (pseudoProduct.PseudoStream.Qualifier.StartsWith(CUnitOperation.PA))
                    {
                        // Pump-around pseudo products need both ends, so the source and target
                        // trays are stored as a string range rather than a single tray.
                        RangeValue rv = new RangeValue();
                        rv.StartValue = pseudoProduct.SourceTrayNumber.ToString();
                        rv.EndValue = pseudoProduct.TargetTrayNumber.ToString();
                        
                        if (ParseUtilty.GetParentheses(pseudoProduct.PseudoStream.Qualifier.Trim()) == "L")
                        {
                            column.ExportPumpAroundLiquidFlow.Add(pseudoProduct.PseudoStream.Value, rv);
                        }
                        else if (ParseUtilty.GetParentheses(pseudoProduct.PseudoStream.Qualifier.Trim()) == "V")
                        {
                            column.ExportPumpAroundVaporFlow.Add(pseudoProduct.PseudoStream.Value, rv);
                        }
                    }
                    else if (pseudoProduct.PseudoStream.Qualifier.StartsWith(CUnitOperation.TSFEED))
                    {
                        // Each of the three reboiler exports holds one stream name, so a later
                        // pseudo product with the same qualifier prefix replaces an earlier one.
                        column.ExportFeedToReboiler = pseudoProduct.PseudoStream.Value;
                    }
                    else if (pseudoProduct.PseudoStream.Qualifier.StartsWith(CUnitOperation.TSLIQUID))
                    {
                        column.ExportLiquidFromReboiler = pseudoProduct.PseudoStream.Value;
                    }
                    else if (pseudoProduct.PseudoStream.Qualifier.StartsWith(CUnitOperation.TSVAPOR))
                    {
                        column.ExportVaporFromReboiler = pseudoProduct.PseudoStream.Value;
                    }

                }
            }
            catch (Exception e)
            {
                bMappingError = true;
                goto EndOfTag;
            }

        EndOfTag: ;
        }

        private void ConvertCondenser(HYSYSColumn column)
        {
            try
            {
                
                //CondenserType does not need reverse. P2 allow more condenser type which HYSYS dpesn't have
                if (Condenser.TYPE == CondenserType.TOTALREFLUX)
                {
                    // TOTALREFLUX maps to no condenser, and MIXED, which ConvertProduct may have
                    // set, maps to a partial condenser. BUBB, DTBB and TFIX all collapse into a
                    // total condenser. A type not listed leaves the column's condenser type as it
                    // was.
                    column.CondenserType = HYSYSCondenserTypeEnum.NoCondenser;
                }
                else if (Condenser.TYPE == CondenserType.MIXED)
                {
                    column.CondenserType = HYSYSCondenserTypeEnum.PartialCondenserOnly;
                }
                else if (Condenser.TYPE == CondenserType.BUBB)
                {
                    column.CondenserType = HYSYSCondenserTypeEnum.TotalCondenser;
                }
                else if (Condenser.TYPE == CondenserType.DTBB)
                {
                    column.CondenserType = HYSYSCondenserTypeEnum.TotalCondenser;
                }
                else if (Condenser.TYPE == CondenserType.TFIX)
                {
                    column.CondenserType = HYSYSCondenserTypeEnum.TotalCondenser;
                }

                if (Condenser.PRESSURE != null)
                {
                    // Each condenser value is converted into HYSYS units with its own unit class.
                    // Pressure uses the pressure class, the temperature and the temperature
                    // estimate use the temperature class, and DT uses the temperature-difference
                    // class.
                    column.CondenserPressure = UnitConverter.GetHysysValue(UnitClassEnum.UCUMPRESSURE, Condenser.PRESSURE);
                }

                if (Condenser.TESTIMATE != null)
                {
                    column.CondenserEstimateTemp = UnitConverter.GetHysysValue(UnitClassEnum.UCUMTEMPERATURE, Condenser.TESTIMATE);
                }

                if (Condenser.TEMPERATURE != null)
                {
                    column.CondenserTemperature = UnitConverter.GetHysysValue(UnitClassEnum.UCUMTEMPERATURE, Condenser.TEMPERATURE);
                }

                if (Condenser.DT != null)
                {
                    column.CondenserSubcoolDT = UnitConverter.GetHysysValue(UnitClassEnum.UCUMDELTATEMPERATURE, Condenser.DT);
                }
            }
            catch (Exception e)
            {
                bMappingError = true;
                goto EndOfTag;
            }

        EndOfTag: ;
        }

        private void ConvertDuty(HYSYSColumn column)
        {
            try
            {
                foreach (ColumnDuty d in DUTY)
                {
                    // dutyValue starts as an empty value, so a duty without DutyValue still gets a
                    // name and an entry. Each duty is stored under its ID in a one-entry
                    // tray-to-duty map, and DutyNO maps that ID to itself.
                    TypeUnitValue dutyValue = new TypeUnitValue();
                    
                    if (d.DutyValue != null)
                    {
                        dutyValue = UnitConverter.GetHysysValue(UnitClassEnum.UCUMENERGYFLOW, d.DutyValue.Value, d.DutyValue.Unit, "");
                    }
                    dutyValue.Name = d.Name;
                    
                    Dictionary<int, TypeUnitValue> dut = new Dictionary<int, TypeUnitValue>();
                    dut.Add(d.TrayNumber, dutyValue);
                    column.DutySpec.Add(d.ID, dut);
                    column.DutyNO.Add(d.ID, d.ID);
                    
                }
            }
            catch (Exception e)
            {
                bMappingError = true;
                goto EndOfTag;
            }

        EndOfTag: ;
        }

        private void ConvertReboiler(HYSYSColumn column)
        {
            try
            {
                // KETTLE maps directly. A thermosiphon chooses between the two HYSYS thermosiphon
                // types by whether it has a baffle. Any other type leaves the reboiler type unset.
                if (Reboiler.TYPE == ReboilerType.KETTLE)
                {
                    column.ReboilerType = HYSYSReboilerTypeEnum.KETTLE;
                }
                else if (Reboiler.TYPE == ReboilerType.THERMOSIPHON)
                {                    
                    if (Reboiler.HasBaffle == true)
                    {
                        column.ReboilerType = HYSYSReboilerTypeEnum.THERMOSIPHON1;
                    }
                    else
                    {
                        column.ReboilerType = HYSYSReboilerTypeEnum.THERMOSIPHON2;
                    }
                }


                // The remaining reboiler fields are optional and each is converted only when
                // present. Rates use molar flow, fractions and ratio estimates use the fraction
                // class, and temperature and temperature rise use separate temperature classes.
                if (Reboiler.RATE != null)
                {
                    column.ReboilerCirculationRate = UnitConverter.GetHysysValue(UnitClassEnum.UCUMOLARFLOW, Reboiler.RATE);
                }

                if (Reboiler.LFRAC != null)
                {
                    column.ReboilerReturnStreamLiquidFrac = UnitConverter.GetHysysValue(UnitClassEnum.UCUMFRACTION, Reboiler.LFRAC);
                }

                if (Reboiler.VFRAC != null)
                {
                    column.ReboilerReturnStreamVaporFrac = UnitConverter.GetHysysValue(UnitClassEnum.UCUMFRACTION, Reboiler.VFRAC);
                }

                if (Reboiler.TEMP != null)
                {
                    column.ReboilerTemperature = UnitConverter.GetHysysValue(UnitClassEnum.UCUMTEMPERATURE, Reboiler.TEMP);
                }

                if (Reboiler.DT != null)
                {
                    column.ReboilerTemperatureRise = UnitConverter.GetHysysValue(UnitClassEnum.UCUMDELTATEMPERATURE, Reboiler.DT);
                }

                if (Reboiler.LFEST != null)
                {
                    column.ReboilerLiqProdToReboilerFeedRatioEstimate = UnitConverter.GetHysysValue(UnitClassEnum.UCUMFRACTION, Reboiler.LFEST);
                }

                if (Reboiler.VFEST != null)
                {
                    column.ReboilerVapProdToTeboilerFeedRatioEstimate = UnitConverter.GetHysysValue(UnitClassEnum.UCUMFRACTION, Reboiler.VFEST);
                }

                if (Reboiler.RTEST != null)
                {
                    column.ReboilerMolarFeedFlowrateEstimate = UnitConverter.GetHysysValue(UnitClassEnum.UCUMOLARFLOW, Reboiler.RTEST);
                }
            }
            catch (Exception e)
            {
                bMappingError = true;
                goto EndOfTag;
            }

        EndOfTag: ;
        }

        private void ConvertHeatLossGain(HYSYSColumn column)
        {
            int Number_of_Stages = this.PARAMETER.StageNumber; 

            try
            {
                int StartTray;
                int EndTray;
                // Only one of three forms is used, checked in this order: a per-tray profile, an
                // overall column value split evenly, or a single QTRAY value applied to every
                // tray. All three cover the trays from GetStartTray to GetEndTray, which leaves
                // out the condenser and reboiler stages.
                if (ColumnHeatLG.QSPEC.Count > 0)
                //heat loss/gain profile                  
                {
                    SortedDictionary<int, DoubleValue> dutySDInput = new SortedDictionary<int, DoubleValue>();

                    foreach (QSpecification qSpec in ColumnHeatLG.QSPEC)
                    {
                        // The sorted dictionary keeps trays in ascending order, which lets the
                        // interpolation pair each specified tray with the next one. A tray given
                        // twice makes Add throw, and the catch then marks a mapping error.
                        dutySDInput.Add(qSpec.TrayNumber, qSpec.QValue);
                    }

                    // After interpolation, every tray between the lowest and highest specified
                    // tray has a value. The loop below reads trays StartTray to EndTray from that
                    // filled map.
                    LinearInterpolationHeatLossGain(dutySDInput);

                    StartTray = GetStartTray();
                    EndTray = GetEndTray();

                    for (int i = StartTray; i <= EndTray; i++)
                    {
                        DoubleValue val = dutySDInput[i];

                        SetDutySpecForHeatLossGain(val, column, i);
                    }
                }
                else if (ColumnHeatLG.QCOLUMN != null)
                //Overall Heat Loss/gain 
                {
                    DoubleValue val = new DoubleValue();
                    // The overall value is divided by the number of trays left after removing the
                    // condenser and reboiler, which matches the number of trays the loop covers.
                    // For example, 10 stages with both present give 8, so a QCOL of 80 becomes 10
                    // on each of trays 2 to 9, in the unit of QCOL.
                    int stage = Number_of_Stages;
                    if (Condenser != null)
                    {
                        stage = stage - 1;
                    }
                    if (Reboiler != null)
                    {
                        stage = stage - 1;
                    }

                    StartTray = GetStartTray();
                    EndTray = GetEndTray();

                    val.Value = ColumnHeatLG.QCOLUMN.QCOL.Value / stage;
                    val.Unit = ColumnHeatLG.QCOLUMN.QCOL.Unit; 

                    for (int i = StartTray; i <= EndTray; i++)
                    {
                        SetDutySpecForHeatLossGain(val, column, i);
                    }
                }
                else if (ColumnHeatLG.QTRAY != null)
                //Heat Loss/gain specification at specified tray
                {
                    StartTray = GetStartTray();
                    EndTray = GetEndTray();

                    for (int i = StartTray; i <= EndTray; i++)
                    {
                        SetDutySpecForHeatLossGain(ColumnHeatLG.QTRAY, column, i);
                    }
                }
            }
            catch (Exception e)
            {
                this.bMappingError = true;
                goto EndOfUO;
            }

        EndOfUO: ;
        }

        /// <summary>
        /// The condenser occupies tray 1, so heat specs start at tray 2 when a condenser exists and
        /// at tray 1 when it does not.
        /// </summary>
        private int GetStartTray()
        {
            int StartTray;
            if (Condenser == null)
            {
                StartTray = 1;
            }
            else
            {
                StartTray = 2;
            }
            return StartTray;
        }

        /// <summary>
        /// The reboiler occupies the last stage, so heat specs stop one tray before it. With 10
        /// stages and a reboiler, the last tray covered is 9.
        /// </summary>
        private int GetEndTray()
        {
            int EndTray;
            if (Reboiler == null)
            {
                EndTray = this.PARAMETER.StageNumber;
            }
            else
            {
                EndTray = this.PARAMETER.StageNumber - 1;
            }
            return EndTray;
        }

        /// <summary>
        /// Fills the gaps between consecutive specified trays by linear interpolation and adds the
        /// new trays to the same dictionary. Keys are copied to a list first because the dictionary
        /// gains entries during the walk. Example: tray 2 = 10 and tray 5 = 40 add tray 3 = 20 and
        /// tray 4 = 30. Filled values take the upper tray's unit, and trays outside the first and
        /// last key get nothing.
        /// </summary>
        private void LinearInterpolationHeatLossGain(SortedDictionary<int, DoubleValue> dutySDInput)
        {
            int i = 0; 
            int j = 0; 
            List<int> temp = dutySDInput.Keys.ToList();
            DoubleValue topVal = null;
            DoubleValue bottomVal = null; 


            foreach (int key in temp)
            {
                
                // The first key only sets the upper tray.
                if (topVal == null)
                {
                    i = key;
                    topVal = dutySDInput[i];
                }
                else
                {
                    j = key;
                    bottomVal = dutySDInput[j];

                    for (int k = i + 1; k < j; k++)
                    {
                        DoubleValue dv = new DoubleValue();
                        dv.Unit = topVal.Unit;
                        dv.Value = topVal.Value + (bottomVal.Value - topVal.Value) * (k - i) / (j - i);
                        dutySDInput.Add(k, dv);
                    }
                    i = j;
                    topVal = bottomVal;
                }
                
            }
        }

        /// <summary>
        /// Converts one tray's heat loss or gain to HYSYS energy-flow units and takes an id from
        /// column.getDutyNO. The value is stored under that id as a one-entry stage-to-value map,
        /// so each tray becomes a separate spec.
        /// </summary>
        private void SetDutySpecForHeatLossGain(DoubleValue val, HYSYSColumn column, int Stage)
        {
            int id = 0;

            //HYSYS stage is from 0 to N-1and typeunitvalue unit Wtt, Btu/hr |  Kcal/hr, userdefined flag is false
            TypeUnitValue hysysVal = UnitConverter.GetHysysValue(UnitClassEnum.UCUMENERGYFLOW,val.Value, val.Unit, ""); 

            id = column.getDutyNO();

            Dictionary<int, TypeUnitValue> pair = new Dictionary<int, TypeUnitValue>();
            pair.Add(Stage, hysysVal);

            column.HeatLossGainSpec.Add(id, pair);
        }

        private void ConvertPumpAround(HYSYSColumn column)
        {
            try
            {
                foreach (ColumnPumpAroundAndBypass pa in PA)
                {

                    // Each source pump-around becomes one PumpAround. A return pressure and the
                    // all-pump-around option are not carried over; they only add notes naming the
                    // unit and the pump-around, and the pump-around is still added to the column.
                    PumpAround pumpArd = new PumpAround();

                    pumpArd.SourceTrayNo = pa.SourceTray;
                    pumpArd.TargetTrayNo = pa.TargetTray;
                    pumpArd.DrawPhase = pa.PHASE;

                    if (pa.PRESSURE != null)
                    {
                        //hysys no return tray pressure                        
                        column.ConvertNotes.Add(String.Format(P2Globalization.GetString("PAReturnPNotConvert"), this.UID, pa.NAME));                        
                    }

                    pumpArd.paId = pa.paId;

                    if ((String.IsNullOrEmpty(pa.NAME) == false))
                    {
                        pumpArd.Name = pa.NAME;
                    }
                    
                    if (pa.RATE != null)
                    {
                        pumpArd.PumparoundRate = UnitConverter.GetHysysValue(UnitClassEnum.UCUMOLARFLOW, pa.RATE);
                    }

                    if (pa.LFRAC != null)
                    {
                        // The return liquid fraction is copied without unit conversion, unlike the
                        // rate and temperatures around it.
                        pumpArd.ReturnStreamLiqFrac = pa.LFRAC;
                    }

                    if (pa.TEMP != null)
                    {
                        pumpArd.ReturnStreamTemp = UnitConverter.GetHysysValue(UnitClassEnum.UCUMTEMPERATURE, pa.TEMP); 
                    }

                    if (pa.DT != null)
                    {
                        pumpArd.ReturnStreamTempChange = UnitConverter.GetHysysValue(UnitClassEnum.UCUMDELTATEMPERATURE, pa.DT);
                    }

                    if (pa.AllPumpAround == true)
                    {
                        //do not support allpumparound
                        column.ConvertNotes.Add(String.Format(P2Globalization.GetString("AllPANotConvert"), this.UID, pa.NAME));
                    }

                    column.PA.Add(pumpArd);
                }
            }
            catch (Exception e)
            {
                bMappingError = true;
                goto EndOfTag;
            }

        EndOfTag: ;
        }
    }
}
