using Castle.MicroKernel;
using BelviLix.AutoDesign.Engine.Adapter.Interfaces.Factories;
using BelviLix.AutoDesign.Engine.Interfaces;
using BelviLix.AutoDesign.Engine.Interfaces.Domain;
using BelviLix.AutoDesign.Engine.Interfaces.MPC;
using BelviLix.AutoDesign.Engine.Shared.Interfaces;
using BelviLix.AutoDesign.Engine.V1.Services;

namespace BelviLix.AutoDesign.Engine.V1.Adapter.Factories;

/// <summary>
/// Builds solver services around an IMPCSolver resolved from the container.
/// </summary>
public class SolverServiceFactory
    : ISolverServiceFactory<ISolverService>
{
    private IKernel _kernel;

    public SolverServiceFactory(IKernel kernel)
    {
        _kernel = kernel;
    }
    
    public ISolverService Create(IEngineDomainExtension extension)
    {
        // A new resolve on every call; what each service gets depends on the lifestyle registered
        // for IMPCSolver.
        var solver = _kernel.Resolve<IMPCSolver>();
        return new SolverService(extension, solver);
    }
}
