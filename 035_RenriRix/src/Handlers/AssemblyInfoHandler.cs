using System.Reflection;

namespace RenriRix.Handlers
{
    /// <summary>
    /// Name and version of this assembly.
    /// </summary>
    public static class AssemblyInfoHandler
    {
        private static AssemblyName Name => typeof(AssemblyInfoHandler).Assembly.GetName();

        public static string AssemblyName => Name.Name;
        public static string AssemblyVersion => Name.Version?.ToString();
        public static string AssemblyNameAndVersion => $"{AssemblyName} {AssemblyVersion}";
    }
}
