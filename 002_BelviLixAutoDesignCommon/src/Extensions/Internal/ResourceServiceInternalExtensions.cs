using System;
using BelviLix.AutoDesign.Common.Enums.Internal;
using BelviLix.AutoDesign.Common.Interfaces.Services;

namespace BelviLix.AutoDesign.Common.Extensions.Internal
{
    /// <summary>
    /// Registers the texts of the common module's codes. Error codes are global keys (the code name
    /// alone), the fallback of every module's own keys; message codes get their own prefix, so
    /// ErrorCode.NONE and MessageCode.NONE stay two keys.
    /// </summary>
    internal static class ResourceServiceInternalExtensions
    {
        internal static void Register(this IResourceService resources, ErrorCode code, Func<string> getter, bool throwOnAttemptingToReload)
        {
            resources.Register(code.ToString("G"), getter, throwOnAttemptingToReload);
        }

        internal static void Register(this IResourceService resources, MessageCode code, Func<string> getter, bool throwOnAttemptingToReload)
        {
            resources.Register(GetKey(code), getter, throwOnAttemptingToReload);
        }

        internal static string GetKey(MessageCode code)
        {
            return $"MESSAGE-{code:G}";
        }
    }
}
