using System;
using System.Collections.Generic;

namespace BelviLix.Plugins.Statistics
{
    /// <summary>
    /// What a user did with a product, as recorded in the plug-in statistics.
    /// </summary>
    public enum Action
    {
        Insert,
        Update,
        View,
        Delete
    }

    /// <summary>
    /// Where a plug-in's usage statistics are sent.
    /// </summary>
    public enum TelemetryServer
    {
        None = 0,
        GoogleAnalytics = 1
    }

    /// <summary>
    /// One statistics record: a product used by a plug-in.
    /// </summary>
    public class StatisticsRecord
    {
        public DateTime Time { get; set; }
        public string PluginName { get; set; }
        public Action Action { get; set; }
        public string ProductCode { get; set; }
        public string VariantCode { get; set; }
        public string ProductClass { get; set; }
        public string CustomClass { get; set; }

        public override string ToString() => $"{PluginName} {Action} {ProductCode} {VariantCode} {ProductClass} {CustomClass}".TrimEnd();
    }

    /// <summary>
    /// The statistics of this session, kept for the telemetry server the plug-in chose. No telemetry service is
    /// reached from here: the records stay in the session.
    /// </summary>
    public static class StatisticsLog
    {
        public static List<StatisticsRecord> Records { get; } = new List<StatisticsRecord>();
    }
}
