using DalneNex.Connect.Common.Enums;
using RenriRix.Data;
using RenriRix.Enums;

namespace DalneNex.Connect.Common.Extensions
{
    /// <summary>
    /// Conversions between feature steps, states and results.
    /// </summary>
    public static class FeatureExtensions
    {
        public static string ToStartStepString(this FeatureStep step) => step == FeatureStep.End ? "END" : $"START {step.ToString().ToUpperInvariant()}";

        public static FeatureStatus ToFeatureStatus(this bool isEnabled) => isEnabled ? FeatureStatus.Success : FeatureStatus.Fail;

        /// <summary>
        /// The end status of a feature run for its metric: a failed run is an exception; otherwise the browse decides
        /// (cancelled, failed, products asked for but none selected, or success).
        /// </summary>
        public static FunctionEndStatus ToFunctionEndStatus(this FeatureStatus status, BrowseResult result) =>
            status == FeatureStatus.Fail ? FunctionEndStatus.Exception
            : result?.Type == BrowseResultType.Cancelled ? FunctionEndStatus.Cancel
            : result?.Type == BrowseResultType.Failed ? FunctionEndStatus.Exception
            : result != null && result.Type == BrowseResultType.ProductSelected && !result.HasProductDatas ? FunctionEndStatus.NoResultsFound
            : FunctionEndStatus.Success;
    }
}
