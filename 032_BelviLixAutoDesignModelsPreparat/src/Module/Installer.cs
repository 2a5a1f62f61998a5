/*
 * Registers every public class of this assembly whose namespace is exactly the module's Services
 * namespace, each as one shared instance behind its matching interface.
 */
using System.Reflection;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;

namespace BelviLix.AutoDesign.Models.Preparations.Module
{
    /// <summary>
    /// Windsor installer for this module: registers the public preparation services as singletons.
    /// </summary>
    public class Installer : IWindsorInstaller
    {
        private const string ModuleRootNamespace = "Preparations";

        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            // The namespace test is exact, so classes in nested namespaces such as
            // Services.DomainSpecific are left out; MADParameterPreparationService builds those
            // itself.
            container.Register(Classes
                .FromAssembly(Assembly.GetExecutingAssembly())
                .Where(c => c.Namespace == $"BelviLix.AutoDesign.Models.{ModuleRootNamespace}.Services" && c.IsPublic)
                .WithServiceDefaultInterfaces()
                .LifestyleSingleton());
        }
    }
}
