/*
 * Registers classes from named assemblies as transient components under their default interfaces,
 * chosen by namespace patterns kept per assembly in Dependencies. An empty pattern selects the
 * assembly's root namespace, which is taken to equal the assembly name. A pattern ending in "*"
 * selects a namespace prefix, and any other pattern selects one exact namespace. Types the kernel
 * already reports a component for are left out.
 */
using Castle.MicroKernel;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using System.Collections.Generic;
using BelviLix.AutoDesign.Common.Interfaces.Services;
using BelviLix.AutoDesign.Common.Services;

// Resharper disable UseObjectOrCollectionInitializer

namespace BelviLix.AutoDesign.Engine.Adapter.Module
{
    internal class DependencyInstaller : IWindsorInstaller
    {
        /// <summary>
        /// The map is static, so every installer instance reads the same one; keys are assembly
        /// names and values are namespace suffixes relative to them.
        /// </summary>
        private static Dictionary<string, string[]> Dependencies { get; } = new Dictionary<string, string[]>();

        public DependencyInstaller()
        {
        }

        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            foreach (var dependency in Dependencies)
            {
                var assemblyName = dependency.Key;
                foreach (var ns in dependency.Value)
                {
                    // A null pattern is treated the same as an empty one.
                    if (string.IsNullOrEmpty(ns))
                    {
                        // No namespace, register the assembly's root namespace.
                        var checkedNS = assemblyName;
                        container.Register
                        (
                            Classes.FromAssemblyNamed(assemblyName).Where(c => c?.Namespace == checkedNS && !container.Kernel.HasComponent(c))
                            .WithService.DefaultInterfaces().LifestyleTransient()
                        );
                    }
                    else if (ns.EndsWith("*"))
                    {
                        // Trim removes stars from both ends, so assembly "A.B" with "Services*"
                        // gives "A.B.Services", which matches "A.B.Services.Sub" and any namespace
                        // starting with that text.
                        var checkedNS = $"{assemblyName}.{ns.Trim('*')}";
                        container.Register
                        (
                            Classes.FromAssemblyNamed(assemblyName).Where(c => (c?.Namespace?.StartsWith(checkedNS) ?? false) && !container.Kernel.HasComponent(c))
                            .WithService.DefaultInterfaces().LifestyleTransient()
                        );
                    }
                    else
                    {
                        // This is an exact match only: "A.B" with "Services" selects
                        // "A.B.Services" but not its sub-namespaces.
                        var checkedNS = $"{assemblyName}.{ns}";
                        container.Register
                        (
                            Classes.FromAssemblyNamed(assemblyName).Where(c => c?.Namespace == checkedNS && !container.Kernel.HasComponent(c))
                            .WithService.DefaultInterfaces().LifestyleTransient()
                        );
                    }
                }
            }
        }
    }
}
