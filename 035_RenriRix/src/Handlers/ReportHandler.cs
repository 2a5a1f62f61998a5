/*
 * Builds issue and suggestion reports and hands them to the user's e-mail client through a mailto
 * link, with a clipboard copy as the fallback. CreateReport fills a report from the cached user
 * name, the error handler's state and the runtime config. SendReportViaEmail first writes a log
 * dump file, then builds the subject and body and shell-executes the link. The body either points
 * to the dump file or, when no file was written, embeds a Base64-encoded serialized report.
 * GetReportSerializedReport filters and caps the session logs only while serializing and then
 * restores them, but the encrypted debug data it adds when no dump path is set stays on the
 * report.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Text;
using RenriRix.Data.Report;
using RenriRix.Enums;
using RenriRix.Extensions;
using RenriRix.Handlers.Cryptography;
using RenriRix.Utils;
using Newtonsoft.Json;

namespace RenriRix.Handlers
{
    public static class ReportHandler
    {
        /// <summary>
        /// Cache for the formatted user name; null means it has not been computed yet, so the
        /// getter formats it on first read and returns the cached string after that.
        /// </summary>
        private static string _UserName = null;

        /// <summary>
        /// Turns the Windows log-in name into a display name. For example, 'DOMAIN\test_user_'
        /// loses the domain part to give 'test_user_', underscores become spaces and trimming gives
        /// 'test user', and title casing then yields 'Test User'.
        /// </summary>
        private static string UserName
        {
            get
            {
                // User name needs to be evaluated only once per instance!
                if (_UserName == null)
                {
                    _UserName = WindowsIdentity.GetCurrent().Name;
                    try
                    {
                        // Log in name (i.e. 'DOMAIN\user.name' or 'user.name')
                        _UserName = WindowsIdentity.GetCurrent().Name;

                        // Remove trailing slash ('\')
                        _UserName = _UserName.TrimEnd(@"\".ToCharArray());

                        // Extract User name from Log in name
                        if (_UserName.Contains(@"\")) _UserName = _UserName.Substring(_UserName.LastIndexOf('\\') + 1);

                        // Replace any '_' character with space and remove leading and trailing spaces
                        // NOTE: Effects names like: 'test_user', '_testuser' and 'test_user_' --> 'test user'
                        _UserName = _UserName.Replace("_", " ").Trim(' ');

                        // Remove any double spaces
                        while (_UserName.Contains("  ")) _UserName = _UserName.Replace("  ", " ");

                        // Capitalize parts according to their length and the name construction
                        // NOTE: 'American English' assumes that the user names are more likely in English (and hence more meaningful in terms of the html format) → Please note this if reusing this code in different locale!
                        CultureInfo cultureInfo = new CultureInfo("en-US", false);
                        // Fixing the en-US casing rules keeps the result independent of the
                        // machine's current culture; ToTitleCase capitalises the first letter of
                        // each space-separated word.
                        _UserName = cultureInfo.TextInfo.ToTitleCase(_UserName);
                    }
                    catch (Exception ex)
                    {
                        // A formatting failure is only logged, and the raw log-in name is used
                        // instead, so report creation continues without showing a dialog.
                        ErrorHandler.LogError(ex);

                        // No FOCUS OR PROGRESS INTERRUPTION! → Use fallback value
                        _UserName = WindowsIdentity.GetCurrent().Name;
                    }
                }
                return _UserName;
            }
        }

        /// <summary>
        /// Shows a warning that is forced as a dialog, but only when config is in offline mode and
        /// a config load error was recorded. The dialog text joins the UI resource with the error's
        /// friendly message, and the log text joins the log resource with its developer message.
        /// Returns whether the warning was shown.
        /// </summary>
        public static bool IfUsingOfflineConfigInformUser()
        {
            if (ConfigManager.ConfigLoadStatus == ConfigLoadStatus.Offline && ConfigManager.Loader.LastConfigLoadMCCError != null)
            {
                // User should always know about this!
                ErrorHandler.HandleError(ResourceCode.InfoAppInOfflineMode.GetErrorCode(),
                                         ResourceHandler.GetTextResourceUI(ResourceCode.InfoAppInOfflineMode, true) + "\n\n" + ConfigManager.Loader.LastConfigLoadMCCError.FriendlyMessage,
                                         ResourceHandler.GetTextResourceLog(ResourceCode.InfoAppInOfflineMode) + " " + ConfigManager.Loader.LastConfigLoadMCCError.DeveloperMessage,
                                         ErrorLevel.WARNING, false, MessageViewMethod.ForceDialog);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds a report of the given type; Unknown or any unlisted value throws
        /// ArgumentOutOfRangeException. Issue reports carry timestamps, runtime and hardware data,
        /// session logs and the last shown error, while suggestion reports carry only the user name
        /// and the type.
        /// </summary>
        public static Report CreateReport(ReportType type = ReportType.Issue)
        {
            Report report;

            switch (type)
            {
                case ReportType.Issue:
                    // The nested 'Meta = { }' and 'Data = { }' initializers set members on objects
                    // the Report constructor must already have created; they don't create new
                    // ones. The tracking code reuses the last shown error's GUID if there is one,
                    // otherwise a new GUID, written in 'D' format and uppercased (32 hex digits in
                    // 8-4-4-4-12 groups).
                    report = new Report
                    {
                        UserName = UserName,
                        Meta =
                        {
                            Type = ReportType.Issue,
                            TimestampLocal = DateTime.Now,
                            TimestampUtc = DateTime.UtcNow,
                            TrackingCode = (ErrorHandler.LastShownError?.TrackingCode ?? Guid.NewGuid()).ToString(format: "D").ToUpper(),
                            Message = null, // → We can add optional free text here but for now use it for Tracking code only
                            ControllerVersion = AssemblyInfoHandler.AssemblyVersion,
                            PublicKeyHash = ConfigManager.Cryptography.PublicEncryptionKeyHash
                        },
                        Data =
                        {
                            BelviLixUserIdHash = ConfigManager.UserIdHash,
                            Application = ConfigManager.Runtime.Connect,
                            BelviLix = ConfigManager.Runtime.BelviLix,
                            Platform = ConfigManager.Runtime.Platform,
                            OperatingSystem = ConfigManager.Runtime.OperatingSystem,
                            Hardware = ConfigManager.Runtime.Hardware,
                            LastShownError = ErrorHandler.LastShownError
                        }
                    };

                    // Last Shown error: Parse Error code, time of occurance and ResourceKey enum
                    if (report.Data?.LastShownError != null)
                    {
                        // Error code
                        ReportLogEntry logEntry = report.Data.LastShownError;
                        // The stored error code wins, and only when it is null is a code extracted
                        // from the message text. The resource code below is null whenever no error
                        // code was found.
                        report.Data.LastShownErrorCode = logEntry.ErrorCode ?? logEntry.TryExtractErrorCodeFromMessage();

                        // Error resource code (typically based on error code but there are exceptions so evaluated sperately)
                        report.Data.LastShownErrorResCode = report.Data.LastShownErrorCode?.TryParseErrorCodeToResourceCode();

                        // Error occurance 
                        if (logEntry.Timestamp != default)
                        {
                            // Store occurance time both as UTC and Local time
                            report.Data.LastShownTimeUtc = logEntry.Timestamp.ToUniversalTime().ToString(format: "O"); // "O" --> e.g. 2018-08-11T06:14:00.4465285Z
                            // Both strings stay null when the entry has a default timestamp, and
                            // GetIssueBody then leaves the time out of the last-error sentence.
                            report.Data.LastShownTimeLocal = logEntry.Timestamp.ToLocalTime().ToString(format: "HH:mm");  // e.g. 08:14
                        }
                    }

                    // Session log data
                    if (report.Data != null) report.Data.Logs = ErrorHandler.SessionLogs;
                    break;

                // Only the user name and type are set here; GetSuggestionBody reads just the user
                // name.
                case ReportType.Suggestion:
                    report = new Report
                    {
                        UserName = UserName,
                        Meta =
                        {
                            Type = ReportType.Suggestion
                        }
                    };
                    break;

                case ReportType.Unknown:
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
            return report;
        }

        /// <summary>
        /// Returns true when the mail client process was started. Otherwise it returns the
        /// clipboard fallback's result, or false when the fallback is disabled. The dump path is
        /// stored on the report before the subject and body are built, because GetBody uses it to
        /// choose between attaching the file and embedding the log.
        /// </summary>
        public static bool SendReportViaEmail(Report report, bool asFallbackCopyToClipboard = true)
        {
            ErrorHandler.AssignLastErrorShownValueIfInOfflineModeAndHiddenConfigLoadErrorExists();
            Process process = null;
            try
            {
                // Save data dump and encode file path (if defined)
                report.DataFilePath = SaveLogDump(report);

                // Attachment arguments supported by different protocols
                var emailAttachmentArgs = new List<string> { "attach",                                                      // Reported to work with Windows Outlook 2016 (32-bit)
                                                             "attachment",                                                  // Reported to work with Windows default e-mail client (some version unspecified)
                                                             "attachments" };                                               // Currently just a hypotetical expectation but might be what some people are expecting to be used

                // Every attachment parameter name gets the same escaped, quoted path. For example,
                // the path C:\L\a.txt gives
                // '&attach=%22C%3A%5CL%5Ca.txt%22&attachment=…&attachments=…' with the same value
                // three times. A missing dump file gives an empty string, so no attachment
                // parameters are added.
                string emailDataFileArg = string.IsNullOrEmpty(report.DataFilePath) ? string.Empty :
                                           "&" + string.Format(string.Join("&", emailAttachmentArgs.ConvertAll(agn => agn += "={0}")), Uri.EscapeDataString($"\"{report.DataFilePath}\""));

                // E-mail client open string
                // Note: Attachments are supported by e.g.
                //       - Windows Outlook (2016)
                //       - Windows default e-mail client (some version unspecified)
                string mailToString = $"mailto:{{0}}?subject={{1}}&body={{2}}{{3}}";
                // The escaped braces in the interpolated template leave
                // 'mailto:{0}?subject={1}&body={2}{3}', which string.Format then fills. The
                // subject and body are percent-escaped here, while the attachment part was already
                // escaped when it was built.
                string emailToString = string.Format(mailToString, ConfigManager.Report.SupportEmailAddress,
                                                     Uri.EscapeDataString(GetSubject(report)),
                                                     Uri.EscapeDataString(GetBody(report)),
                                                     emailDataFileArg);

                // Open e-mail application for sending procedures...
                process = new Process();
                // Shell execution lets Windows resolve the mailto: link to the registered e-mail
                // client instead of treating it as an executable path.
                process.StartInfo.UseShellExecute = true;
                process.StartInfo.FileName = emailToString;
                process.Start();
            }
            catch (Exception ex)
            {
                // Any failure, from building the link to starting the client, ends up here;
                // clearing process sends the call into the clipboard fallback below.
                ErrorHandler.LogError(ex);
                // No e-mail application was started.
                process = null;
            }

            // Use clipboard as fall back if the process was not started...
            if (process == null & asFallbackCopyToClipboard)
            {
                return TryCopyReportMessageBodyToClipboard(report);
            }

            return process != null;
        }

        /// <summary>
        /// Writes the serialized report, with logs at INFO level and above and no cap, to
        /// log_yyyyMMdd-HHmmss.txt in the logs folder and returns its path. It returns null if the
        /// folder can't be ensured or the write fails, and the caller then skips the attachment and
        /// embeds the log in the body.
        /// </summary>
        private static string SaveLogDump(Report report)
        {
            try
            {
                if (!ConfigManager.Path.TryEnsureDirectoryPath(ConfigManager.Path.LogsPath)) return null;

                // NOTE: We don't shorten the log dump data as you might need it for troubleshooting from your own machine
                string logDump = GetReportSerializedReport(report, ErrorLevel.INFO);
                // The name has one-second resolution, so two dumps in the same second share a
                // path, and WriteAllText replaces the earlier file.
                string filePath = ConfigManager.Path.LogsPath + "\\log_" + DateTime.Now.ToString("yyyyMMdd-HHmmss") + ".txt";

                File.WriteAllText(filePath, logDump, Encoding.UTF8);

                // Add the newly created document to the Recently Used List
                MostRecentlyUsedListUtils.AddToRecentlyUsedDocs(filePath);

                return filePath;
            }
            catch (Exception ex)
            {
                ErrorHandler.LogError(ex);
            }
            
            return null;
        }

        /// <summary>
        /// Encrypts the JSON of the report data with the configured public key. Null data and
        /// encryption failures both return readable text instead of ciphertext, so serialization of
        /// the report can continue.
        /// </summary>
        private static string GetEncryptedDebugData(ReportData data)
        {
            string encrypted;
            if (data != null)
            {
                try
                {
                    encrypted = Crypter.Encrypt(JsonConvert.SerializeObject(data));
                }
                catch (Exception ex)
                {
                    ErrorHandler.LogError(ex);
                    encrypted = $"Debug data could not be encrypted. ({ex.Message})";
                }
            }
            else
            {
                return "Debug data is missing.";
            }
            return encrypted;
        }

        /// <summary>
        /// Asks whether to copy a plain-text version of the report to the clipboard: the recipient,
        /// the subject, a 100-underscore separator and the body. It returns true unless an
        /// exception occurs, so declining, or passing notifyUser false, still returns true with
        /// nothing copied.
        /// </summary>
        private static bool TryCopyReportMessageBodyToClipboard(Report report, bool notifyUser = true)
        {
            try
            {
                if (notifyUser)
                {
                    string prompt = $"{ResourceHandler.GetTextResource(ResourceCode.ErrorDefaultEmailAppOpenFailed, true)}\n\n" +
                                    $"{ResourceHandler.GetTextResource(ResourceCode.InfoAskCopyInfoToClipboard, true)}\n\n" +
                                    $"{ResourceHandler.GetTextResource(ResourceCode.InfoSendReportManuallyTo, true).TrimEnd()} {ConfigManager.Report.SupportEmailAddress}";

                    // The prompt combines the open-failed message, the copy question and the
                    // support address; only a Yes answer writes to the clipboard.
                    if (System.Windows.MessageBox.Show(prompt,
                                                       ConfigManager.DialogTitle,
                                                       System.Windows.MessageBoxButton.YesNo,
                                                       System.Windows.MessageBoxImage.Warning) == System.Windows.MessageBoxResult.Yes)
                    {
                        System.Windows.Clipboard.SetText($"To: {ConfigManager.Report.SupportEmailAddress}\n" +
                                                         $"Subject: {GetSubject(report)}\n" +
                                                         $"\n{new string('_', 100)}\n" +
                                                         $"\n{GetBody(report)}");
                    }
                    else
                    {
                        ErrorHandler.LogError("Copy error report to clipboard was cancelled!", ErrorLevel.INFO);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                ErrorHandler.LogError(ex);
            }

            return false;
        }

        /// <summary>
        /// Issue subjects take an error-code prefix and a platform postfix; for example, code E1
        /// with a Revit connection gives 'E1-Issue with &lt;dialog title&gt; for Revit'. Suggestion
        /// subjects have neither. A null report or meta falls back to the enum's default value, and
        /// any type not listed throws.
        /// </summary>
        private static string GetSubject(Report report)
        {
            string postfix;
            switch (report?.Meta?.Type ?? default)
            {
                case ReportType.Issue:
                    string afin = GetSubjectPrefix(report?.Data?.LastShownErrorCode);
                    postfix = GetSubjectPostfix();
                    return $"{afin}Issue with {ConfigManager.DialogTitle}{postfix}";

                case ReportType.Suggestion:
                    return $"Suggestion on {ConfigManager.DialogTitle}";
                default:
                    throw new NullReferenceException($"Report type ('{report?.Meta?.Type}') is unknown.");
            }
        }

        /// <summary>
        /// A null or empty code gives no prefix, so the subject starts directly with 'Issue'.
        /// </summary>
        private static string GetSubjectPrefix(string errorCode)
        {
            if (!string.IsNullOrEmpty(errorCode)) return $"{errorCode}-";
            return string.Empty;
        }

        /// <summary>
        /// Connect-type runtimes keep the default 'for', while pure controller runtimes switch to
        /// 'in'. For example, PureControllerMCREV gives ' in MCREV' and ConnectForAutoCAD gives '
        /// for AutoCAD'. An unlisted controller type leaves postfix null and yields an empty
        /// string, so the subject ends at the dialog title.
        /// </summary>
        private static string GetSubjectPostfix()
        {
            string affix = "for";
            string postfix = null;
            switch (ConfigManager.Runtime.ControllerType)
            {
                case MCCType.PureControllerMCACA:
                    affix = "in";
                    postfix = "MCACA";
                    break;
                case MCCType.PureControllerMCREV:
                    affix = "in";
                    postfix = "MCREV";
                    break;
                case MCCType.PureControllerMCBRX:
                    affix = "in";
                    postfix = "MCBRX";
                    break;
                case MCCType.ConnectForAutoCAD:
                    postfix = "AutoCAD";
                    break;
                case MCCType.ConnectForRevit:
                    postfix = "Revit";
                    break;
                case MCCType.ConnectForBricsCAD:
                    postfix = "BricsCAD";
                    break;
                case MCCType.PureController:
                    affix = "in";
                    postfix = "BelviLix";
                    break;
            }

            affix = string.IsNullOrEmpty(affix) ? string.Empty : $" {affix}";
            return !string.IsNullOrEmpty(postfix) ? $"{affix} {postfix}" : string.Empty;
        }

        /// <summary>
        /// Dispatches on the report type the same way as GetSubject, so both throw for the same
        /// unlisted types.
        /// </summary>
        private static string GetBody(Report report)
        {
            switch (report?.Meta?.Type ?? default)
            {
                case ReportType.Issue:
                    return GetIssueBody(report);

                case ReportType.Suggestion:
                    return GetSuggestionBody(report);

                default:
                    throw new NullReferenceException($"Report type ('{report?.Meta?.Type}') is unknown.");
            }
        }

        /// <summary>
        /// The last-error line uses the resource text for the error's resource code if there is
        /// one, otherwise the error's friendly message. The closing part either gives the dump
        /// file's location or, when no file was written, appends the serialized report between
        /// dashed markers. The serialized report is computed up front, at WARNING level with a
        /// 10-entry cap, even though it appears only in the no-file case.
        /// </summary>
        private static string GetIssueBody(Report report, ResourceCode? lastShownErrorResCode = default)
        {
            // Form report serialized report string for emailing
            // NOTE: Cap the logs at 10 to limit the size
            string serializedReport = GetReportSerializedReport(report, ErrorLevel.WARNING, 10/*logCap*/);

            string lastErrorMsg = null;
            if (report?.Data?.LastShownErrorResCode != null) lastErrorMsg = ResourceHandler.GetTextResourceUI(report.Data.LastShownErrorResCode.Value);
            else if (!string.IsNullOrEmpty(report?.Data?.LastShownError?.FriendlyMessage)) lastErrorMsg = report.Data.LastShownError.FriendlyMessage;

            // Example: a local time of '08:14' and a UTC string U give '08:14 (U (UTC))', and an
            // empty local part gives '(U (UTC))'. An empty UTC string leaves the time out
            // completely, even when a local time exists.
            string lastErrorTime = null;
            if (!string.IsNullOrEmpty(lastErrorMsg))
            {
                // Local time
                string localTime = report.Data.LastShownTimeLocal;

                // Utc time
                string utcTime = report.Data.LastShownTimeUtc;

                // Form full message
                if (!string.IsNullOrEmpty(utcTime)) lastErrorTime = $"{(string.IsNullOrEmpty(localTime) ? string.Empty : localTime + " ")}({utcTime} (UTC))";
            }

            // Exactly one of these is true; they choose between the attach-file instructions and
            // the embedded short log.
            bool noDataFile = string.IsNullOrEmpty(report?.DataFilePath);
            bool hasDataFile = !string.IsNullOrEmpty(report?.DataFilePath);
            string logNotice = "Notice: " +
                               "The log contains (only information that can be helpful for solving the issue):\n" +
                               "\t-  Basic hardware and operating system information\n" +
                               "\t-  Platform information (BelviLix, AutoCAD, Revit, BricsCAD)\n" +
                               "\t-  Connect-plugin information \n" +
                               "\t-  Connect event log data\n" +
                               "\t-  No personal information is included in the data!";

            return $"Hello,\n" +
                   $"\n" +
                   $"PLEASE FOLLOW THE [INSTRUCTIONS] BELOW...\n" +                                                                                         // → Added to make it obvious that people should read the below sections
                   $"This is an automatically generated e-mail template for reporting an issue with BelviLix Connect. Please follow the instructions and fill " +   // → The idea here is to persuade users to provide accurate data...
                   $"in all the required data, so that we can address the issue you are experiencing and help you in the best possible manner.\n" +                // → ...and the instructions should help saving both parties time in handling issues...
                   $"\n" +                                                                                                                                 // → ...(otherwise we usually have to ask for missing data)
                   $"[DESCRIBE YOUR ACTIONS]\n" +
                   $"Please describe what actions you took before the issue occurred in BelviLix Connect, for example what functions you attempted to use and " +
                   $"if this has been a reoccurring issue.\n" +
                   $"\n" +
                   $"[ADD SCREENSHOTS]\n" +
                   $"Please, add some screenshots regarding the issue. You can use e.g. the Windows' own Snipping Tool for this purpose.\n" +
                   $"\n" +
                 (!string.IsNullOrEmpty(lastErrorMsg) ?
                   $"The last error message shown{(string.IsNullOrEmpty(lastErrorTime) ? string.Empty : " at " + lastErrorTime)} was:\n" +
                   $"{lastErrorMsg}\n" +
                   $"\n" : string.Empty) +
                 (hasDataFile ? $"[ATTACH LOG FILE]\n" +
                   $"Please, attach the log file to this e-mail. The log file is located here:\n" +
                   $"{report.DataFilePath}\n" +
                   $"\n" +
                   $"{logNotice}\n" +
                   $"\n" : string.Empty) +
                   $"\nTracking code for this issue is: {report?.Meta.TrackingCode}\n" +
                   $"\n\n" +
                   $"Best Regards,\n" +
                   $"{report.UserName}\n" +
                 (noDataFile ? $"\n" +
                   $"PS: A short log can be found below.\n" +                                                                                        // Provide legible log data as the log file is empty/missing
                   $"\n" +
                   $"\n" +
                   $"\n" + $"{logNotice}\n" +
                   $"\n" +
                   $"LOG DATA (STARTS HERE):\n" +
                   $"{new string('-', 100)}>\n" + $"{serializedReport}\n" + $"<{new string('-', 100)}\n" +
                   $"LOG DATA (ENDS HERE)\n" : string.Empty);
        }

        /// <summary>
        /// Reads only UserName; the rest is a fixed template for the user to complete.
        /// </summary>
        private static string GetSuggestionBody(Report report)
        {
            return
                $"Hello,\n" +
                $"\n" +
                $"I would like to make a suggestion...\n" +
                $"\n" +
                $"\n" +
                $"Best Regards,\n" +
                $"{report.UserName}";
        }

        /// <summary>
        /// Serializes the report to JSON, Base64-encodes its UTF-8 bytes and rejoins the pieces
        /// from Split(100) with newlines. Logs are filtered to entries at or above the given level
        /// and optionally capped, but only during serialization. EncryptedData is set only when
        /// DataFilePath is empty, and unlike the logs it remains on the report after the call.
        /// </summary>
        private static string GetReportSerializedReport(Report report, ErrorLevel level = ErrorLevel.INFO, int? logCap = null)
        {
            // Cache report logs
            var logs = report.Data.Logs;
            string encoded;
            try
            {
                // Set report logs
                report.Data.Logs = report.Data.Logs.Where(entry => entry.ErrorLevel >= level).ToList();
                if (logCap != null)
                {
                    int cap = logCap.Value;
                    var filteredLogs = report.Data.Logs;
                    // Example: 25 entries pass the level filter and the cap is 10, so GetRange(15,
                    // 10) keeps the last ten; ten or fewer entries are kept as they are.
                    if (filteredLogs.Count > cap) report.Data.Logs = filteredLogs.GetRange(filteredLogs.Count - cap, cap);
                }

                // Evaluate data encryption
                if (string.IsNullOrEmpty(report.DataFilePath)) report.EncryptedData = GetEncryptedDebugData(report.Data);

                // Serialize report
                string serialized = JsonConvert.SerializeObject(report);

                // Encoded string (wrap in allowed length (i.e. a maximum width string) reduces risk for mailto encoding issues)
                encoded = Convert.ToBase64String(Encoding.UTF8.GetBytes(serialized));
                encoded = string.Join("\n", encoded.Split(100));
            }
            // Reset report logs
            finally
            {
                // Runs even when serialization throws, so the caller's report gets its unfiltered
                // log list back.
                report.Data.Logs = logs;
            }

            return encoded;
        }

        /// <summary>
        /// Created once during type initialization from the configured public key, and shared by
        /// every encryption call in this class.
        /// </summary>
        private static AsymmetricCryptographyHandler Crypter { get; } = new AsymmetricCryptographyHandler(ConfigManager.Cryptography.PublicEncryptionKey);
    }
}
