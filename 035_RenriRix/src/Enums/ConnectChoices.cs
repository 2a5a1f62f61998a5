namespace RenriRix.Enums
{
    /// <summary>
    /// Whether the product page checks the drawing's products for obsolete ones.
    /// </summary>
    public enum ObsoleteChoiceEnum
    {
        DoNotCheck,
        WarnOnly,
        Replace
    }

    /// <summary>
    /// Whether the product page checks the drawing's products for newer versions.
    /// </summary>
    public enum UpdateableChoiceEnum
    {
        DoNotCheck,
        WarnOnly,
        Update
    }
}
