using System;
using BelviLix.AutoDesign.Logic.Enums.Internal;
using BelviLix.AutoDesign.Common.Interfaces.Services;

namespace BelviLix.AutoDesign.Logic.Extensions.Internal;

/// <summary>
/// Resource keys are "LOGIC-&lt;code&gt;" for module scope or "&lt;code&gt;" for global scope.
/// Developer messages add the "-DEV" suffix, for example "LOGIC-ROUTING_FAILED-DEV".
/// </summary>
internal static class ResourceServiceInternalExtensions
{
    #region Interface implementation
    
    /// <summary>
    ///  Concrete extension method to easily work with a resource service in the logic module.
    /// </summary>
    /// <param name="resources">The input resource service to be extended.</param>
    /// <param name="errorCode">
    ///     The key ID of the resource to be stored. Note that the prefix will be added automatically.
    /// </param>
    /// <param name="getter">The delegate pointing to the custom resource fetcher code.</param>
    /// <param name="globalScope">
    ///     If set to true, the common module prefix will be left out and this way, the resource will become globally
    ///     available to other modules.
    /// </param>
    internal static void Register(this IResourceService resources, ErrorCode errorCode, Func<string> getter,
                                  bool globalScope = false)
    {
        // This builds the same "LOGIC-" prefix as ModulePrefix but inline, so both spellings must
        // stay in step.
        resources.Register((globalScope
                                ? string.Empty
                                : $"{CurrentModuleAbbreviation}-") +
                           $"{errorCode:G}", getter);
    }

    /// <summary>
    ///  Concrete extension method to easily work with a resource service in the logic module.
    /// </summary>
    /// <param name="resources">The input resource service to be extended.</param>
    /// <param name="errorCode">
    ///     The key ID of the resource to be stored. Note that the prefix will be added automatically.
    /// </param>
    /// <param name="getter">The delegate pointing to the custom resource fetcher code.</param>
    /// <param name="globalScope">
    ///     If set to true, the common module prefix will be left out and this way, the resource will become globally
    ///     available to other modules.
    /// </param>
    internal static void RegisterDeveloperMessage(this IResourceService resources, ErrorCode errorCode, 
                                                  Func<string> getter, bool globalScope = false)
    {
        resources.Register((globalScope
                                ? string.Empty
                                : ModulePrefix) +
                           $"{errorCode:G}{DevMsgKeyExtension}", getter);
    }

    /// <summary>
    ///  Gets a resource registered under a given error code. The correct prefix will be added to the resource key
    ///  identifier automatically.
    /// </summary>
    /// <param name="resources">The input resource service.</param>
    /// <param name="errorCode">The input error code.</param>
    /// <param name="localized">Set to false, if the non-localized version of the resource shall be used.</param>
    /// <returns>Returns the resource if found. Returns the default text resource, otherwise.</returns>
    internal static string GetTextResource(this IResourceService resources, ErrorCode errorCode, bool localized = true)
    {
        // A module-scoped resource is preferred. The global key is tried only when the module
        // lookup returns the service's default text, so a global registration of the same code is
        // shadowed.
        string ret = resources.GetTextResource(ModulePrefix + $"{errorCode:G}", localized);
        if (ret != resources.DefaultTextResource) return ret;
        return resources.GetTextResource($"{errorCode:G}", localized);
    }

    /// <summary>
    ///  Gets a resource registered under a given message code. The correct prefix will be added to the resource key
    ///  identifier automatically.
    /// </summary>
    /// <param name="resources">The input resource service.</param>
    /// <param name="errorCode">The input error code.</param>
    /// <param name="localized">Set to false, if the non-localized version of the resource shall be used.</param>
    /// <returns>Returns the resource if found. Returns the default text resource, otherwise.</returns>
    internal static string GetDeveloperMessage(this IResourceService resources, ErrorCode errorCode, 
                                               bool localized = true)
    {
        // Same module-then-global lookup as text resources, but under the "-DEV" key suffix.
        string ret = resources.GetTextResource(ModulePrefix + $"{errorCode:G}" + DevMsgKeyExtension, localized);
        if (ret != resources.DefaultTextResource) return ret;
        return resources.GetTextResource($"{errorCode:G}" + DevMsgKeyExtension, localized);
    }

    /// <summary>
    ///  Concrete extension method to easily work with a resource service in the logic module.
    /// </summary>
    /// <param name="resources">The input resource service to be extended.</param>
    /// <param name="messageCode">
    ///     The key ID of the resource to be stored. Note that the prefix will be added automatically.
    /// </param>
    /// <param name="getter">The delegate pointing to the custom resource fetcher code.</param>
    /// <param name="globalScope">
    ///     If set to true, the common module prefix will be left out and this way, the resource will become globally
    ///     available to other modules.
    /// </param>
    internal static void Register(this IResourceService resources, MessageCode messageCode, Func<string> getter,
                                  bool globalScope = false)
    {
        resources.Register((globalScope
                                ? string.Empty
                                : ModulePrefix) +
                           $"{messageCode:G}", getter);
    }
    
    /// <summary>
    ///  Concrete extension method to easily work with a resource service in the logic module.
    /// </summary>
    /// <param name="resources">The input resource service to be extended.</param>
    /// <param name="messageCode">
    ///     The key ID of the resource to be stored. Note that the prefix will be added automatically.
    /// </param>
    /// <param name="getter">The delegate pointing to the custom resource fetcher code.</param>
    /// <param name="globalScope">
    ///     If set to true, the common module prefix will be left out and this way, the resource will become globally
    ///     available to other modules.
    /// </param>
    internal static void RegisterDeveloperMessage(this IResourceService resources, MessageCode messageCode, 
                                                  Func<string> getter, bool globalScope = false)
    {
        resources.Register((globalScope
                                ? string.Empty
                                : ModulePrefix) +
                           $"{messageCode:G}{DevMsgKeyExtension}", getter);
    }

    /// <summary>
    ///  Gets a resource registered under a given error code. The correct prefix will be added to the resource key
    ///  identifier automatically.
    /// </summary>
    /// <param name="resources">The input resource service.</param>
    /// <param name="messageCode">The input error code.</param>
    /// <param name="localized">Set to false, if the non-localized version of the resource shall be used.</param>
    /// <returns>Returns the resource if found. Returns the default text resource, otherwise.</returns>
    internal static string GetTextResource(this IResourceService resources, MessageCode messageCode, 
                                           bool localized = true)
    {
        string ret = resources.GetTextResource(ModulePrefix + $"{messageCode:G}", localized);
        if (ret != resources.DefaultTextResource) return ret;
        return resources.GetTextResource($"{messageCode:G}", localized);
    }

    /// <summary>
    ///  Gets a resource registered under a given message code. The correct prefix will be added to the resource key
    ///  identifier automatically.
    /// </summary>
    /// <param name="resources">The input resource service.</param>
    /// <param name="messageCode">The input error code.</param>
    /// <param name="localized">Set to false, if the non-localized version of the resource shall be used.</param>
    /// <returns>Returns the resource if found. Returns the default text resource, otherwise.</returns>
    internal static string GetDeveloperMessage(this IResourceService resources, MessageCode messageCode, 
                                               bool localized = true)
    {
        string ret = resources.GetTextResource(ModulePrefix + $"{messageCode:G}" + DevMsgKeyExtension, localized);
        if (ret != resources.DefaultTextResource) return ret;
        return resources.GetTextResource($"{messageCode:G}" + DevMsgKeyExtension, localized);
    }
    
    #endregion 
    
    
    #region Properties
    
    /// <summary>
    /// This is a mutable public field rather than a constant. Changing it at runtime would break
    /// lookups of keys registered under the old suffix.
    /// </summary>
    internal static string DevMsgKeyExtension = "-DEV"; 

    // The abbreviation of this module, here called this way to achieve consistent error code creation.
    private static string CurrentModuleAbbreviation => "LOGIC";
    
    // The prefix used for the resources, typical format is "XX-"
    private static string ModulePrefix => $"{CurrentModuleAbbreviation}-";
    
    #endregion
}
