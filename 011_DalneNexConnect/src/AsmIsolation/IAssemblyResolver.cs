/*
 * Contract for loading an assembly by name, returning null when none is produced.
 */
using System.Reflection;

namespace DalneNex.Connect.AsmIsolation
{
    public interface IAssemblyResolver
    {
        /// <summary>
        /// Callers must handle the null result.
        /// </summary>
        Assembly? TryLoad (string assemblyName);
    }
}
