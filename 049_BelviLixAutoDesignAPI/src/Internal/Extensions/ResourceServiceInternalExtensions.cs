/*
 * Wraps IResourceService so text resources can be registered and looked up by ErrorCode or
 * MessageCode. Keys are the enum name, prefixed with API- for module scope and suffixed with -DEV
 * for developer messages; registering with globalScope drops the prefix. Lookups try the
 * module-scoped key first and fall back to the global key, so a module registration overrides a
 * global one for the same code.
 */
using BelviLix.AutoDesign.Common.Interfaces.Services;

namespace BelviLix.AutoDesign.API.Internal.Extensions
{
    using System;
    using BelviLix.AutoDesign.API.Internal.Enum;

    internal static class ResourceServiceInternalExtensions
    {
        private static string CurrentModuleAbbreviation  => "API";

        private static string ModulePrefix => CurrentModuleAbbreviation + "-";

        /// <summary>
        /// This field is not readonly, and both registration and lookup read it, so changing it
        /// after registration leaves earlier developer messages under keys the lookups no longer
        /// build.
        /// </summary>
        internal static string DevMsgKeyExtension = "-DEV";

        /// <summary>
        /// Registers a resource function for a given <paramref name="errorCode"/> within the scope of the 
        /// current module and application.
        /// </summary>
        /// <param name="resources"></param>
        /// <param name="errorCode"></param>
        /// <param name="getter"></param>
        /// <param name="globalScope"></param>
        internal static void Register(this IResourceService resources, ErrorCode errorCode, Func<string> getter, bool globalScope = false)
        {
            // CurrentModuleAbbreviation plus a dash equals ModulePrefix, so these keys match the
            // ones the lookups build. PARAMETER_INVALID registers as API-PARAMETER_INVALID, or as
            // PARAMETER_INVALID when globalScope is true.
            resources.Register((globalScope ? string.Empty : CurrentModuleAbbreviation + "-") + errorCode.ToString("G"), getter);
        }

        internal static void RegisterDeveloperMessage(this IResourceService resources ,ErrorCode errorCode, Func<string> getter, bool globalScope = false)
        {
            resources.Register((globalScope ? string.Empty 
                : ModulePrefix) + errorCode.ToString("G") + DevMsgKeyExtension, getter);
        }

        internal static string GetTextResource(this IResourceService resources, ErrorCode errorCode, bool localized = true)
        {
            // Falls back whenever the scoped lookup returns the service's DefaultTextResource. The
            // comparison is by string value, so a registered text equal to the default also
            // triggers the fallback. If the global key is missing too, whatever the service
            // returns for it is passed on.
            var result = resources.GetTextResource(
                ModulePrefix + errorCode.ToString("G"),
                localized);

            if (result != resources.DefaultTextResource)
                return result;

            return resources.GetTextResource(errorCode.ToString("G"), localized);
        }

        internal static string GetDeveloperMessage(this IResourceService resources, ErrorCode errorCode, bool localized = true)
        {
            // For PARAMETER_INVALID this tries API-PARAMETER_INVALID-DEV first, then
            // PARAMETER_INVALID-DEV.
            var result = resources.GetTextResource(
                ModulePrefix + errorCode.ToString("G") + DevMsgKeyExtension,
                localized);

            if (result != resources.DefaultTextResource)
                return result;
            return resources.GetTextResource(errorCode.ToString("G") + DevMsgKeyExtension, localized);
        }

        /// <summary>
        /// Registers a resource function for a given <paramref name="messageCode"/> within the scope of the 
        /// current module and application.
        /// </summary>
        /// <param name="resources"></param>
        /// <param name="messageCode"></param>
        /// <param name="getter"></param>
        /// <param name="globalScope"></param>
        internal static void Register(this IResourceService resources, MessageCode messageCode, Func<string> getter, bool globalScope = false)
        {
            // Keys use only the enum member name, so a MessageCode and an ErrorCode with the same
            // name share one resource key.
            resources.Register((globalScope ? string.Empty : ModulePrefix) + messageCode.ToString("G"), getter);
        }

        internal static void RegisterDeveloperMessage(this IResourceService resources, MessageCode messageCode, Func<string> getter, bool globalScope = false)
        {
            resources.Register((globalScope ? string.Empty 
                : ModulePrefix) + messageCode.ToString("G") + DevMsgKeyExtension, getter);
        }

        internal static string GetTextResource(this IResourceService resources, MessageCode messageCode, bool localized = true)
        {
            var result = resources.GetTextResource(
                ModulePrefix + messageCode.ToString("G"),
                localized);

            if (result != resources.DefaultTextResource)
                return result;
            return resources.GetTextResource(messageCode.ToString("G"), localized);
        }

        internal static string GetDeveloperMessage(this IResourceService resources, MessageCode messageCode, bool localized = true)
        {
            var result = resources.GetTextResource(
                ModulePrefix + messageCode.ToString("G") + DevMsgKeyExtension,
                localized);

            if (result != resources.DefaultTextResource)
                return result;
            return resources.GetTextResource(messageCode.ToString("G") + DevMsgKeyExtension, localized);
        }
    }
}
