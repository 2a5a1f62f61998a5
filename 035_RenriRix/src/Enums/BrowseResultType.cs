namespace RenriRix.Enums
{
    /// <summary>
    /// How a browse ended.
    /// </summary>
    public enum BrowseResultType
    {
        Cancelled,
        ProductSelected,
        Switched,
        CustomResponse,
        Failed
    }
}
