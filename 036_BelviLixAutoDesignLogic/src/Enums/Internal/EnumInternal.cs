namespace BelviLix.AutoDesign.Logic.Enums.Internal;

/// <summary>
///  Enum type for the error codes that may occur within the logic component.
/// </summary>
internal enum ErrorCode
{
    /// <summary>
    /// The numeric values are fixed explicitly, so inserting a member must not renumber the
    /// existing ones. The names, not the numbers, make up the resource and log keys.
    /// </summary>
    NONE = 0,
    
    // Generic ones, for usage with the smart unspecified logging utility.
    GENERIC_INFO = 1,
    /// <summary>
    /// Values 1 to 4 are tied to ErrorLevel by GetDefaultErrorCode. Renaming them changes the
    /// logged codes.
    /// </summary>
    UNSPECIFIED_WARNING = 2,
    UNSPECIFIED_ERROR = 3,
    UNSPECIFIED_FATAL_ERROR = 4,
    
    // Input parameter errors.
    PARAMETER_MISSING = 5,
    PARAMETER_DESERIALIZATION_FAILED = 6,
    PARAMETER_VALIDATION_FAILED = 7,
    PARAMETER_INVALID = 8,
    PARAMETER_PREPARATION_FAILED = 9,
    
    // General operation errors.
    OPERATION_FAILED = 10,
    RESULT_PREPARATION_FAILED = 11,
    RESULT_VALIDATION_FAILED = 12,
    VALIDATION_ERROR_UPDATE_FAILED = 13,
    RESULT_SERIALIZATION_FAILED = 14,
    
    // API crash errors.
    FATAL_ERROR_IN_API_LOGIC = 15,
    
    // Routing-related errors.
    ROUTING_FAILED = 16,
    
    // Resource service-related errors.
    LOCALIZATION_FAILED = 17,
    
    // Telemetry-associated errors
    PARAMETER_FEEDBACK_FAILED = 18,
    RESULT_FEEDBACK_FAILED = 19,
    TELEMETRY_SEND_FAILED = 20
}

/// <summary>
///  Enum type for the message codes that may occur within the logic component of the API.
/// </summary>
internal enum MessageCode
{
    /// <summary>
    /// The names are used as resource keys through the "G" format, so renaming a member requires
    /// renaming its registered resource.
    /// </summary>
    NONE = 0,
    GENERIC = 1,
    
	INITIALIZING_MODULE = 2,
	MAIN_LOGIC_ROUTING_REQUESTED_SERIALIZED = 3,
	MAIN_LOGIC_ROUTING_REQUESTED = 4,
	MAIN_LOGIC_PARAMETER_SERIALIZATION = 5,
	MAIN_LOGIC_PARAMETER_DESERIALIZATION = 6,
	MAIN_LOGIC_PARAMETER_FEEDBACK = 7,
	MAIN_LOGIC_PARAMETER_VALIDATION = 8,
	MAIN_LOGIC_PARAMETER_PREPARATION = 9,
	MAIN_LOGIC_ACTUAL_ROUTING = 10,
	MAIN_LOGIC_RESULT_PREPARATION = 11,
	MAIN_LOGIC_RESULT_VALIDATION = 12,
	MAIN_LOGIC_RESULT_FEEDBACK = 13,
	MAIN_LOGIC_ERROR_RESULT = 14,
	MAIN_LOGIC_ERROR_RESULT_FALLBACK = 15,
	MAIN_LOGIC_RESULT_SERIALIZATION = 16,
	TELEMETRY_SEND = 17,
    MAIN_LOGIC_ENGINE_GENERATION = 18
}
