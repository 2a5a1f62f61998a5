namespace RenriRix.Enums
{
    /// <summary>
    /// The user's stored settings of the controller's pages.
    /// </summary>
    public enum Setting
    {
        CommandRecentlyUsed
    }
}
