using BelviLix.Plugins.CAD.Piping;
using BelviLix.Plugins.CAD.Provision;
using BelviLix.Plugins.Statistics;
using MagiComApi = BelviLix.Plugins.MagiCOM.MagiCOM;
using Xunit;

namespace Plugins.Tests
{
    [Collection("AutoCAD")]
    public class PipingCADApplicationTests
    {
        // P1: the piping application in AutoCAD inserts a valve with its actuator typed on the command line into the
        // open BelviLix project's drawing and records the statistics.
        [Fact]
        public void InsertValveAndActuator_AddsPartsToDrawing_AndRecordsStatistics()
        {
            AutoCADStandIn.Host.Start();
            var magiCom = new MagiComApi();
            magiCom.SetPartAtt("0", "/project/file", "/projects/p1.epj");
            magiCom.SetPartAtt("0", "/project/belvilix/version", "20250000");
            var before = StatisticsLog.Records.Count;

            var app = new PipingCADApplication("Pipe plug-in");
            AutoCADStandIn.Host.AddAnswers(new[] { "V100", "V100-20", "A24", "A24-1", "10,20,0" });
            app.CommandInsertValveAndActuatorProducts();

            var valve = Assert.Single(magiCom.GetParts("Valve"), h => Att(magiCom, h, "/part/variantcode") == "V100-20");
            Assert.Equal("10,20,0", Att(magiCom, valve, "/part/position/wcs"));
            var actuator = Assert.Single(magiCom.GetParts("Actuator"), h => Att(magiCom, h, "/part/parent") == valve);
            Assert.Equal("A24-1", Att(magiCom, actuator, "/part/variantcode"));
            var records = StatisticsLog.Records.Skip(before).ToList();
            Assert.Equal(new[] { "V100-20", "A24-1" }, records.Select(r => r.VariantCode));
            Assert.All(records, r => Assert.Equal("V100;V100-20;A24", r.ProductCode));
        }

        // P1: insert provisions for voids: each provision of the drawing gets the fire seal typed for it.
        [Fact]
        public void InsertProvisions_AddsFireSealsToProvisions_AndRecordsStatistics()
        {
            AutoCADStandIn.Host.Start();
            var magiCom = new MagiComApi();
            var wall = magiCom.AddPart("ProvisionForVoid");
            magiCom.SetPartAtt(wall, "/part/shape", "round");
            magiCom.SetPartAtt(wall, "/part/width", "110");
            magiCom.SetPartAtt(wall, "/part/structure", "wall");
            magiCom.SetPartAtt(wall, "/part/position/wcs", "5,0,0");
            var slab = magiCom.AddPart("ProvisionForVoid");
            var before = StatisticsLog.Records.Count;

            var app = new ProvisionCADApplication("Fire seal plug-in");
            AutoCADStandIn.Host.AddAnswers(new[] { "FS100-110", "" });
            app.CommandInsert();

            var seal = Assert.Single(magiCom.GetParts("FireSeal"), h => Att(magiCom, h, "/part/parent") == wall);
            Assert.Equal("FS100-110", Att(magiCom, seal, "/part/variantcode"));
            Assert.Equal("5,0,0", Att(magiCom, seal, "/part/position/wcs"));
            Assert.DoesNotContain(magiCom.GetParts("FireSeal"), h => Att(magiCom, h, "/part/parent") == slab);
            var record = Assert.Single(StatisticsLog.Records.Skip(before));
            Assert.Equal(("FS100-110", "FireSealType"), (record.VariantCode, record.ProductClass));
        }

        // P1: the legacy "Show Plugins" button's command brings the BelviLix Connect tab to the front.
        [Fact]
        public void ShowPluginsCommand_ActivatesConnectTab()
        {
            AutoCADStandIn.Host.Start();
            var ribbon = Autodesk.Windows.ComponentManager.CreateRibbon();
            var connect = new Autodesk.Windows.RibbonTab { Id = "BelviLix Connect", Name = "BelviLix Connect", Title = "BelviLix Connect" };
            ribbon.Tabs.Add(connect);
            AutoCADStandIn.Host.RegisterAssembly(typeof(PipingCADApplication).Assembly);

            Assert.True(AutoCADStandIn.Host.Run("BELVILIX_PLUGINS_SHOW"));

            Assert.Same(connect, ribbon.ActiveTab);
        }

        // P1: import valve and actuator from a *.mvef file picked in the file dialog. The piping application runs as
        // AutoCAD loads plug-ins (the stand-in host's plug-in context, with the WPF stand-in answering the dialog).
        [Fact]
        public void ImportValveAndActuator_FromMvefFile_AddsPartsToDrawing()
        {
            var doc = AutoCADStandIn.Host.Start();
            var mvef = Path.Combine(Path.GetTempPath(), "plugins-valve-" + Guid.NewGuid().ToString("N") + ".mvef");
            File.WriteAllText(mvef, "<ValveAndActuator><Valve Code=\"V200\" Variant=\"V200-25\" Name=\"Zone valve\" /><Actuator Code=\"A30\" Variant=\"A30-230\" /></ValveAndActuator>");
            AutoCADStandIn.Runtime.Install();
            var path = typeof(PipingCADApplication).Assembly.Location;
            var plugin = AutoCADStandIn.Runtime.PluginContext(path).LoadFromAssemblyPath(path);
            dynamic app = Activator.CreateInstance(plugin.GetType(typeof(PipingCADApplication).FullName), "Pipe plug-in");
            AutoCADStandIn.Host.AddAnswers(new[] { mvef, "30,40,0" });
            try
            {
                app.CommandImportValveAndActuatorProducts(null);
            }
            finally
            {
                File.Delete(mvef);
            }

            var parts = doc.Database.Objects.Select(o => o.Describe()).ToList();
            var valve = Assert.Single(parts, p => p.StartsWith("Part Valve") && p.Contains("<variantcode>V200-25</variantcode>"));
            Assert.Contains("<wcs>30,40,0</wcs>", valve);
            Assert.Single(parts, p => p.StartsWith("Part Actuator") && p.Contains("<variantcode>A30-230</variantcode>"));
        }

        private static string Att(MagiComApi magiCom, string handle, string path)
        {
            magiCom.GetPartAtt(handle, path, out var value);
            return value;
        }
    }
}
