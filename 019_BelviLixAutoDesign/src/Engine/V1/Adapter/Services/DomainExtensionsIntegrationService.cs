/*
 * Finds, loads and caches domain extensions, pairs each one with a solver, and picks the adapter
 * service for a design domain. GetDomainServiceProvider keys a cache by the options' feature
 * version key. On a miss, it scans the registered references for a case-insensitive key match and
 * loads the first match through LoadDomainExtension. It then stores a DomainServiceProvider built
 * from that extension and a solver from the factory. LoadDomainExtension resolves the reference's
 * folder and registers it on the module's shared assembly load context. It then asks the loading
 * service for the feature type before the factory creates an instance of it.
 */
using BelviLix.AutoDesign.AppInterfaces.Enums;
using BelviLix.AutoDesign.Common.Interfaces.Factories;
using BelviLix.AutoDesign.Common.Interfaces.Models;
using BelviLix.AutoDesign.Common.Interfaces.Services;
using BelviLix.AutoDesign.Engine.Adapter.Enums.Internal;
using BelviLix.AutoDesign.Engine.Adapter.Extensions;
using BelviLix.AutoDesign.Engine.Adapter.Extensions.Internal;
using BelviLix.AutoDesign.Engine.Adapter.Interfaces.Factories;
using BelviLix.AutoDesign.Engine.Adapter.Interfaces.Services;
using BelviLix.AutoDesign.Engine.Adapter.Services;
using BelviLix.AutoDesign.Engine.Interfaces;
using BelviLix.AutoDesign.Engine.Shared.Interfaces;
using BelviLix.AutoDesign.Models.Enums;
using BelviLix.AutoDesign.Models.Interfaces.Data.Parameter;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;

namespace BelviLix.AutoDesign.Engine.V1.Adapter.Services;

public class DomainExtensionsIntegrationService : IDomainExtensionsIntegrationService
{
    private readonly IAppServices _appServices;
    private readonly IDomainExtensionsLoadingService _loadingService;
    private readonly IDomainExtensionFactory _domainExtensionFactory;
    private readonly IDomainExtensionsService _domainExtensionsService;
    private readonly IMPCAdapterService _mpcAdapterService;
    private readonly ISolverServiceFactory<ISolverService> _solverServiceFactory;

    /// <summary>
    /// This caches providers by feature version key, and entries are only ever added.
    /// </summary>
    private Dictionary<string, DomainServiceProvider> _domainServices = new Dictionary<string, DomainServiceProvider>();

    public DomainExtensionsIntegrationService(
                IAppServices services,
                IDomainExtensionsLoadingService loadingService,
                IDomainExtensionFactory domainExtensionFactory,
                IDomainExtensionsService domainExtensionsService,
                ISolverServiceFactory<ISolverService> solverServiceFactory,
                IMPCAdapterService mpcAdapterService)
    {
        _appServices = services;
        _loadingService = loadingService;
        _domainExtensionFactory = domainExtensionFactory;
        _solverServiceFactory = solverServiceFactory;
        _domainExtensionsService = domainExtensionsService;
        _mpcAdapterService = mpcAdapterService;
    }

    public DomainServiceProvider GetDomainServiceProvider(IOptions options)
    {
        // The cache lookup uses the dictionary's default case-sensitive comparison, while matching
        // against the references below ignores case.
        string featKey = options.GetFeatureVersionKey();
        if (!_domainServices.ContainsKey(featKey))
        {
            _appServices.Logger.LogMessage(MessageCode.LoadingDomainExtensionStarted, featKey);
            // Select is lazy and FirstOrDefault stops at the first element, so only the first
            // matching reference is loaded. If that load returns null, no later match is tried.
            IEngineDomainExtension domainExtension =
                _domainExtensionsService.References
                        .Where(r => string.Equals(r.FeatureKey, featKey, StringComparison.OrdinalIgnoreCase))
                        .Select(deRef => LoadDomainExtension(options.DesignDomain, deRef))
                        .FirstOrDefault();

            // A failed load leaves no cache entry, so the next call with the same key tries to
            // load again.
            if (domainExtension != null)
            {
                // If the factory returns an object of another type, the cast to
                // IEngineDomainExtensionSolver throws InvalidCastException.
                _domainServices.Add(featKey, new DomainServiceProvider(domainExtension, (IEngineDomainExtensionSolver)_solverServiceFactory.Create(domainExtension)));
            }
        }
        // This is checked again after the load attempt, so a missing reference and a failed load
        // both end in SuitableDomainExtensionNotFound.
        if (!_domainServices.ContainsKey(featKey))
        {
            throw _appServices.ExceptionFactory.Create(AutoDesign.Common.Enums.ErrorLevel.Error,ErrorCode.SuitableDomainExtensionNotFound);
        }
        return _domainServices[featKey];
    }

    /// <summary>
    /// Only UnderfloorHeating has an adapter here. The same injected MPC adapter instance is
    /// returned on every call, so its active-domain state is shared between callers.
    /// </summary>
    public IAdapterService GetAdapterService(DesignDomain designDomain)
    {
        switch (designDomain)
        {
            case DesignDomain.RadiatorHeating:
                throw new InvalidOperationException("Design domain \"RadiatorHeating\" not supported.");
            case DesignDomain.UnderfloorHeating:
                return _mpcAdapterService;
            case DesignDomain.HeatingCoolingDevices:
                throw new InvalidOperationException("Design domain \"HeatingCoolingDevices\" not supported.");
            default:
                throw new ArgumentOutOfRangeException(nameof(designDomain), designDomain, null);
        }
    }

    private IEngineDomainExtension LoadDomainExtension(DesignDomain domain, IDomainExtensionReference domainExtensionReference)
    {
        if (domainExtensionReference == null)
        {
            return null;
        }

        DomainFeature feature = domain.ToDomainFeature();
        // The load context is a module-wide static. If it has not been set, this throws the same
        // not-found error as a missing extension.
        ExtensionAssemblyLoadContext relaod = V1.Adapter.Module.ModuleStatics.AssemblyLoadContext;
        if (relaod == null)
        {
            throw _appServices.ExceptionFactory.Create(AutoDesign.Common.Enums.ErrorLevel.Error, ErrorCode.SuitableDomainExtensionNotFound);
        }

        // Need absolut referencepath since the dll (BelviLix.AutoDesign.ML.Core) that we will lookp for is in the same directory as the caller
        string referencePath = Path.GetDirectoryName(domainExtensionReference.Location);
        // A relative folder is resolved against the parent of this assembly's folder. For example,
        // with this assembly in C:\App\Engine.V1, a Location of Extensions\UFH\x.dll gives
        // C:\App\Extensions\UFH. A null folder skips this step.
        if (referencePath != null && !Path.IsPathRooted(referencePath))
        {
            // Combine relative path with install directory
            var currentAssemblyPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            // Go one step up from the current assembly path (Engine.V1) to the install directory
            referencePath = Path.Combine(Path.GetDirectoryName(currentAssemblyPath), referencePath);
        }
        // The folder is registered before the type lookup so that the extension's dependencies can
        // be resolved from it.
        relaod.AddResolvePath(referencePath);
        // The context is handed to the loading service on every load, after its resolve path has
        // been added.
        _loadingService.SetAssemblyLoadingContext(relaod);

        // If no type for the feature is found, the method returns null, and the caller then
        // reports the extension as not found.
        if (_loadingService.TryLoadDomainFeatureExtensionType(domainExtensionReference, feature, out Type domainType))
        {
            return _domainExtensionFactory.CreateInstance<IEngineDomainExtension>(domainType);
        }

        return null;
    }
}
