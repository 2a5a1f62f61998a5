using System;

namespace DalneNex.Connect.App.Data
{
    /// <summary>
    /// How long a feature run and each of its steps took.
    /// </summary>
    public class FeaturePerformanceData
    {
        public TimeSpan PreStepDuration { get; set; }
        public TimeSpan MainStepDuration { get; set; }
        public TimeSpan PostStepDuration { get; set; }
        public TimeSpan TotalDuration { get; set; }
    }
}
