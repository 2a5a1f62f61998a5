using System;
using System.IO;
using System.Reflection;
using BelviLix.AutoDesign.Common.Enums;
using BelviLix.AutoDesign.Common.Factories.Internal.Logging;
using BelviLix.AutoDesign.Common.Models;
using BelviLix.AutoDesign.Common.Services;
using BelviLix.AutoDesign.Logic.Interfaces.Services;
using Castle.Windsor;

namespace BelviLix.AutoDesign.ServiceApp.Services
{
    /// <summary>
    /// Sets up the routing logic the service hosts: the log file (one per run, Logs/MAD ServiceApp_&lt;process id&gt;.log
    /// beside the program: a service program holds its log file alone), the runtime information of this program, then
    /// the installers of the common module, the generation 2 engine adapter, the preparations, the feedback and the
    /// logic module into one container, from which the router is resolved.
    /// </summary>
    public static class RoutingHost
    {
        public static IAutomaticDesignRouter CreateRouter()
        {
            LogFileWriterFactory.LogFile = Path.Combine(AppContext.BaseDirectory, "Logs", $"MAD ServiceApp_{Environment.ProcessId}.log");
            var service = new ApplicationInfo(AppType.MAD_AUTOMATIC_DESIGN, "MAD ServiceApp", Assembly.GetExecutingAssembly().GetName().Version);
            RuntimeService.Initialize(service, service, service, null);

            var container = new WindsorContainer();
            container.Install(new Common.Module.Installer(),
                              new Engine.Adapter.Module.Installer(),
                              new Models.Preparations.Module.Installer(),
                              new Feedback.Module.Installer(),
                              new Logic.Module.Installer());
            return container.Resolve<IAutomaticDesignRouter>();
        }
    }
}
