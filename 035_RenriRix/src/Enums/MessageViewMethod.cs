namespace RenriRix.Enums
{
    /// <summary>
    /// How a message is shown to the user: not at all, in the browser's info bar, or in a dialog.
    /// </summary>
    public enum MessageViewMethod
    {
        DefaultForLevel = 0,
        DoNotShow,
        PreferInfoBar,
        ForceInfoBar,
        PreferDialog,
        ForceDialog
    }
}
