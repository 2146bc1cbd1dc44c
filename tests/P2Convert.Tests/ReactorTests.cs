/*
 * Runs each reactor input file through Converted and checks the HYSYS reactor, its reaction set
 * and reactions, the streams or units built around it, and the notes and messages for what was
 * dropped. Results come from two places: the Objects and Node lookups on the Converted instance,
 * and the static P2BaseObject.g_Map and DebugPrint.Messages, which are read only after the
 * constructor has run. Reaction data is checked once straight from the parsed RXDATA section and
 * then again through each reactor type's own reaction set.
 */
using System.Collections.Generic;
using System.Linq;
using Common;
using HYSYSObjects;
using P2Objects;
using Xunit;

namespace P2Convert.Tests
{
    public class ReactorTests
    {
        /// <summary>
        /// Compares the unit text exactly and the value after rounding both sides to 6 decimal
        /// places, so 0.2500000004 still matches 0.25.
        /// </summary>
        private static void AssertValue(double value, string unit, DoubleValue actual)
        {
            Assert.Equal(unit, actual.Unit);
            Assert.Equal(value, actual.Value, 6);
        }

        /// <summary>
        /// Picks the one stream of that name that is wired to a unit at either end, so an
        /// unconnected stream of the same name is ignored; the assertion fails if no stream or more
        /// than one matches.
        /// </summary>
        private static HYSYSStream Stream(Converted converted, string name)
        {
            return Assert.Single(converted.Objects.OfType<HYSYSStream>(), s => s.Stream == name && (s.Source != null || s.Destination != null));
        }

        [Fact]
        public void RxdataGivesConversionAndKineticReactionsWithTheirStoichiometryAndParameters()
        {
            // The Converted instance is not kept; the test reads only the parsed reaction data
            // that the constructor leaves in the static g_Map.
            new Converted("rx_data.inp");
            var data = (P2ReactionData)P2BaseObject.g_Map[P2ReactionData.Key];
            var set = data.P2RXSetsDic["SET1"];

            // Methane + 2 Oxygen gives CO2 + 2 H2O, so the map holds Methane -1, Oxygen -2, CO2 1
            // and H2O 2: reactants are negative and products positive.
            var conversion = data.CreateHYSYSConversionRX("C1", set.P2RXsDic["COMB"]);
            Assert.Equal(new Dictionary<string, double> { { "Methane", -1 }, { "Oxygen", -2 }, { "CO2", 1 }, { "H2O", 2 } }, conversion.Stoichiometry);
            Assert.Equal(HYSYSConversionReactionPhase.Vapour, conversion.ReactionBasis.ReactionPhase);

            var kinetic = data.CreateHYSYSKineticRX("K1", set.P2RXsDic["HYD"]);
            Assert.Equal(new Dictionary<string, double> { { "Ethylene", -1 }, { "Hydrogen", -1 }, { "Ethane", 1 } }, kinetic.Stoichiometry);
            Assert.Equal("V", kinetic.RxnPhase);
            Assert.Equal(RXBasis.PARTIALPRESSURE, kinetic.Basis);
            Assert.Equal(2.0e5, kinetic.FrequencyFactor);
            AssertValue(15000, "kcal/kgmole", kinetic.ActivationEnergy);
            Assert.Equal(0.5, kinetic.ExtReacRateConst);
            Assert.Equal(new Dictionary<string, double> { { "Ethylene", 1 }, { "Hydrogen", 0.5 } }, kinetic.FwdOrder);

            // Phases given for components alone, and an order of a component that is not in the list.
            var phases = set.P2RXsDic["HYD2"];
            Assert.Equal(2, phases.KPHASE.COMPONENT.Count);
            Assert.Equal(2, phases.EPHASE.COMPONENT.Count);
            // Of the orders given, FwdOrder keeps only Ethylene at 1; the order for the component
            // outside the list is dropped instead of added.
            Assert.Equal(new Dictionary<string, double> { { "Ethylene", 1 } }, data.CreateHYSYSKineticRX("K2", phases).FwdOrder);
        }

        [Fact]
        public void ConversionReactorIsIsothermalWithItsConversionReaction()
        {
            var converted = new Converted("rx_conv.inp");

            var reactor = converted.Unit<HYSYSConversionReactor>("R1");
            Assert.Equal(new[] { "S1" }, reactor.InletStreams);
            Assert.Equal("V1", reactor.V);
            Assert.Equal("L1", reactor.L);
            AssertValue(800, "F", reactor.AttachedTemperature);
            AssertValue(1800, "kPa", reactor.AttachedPressure);
            // Assert.Same checks that the vapour stream's Source is this very reactor object, not
            // just one with the same name.
            Assert.Same(reactor, Stream(converted, "V1").Source);

            // The set name is built on the reactor's ID, R1, with Conv and REFORM joined by
            // underscores.
            Assert.Equal("R1_Conv_REFORM", reactor.ReactionSet.Name);
            var reaction = Assert.IsType<HYSYSConversionReaction>(Assert.Single(reactor.ReactionSet.HYSYSReactions));
            Assert.Equal(new Dictionary<string, double> { { "Methane", -1 }, { "H2O", -1 }, { "CO", 1 }, { "Hydrogen", 3 } }, reaction.Stoichiometry);
            Assert.Equal("Methane", reaction.ReactionBasis.BaseComponent);
            Assert.Equal(0.8, reaction.C0);

            // With W the reactor feeds a separator that gives V, L and W; the shift model with no
            // REACTION has its own reaction.
            var water = converted.Unit<HYSYSConversionReactor>("R2");
            // The reactor's outlets are its internal V and L streams; the named products V2, L2
            // and W2 come out of the separator instead.
            Assert.Equal(new[] { water.V, water.L }, water.OutletStreams);
            var separator = Assert.Single(converted.Objects.OfType<HYSYSSeparator>());
            Assert.Equal(new[] { "V2", "L2", "W2" }, new[] { separator.VapourOutletStream, separator.LiquidOutletStream, separator.HeavyLiquidtStream });
            Assert.Equal("SHIFT", Assert.Single(water.ReactionSet.HYSYSReactions).ID);
        }

        [Fact]
        public void EquilibriumReactorCarriesTheEquilibriumConstantsAndApproach()
        {
            var converted = new Converted("rx_equil.inp");

            var reactor = converted.Unit<HYSYSEquilibriumReactor>("EQ1");
            Assert.Equal(new[] { "S1" }, reactor.InletStreams);
            Assert.Equal("V1", reactor.V);
            Assert.Equal("L1", reactor.L);
            AssertValue(600, "K", reactor.AttachedTemperature);
            AssertValue(20, "kPa", reactor.DP);

            var reaction = Assert.IsType<HYSYSEquilibriumReaction>(Assert.Single(reactor.ReactionSet.HYSYSReactions));
            Assert.Equal(new Dictionary<string, double> { { "CO", -1 }, { "H2O", -1 }, { "CO2", 1 }, { "Hydrogen", 1 } }, reaction.Stoichiometry);
            // IsKeqSourceLnEuqation marks that Keq is given by the equation whose A and B are
            // checked next.
            Assert.True(reaction.IsKeqSourceLnEuqation);
            Assert.Equal(-4.33, reaction.KeqParams.A);
            Assert.Equal(4577.8, reaction.KeqParams.B);
            Assert.Equal(EquilibriumReactionPhase.Vapour, reaction.Phase);
            Assert.Equal("CO", reaction.BaseComponent);
            AssertValue(18, "F", reaction.DT);
        }

        [Fact]
        public void GibbsReactorIsAdiabaticWithInertComponentsAndReactionApproach()
        {
            var converted = new Converted("rx_gibbs.inp");

            var reactor = converted.Unit<HYSYSGibbsReactor>("G1");
            Assert.Equal(new[] { "S1" }, reactor.InletStreams);
            Assert.Equal("V1", reactor.V);
            Assert.Equal("L1", reactor.L);
            // An adiabatic Gibbs reactor still carries a duty, fixed at 0 kJ/h.
            Assert.True(reactor.IsAdiabatic);
            AssertValue(0, "kJ/h", reactor.Duty);
            AssertValue(30, "kPa", reactor.DP);
            // Inert components are given by component number, here component 5 alone.
            Assert.Equal(new[] { 5 }, reactor.InertComponents);

            var reaction = Assert.IsType<HYSYSEquilibriumReaction>(Assert.Single(reactor.ReactionSet.HYSYSReactions));
            Assert.Equal(new Dictionary<string, double> { { "Methane", -1 }, { "H2O", -1 }, { "CO", 1 }, { "Hydrogen", 3 } }, reaction.Stoichiometry);
            AssertValue(15, "C", reaction.DT);
        }

        [Fact]
        public void CstrHasItsVolumeAndAKineticReactionWithKineticsAndKorderOfTheReactor()
        {
            var converted = new Converted("rx_cstr.inp");

            var reactor = converted.Unit<HYSYSCSTReactor>("CS1");
            Assert.Equal("V1", reactor.VapourOutlet);
            Assert.Equal("L1", reactor.LquidOutlet);
            AssertValue(100, "ft3", reactor.Volumn);
            AssertValue(400, "F", reactor.OutletStreamTemperature);
            AssertValue(50, "kPa", reactor.DeltaPresure);
            // ISOTHERMAL with TEMPERATURE puts a heater on the feed.
            var heater = Assert.Single(converted.Objects.OfType<HYSYSHeatExchanger>());
            Assert.Equal(new[] { "S1" }, heater.InletStreams);
            // Comparing the heater's outlets to the reactor's inlets checks the chain S1 to heater
            // to reactor without depending on the generated name of the stream between them.
            Assert.Equal(heater.OutletStreams, reactor.InletStreams);
            // The heater's outlet target matches the reactor's 400 F outlet temperature, so the
            // feed reaches the reactor already at that temperature.
            AssertValue(400, "F", heater.ColdSideOutletTemperature);
            Assert.Same(reactor, Stream(converted, "L1").Source);

            var reaction = Assert.IsType<HYSYSKineticReaction>(Assert.Single(reactor.ReactionSet.HYSYSReactions));
            Assert.Equal(new Dictionary<string, double> { { "Ethylene", -1 }, { "Hydrogen", -1 }, { "Ethane", 1 } }, reaction.Stoichiometry);
            Assert.Equal("Ethylene", reaction.BaseComponent);
            Assert.Equal(2.5e6, reaction.FrequencyFactor);
            AssertValue(15000, "kcal/kgmole", reaction.ActivationEnergy);
            Assert.Equal(0.5, reaction.ExtReacRateConst);
            Assert.Equal(new Dictionary<string, double> { { "Ethylene", 1 }, { "Hydrogen", 0.5 } }, reaction.FwdOrder);
            Assert.Equal("V", reaction.RxnPhase);

            // The estimates are noted as not converted, in their own units and with every value.
            Assert.Contains(reactor.ConvertNotes, note => note.Contains("TESTIMATE=410 C "));
            // Both value pairs, 1,5 and 2,6, must appear in the one note, so neither pair is
            // dropped.
            Assert.Contains(reactor.ConvertNotes, note => note.Contains("NONVOLATILE CHARGE(M)   1,5/ 2,6/ was not converted."));

            // A boiling reactor: VOLUME(L)=500 is a quarter of VMAX(M3)=2.
            var boiling = converted.Unit<HYSYSCSTReactor>("CS2");
            Assert.False(boiling.IsSinglePhase);
            // LiquidVolumnPercent1 is a fraction: 500 L is 0.5 m3, and 0.5 / 2 = 0.25, compared to
            // 6 decimal places.
            Assert.Equal(0.25, boiling.LiquidVolumnPercent1, 6);
        }

        [Fact]
        public void PlugFlowReactorHasItsTubesAndAKineticReactionBehindItsInletValveAndHeater()
        {
            var converted = new Converted("rx_pfr.inp");

            var reactor = converted.Unit<HYSYSPlugFlowReactor>("PF1");
            Assert.Equal("P1", reactor.Product);
            AssertValue(12, "m", reactor.TubleLength);
            AssertValue(2, "in", reactor.TubleDiameter);
            Assert.Equal(100, reactor.NumberOfTubes);
            AssertValue(30, "kPa", reactor.DeltaPresure);
            AssertValue(200, "C", reactor.OutletStreamTemperature);
            // PIN sets the pressure of a valve on the feed, the heater follows it.
            var valve = Assert.Single(converted.Objects.OfType<HYSYSValve>());
            Assert.Equal(new[] { "S1" }, valve.InletStreams);
            AssertValue(1200, "kPa", valve.ATTACHED_PRESSURE);
            var heater = Assert.Single(converted.Objects.OfType<HYSYSHeatExchanger>());
            // The valve's outlets feed the heater and the heater's outlets feed the reactor,
            // checking the order valve, then heater, then reactor.
            Assert.Equal(valve.OutletStreams, heater.InletStreams);
            Assert.Equal(heater.OutletStreams, reactor.InletStreams);
            Assert.Same(reactor, Stream(converted, "P1").Source);

            var reaction = Assert.IsType<HYSYSKineticReaction>(Assert.Single(reactor.ReactionSet.HYSYSReactions));
            Assert.Equal(new Dictionary<string, double> { { "Ethylene", -1 }, { "Hydrogen", -1 }, { "Ethane", 1 } }, reaction.Stoichiometry);
            Assert.Equal("Ethylene", reaction.BaseComponent);
            Assert.Equal(1.0e6, reaction.FrequencyFactor);
            AssertValue(60000, "kJ/kgmole", reaction.ActivationEnergy);
            Assert.Equal(new Dictionary<string, double> { { "Ethylene", 1 }, { "Hydrogen", 1 } }, reaction.FwdOrder);
            // Unlike the CSTR notes, this Assert.Contains needs a note equal to the whole string,
            // not one containing it.
            Assert.Contains("Keyword PROFILE was not converted.", reactor.ConvertNotes);

            // A catalyst with a particle length but no shape keeps its reactor.
            var catalyst = converted.Unit<HYSYSPlugFlowReactor>("PF2");
            // The particle length is kept as ParticleDiameter in mm, while the missing shape only
            // adds a note.
            AssertValue(3, "mm", catalyst.ParticleDiameter);
            Assert.Contains("Keyword CATALYST PSHAPE was not converted.", catalyst.ConvertNotes);
        }

        [Fact]
        public void ReactorNamingAReactionSetThatRxdataLacksGivesItsMessage()
        {
            var converted = new Converted("rx_noset.inp");

            // The conversion reactor drops the reaction and keeps the reactor.
            var reactor = converted.Unit<HYSYSConversionReactor>("R1");
            // The reaction set object still exists, with no reactions in it.
            Assert.Empty(reactor.ReactionSet.HYSYSReactions);
            // The reaction ID in the message joins R1, CRACK and RX1 with underscores.
            Assert.Contains("Unit R1: reaction R1_CRACK_RX1 could not be converted.", DebugPrint.Messages);
            // The CSTR gives nothing and stays unconverted.
            Assert.Empty(converted.Objects.OfType<HYSYSCSTReactor>());
            Assert.Contains("Unit operation CSTR CS1 could not be converted completely.", DebugPrint.Messages);
            // Node finds the input node by its keyword and UID text; CR_IGNORED marks the CSTR as
            // not converted.
            Assert.Equal(VisualBaseNode.ConvertResult.CR_IGNORED, converted.Node("CSTR UID=CS1")._ConvertResult);
            // Without RXSTOIC the reactions are not converted and the reactors still are.
            Assert.Contains("Unit R2: reaction R2__RX1 could not be converted.", DebugPrint.Messages);
            Assert.Contains("Unit EQ2: reaction EQ2__RX1 could not be converted.", DebugPrint.Messages);
            Assert.Contains("Unit G2: reaction G2__RX1 could not be converted.", DebugPrint.Messages);
            // The result is not used; the call itself is the check that G2 is among the converted
            // units.
            converted.Unit<HYSYSGibbsReactor>("G2");
        }
    }
}
