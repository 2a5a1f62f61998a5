/*
 * Creates the module's ModuleInfo from the executing assembly, the fixed abbreviation API and the
 * application type the runtime service reports at the time of the call; ResolveInternal caches the
 * result.
 */
using System.Reflection;
using BelviLix.AutoDesign.Common.Enums;
using BelviLix.AutoDesign.Common.Extensions;
using BelviLix.AutoDesign.Common.Interfaces.Models;
using BelviLix.AutoDesign.Common.Interfaces.Services;
using BelviLix.AutoDesign.Common.Models;
using BelviLix.AutoDesign.Common.Services;

namespace BelviLix.AutoDesign.API.Internal.Factories
{
    internal static class ModuleInfoFactory
    {
        static string CurrentModuleAbbreviation => "API";
        static IDIContainer Container => DIContainer.Instance;
        /// <summary>
        /// Resolved once, when the class is first used; CurrentAppType rereads CurrentApp on every
        /// access.
        /// </summary>
        static readonly IRuntimeService RuntimeService = Container.Resolve<IRuntimeService>();

        static AppType CurrentAppType => RuntimeService.CurrentApp.Type;
        static string CurrentAppAbbr => CurrentAppType.ToAbbreviation();

        internal static IModuleInfo Create()
        {
            return new ModuleInfo(Assembly.GetExecutingAssembly(), CurrentModuleAbbreviation, CurrentAppType);
        }
    }
}
