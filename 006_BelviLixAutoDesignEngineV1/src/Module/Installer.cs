/*
 * Registers the V1 engine's MPC services with Castle Windsor.
 */
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using BelviLix.AutoDesign.Engine.Interfaces.MPC;
using BelviLix.AutoDesign.Engine.V1.Factories;
using BelviLix.AutoDesign.Engine.V1.Interfaces.Internal;
using BelviLix.AutoDesign.Engine.V1.Services.Internal;

namespace BelviLix.AutoDesign.Engine.V1.Module
{
    /// <summary>
    /// Registers the MPC engine: one solver per solver service, each with its own optimizer provider.
    /// </summary>
    public class Installer : IWindsorInstaller
    {
        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            // The optimization factory holds no state, so one shared instance serves every caller.
            // The provider and the solver are transient, so Windsor builds a new instance on each
            // resolve, and a provider resolved for a solver is not shared with another solver.
            container.Register(
                Component.For<IMPCOptimizationFactory>().ImplementedBy<MPCOptimizationFactory>().LifestyleSingleton(),
                Component.For<IMPCOptimizationProvider>().ImplementedBy<MPCOptimizationProvider>().LifestyleTransient(),
                Component.For<IMPCSolver>().ImplementedBy<MPCSolver>().LifestyleTransient()
            );
        }
    }
}
