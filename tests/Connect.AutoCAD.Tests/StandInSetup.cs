global using Xunit;
using System.Runtime.CompilerServices;

namespace Connect.AutoCAD.Tests;

internal static class StandInSetup
{
    /// <summary>
    /// System.Drawing and WPF come from the stand-ins here, as in the AutoCAD stand-in host.
    /// </summary>
    [ModuleInitializer]
    internal static void Init() => AutoCADStandIn.Runtime.Install();
}
