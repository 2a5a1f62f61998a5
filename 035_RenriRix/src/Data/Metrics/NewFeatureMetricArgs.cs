using System;
using System.Collections.Generic;
using RenriRix.Enums;

namespace RenriRix.Data.Metrics
{
    /// <summary>
    /// The metric of one run of a feature: which feature, when, how long each step took, how it ended and which products
    /// it used.
    /// </summary>
    public class NewFeatureMetricArgs
    {
        public string FeatureKey { get; set; }
        public string ModuleKey { get; set; }
        public FeatureMode Mode { get; set; }
        public DateTime StartTimestamp { get; set; }
        public TimeSpan Duration { get; set; }
        public TimeSpan PreStepDuration { get; set; }
        public TimeSpan MainStepDuration { get; set; }
        public TimeSpan PostStepDuration { get; set; }
        public TimeSpan ConversionDuration { get; set; }
        public FunctionEndStatus Result { get; set; }
        public List<string> ProductRefs { get; set; }
        public List<string> ProductCodes { get; set; }
        public List<string> ProductIds { get; set; }
        public List<string> VariantIds { get; set; }
        public List<ContentType> FormatsUsed { get; set; }
    }
}
