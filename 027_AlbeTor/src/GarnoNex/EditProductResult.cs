namespace AlbeTor.GarnoNex
{
    /// <summary>
    /// Outcome of GarnoNexHandler.EditProduct.
    /// </summary>
    public enum EditProductResult
    {
        ProcessNotStarted,
        ProcessEditFailed,
        ProductNotSaved,
        ProductSaved
    }
}
