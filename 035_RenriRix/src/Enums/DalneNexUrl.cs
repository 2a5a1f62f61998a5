namespace RenriRix.Enums
{
    /// <summary>
    /// Keys of the service URLs in the configuration.
    /// </summary>
    public enum DalneNexUrl
    {
        MAIN_API_URL = 0,
        QpdApi,
        DalneNexSearch,
        DalneNexHelp,
        DalneNexSettingsHelp,
        DalneNexMultiInsertHelp,
        DalneNexPermalink,
        TalleLorHelp
    }
}
