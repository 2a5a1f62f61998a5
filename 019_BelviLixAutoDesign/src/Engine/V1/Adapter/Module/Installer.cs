using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BelviLix.AutoDesign.Engine.Adapter.Interfaces.Services;
using BelviLix.AutoDesign.Engine.V1.Adapter.Factories;
using BelviLix.AutoDesign.Engine.Adapter.Interfaces.Factories;
using BelviLix.AutoDesign.Engine.Interfaces;
using BelviLix.AutoDesign.Engine.V1.Adapter.Services;

namespace BelviLix.AutoDesign.Engine.V1.Adapter.Module;

/// <summary>
/// Registers this adapter's services, factories and models, and exposes the container through
/// ModuleStatics.
/// </summary>
public class Installer : IWindsorInstaller
{
    private static List<Type> Unresolvable { get; } = [];

    /// <summary>
    /// These types are left out of the namespace scans because they are registered explicitly
    /// below.
    /// </summary>
    private static List<Type> HasCustomResolve { get; } =
    [
        typeof(IAdapterService),
        typeof(AdapterService),
        typeof(IMPCAdapterService),
        typeof(MPCAdapterService),
        typeof(SolverServiceFactory),
    ];

    private const string ModuleRootNamespace = "Adapter";

    private IWindsorContainer Container { get; set; }

    public void Install(IWindsorContainer container, IConfigurationStore store)
    {
        Container = container;
        // Set before any registration, so code that resolves through ModuleStatics during install
        // finds the container.
        ModuleStatics.Container = container;
        
        // Matching is by substring, so any namespace containing Adapter.Services is included. A
        // type with a null namespace would throw here.
        container.Register(Classes
            .FromAssembly(Assembly.GetExecutingAssembly())
            .Where(c => c.Namespace.Contains($"{ModuleRootNamespace}.Services") && CanResolve(c))
            .WithService.DefaultInterfaces()
            .LifestyleSingleton()
        );
        // Explicit registration of a type listed in HasCustomResolve, so the scan above does not
        // register it a second time.
        container.Register(
            Component
                .For<IMPCAdapterService>()
                .ImplementedBy<MPCAdapterService>()
                .LifestyleSingleton()
        );
        container.Register(
            Component
                .For<ISolverServiceFactory<ISolverService>>()
                .ImplementedBy<SolverServiceFactory>()
                .LifestyleSingleton()
        );
        container.Register(Classes
            .FromAssembly(Assembly.GetExecutingAssembly())
            .Where(c => c.Namespace.Contains($"{ModuleRootNamespace}.Factories") && CanResolve(c))
            .WithService.DefaultInterfaces()
            .LifestyleTransient()
        );
        
        // Models are registered as transient, so each resolve yields a new configuration instance.
        container.Register(Classes
            .FromAssembly(Assembly.GetExecutingAssembly())
            .Where(c => c.Namespace.Contains($"{ModuleRootNamespace}.Models") && CanResolve(c))
            .WithService.DefaultInterfaces()
            .LifestyleTransient()
        );

        InitializeModuleResources();
    }

    private bool CanResolve(Type type) => !Unresolvable.Contains(type) && !HasCustomResolve.Contains(type);

    private void InitializeModuleResources()
    {
    }
}
