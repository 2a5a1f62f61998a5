using Autodesk.AutoCAD.Runtime;
using BelviLix.Plugins.Application.Provision;

namespace BelviLix.Plugins.CAD.Provision
{
    /// <summary>
    /// The AutoCAD implementation of the provision application: provisions for voids of the drawing get fire seals.
    /// </summary>
    public class ProvisionCADApplication : ProvisionApplication, IExtensionApplication
    {
        public ProvisionCADApplication(string pluginName) : base(pluginName)
        {
            ProvisionService = new ProvisionCADService();
            ConnectionModule = new ProvisionCADConnectionModule();
        }

        public virtual void Initialize()
        {
        }

        public virtual void Terminate()
        {
        }
    }
}
