using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using BelviLix.AutoDesign.Engine.Interfaces.MPC;
using BelviLix.AutoDesign.Engine.Interfaces.Services.MPC;
using BelviLix.AutoDesign.Engine.V2.Factories;
using BelviLix.AutoDesign.Engine.V2.Interfaces.Internal;
using BelviLix.AutoDesign.Engine.V2.Services.Internal;

namespace BelviLix.AutoDesign.Engine.V2.Module;

/// <summary>
/// Registers the MPC engine: one solver per solver service, and the optimizer and simulation
/// factories with one progress sink that listeners can subscribe to.
/// </summary>
public class Installer : IWindsorInstaller
{
    public void Install(IWindsorContainer container, IConfigurationStore store)
    {
        container.Register(
            Component.For<IMPCSimulationProgressProvider, ISimulationProgressSink>().ImplementedBy<MPCSimulationProgress>().LifestyleSingleton(),
            Component.For<IMPCOptimizationFactory>().ImplementedBy<MPCOptimizationFactory>().LifestyleSingleton(),
            Component.For<IMPCSimulationFactory>().ImplementedBy<MPCSimulationFactory>().LifestyleSingleton(),
            Component.For<IMPCOptimizationProvider>().ImplementedBy<MPCOptimizationProvider>().LifestyleTransient(),
            Component.For<IMPCSolver>().ImplementedBy<MPCSolver>().LifestyleTransient()
        );
    }
}
