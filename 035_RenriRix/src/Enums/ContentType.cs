namespace RenriRix.Enums
{
    /// <summary>
    /// Format of a product's data file.
    /// </summary>
    public enum ContentType
    {
        Unknown,
        QPD,
        MRV,
        RFA,
        ZIP
    }
}
