namespace BelviLix.AutoDesign.API.Internal.Enum;
/// <summary>
/// Values are implicit and ordered, so NONE is 0; inserting a member shifts every later numeric
/// value.
/// </summary>
internal enum ErrorCode
{
	NONE,
	GENERIC_INFO,
	UNSPECIFIED_WARNING,
	UNSPECIFIED_ERROR,
	UNSPECIFIED_FATAL_ERROR,
	PARAMETER_MISSING, //When input parameter missing
	PARAMETER_DESERIALIZATION_FAILED, //When deserialization of input data fails
	PARAMETER_VALIDATION_FAILED, //When validity check fails
	/// <summary>
	/// Shares its comment with PARAMETER_VALIDATION_FAILED; the enum alone does not tell them
	/// apart.
	/// </summary>
	PARAMETER_INVALID, //When validity check fails
	OPERATION_FAILED, //When API operation execution fails
	RESULT_SERIALIZATION_FAILED, //When serialization of resulting data fails
	SERVICE_LAUNCH_FAILED,
	CLIENT_SERVER_HANDSHAKE_FAILED,
	SERVICE_SESSION_INVALID,
	FATAL_ERROR_IN_API_LOGIC,
	SERVICE_SESSION_DECEASED
}
