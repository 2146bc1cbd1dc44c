/*
 * Converts utility input files for phase envelopes, BVLE, hydrate and depressuring, and checks the
 * HYSYS utility objects found by their generated IDs, the values kept on them, and the notes and
 * DebugPrint messages for what could not be carried over. Several tests convert the same file
 * again, each building its own Converted, so they check different units of one input.
 */
using System.Linq;
using HYSYSObjects;
using P2Objects;
using Common;
using Xunit;

namespace P2Convert.Tests
{
    public class UtilityTests
    {
        [Fact]
        public void PhaseEnvelopeOfAStreamKeepsItsPointsAndNotesItsPressuresInPressureUnits()
        {
            var converted = new Converted("util_phase.inp");

            // The envelope ID is built from the unit ID PH1 and stream S1 plus a trailing number.
            var envelope = converted.Unit<HYSYSPhaseEnvelope>("PH1_S11");
            Assert.Equal("S1", envelope.StreamName);
            Assert.Equal(150, envelope.Points);
            Assert.False(envelope.IsHydrate);
            // Pressure settings with no counterpart are kept as notes in their own units, psi for
            // the step and psia for the others.
            Assert.Contains("DP=10 psi was not converted.", envelope.ConvertNotes);
            Assert.Contains("IPRESSURE=200 psia was not converted.", envelope.ConvertNotes);
            Assert.Contains("PSTART=20 psia was not converted.", envelope.ConvertNotes);
        }

        [Fact]
        public void PhaseEnvelopeTakesOneEvaluateAStreamAndAtLeastAHundredPoints()
        {
            var converted = new Converted("util_phase.inp");

            var envelopes = converted.Objects.OfType<HYSYSPhaseEnvelope>().ToList();
            Assert.Equal(new[] { "PH1_S11", "PH1_S23" }, envelopes.Select(e => e.UID));
            // The note quotes the skipped EVALUATE statement in full, so the lost second POINTS
            // value, 120, stays visible.
            Assert.Contains("Stream S1: only one EVALUATE is converted; \"EVALUATE STREAM=S1, POINTS=120\" was not converted.",
                envelopes[0].ConvertNotes);
            // POINTS=0 is replaced by 100, the lowest count kept, and noted as not converted.
            Assert.Equal(100, envelopes[1].Points);
            Assert.Contains("POINTS=0 was not converted.", envelopes[1].ConvertNotes);
        }

        [Fact]
        public void BvleGivesAKValueTableOfTwoComponentsAtAPressure()
        {
            var converted = new Converted("util_bvle.inp");

            // Each BVLE plot becomes a property table whose ID has an index suffix, 0 for the
            // first and 1 for the next.
            var table = converted.Unit<HYSYSPropertyTableUtility>("BV1_0");
            Assert.True(table.Kvalue);
            Assert.Equal("Ethane", table.COMPi);
            Assert.Equal("Propane", table.COMPj);
            // PRESSURE keeps 20 bar as a value with its unit; the pressure estimate only becomes a
            // note.
            Assert.Equal(20, table.PRESSURE.Value);
            Assert.Equal("bar", table.PRESSURE.Unit);
            Assert.Contains("PEST=1500 kPa was not converted.", table.ConvertNotes);
        }

        [Fact]
        public void BvleReducesAllToTheKValuePlotAndSkipsOtherPlotsWithAMessage()
        {
            var converted = new Converted("util_bvle.inp");

            var dewTable = converted.Unit<HYSYSPropertyTableUtility>("BV1_1");
            Assert.Equal("Methane", dewTable.COMPi);
            Assert.Equal(-20, dewTable.TEMP.Value);
            Assert.Equal("C", dewTable.TEMP.Unit);
            Assert.Contains("Only KVALUE Plot was converted.", dewTable.ConvertNotes);
            Assert.Contains("DEW was not converted.", dewTable.ConvertNotes);
            // Only two tables come out of the file, so the TXY plot adds no table and only leaves
            // a DebugPrint message.
            Assert.Equal(2, converted.Objects.OfType<HYSYSPropertyTableUtility>().Count());
            Assert.Contains("BVLE BV1 EVALUATE COMP 1 2  Plot TXY were not converted.", DebugPrint.Messages);
        }

        [Fact]
        public void HydrateOfAStreamStartsAtItsPressureWithAPhaseEnvelopeOfItsOwn()
        {
            var converted = new Converted("util_hydrate.inp");

            // The hydrate utility ID joins HY1 with the stream GAS and a trailing 1, while the
            // envelope uses HyPlot after the stream name.
            var hydrate = converted.Unit<HYSYSHydrateUtility>("HY1_GAS1");
            Assert.Equal("GAS", hydrate.StreamName);
            // The start pressure keeps psig as given.
            Assert.Equal(500, hydrate.InitPressure.Value);
            Assert.Equal("psig", hydrate.InitPressure.Unit);
            Assert.Contains("DP=50 psi was not converted.", hydrate.ConvertNotes);
            var envelope = converted.Unit<HYSYSPhaseEnvelope>("HY1_GASHyPlot");
            Assert.Equal("GAS", envelope.StreamName);
            Assert.True(envelope.IsHydrate);
        }

        [Fact]
        public void DepressuringGivesTheVesselReliefValveHeatInputAndTimes()
        {
            var converted = new Converted("util_depr.inp");

            var unit = converted.Unit<HYSYSDerpessureUtility>("D1_BLOWDOWN");
            Assert.Equal("S1", unit.Feed);
            Assert.True(unit.IsVertical);
            Assert.Equal(6, unit.Height.Value);
            Assert.Equal("m", unit.Height.Unit);
            Assert.Equal(2, unit.Diameter.Value);
            Assert.Equal(HYSYSDerpessureUtility.VapourFlowEquation.Supersonic, unit.ValvePara.Equation);
            Assert.Equal(150, unit.ValvePara.BackPressure.Value);
            Assert.Equal("kPa", unit.ValvePara.BackPressure.Unit);
            Assert.Equal(HYSYSDerpessureUtility.HeatOperatingMode.HeatFlux, unit.HeatFlux.Mode);
            // FireDataC holds the single heat flux value 21000.
            Assert.Equal(new[] { 21000.0 }, unit.HeatFlux.FireDataC);
            Assert.Contains("HEAT HTCVAP =20 was not converted.", unit.ConvertNotes);
            Assert.Contains("HEAT HTCLIQ =300 was not converted.", unit.ConvertNotes);
            Assert.Equal(0.001, unit.OperationConditions.TimeStepSize.Value);
            Assert.Equal(0.25, unit.OperationConditions.DepressuringTime.Value);
            // Times keep their unit, so 0.25 is read in hours.
            Assert.Equal("hours", unit.OperationConditions.DepressuringTime.Unit);

            // Without OPERATION the unit is still kept; without FEED it is lost with a message.
            Assert.Equal("S1", converted.Unit<HYSYSDerpessureUtility>("D4_NOOPERATION").Feed);
            // D5 leaves no object with its ID; its loss is reported through DebugPrint.
            Assert.DoesNotContain(converted.Objects, o => o.UID == "D5_NOFEED");
            Assert.Contains("Unit operation DEPRESSURE D5 could not be converted completely.", DebugPrint.Messages);
        }

        [Fact]
        public void DepressuringDropsAVesselGivenByVolumeAndFeedsFromAStreamAtTheReliefPressure()
        {
            var converted = new Converted("util_depr.inp");

            Assert.DoesNotContain(converted.Objects, o => o.UID == "D2_BYVOLUME");
            Assert.Contains("DEPRESSURE D2 was not converted.", DebugPrint.Messages);
            // The input node of D2 is marked CR_IGNORED as well, so the dropped unit shows in the
            // node results.
            Assert.Equal(VisualBaseNode.ConvertResult.CR_IGNORED, converted.Node("DEPRESSURE UID=D2")._ConvertResult);

            var unit = converted.Unit<HYSYSDerpessureUtility>("D3_RELIEF");
            Assert.False(unit.IsVertical);
            Assert.Equal(3, unit.Diameter.Value);
            // The feed is a separate stream that refers back to S1 and carries the relief pressure
            // of 4500 kPa.
            var reference = Assert.Single(converted.Objects.OfType<HYSYSStream>(), s => s.Stream == unit.Feed);
            Assert.Equal("S1", reference.RefStream);
            Assert.Equal(4500, reference.Pressure.Value);
            Assert.Equal("kPa", reference.Pressure.Unit);
        }
    }
}
