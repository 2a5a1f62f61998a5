using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;

namespace RadiatorConnections.UI.Installers
{
	/// <summary>
	/// The container the view models resolve their services from (set by the module's installer).
	/// </summary>
	public static class Module
	{
		public static IWindsorContainer Container { get; set; }
	}

	/// <summary>
	/// Installs the UI services (RadiatorConnections.UI.Services) by their interfaces and publishes the container.
	/// The routing engine's modules are installed by the program.
	/// </summary>
	public class Installer : IWindsorInstaller
	{
		public void Install(IWindsorContainer container, IConfigurationStore store)
		{
			Module.Container = container;
			container.Register(Classes.FromAssembly(typeof(Installer).Assembly)
				.Where(c => c.Namespace == "RadiatorConnections.UI.Services")
				.WithServiceDefaultInterfaces()
				.LifestyleSingleton());
		}
	}
}
