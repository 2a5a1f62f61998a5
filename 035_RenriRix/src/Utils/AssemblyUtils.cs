/*
 * Gives the assembly's title attribute, falling back to its simple name, and its version as text,
 * which is null when the assembly name carries no version.
 */
using System.Reflection;

namespace RenriRix.Utils
{
    /// <summary>
    /// Title and version of the running controller.
    /// </summary>
    public static class AssemblyUtils
    {
        public static string GetApplicationTitle() =>
            typeof(AssemblyUtils).Assembly.GetCustomAttribute<AssemblyTitleAttribute>()?.Title ?? typeof(AssemblyUtils).Assembly.GetName().Name;

        public static string GetVersionStr() => typeof(AssemblyUtils).Assembly.GetName().Version?.ToString();
    }
}
