/*
 * Registers and looks up resource texts under keys built from an enum member name. Keys are
 * prefixed with the module abbreviation unless global scope is requested, and developer messages
 * get a suffix. For example, ErrorCode.ROUTING_FAILED is registered as "GEN2ADPT-ROUTING_FAILED"
 * and its developer text as "GEN2ADPT-ROUTING_FAILED-DEV". Lookups first try the module-prefixed
 * key, and when the service answers with its DefaultTextResource they retry the unprefixed global
 * key. That lets module-specific texts override global ones.
 */
using BelviLix.AutoDesign.Common.Interfaces.Services;
using BelviLix.AutoDesign.Engine.Adapter.Enums.Internal;
using System;

namespace BelviLix.AutoDesign.Engine.Adapter.Extensions
{
    internal static class ResourceServiceInternalExtensions
    {
        /// <summary>
        /// Register and lookup both append this suffix, so it has to have the same value when texts
        /// are registered and when they are read.
        /// </summary>
        internal static string DevMsgKeyExtension = "-DEV";
        private static string CurrentModuleAbbreviation => StaticValues.CurrentModuleAbbreviation;
        private static string ModulePrefix => CurrentModuleAbbreviation + "-";

        #region ErrorCode

        internal static void Register(this IResourceService resources, ErrorCode errorCode, Func<string> getter, bool globalScope = false)
        {
            // Builds the same prefix as ModulePrefix, so these keys match the ones GetTextResource
            // looks up.
            resources.Register((globalScope ? string.Empty : CurrentModuleAbbreviation + "-") + errorCode.ToString("G"), getter);
        }

        internal static void RegisterDeveloperMessage(this IResourceService resources, ErrorCode errorCode, Func<string> getter, bool globalScope = false)
        {
            resources.Register((globalScope ? string.Empty : ModulePrefix) + errorCode.ToString("G") + DevMsgKeyExtension, getter);
        }

        /// <summary>
        /// The variable holds the looked-up text, not a key. Equality with DefaultTextResource is
        /// taken to mean that nothing is registered under the prefixed key.
        /// </summary>
        internal static string GetTextResource(this IResourceService resources, ErrorCode errorCode, bool localized = true)
        {
            string key = resources.GetTextResource(ModulePrefix + errorCode.ToString("G"), localized);

            return key != resources.DefaultTextResource
              ? key
              : resources.GetTextResource(errorCode.ToString("G"), localized);
        }

        internal static string GetDeveloperMessage(this IResourceService resources, ErrorCode errorCode, bool localized = true)
        {
            string key = resources.GetTextResource(ModulePrefix + errorCode.ToString("G") + DevMsgKeyExtension, localized);

            return key != resources.DefaultTextResource
              ? key
              : resources.GetTextResource(errorCode.ToString("G") + DevMsgKeyExtension, localized);
        }

        #endregion ErrorCode


        #region MessageCode

        internal static void Register(this IResourceService resources, MessageCode messageCode, Func<string> getter, bool globalScope = false)
        {
            // MessageCode keys share their format with ErrorCode keys, so a message code and an
            // error code with the same member name resolve to the same key.
            resources.Register((globalScope ? string.Empty : ModulePrefix) + messageCode.ToString("G"), getter);
        }

        internal static void RegisterDeveloperMessage(this IResourceService resources, MessageCode messageCode, Func<string> getter, bool globalScope = false)
        {
            resources.Register((globalScope ? string.Empty : ModulePrefix) + messageCode.ToString("G") + DevMsgKeyExtension, getter);
        }

        internal static string GetTextResource(this IResourceService resources, MessageCode messageCode, bool localized = true)
        {
            string key = resources.GetTextResource(ModulePrefix + messageCode.ToString("G"), localized);
            return key != resources.DefaultTextResource
              ? key
              : resources.GetTextResource(messageCode.ToString("G"), localized);
        }

        internal static string GetDeveloperMessage(this IResourceService resources, MessageCode messageCode, bool localized = true)
        {
            string key = resources.GetTextResource(ModulePrefix + messageCode.ToString("G") + DevMsgKeyExtension, localized);
            return key != resources.DefaultTextResource
              ? key
              : resources.GetTextResource(messageCode.ToString("G") + DevMsgKeyExtension, localized);
        }

        #endregion MessageCode


    }
}
