/*
 * Carries the caller's settings into module initialization. The constructor rejects an empty or
 * unknown application symbol, a null version and empty keys. It then fills the optional fields
 * with defaults, which callers can overwrite through the settable properties.
 */
using BelviLix.AutoDesign.Common.Enums;
using System;
using System.Globalization;
using System.Threading;

namespace BelviLix.AutoDesign.API
{
    /// <summary>
    /// Data object for MM Automatic Design API initialization.
    /// </summary>
    public struct ModuleInitArgs
    {
        public ModuleInitArgs(string app, Version appVer, string publicKey, string privateKey)
        {
            // The checks run in parameter order, so the first bad argument decides which exception
            // is thrown.
            if (string.IsNullOrEmpty(app))
                throw new ArgumentNullException("app", "Cannot be null / empty");

            if (IsValidApplicationSymbol(app) == false)
                throw new ArgumentException("Not supported applicaiton type", "app");

            if (appVer == null)
                throw new ArgumentNullException("appVer");

            if (string.IsNullOrEmpty(publicKey))
                throw new ArgumentNullException("publicKey", "Cannot be null / empty");

            if (string.IsNullOrEmpty(privateKey))
                throw new ArgumentNullException("privateKey", "Cannot be null / empty");

            this.DesignApp = app;
            this.DesignAppVersion = appVer;

            this.PlatformApp = string.Empty;
            this.PlatformAppVersion = null;

            this.PublicKey = publicKey ?? string.Empty;
            this.PrivateKey = privateKey;

            this.UserId = string.Empty;
            this.DesignSession = string.Empty;
            // The culture is taken from the constructing thread at that moment and does not follow
            // later changes.
            this.Culture = Thread.CurrentThread.CurrentCulture;
            this.Title = "BelviLix Automatic Design";
        }

        /// <summary>
        /// Matching ignores case, so "mad_automatic_design" is accepted. Enum.TryParse also accepts
        /// numeric text, even for a number that matches no defined member.
        /// </summary>
        public static bool IsValidApplicationSymbol(string appSymbol)
        {
            AppType appType = AppType.UNSPECIFIED;
            return Enum.TryParse<AppType>(appSymbol, true, out appType);
        }

        /// <summary>
        /// Only the design application and its version are fixed at construction; every property
        /// below can be changed afterwards.
        /// </summary>
        public string DesignApp { get; }
        public Version DesignAppVersion { get; }

        public string PlatformApp { get; set; }
        public Version PlatformAppVersion { get; set; }

        public string PublicKey { get; set; }
        public string PrivateKey { get; set; }

        public string UserId { get; set; }
        public string DesignSession { get; set; }

        public CultureInfo Culture { get; set; }
        public string Title { get; set; }
    }
}
