/*
 * Checks the HYSYSColumn objects made from small input files under Inputs. Each test builds a
 * Converted, which reads and converts one file, then fetches columns by UID and compares feeds,
 * products, condenser and reboiler, pressures, duty and global specs, vary lists, pumparounds,
 * hydraulics and side strippers with values fixed in the input. Messages are read from the static
 * DebugPrint.Messages, which is one reason the assembly runs its tests one at a time.
 */
using System.Linq;
using Common;
using HYSYSObjects;
using Xunit;

namespace P2Convert.Tests
{
    public class ColumnTests
    {
        [Fact]
        public void PartialCondenserColumnTakesFeedTraysProductsPressureProfileSpecsAndVaries()
        {
            var converted = new Converted("col_partial.inp");

            // Unit fails the test unless exactly one HYSYSColumn in the converted objects has UID
            // T1.
            var column = converted.Unit<HYSYSColumn>("T1");
            Assert.Equal(12, column.stageNumber);
            // Inlets keep input order, and ColumnFeeds maps each feed stream to its tray number.
            Assert.Equal(new[] { "F1", "F2" }, column.InletStreams);
            Assert.Equal(4, column.ColumnFeeds["F1"]);
            Assert.Equal(7, column.ColumnFeeds["F2"]);
            Assert.Equal(new[] { "V1", "B1" }, column.OutletStreams);
            // ColumnProducts maps a product to its tray and the rate set there, so V1 is drawn at
            // tray 1 and B1 at the bottom tray 12.
            var overhead = column.ColumnProducts["V1"][1];
            Assert.Equal("kgmole/h", overhead.Unit);
            Assert.Equal(40, overhead.Value);
            Assert.True(column.ColumnProducts["B1"].ContainsKey(12));

            Assert.True(column.bCondenserExist);
            Assert.Equal(HYSYSCondenserTypeEnum.PartialCondenserOnly, column.CondenserType);
            Assert.True(column.bReboilerExist);
            Assert.Equal(HYSYSReboilerTypeEnum.KETTLE, column.ReboilerType);

            // Only trays given in the input appear as keys, in ascending order, not one entry per
            // tray.
            Assert.Equal(new[] { 1, 2, 12 }, column.PressureProfile.Keys);
            Assert.Equal("bar", column.PressureProfile[12].Unit);
            Assert.Equal(11, column.PressureProfile[12].Value);
            // The final argument is the number of decimal places compared, allowing for rounding
            // in derived pressures.
            Assert.Equal(10.2, column.ColumnTopPressure.Value, 6);
            Assert.Equal(0.2, column.CondenserPressureDrop.Value, 6);
            Assert.Equal(10.92, column.ColumnBottomPressure.Value, 6);

            // Duty 1 on the condenser, -1 M*KCAL/H.
            var condenserDuty = column.DutySpec[1][1];
            Assert.Equal("kJ/h", condenserDuty.Unit);
            // A kcal is 4.1868 kJ, so -1e6 kcal/h becomes -4186800 kJ/h, compared to 3 decimal
            // places.
            Assert.Equal(-4186800, condenserDuty.Value, 3);

            // Global specs follow the product order, so the first is the V1 rate of 40.
            Assert.Equal(new[] { "V1", "B1" }, column.GlobalSpec.Select(s => s.PrimaryID));
            Assert.Equal(40, column.GlobalSpec[0].Value.Value);
            // Vary IDs are strings naming the duties, here condenser duty 1 and duty 2.
            Assert.Equal(new[] { "1", "2" }, column.VaryDutyIDs);

            // A pumparound pseudo product written before another keeps its trays.
            Assert.Equal("6", column.ExportPumpAroundLiquidFlow["PA5"].StartValue);
            Assert.Equal("3", column.ExportPumpAroundLiquidFlow["PA5"].EndValue);
            Assert.Equal(3, column.ExportNetLiquidFlow["NL5"]);
            // QSPEC from tray 2 fills trays 2 to 11 by interpolation, 0.1 to 1 M*KCAL/H.
            Assert.Equal(Enumerable.Range(2, 10), column.HeatLossGainSpec.Values.Select(tray => tray.Keys.Single()));
            // At tray 2 the interpolation starts at 0.1e6 kcal/h, which is 0.1 × 4186800 = 418680
            // kJ/h.
            Assert.Equal(418680, column.HeatLossGainSpec.Values.First()[2].Value, 3);
            // No message names T1, so reading and converting gave no complaint for this column.
            Assert.DoesNotContain(DebugPrint.Messages, m => m.Contains("T1"));
        }

        [Fact]
        public void TotalCondenserColumnTakesPressureSpecEstimateQualifiersAndTraySizingAndPacking()
        {
            var converted = new Converted("col_total.inp");

            var column = converted.Unit<HYSYSColumn>("T2");
            Assert.Equal(HYSYSCondenserTypeEnum.TotalCondenser, column.CondenserType);
            // TOTAL after a draw's rate or tray is cut off whole.
            Assert.Equal(12.5, column.ColumnProducts["P5"][6].Value);
            // P6 keeps only its tray 10, as the text after the tray is dropped.
            Assert.Equal(new[] { 10 }, column.ColumnProducts["P6"].Keys);

            // PTOP=10, DPCOLUMN=0.5 over 10 trays, one share taken off for the reboiler.
            Assert.Equal("bar", column.ColumnTopPressure.Unit);
            Assert.Equal(10, column.ColumnTopPressure.Value);
            // DPCOLUMN 0.5 over 10 trays gives 0.05 per tray, so the bottom is 10 + 0.5 − 0.05 =
            // 10.45 and that 0.05 becomes the reboiler drop.
            Assert.Equal(10.45, column.ColumnBottomPressure.Value, 6);
            Assert.Equal(0.2, column.CondenserPressureDrop.Value, 6);
            Assert.Equal(0.05, column.ReboilerPressureDrop.Value, 6);

            // RRATIO(LD,WT)=2.5 and REFLUX(KGM/S)=0.01 keep the words and unit of their qualifier.
            Assert.Equal("LD", column.EstRRatio.Name);
            Assert.Equal("WT", column.EstRRatio.Type);
            Assert.Equal(2.5, column.EstRRatio.Value);
            Assert.Equal("kgmole/s", column.EstReflux.Unit);
            Assert.Equal(0.01, column.EstReflux.Value);

            // STREAM specs are shown by their stream ID and others by their name, so a column-wide
            // spec appears as COLUMN.
            Assert.Equal(new[] { "D2", "COLUMN" }, column.GlobalSpec.Select(s => s.PrimaryName == "STREAM" ? s.PrimaryID : s.PrimaryName));
            Assert.Equal(new[] { "1", "2" }, column.VaryDutyIDs);

            // Assert.Single both checks there is one tray section and returns it.
            var tray = Assert.Single(column.colTrays);
            Assert.Equal(HydraulicsCalulationModeEnum.SIZING, tray.CalculationMode);
            Assert.Equal(2, tray.StartStage);
            Assert.Equal(9, tray.EndStage);
            Assert.Equal(TrayTypeEnum.VALVE, tray.TrayType);
            Assert.Equal("m", tray.TraySpacing.Unit);
            Assert.Equal(0.6, tray.TraySpacing.Value);
            Assert.Equal(2, tray.NumberOfFlowPaths);
            Assert.Equal(80, tray.MaxFlooding);

            var pack = Assert.Single(column.colPacks);
            Assert.Equal(HydraulicsCalulationModeEnum.RATING, pack.CalculationMode);
            Assert.Equal(10, pack.StartStage);
            Assert.Equal(11, pack.EndStage);
            Assert.True(pack.IsRandomPack);
            Assert.Equal(2, pack.RandomPackType);
            Assert.Equal(1.2, pack.SectionDiameter.Value);
            Assert.Equal("m", pack.SectionDiameter.Unit);
        }

        [Fact]
        public void PumpAroundAndSideStripperConvertAsTwoLinkedColumns()
        {
            var converted = new Converted("col_stripper.inp");

            var main = converted.Unit<HYSYSColumn>("T3");
            Assert.Equal(HYSYSCondenserTypeEnum.PartialCondenserOnly, main.CondenserType);
            Assert.False(main.bReboilerExist);
            // The single pumparound draws liquid from tray 3 and returns it to tray 2, cooled by
            // 20.
            var pa = Assert.Single(main.PA);
            Assert.Equal(3, pa.SourceTrayNo);
            Assert.Equal(2, pa.TargetTrayNo);
            Assert.Equal("L", pa.DrawPhase);
            Assert.Equal("kgmole/h", pa.PumparoundRate.Unit);
            Assert.Equal(60, pa.PumparoundRate.Value);
            Assert.Equal(-20, pa.ReturnStreamTempChange.Value);
            // The side draw SL at tray 5 feeds the stripper, and its vapour SV comes back to the
            // main column at tray 4.
            Assert.Equal(5, main.ColumnProducts["SL"].Keys.Single());
            Assert.Equal(4, main.ColumnFeeds["SV"]);
            // PTOP=2.6, DPTRAY=0.01 over the 9 stages below the condenser.
            Assert.Equal(2.68, main.ColumnBottomPressure.Value, 6);

            var stripper = converted.Unit<HYSYSColumn>("SS1");
            // The stripper is a column of its own, marked SIDESTRIPPER, with SL entering its top
            // tray.
            Assert.Equal("SIDESTRIPPER", stripper.IDENTIFICATION);
            Assert.Equal(4, stripper.stageNumber);
            Assert.Equal(new[] { "SL" }, stripper.InletStreams);
            Assert.Equal(1, stripper.ColumnFeeds["SL"]);
            Assert.Equal(new[] { "SV", "SB" }, stripper.OutletStreams);
            Assert.False(stripper.bCondenserExist);
            Assert.Equal(HYSYSReboilerTypeEnum.KETTLE, stripper.ReboilerType);
            Assert.Equal(2.7, stripper.ColumnTopPressure.Value);
            // The stripper's only duty, ID 2, sits on its bottom stage 4 and is kept in kJ/h.
            Assert.Equal("kJ/h", stripper.DutySpec[2][4].Unit);
            Assert.Equal("SB", Assert.Single(stripper.GlobalSpec).PrimaryID);
            Assert.Equal(new[] { "2" }, stripper.VaryDutyIDs);
        }

        [Fact]
        public void InputMistakesGiveTheirMessagesAndTheColumnStillConverts()
        {
            // FEED F2,TOP has no tray number; PRESSURE gives no pressure for the reboiler stage.
            var converted = new Converted("col_mistakes.inp");

            var column = converted.Unit<HYSYSColumn>("T4");
            // F2 is dropped for lack of a tray number, leaving only F1 on tray 4.
            Assert.Equal(4, Assert.Single(column.ColumnFeeds).Value);
            Assert.Equal(10.2, column.ColumnTopPressure.Value);
            // With no pressure for the reboiler stage no bottom pressure is set, yet the top
            // pressure is still taken.
            Assert.Null(column.ColumnBottomPressure);
            // Both a reading message and a conversion message are written, naming the unit type
            // and UID.
            Assert.Contains("Unit operation Column T4 could not be read completely.", DebugPrint.Messages);
            Assert.Contains("Unit operation Column T4 could not be converted completely.", DebugPrint.Messages);
        }
    }
}
