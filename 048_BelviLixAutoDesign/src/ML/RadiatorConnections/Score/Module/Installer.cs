/*
 * Registers with Castle Windsor every class of the executing assembly whose namespace contains
 * "Score.Services". Each class is registered under its default interfaces, with one shared
 * instance per container.
 */
using System.Reflection;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;

namespace BelviLix.AutoDesign.ML.RadiatorConnections.Score.Module
{
    /// <summary>
    /// Windsor installer for this module: registers the score services as singletons.
    /// </summary>
    public class Installer : IWindsorInstaller
    {
        /// <summary>
        /// Joined with ".Services" to form the text that class namespaces are searched for.
        /// </summary>
        private const string ModuleRootNamespace = "Score";

        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            // Contains matches anywhere in the namespace, so sub-namespaces of Score.Services are
            // included too. WithServiceDefaultInterfaces binds a class to the interfaces named
            // after it, e.g. RouteInformationService to IRouteInformationService.
            container.Register(Classes
                .FromAssembly(Assembly.GetExecutingAssembly())
                .Where(c => c.Namespace.Contains($"{ModuleRootNamespace}.Services"))
                .WithServiceDefaultInterfaces()
                .LifestyleSingleton());
        }
    }
}
