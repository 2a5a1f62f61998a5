namespace BelviLix.AutoDesign.Common.Enums.Internal
{
    /// <summary>
    /// Message codes of the common module; the names are the resource and log keys.
    /// </summary>
    internal enum MessageCode
    {
        NONE = 0,
        GENERIC,
        INITIALIZING,
        INITIALIZING_MODULE,
        DOMAIN_EXTENSIONS_FOUND,
        APP_STATE_CHANGED,
        TELEMETRY_SEND_STATUS,
        DOMAIN_EXTENSION_FOLDER_NOT_EXISTS
    }
}
