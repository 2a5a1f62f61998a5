using System;
using RenriRix.Data;
using RenriRix.Data.Metrics;
using RenriRix.Enums;
using RenriRix.Extensions;

namespace RenriRix.Factories
{
    public static class NewFeatureMetricArgsFactory
    {
        /// <summary>
        /// The metric of the active feature with the products of the browse result; the result is the browse's end status,
        /// or Exception when the run did not succeed.
        /// </summary>
        public static NewFeatureMetricArgs CreateBase(BrowseResult result, bool isSucceeded)
        {
            var feature = ConfigManager.Feature.ActiveFeature;
            bool dataExists = result != null && result.HasProductDatas;
            var list = dataExists ? result.ProductDataSet.ProductDataList : null;
            return new NewFeatureMetricArgs
            {
                FeatureKey = feature?.Key,
                ModuleKey = feature?.ModuleKey,
                Mode = feature?.Mode ?? FeatureMode.Normal,
                StartTimestamp = DateTime.UtcNow,
                Result = isSucceeded ? result.GetFunctionEndStatus() : FunctionEndStatus.Exception,
                ProductRefs = list?.ConvertAll(pd => pd.ProductReference),
                ProductCodes = list?.ConvertAll(pd => pd.ProductCode),
                ProductIds = list?.ConvertAll(pd => pd.ProductID),
                VariantIds = list?.ConvertAll(pd => pd.VariantID),
                FormatsUsed = list?.ConvertAll(pd => pd.GetContentType())
            };
        }
    }
}
