/*
 * Fills in the gaps of a DalneNex connection info before it is used. Empty fields get defaults
 * from ConfigManager or fixed values. The AppVersion string and the ApplicationInfo object are
 * matched up in whichever direction is missing. Discipline and part class lists are normalized,
 * and connect settings and authentication data are attached. The step that records BelviLix and
 * host platform report info in ConfigManager.Runtime is wrapped so its failures are only logged as
 * warnings, while any other failure comes out as an MCCException. GetTargetUrl separately resolves
 * the page to open from the same info object.
 */
using System;
using RenriRix.Data;
using RenriRix.Data.Report;
using RenriRix.Enums;
using RenriRix.Exceptions;
using RenriRix.Extensions;
using RenriRix.Factories;
using RenriRix.Views;
using RenriRix.Utils;
using MagiQpdSrv;
using System.Text.RegularExpressions;
using System.Linq;
using System.Collections.Generic;
using System.Globalization;

namespace RenriRix.Handlers
{
    /// <summary>
    /// A class to handle "operations" and "de/serialization" with connection info for Dalnenex controllers
    /// </summary>
    public static class ConnectionInfoHandler
    {
        /// <exception cref="MCCException">Unexpected errors, such as AppVersion parsing</exception>
        public static void CompleteDalneNexConnectionInfo(DalneNexConnectionInfo info)
        {
            try
            {
                // The user id hash is overwritten on every call, unlike the fields below, which
                // only receive a default when empty.
                info.UserIdHash = ConfigManager.UserIdHash;
                if (string.IsNullOrEmpty(info.Language))
                    info.Language = ConfigManager.Culture.DefaultLanguage;

                if(string.IsNullOrEmpty(info.Application))
                    info.Application = "belvilix";

                if (string.IsNullOrEmpty(info.ControllerVersion))
                    info.ControllerVersion = AssemblyInfoHandler.AssemblyVersion.ToString(3);                

                if (string.IsNullOrEmpty(info.MarketArea))
                    info.MarketArea = "ALL";

                if (info.ApplicationInfo == null)
                {
                    // Application was defaulted above, so the new ApplicationInfo always gets a
                    // non-empty ID.
                    info.ApplicationInfo = new ApplicationInfo()
                    {
                        ID = info.Application
                    };
                    if (!string.IsNullOrEmpty(info.AppVersion))
                    {
                        // Takes the first run of letters, e.g. "MRV231" gives Platform "MRV".
                        Match regexMatch = Regex.Match(info.AppVersion, "[a-zA-Z]+");
                        info.ApplicationInfo.Platform = regexMatch.Value;

                        // Takes the first run of digits, e.g. "MRV231" gives Version 231; with no
                        // digits the match value is empty and Int32.Parse throws FormatException,
                        // as it does with OverflowException for too many digits, and the catch
                        // below wraps it.
                        regexMatch = Regex.Match(info.AppVersion, "[0-9]+");
                        info.ApplicationInfo.Version = Int32.Parse(regexMatch.Value);
                    }
                }
                else if (string.IsNullOrEmpty(info.AppVersion) && info.ApplicationInfo.Version > 0 && !string.IsNullOrEmpty(info.ApplicationInfo.Platform))
                {
                    // The reverse direction: an existing ApplicationInfo with Platform "MC" and
                    // Version 231 yields AppVersion "MC231".
                    info.AppVersion = info.ApplicationInfo.Platform + info.ApplicationInfo.Version;
                }

                // Platforms is rebuilt on every call, starting from the primary Platform, so
                // entries from an earlier call are not kept.
                info.ApplicationInfo.Platforms = new List<string>()
                {
                    info.ApplicationInfo.Platform
                };
                // For BelviLix users, extra platform names are added next to the primary one for
                // the recognized platforms; other platforms keep a single entry.
                if (info.IsBelviLixUser())
                {
                    if (info.ApplicationInfo.Platform == "MRV")
                    {
                        info.ApplicationInfo.Platforms.Add("MCRV");
                    }
                    else if (info.ApplicationInfo.Platform == "MC" || info.ApplicationInfo.Platform == "MCE")
                    {
                        info.ApplicationInfo.Platforms.Add("MCAC");
                    }
                    else if (info.ApplicationInfo.Platform == "MCBRX")
                    {
                        info.ApplicationInfo.Platforms.Add("MCBRX");
                    }
                }
                else
                {
                    // For users who are not BelviLix users, the configured market area replaces
                    // any value set above, including "ALL".
                    info.MarketArea = ConfigManager.General.MarketArea.Id;
                }

                // Discipline priority: the singular is always NONE or ALL of the plural (given able products)
                if (info.Disciplines != null)
                {
                    // DISC_NONE entries are dropped so the list only holds real disciplines before
                    // its emptiness is checked.
                    info.Disciplines.RemoveAll(d => d == disciplineId.DISC_NONE);
                }

                if (info.Disciplines == null || info.Disciplines.Count == 0)
                {
                    // An empty list is turned into null, so consumers see either null or a
                    // non-empty list.
                    info.Disciplines = null;
                }
                else
                {
                    // A non-empty list takes precedence, so the singular is reset to NONE.
                    info.Discipline = disciplineId.DISC_NONE;
                }

                // PartClass priority: product uses whichever one isn't empty,
                // but the plural is always NONE or ALL of the singular (given able products)
                if (info.PartClasses != null)
                {
                    // CLS_NONE entries are dropped before the emptiness check, mirroring the
                    // discipline handling.
                    info.PartClasses.RemoveAll(d => d == partClassId.CLS_NONE);
                }

                if (info.PartClasses == null || info.PartClasses.Count == 0)
                {
                    info.PartClasses = null;
                }
                else
                {
                    // A non-empty list takes precedence, so the singular is reset to NONE.
                    info.PartClass = partClassId.CLS_NONE;
                }

                // Connect settings are replaced each time; obsolete checking is off, and the
                // updateable check comes from configuration only for the four listed controller
                // types, otherwise it is WarnOnly.
                info.ConnectSettings = new ConnectSettings()
                {
                    ObsoleteChoice = ObsoleteChoiceEnum.DoNotCheck,
                    UpdateableChoice = ConfigManager.Runtime.ControllerType is MCCType.ConnectForAutoCAD or MCCType.ConnectForBricsCAD or MCCType.PureControllerMCACA or MCCType.PureControllerMCBRX
                        ? ConfigManager.Automations.UpdateableProductCheck
                        : UpdateableChoiceEnum.WarnOnly
                };

                // Authentication data is copied only when both the presence check and the
                // retrieval succeed; otherwise the field is left as it was.
                if (ConfigManager.Authentication.HasAuthenticationInformation && ConfigManager.Authentication.TryGetAuthenticationInformation(out var authenticationInformation))
                {
                    info.AuthenticationInformation = authenticationInformation;
                }

                // The boolean result is ignored, so a failure while building telemetry info never
                // makes completion fail.
                TryUpdatePlatformAndBelviLixInfosIfNotFilled(info);
            }
            catch (MCCException)
            {
                // Already-wrapped exceptions pass through unchanged so their error code is not
                // replaced.
                throw;
            }
            catch (Exception e)
            {
                // Any other exception is wrapped under ErrorCompleteConnectionInfoFailed with the
                // original kept as the inner exception.
                throw MCCExceptionFactory.CreateMCCException(ResourceCode.ErrorCompleteConnectionInfoFailed, e, "An exception occurred when attempting to CompleteDalneNexConnectionInfo.");
            }
        }

        public static string GetTargetUrl(DalneNexConnectionInfo info)
        {
            // Precedence is explicit URL, then the URL for the landing page key, then the search
            // endpoint; a key whose lookup returns null also falls through to search.
            string targetUrl = info.LandingPageUrl ??
                (info.LandingPageKey != null ? ConfigManager.Endpoint.GetUrl(info.LandingPageKey) : null)
                ?? ConfigManager.Endpoint.GetUrl(DalneNexUrl.DalneNexSearch);
            // SubPage is appended as-is, with no separator added.
            if (!string.IsNullOrWhiteSpace(info.SubPage))
                targetUrl += info.SubPage;

            return targetUrl;
        }


        #region magiAD telemetry platform and BelviLix infos

        /// <summary>
        /// Any exception from the update is logged as a WARNING and reported as false instead of
        /// propagating.
        /// </summary>
        private static bool TryUpdatePlatformAndBelviLixInfosIfNotFilled(DalneNexConnectionInfo info)
        {
            try
            {
                UpdatePlatformAndBelviLixInfosIfNotFilled(info);
                return true;
            }
            catch (Exception ex)
            {
                ErrorHandler.LogError("An exception occurred when attempting to update BelviLix info for telemetry based on connection info. " + ex, ErrorLevel.WARNING);
                return false;
            }
        }

        private static void UpdatePlatformAndBelviLixInfosIfNotFilled(DalneNexConnectionInfo info)
        {
            if (info == null && info.ApplicationInfo != null)
            {
                return;
            }

            // If BelviLix/platform info hasn't already been defined.
            if ((ConfigManager.Runtime.BelviLix ?? ConfigManager.Runtime.Platform) == null
                && info.ApplicationInfo != null)
            {
                // The primary Platform wins; only when it is null is the first matching entry of
                // Platforms used.
                string platform = info.ApplicationInfo.Platform ?? info.ApplicationInfo.Platforms.FirstOrDefault(p => p == "MRV" || p == "MC" || p == "MBC");
                bool isRevit = platform == "MRV";
                bool isAutoCAD = platform == "MC";
                bool isBricsCAD = platform == "MCBRX";

                // BelviLix
                if (ConfigManager.Runtime.BelviLix == null)
                {
                    ReportApplicationInfo belviLix = new ReportApplicationInfo()
                    {
                        Type    = isRevit ? AppType.belvilixrevit : isAutoCAD ? AppType.belvilixautocad : isBricsCAD ? AppType.belvilixbricscad : AppType.unknown,
                        Culture = CultureInfo.GetCultureInfo(info.Language),
                        Title   = "BelviLix for " + (isRevit ? "Revit" : isAutoCAD ? "AutoCAD" : isBricsCAD ? "BricsCAD" : "Unknown"),
                        Version = IntToBelviLixVersion(info.ApplicationInfo.Version),
                    };

                    // Storing the result in ConfigManager.Runtime makes later calls skip this
                    // block.
                    ConfigManager.Runtime.BelviLix = belviLix;   
                }

                // Platform
                if (ConfigManager.Runtime.Platform == null)
                {
                    AppType platformType = isRevit ? AppType.revit : isAutoCAD ? AppType.autocad : isBricsCAD ? AppType.belvilixbricscad : AppType.unknown; 
                    ReportApplicationInfo platformInfo = new ReportApplicationInfo()
                    {
                        Type    = platformType,
                        Culture = CultureInfo.GetCultureInfo(info.Language),
                        Title   = platformType.ToString(),
                        Version = PlatformStrToVersion(info.Platform),
                    };

                    // Stored in runtime configuration so it is computed only once.
                    ConfigManager.Runtime.Platform = platformInfo;
                }
            }
        }



        /// <summary>
        /// Only three-digit numbers are understood: 231 gives first = 23 and second = 1, so Version
        /// 2023.1; any value outside 100..999 gives null.
        /// </summary>
        private static Version IntToBelviLixVersion(int num)
        {
            if (num >= 100 && num <= 999) // if three digits
            {
                int first = num / 10;
                int second = num - first * 10;

                return new Version(2000 + first, second);
            }

            return null; // Unknown
        }



        /// <summary>
        /// The input is lower-cased and must be a known prefix followed by exactly four characters
        /// parsed as a year, e.g. "Revit_2024" gives 2024.0.0 and "autocad_2021" gives 24.0.0
        /// through the table below. Anything else, or a non-numeric year, gives null.
        /// </summary>
        private static Version PlatformStrToVersion(string platform)
        {
            if (!string.IsNullOrEmpty(platform))
            {
                platform = platform.ToLower();
                string prefix = "revit_";
                if (platform.StartsWith(prefix) && platform.Length == prefix.Length + 4)
                {
                    if (!int.TryParse(platform.Substring(prefix.Length, 4), out int year))
                    {
                        return null;
                    }

                    return new Version(year, 0, 0);
                }

                prefix = "autocad_";
                if (platform.StartsWith(prefix) && platform.Length == prefix.Length + 4)
                {
                    if (!int.TryParse(platform.Substring(prefix.Length, 4), out int year))
                    {
                        return null;
                    }

                    return AutoCADYearToVersion(year);
                }

                prefix = "bricscad_";
                if (platform.StartsWith(prefix) && platform.Length == prefix.Length + 4)
                {
                    if (!int.TryParse(platform.Substring(prefix.Length, 4), out int year))
                    {
                        return null;
                    }

                    return new Version(year, 0, 0);
                }
            }

            return null;
        }


        private static Version AutoCADYearToVersion(int year)
        {
            // Years missing from the table map to null.
            return year switch
            {
                2016 => new Version(20, 1, 0), // 20.1.0
                2017 => new Version(21, 0, 0), // 21.0.0
                2018 => new Version(22, 0, 0), // 22.0.0
                2019 => new Version(23, 0, 0), // 23.0.0
                2020 => new Version(23, 1, 0), // 23.1.0
                2021 => new Version(24, 0, 0), // 24.0.0
                2022 => new Version(24, 1, 0), // 24.1.0
                2023 => new Version(24, 2, 0), // 24.2.0
                2024 => new Version(24, 3, 0), // 24.3.0
                2025 => new Version(25, 0, 0), // 25.0.0
                2026 => new Version(25, 1, 0), // 25.1.0
                2027 => new Version(26, 0, 0), // 26.0.0
                _ => null,
            };
        }

        #endregion

    }
}
