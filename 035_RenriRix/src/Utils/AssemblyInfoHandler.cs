/*
 * Reports this assembly's simple name and version, reread from its AssemblyName on each access;
 * the combined text is the name, a space, then the version's text.
 */
using System.Reflection;

namespace RenriRix.Utils
{
    /// <summary>
    /// Name and version of this assembly.
    /// </summary>
    public static class AssemblyInfoHandler
    {
        private static AssemblyName Name => typeof(AssemblyInfoHandler).Assembly.GetName();

        public static string AssemblyName => Name.Name;
        public static System.Version AssemblyVersion => Name.Version;
        public static string AssemblyNameAndVersion => $"{AssemblyName} {AssemblyVersion}";
    }
}
