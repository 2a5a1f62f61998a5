/*
 * Fills a Castle Windsor container with the application's components in a fixed order. The
 * radiator connection score installer runs first, then the container is published on
 * SyveRiaModule, then the remaining module installers and convention registrations run, ending
 * with the ML service installer. Classes from the UnderfloorHeating.Common and
 * UnderfloorHeating.BL assemblies are registered by namespace under their default interfaces with
 * a transient lifestyle. When the StopWatch option is set, only the classes in the Services
 * namespaces get a StopWatchInterceptor; the Models namespaces are always registered without it.
 */
using Castle.Core;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using System;
using System.Collections.Generic;
using BelviLix.AutoDesign.Common.Enums;
using BelviLix.AutoDesign.Common.Extensions;
using BelviLix.AutoDesign.ML.RadiatorConnections.Score.Module;
using SyveRia.Utils;
using RadiatorConnections.BL.Installers;
using UnderfloorHeating.Preview.Installers;
using Installer = BelviLix.AutoDesign.ML.RadiatorConnections.Score.Module.Installer;
using BelviLix.AutoDesign.ML.Service.Module;

namespace SyveRia.Adapter.Module
{
    public class DependencyInstaller : IWindsorInstaller
    {
        private ModuleInstallOptions _options;
        /// <summary>
        /// Delegate type for a per-component callback, so one interceptor setup can be handed to
        /// Configure on several convention registrations.
        /// </summary>
        private delegate void ConfigureDel(ComponentRegistration c);

        public DependencyInstaller(ModuleInstallOptions options)
        {
            _options = options;
        }

        public void Install(IWindsorContainer container, IConfigurationStore store)
        {   
            // The radiator connection score installer runs first and the container is published to
            // SyveRiaModule before the other modules are installed.
            container.Install(new Installer());
            SyveRiaModule.Container = container;
            // The flag is read once and used for three things: it is passed to ModuleInsteller and
            // it decides the two Configure calls below.
            bool isStopWatchEnabled = EnumExtensions.IsModuleInstallOptionEnabled(_options, ModuleInstallOptions.StopWatch);
            
            // Attaches StopWatchInterceptor to each component the descriptor matches. The result
            // of Anywhere is discarded because only its effect on the registration is needed.
            ConfigureDel eventActivator = (ComponentRegistration c) =>
            {
                _ = c.Interceptors(InterceptorReference.ForType<StopWatchInterceptor>()).Anywhere;
            };
            container.Install(new ModuleInsteller(isStopWatchEnabled));
            container.Install(new RadiatorConnections.BL.Installers.ModuleInstaller());

            // The null-conditional chain with "?? false" leaves out types that have no namespace
            // instead of throwing.
            var underfloorHeatingCommonApi = Classes.FromAssemblyNamed("UnderfloorHeating.Common")
                .Where(c => c?.Namespace?.StartsWith("UnderfloorHeating.Common.Services") ?? false)
                .WithService.DefaultInterfaces();

            if (isStopWatchEnabled)
            {
                // Configure has to run before the descriptor is passed to Register below, or the
                // interceptor would not be part of the registration.
                underfloorHeatingCommonApi.Configure(eventActivator.Invoke);
            }

            container.Register(underfloorHeatingCommonApi.LifestyleTransient());
            container.Register(Classes.FromAssemblyNamed("UnderfloorHeating.Common")
                .Where(c => c?.Namespace?.StartsWith("UnderfloorHeating.Common.Models") ?? false)
                .WithService.DefaultInterfaces()
                .LifestyleTransient());
            container.Install(new UnderfloorHeating.Preview.Installers.Installer());

            var underfloorHeatingBLApi = Classes.FromAssemblyNamed("UnderfloorHeating.BL")
                .Where(c => c?.Namespace?.StartsWith("UnderfloorHeating.BL.Services") ?? false)
                    .WithService.DefaultInterfaces();

            if (isStopWatchEnabled)
            {
                underfloorHeatingBLApi.Configure(eventActivator.Invoke);
            }

            container.Register(underfloorHeatingBLApi.LifestyleTransient());
            container.Register(Classes.FromAssemblyNamed("UnderfloorHeating.BL")
                .Where(c => c?.Namespace?.StartsWith("UnderfloorHeating.BL.Models") ?? false)
                .WithService.DefaultInterfaces()
                .LifestyleTransient());

            container.Install(new BelviLix.AutoDesign.ML.Service.Module.Installer());
        }

        /// <summary>
        /// Returns false only for types in HasCustomResolve. That list is static, so every instance
        /// of this installer shares it, and it starts out empty.
        /// </summary>
        private bool CanResolve(Type type)
        {
            return !HasCustomResolve.Contains(type);
        }

        private static List<Type> HasCustomResolve { get; } = new List<Type>();
    }
}
