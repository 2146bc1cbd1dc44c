/*
 * Converts small input files, one per input section, and checks both the parsed section objects in
 * the static P2BaseObject.g_Map and the HYSYS objects on the Converted instance. Each test builds
 * its own Converted before reading any static state, and unit systems, fluid packages, component
 * names, stream values and convert results are checked against the values in those files.
 */
using System.Linq;
using Common;
using HYSYSObjects;
using P2Objects;
using Xunit;

namespace P2Convert.Tests
{
    public class SectionTests
    {
        [Fact]
        public void TitleSetsTheUnitSystemThatStreamValuesWithoutUnitsTake()
        {
            var converted = new Converted("title.inp");

            var title = Assert.Single(converted.Objects.OfType<HYSYSTitle>());
            // SpecialDefine holds the one override, TEMP in C, and the stream below takes C for
            // temperature and kPa for pressure from these.
            Assert.Equal("SI", title.Dimension);
            var define = Assert.Single(title.SpecialDefine);
            Assert.Equal("TEMP", define.Name);
            Assert.Equal("C", define.Value);

            var stream = Assert.Single(converted.Objects.OfType<HYSYSStream>());
            Assert.Equal("C", stream.Temp.Unit);
            Assert.Equal(50, stream.Temp.Value);
            Assert.Equal("kPa", stream.Pressure.Unit);
            Assert.Equal(200, stream.Pressure.Value);

            var parsed = (P2Title)P2BaseObject.g_Map[Categories.Title];
            // RVPBasis keeps the keyword and value as written, not just APIN.
            Assert.Equal("RVPBASIS=APIN", parsed.RVPBasis);
            Assert.Equal(37.8, parsed.TVPBasis.Value);
        }

        [Fact]
        public void ComponentDataIsParsedAndLibraryNamesComeFromTheComponentTable()
        {
            new Converted("components.inp");
            var component = (P2Component)P2BaseObject.g_Map[Categories.Component];

            // PETROLEUMs keeps the input order, so index 0 is PC250.
            Assert.Equal(new[] { "PC250", "PC400" }, component.PETROLEUMs.Select(p => p.Name));
            var petroleum = component.PETROLEUMs[0];
            Assert.Equal(180, petroleum.MW);
            Assert.Equal("SPGR", petroleum.StdLiqDensity.Unit);
            Assert.Equal(0.78, petroleum.StdLiqDensity.Value);
            Assert.Equal("F", petroleum.NBP.Unit);
            Assert.Equal(250, petroleum.NBP.Value);
            // NONLIBRARY.Data and InvariantProperty.MW are indexed by component number, here 6.
            Assert.Equal("MYCOMP", component.NONLIBRARY.Data[6]);
            Assert.Equal(120.5, component.InvariantProperty.MW[6]);
            Assert.Equal("API94", component.ASSAY.Conversion);
            Assert.Equal(2, component.ASSAY.TBPIP);
            Assert.Equal(95, component.ASSAY.TBPEP);

            // GetHYSYSCompName is static and maps a component number to a HYSYS name; library
            // components get a library name, while petroleum and non-library ones get their own
            // name with an asterisk added, as PC250 for number 4 becomes PC250*.
            Assert.Equal("Methane", P2Component.GetHYSYSCompName(1));
            Assert.Equal("n-Butane", P2Component.GetHYSYSCompName(2));
            Assert.Equal("PC250*", P2Component.GetHYSYSCompName(4));
            Assert.Equal("MYCOMP*", P2Component.GetHYSYSCompName(6));
        }

        [Fact]
        public void MethodsGiveEquationOfStateAndActivityFluidPackages()
        {
            var packages = Assert.Single(new Converted("thermo.inp").Objects.OfType<HYSYSFluidPackages>());

            var eos = Assert.Single(packages.EOSFluidPackages);
            Assert.Equal("PR1", eos.Name);
            Assert.Equal("Peng-Robinson", eos.PropertyPackage);
            Assert.False(eos.IsDefault);
            // The unsupported entropy option is kept as a note on the package, not as an error.
            Assert.Contains("ENTROPY (L)=CS was not converted.", eos.ConvertNotes);
            var activity = Assert.Single(packages.ActivityFluidPackages);
            Assert.Equal("NRTL1", activity.Name);
            Assert.Equal("NRTL", activity.PropertyPackage);
            Assert.True(activity.IsDefault);
            Assert.Equal("NRTL1", packages.DefaultMehodeName);
            // GetMethodName finds nrtl1 whatever its case and returns the name as stored.
            Assert.Equal("NRTL1", HYSYSFluidPackages.GetMethodName("nrtl1"));
            // A method with no K-value gives no package, and the methods after it are still read.
            Assert.Equal(new[] { "PR1", "NRTL1", "NOKV", "KV9" }, packages.AllPropertyNames);
        }

        [Fact]
        public void StreamsArriveInHysysUnitsAndAnEmptyValueOnlyCostsItsOwnStatement()
        {
            var converted = new Converted("streams.inp");
            // Streams are keyed by name, so a duplicate name would make ToDictionary throw.
            var streams = converted.Objects.OfType<HYSYSStream>().ToDictionary(s => s.Stream);

            var s1 = streams["S1"];
            Assert.Equal(50, s1.Temp.Value);
            Assert.Equal("C", s1.Temp.Unit);
            Assert.Equal(10, s1.Pressure.Value);
            Assert.Equal("bar", s1.Pressure.Unit);
            Assert.Equal(100, s1.Rate.Value);
            Assert.Equal("kgmole/h", s1.Rate.Unit);
            Assert.Equal(CompostionBasisTypes.MoleFrac, s1.Composition.Basis);
            Assert.Equal(90, s1.Composition.Data["Methane"]);
            Assert.Equal(10, s1.Composition.Data["Ethane"]);

            // TEMP= with no value stops the reading of its own statement, with the section's message.
            Assert.Null(streams["S2"].Pressure);
            // WT=KLB makes the default mole rate thousands of lbmole/hr.
            Assert.Equal(2000, streams["S3"].Rate.Value);
            Assert.Equal("lbmole/hr", streams["S3"].Rate.Unit);
            // A unit the table lacks keeps the value as given, with no unit.
            Assert.Equal(60, streams["S3"].Temp.Value);
            // string.Empty rather than null marks that the unit was not recognised.
            Assert.Equal(string.Empty, streams["S3"].Temp.Unit);
            // The message text is looked up through P2Globalization, so the test matches whatever
            // the localized ParseStream text is.
            Assert.Contains(P2Globalization.GetString("ParseStream"), Common.DebugPrint.Messages);

            var crude = streams["CRUDE"];
            Assert.True(crude.IsAssayStream);
            Assert.Equal(60, crude.Temp.Value);
            var assay = ((P2Stream)P2BaseObject.g_Map[Categories.Stream]).Streams.OfType<P2Stream.AssayStream>().Single();
            // Keys are compared as a sequence, so both the percentages and their order 0, 10, 50,
            // 90, 100 must match.
            Assert.Equal(new[] { 0.0, 10, 50, 90, 100 }, assay.DISTILLATION.DistillationData.Data.Keys);
            Assert.Equal(450, assay.DISTILLATION.DistillationData.Data[50]);
            Assert.IsType<P2Stream.AssayStream.Distillation.D86>(assay.DISTILLATION.DistillationData);
        }

        [Fact]
        public void UnitThatIsNotConvertedIsMarkedIgnoredWithItsMessage()
        {
            var converted = new Converted("controller.inp");

            var controller = converted.Node("CONTROLLER");
            Assert.Equal(VisualBaseNode.ConvertResult.CR_IGNORED, controller._ConvertResult);
            Assert.Equal("Unit operation \"CONTROLLER UID=C1\" is not converted.", controller.Message);
            // The first child node carries the same message as the ignored unit node.
            Assert.Equal(controller.Message, ((VisualBaseNode)controller.Children[0]).Message);
            Assert.Equal(VisualBaseNode.ConvertResult.CR_PASSED, converted.Node("FLASH")._ConvertResult);
        }

        [Fact]
        public void ControllerIsParsedAndFoundByTheStreamItSpecifies()
        {
            new Converted("controller.inp");

            // GetControlList looks controllers up by the stream they specify; VAP gives exactly
            // C1.
            var controller = Assert.Single(P2Controller.GetControlList("VAP"));
            Assert.Equal("C1", controller.UID);
            Assert.Equal(40, controller.SPEC.Value.Value);
            Assert.Equal("FLASH=F1, DUTY", controller.VaryString);
            // A stream that no controller specifies gives null, not an empty list.
            Assert.Null(P2Controller.GetControlList("LIQ"));
        }
    }
}
