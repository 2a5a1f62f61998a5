/*
 * Finds, loads and caches the domain extension for a feature key, and maps a design domain to its
 * adapter service. On a cache miss, GetDomainServiceProvider looks for a reference whose
 * FeatureKey matches the key from the options, ignoring case. It loads that reference through
 * LoadDomainExtension and stores the extension together with a solver built from it as one
 * DomainServiceProvider. LoadDomainExtension registers the extension's folder with the module's
 * shared assembly load context before the loading service searches for the extension type. The
 * factory then creates the instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using BelviLix.AutoDesign.AppInterfaces.Enums;
using BelviLix.AutoDesign.Common.Enums;
using BelviLix.AutoDesign.Common.Extensions;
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
using BelviLix.AutoDesign.Engine.V2.Adapter.Module;
using BelviLix.AutoDesign.Models.Enums;
using BelviLix.AutoDesign.Models.Interfaces.Data.Parameter;

namespace BelviLix.AutoDesign.Engine.V2.Adapter.Services
{
    public class DomainExtensionsIntegrationService : IDomainExtensionsIntegrationService
    {
        #region Fields

        private readonly IAppServices _appServices;
        private readonly IDomainExtensionsLoadingService _loadingService;
        private readonly IDomainExtensionFactory _domainExtensionFactory;
        private readonly IDomainExtensionsService _domainExtensionsService;
        private readonly IMPCAdapterService _mpcAdapterService;
        private readonly ISolverServiceFactory<ISolverService> _solverServiceFactory;


        // Key: FeatureKey
        private Dictionary<string, DomainServiceProvider> _domainServices = new Dictionary<string, DomainServiceProvider>();

        #endregion Fields

        #region Constructors

        public DomainExtensionsIntegrationService(IAppServices services, IDomainExtensionsLoadingService loadingService, IDomainExtensionFactory domainExtensionFactory, IDomainExtensionsService domainExtensionsService, ISolverServiceFactory<ISolverService> solverServiceFactory, IMPCAdapterService mpcAdapterService)
        {
            _appServices = services;

            _loadingService = loadingService;
            _domainExtensionFactory = domainExtensionFactory;

            _solverServiceFactory = solverServiceFactory;
            _domainExtensionsService = domainExtensionsService;
            _mpcAdapterService = mpcAdapterService;
        }

        #endregion Constructors

        #region Operations

        public DomainServiceProvider GetDomainServiceProvider(IOptions options)
        {
            string featKey = options.GetFeatureVersionKey();

            if (!_domainServices.ContainsKey(featKey))
            {
                _appServices.Logger.LogMessage(MessageCode.LoadDomainExtension, featKey);

                // The query is lazy, so only the first matching reference is loaded. If that load
                // returns null, the result is null without trying later matches, and it is also
                // null when no reference matches.
                var domainExtension = _domainExtensionsService.References.Where(r => string.Equals(r.FeatureKey, featKey, StringComparison.OrdinalIgnoreCase)).Select(deRef => LoadDomainExtension(
                options.DesignDomain, deRef)).FirstOrDefault();

                // A failed load leaves the cache unchanged, so the next call with the same key
                // tries loading again.
                if (domainExtension != null)
                {
                    // The solver is created from the same extension instance. The cast throws
                    // InvalidCastException if the factory returns an object that is not an
                    // IEngineDomainExtensionSolver.
                    _domainServices.Add(featKey, new DomainServiceProvider(domainExtension, (IEngineDomainExtensionSolver)_solverServiceFactory.Create(domainExtension)));
                }
            }

            // Covers both a missing reference and a failed load, and reports either one as the
            // service being unavailable.
            if (!_domainServices.ContainsKey(featKey))
            {
                throw _appServices.ExceptionFactory.Create(ErrorLevel.ERROR, ErrorCode.OptimizationServiceIsUnavailableException);
            }

            return _domainServices[featKey];
        }

        /// <summary>
        /// Returns the same injected instance on every call, so the active domain and ML state set
        /// on it are shared by all callers.
        /// </summary>
        public IAdapterService GetAdapterService(DesignDomain designDomain)
        {
            switch (designDomain)
            {
                case DesignDomain.RadiatorHeating:
                    throw new InvalidOperationException($"Design domain \"{DesignDomain.RadiatorHeating}\" not supported.");
                case DesignDomain.UnderFloorHeating:
                    return _mpcAdapterService;

                case DesignDomain.HeatingCoolingDevices:
                    throw new InvalidOperationException($"Design domain \"{DesignDomain.HeatingCoolingDevices}\" not supported.");

                default:
                    throw new ArgumentOutOfRangeException(nameof(designDomain), designDomain, null);
            }
        }

        #endregion Operations

        #region Private methods

        /// <summary>
        /// Loads the extension assembly and initializes the extension type.
        /// </summary>
        /// <param name="domain"></param>
        /// <param name="domainExtensionReference"></param>
        /// <returns></returns>
        /// <exception cref="Common.Exceptions.MADException"></exception>
        /// <exception cref="AutoDesign.Common.Exceptions.MADException"></exception>
        private IEngineDomainExtension LoadDomainExtension(DesignDomain domain, IDomainExtensionReference domainExtensionReference)
        {
            // A null result makes GetDomainServiceProvider raise its unavailable error.
            if (domainExtensionReference == null)
            {
                return null;
            }

            // The feature derived from the domain selects which type inside the extension assembly
            // is loaded.
            var domainFeature = domain.ToDomainFeature();

            var context = ModuleStatics.AssemblyLoadContext;
            if (context == null)
            {
                throw _appServices.ExceptionFactory.Create(ErrorLevel.ERROR, ErrorCode.OptimizationServiceIsUnavailableException);
            }

            // A relative folder is resolved against the parent of the executing assembly's folder.
            // For example, with the assembly at C:\app\bin\x.dll and Location ext\a.dll, the
            // folder "ext" becomes C:\app\ext.
            var folderPath = Path.GetDirectoryName(domainExtensionReference.Location);
            if (folderPath != null && !Path.IsPathRooted(folderPath))
            {
                folderPath = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)), folderPath);
            }
            context.AddResolvePath(folderPath);

            // The context is handed over after the new resolve path is added, so the type search
            // can find assemblies in the extension folder.
            _loadingService.SetAssemblyLoadingContext(context);
            
            if (_loadingService.TryLoadDomainFeatureExtensionType(domainExtensionReference, domainFeature, out var extensionType))
            {
                return _domainExtensionFactory.CreateInstance<IEngineDomainExtension>(extensionType);
            }

            return null;
        }

        #endregion Private methods
    }
}
