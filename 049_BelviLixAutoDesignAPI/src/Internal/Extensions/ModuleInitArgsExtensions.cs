/*
 * Builds ApplicationInfo records from the module's init arguments, one for the design application
 * and one for the platform hosting it, parsing application names case-insensitively into AppType.
 */
using System;
using BelviLix.AutoDesign.Common.Enums;
using BelviLix.AutoDesign.Common.Extensions;
using BelviLix.AutoDesign.Common.Models;

namespace BelviLix.AutoDesign.API.Internal.Extensions
{
    internal static class ModuleInitArgsExtensions
    {
        public static ApplicationInfo GetDesignApplicationInfo(this BelviLix.AutoDesign.API.ModuleInitArgs args)
        {
            // Enum.TryParse also accepts numeric strings. A null or unknown name throws
            // ArgumentException with the parameter name DesignApp.
            if (!System.Enum.TryParse<AppType>(args.DesignApp, true, out AppType app))
            {
                throw new ArgumentException($"Not a valid application symbol ({args.DesignApp})", nameof(args.DesignApp));
            }
            return new ApplicationInfo(app, app.ToAbbreviation(), args.DesignAppVersion);
        }

        public static ApplicationInfo GetPlatformApplicationInfo(this BelviLix.AutoDesign.API.ModuleInitArgs args)
        {
            // The design app is validated here too, so an invalid DesignApp throws even when
            // PlatformApp would parse.
            if (!System.Enum.TryParse<AppType>(args.DesignApp, true, out AppType app))
            {
                throw new ArgumentException($"Not a valid application symbol ({args.DesignApp})", nameof(args.DesignApp));
            }

            var platformApp = app;

            if (!string.IsNullOrEmpty(args.PlatformApp))
            {
                // A failed parse leaves platformApp at the design app.
                if (System.Enum.TryParse(args.PlatformApp, true, out AppType parsedPlatformApp))
                {
                    platformApp = parsedPlatformApp;
                }
            }

            // Only a null PlatformAppVersion falls back to the design version; an empty string is
            // kept as it is.
            return new ApplicationInfo(
                platformApp, 
                platformApp.ToAbbreviation(), 
                args.PlatformAppVersion ?? args.DesignAppVersion);
        }
    }
}
