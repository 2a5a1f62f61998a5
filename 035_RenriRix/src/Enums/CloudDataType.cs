namespace RenriRix.Enums
{
    /// <summary>
    /// Whose cloud metadata a product field holds.
    /// </summary>
    public enum CloudDataType
    {
        Product,
        Variant,
        Both
    }
}
