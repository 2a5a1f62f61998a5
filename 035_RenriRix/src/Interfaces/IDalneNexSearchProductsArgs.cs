namespace RenriRix.Interfaces
{
    /// <summary>
    /// What a host gives for a product search: which databases to build from the selection.
    /// </summary>
    public interface IDalneNexSearchProductsArgs
    {
        string Application { get; }
        string AppVersion { get; }
        string Platform { get; }
        string Language { get; }
        string MarketArea { get; }
        bool CreateFamilyDatabase { get; }
        bool CreateSizeDatabase { get; }
        object OperationData { get; }
    }
}
