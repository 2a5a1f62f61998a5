/*
 * Resolves assemblies from a fixed list of files inside its own AssemblyLoadContext, so the copies
 * loaded here stay apart from the default context. The constructor indexes the files by full name
 * and by lower-cased simple name. TryLoad parses the display name and calls LoadFromAssemblyName,
 * which makes the context call Load. Load maps the name to a file through FindAssemblyFile and
 * loads it by path. The same Load override also runs for references of assemblies already loaded
 * into this context. When it returns null, the runtime falls back to the default context.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;

namespace DalneNex.Connect.AsmIsolation
{
    /// <summary>
    /// Resolves assemblies using the list of assemblie files
    /// </summary>
    public class FileListBasedAssemblyResolver : AssemblyResolverBase
    {
        /// <summary>
        /// Keeps the input order; the property-based search in FindAssemblyFile scans this list and
        /// takes the first match.
        /// </summary>
        List<AssemblyFile> files;
        /// <summary>
        /// Exact, case-sensitive full-name index; a later file with the same full name overwrites
        /// an earlier one.
        /// </summary>
        Dictionary<string, AssemblyFile> filesByFullName;
        /// <summary>
        /// Only a quick membership filter: when a simple name is absent here, the list scan is
        /// skipped.
        /// </summary>
        HashSet<string> filesBySimpleNameLwr;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="asmFiles"></param>
        public FileListBasedAssemblyResolver(IEnumerable<AssemblyFile> asmFiles, string name)
                : base(name)
        {
            // TraceFunc and Trace are virtual, so a subclass override already runs here, during
            // construction.
            using (TraceFunc(System.Reflection.MethodBase.GetCurrentMethod()))
            {
                // The collections must exist before InitData, which clears and then fills them.
                files = new List<AssemblyFile>();
                filesByFullName = new Dictionary<string, AssemblyFile>();
                filesBySimpleNameLwr = new HashSet<string>();

                InitData(asmFiles);
            }
        }

        /// <summary>
        /// Try to resolve the specified assembly
        /// </summary>
        /// <param name="assemblyName">Name of the assembly, per AssemblyName format (e.g. "MyAssembly, Version=X.X.X.X, Culture=[culture], PublicKeyToken=null")</param>
        /// <returns>The assembly object or null</returns>
        public override Assembly? TryLoad(string assemblyName)
        {
            using (TraceFunc(System.Reflection.MethodBase.GetCurrentMethod()))
            {
                if (string.IsNullOrEmpty(assemblyName))
                {
                    Trace("assemblyName is null");
                    return null;
                }

                Trace("Assembly: (" + assemblyName + ")");

                // Parsing first turns a malformed display name into a null result rather than an
                // exception escaping to the resolve event.
                AssemblyName? asmName = null;
                try
                {
                    asmName = new AssemblyName(assemblyName);
                }
                catch (Exception e)
                {
                    Trace("Exception: " + e.ToString());
                    asmName = null;
                }

                if (asmName == null)
                {
                    Trace("Cannot get assembly name");
                    return null;
                }

                Trace("Loading assembly: (" + asmName.FullName + ")");

                // LoadFromAssemblyName goes through this context, which calls Load below for an
                // assembly it has not loaded yet.
                Assembly? asm = LoadFromAssemblyName(asmName);

                Trace($"Assembly loaded: ({asm != null})");
                return asm;
            }
        }

        /// <summary>
        /// Returning null lets the runtime fall back to the default context, so names not in the
        /// list resolve as they would without this context.
        /// </summary>
        protected override Assembly? Load(AssemblyName assemblyName)
        {
            using (TraceFunc(System.Reflection.MethodBase.GetCurrentMethod()))
            {
                if (assemblyName == null)
                {
                    Trace("assemblyName is null");
                    return null;
                }

                Trace("Searching assembly (" + assemblyName.FullName + ")");

                AssemblyFile file = FindAssemblyFile(assemblyName);

                if (file == null)
                {
                    Trace("Assembly not found");
                    return null;
                }

                Trace("Assembly found: (" + file.File + "), loading...");

                // The file is loaded into this context, so its own references come back through
                // this method.
                Assembly? asm = LoadFromAssemblyPath(file.File);

                Trace($"Assembly loaded: ({asm != null})");
                return asm;
            }
        }

        private void InitData(IEnumerable<AssemblyFile> asmFiles)
        {
            using (TraceFunc(System.Reflection.MethodBase.GetCurrentMethod()))
            {
                if (files == null)
                {
                    Trace("files is null");
                    throw new ArgumentException("files is null");
                }

                // Clearing makes InitData replace, rather than add to, any earlier contents.
                files.Clear();
                filesByFullName.Clear();
                filesBySimpleNameLwr.Clear();

                foreach (AssemblyFile file in asmFiles)
                {
                    if (file == null)
                    {
                        Trace("Null object in asmFiles");
                        throw new ArgumentException("Null object in asmFiles");
                    }

                    // Files with an empty full name or simple name are skipped without error and
                    // are never found.
                    string fullName = file.FullName;
                    if (string.IsNullOrEmpty(fullName))
                        continue;

                    // Both this index and the lookup in FindAssemblyFile use ToLower, so the keys
                    // and the probe are lower-cased the same way.
                    string simpleName = file.SimpleName?.ToLower();
                    if (string.IsNullOrEmpty(simpleName))
                        continue;


                    files.Add(file);
                    filesByFullName[fullName] = file;
                    filesBySimpleNameLwr.Add(simpleName);
                }
                Trace("Complete");
            }
        }

        protected virtual AssemblyFile? FindAssemblyFile(AssemblyName asmName)
        {
            using (TraceFunc(System.Reflection.MethodBase.GetCurrentMethod()))
            {
                if (asmName == null)
                {
                    Trace("asmName is null");
                    throw new ArgumentException("asmName is null");
                }

                string asmFullName = asmName.FullName;
                if (string.IsNullOrEmpty(asmFullName))
                {
                    Trace("asmFullName is null or empty");
                    return null;
                }

                Trace("Assembly: (" + asmFullName + ")");

                AssemblyFile resultFile;

                // 1) try looking up by full name

                if (filesByFullName.TryGetValue(asmFullName, out resultFile) && resultFile != null)
                {
                    Trace("Assembly found by full name");
                }
                else
                {
                    // 2) try looking up by simple name, version and culture

                    string simpleName = asmName.Name;
                    Version version = asmName.Version ?? new Version(0, 0, 0, 0);
                    string culture = asmName.CultureName ?? string.Empty;

                    if (string.IsNullOrEmpty(simpleName))
                    {
                        Trace($"Simple name is not available");
                    }
                    else
                    {
                        Trace($"SimpleName: ({simpleName}), Version: ({version.ToString()}), Culture: ({culture})");
                        // The HashSet check avoids scanning the list when no file has this simple
                        // name.
                        if (!filesBySimpleNameLwr.Contains(simpleName.ToLower()))
                        {
                            Trace($"Simple name is not known");
                        }
                        else
                        {
                            foreach (AssemblyFile file in files)
                            {
                                // CompareTo <= 0 means the requested version is lower than or
                                // equal to the file's. A neutral request has an empty culture and
                                // only matches files whose culture name is empty.
                                if (file != null &&
                                        String.Compare(file.SimpleName, simpleName, StringComparison.OrdinalIgnoreCase) == 0 &&
                                        version.CompareTo(file.Version) <= 0 &&
                                        String.Compare(file.CultureName, culture, StringComparison.OrdinalIgnoreCase) == 0
                                    )
                                {
                                    resultFile = file;
                                    Trace("Assembly found by properties");
                                    break;
                                }
                            }
                        }
                    }
                }

                // Null here when the full-name lookup missed and either the simple name is unknown
                // or no file met all three conditions.
                if (resultFile == null)
                {
                    Trace("Assembly not found");
                    return null;
                }

                Trace($"Assembly: ({resultFile.FullName}) / ({resultFile.File})");

                return resultFile;
            }
        }
    }
}
