using Castle.Core;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace BelviLix.AutoDesign.Engine.V1.Adapter.Module
{
    /// <summary>
    /// Registers classes from the named assemblies by namespace rule, then chains the V1 module
    /// installers.
    /// </summary>
    public class DependencyInstaller : IWindsorInstaller
    {
        /// <summary>
        /// Keys are assembly names. An empty value means the root namespace, "X*" means namespaces
        /// starting with key.X, and anything else means exactly key.value.
        /// </summary>
        private static Dictionary<string, string[]> Dependencies { get; } = [];

        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            foreach (var dependency in Dependencies)
            {
                var key = dependency.Key;
                foreach (var value in dependency.Value)
                {
                    // A null value also takes this branch and registers the root namespace.
                    if (string.IsNullOrEmpty(value))
                    {
                        var ns = key;
                        // Types that already have a component are skipped, so whichever
                        // registration comes first wins.
                        container.Register(
                            Classes.FromAssemblyNamed(key)
                                .Where(c => c?.Namespace == ns && !container.Kernel.HasComponent(c))
                                .WithService.DefaultInterfaces()
                                .LifestyleTransient()
                        );
                    }
                    else if (value.EndsWith("*"))
                    {
                        var ns = key + "." + value.Trim('*');
                        container.Register(
                            Classes.FromAssemblyNamed(key)
                                .Where(c => c?.Namespace?.StartsWith(ns) == true && !container.Kernel.HasComponent(c))
                                .WithService.DefaultInterfaces()
                                .LifestyleTransient()
                        );
                    }
                    else
                    {
                        var ns = key + "." + value;
                        container.Register(
                            Classes.FromAssemblyNamed(key)
                                .Where(c => c?.Namespace == ns && !container.Kernel.HasComponent(c))
                                .WithService.DefaultInterfaces()
                                .LifestyleTransient()
                        );
                    }
                }
            }

            // Runs after the namespace rules, so its components are skipped where a type was
            // already registered above.
            container.Install(new BelviLix.AutoDesign.Engine.V1.Module.Installer());
            container.Install(new BelviLix.AutoDesign.Engine.V1.Module.DependencyInstaller());
        }
    }
}
