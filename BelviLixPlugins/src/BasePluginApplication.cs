using System;
using BelviLix.Plugins.Common;
using BelviLix.Plugins.Models.CustomerData;
using BelviLix.Plugins.Statistics;
using Action = BelviLix.Plugins.Statistics.Action;

namespace BelviLix.Plugins
{
    /// <summary>
    /// Base of the BelviLix plug-in applications: the plug-in's name and customer data, the host's platform settings,
    /// usage statistics and the telemetry server they go to.
    /// </summary>
    public abstract class BasePluginApplication
    {
        protected BasePluginApplication(string pluginName)
        {
            PluginName = pluginName;
            CustomerData = new CustomerSpecificData { MessageBoxCaption = pluginName };
        }

        public string PluginName { get; }

        public CustomerSpecificData CustomerData { get; set; }

        public PlatformSettings PlatformSettings { get; set; }

        public TelemetryServer TelemetryServerInUse { get; private set; } = TelemetryServer.None;

        /// <summary>
        /// Chooses the telemetry server (a TelemetryServer value) the statistics of this plug-in go to.
        /// </summary>
        protected void InitializeTelemetry(int telemetryServer)
        {
            TelemetryServerInUse = Enum.IsDefined(typeof(TelemetryServer), telemetryServer) ? (TelemetryServer)telemetryServer : TelemetryServer.None;
        }

        /// <summary>
        /// Records that a product was used by the plug-in.
        /// </summary>
        protected static void AddStatistics(BasePluginApplication application, Action action, string productCode, string variantCode, string productClass, string customClass)
        {
            StatisticsLog.Records.Add(new StatisticsRecord
            {
                Time = DateTime.Now,
                PluginName = application.PluginName,
                Action = action,
                ProductCode = productCode,
                VariantCode = variantCode,
                ProductClass = productClass,
                CustomClass = customClass
            });
        }
    }
}
