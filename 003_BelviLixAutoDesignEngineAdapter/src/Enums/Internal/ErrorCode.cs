namespace BelviLix.AutoDesign.Engine.Adapter.Enums.Internal
{
    /// <summary>
    /// Error codes of the generation 2 engine adapter and of the engine-major adapter plug-ins it
    /// loads. The names make up the resource and log keys ("GEN2ADPT-ROUTING_FAILED").
    /// </summary>
    public enum ErrorCode
    {
        NONE = 0,

        // Generic ones, for usage with the unspecified logging utility.
        GENERIC_INFO = 1,
        UNSPECIFIED_WARNING = 2,
        UNSPECIFIED_ERROR = 3,
        UNSPECIFIED_FATAL_ERROR = 4,

        // Adapter errors.
        ROUTING_FAILED = 5,
        RESULT_CONVERSION_FAILED = 6,
        DOMAIN_EXTENSION_LOADING_FAILED = 7,
        DOMAIN_SERVICE_NOT_INITIALIZED = 8,

        // Plug-in errors.
        ActiveDomainServiceIsNull = 9,
        CannotConvertInternalResult = 10,
        MADResultConvertError = 11,
        OptimizationServiceIsUnavailableException = 12,
        SolverServiceNotFound = 13,
        SuitableDomainExtensionNotFound = 14
    }
}
