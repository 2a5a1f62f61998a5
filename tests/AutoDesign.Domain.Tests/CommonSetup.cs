using BelviLix.AutoDesign.Common.Enums;
using BelviLix.AutoDesign.Common.Factories.Internal.Logging;
using BelviLix.AutoDesign.Common.Models;
using BelviLix.AutoDesign.Common.Module;
using BelviLix.AutoDesign.Common.Services;
using Castle.Windsor;

namespace AutoDesign.Domain.Tests;

/// <summary>
/// Starts the common module once per test process, as a host does before it loads domain
/// extensions: a log file, the runtime info of a unit-test host, then the Windsor install.
/// </summary>
internal static class CommonSetup
{
    private static readonly object sync = new();
    private static bool initialized;

    public static void EnsureInitialized()
    {
        lock (sync)
        {
            if (initialized) return;
            LogFileWriterFactory.LogFile = Path.Combine(Path.GetTempPath(), $"AutoDesign.Domain.Tests_{Environment.ProcessId}", "common.log");
            var info = new ApplicationInfo(AppType.UnitTest, "AutoDesign.Domain.Tests", new Version(1, 0, 0));
            RuntimeService.Initialize(info, info, info, null);
            new WindsorContainer().Install(new Installer());
            initialized = true;
        }
    }
}
