using BelviLix.AutoDesign.Common.Enums;
using BelviLix.AutoDesign.Common.Models;
using BelviLix.AutoDesign.Common.Services;
using BelviLix.AutoDesign.Logic.Interfaces.Services;
using Castle.Windsor;

namespace AutoDesign.Routing.Tests;

/// <summary>
/// Starts the routing logic the way a routing service does: runtime information of the host, then the installers of
/// the common module, the generation 2 engine adapter, the preparations, the feedback and the logic module into one
/// Windsor container, from which the router is resolved (once per test process).
/// </summary>
internal static class RouterSetup
{
    private static readonly Lazy<IAutomaticDesignRouter> router = new(() =>
    {
        var host = new ApplicationInfo(AppType.UnitTest, "AutoDesign.Routing.Tests", new Version(1, 0, 0));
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
