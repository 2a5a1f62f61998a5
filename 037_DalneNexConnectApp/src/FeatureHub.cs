/*
 * Connects feature objects to step dispatch, step timing, redirects between features and
 * telemetry. When a feature is created, the hub subscribes to its invoke event and records the
 * instance by its info key, next to the types supplied at construction. A PreOperation invocation
 * starts a new timed run, marks the feature active in configuration and may run the plugin update
 * check once. Each step is then handed back to the feature, or redirected to another one. A
 * failing or final step stops the timers, sends metrics for final steps and clears the timing
 * state. All invocations share one set of timers and performance data, so only the most recent run
 * is timed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using DalneNex.Connect.App.Data;
using DalneNex.Connect.Common;
using DalneNex.Connect.Common.Data;
using DalneNex.Connect.Common.Enums;
using DalneNex.Connect.Common.Exceptions;
using DalneNex.Connect.Common.Extensions;
using DalneNex.Connect.Common.Interfaces;
using DalneNex.Connect.Common.Product;
using RenriRix;
using RenriRix.Data;
using RenriRix.Data.Cloud;
using RenriRix.Data.Metrics;
using RenriRix.Enums;
using RenriRix.Factories;
using RenriRix.Handlers;

namespace DalneNex.Connect.App
{
    /// <summary>
    /// This class is responsible for managing the different features in Dalnenex and the current instance helps connect existing features and plugins to DalneNex.
    /// </summary>
    public class FeatureHub
    {
        /// <summary>
        /// Set to true just before the update check runs and never cleared in this class, so each
        /// hub runs the update check at most once.
        /// </summary>
        private bool PluginUpdaterFeatureExecuted { get; set; }

        /// <summary>
        /// May be null, which stops PerformPluginUpdatePromptIfNeeded before any update logic runs.
        /// </summary>
        private UpdateCheckerBase PluginUpdater { get; set; }

        /// <summary>
        /// Maps a feature key to its type and, once known, its live instance. It is filled by the
        /// constructor and by FeatureCreatedHandler, and read by SwitchToFeature.
        /// </summary>
        private Dictionary<string, Feature> FeatureDictionary { get; set; } = new Dictionary<string, Feature>();

        /// <summary>
        /// Pairs a type, used for lazy creation on redirect, with the instance once one exists.
        /// </summary>
        class Feature
        {
            public Type Type { get; set; }

            /// <summary>
            /// Stays null until the feature is reported through the created event or
            /// SwitchToFeature creates it.
            /// </summary>
            public IConnectFeature Instance { get; set; }

        }

        /// <summary>
        /// Constructor
        /// </summary>
        public FeatureHub(Dictionary<string, Type> featureKeyToClassDictionary, UpdateCheckerBase pluginUpdater = null)
        {
            PluginUpdater = pluginUpdater;

            // Only types are stored here; instances are filled in later.
            foreach (var item in featureKeyToClassDictionary)
            {
                FeatureDictionary.Add(item.Key, new Feature
                {
                    Type = item.Value
                });
            }

            // Only features created after this subscription are recorded and listened to.
            StartListeningOnFeatureCreatedEvents();
        }

        /// <summary>
        /// Timing state for the current run: created at PreOperation and set back to null when a
        /// run fails or ends.
        /// </summary>
        private FeaturePerformanceData PerformanceData { get; set; }
        private Stopwatch TotalTimer { get; set; }
        private Stopwatch StepTimer { get; set; }

        /// <summary>
        /// Handles the invocation of a feature step.
        /// </summary>
        /// <param name="sender">The object that initiated the event.</param>
        /// <param name="args">Contains parameters relevant to the feature invocation.</param>
        private void FeatureInvokedHandler(IConnectFeature sender, FeatureInvokeEventArgs args)
        {
            // A PreOperation step begins a new run, so it resets the timing data and the active
            // feature before the step is dispatched.
            if (args.Step == FeatureStep.PreOperation)
            {
                // A disabled feature returns before any timer or configuration change, so none of
                // its steps are started.
                if (!sender.IsEnabled)
                {
                    ErrorUtils.LogMessage($"Cancelling request, '{sender.Info?.Key}' feature is disabled.");
                    return;
                }

                ErrorUtils.LogMessage($"Processing request for '{sender.Info?.Key}' feature.");

                PerformanceData = new FeaturePerformanceData();
                TotalTimer = Stopwatch.StartNew();

                // A direct cast, so Info must be a FeatureData or null; any other type throws
                // InvalidCastException.
                ConfigManager.Feature.ActiveFeature = (FeatureData)sender.Info;

                // SwitchedFromInfo is set only by SwitchToFeature, so the origin is recorded only
                // for redirected runs.
                if (ConfigManager.Feature.ActiveFeature != null && args.SwitchedFromInfo != null)
                {
                    ConfigManager.Feature.ActiveFeatureMetaData.SwitchedFrom = new OperationSwitchInfo
                    {
                        FeatureKey = args.SwitchedFromInfo.Key ?? "Unknown",
                        ModuleKey = args.SwitchedFromInfo.ModuleKey ?? "Unknown"
                    };
                }

                // A successful download replaces args with status Unknown. That status matches no
                // case in the switch below, so no step is started for this invocation.
                args = PerformPluginUpdatePromptIfNeeded(args);
            }

            if (args == null)
            {
                return;
            }

            if (sender == null)
            {
                return;
            }

            ErrorUtils.LogMessage($"FEATURE: '{sender.Info?.Key}' STEP: {args.Step.ToStartStepString()}");

            // Runs before dispatch, so each step's duration is the time until the next step
            // arrives. For example, PreOperation at 0 s and Operation at 2 s give a
            // PreStepDuration of 2 s.
            UpdateStepTimer(args.Step);

            // Success starts the named step inside the feature, RedirectToFeature hands over to
            // another feature, and Fail starts nothing but ends the run below.
            switch (args.Status)
            {
                case FeatureStatus.Success:
                    switch (args.Step)
                    {
                        // While a run is timed, NotStarted never reaches this case, because
                        // UpdateStepTimer throws for it first.
                        case FeatureStep.NotStarted:
                            break;
                        case FeatureStep.End:
                            break;
                        case FeatureStep.PreOperation:
                            sender.TryStartPreOperation(args.Parameters);
                            break;
                        case FeatureStep.Operation:
                            sender.TryStartOperation(args.Parameters);
                            break;
                        case FeatureStep.PostOperation:
                            sender.TryStartPostOperation(args.Parameters);
                            break;
                    }
                    break;
                case FeatureStatus.RedirectToFeature:
                    SwitchToFeature(sender, args);
                    break;
                case FeatureStatus.Fail:
                    break;
            }

            // A run ends on failure or on a step marked final. Only final steps send metrics, so a
            // non-final failure just stops the timer and clears state.
            if (args.Status == FeatureStatus.Fail || args.IsFinal)
            {
                ErrorUtils.LogMessage($"Ending '{sender.Info?.Key}' feature execution.");

                StopTotalTimerAndUpdatePerformanceData();

                if (args.IsFinal)
                {
                    SendActiveFeatureMetrics(sender, args, clearActiveFeatureValue: true);
                }

                // With these cleared, later steps that arrive without a new PreOperation skip
                // timing, because UpdateStepTimer returns early.
                PerformanceData = null;
                TotalTimer = null;
                StepTimer = null;
            }
        }

        /// <summary>
        /// Records the time since the previous step into the slot for the step just finished, then
        /// restarts the step timer for the next one.
        /// </summary>
        private void UpdateStepTimer(FeatureStep step)
        {
            // Restarted even when no run data exists, so a PreOperation always starts step timing
            // from zero.
            if (step == FeatureStep.PreOperation)
            {
                StepTimer = Stopwatch.StartNew();
            }

            if (PerformanceData == null || StepTimer == null)
            {
                return;
            }

            switch (step)
            {
                case FeatureStep.PreOperation:
                    break;
                case FeatureStep.Operation:
                    PerformanceData.PreStepDuration = StepTimer.Elapsed;
                    StepTimer.Restart();
                    break;
                case FeatureStep.PostOperation:
                    PerformanceData.MainStepDuration = StepTimer.Elapsed;
                    StepTimer.Restart();
                    break;
                case FeatureStep.End:
                    PerformanceData.PostStepDuration = StepTimer.Elapsed;
                    StepTimer.Restart();
                    break;
                case FeatureStep.NotStarted:
                // Throws for NotStarted or any value outside the enum while a run is timed; the
                // exception leaves FeatureInvokedHandler without being caught.
                default:
                    throw new ArgumentOutOfRangeException(nameof(step), step, null);
            }
        }

        /// <summary>
        /// A known target key leads to the other overload, creating the instance on first use. An
        /// unknown or empty key sends the sender back through PreOperation with status Unknown.
        /// That resets its timing and active-feature state but starts no step.
        /// </summary>
        private void SwitchToFeature(IConnectFeature from, FeatureInvokeEventArgs args)
        {
            if (!string.IsNullOrEmpty(args?.SwitchInfo?.FeatureKey) && FeatureDictionary.TryGetValue(args.SwitchInfo.FeatureKey, out var to))
            {
                if (to.Instance == null)
                {
                    // Needs a public parameterless constructor on the stored type. The created
                    // instance is cached for later redirects.
                    to.Instance = (IConnectFeature)Activator.CreateInstance(to.Type);
                }

                SwitchToFeature(from, to.Instance, args);
            }
            else if (args != null)
            {
                var e = new FeatureInvokeEventArgs(FeatureStep.PreOperation, FeatureStatus.Unknown, args.Parameters);
                FeatureInvokedHandler(from, e);
            }
        }

        /// <summary>
        /// Closes the source's run and starts the target's PreOperation as a nested call, then
        /// restores the source as the active feature.
        /// </summary>
        private void SwitchToFeature(IConnectFeature from, IConnectFeature to, FeatureInvokeEventArgs args)
        {
            // Hides the browser before the target's PreOperation when the target asks for that.
            if (to.HideBrowserDuringStartPreOperation && BrowserManager.Instance.IsVisible)
            {
                BrowserManager.Instance.CloseOrHideBrowserDialog();
            }

            // Stops the total timer first, so the redirect metric reports the source's duration up
            // to the switch.
            StopTotalTimerAndUpdatePerformanceData();

            ConfigManager.Feature.ActiveFeatureMetaData.SwitchedTo = args?.SwitchInfo;
            // Sent with no browse result, and the active feature is kept so that it can be saved
            // and restored below.
            SendActiveFeatureMetrics(FeatureStatus.RedirectToFeature, null, false);

            // The nested call may set the active feature to the target or clear it to null, so it
            // is put back afterwards. PerformanceData and the timers, however, stay as the
            // target's run left them.
            FeatureData activeFeature = ConfigManager.Feature.ActiveFeature;
            var e = new FeatureInvokeEventArgs(FeatureStep.PreOperation, to.IsEnabled.ToFeatureStatus(), args?.Parameters)
            {
                SwitchedFromInfo = (FeatureData)from?.Info
            };
            FeatureInvokedHandler(to, e);
            ConfigManager.Feature.ActiveFeature = activeFeature;
        }

        private void StopTotalTimerAndUpdatePerformanceData()
        {
            if (PerformanceData != null && TotalTimer != null)
            {
                TotalTimer.Stop();
                PerformanceData.TotalDuration = TotalTimer.Elapsed;
            }
        }

        /// <summary>
        /// Gets the browse result from the feature's product selection; a null sender or selection
        /// gives a null result.
        /// </summary>
        private void SendActiveFeatureMetrics(IConnectFeature sender, FeatureInvokeEventArgs args, bool clearActiveFeatureValue)
        {
            BrowseResult result = sender?.GetProductSelection<ProductSelectionBase>()?.BrowseResult;
            SendActiveFeatureMetrics(args.Status, result, clearActiveFeatureValue);
        }

        /// <summary>
        /// Builds the metric from the status and browse result. Without PerformanceData, Duration
        /// keeps the factory value and each step duration is zero.
        /// </summary>
        private void SendActiveFeatureMetrics(FeatureStatus status, BrowseResult result, bool clearActiveFeatureValue)
        {
            FunctionEndStatus functionStatus = status.ToFunctionEndStatus(result);
            NewFeatureMetricArgs args = NewFeatureMetricArgsFactory.CreateBase(result, true);
            args.Result = functionStatus;
            args.Duration = PerformanceData?.TotalDuration ?? args.Duration;
            args.PreStepDuration = PerformanceData?.PreStepDuration ?? TimeSpan.Zero;
            args.MainStepDuration = PerformanceData?.MainStepDuration ?? TimeSpan.Zero;
            args.PostStepDuration = PerformanceData?.PostStepDuration ?? TimeSpan.Zero;

            TelemetryHandler.TrySendFeatureMetric(args);

            // Cleared only after sending, so the metric is built while the feature is still marked
            // active.
            if (clearActiveFeatureValue)
            {
                ConfigManager.Feature.ActiveFeature = null;
            }
        }

        private void StartListeningOnFeatureCreatedEvents()
        {
            ConnectFeatureBase.OnFeatureCreated += FeatureCreatedHandler;
        }

        /// <summary>
        /// Subscribes to a newly created feature and registers its instance.
        /// </summary>
        private void FeatureCreatedHandler(IConnectFeature sender)
        {
            if (sender != null)
            {
                sender.OnFeatureInvoked += FeatureInvokedHandler;

                if (FeatureDictionary.TryGetValue(sender.Info.Key, out Feature feature))
                {
                    feature.Instance = sender;
                }
                else
                {
                    FeatureDictionary.Add(sender.Info.Key, new Feature
                    {
                        Type = sender.GetType(),
                        Instance = sender
                    });
                }
            }
        }

        /// <summary>
        /// Runs the update check only when every condition holds. It returns args unchanged, or
        /// replaced with status Unknown after a successful download. Exceptions from the updater
        /// are logged here and not passed on.
        /// </summary>
        private FeatureInvokeEventArgs PerformPluginUpdatePromptIfNeeded(FeatureInvokeEventArgs args)
        {
            if (!PluginUpdaterFeatureExecuted && PluginUpdaterFeature.IsEnabled && UpdateCheckerBase.UpdateCheckPerformed && !UpdateCheckerBase.UpdateDownloadAttempted && PluginUpdater != null && !ConfigManager.Registry.ForceOffline)
            {
                // NoPrompt skips the schedule check and goes straight to the update. Never stops
                // here. Weekly and Monthly move the limit back; any other choice leaves the limit
                // at now.
                if (ConfigManager.General.UpdateChoice != UpdateChoiceEnum.NoPrompt)
                {
                    if (ConfigManager.General.UpdateChoice == UpdateChoiceEnum.Never)
                    {
                        ErrorUtils.LogMessage("The user has selected not to check for updates");
                        return args;
                    }

                    DateTime dateLimit = DateTime.Now;

                    if (ConfigManager.General.UpdateChoice == UpdateChoiceEnum.Weekly)
                    {
                        dateLimit = dateLimit.AddDays(-7);
                    }
                    else if (ConfigManager.General.UpdateChoice == UpdateChoiceEnum.Monthly)
                    {
                        dateLimit = dateLimit.AddMonths(-1);
                    }

                    // Skips the update if the last update is newer than the limit. For example,
                    // with Weekly, an update 3 days ago is after now minus 7 days and is skipped,
                    // while one 10 days ago proceeds.
                    if (DateTime.Compare(ConfigManager.General.LastUpdateDate, dateLimit) > 0)
                    {
                        ErrorUtils.LogMessage("The user has selected not to check for updates");
                        return args;
                    }
                }

                // The flag and the date are set before the attempt, so a failed download still
                // counts as run and restarts the schedule.
                PluginUpdaterFeatureExecuted = true;

                ErrorUtils.LogMessage("BelviLix Connect's PluginUpdater module now checks available updates from BelviLix Portal API.");

                ConfigManager.General.SetLastUpdateDate(DateTime.Now);

                try
                {
                    // Every path inside sets feature.Status: Success, the cancel result,
                    // NoResultsFound or Exception.
                    using (ControllerFeatureHandler feature = new ControllerFeatureHandler(PluginUpdaterFeature, true))
                    {
                        try
                        {
                            if (UpdateCheckerBase.UpdateAvailable)
                            {
                                // A return value of 1 is handled as success. Any other value goes
                                // to the cancel and failure handling below.
                                if (PluginUpdater.DownloadUpdate() == 1)
                                {
                                    args = new FeatureInvokeEventArgs(args.Step, FeatureStatus.Unknown, args.Parameters);
                                    feature.Status = FunctionEndStatus.Success;
                                }
                                else
                                {
                                    // The boolean result is ignored; the out status is set in
                                    // every case.
                                    TryHandleAndReportUpdaterCancelRelatedConcerns(out FunctionEndStatus status);
                                    feature.Status = status;
                                }
                            }
                            else
                            {
                                feature.Status = FunctionEndStatus.NoResultsFound;
                            }
                        }
                        catch (Exception)
                        {
                            feature.Status = FunctionEndStatus.Exception;
                            throw;
                        }
                    }
                }
                catch (MCConnectException cdEx)
                {
                    ErrorUtils.LogError(cdEx, showMessageBox: false);
                }
                catch (Exception e)
                {
                    ErrorUtils.LogError($"PluginUpdater threw an unexpected exception. {e.Message}", e, ConnectErrorLevel.Error, ConnectErrorCode.UpdaterFailed);
                }
            }

            return args;
        }

        /// <summary>
        /// Turns an unexpected error from the handling below into a logged error with status Cancel
        /// and a false result.
        /// </summary>
        private bool TryHandleAndReportUpdaterCancelRelatedConcerns(out FunctionEndStatus status)
        {
            try
            {
                HandleAndReportUpdaterCancelRelatedConcerns(out status);
                return true;
            }
            catch (Exception ex)
            {
                ErrorUtils.LogError("HandleAndReportUpdaterCancelRelatedConcerns failed unexpectedly!", ex, ConnectErrorLevel.Error, ConnectErrorCode.Checker_ErrorWhileCancelling);
                status = FunctionEndStatus.Cancel;
                return false;
            }
        }

        /// <summary>
        /// Checks cases in order: a successful download with the install postponed gives Success; a
        /// download that ended in an exception is a user cancel or a failure; a started download
        /// gives a cancel warning; anything else means it was cancelled before starting.
        /// </summary>
        private void HandleAndReportUpdaterCancelRelatedConcerns(out FunctionEndStatus status)
        {
            status = FunctionEndStatus.Cancel;

            // Installation postponed to later time as download was successful.
            if (PluginUpdater.HasLastDownloadPacketResult && PluginUpdater.Success)
            {
                ErrorUtils.LogMessage("Update download was successful, but the installation itself is postponed to later time.");
                status = FunctionEndStatus.Success;
                return;
            }

            MCConnectException ex;

            // Download begun but exited with exception.
            if (PluginUpdater.HasLastDownloadPacketResult && PluginUpdater.DidLastDownloadEndInException)
            {
                // A DownloadedPercentage of 0.5 becomes "50%".
                string percentage = $"{PluginUpdater.DownloadedPercentage * 100}%";

                // If caused by user cancellation
                if (PluginUpdater.WasDownloadCancelled)
                {
                    ex = new MCConnectException(
                        ConnectErrorCode.PluginUpdaterCancelledDownload,
                        $"Updater cancelled at {percentage}.",
                        $"PluginUpdater was cancelled when the download was at {percentage} after {PluginUpdater.DownloadDuration.ToString("g")} from start.",
                        ConnectErrorLevel.Warning,
                        PluginUpdater.LastDownloadException);
                }
                // If caused by Exception
                else
                {
                    // A real failure gives status Exception and an Error level.
                    status = FunctionEndStatus.Exception;

                    string additionalInfo =
                        "Additional information: downloaded=" + percentage +
                         ", duration=" + PluginUpdater.DownloadDuration.ToString("g");

                    // For web errors, adds the transport status and the HTTP code, for example
                    // "status=ProtocolError, error=HTTP404".
                    if (PluginUpdater.LastDownloadException is WebException webEx)
                    {
                        additionalInfo += $", status={webEx.Status}";

                        if (webEx.Response is HttpWebResponse webResponse)
                        {
                            additionalInfo += $", error=HTTP{(int)webResponse.StatusCode}";
                        }
                    }

                    ex = new MCConnectException(
                        ConnectErrorCode.UpdaterFailed,
                        $"Updater failed at {percentage}.",
                        $"PluginUpdater was cancelled. {additionalInfo}",
                        ConnectErrorLevel.Error,
                        PluginUpdater.LastDownloadException);
                }

                // Only this branch shows a message box; the cancel cases below log without one.
                ErrorUtils.LogError(ex, showMessageBox: true);

                return;
            }

            // Download attempted, and we know the download state. The check was cancelled.
            if (PluginUpdater.HasLastDownloadPacketResult && PluginUpdater.DidDownloadStart)
            {
                string percentage = $"{PluginUpdater.DownloadedPercentage * 100}%";

                ex = new MCConnectException(
                        ConnectErrorCode.PluginUpdaterCancelledDownload,
                        $"Updater cancelled at {percentage}.",
                        $"PluginUpdater was cancelled when the download was at {percentage} after {PluginUpdater.DownloadDuration.ToString("g")} from start.",
                        ConnectErrorLevel.Warning);
            }
            else
            {
                ex = new MCConnectException(
                        ConnectErrorCode.PluginUpdaterCancelledDownload,
                        "Updater cancelled.",
                        "PluginUpdater was cancelled before download was started.",
                        ConnectErrorLevel.Warning);
            }

            ErrorUtils.LogError(ex, showMessageBox: false);
        }

        /// <summary>
        /// Gets the "Dalnenex PluginUpdater" feature from the feature configuration. Provides fallback if not found.
        /// </summary>
        private static FeatureData PluginUpdaterFeature
        {
            // Looked up in configuration on each access; the static record below is used when the
            // lookup returns null.
            get
            {
                return ConfigManager.Feature.GetFeature<ConnectFeatureInfo>("DalneNexPluginUpdater") ?? pluginUpdaterFeatureFallback;
            }
        }

        /// <summary>
        /// Built once per type; it is returned as the same object each time the lookup fails.
        /// </summary>
        private static FeatureData pluginUpdaterFeatureFallback = new FeatureData
        {
            Key = "DalneNexPluginUpdater",
            HelpKey = "DalneNexPluginUpdaterHelp",
            IsEnabled = true,
            IsVisible = false,
            IsEnabledByDefault = true,
            HasPlainEndpoint = false,
            ManufacturerName = "DalneNex",
            ModuleKey = "DalneNex",
            UseToken = true,
            Mode = FeatureMode.Request
        };
    }
}
