/*
 * Checks that heat transfer blocks read from files under Inputs become the expected HYSYS objects:
 * simple and rigorous shell-and-tube exchangers, one-sided coolers and heaters, LNG exchangers,
 * air coolers, fired heaters and heating-curve property tables. Each fact builds a Converted for
 * one input file, which runs the whole conversion, and looks up units by type and UID through
 * Unit, which fails unless exactly one matches. Besides stream placement on the hot and cold
 * sides, the facts check that duties are scaled to kJ/h, that UA is derived from U and area, and
 * that rigorous-exchanger defaults are taken. They also check how a furnace's pressure drop is
 * moved onto an added valve and which heating curves are skipped, as reported in
 * DebugPrint.Messages.
 */
using System.Linq;
using Common;
using HYSYSObjects;
using P2Objects;
using Xunit;

namespace P2Convert.Tests
{
    public class HeatTransferTests
    {
        [Fact]
        public void SimpleExchangerWithBothSidesTakesADutyOrAnOutletTemperatureAndItsUA()
        {
            var converted = new Converted("heat_hx.inp");

            var duty = converted.Unit<HYSYSHeatExchanger>("E1");
            // E1 has streams on both sides, so it stays the plain Exchanger type; E3 and E4 below
            // show the one-sided cases.
            Assert.Equal(HysysHeatExchangerType.Exchanger, duty.ExchangerType);
            Assert.Equal(new[] { "S1" }, duty.HotSideInletStreams);
            Assert.Equal(new[] { "S2" }, duty.HotSideOutletStreams);
            Assert.Equal(new[] { "S3" }, duty.ColdSideInletStreams);
            Assert.Equal(new[] { "S4" }, duty.ColdSideOutletStreams);
            // DUTY=1.5 in SI is 1.5 million kJ/h.
            Assert.Equal("kJ/h", duty.Duty.Unit);
            Assert.Equal(1500000, duty.Duty.Value, 6);
            Assert.Equal("kPa", duty.HotSideDeltaPressure.Unit);
            Assert.Equal(20, duty.HotSideDeltaPressure.Value);

            var temperature = converted.Unit<HYSYSHeatExchanger>("E2");
            // E2 takes E1's outlets S2 and S4 as its feeds, and InletStreams and OutletStreams
            // list both sides together in this order.
            Assert.Equal(new[] { "S2", "S4" }, temperature.InletStreams);
            Assert.Equal(new[] { "S7", "S8" }, temperature.OutletStreams);
            // Because E2 is given an outlet temperature, its duty stays null, so only one of the
            // two specs is set.
            Assert.Null(temperature.Duty);
            Assert.Equal("C", temperature.ColdSideOutletTemperature.Unit);
            Assert.Equal(80, temperature.ColdSideOutletTemperature.Value);
            // CONFIG U=500 (kJ/h-m2-C) times AREA=100 (m2).
            Assert.Equal("kJ/C-h", temperature.OverallUA.Unit);
            Assert.Equal(50000, temperature.OverallUA.Value, 6);
            Assert.Equal(4, temperature.TubePasses);
            Assert.Equal(2, temperature.ShellPasses);
        }

        [Fact]
        public void OneSidedExchangerIsACoolerOnTheHotSideOrAHeaterOnTheColdSideWithItsUtility()
        {
            // This fact reads the same heat_hx.inp as the previous one, and its own Converted runs
            // the whole conversion again.
            var converted = new Converted("heat_hx.inp");

            var cooler = converted.Unit<HYSYSHeatExchanger>("E3");
            // A unit with streams on the hot side only becomes a Condenser type, with an empty
            // cold side and cooling water as its utility.
            Assert.Equal(HysysHeatExchangerType.Condenser, cooler.ExchangerType);
            Assert.Equal(new[] { "S5" }, cooler.HotSideInletStreams);
            Assert.Equal(new[] { "S6" }, cooler.HotSideOutletStreams);
            Assert.Empty(cooler.ColdSideInletStreams);
            Assert.Equal(UtilityType.WATER, cooler.UTILITYTYPE);
            Assert.Equal("C", cooler.HotSideOutletTemperature.Unit);
            Assert.Equal(45, cooler.HotSideOutletTemperature.Value);

            var heater = converted.Unit<HYSYSHeatExchanger>("E4");
            // In the mirror case, streams on the cold side only give a Heater type, with steam as
            // its utility and an empty hot side.
            Assert.Equal(HysysHeatExchangerType.Heater, heater.ExchangerType);
            Assert.Empty(heater.HotSideInletStreams);
            Assert.Equal(new[] { "S6" }, heater.ColdSideInletStreams);
            Assert.Equal(new[] { "S9" }, heater.ColdSideOutletStreams);
            Assert.Equal(UtilityType.STEAM, heater.UTILITYTYPE);
            Assert.Equal("kJ/h", heater.Duty.Unit);
            Assert.Equal(400000, heater.Duty.Value, 6);
        }

        [Fact]
        public void RigorousExchangerPutsTheShellOnTheHotSideAndTakesItsTubeAndShellConfiguration()
        {
            var exchanger = new Converted("heat_hxrig.inp").Unit<HYSYSHeatExchanger>("E10");

            Assert.Equal(HysysHeatExchangerType.CombinedSTHX, exchanger.ExchangerType);
            Assert.True(exchanger.MapForHXRIG);
            // The shell side, S3 to S4, is placed on the hot side, and the tube side, S1 to S2, on
            // the cold side.
            Assert.Equal(new[] { "S3" }, exchanger.HotSideInletStreams);
            Assert.Equal(new[] { "S4" }, exchanger.HotSideOutletStreams);
            Assert.Equal(new[] { "S1" }, exchanger.ColdSideInletStreams);
            Assert.Equal(new[] { "S2" }, exchanger.ColdSideOutletStreams);
            Assert.Equal("kJ/h", exchanger.Duty.Unit);
            Assert.Equal(2000000, exchanger.Duty.Value, 6);
            Assert.Equal(4, exchanger.TubePasses);
            Assert.Equal(300, exchanger.TubeNumberPerShell);
            Assert.Equal(TubeLayoutEnum.Tri30, exchanger.TubeLayout);
            Assert.Equal("m", exchanger.TubeLength.Unit);
            Assert.Equal(6, exchanger.TubeLength.Value);
            Assert.Equal("mm", exchanger.TubeOD.Unit);
            Assert.Equal(19.05, exchanger.TubeOD.Value);
            // BWG=14 is a 2.108 mm wall.
            Assert.Equal("mm", exchanger.TubeThickness.Unit);
            Assert.Equal(2.108, exchanger.TubeThickness.Value);
            Assert.Equal("C-h-m2/kJ", exchanger.TubeFoul.Unit);
            // Tube fouling is in SI units, C-h-m2/kJ, whereas the shell's default fouling below is
            // in English units.
            Assert.Equal(0.0003, exchanger.TubeFoul.Value);
            Assert.Equal("mm", exchanger.ShellInnerDiameter.Unit);
            Assert.Equal(600, exchanger.ShellInnerDiameter.Value);
            Assert.Equal(2, exchanger.ShellInSeries);
            Assert.Equal(25, exchanger.ShellBaffleCut.Value);
            // The shell gives no FOUL, so the default 0.002 HFF/B is taken.
            Assert.Equal("F-hr-ft2/Btu", exchanger.ShellFouling.Unit);
            Assert.Equal(0.002, exchanger.ShellFouling.Value);
        }

        [Fact]
        public void LngExchangerKeepsEachHotAndColdCellWithItsSpecificationAndMethod()
        {
            var exchanger = new Converted("heat_lng.inp").Unit<HYSYSLNGHeatExchanger>("LNG1");

            // Per-cell lists are indexed by cell: index 0 is the first hot cell, H1 to H2, and
            // index 1 the second, H3 to H4.
            Assert.Equal(new[] { "H1" }, exchanger.HotSidesInletStreams[0]);
            Assert.Equal(new[] { "H2" }, exchanger.HotSidesOutletStreams[0]);
            Assert.Equal(new[] { "H3" }, exchanger.HotSidesInletStreams[1]);
            Assert.Equal(new[] { "H4" }, exchanger.HotSidesOutletStreams[1]);
            Assert.Equal(new[] { "C1" }, exchanger.ColdSidesInletStreams[0]);
            Assert.Equal(new[] { "C4" }, exchanger.ColdSidesOutletStreams[1]);
            // InletStreams joins all hot inlets in cell order and then all cold inlets in cell
            // order.
            Assert.Equal(new[] { "H1", "H3", "C1", "C3" }, exchanger.InletStreams);

            Assert.Equal("C", exchanger.HotSideTemperatures[0].Unit);
            Assert.Equal(-140, exchanger.HotSideTemperatures[0].Value);
            Assert.Equal("kJ/h", exchanger.HotSideDuties[1].Unit);
            Assert.Equal(800000, exchanger.HotSideDuties[1].Value, 6);
            Assert.Equal(20, exchanger.ColdSideTemperatures[1].Value);
            Assert.Equal("kPa", exchanger.HotSideDeltaPressures[0].Unit);
            Assert.Equal(50, exchanger.HotSideDeltaPressures[0].Value);
            // ColdSideDeltaPressures is keyed by cell index and holds only key 0, so a cell
            // without a pressure drop gets no entry at all.
            Assert.Equal(new[] { 0 }, exchanger.ColdSideDeltaPressures.Keys);
            // Each cell keeps its own method: hot cell 0 uses SET2 while cold cell 1 uses SET1.
            Assert.Equal("SET2", exchanger.HotSideMethods[0]);
            Assert.Equal("SET1", exchanger.ColdSideMethods[1]);
        }

        [Fact]
        public void AirCoolerTakesTubeSideBaysAndFansFromListsOrNamesAndDropsTheAirSide()
        {
            var converted = new Converted("heat_ace.inp");

            var cooler = converted.Unit<HYSYSAirCooler>("AC1");
            Assert.Equal(new[] { "S1" }, cooler.InletStreams);
            Assert.Equal(new[] { "S2" }, cooler.OutletStreams);
            Assert.Equal(new[] { "A1" }, cooler.AirSideInletStreams);
            // A1 stays as the air inlet but is also listed for deletion together with A2; only A2
            // is checked to be gone from the output.
            Assert.Equal(new[] { "A1", "A2" }, cooler.TobeDeletedStreams);
            Assert.DoesNotContain(converted.Objects.OfType<HYSYSStream>(), s => s.Stream == "A2");
            Assert.Equal(120, cooler.TubeNumber);
            Assert.Equal(2, cooler.TubePassNumber);
            Assert.Equal(3, cooler.BayNumberPerUnit);
            Assert.Equal(2, cooler.BundleNumberPerBay);
            Assert.Equal(2, cooler.FanNumber);
            Assert.False(cooler.IsFanForced);
            Assert.Equal("m", cooler.TubeLength.Unit);
            Assert.Equal(9, cooler.TubeLength.Value);
            Assert.Equal("m", cooler.FanDiameter.Unit);
            Assert.Equal(3.5, cooler.FanDiameter.Value);
            Assert.Equal("C", cooler.TTempSpec.Unit);
            Assert.Equal(50, cooler.TTempSpec.Value);

            // The same settings given one by one under their names.
            var named = converted.Unit<HYSYSAirCooler>("AC2");
            Assert.Equal(new[] { "S3" }, named.InletStreams);
            Assert.Equal(4, named.FanNumber);
            Assert.Equal("C", named.TTempSpec.Unit);
            Assert.Equal(45, named.TTempSpec.Value);
            Assert.Equal(25, named.HOCISpec.Value);
            // AC2 fills HOCISpec with 25 and leaves HICOSpec null, so only one of the two approach
            // specs is set.
            Assert.Null(named.HICOSpec);
        }

        [Fact]
        public void FurnaceTakesBothSidesAndPutsItsPressureDropOnAValveAfterTheProcessOutlet()
        {
            var converted = new Converted("heat_furnace.inp");

            var furnace = converted.Unit<HYSYSFiredHeater>("H1");
            Assert.Equal(new[] { "P1" }, furnace.TUBESIDEINLETSTREAMS);
            Assert.Equal(new[] { "F1" }, furnace.COMBSIDEINLETSTREAMS);
            Assert.Equal(new[] { "FG" }, furnace.COMBSIDEOUTLETSTREAMS);
            // The air stream is found by the single name in AIRSIDESTREAMS. Assert.Same then
            // checks that its Destination is this very furnace object, not merely an equal one.
            var air = converted.Objects.OfType<HYSYSStream>().Single(s => s.Stream == Assert.Single(furnace.AIRSIDESTREAMS));
            Assert.Same(furnace, air.Destination);
            Assert.Equal("C", furnace.TUBESIDETOUT.Unit);
            Assert.Equal(350, furnace.TUBESIDETOUT.Value);

            // The process product P2 now leaves the valve, which the furnace feeds through a new
            // stream, so the flash downstream still takes P2.
            var valve = Assert.Single(converted.Objects.OfType<HYSYSValve>());
            // The linking stream's name is generated, so the test reads it from
            // TUBESIDEOUTLETSTREAMS rather than writing it out.
            var link = Assert.Single(furnace.TUBESIDEOUTLETSTREAMS);
            Assert.Equal(new[] { link }, valve.InletStreams);
            Assert.Equal(new[] { "P2" }, valve.OutletStreams);
            Assert.Contains(link, furnace.OutletStreams);
            // The furnace's OutletStreams must list the link and no longer P2, since P2 now leaves
            // the valve.
            Assert.DoesNotContain("P2", furnace.OutletStreams);
            Assert.Equal("kPa", valve.ATTACHED_PRESSUREDROP.Unit);
            Assert.Equal(150, valve.ATTACHED_PRESSUREDROP.Value);

            // A furnace without PARAMETER lines still converts.
            Assert.Equal(new[] { "P5" }, converted.Unit<HYSYSFiredHeater>("H2").TUBESIDEINLETSTREAMS);
        }

        [Fact]
        public void HeatingCurvesGiveAStreamTableAndThePointsOfAnExchangerAndSkipACurveWithNothingToScan()
        {
            var converted = new Converted("heat_hcurve.inp");

            // Only one property table exists in the output, the one built from HC1; the isothermal
            // curve on S3 adds none.
            var table = Assert.Single(converted.Objects.OfType<HYSYSPropertyTableUtility>());
            // The table's UID is the curve UID HC1 with _Prop1 appended.
            Assert.Equal("HC1_Prop1", table.UID);
            Assert.True(table.IsHCurve);
            Assert.Equal("S1", table.StreamID);
            Assert.Equal("C", table.TEMPERATUREs.Unit);
            // Temperatures and pressures are separate value lists: three temperatures at the
            // single pressure of 2000 kPa.
            Assert.Equal(new double[] { 50, 100, 150 }, table.TEMPERATUREs.Values);
            Assert.Equal("kPa", table.PRESSUREs.Unit);
            Assert.Equal(new double[] { 2000 }, table.PRESSUREs.Values);
            Assert.Equal(6, table.Points);

            // POINTS with no value on the second line of E1 is passed over.
            Assert.Equal(12, converted.Unit<HYSYSHeatExchanger>("E1").HcurvePlotPoint);
            Assert.DoesNotContain("Unit operation HCURVE HC1 could not be read completely.", DebugPrint.Messages);
            // Node searches depth first, parent before children, and returns the first statement
            // whose text starts with HCURVE; that statement must report CR_PASSED.
            Assert.Equal(VisualBaseNode.ConvertResult.CR_PASSED, converted.Node("HCURVE")._ConvertResult);
            // The curve on S3 with ISOTHERMAL is skipped, and the skip is reported only by this
            // exact message.
            Assert.Contains("HCURVE UID=HC1, ISOTHERMAL STREAM=S3 was not converted.", DebugPrint.Messages);
        }
    }
}
