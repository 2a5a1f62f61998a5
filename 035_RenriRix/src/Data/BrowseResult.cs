using System.Linq;
using RenriRix.Data.Cloud;
using RenriRix.Enums;
using RenriRix.Extensions;

namespace RenriRix.Data
{
    /// <summary>
    /// What a browse in the product page gave: the selected products, a switch to another feature or a custom answer.
    /// </summary>
    public class BrowseResult
    {
        public BrowseResultType Type { get; set; }

        /// <summary> The page call that ended the browse. </summary>
        public FunctionCall Function { get; set; }

        public ProductDataSet ProductDataSet { get; set; }
        public OperationSwitchInfo SwitchInfo { get; set; }
        public object CustomResponse { get; set; }

        /// <summary> The products go to the drawing through the multi-insert view after the browse. </summary>
        public bool IsMultiInsert { get; set; }

        /// <summary> The products were inserted while the page stayed open (continuous insert). </summary>
        public bool InsertDuringBrowsing { get; set; }

        public bool HasProductDatas => ProductDataSet != null && ProductDataSet.HasProductDatas();

        public bool HasCustomResponse => CustomResponse != null;

        /// <summary> True when there are products and every one of them was inserted. </summary>
        public bool IsCompleteSuccess() =>
            HasProductDatas && ProductDataSet.ProductDataList.All(pd => pd != null && pd.InsertState.IsSuccessful());
    }
}
