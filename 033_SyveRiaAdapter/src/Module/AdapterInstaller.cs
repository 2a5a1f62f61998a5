using BelviLix.AutoDesign.Common.Enums;

using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;

namespace SyveRia.Adapter.Module
{
    /// <summary>
    /// Windsor installer of the generation 1 adapter: the legacy engines and ML modules it depends on
    /// (DependencyInstaller), then this adapter's services by their interfaces, among them the generation 1
    /// IAutoDesignService that the routing logic asks for. (Not named Installer: DependencyInstaller names the ML
    /// score module's installer so.)
    /// </summary>
    public class AdapterInstaller : IWindsorInstaller
    {
        private readonly ModuleInstallOptions _options;

        public AdapterInstaller() : this(ModuleInstallOptions.None)
        {
        }

        public AdapterInstaller(ModuleInstallOptions options)
        {
            _options = options;
        }

        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            container.Install(new DependencyInstaller(_options));
            container.Register(Classes.FromAssembly(typeof(AdapterInstaller).Assembly)
                .Where(c => c.Namespace == "SyveRia.Adapter.Services")
                .WithServiceDefaultInterfaces()
                .LifestyleSingleton());
        }
    }
}
