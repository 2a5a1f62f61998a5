/*
 * Lists internal message categories: none, generic, or initialization.
 */
namespace BelviLix.AutoDesign.API.Internal.Enum;
internal enum MessageCode
{
	NONE,
	GENERIC,
	INITIALIZATION
}
