/*
 * Castle Windsor installer for this adapter assembly. It stores the container for the module and
 * registers the assembly's classes by namespace: services as singletons, and factories and models
 * as transient. It then registers the module's user-facing and developer texts for its error and
 * message codes. Install has to run before anything logs with these codes, or lookups fall back to
 * global or default texts.
 */
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using BelviLix.AutoDesign.Common.Interfaces.Services;
using BelviLix.AutoDesign.Common.Services;
using BelviLix.AutoDesign.Engine.Adapter.Enums.Internal;
using BelviLix.AutoDesign.Engine.Adapter.Extensions;
using BelviLix.AutoDesign.Engine.Adapter.Resources;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace BelviLix.AutoDesign.Engine.Adapter.Module
{
  public class Installer : IWindsorInstaller
  {
    private IWindsorContainer Container { get; set; }

    /// <summary>
    /// The module's root namespace name.
    /// </summary>
    private const string ModuleRootNamespace = "Adapter";

    #region Static init and Resolving

    /// <summary>
    /// List of types which can be installed but can NOT be resolved because of missing dependencies.
    /// </summary>
    private static List<Type> Unresolvable { get; } = new List<Type>();
    /// <summary>
    /// List of types which require custom resolution for different version of the same assembly.
    /// </summary>
    private static List<Type> HasCustomResolve { get; } = new List<Type>();

    #endregion Static init and Resolving


    /// <summary>
    /// Entry point.
    /// </summary>
    /// <param name="container"></param>
    /// <param name="store"></param>
    public void Install(IWindsorContainer container, IConfigurationStore store)
    {
      Container = container;
      // Kept in StaticValues so other adapter code can reach the container that performed this
      // install.
      StaticValues.DefaultContainer = container;

      //Register Services
      container.Register(Classes
          .FromAssembly(Assembly.GetExecutingAssembly())
          .Where(c => c.Namespace.Contains("Adapter.Services") && CanResolve(c))
          .WithServiceDefaultInterfaces()
          .LifestyleSingleton());

      //Register Factories
      container.Register(Classes
          .FromAssembly(Assembly.GetExecutingAssembly())
          .Where(c => c.Namespace.Contains("Adapter.Factories") && CanResolve(c))
          .WithServiceDefaultInterfaces()
          .LifestyleTransient());

      //Register models
      container.Register(Classes
          .FromAssembly(Assembly.GetExecutingAssembly())
          .Where(c => c.Namespace.Contains("Adapter.Models") && CanResolve(c))
          .WithServiceDefaultInterfaces()
          .LifestyleTransient());

      //Initialize embedded resources
      InitializeModuleResources();
    }

    /// <summary>
    /// Excludes types listed as unresolvable or as needing custom resolution from automatic
    /// registration.
    /// </summary>
    private bool CanResolve(Type type)
    {
      return !Unresolvable.Contains(type) && !HasCustomResolve.Contains(type);
    }

    /// <summary>
    /// Resolves the resource service from the global DIContainer rather than the container passed
    /// to Install. Texts are registered without global scope, so they get the module prefix. User
    /// texts are getters over the generated resources class, so they are read at lookup time.
    /// Developer texts are constant strings.
    /// </summary>
    private
    void InitializeModuleResources()
    {
      IResourceService rs = DIContainer.Instance.Resolve<IResourceService>();

      rs.Register(ErrorCode.ROUTING_FAILED, () => Resources.Resources.ErrorRoutingFailed);
      const string routingFailedDev = "Routing logic of the generation 2 engine has failed unexpectedly.";
      rs.RegisterDeveloperMessage(ErrorCode.ROUTING_FAILED, () => routingFailedDev);

      rs.Register(ErrorCode.RESULT_CONVERSION_FAILED, () => Resources.Resources.ErrorResultConversionFailed);
      const string resConvFailedDev = "Result conversion of the generation 2 engine result has failed unexpectedly.";
      rs.RegisterDeveloperMessage(ErrorCode.RESULT_CONVERSION_FAILED, () => resConvFailedDev);

      rs.Register(ErrorCode.DOMAIN_EXTENSION_LOADING_FAILED, () => Resources.Resources.ErrorDomainExtensionLoadFailed);
      const string domainExtFailedDev = "Loading the domain extension module has failed unexpectedly.";
      rs.RegisterDeveloperMessage(ErrorCode.DOMAIN_EXTENSION_LOADING_FAILED, () => domainExtFailedDev);

      rs.Register(ErrorCode.DOMAIN_SERVICE_NOT_INITIALIZED, () => Resources.Resources.DomainServiceNotInitialized);
      const string domainServiceDev = "The PrepareForParameter() was called prior calling the InitializeActiveDomain().";
      rs.RegisterDeveloperMessage(ErrorCode.DOMAIN_SERVICE_NOT_INITIALIZED, () => domainServiceDev);


      // Message codes get only user texts here, so their developer message lookups fall back to
      // the global key.
      rs.Register(MessageCode.ROUTING_REQUESTED, () => Resources.Resources.InfoRoutingReguested);
      rs.Register(MessageCode.ROUTING_START, () => Resources.Resources.InfoRoutingStart);
      rs.Register(MessageCode.ROUTING_END, () => Resources.Resources.InfoRoutingEnd);

      rs.Register(MessageCode.RESULT_CONVERSION, () => Resources.Resources.InfoResultConversion);
      rs.Register(MessageCode.DOMAIN_EXTENSION_LOAD, () => Resources.Resources.InfoDomainExtensionLoad);
      rs.Register(MessageCode.ROUTING_ENGINE_MAJOR_VERSION, () => Resources.Resources.InfoEngineMajorVersion);
    }
  }
}
