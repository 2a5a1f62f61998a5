using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace BelviLix.AutoDesign.Common.Utils
{
	public class AssemblyUtils
	{
		/// <summary>
		/// Remembers each simple name so a failed load cannot make the resolver recurse on the same
		/// name.
		/// </summary>
		private static HashSet<string> HandledAssemblies = new HashSet<string>();

		/// <summary>
		/// Meant for an assembly resolve event: it drops the version, culture and key and loads by
		/// simple name. Each name is tried at most once per process, so later requests for it
		/// return null.
		/// </summary>
		public static Assembly ResolveAssemblyLoadingByAnyVersion(object sender, ResolveEventArgs args)
		{
			Regex rxRemoveVer = new Regex(",.*");
			string asmName = rxRemoveVer.Replace(args.Name, string.Empty);
			if (!HandledAssemblies.Contains(asmName))
			{
				HandledAssemblies.Add(asmName);
				try
				{
					return Assembly.Load(asmName);
				}
				catch (FileNotFoundException)
				{
					return null;
				}
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// If no assembly given, gets the directory where the calling assembly currently runs
		/// </summary>
		/// <param name="assembly">If null, uses the calling assembly</param>
		/// <returns></returns>
		public static string GetAssemblyDirectory(Assembly assembly = null)
		{
			// When no assembly is passed, the default is the caller of this method, not this
			// assembly.
			assembly = assembly ?? Assembly.GetCallingAssembly();
			// CodeBase is a file URI, so it is turned into a local path and its percent-escapes
			// are removed before the directory is taken.
			UriBuilder uri = new UriBuilder(assembly.CodeBase);
			string assemblyPath = Uri.UnescapeDataString(uri.Path);
			return Path.GetDirectoryName(assemblyPath);
		}

		/// <summary>
		/// Retrieves whether the given assembly object is loaded from Global Assembly Cache (GAC)
		/// If no assembly given, checks whether the calling assembly is from Global Assembly Cache (GAC)
		/// </summary>
		/// <param name="assembly"></param>
		/// <returns></returns>
		public static bool IsLoadedFromGAC(Assembly assembly = null)
		{
			assembly = assembly ?? Assembly.GetCallingAssembly();
			return assembly.GlobalAssemblyCache;
		}

		/// <summary>
		/// If no assembly given, gets the version number of currently executing program
		/// </summary>
		/// <returns>Version object</returns>
		public static Version GetVersion(Assembly assembly = null)
		{
			assembly = assembly ?? Assembly.GetCallingAssembly();
			return assembly.GetName().Version;
		}

		/// <summary>
		/// If no assembly given, gets the version number of currently executing program
		/// </summary>
		/// <returns>Version string, revision part is omitted</returns>
		public static string GetVersionStr(Assembly assembly = null)
		{
			assembly = assembly ?? Assembly.GetCallingAssembly();
			return GetVersion(assembly).ToString(3);
		}

		/// <summary>
		/// If no assembly given, gets the name for the user interface based on the given assembly name and version number of the current executing program
		/// </summary>
		/// <returns>Title with version number</returns>
		public static string GetApplicationTitle(Assembly assembly = null)
		{
			assembly = assembly ?? Assembly.GetCallingAssembly();
			AssemblyName name = assembly.GetName();

			// For example "Designer 2.4.1", made from the assembly's simple name.
			return $"{name.Name} {name.Version.ToString(3)}";
		}

		/// <summary>
		/// Ensures the given path is full (absolute) path. Checks first whether the path is rooted, and if not, 
		/// converts the path to full path relative to the currently executing program.
		/// </summary>
		/// <param name="path">Absolute or relative path</param>
		/// <returns>Absolute path</returns>
		public static string EnsureFullPath(string path)
		{
			// Relative paths are resolved against the directory of this assembly, not against the
			// process working directory.
			return Path.IsPathRooted(path) ? path : GetFullPath(path);
		}

		/// <summary>
		/// Ensures the given path is full (absolute) path. Checks first whether the path is rooted, and if not, 
		/// converts the path to full path relative to the given assembly object.
		/// </summary>
		/// <param name="subpath">Absolute or relative path</param>
		/// <param name="assembly">Assembly from where to get the root path, if not given, uses the currently executing assembly</param>
		/// <returns>Absolute path</returns>
		public static string GetFullPath(string subpath, Assembly assembly = null)
		{
			return Path.GetFullPath(Path.Combine(GetAssemblyDirectory(assembly), subpath));
		}

		/// <summary>
		/// Check if specified module is loaded
		/// </summary>
		/// <param name="file">Full or relative path to module or name of the module without file extension</param>
		/// <returns>Returns <code>true</code> if module is found among the assemblies loaded into the current application domain, <code>false</code> otherwise</returns>
		public static bool IsModuleLoaded(string file)
		{
			if (string.IsNullOrEmpty(file))
			{
				throw new ArgumentNullException(nameof(file), "Parameter is null or empty!");
			}

			var path = EnsureFullPath(file);
			var name = Path.GetFileName(path);
			// The check is against assemblies already in the current domain; nothing is loaded
			// here.
			var modules = AppDomain.CurrentDomain.GetAssemblies().ToList();

			// Check the file name, if path.
			return file.Contains('\\') ?
				File.Exists(path) && modules.Exists(a => !a.IsDynamic && a.Location == path) :
				modules.Exists(a => a.GetName().Name == name);
		}

		/// <summary>
		/// Reads text string embedded into assembly by its fully qualified resource name.
		/// </summary>
		/// <param name="assembly">Target assembly.</param>
		/// <param name="resName">Name of the resource to be read.</param>
		/// <param name="resFolder">Resource's assembly folder (default: resources)</param>
		/// <returns>Resource as string or empty string.</returns>
		public static string ReadEmbeddedResource(Assembly assembly, string resName, string resFolder = "Resources")
		{
			if (assembly == null)
			{
				throw new ArgumentNullException(nameof(assembly));
			}

			if (string.IsNullOrEmpty(resName))
			{
				throw new ArgumentException("Resource name must be given.", nameof(resName));
			}

			string assemblyName = assembly.GetName().Name;
			// The name is built from the assembly's simple name, so it matches only when the root
			// namespace equals that name.
			string fqrName = $"{assemblyName}.{resFolder}.{resName}";

			using (Stream stream = assembly.GetManifestResourceStream(fqrName))
			{
				if (stream == null)
				{
					// A resource that does not exist gives an empty string, not an exception.
					return string.Empty;
				}

				using (var reader = new StreamReader(stream))
				{
					return reader.ReadToEnd();
				}
			}
		}
	}
}
