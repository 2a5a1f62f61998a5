using BelviLix.AutoDesign.Common.Extensions.Internal;
using BelviLix.AutoDesign.Common.Interfaces.Models;
using BelviLix.AutoDesign.Common.Models;

namespace BelviLix.AutoDesign.Common.Factories.Internal
{
    /// <summary>
    /// Module info of the common module, for the application type of this process.
    /// </summary>
    internal static class ModuleInfoFactory
    {
        internal static IModuleInfo Create()
        {
            return new ModuleInfo(typeof(ModuleInfoFactory).Assembly, LoggerInternalExtensions.ModuleAbbreviation, Module.Module.AppType);
        }
    }
}
