namespace DalneNex.Connect.Common.Enums
{
    /// <summary>
    /// Codes of Connect errors; the upper-case names are the same codes under their older names.
    /// </summary>
    public enum ConnectErrorCode
    {
        GeneralFailure = 0,
        LoadSettings,
        UI_CREATION_ERROR,
        BelviLixNotLoaded,
        BELVILIX_NOT_LOADED = BelviLixNotLoaded,
        ConnectionFailed,
        DATASET_NOT_FOUND,
        NO_BELVILIX_API,
        API_ENVIRONMETN_ERROR,
        ErrorCommandProductSelectionFailed,
        InfoGetBelviLixDatasetSuccessful,
        UpdaterFailed,
        PluginUpdaterCancelledDownload,
        Checker_ErrorWhileCancelling
    }
}
