/*
 * Runs the example manufacturer plug-in inside the CAD host of the test process and checks its
 * ribbon and commands end to end. A Lazy starts the host, seeds project and system attributes on
 * part "0", builds the ribbon and loads the plug-in DLL once; every test forces it first. Commands
 * take their prompt input from answers queued with AddAnswers. The tests check the results through
 * the part attribute API, the host transcript and the statistics log, counting only records added
 * after a baseline. The collection attribute keeps these tests from running in parallel with the
 * other tests that share the process-wide host.
 */
using Autodesk.Windows;
using BelviLix.Plugins.Statistics;
using MagiComApi = BelviLix.Plugins.MagiCOM.MagiCOM;
using Xunit;

namespace Plugins.Tests
{
    [Collection("AutoCAD")]
    public class PipingCADApplicationTests
    {
        // AutoCAD (the stand-in host) loads the example manufacturer plug-in (examples/ManufacturerPlugin) once, as NETLOAD
        // does, with a BelviLix project open in the drawing.
        private static readonly Lazy<bool> loaded = new Lazy<bool>(() =>
        {
            AutoCADStandIn.Host.Start();
            var magiCom = new MagiComApi();
            // Handle "0" carries the project-level attributes; the system id HS1 set here is the
            // one the pipe and the inserted pump carry later.
            magiCom.SetPartAtt("0", "/project/file", "/projects/p1.epj");
            magiCom.SetPartAtt("0", "/project/belvilix/version", "20250000");
            magiCom.SetPartAtt("0", "/project/systems/system/id", "HS1");
            magiCom.SetPartAtt("0", "/project/systems/system/name", "Heating supply");
            magiCom.SetPartAtt("0", "/project/systems/system/type", "HeatingSupply");
            // The ribbon is created before the plug-in loads, so the plug-in's start-up can add
            // its tab to it.
            ComponentManager.CreateRibbon();
            // LoadPlugin takes the place of NETLOAD here; a failed start-up leaves "Initialize
            // failed" in the transcript, which the first test checks for.
            AutoCADStandIn.Host.LoadPlugin(Path.Combine(AppContext.BaseDirectory, "ManufacturerPlugin.dll"));
            return true;
        });

        // The plug-in's ribbon button per command on the Connect tab; its valve (with actuator, typed on the command
        // line) and pump (on the pipe picked, duty confirmed in the pump dialog) inserts put parts into the drawing and
        // record the statistics.
        [Fact]
        public void ExamplePlugin_Ribbon_InsertsValveAndPump_AndRecordsStatistics()
        {
            // Reading Value runs the one-time load on first use and reuses it after that.
            Assert.True(loaded.Value);
            Assert.DoesNotContain(AutoCADStandIn.Host.Transcript, l => l.Contains("Initialize failed"));
            var panel = Assert.Single(ComponentManager.Ribbon.FindTab("BelviLix Connect").Panels);
            // All of the plug-in's commands sit in one split button on a single panel.
            var split = Assert.IsType<RibbonSplitButton>(Assert.Single(panel.Source.Items));
            // Buttons are matched by their CommandParameter and must appear in exactly this order.
            Assert.Equal(new[] { "EXAMPLEPUMP", "EXAMPLEVIEWPUMP", "EXAMPLEVALVE", "EXAMPLEIMPORTVALVE", "EXAMPLESEALS" },
                split.Items.Cast<RibbonButton>().Select(b => (string)b.CommandParameter));

            var magiCom = new MagiComApi();
            var pipe = magiCom.AddPart("Pipe");
            magiCom.SetPartAtt(pipe, "/part/systemid", "HS1");
            magiCom.SetPartAtt(pipe, "/part/flow", "0.4");
            // The baseline count limits the later checks to records written by these two commands.
            var before = StatisticsLog.Records.Count;
            // Answers are consumed in the order the commands prompt for them: the valve's five
            // come first (codes, variants and insertion point), then the pump's pipe handle,
            // dialog confirmation, codes and point.
            AutoCADStandIn.Host.AddAnswers(new[] { "V100", "V100-20", "A24", "A24-1", "10,20,0", pipe, "true", "P50", "P50-4", "50,0,0" });

            Assert.True(AutoCADStandIn.Host.Run("EXAMPLEVALVE"));
            Assert.True(AutoCADStandIn.Host.Run("EXAMPLEPUMP"));

            // Single with a predicate tolerates other valves in the drawing but requires exactly
            // one with variant V100-20.
            var valve = Assert.Single(magiCom.GetParts("Valve"), h => Att(magiCom, h, "/part/variantcode") == "V100-20");
            Assert.Equal("10,20,0", Att(magiCom, valve, "/part/position/wcs"));
            // The actuator is tied to its valve through /part/parent, which holds the valve's
            // handle.
            var actuator = Assert.Single(magiCom.GetParts("Actuator"), h => Att(magiCom, h, "/part/parent") == valve);
            Assert.Equal("A24-1", Att(magiCom, actuator, "/part/variantcode"));
            // The pump selection window was opened, which the host records in the transcript with
            // a "[Window] " prefix.
            Assert.Contains(AutoCADStandIn.Host.Transcript, l => l.StartsWith("[Window] ") && l.Contains("PumpPipeworkSelectionView"));
            var pump = Assert.Single(magiCom.GetParts("Pump"));
            // The pump's system id, HS1, matches the one set on the picked pipe.
            Assert.Equal(("P50-4", "50,0,0", "HS1"), (Att(magiCom, pump, "/part/variantcode"), Att(magiCom, pump, "/part/position/wcs"), Att(magiCom, pump, "/part/systemid")));
            var records = StatisticsLog.Records.Skip(before).ToList();
            Assert.Equal(new[] { "V100-20", "A24-1", "P50-4" }, records.Select(r => r.VariantCode));
            // The valve record's product code joins the valve code, its variant and the actuator
            // code with semicolons: V100;V100-20;A24.
            Assert.Equal("V100;V100-20;A24", records[0].ProductCode);
            Assert.All(records, r => Assert.Equal("Example plug-in", r.PluginName));
        }

        // Insert provisions for voids: each provision of the drawing gets the fire seal typed for it.
        [Fact]
        public void ExamplePlugin_InsertFireSeals_OnProvisionsTypedFor()
        {
            Assert.True(loaded.Value);
            var magiCom = new MagiComApi();
            // The wall provision gets shape, width, structure and position attributes, while the
            // second provision gets none.
            var wall = magiCom.AddPart("ProvisionForVoid");
            magiCom.SetPartAtt(wall, "/part/shape", "round");
            magiCom.SetPartAtt(wall, "/part/width", "110");
            magiCom.SetPartAtt(wall, "/part/structure", "wall");
            magiCom.SetPartAtt(wall, "/part/position/wcs", "5,0,0");
            var slab = magiCom.AddPart("ProvisionForVoid");
            var before = StatisticsLog.Records.Count;
            // One answer is given per provision, as the asserts expect: FS100-110 for the wall and
            // an empty answer for the second provision, which then gets no seal.
            AutoCADStandIn.Host.AddAnswers(new[] { "FS100-110", "" });

            Assert.True(AutoCADStandIn.Host.Run("EXAMPLESEALS"));

            var seal = Assert.Single(magiCom.GetParts("FireSeal"), h => Att(magiCom, h, "/part/parent") == wall);
            Assert.Equal("FS100-110", Att(magiCom, seal, "/part/variantcode"));
            Assert.Equal("5,0,0", Att(magiCom, seal, "/part/position/wcs"));
            // The empty answer inserted nothing under the second provision.
            Assert.DoesNotContain(magiCom.GetParts("FireSeal"), h => Att(magiCom, h, "/part/parent") == slab);
            var record = Assert.Single(StatisticsLog.Records.Skip(before));
            // The single statistics record carries the seal's variant and the product class
            // FireSealType.
            Assert.Equal(("FS100-110", "FireSealType"), (record.VariantCode, record.ProductClass));
        }

        // The legacy "Show Plugins" button's command brings the BelviLix Connect tab to the front.
        [Fact]
        public void ShowPluginsCommand_ActivatesConnectTab()
        {
            Assert.True(loaded.Value);

            Assert.True(AutoCADStandIn.Host.Run("BELVILIX_PLUGINS_SHOW"));

            // Assert.Same checks that the active tab is the same object as the tab found by name.
            Assert.Same(ComponentManager.Ribbon.FindTab("BelviLix Connect"), ComponentManager.Ribbon.ActiveTab);
        }

        // A plug-in with one command gets one plain button on its panel; building the ribbon again, as each new
        // drawing does, keeps that one button.
        [Fact]
        public void SingleCommandPlugin_RibbonBuiltTwice_KeepsOneButton()
        {
            Assert.True(loaded.Value);
            // Built through reflection: its image parameters are System.Drawing types, which this project does not compile against.
            var command = (BelviLix.Plugins.CAD.Ribbon.RibbonCommand)Activator.CreateInstance(typeof(BelviLix.Plugins.CAD.Ribbon.RibbonCommand),
                "EXAMPLEONE", "example-one", "One", "", "", null, null, null);
            var ribbon = new BelviLix.Plugins.CAD.Ribbon.RibbonApplication(new BelviLix.Plugins.CAD.Ribbon.Ribbon { Commands = { command } });
            // The panel items are captured before building, so the new button is looked for in
            // this panel and removed from it.
            var items = Assert.Single(ComponentManager.Ribbon.FindTab("BelviLix Connect").Panels).Source.Items;
            try
            {
                ribbon.CreateRibbon();
                // The second build stands for a new drawing; the assertion below checks that it
                // does not add a duplicate button.
                ribbon.CreateRibbon();

                Assert.Single(items.OfType<RibbonButton>(), b => (string)b.CommandParameter == "EXAMPLEONE");
            }
            finally
            {
                // Removing the extra button leaves the panel as the first test expects it, with
                // only the single split button.
                items.OfType<RibbonButton>().Where(b => (string)b.CommandParameter == "EXAMPLEONE").ToList().ForEach(b => items.Remove(b));
            }
        }

        // Import valve and actuator from a *.mvef file picked in the file dialog.
        [Fact]
        public void ImportValveAndActuator_FromMvefFile_AddsPartsToDrawing()
        {
            Assert.True(loaded.Value);
            // Start returns the current document, whose database objects are listed at the end of
            // the test.
            var doc = AutoCADStandIn.Host.Start();
            var mvef = Path.Combine(Path.GetTempPath(), "plugins-valve-" + Guid.NewGuid().ToString("N") + ".mvef");
            File.WriteAllText(mvef, "<ValveAndActuator><Valve Code=\"V200\" Variant=\"V200-25\" Name=\"Zone valve\" /><Actuator Code=\"A30\" Variant=\"A30-230\" /></ValveAndActuator>");
            // The first answer is the .mvef path for the file dialog and the second is the
            // insertion point.
            AutoCADStandIn.Host.AddAnswers(new[] { mvef, "30,40,0" });
            try
            {
                Assert.True(AutoCADStandIn.Host.Run("EXAMPLEIMPORTVALVE"));
            }
            finally
            {
                File.Delete(mvef);
            }

            // Describe renders each database object as text, and the parts are then matched by
            // their attribute fragments.
            var parts = doc.Database.Objects.Select(o => o.Describe()).ToList();
            var valve = Assert.Single(parts, p => p.StartsWith("Part Valve") && p.Contains("<variantcode>V200-25</variantcode>"));
            Assert.Contains("<wcs>30,40,0</wcs>", valve);
            Assert.Single(parts, p => p.StartsWith("Part Actuator") && p.Contains("<variantcode>A30-230</variantcode>"));
        }

        private static string Att(MagiComApi magiCom, string handle, string path)
        {
            // Wraps the out-parameter call so it can be used inside the LINQ predicates above.
            magiCom.GetPartAtt(handle, path, out var value);
            return value;
        }
    }
}
