using System.Reflection;
using AlbeTor;
using AlbeTor.GarnoNex;
using Xunit;

namespace AlbeTor.Tests
{
    /// <summary>
    /// GarnoNexHandler starts IxvaNo.WcfAPI.App.exe (024) with the GarnoNex editor and maps
    /// its exit code. Here 024 runs under Mono (the .exe is started through binfmt) and the editor is
    /// the stand-in, which answers Finish.
    /// </summary>
    public class GarnoNexHandlerTests
    {
        [Fact]
        public void EditProduct_EditorFinishes_ProductSaved()
        {
            var handler = new GarnoNexHandler();
            // The GarnoNex folder comes from HKLM, which this machine does not have: point the
            // handler at the stand-in the way the registry entry would.
            typeof(GarnoNexHandler).GetField("garnoNexExeFilePathName_", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(handler, Path.Combine(AppContext.BaseDirectory, "GarnoNex", "GarnoNex.exe"));
            handler.IsInstalled = true;
            var log = Path.Combine(AppContext.BaseDirectory, "GarnoNex", "GarnoNex.log");
            File.Delete(log);

            var result = handler.EditProduct(Path.Combine(Path.GetTempPath(), "edited product.qpd"));

            Assert.Equal(EditProductResult.ProductSaved, result);
            var lines = File.ReadAllLines(log);
            Assert.StartsWith("started: /mcaca /MODE:SingleProduct /PIPE:net.tcp://127.0.0.1:", lines[0]);
            Assert.Equal("received: QueryBegin " + Path.Combine(Path.GetTempPath(), "edited product.qpd"), lines[1]);
        }

        [Fact]
        public void GarnoNexNotRegistered_NotInstalled_EditDoesNotStart()
        {
            // Both exe files must exist; without the registry entry GarnoNex.exe is not found.
            var handler = new GarnoNexHandler();

            Assert.False(handler.IsInstalled);
            Assert.Equal(EditProductResult.ProcessNotStarted, handler.EditProduct("product.qpd"));
        }
    }
}
