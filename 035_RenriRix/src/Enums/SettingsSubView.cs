namespace RenriRix.Enums
{
    /// <summary>
    /// The sub-pages of the settings page.
    /// </summary>
    public enum SettingsSubView
    {
        General,
        Proxy
    }
}
