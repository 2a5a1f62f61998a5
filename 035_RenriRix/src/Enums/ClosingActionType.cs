namespace RenriRix.Enums
{
    /// <summary>
    /// What the browser window does when a page call ends: hide, stay open or close.
    /// </summary>
    public enum ClosingActionType
    {
        HIDE,
        KEEPOPEN,
        CLOSE
    }
}
