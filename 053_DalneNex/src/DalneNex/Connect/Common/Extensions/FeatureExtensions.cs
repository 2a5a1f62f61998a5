using DalneNex.Connect.Common.Enums;

namespace DalneNex.Connect.Common.Extensions
{
    /// <summary>
    /// Conversions between feature steps, states and results.
    /// </summary>
    public static class FeatureExtensions
    {
        public static string ToStartStepString(this FeatureStep step) => step == FeatureStep.End ? "END" : $"START {step.ToString().ToUpperInvariant()}";

        public static FeatureStatus ToFeatureStatus(this bool isEnabled) => isEnabled ? FeatureStatus.Success : FeatureStatus.Fail;
    }
}
