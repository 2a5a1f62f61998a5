using Castle.Facilities.TypedFactory;
using Castle.MicroKernel;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using BelviLix.AutoDesign.Common.Enums.Internal;
using BelviLix.AutoDesign.Common.Extensions.Internal;
using BelviLix.AutoDesign.Common.Factories;
using BelviLix.AutoDesign.Common.Factories.Internal;
using BelviLix.AutoDesign.Common.Factories.Internal.Logging;
using BelviLix.AutoDesign.Common.Interfaces.Exceptions;
using BelviLix.AutoDesign.Common.Interfaces.Factories;
using BelviLix.AutoDesign.Common.Interfaces.Models;
using BelviLix.AutoDesign.Common.Interfaces.Services;
using BelviLix.AutoDesign.Common.Interfaces.Services.Auth;
using BelviLix.AutoDesign.Common.Interfaces.Services.Configuration;
using BelviLix.AutoDesign.Common.Interfaces.Services.Dialogs;
using BelviLix.AutoDesign.Common.Interfaces.Services.Logging;
using BelviLix.AutoDesign.Common.Models;
using BelviLix.AutoDesign.Common.Services;
using BelviLix.AutoDesign.Common.Services.Auth;
using BelviLix.AutoDesign.Common.Services.Configuration;
using BelviLix.AutoDesign.Common.Services.Internal;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace BelviLix.AutoDesign.Common.Module
{
  /// <summary>
  /// Installer for the common module dependencies.
  /// </summary>
  public class Installer : IWindsorInstaller
  {
    /// <summary>
    /// A collection of windsor containers that we have installed to.
    /// </summary>
    private static HashSet<IWindsorContainer> InstalledToContainers { get; } = new HashSet<IWindsorContainer>();

    /// <summary>
    /// A collection of types that we should NOT try to automatically resolve through a constructor.
    /// </summary>
    private static List<Type> Unresolvable { get; } = new List<Type>
      {
        typeof( IModuleInfo ),
        typeof( ModuleInfo )
      };
    /// <summary>
    /// A list of types which have a custom factory-based resolver.
    /// 
    /// In case that we are implementing a new custom resolver for a type manually
    /// we need to make sure that it does NOT get automatically resolved by our
    /// query-based automatic installer. This list contains types which
    /// have a manual, factory-based resolver so that we can exclude them
    /// from automatic resolvation.
    /// </summary>
    private static List<Type> HasCustomResolve { get; } = new List<Type>
      {
        typeof( INewLogEntryHandlerProvider ),
        typeof( ILogFileWriter ), typeof( LogFileWriter ),
        typeof( IDialogRequestHandlerProvider ),
        typeof( IAuthenticationService ), typeof( AuthenticationService ),
        typeof( IAuthorizationService ), typeof( AuthorizationService ),
        typeof( IFeedbackConfigurationService ), typeof( FeedbackConfigurationService ),
        typeof( ITelemetryConfigurationService ), typeof( TelemetryConfigurationService ),
        typeof( ITransmissionMonitorService ), typeof( TransmissionMonitorService ),
        typeof( IDomainExtensionReferenceFactory ), typeof( IDomainExtensionReference ), typeof( DomainExtensionReference )
      };

    /// <summary>
    /// The static DI container that is used on all configuration.
    /// Client applications should use this container for retrieving
    /// objects through this module.
    /// </summary>
    internal static IWindsorContainer Container
    {
      get;
      private set;
    }

    /// <summary>
    /// Constant for the module root namespace.
    /// 
    /// When automatically installing everything from this assembly
    /// matching certain pattern we should use this constant to
    /// identify our own classes from those belonging to another
    /// module.
    /// </summary>
    private const string ModuleRootNamespace = "Common" ;

    /// <summary>
    /// Installs BelviLix.AutoDesign.Common dependencies into a DI container.
    /// 
    /// This installation method directly runs the initialization
    /// also.
    /// </summary>
    internal static void Initialize()
    {
      // The calling assembly is the one that invoked this method, so the title is the test
      // assembly's name; the version is fixed at 1.0.0.
      Initialize( new ApplicationInfo( Enums.AppType.UnitTest, Assembly.GetCallingAssembly().GetName().Name, new Version( 1, 0, 0 ) ) );
    }

    /// <summary>
    /// Installs BelviLix.AutoDesign.Common dependencies into a DI container.
    /// 
    /// This installation method directly runs the initialization
    /// also.
    /// </summary>
    /// <param name="unitTestInfo">Information about the unit test host that this is initialized for.</param>
    internal static void Initialize( IApplicationInfo unitTestInfo )
    {
      // The runtime service must be initialized before installing, and the same info object is
      // passed for all three info parameters.
      Services.RuntimeService.Initialize( unitTestInfo, unitTestInfo, unitTestInfo, null );

      // The new container is not kept here; Install stores it in Container as the global
      // reference.
      var container = new WindsorContainer();
      container.Install( new Installer());
    }

    /// <summary>
    /// Installs BelviLix.AutoDesign.Common dependencies into a DI container.
    /// 
    /// Sets a global reference to the current container.
    /// </summary>
    /// <exception cref="InvalidOperationException"></exception>
    public void Install( IWindsorContainer container, IConfigurationStore store )
    {
      // This check runs before the container is recorded, so a second install into the same
      // container throws without changing any state.
      if ( InstalledToContainers.Contains( container ) )
      {
        throw new InvalidOperationException( "Common module dependencies cannot be installed twice to the same container!" );
      }

      // The container is recorded before the runtime check below, so if that check throws, this
      // container still counts as installed.
      InstalledToContainers.Add( container );

      // Container only holds the latest container, so this catches a repeat install into the
      // current global container and not into an earlier one.
      if ( Container == container )
      {
        throw new InvalidOperationException( "Common module dependencies cannot be installed twice in the same runtime!" );
      }

      Container = container;

      // Guaranteed singletons //
      container.Register(Component.For<IDIContainer>().ImplementedBy<DIContainer>().LifestyleSingleton());
      // Namespace.Contains is a substring match, so any namespace containing "Common.Services"
      // (including Services.Internal) is scanned. CanResolve leaves out types registered by hand
      // below, which avoids duplicate registrations.
      container.Register(Classes.FromAssembly(Assembly.GetExecutingAssembly()).Where(c => c.Namespace.Contains($"{ModuleRootNamespace}.Services") && CanResolve(c)).WithService.DefaultInterfaces().LifestyleSingleton());
      // DoNothingService is registered as its concrete type only, with no interface.
      container.Register(Component.For<DoNothingService>().LifestyleSingleton());
      // IsFallback lets another registration for the same service take precedence over this
      // factory-built default.
      container.Register(Component.For<INewLogEntryHandlerProvider>().UsingFactoryMethod(() => NewLogEntryHandlerFactory.Create(), managedExternally: false).LifestyleSingleton().IsFallback());
      // isPrimaryLogFile is true here, so the resolved writer is the primary log file writer.
      container.Register(Component.For<ILogFileWriter>().UsingFactoryMethod(() => LogFileWriterFactory.Create(isPrimaryLogFile: true), managedExternally: false).LifestyleSingleton().IsFallback());
      container.Register(Component.For<IDialogRequestHandlerProvider>().UsingFactoryMethod(() => DialogRequestHandlerFactory.Create(), managedExternally: false).LifestyleSingleton().IsFallback());
      container.Register(Component.For<IAuthenticationService>().UsingFactoryMethod(() => AuthFactory.CreateAuthenticationService(), managedExternally: false).LifestyleSingleton().IsFallback());
      container.Register(Component.For<IAuthorizationService>().UsingFactoryMethod(() => AuthFactory.CreateAuthorizationService(), managedExternally: false).LifestyleSingleton().IsFallback());
      // Unlike the fallbacks above, these two are plain singletons, so another registration for
      // the same service does not replace them.
      container.Register(Component.For<IFeedbackConfigurationService>().UsingFactoryMethod(() => FeedbackConfigurationServiceFactory.Create()).LifestyleSingleton());
      container.Register(Component.For<ITelemetryConfigurationService>().UsingFactoryMethod(() => TelemetryConfigurationServiceFactory.Create()).LifestyleSingleton());
      // It is transient, so every resolve returns a new monitor.
      container.Register(Component.For<ITransmissionMonitorService>().ImplementedBy<TransmissionMonitorService>().LifestyleTransient());

      // Factories and models //
      container.Register(Classes.FromAssembly(Assembly.GetExecutingAssembly()).Where(c => c.Namespace.Contains($"{ModuleRootNamespace}.Factories") && CanResolve(c)).WithService.DefaultInterfaces().LifestyleTransient());
      // AsFactory comes from the typed factory facility, added here. Each reference the factory
      // creates is a new transient DomainExtensionReference.
      container.AddFacility<TypedFactoryFacility>();
      container.Register(Component.For<IDomainExtensionReferenceFactory>().AsFactory(), Component.For<IDomainExtensionReference>().ImplementedBy<DomainExtensionReference>().LifestyleTransient());
      // ModuleInfo and IModuleInfo are in Unresolvable, so they are never auto-registered here,
      // because a usable ModuleInfo needs the constructor arguments.
      container.Register(Classes.FromAssembly(Assembly.GetExecutingAssembly()).Where(c => c.Namespace.Contains($"{ModuleRootNamespace}.Models") && CanResolve(c)).WithService.DefaultInterfaces().LifestyleTransient());
      // This runs after IDIContainer is registered, because InitializeModuleResources resolves
      // through DIContainer.Instance.
      container.Register(Component.For<DIContainerAccess>().UsingFactoryMethod(() => new DIContainerAccess(), managedExternally: false).LifestyleSingleton());

      // Additionals //
      InitializeModuleResources();
    }

    /// <summary>
    /// Can a type be resolved through automatic resolve or not?
    /// </summary>
    /// <param name="type">A type to check (supports checking interfaces)</param>
    /// <returns>true, if it can be safely resolved; otherwise false.</returns>
    private bool CanResolve(Type type)
    {
      // Both lists hold interfaces as well as concrete types, so excluding a type needs its class
      // listed, not only its interface.
      return !Unresolvable.Contains(type) && !HasCustomResolve.Contains(type);
    }

    /// <summary>
    /// Initializes the resources used in this module.
    /// </summary>
    private void InitializeModuleResources()
    {
      // Get the resource service //
      var resourceService = Services.DIContainer.Instance.Resolve<IResourceService>();

      // Register resources required by the common module //
      resourceService.Register(ErrorCode.NONE, () => "CODE MISSING", throwOnAttemptingToReload: true);
      // The NONE and base-level codes throw if registered again, so no other module can replace
      // them. The module-specific codes further down pass false and may be registered again.
      resourceService.Register(ErrorCode.GENERIC_INFO, () => Resources.InfoDefault, throwOnAttemptingToReload: true);
      resourceService.Register(ErrorCode.UNSPECIFIED_WARNING, () => Resources.WarningDefault, throwOnAttemptingToReload: true);
      resourceService.Register(ErrorCode.UNSPECIFIED_ERROR, () => Resources.ErrorDefault, throwOnAttemptingToReload: true);
      resourceService.Register(ErrorCode.UNSPECIFIED_FATAL_ERROR, () => Resources.FatalErrorDefault, throwOnAttemptingToReload: true);

      // The lambdas read Resources only when called, so each text is looked up then and not here.
      resourceService.Register(ErrorCode.AUTHENTICATION_FAILED_BAD_REQUEST, () => Resources.ErrorAuthenticationFailedBadReuqest, throwOnAttemptingToReload: false);
      resourceService.Register(ErrorCode.AUTHENTICATION_FAILED_INVALID, () => Resources.ErrorAuthenticationFailedInvalidRequest, throwOnAttemptingToReload: false);
      resourceService.Register(ErrorCode.AUTHENTICATION_FAILED_INTERNAL, () => Resources.ErrorAuthenticationFailedInternalError, throwOnAttemptingToReload: false);

      resourceService.Register(ErrorCode.AUTHORIZATION_FAILED_BAD_REQUEST, () => Resources.ErrorAuthorizationFailedBadReuqest, throwOnAttemptingToReload: false);
      resourceService.Register(ErrorCode.AUTHORIZATION_FAILED_INVALID, () => Resources.ErrorAuthorizationFailedInvalidRequest, throwOnAttemptingToReload: false);
      resourceService.Register(ErrorCode.AUTHORIZATION_FAILED_INTERNAL, () => Resources.ErrorAuthorizationFailedInternalError, throwOnAttemptingToReload: false);

      resourceService.Register(ErrorCode.ONLINE_CONFIG_LOAD_FAILED, () => Resources.ErrorConfigOnline, throwOnAttemptingToReload: false);
      resourceService.Register(ErrorCode.TEMP_FOLDER_CREATION_FAILED, () => Resources.ErrorTempFolderCreate, throwOnAttemptingToReload: false);
      resourceService.Register(ErrorCode.INITIALIZATION_FAILED, () => Resources.ErrorInitialization, throwOnAttemptingToReload: false);

      resourceService.Register(ErrorCode.REGISTRY_IO_FAILED, () => Resources.ErrorRegistryIO, throwOnAttemptingToReload: false);
      resourceService.Register(ErrorCode.REGISTRY_READ_FAILED, () => Resources.ErrorRegistryRead, throwOnAttemptingToReload: false);
      resourceService.Register(ErrorCode.REGISTRY_WRITE_FAILED, () => Resources.ErrorRegistryWrite, throwOnAttemptingToReload: false);
      resourceService.Register(ErrorCode.REGISTRY_NO_ACCESS, () => Resources.ErrorRegistryNoAccess, throwOnAttemptingToReload: false);

      resourceService.Register(ErrorCode.DOMAIN_EXTENSION_DESERIALIZATION_FAILED, () => Resources.ErrorDomainExtensionsDeserializationFailed, throwOnAttemptingToReload: false);
      resourceService.Register(ErrorCode.DOMAIN_EXTENSION_MANIFEST_NOT_AVAILABLE, () => Resources.ErrorDomainExtensionsManifestNotAvailable, throwOnAttemptingToReload: false);
      resourceService.Register(ErrorCode.DOMAIN_EXTENSION_LOADING_FAILED, () => Resources.ErrorDomainExtensionLoadingFailed, throwOnAttemptingToReload: false);
      resourceService.Register(ErrorCode.DOMAIN_EXTENSION_NOT_FOUND, () => Resources.ErrorDomainExtensionNotFound, throwOnAttemptingToReload: false);

      // MessageCode.NONE and ErrorCode.NONE are separate keys, so both get their own placeholder
      // text.
      resourceService.Register(MessageCode.NONE, () => "CODE MISSING", throwOnAttemptingToReload: true);
      resourceService.Register(MessageCode.GENERIC, () => Resources.InfoDefault, throwOnAttemptingToReload: true);
      resourceService.Register(MessageCode.INITIALIZING, () => Resources.InfoInitializing, throwOnAttemptingToReload: true);
      resourceService.Register(MessageCode.INITIALIZING_MODULE, () => Resources.InfoInitializingModule, throwOnAttemptingToReload: true);

      resourceService.Register(MessageCode.DOMAIN_EXTENSIONS_FOUND, () => Resources.InfoDomainExtensionsFound, throwOnAttemptingToReload: false);

      resourceService.Register(MessageCode.APP_STATE_CHANGED, () => Resources.InfoAppState, throwOnAttemptingToReload: false);
      resourceService.Register(MessageCode.TELEMETRY_SEND_STATUS, () => Resources.InfoTelemetryStatus, throwOnAttemptingToReload: false);
      resourceService.Register(MessageCode.DOMAIN_EXTENSION_FOLDER_NOT_EXISTS, () => Resources.InfoDomainExtensionFolderNotExist, throwOnAttemptingToReload: false);
    }
  }
}
