using System;
using BelviLix.AutoDesign.Common.Enums;

namespace BelviLix.AutoDesign.Common.Extensions
{
    /// <summary>
    /// Extension methods of the common enums.
    /// </summary>
    public static class EnumExtensions
    {
        /// <summary>
        /// Short name of the application type, used in module info and codes.
        /// </summary>
        public static string ToAbbreviation(this AppType appType)
        {
            switch (appType)
            {
                case AppType.UNSPECIFIED:
                    return "UNS";
                case AppType.UnitTest:
                    return "UT";
                case AppType.MAD_AUTOMATIC_DESIGN:
                    return "MAD";
                default:
                    throw new ArgumentOutOfRangeException(nameof(appType), appType, null);
            }
        }

        /// <summary>
        /// Display title of the application type.
        /// </summary>
        public static string ToTittle(this AppType appType)
        {
            switch (appType)
            {
                case AppType.UNSPECIFIED:
                    return "Unspecified application";
                case AppType.UnitTest:
                    return "Unit test";
                case AppType.MAD_AUTOMATIC_DESIGN:
                    return "BelviLix Automatic Design";
                default:
                    throw new ArgumentOutOfRangeException(nameof(appType), appType, null);
            }
        }

        /// <summary>
        /// A handling step needs action only while it is Ready (NotSet means "not wanted"; a done step
        /// is not done again).
        /// </summary>
        public static bool IsActionRequired(this HandleErrorStatus status)
        {
            return status == HandleErrorStatus.Ready;
        }

        /// <summary>
        /// True when every flag of option is set in options.
        /// </summary>
        public static bool IsModuleInstallOptionEnabled(ModuleInstallOptions options, ModuleInstallOptions option)
        {
            return (options & option) == option;
        }
    }
}
