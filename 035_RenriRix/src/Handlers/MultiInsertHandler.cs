using System;
using RenriRix.Data;
using RenriRix.Enums;
using RenriRix.Events;
using RenriRix.Extensions;

namespace RenriRix.Handlers
{
    /// <summary>
    /// Inserts the products of a multi-insert browse one by one: each product's files are downloaded and finalized,
    /// then the host is asked to insert it (<see cref="InsertRequested"/>).
    /// </summary>
    public class MultiInsertHandler
    {
        private static readonly Lazy<MultiInsertHandler> instance = new Lazy<MultiInsertHandler>(() => new MultiInsertHandler());

        public static MultiInsertHandler Instance => instance.Value;

        public event EventHandler<InsertRequestedEventArgs> InsertRequested;

        /// <summary> Token for the downloads (none: the connection's own authentication is used). </summary>
        public Interfaces.ITokenProvider TokenProvider { get; set; }

        /// <summary>
        /// Downloads and inserts every product not yet done. A product that fails is marked and the rest go on.
        /// </summary>
        /// <returns>True when every product was inserted</returns>
        public bool HandleMultiInsertInsert(DalneNexConnectionInfo info, BrowseResult browseResult)
        {
            if (browseResult?.ProductDataSet == null || !browseResult.HasProductDatas)
                return false;

            foreach (var productData in browseResult.ProductDataSet.ProductDataList)
            {
                if (productData == null || productData.InsertState.IsCompleted())
                    continue;
                try
                {
                    productData.InsertState = InsertState.Downloading;
                    ProductDataHandler.HandleProductDataStreams(productData, info, TokenProvider);
                    productData.InsertState = InsertState.Finalized;
                }
                catch (Exception ex)
                {
                    ErrorHandler.LogError(ex);
                    productData.MarkAsFailed(ex.Message);
                    continue;
                }
                InsertRequested?.Invoke(this, new InsertRequestedEventArgs(productData));
            }

            return browseResult.IsCompleteSuccess();
        }
    }
}
