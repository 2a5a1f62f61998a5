// Stand-in for the legacy underfloor-heating preview UnderfloorHeating.Preview (not in the repo): its installer, which has nothing to install here.
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;

namespace UnderfloorHeating.Preview.Installers
{
    /// <summary>The preview (a viewer of the legacy router) has no service that the adapter calls.</summary>
    public class Installer : IWindsorInstaller
    {
        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
        }
    }
}
