/*
 * Exposes a DomainServiceProvider's domain extension and solver service as the engine's
 * IDomainExtension and ISolverService types. Each method is a direct cast, so a stored object that
 * does not implement that interface throws InvalidCastException.
 */
using BelviLix.AutoDesign.Engine.Adapter.Services;
using BelviLix.AutoDesign.Engine.Interfaces;
using BelviLix.AutoDesign.Engine.Interfaces.Domain;

namespace BelviLix.AutoDesign.Engine.V2.Adapter.Extensions
{
    public static class DomainServiceProviderExtensions
    {
        public static IDomainExtension GetDomainExtension(this DomainServiceProvider domainServiceProvider) => (IDomainExtension)domainServiceProvider.DomainExtension;
        public static ISolverService GetSolverService(this DomainServiceProvider domainServiceProvider) => (ISolverService)domainServiceProvider.SolverService;
    }
}
