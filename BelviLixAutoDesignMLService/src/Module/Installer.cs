using System.Reflection;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;

namespace BelviLix.AutoDesign.ML.Service.Module
{
    /// <summary>
    /// Windsor installer for this module: registers the ML services of this assembly by their interfaces. The trained
    /// models of the legacy underfloor heating are not in the repo, so the assembly holds no service yet and the
    /// adapter's parameter provider runs without one (as it allows).
    /// </summary>
    public class Installer : IWindsorInstaller
    {
        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            container.Register(Classes
                .FromAssembly(Assembly.GetExecutingAssembly())
                .Where(c => c.Namespace == "BelviLix.AutoDesign.ML.Service.Services")
                .WithServiceDefaultInterfaces()
                .LifestyleSingleton());
        }
    }
}
