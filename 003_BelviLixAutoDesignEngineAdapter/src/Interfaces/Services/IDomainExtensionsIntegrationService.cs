using BelviLix.AutoDesign.Engine.Adapter.Services;
using BelviLix.AutoDesign.Models.Enums;
using BelviLix.AutoDesign.Models.Interfaces.Data.Parameter;

namespace BelviLix.AutoDesign.Engine.Adapter.Interfaces.Services
{
    /// <summary>
    /// Entry service of an engine-major plug-in: loads the domain extension for the options and
    /// picks the adapter of a design domain.
    /// </summary>
    public interface IDomainExtensionsIntegrationService
    {
        DomainServiceProvider GetDomainServiceProvider(IOptions options);

        IAdapterService GetAdapterService(DesignDomain designDomain);
    }
}
