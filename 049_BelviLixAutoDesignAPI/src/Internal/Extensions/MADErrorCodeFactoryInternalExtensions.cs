/*
 * Lets API code pass an ErrorCode enum to the error-code factory, which receives the module
 * abbreviation API and the enum member's name.
 */
using BelviLix.AutoDesign.Common.Interfaces.Factories;

namespace BelviLix.AutoDesign.API.Internal.Extensions
{
    using BelviLix.AutoDesign.API.Internal.Enum;
    using BelviLix.AutoDesign.Common.Enums;
    using BelviLix.AutoDesign.Common.Extensions;
    using BelviLix.AutoDesign.Common.Interfaces.Services;
    using BelviLix.AutoDesign.Common.Services;

    internal static class MADErrorCodeFactoryInternalExtensions
    {
        private static string CurrentModuleAbbreviation => "API";

        internal static string Create(this IMADErrorCodeFactory factory, ErrorLevel level, ErrorCode errorCode)
        {
            // Format G yields the member name, such as PARAMETER_INVALID; an undefined value
            // yields its number.
            return factory.Create(level, CurrentModuleAbbreviation, errorCode.ToString("G"));
        }
    }
}
