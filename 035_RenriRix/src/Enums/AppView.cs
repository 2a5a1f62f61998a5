namespace RenriRix.Enums
{
    /// <summary>
    /// The views of the browser window.
    /// </summary>
    public enum AppView
    {
        WebBrowser,
        MultiInsert,
        Settings,
        GeneralSettings,
        ProxySettings,
        About,
        TalleLorHelp
    }
}
