/*
 * Holds the internal constant "API" as this module's abbreviation.
 */
namespace BelviLix.AutoDesign.API.Internal.Module;

internal static class StaticValues
{
	internal const string CurrentModuleAbbreviation = "API";

}
