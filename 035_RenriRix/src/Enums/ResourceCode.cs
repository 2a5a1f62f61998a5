/*
 * Message codes grouped by level in number ranges: Info from 1000, Warning from 3000, Error from
 * 5001 and FatalError from 9000. EnumExtensions takes the level from the name's prefix, not from
 * the number, so a new member needs the right prefix. Its error code is the name's first letter
 * plus the number padded to four digits.
 */
namespace RenriRix.Enums
{
    /// <summary>
    /// Codes of the messages in the resources. The name's prefix gives the level (Info, Warning, Error, FatalError)
    /// and the error code is the name's first letter followed by the number, e.g. "E5001".
    /// </summary>
    public enum ResourceCode
    {
        /// <summary>
        /// Gives I1000. GetDefaultResourceCode maps INFO and Debug here.
        /// </summary>
        InfoDefault = 1000,
        InfoAppInOfflineMode = 1001,
        InfoAskCopyInfoToClipboard = 1002,
        InfoAskSendReportNow = 1003,
        InfoCustomInvoke = 1004,
        InfoInsertProduct = 1005,
        InfoSendReportAfterError = 1006,
        InfoSendReportManuallyTo = 1007,
        InfoStoreAuthenticationInvoked = 1008,

        WarningDefault = 3000,
        WarningFunctionHandlingFailed = 3001,
        WarningNoInternet = 3002,
        WarningUnknownFunction = 3003,
        WarningViewNavigationFailed = 3004,

        /// <summary>
        /// Errors begin at 5001, not 5000, so ErrorDefault yields E5001.
        /// </summary>
        ErrorDefault = 5001,
        ErrorApplySelectionToolModifications = 5002,
        ErrorCompleteConnectionInfoFailed = 5003,
        ErrorCreateFamilyDatabaseFailed = 5004,
        ErrorCreateSizeDatabaseFailed = 5005,
        ErrorDefaultEmailAppOpenFailed = 5006,
        ErrorDownloadsExhausted = 5007,
        ErrorFinalizeDataFailed = 5008,
        ErrorGetProductMetaData = 5009,
        ErrorInitializationFailed = 5010,
        ErrorInsertToDatasetFailed = 5011,
        ErrorMetaDataHandling = 5012,
        ErrorMissingProductData = 5013,
        ErrorQpdDownloadFailed = 5014,
        ErrorQpdDownloadFailedMissingData = 5015,
        ErrorQpdDownloadFailedNetworkError = 5016,
        ErrorQpdDownloadFailedProxyError = 5017,
        ErrorQpdDownloadFailedTimeout = 5018,
        ErrorQpdReferencesMissing = 5019,
        ErrorRfaReferencesMissing = 5020,
        ErrorZipUnzipFailed = 5021,
        ErrorConfigLoadFailed = 5022,
        ErrorViewNavigationFailed = 5023,

        /// <summary>
        /// The Fatal prefix gives level FATAL and the letter F, e.g. F9000.
        /// </summary>
        FatalErrorDefault = 9000,
        FatalErrorEORuntime = 9001
    }
}
