using System.Reflection;
using BelviLix.AutoDesign.Common.Enums;
using BelviLix.AutoDesign.Common.Extensions;
using BelviLix.AutoDesign.Common.Interfaces.Models;
using BelviLix.AutoDesign.Common.Interfaces.Services;
using BelviLix.AutoDesign.Common.Models;
using BelviLix.AutoDesign.Common.Services;

namespace BelviLix.AutoDesign.Logic.Factories.Internal;

/// <summary>
///  Factory class to create new instances of <see cref="ModuleInfo"/>.
/// </summary>
internal static class ModuleInfoFactory
{
    /// <summary>
    ///  Creates a new instance of <see cref="ModuleInfo"/>.
    /// </summary>
    /// <returns>
    ///     A new instance of <see cref="ModuleInfo"/>. In case of error, an exception will be thrown.
    /// </returns>
    internal static IModuleInfo Create()
    {
        return new ModuleInfo(Assembly.GetExecutingAssembly(), CurrentModuleAbbreviation, CurrentAppType);
    }
    

    #region Properties
    
    // The abbreviation of this module, here called this way to achieve consistent error code creation.
    private static string CurrentModuleAbbreviation => "LOGIC";
    
    // Cross-solution container that provides all module implementations throughout the solutions.
    private static IDIContainer Container => DIContainer.Instance;

    // Cached version of the current RuntimeService.
    private static IRuntimeService RuntimeService { get; }
        = Container.Resolve<IRuntimeService>();
    
    // The current app type
    private static AppType CurrentAppType => RuntimeService.CurrentApp.Type;

    // The current app type's abbreviation, here called this way to achieve consistent error code creation.
    private static string CurrentAppAbbr => CurrentAppType.ToAbbreviation();

    #endregion
}
