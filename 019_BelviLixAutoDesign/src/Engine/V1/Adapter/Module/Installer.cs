using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using BelviLix.AutoDesign.Engine.Adapter.Interfaces.Factories;
using BelviLix.AutoDesign.Engine.Adapter.Interfaces.Services;
using BelviLix.AutoDesign.Engine.Interfaces;
using BelviLix.AutoDesign.Engine.V1.Adapter.Factories;
using BelviLix.AutoDesign.Engine.V1.Adapter.Services;

namespace BelviLix.AutoDesign.Engine.V1.Adapter.Module;

/// <summary>
/// Registers this adapter's services as the V2 adapter's installer does (the models and ML services it shares
/// with the V2 adapter are created by MPCAdapterService), then the V1 engine.
/// </summary>
public class Installer : IWindsorInstaller
{
    public void Install(IWindsorContainer container, IConfigurationStore store)
    {
        ModuleStatics.Container = container;
        container.Register(
            Classes.FromThisAssembly()
                .Where(c => c.Namespace.Contains("Adapter.Services") && c != typeof(MPCAdapterService))
                .WithService.DefaultInterfaces()
                .LifestyleSingleton(),
            Component.For<IMPCAdapterService>().ImplementedBy<MPCAdapterService>().LifestyleSingleton(),
            Component.For<ISolverServiceFactory<ISolverService>>().ImplementedBy<SolverServiceFactory>().LifestyleSingleton()
        );
        container.Install(new BelviLix.AutoDesign.Engine.V1.Module.Installer());
    }
}
