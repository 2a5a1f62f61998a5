/*
 * Holds compile-time string constants, visible only inside this assembly because the class is
 * internal.
 */
namespace BelviLix.AutoDesign.Logic.Module;

internal static class StaticValues
{
    // Values
    internal const string CurrentModuleAbbreviation = "LOGIC";
}
