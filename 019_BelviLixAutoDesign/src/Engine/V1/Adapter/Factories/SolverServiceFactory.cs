using Castle.MicroKernel;
using BelviLix.AutoDesign.Engine.Adapter.Interfaces.Factories;
using BelviLix.AutoDesign.Engine.Interfaces;
using BelviLix.AutoDesign.Engine.Interfaces.MPC;
using BelviLix.AutoDesign.Engine.Shared.Interfaces;
using BelviLix.AutoDesign.Engine.V1.Services;

namespace BelviLix.AutoDesign.Engine.V1.Adapter.Factories;

/// <summary>
/// The V1 engine's solver services, each around an IMPCSolver of the container.
/// </summary>
public class SolverServiceFactory(IKernel kernel) : ISolverServiceFactory<ISolverService>
{
    public ISolverService Create(IEngineDomainExtension extension) => new SolverService(extension, kernel.Resolve<IMPCSolver>());
}
