/*
 * Telemetry items leave the controller as TelemetryRequestData raised on one private handler
 * object, which MetricsHandler exposes so a client can subscribe. TrySendErrorMetric and
 * SendFeatureMetric build the item and pass it to TrySend, which raises the event synchronously.
 * An exception from a subscriber is logged as a warning and becomes false. SendFeatureMetric alone
 * turns that false into an exception, and TrySendFeatureMetric wraps it to log and return false.
 */
using System;
using System.Collections.Generic;
using RenriRix.Enums;
using RenriRix.Interfaces;

namespace RenriRix.Handlers
{
    /// <summary>
    /// Collects the controller's telemetry items and hands each to the registered telemetry client through
    /// MetricsHandler. Sending never throws into the caller.
    /// </summary>
    public static class TelemetryHandler
    {
        private class Handler : ITelemetryHandler
        {
            public event Action<TelemetryRequestData> TelemetryRequest;

            public void Raise(TelemetryRequestData data) => TelemetryRequest?.Invoke(data);
        }

        private static readonly Handler handler = new Handler();

        public static ITelemetryHandler MetricsHandler => handler;

        public static string ClientId => ConfigManager.Telemetry.ClientId;
        public static string ClientSecret => ConfigManager.Telemetry.ClientSecret;

        public static bool TrySendErrorMetric(ErrorLevel level, string errorCode, string displayMessage, string logMessage, DateTime time,
            bool displayedToUser, bool isWebError)
        {
            // Only levels at or above WARNING in the enum's order are sent; lower ones return
            // false without raising anything.
            if (level < ErrorLevel.WARNING)
                return false;
            return TrySend("Error", new Dictionary<string, object>
            {
                ["Level"] = level.ToString(),
                ["ErrorCode"] = errorCode,
                ["DisplayMessage"] = displayMessage,
                ["LogMessage"] = logMessage,
                ["TimestampUtc"] = time,
                ["DisplayedToUser"] = displayedToUser,
                ["IsWebError"] = isWebError,
            });
        }

        /// <summary> Sends the metric of a feature run (only for a feature that is active). </summary>
        public static void SendFeatureMetric(Data.Metrics.NewFeatureMetricArgs args)
        {
            if (args == null || ConfigManager.Feature.ActiveFeature == null)
                return;
            // Keys left null by the caller take the active feature's values; keys already set,
            // even to another feature, are kept.
            args.FeatureKey ??= ConfigManager.Feature.ActiveFeature.Key;
            args.ModuleKey ??= ConfigManager.Feature.ActiveFeature.ModuleKey;
            if (!TrySend("Feature", args))
                throw new InvalidOperationException("The feature metric could not be sent.");
        }

        public static bool TrySendFeatureMetric(Data.Metrics.NewFeatureMetricArgs args)
        {
            try
            {
                SendFeatureMetric(args);
                return true;
            }
            catch (Exception ex)
            {
                ErrorHandler.LogError($"Sending the feature metric failed: {ex.Message}", ErrorLevel.WARNING);
                return false;
            }
        }

        public static bool TrySend(string id, object metric)
        {
            try
            {
                // With no subscriber Raise does nothing and this still returns true, so true means
                // no subscriber threw, not that a client received the item.
                handler.Raise(new TelemetryRequestData { Id = id, Metric = metric });
                return true;
            }
            catch (Exception ex)
            {
                ErrorHandler.LogError($"Sending telemetry '{id}' failed: {ex.Message}", ErrorLevel.WARNING);
                return false;
            }
        }
    }
}
