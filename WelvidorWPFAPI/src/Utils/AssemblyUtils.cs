/*
 * Reports the title and version of the assembly that calls in. NoInlining keeps each public method
 * from being inlined into its caller, so GetCallingAssembly sees the caller. The title falls back
 * to the assembly's simple name when it has no AssemblyTitle attribute.
 */
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Welvidor.WPFAPI.Utils
{
    /// <summary>
    /// Title and version of the calling application's assembly.
    /// </summary>
    public static class AssemblyUtils
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetApplicationTitle() => Title(Assembly.GetCallingAssembly());

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetVersionStr() => Assembly.GetCallingAssembly().GetName().Version?.ToString();

        private static string Title(Assembly assembly) =>
            assembly.GetCustomAttribute<AssemblyTitleAttribute>()?.Title ?? assembly.GetName().Name;
    }
}
