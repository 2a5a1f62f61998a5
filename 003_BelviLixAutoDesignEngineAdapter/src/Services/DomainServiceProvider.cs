/*
 * Holds a domain extension and its solver, both set once by the constructor and read-only
 * afterwards; the routingService argument becomes SolverService.
 */
using BelviLix.AutoDesign.Engine.Shared.Interfaces;

namespace BelviLix.AutoDesign.Engine.Adapter.Services
{
    public class DomainServiceProvider
    {
        public DomainServiceProvider(IEngineDomainExtension domainExtension, IEngineDomainExtensionSolver routingService)
        {
            DomainExtension = domainExtension;
            SolverService = routingService;
        }
        public IEngineDomainExtension DomainExtension { get; }
        public IEngineDomainExtensionSolver SolverService { get; }
    }
}
