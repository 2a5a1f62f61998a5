using System;
using RenriRix.Data;
using RenriRix.Enums;
using RenriRix.Extensions;
using RenriRix.Interfaces;

namespace RenriRix.Handlers
{
    /// <summary> The host's insert of one product while the product page stays open; true when it was inserted. </summary>
    public delegate bool InsertProductHandler(ProductData productData);

    /// <summary>
    /// Continuous insert: the page stays open and each product it sends is downloaded and inserted at once by the host's
    /// <see cref="InsertProductHandler"/>. The products of the session gather in one browse result.
    /// </summary>
    public static class InsertWithoutClosingHandler
    {
        /// <summary> Set by the host's command that browses with continuous insert. </summary>
        public static InsertProductHandler InsertProductHandler { get; set; }

        public static ITokenProvider TokenProvider { get; set; }

        public static InsertResult InsertProduct(DalneNexConnectionInfo info, ProductData data, BrowseResult previousResult, out BrowseResult insertedResult)
        {
            insertedResult = previousResult ?? new BrowseResult
            {
                Type = BrowseResultType.ProductSelected,
                Function = FunctionCall.InsertProduct,
                ProductDataSet = new ProductDataSet(),
                InsertDuringBrowsing = true
            };
            insertedResult.ProductDataSet.ProductDataList.Add(data);

            if (InsertProductHandler == null)
            {
                data.MarkAsFailed();
                return new InsertResult { Success = false, DeveloperMessage = "No host insert handler is set for continuous insert." };
            }

            try
            {
                // The cloud's metadata fills what the page left out, as on the closing path.
                ProductDataHandler.TryFillDataFields(new ProductDataSet { ProductDataList = { data } });
                data.InsertState = InsertState.Downloading;
                ProductDataHandler.HandleProductDataStreams(data, info, TokenProvider);
                data.InsertState = InsertState.Inserting;
                bool inserted = InsertProductHandler(data);
                data.InsertState = inserted ? InsertState.InsertedSuccessfully : InsertState.InsertFailed;
                return new InsertResult
                {
                    Success = inserted,
                    WasCancelledByUser = data.IsCancelled,
                    FriendlyMessage = inserted ? null : data.InsertStateUserMessage ?? ResourceHandler.GetTextResource(ResourceCode.ErrorInsertToDatasetFailed),
                    DeveloperMessage = inserted ? null : "The host did not insert " + data.ToShortProductInfoString()
                };
            }
            catch (Exception ex)
            {
                data.MarkAsFailed(ex.Message);
                return new InsertResult
                {
                    Success = false,
                    FriendlyMessage = (ex as Exceptions.MCCException)?.FriendlyMessage ?? ResourceHandler.GetTextResource(ResourceCode.ErrorInsertToDatasetFailed),
                    DeveloperMessage = ex.ToString()
                };
            }
        }
    }

    /// <summary>
    /// What the page is told of a continuous insert.
    /// </summary>
    public class InsertResult
    {
        public bool Success { get; set; }
        public bool WasCancelledByUser { get; set; }
        public string FriendlyMessage { get; set; }
        public string DeveloperMessage { get; set; }
    }
}
