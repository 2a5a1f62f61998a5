namespace BelviLix.AutoDesign.Engine.Adapter.Enums.Internal
{
    /// <summary>
    /// Information message codes of the generation 2 engine adapter and of its plug-ins.
    /// </summary>
    public enum MessageCode
    {
        NONE = 0,

        ROUTING_REQUESTED = 1,
        ROUTING_START = 2,
        ROUTING_END = 3,
        RESULT_CONVERSION = 4,
        DOMAIN_EXTENSION_LOAD = 5,
        ROUTING_ENGINE_MAJOR_VERSION = 6,

        // Plug-in messages.
        ConvertResultToMADStarted = 7,
        InitializingInputParameterStarted = 8,
        LoadDomainExtension = 9,
        LoadingDomainExtensionStarted = 10,
        MADResultConvert = 11,
        PrepareForParameter = 12
    }
}
