using BelviLix.AutoDesign.Common.Enums;
using BelviLix.AutoDesign.Common.Models;
using BelviLix.AutoDesign.Common.Services;
using BelviLix.AutoDesign.Logic.Interfaces.Services;
using Castle.Windsor;

namespace AutoDesign.Legacy.Tests;

/// <summary>
/// Starts the routing logic the way a routing service does (runtime information, then the module installers into one
/// Windsor container; the logic module installs the generation 1 adapter), once per test process.
/// </summary>
internal static class RouterSetup
{
    private static readonly Lazy<IAutomaticDesignRouter> router = new(() =>
    {
        var host = new ApplicationInfo(AppType.UnitTest, "AutoDesign.Legacy.Tests", new Version(1, 0, 0));
        RuntimeService.Initialize(host, host, host, null);

        var container = new WindsorContainer();
        container.Install(new BelviLix.AutoDesign.Common.Module.Installer(),
                          new BelviLix.AutoDesign.Engine.Adapter.Module.Installer(),
                          new BelviLix.AutoDesign.Models.Preparations.Module.Installer(),
                          new BelviLix.AutoDesign.Feedback.Module.Installer(),
                          new BelviLix.AutoDesign.Logic.Module.Installer());
        return container.Resolve<IAutomaticDesignRouter>();
    });

    public static IAutomaticDesignRouter Router => router.Value;
}
