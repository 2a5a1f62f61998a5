/*
 * Defines a fixed catalogue of FeatureData records and, per instance, scopes which of them is the
 * active feature in ConfigManager.Feature. The constructor saves the currently active feature and
 * its metadata, makes the given feature active, marks the new metadata with the feature it
 * switched from, and starts a timer. Dispose stops the timer, optionally sends a telemetry metric
 * built from the active metadata's browse result, then puts the saved feature and metadata back.
 * Instances wrap a unit of work in a using block, and nested handlers restore correctly only if
 * disposed in reverse order of creation.
 */
using RenriRix.Data;
using RenriRix.Enums;
using RenriRix.Extensions;
using RenriRix.Handlers;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace RenriRix.Handlers
{
    public class ControllerFeatureHandler : IDisposable
    {
        /// <summary>
        /// nameof yields "RenriRix", so feature keys read e.g. "RenriRixSearch", while help keys
        /// use the "DalneNex" prefix, e.g. "DalneNexSearchHelp".
        /// </summary>
        const string ControllerModuleKey = nameof(RenriRix);
        const string DalneNexModuleKey = "DalneNex";

        static string ControllerFeaturePrefix => ControllerModuleKey;
        static string DalneNexFeaturePrefix => DalneNexModuleKey;

        const string IxvaNoName = "BelviLix Group";

        FeatureData PreviousFeature { get; }
        FeatureMetaData PreviousFeatureMeta { get; }

        /// <summary>
        /// True only once Status has been assigned through its setter. The constructor writes the
        /// field directly, so the default end status does not count as set.
        /// </summary>
        bool valueSet = false;
        FunctionEndStatus _Status = default;
        
        bool SendMetricsOnDisposal { get; }
        DateTime Timestamp { get; set; }
        Stopwatch Timer { get; }

        public FunctionEndStatus Status 
        {
            get => _Status;
            set
            {
                valueSet = true;
                _Status = value;
            }
        }

        /// <summary>
        /// Mode and module key depend on ConfigManager.Runtime.IsConnect as read when the class's
        /// static members are first initialised, not on later changes.
        /// </summary>
        internal static FeatureData Initialization { get; } = new FeatureData()
        {
            Key = "Initialization",
            ManufacturerName = IxvaNoName,
            ModuleKey = ConfigManager.Runtime.IsConnect ? DalneNexModuleKey : ControllerModuleKey,
            Mode = ConfigManager.Runtime.IsConnect ? FeatureMode.Connect : FeatureMode.Controller
        };

        internal static FeatureData ControllerAboutFeature { get; } = new FeatureData()
        {
            Key = ControllerFeaturePrefix + "About",
            HelpKey = DalneNexFeaturePrefix + "AboutHelp",
            IsEnabled = true,
            IsVisible = true,
            IsEnabledByDefault = true,
            HasPlainEndpoint = false,
            ManufacturerName = IxvaNoName,
            ModuleKey = ControllerModuleKey,
            UseToken = true,
            Mode = FeatureMode.Controller,
            IsPureControllerOnly = false
        };

        internal static FeatureData ControllerHelpFeature { get; } = new FeatureData()
        {
            Key = ControllerFeaturePrefix + "Help",
            HelpKey = DalneNexFeaturePrefix + "HelpHelp",
            IsEnabled = true,
            IsVisible = true,
            IsEnabledByDefault = true,
            HasPlainEndpoint = false,
            ManufacturerName = IxvaNoName,
            ModuleKey = ControllerModuleKey,
            UseToken = true,
            Mode = FeatureMode.Controller,
            IsPureControllerOnly = false
        };

        /// <summary>
        /// Features flagged IsPureControllerOnly are left out of ControllerFeatures when running in
        /// Connect mode.
        /// </summary>
        internal static FeatureData PureControllerSearchFeature { get; } = new FeatureData()
        {
            Key = ControllerFeaturePrefix + "Search",
            HelpKey = DalneNexFeaturePrefix + "SearchHelp",
            IsEnabled = true,
            IsVisible = true,
            IsEnabledByDefault = true,
            HasPlainEndpoint = false,
            ManufacturerName = IxvaNoName,
            ModuleKey = DalneNexModuleKey,
            UseToken = true,
            Mode = FeatureMode.Controller,
            IsPureControllerOnly = true
        };

        internal static FeatureData PureControllerPropertiesFeature { get; } = new FeatureData()
        {
            Key = ControllerFeaturePrefix + "ShowProperties",
            HelpKey = DalneNexFeaturePrefix + "ShowPropertiesHelp",
            IsEnabled = true,
            IsVisible = true,
            IsEnabledByDefault = true,
            HasPlainEndpoint = false,
            ManufacturerName = IxvaNoName,
            ModuleKey = DalneNexModuleKey,
            UseToken = true,
            Mode = FeatureMode.Controller,
            IsPureControllerOnly = true
        };

        internal static FeatureData ControllerSettingsFeature { get; } = new FeatureData()
        {
            Key = ControllerFeaturePrefix + "Settings",
            HelpKey = DalneNexFeaturePrefix + "SettingsHelp",
            IsEnabled = true,
            IsVisible = true,
            IsEnabledByDefault = true,
            HasPlainEndpoint = false,
            ManufacturerName = IxvaNoName,
            ModuleKey = DalneNexModuleKey,
            UseToken = true,
            Mode = FeatureMode.Controller,
            IsPureControllerOnly = false
        };

        internal static FeatureData PureControllerCustomBrowseFeature { get; } = new FeatureData()
        {
            Key = ControllerFeaturePrefix + "CustomBrowse",
            HelpKey = DalneNexFeaturePrefix + "Help",
            IsEnabled = true,
            IsVisible = true,
            IsEnabledByDefault = true,
            HasPlainEndpoint = false,
            ManufacturerName = IxvaNoName,
            ModuleKey = DalneNexModuleKey,
            UseToken = true,
            Mode = FeatureMode.Controller,
            IsPureControllerOnly = true
        };

        internal static FeatureData PureControllerFluidPropertiesFeature { get; } = new FeatureData()
        {
            Key = ControllerFeaturePrefix + "FluidProperties",
            HelpKey = DalneNexFeaturePrefix + "FluidPropertiesHelp",
            IsEnabled = true,
            IsVisible = true,
            IsEnabledByDefault = true,
            HasPlainEndpoint = false,
            ManufacturerName = IxvaNoName,
            ModuleKey = DalneNexModuleKey,
            UseToken = true,
            Mode = FeatureMode.Controller,
            IsPureControllerOnly = true
        };

        /// <summary>
        /// Built on first access and cached, so IsConnect is evaluated only once, and later changes
        /// to it do not alter the list.
        /// </summary>
        public static List<FeatureData> ControllerFeatures
        {
            get
            {
                if (_ControllerFeatures == null)
                {
                    _ControllerFeatures = new List<FeatureData>();

                    // Collects every static FeatureData property, public or not, including
                    // Initialization. The order is whatever reflection returns, which .NET does
                    // not guarantee.
                    var fds = typeof(ControllerFeatureHandler).GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                        .Where(p => p.PropertyType == typeof(FeatureData));

                    foreach (var fd in fds)
                    {
                        var feature = fd.GetValue(null) as FeatureData;
                        if (IsValidFeatureData(feature))
                        {
                            if (ConfigManager.Runtime.IsConnect && feature != null && feature.IsPureControllerOnly)
                                continue;

                            _ControllerFeatures.Add(feature);
                        }
                    }
                }

                return _ControllerFeatures;
            }
        }
        private static List<FeatureData> _ControllerFeatures;

        private static bool IsValidFeatureData(FeatureData feature) => 
            feature != null && !String.IsNullOrEmpty(feature.Key);


        /// <summary>
        /// Passing false for sendMetricsOnDisposal suppresses telemetry. defaultEndStatus is
        /// reported only if Status is never set and no browse result exists.
        /// </summary>
        public ControllerFeatureHandler(FeatureData feature, bool sendMetricsOnDisposal = true, FunctionEndStatus defaultEndStatus = FunctionEndStatus.Success)
        {
            PreviousFeature = ConfigManager.Feature.ActiveFeature;
            PreviousFeatureMeta = ConfigManager.Feature.ActiveFeatureMetaData;
            ConfigManager.Feature.ActiveFeature = feature;

            // Read after the new feature was assigned. The switch is recorded only when both this
            // metadata and a previous feature exist, so with no previous feature SwitchedFrom
            // stays unset.
            var nfMeta = ConfigManager.Feature.ActiveFeatureMetaData;
            if (nfMeta != null && PreviousFeature != null)
            {
                nfMeta.SwitchedFrom = new Data.Cloud.OperationSwitchInfo()
                {
                    FeatureKey = PreviousFeature.Key,
                    ModuleKey = PreviousFeature.ModuleKey
                };
            }

            SendMetricsOnDisposal = sendMetricsOnDisposal;

            _Status = defaultEndStatus;

            // UTC wall-clock start for the metric. The Stopwatch supplies the duration, so clock
            // changes do not affect it.
            Timestamp = DateTime.UtcNow;
            Timer = Stopwatch.StartNew();

            // Logged through LogError at INFO level, like the matching ENDED line in Dispose.
            ErrorHandler.LogError($"SUB FEATURE: {ConfigManager.Feature.ActiveFeature.Key} STARTED", ErrorLevel.INFO);
        }

        public void Dispose()
        {
            // Stopped first so the measured duration excludes logging and metric sending.
            Timer.Stop();

            ErrorHandler.LogError($"SUB FEATURE: {ConfigManager.Feature.ActiveFeature.Key} ENDED", ErrorLevel.INFO);

            // Metrics are sent before restoring the previous feature, because SendMetrics reads
            // the browse result from the metadata that is still active here.
            if (SendMetricsOnDisposal) 
                TrySendMetrics();

            // Restoring both values undoes the constructor's switch; without Dispose, the handled
            // feature stays active.
            ConfigManager.Feature.ActiveFeature = PreviousFeature;
            ConfigManager.Feature.ActiveFeatureMetaData = PreviousFeatureMeta;
        }

        /// <summary>
        /// Any exception from sending is logged and swallowed, so Dispose always goes on to restore
        /// the previous feature.
        /// </summary>
        bool TrySendMetrics()
        {
            try
            {
                SendMetrics();
                return true;
            }
            catch (Exception ex)
            {
                ErrorHandler.LogError(ex);
                return false;
            }
        }

        void SendMetrics()
        {
            // With no metadata or no browse result, br is null and no product lists are sent.
            var br = ConfigManager.Feature.ActiveFeatureMetaData?.BrowseResult;
            var d = Timer.Elapsed;

            /// Copy of <see cref="BrowseResultExtensions.ShouldSendFeatureTelemetry"/>
            var dataExists = br != null && br.HasProductDatas;

            // Reports the whole run as a single main step, so MainStepDuration equals Duration and
            // the other steps are zero. The result is the explicitly set Status if there is one,
            // otherwise the browse result's own end status, otherwise the constructor default. For
            // example, a handler whose code never sets Status but whose metadata holds a browse
            // result reports br.GetFunctionEndStatus(). The five product lists hold one element
            // per product data, in the same order, and are null when no product data exists.
            TelemetryHandler.TrySendFeatureMetric(new Data.Metrics.NewFeatureMetricArgs()
            {
                StartTimestamp = Timestamp,
                Duration = d,
                PreStepDuration = TimeSpan.Zero,
                MainStepDuration = d,
                PostStepDuration = TimeSpan.Zero,
                ConversionDuration = TimeSpan.Zero,
                Result = valueSet ? Status : br != null ? br.GetFunctionEndStatus() : Status,
                ProductRefs = dataExists ? br.ProductDataSet.ProductDataList.ConvertAll(pd => pd.ProductReference) : null,
                ProductCodes = dataExists ? br.ProductDataSet.ProductDataList.ConvertAll(pd => pd.ProductCode) : null,
                ProductIds = dataExists ? br.ProductDataSet.ProductDataList.ConvertAll(pd => pd.ProductID) : null,
                VariantIds = dataExists ? br.ProductDataSet.ProductDataList.ConvertAll(pd => pd.VariantID) : null,
                FormatsUsed = dataExists ? br.ProductDataSet.ProductDataList.ConvertAll(pd => pd.GetContentType()) : null
            });
        }
    }
}
