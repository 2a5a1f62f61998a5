namespace RenriRix.Enums
{
    /// <summary>
    /// The functions the product page calls in the host.
    /// </summary>
    public enum FunctionCall
    {
        Unknown,
        Cancel,
        Switch,
        InsertProduct,
        InsertProductSet,
        InsertMultipleProducts,
        SelectionToolInsert,
        SelectionToolInsertSet,
        FluidPropertiesInsert,
        GetOperationData,
        GetDatasetInfo,
        GetAuthenticationInfo,
        StoreAuthenticationInfo,
        CustomInvoke
    }
}
