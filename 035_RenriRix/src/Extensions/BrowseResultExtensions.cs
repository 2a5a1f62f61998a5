using RenriRix.Data;
using RenriRix.Enums;

namespace RenriRix.Extensions
{
    public static class BrowseResultExtensions
    {
        /// <summary> A browse that ended with data (products, a switch or a custom answer) succeeded; otherwise it was cancelled. </summary>
        public static FunctionEndStatus GetFunctionEndStatus(this BrowseResult result) =>
            result == null ? FunctionEndStatus.Exception
            : result.HasProductDatas || result.SwitchInfo != null || result.HasCustomResponse ? FunctionEndStatus.Success
            : FunctionEndStatus.Cancel;

        /// <summary> A feature metric is sent for a browse that selected products. </summary>
        public static bool ShouldSendFeatureTelemetry(this BrowseResult result) => result != null && result.HasProductDatas;
    }
}
