using System.Xml.Linq;
using Xunit;

namespace Plugins.Tests
{
    [Collection("AutoCAD")] // shares the stand-ins' process-wide settings with the AutoCAD tests
    public class RevitGarnoNexTests
    {
        // Revit starts the GarnoNex add-in (panel + button), then the button's command starts GarnoNex with /mcrev.
        [Fact]
        public void RevitStart_AddsPanelAndButton_ThenButtonStartsGarnoNex()
        {
            var folder = Directory.CreateTempSubdirectory("revit-").FullName;
            var registry = Path.Combine(folder, "registry.xml");
            // The GarnoNex install folder, as its installer registers it (read through the registry stand-in off Windows).
            new XElement("registry", Key("HKEY_LOCAL_MACHINE", Key("Software", Key("Welvidor Oy", Key("GarnoNex",
                new XElement("value", new XAttribute("name", "Directory"), new XAttribute("kind", "String"), folder)))))).Save(registry);
            Environment.SetEnvironmentVariable("STANDIN_REGISTRY_FILE", registry);
            var output = new StringWriter();
            RevitStandIn.Program.Out = output;
            var addIn = typeof(BelviLix.Plugins.GarnoNex.GarnoNexPluginForRevit).Assembly.Location;
            try
            {
                RevitStandIn.Program.Main(new[] { addIn, "BelviLix.Plugins.GarnoNex.GarnoNexPluginForRevit", "BelviLix_Create", "BelviLix.Plugins.GarnoNex.ExecuteGarnoNex" });
            }
            finally
            {
                Environment.SetEnvironmentVariable("STANDIN_REGISTRY_FILE", null);
                Directory.Delete(folder, true);
            }
            var text = output.ToString();

            Assert.Contains("Tab AddIns, panel \"BelviLix Databases\"", text);
            if (!OperatingSystem.IsWindows())
            {
                // The button images go through a GDI handle into WPF (gdi32, Windows only), so the button is not added
                // here. The command joins the install folder and "\GarnoNex.exe" with a Windows separator, which names no
                // file here: it answers that GarnoNex is not installed.
                Assert.Contains("External command BelviLix.Plugins.GarnoNex.ExecuteGarnoNex", text);
                Assert.Contains("GarnoNex cannot be started: it is not installed on this computer.", text);
                return;
            }

            Assert.Contains("PushButton BelviLix_Create \"BelviLix Create\" -> BelviLix.Plugins.GarnoNex.ExecuteGarnoNex", text);
            Assert.Contains("Click BelviLix_Create", text);
        }

        private static XElement Key(string name, params object[] content) => new XElement("key", new XAttribute("name", name), content);
    }
}
