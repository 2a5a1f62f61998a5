/*
 * Supplies the domain extension integration service for the engine version and design domain in a
 * set of options. Each service is loaded through AdapterLoader once per feature version key and
 * then cached in this factory instance. Installer registers factories as transient, so each
 * resolved factory keeps its own cache.
 */
using BelviLix.AutoDesign.Engine.Adapter.Interfaces.Factories;
using BelviLix.AutoDesign.Engine.Adapter.Interfaces.Services;
using BelviLix.AutoDesign.Engine.Adapter.Module;
using BelviLix.AutoDesign.Models.Interfaces.Data.Parameter;
using BelviLix.AutoDesign.Engine.Adapter.Extensions;
using System.Collections.Generic;

namespace BelviLix.AutoDesign.Engine.Adapter.Factories
{
  /// <inheritdoc/>
  public class DomainExtensionsIntegrationServiceFactory : IDomainExtensionsIntegrationServiceFactory
  {
    private Dictionary<string, IDomainExtensionsIntegrationService> _domainExtensionsIntegrationServices = new Dictionary<string, IDomainExtensionsIntegrationService>();

    public IDomainExtensionsIntegrationService Create(IOptions options)
    {
      // The key is built from the same major version and domain feature that are passed to
      // LoadAdapter below, so a cache hit always matches the adapter that would be loaded.
      string key = options.GetFeatureVersionKey();

      if (!_domainExtensionsIntegrationServices.ContainsKey(key))
      {
        AdapterLoader loader = new AdapterLoader();
        IDomainExtensionsIntegrationService service = loader.LoadAdapter(options.GetEngineMajorVersion(), options.DesignDomain.ToDomainFeature().ToString()).Resolve<IDomainExtensionsIntegrationService>();
        _domainExtensionsIntegrationServices.Add(key, service);
      }
      return _domainExtensionsIntegrationServices[key];
    }
  }
}
