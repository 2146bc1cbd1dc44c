/*
 * Checks that flowsheet unit blocks read from files under Inputs become the expected HYSYS unit
 * objects: separators, pumps, valves, mixers, splitters, compressors, expanders, pipes, component
 * splitters and cutters. Each fact builds a Converted, which reads one input file, sets the shared
 * P2BaseObject.P2InputFileName and runs Program.Convert. It then picks units by type and UID
 * through Unit, which fails the test unless exactly one object matches. Several facts also check
 * units that the conversion adds or rewires, such as a valve after a mixer or a separator for a
 * solid product. Others check static state the run leaves behind, namely
 * HYSYSBaseObject.g_mapDefine and DebugPrint.Messages.
 */
using System.Linq;
using Common;
using HYSYSObjects;
using Xunit;

namespace P2Convert.Tests
{
    public class FlowUnitTests
    {
        [Fact]
        public void IsothermalFlashWithVapourAndLiquidGivesTwoPhaseSeparator()
        {
            // Unit fails here if no HYSYSSeparator or more than one has UID F1, so a missing or
            // duplicated unit is caught before the field checks.
            var separator = new Converted("flow_flash_iso.inp").Unit<HYSYSSeparator>("F1");

            Assert.Equal(HYSYSSeparatorType.TwoPhase, separator.SeparatorType);
            Assert.Equal(new[] { "S1" }, separator.InletStreams);
            // Stream lists are compared as ordered sequences, so the vapour product must come
            // before the liquid one.
            Assert.Equal(new[] { "VAP", "LIQ" }, separator.OutletStreams);
            Assert.True(separator.IsIsothermal);
            Assert.Equal("C", separator.OutLetStreamTemp.Unit);
            // Each quantity carries a unit string beside its value, and both are checked, so a
            // value written in another unit would still fail.
            Assert.Equal(10, separator.OutLetStreamTemp.Value);
            Assert.Equal("kPa", separator.OutletStreamPressure.Unit);
            Assert.Equal(1500, separator.OutletStreamPressure.Value);
        }

        [Fact]
        public void AdiabaticFlashTakesItsDutyInKilojoulesPerHour()
        {
            var separator = new Converted("flow_flash_adia.inp").Unit<HYSYSSeparator>("F2");

            Assert.True(separator.IsAdiabatic);
            Assert.Equal(new[] { "S1" }, separator.InletStreams);
            Assert.Equal(new[] { "VAP", "LIQ" }, separator.OutletStreams);
            // DUTY=0.5 in SI is 0.5 million kJ/h.
            Assert.Equal("kJ/h", separator.Duty.Unit);
            // The third argument is the number of decimal places compared, which allows for
            // rounding error when 0.5 is scaled by a million.
            Assert.Equal(500000, separator.Duty.Value, 6);
            Assert.Equal(1200, separator.OutletStreamPressure.Value);
        }

        [Fact]
        public void FlashWithWaterProductGivesThreePhaseSeparator()
        {
            var separator = new Converted("flow_flash_3ph.inp").Unit<HYSYSSeparator>("F3");

            Assert.Equal(HYSYSSeparatorType.ThreePhase, separator.SeparatorType);
            Assert.Equal(new[] { "S1" }, separator.InletStreams);
            Assert.Equal(new[] { "VAP", "OIL", "AQ" }, separator.OutletStreams);
            // The water product is named as the heavy liquid while it also stays last in the
            // outlet list.
            Assert.Equal("AQ", separator.HeavyLiquidtStream);
            Assert.Equal("kPa", separator.InletDeltaPressure.Unit);
            Assert.Equal(50, separator.InletDeltaPressure.Value);
        }

        [Fact]
        public void FlashDefinesSplitIntoLocalAndGlobalAndTheDutyDefineReplacesTheDuty()
        {
            var converted = new Converted("flow_flash_define.inp");
            var separator = converted.Unit<HYSYSSeparator>("F4");

            Assert.Equal(new[] { "VAP", "LIQ" }, separator.OutletStreams);
            // In this input the define whose first reference is the feed S1 is kept as local, and
            // the one referring to another unit, F9, is kept as global.
            Assert.Equal("S1", Assert.Single(separator.LocalDefine).FirstRefID);
            var global = Assert.Single(separator.GlobalDefine);
            Assert.Equal("F9", global.FirstRefID);
            // g_mapDefine is static and keyed by unit UID. For F4 it must hold exactly the global
            // define's expression and none of the local ones.
            Assert.Equal(new[] { global.P2DefineExpression }, HYSYSBaseObject.g_mapDefine["F4"]);
            // The duty define decides even when another define follows it.
            Assert.Null(separator.Duty);
            Assert.Equal(1000, separator.OutletStreamPressure.Value);

            // A one-product flash that becomes a valve keeps its defines.
            var valve = converted.Unit<HYSYSValve>("F5");
            // F5 is found as a HYSYSValve, and its single global define still refers to F9.
            Assert.Equal("F9", Assert.Single(valve.GlobalDefine).FirstRefID);
        }

        [Fact]
        public void PumpTakesOutletPressureAndEfficiencyAndItsPressureRiseAsADifference()
        {
            var converted = new Converted("flow_pump.inp");

            var pump = converted.Unit<HYSYSPump>("P1");
            Assert.Equal(new[] { "S1" }, pump.InletStreams);
            Assert.Equal(new[] { "S2" }, pump.OutletStreams);
            Assert.Equal("psig", pump.ATTACHED_PRESSURE.Unit);
            Assert.Equal(200, pump.ATTACHED_PRESSURE.Value);
            // Efficiency is compared as the plain number 70, not as a fraction.
            Assert.Equal(70, pump.AdiabaticEfficiency);

            // With PRES=PSIG a pressure rise is still in psi, not psig.
            var booster = converted.Unit<HYSYSPump>("P2");
            Assert.Equal("psi", booster.ATTACHED_PRESSUREDROP.Unit);
            Assert.Equal(150, booster.ATTACHED_PRESSUREDROP.Value);
            Assert.Equal(100, booster.AdiabaticEfficiency);
        }

        [Fact]
        public void ValveTakesPressureDropOrOutletPressure()
        {
            var converted = new Converted("flow_valve.inp");

            var valve = converted.Unit<HYSYSValve>("V1");
            Assert.Equal(new[] { "S1" }, valve.InletStreams);
            Assert.Equal(new[] { "S2" }, valve.OutletStreams);
            Assert.Equal("bar", valve.ATTACHED_PRESSUREDROP.Unit);
            Assert.Equal(5, valve.ATTACHED_PRESSUREDROP.Value);
            // When a pressure drop is given, ATTACHED_PRESSURE stays null, so only one of the two
            // pressure specs is set; V2 is the reverse case.
            Assert.Null(valve.ATTACHED_PRESSURE);

            var letdown = converted.Unit<HYSYSValve>("V2");
            Assert.Equal("bar", letdown.ATTACHED_PRESSURE.Unit);
            Assert.Equal(12, letdown.ATTACHED_PRESSURE.Value);

            // A solid product is dropped: V and L leave a two-phase separator, L and W a three-phase one.
            var separator = converted.Unit<HYSYSSeparator>("V3_1");
            Assert.Equal(HYSYSSeparatorType.TwoPhase, separator.SeparatorType);
            Assert.Equal(new[] { "S4", "S5" }, separator.OutletStreams);
            // No HYSYSStream at all may be emitted for the dropped products S6 and S9; merely
            // unlinking them is not enough.
            Assert.DoesNotContain(converted.Objects.OfType<HYSYSStream>(), s => s.Stream == "S6" || s.Stream == "S9");
            var water = converted.Unit<HYSYSSeparator>("V4_1");
            Assert.Equal(HYSYSSeparatorType.ThreePhase, water.SeparatorType);
            // In the three-phase case the light and heavy liquids are read from their own
            // properties rather than from the order of the outlets.
            Assert.Equal("S7", water.LiquidOutletStream);
            Assert.Equal("S8", water.HeavyLiquidtStream);
        }

        [Fact]
        public void MixerOfSeveralFeedsPutsItsOutletPressureOnAValve()
        {
            var converted = new Converted("flow_mixer.inp");

            var mixer = converted.Unit<HYSYSMixer>("M1");
            Assert.Equal(new[] { "S1", "S2", "S3" }, mixer.InletStreams);
            Assert.Equal("kPa", mixer.ATTACHED_PRESSURE.Unit);
            Assert.Equal(650, mixer.ATTACHED_PRESSURE.Value);
            // The mixer keeps its outlet pressure of 650 kPa, and OutletValveAdded records that
            // the same pressure was also put on a new valve.
            Assert.True(mixer.OutletValveAdded);
            // Assert.Single requires this to be the only valve in the output, so the conversion
            // must add exactly one.
            var valve = Assert.Single(converted.Objects.OfType<HYSYSValve>());
            // The mixer now discharges into a stream that feeds the valve, and the product S4
            // leaves the valve instead. The test compares against the mixer's outlet rather than a
            // fixed name.
            Assert.Equal(mixer.OutletStreams, valve.InletStreams);
            Assert.Equal(new[] { "S4" }, valve.OutletStreams);
            Assert.Equal(650, valve.ATTACHED_PRESSURE.Value);
        }

        [Fact]
        public void SplitterKeepsItsOwnSpecsAndNotesAGlobalOne()
        {
            var splitter = new Converted("flow_splitter.inp").Unit<HYSYSSplitter>("SP1");

            Assert.Equal(new[] { "S1" }, splitter.InletStreams);
            Assert.Equal(new[] { "S2", "S3", "S4" }, splitter.OutletStreams);
            // Only two specs are kept as LocalSpec; the spec with STREAM=S9 appears only in the
            // convert notes.
            Assert.Equal(2, splitter.LocalSpec.Count);
            var fraction = splitter.LocalSpec[0];
            // A fraction of S2 is stored as a RATIO of S2 to the feed S1, with the plain number
            // 0.25.
            Assert.Equal(Specification.OperatorType.RATIO, fraction.Operator);
            Assert.Equal("S2", fraction.PrimaryID);
            Assert.Equal("S1", fraction.ReferenceID);
            Assert.Equal(0.25, fraction.Value.Value);
            var rate = splitter.LocalSpec[1];
            Assert.Equal("S3", rate.PrimaryID);
            Assert.Equal("KGM/H", rate.Value.Unit);
            Assert.Equal(30, rate.Value.Value);
            Assert.Contains(splitter.ConvertNotes, note => note.Contains("STREAM=S9"));
        }

        [Fact]
        public void CompressorTakesOutletPressureAndAdiabaticEfficiency()
        {
            var converted = new Converted("flow_compressor.inp");
            var compressor = converted.Unit<HYSYSCompressor>("C1");

            Assert.Equal(new[] { "S1" }, compressor.InletStreams);
            Assert.Equal(new[] { "S2" }, compressor.OutletStreams);
            Assert.Equal("kPa", compressor.AttachedPressure.Unit);
            Assert.Equal(1500, compressor.AttachedPressure.Value);
            Assert.Equal(78, compressor.AdiabaticEfficiency);

            // The block's METHOD reaches the mixer, the product flash and the cooler it adds.
            var withMethod = converted.Objects.OfType<HYSYSUnitOperationBase>().Where(unit => unit.UID != "C1").ToList();
            // Comparing the type names as a sequence also fixes the order of Objects: a second
            // compressor comes first, then the mixer, the separator and the heat exchanger.
            Assert.Equal(new[] { "HYSYSCompressor", "HYSYSMixer", "HYSYSSeparator", "HYSYSHeatExchanger" }, withMethod.Select(unit => unit.GetType().Name));
            Assert.All(withMethod, unit => Assert.Equal("SET2", unit.FluidPackage));
        }

        [Fact]
        public void CompressorCurveDataGivesHeadAndEfficiencyAtTheHeadRates()
        {
            var compressor = new Converted("flow_compressor_curve.inp").Unit<HYSYSCompressor>("C2");

            Assert.Equal(1500, compressor.AttachedPressure.Value);
            Assert.Equal(3600, compressor.RPM);
            Assert.Equal("ACT_m3/h", compressor.CurveRate.Unit);
            // Rate, head and efficiency are parallel arrays. For example, at 1000 ACT_m3/h the
            // head is 5000 m and the efficiency is 70.
            Assert.Equal(new double[] { 1000, 2000, 3000 }, compressor.CurveRate.Values);
            Assert.Equal("m", compressor.CurveHead.Unit);
            Assert.Equal(new double[] { 5000, 4800, 4400 }, compressor.CurveHead.Values);
            Assert.Equal("ADIA", compressor.CurveEfficiencyType);
            Assert.Equal(new double[] { 70, 75, 80 }, compressor.CurveEfficiency.Values);
        }

        [Fact]
        public void ExpanderTakesOutletPressureAndEfficiency()
        {
            var expander = new Converted("flow_expander.inp").Unit<HYSYSExpander>("X1");

            Assert.Equal(new[] { "S1" }, expander.InletStreams);
            Assert.Equal(new[] { "S2" }, expander.OutletStreams);
            Assert.Equal("kPa", expander.AttachedPressure.Unit);
            Assert.Equal(2000, expander.AttachedPressure.Value);
            Assert.Equal(82, expander.AdiabaticEfficiency);
        }

        [Fact]
        public void PipeTakesLengthDiameterElevationAndBeggsBrill()
        {
            var pipe = new Converted("flow_pipe.inp").Unit<HYSYSPipe>("L1");

            Assert.Equal(new[] { "S1" }, pipe.InletStreams);
            Assert.Equal(new[] { "S2" }, pipe.OutletStreams);
            Assert.Equal("m", pipe.LENGTH.Unit);
            Assert.Equal(2000, pipe.LENGTH.Value);
            Assert.Equal("mm", pipe.DIAMETER.Unit);
            Assert.Equal(150, pipe.DIAMETER.Value);
            Assert.Equal("m", pipe.ELEVATION.Unit);
            Assert.Equal(25, pipe.ELEVATION.Value);
            Assert.True(pipe.BBDPCORR);
        }

        [Fact]
        public void StreamCalculatorGivesComponentSplitterWithProductConditionsAndSpecs()
        {
            var splitter = new Converted("flow_stcalc.inp").Unit<HYSYSComponentSplitter>("SC1");

            Assert.Equal(new[] { "S1" }, splitter.InletStreams);
            Assert.Equal(new[] { "TOP", "BOT" }, splitter.OutletStreams);
            Assert.Equal("kPa", splitter.OVHDPressure.Unit);
            Assert.Equal(300, splitter.OVHDPressure.Value);
            Assert.Equal(40, splitter.OVHDTemperature.Value);
            // Spec values and first components are kept as strings, one per spec in order, and all
            // three specs are of type FOVH.
            Assert.Equal(new[] { "0.99", "0.05", "0" }, splitter.OVHDSpecs.Select(s => s.STCASPECVALUE));
            Assert.Equal(new[] { "1", "2", "3" }, splitter.OVHDSpecs.Select(s => s.STCASPECFIRSTCOMP));
            Assert.All(splitter.OVHDSpecs, s => Assert.Equal("FOVH", s.STCASPECTYPE));
            // DTAD is not converted and is not taken for DT; the bottoms' DT is.
            Assert.Null(splitter.OVHDDT);
            Assert.Contains(splitter.ConvertNotes, note => note.Contains("OVHD DTAD"));
            Assert.Equal(10, splitter.BTMSDT.Value);
        }

        [Fact]
        public void ResetGivesCutterWithItsTransferBasis()
        {
            var cutter = new Converted("flow_reset.inp").Unit<HYSYSCutter>("R1");

            Assert.Equal(new[] { "S1" }, cutter.InletStreams);
            Assert.Equal(new[] { "S2" }, cutter.OutletStreams);
            Assert.Equal(TransferBasisEnum.ENTHALPY, cutter.TransferBasis);
        }

        [Fact]
        public void MissingProductsGiveTheirMessagesAndNoCrash()
        {
            var converted = new Converted("flow_mistakes.inp");

            var mixer = converted.Unit<HYSYSMixer>("M1");
            Assert.Equal(new[] { "S1", "S2" }, mixer.InletStreams);
            // A mixer with no product still converts, with an empty outlet list instead of an
            // exception.
            Assert.Empty(mixer.OutletStreams);
            var flash = converted.Unit<HYSYSSeparator>("F1");
            Assert.Empty(flash.OutletStreams);
            // Messages are matched by exact text in the static DebugPrint.Messages list.
            Assert.Contains("Unit operation MIXER M1 could not be converted completely.", DebugPrint.Messages);
            Assert.Contains("Unit operation FLASH F1 could not be converted completely.", DebugPrint.Messages);
        }
    }
}
