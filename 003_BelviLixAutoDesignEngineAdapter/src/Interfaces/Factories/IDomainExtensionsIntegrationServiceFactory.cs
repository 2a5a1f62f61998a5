using BelviLix.AutoDesign.Engine.Adapter.Interfaces.Services;
using BelviLix.AutoDesign.Models.Interfaces.Data.Parameter;

namespace BelviLix.AutoDesign.Engine.Adapter.Interfaces.Factories
{
    /// <summary>
    /// Gives the integration service of the plug-in that matches the engine version and domain of
    /// the options.
    /// </summary>
    public interface IDomainExtensionsIntegrationServiceFactory
    {
        IDomainExtensionsIntegrationService Create(IOptions options);
    }
}
