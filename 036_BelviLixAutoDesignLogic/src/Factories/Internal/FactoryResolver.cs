using System;
using BelviLix.AutoDesign.Common.Enums;
using BelviLix.AutoDesign.Common.Extensions;
using BelviLix.AutoDesign.Common.Interfaces.Models;
using BelviLix.AutoDesign.Common.Interfaces.Services;
using BelviLix.AutoDesign.Common.Services;

namespace BelviLix.AutoDesign.Logic.Factories.Internal;

/// <summary>
///  Generic helper class to quickly resolve any existing factory for a specific object type, without the need of
///  exposing all available factories individually. The factory will simply get resolved by its name, so all
///  factories need to follow the naming convention of "[TYPE]Factory", i.e. the factory to build a "Task" is called
///  "TaskFactory".
/// </summary>
internal static class FactoryResolver
{
    /// <summary>
    ///  Resolves the factory of a specific type from the global dependency injection container if it exists.
    /// </summary>
    /// <returns>Returns the factory of the specific type, if successful. Otherwise, an exception is thrown.</returns>
    internal static T Resolve<T>()
    {
        // The type name is taken only for the message. Every call currently ends in
        // ArgumentOutOfRangeException, whatever T is.
        string typeName = typeof(T).Name;
        throw new ArgumentOutOfRangeException($"Generic type '{typeName}' could not be resolved to a factory.");
    }

    #region Properties
    
    // Cross-solution container that provides all module implementations throughout the solutions.
    private static IDIContainer Container => DIContainer.Instance;

    // Cached version of the current RuntimeService.
    private static IRuntimeService RuntimeService { get; }
        = Container.Resolve<IRuntimeService>();

    // The current app type
    private static AppType CurrentAppType => RuntimeService.CurrentApp.Type;

    // The current app type's abbreviation, here called this way to achieve consistent error code creation.
    private static string CurrentAppAbbr => CurrentAppType.ToAbbreviation();

    // The abbreviation of this module, here called this way to achieve consistent error code creation.
    private static string CurrentModuleAbbreviation => CommonModuleInfo.ModuleAbbreviation;

    // The common module information object instance, created by a factory.
    private static IModuleInfo CommonModuleInfo { get; }
        = ModuleInfoFactory.Create();

    #endregion
}
