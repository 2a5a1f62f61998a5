using System.Collections.Generic;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;

namespace BelviLix.AutoDesign.Engine.V1.Module
{
    /// <summary>
    /// Registers classes of the assemblies the engine depends on, by namespace rule (see the adapter's
    /// DependencyInstaller); the engine needs none registered today.
    /// </summary>
    public class DependencyInstaller : IWindsorInstaller
    {
        private static Dictionary<string, string[]> Dependencies { get; } = new();

        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            foreach (var dependency in Dependencies)
            {
                foreach (var ns in dependency.Value)
                {
                    var checkedNS = string.IsNullOrEmpty(ns) ? dependency.Key : $"{dependency.Key}.{ns}";
                    container.Register(
                        Classes.FromAssemblyNamed(dependency.Key)
                            .Where(c => c?.Namespace == checkedNS && !container.Kernel.HasComponent(c))
                            .WithService.DefaultInterfaces()
                            .LifestyleTransient()
                    );
                }
            }
        }
    }
}
