using System;
using System.Reflection;

namespace DalneNex.Connect.AsmIsolation
{
    /// <summary>
    /// Contains the assembly file name and some properties common for several resolvers
    /// </summary>
    /// <remarks>
    /// Provides some trivial logic, but makes the format of this object independent from
    /// multiple resolvers
    /// </remarks>
    public class AssemblyFile
    {
        static readonly Version versionZero = new Version(0, 0, 0, 0);

        string file;
        AssemblyName asmName;

        public AssemblyFile(string file, AssemblyName asmName)
        {
            if (string.IsNullOrEmpty(file))
                throw new ArgumentException("file is null or empty");

            if (asmName == null)
                throw new ArgumentException("asmName is null");

            this.file = file;
            this.asmName = asmName;
        }

        public string File => file;
        public AssemblyName AssemblyName => asmName;
        public string FullName => asmName.FullName ?? string.Empty;
        public string SimpleName => asmName.Name ?? string.Empty;
        public Version Version => asmName.Version ?? versionZero;
        public string CultureName => asmName.CultureName ?? string.Empty;


        /// <summary>
        /// Any exception from GetAssemblyName, such as for a DLL with no assembly metadata, is
        /// swallowed, so callers can filter a directory listing by a null result.
        /// </summary>
        public static AssemblyFile? FromFile(string file)
        {
            if (string.IsNullOrEmpty(file))
                throw new ArgumentException("file is null or empty");

            AssemblyName? asmName = null;
            try
            {
                asmName = AssemblyName.GetAssemblyName(file);
            }
            catch (Exception)
            {
                asmName = null;
            }

            if (asmName == null)
                return null;

            return new AssemblyFile(file, asmName);
        }
    }
}
