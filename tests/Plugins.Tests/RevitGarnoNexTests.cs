using System.Reflection;
using Xunit;

namespace Plugins.Tests
{
    public class RevitGarnoNexTests
    {
        // P3: Revit starts the GarnoNex add-in (panel + button), then the button is clicked.
        [Fact]
        public void RevitStart_AddsPanelAndButton_ThenButtonStartsGarnoNex()
        {
            var output = new StringWriter();
            RevitStandIn.Program.Out = output;
            var addIn = typeof(BelviLix.Plugins.GarnoNex.GarnoNexPluginForRevit).Assembly.Location;

            var exit = RevitStandIn.Program.Main(new[] { addIn, "BelviLix.Plugins.GarnoNex.GarnoNexPluginForRevit", "BelviLix_Create" });
            var text = output.ToString();

            if (!OperatingSystem.IsWindows())
            {
                // Linux has no registry: the add-in's constructor reads the interface language from it first.
                Assert.Equal(1, exit);
                Assert.Contains("Failed to initialize the add-in BelviLix.Plugins.GarnoNex.GarnoNexPluginForRevit: System.PlatformNotSupportedException", text);
                return;
            }

            Assert.Contains("Tab AddIns, panel \"BelviLix Databases\"", text);
            Assert.Contains("PushButton BelviLix_Create \"BelviLix Create\" -> BelviLix.Plugins.GarnoNex.ExecuteGarnoNex", text);
            Assert.Contains("Click BelviLix_Create", text);
        }
    }
}
