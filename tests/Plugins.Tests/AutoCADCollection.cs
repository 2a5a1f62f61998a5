using Xunit;

namespace Plugins.Tests
{
    // The AutoCAD stand-in is one process-wide application: its tests run one after another.
    [CollectionDefinition("AutoCAD", DisableParallelization = true)]
    public class AutoCADCollection
    {
    }
}
