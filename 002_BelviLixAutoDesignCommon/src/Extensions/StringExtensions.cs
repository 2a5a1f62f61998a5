using System.IO;
using BelviLix.AutoDesign.Common.Services;

namespace BelviLix.AutoDesign.Common.Extensions
{
    /// <summary>
    /// Extension methods of strings.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Creates the directory (and its missing parents) of the given path.
        /// </summary>
        public static void EnsurePath(this string path)
        {
            Directory.CreateDirectory(path);
        }

        /// <summary>
        /// Is the text the one the resource service returns for a missing resource.
        /// </summary>
        public static bool IsDefaultTextResource(this string text)
        {
            return text == ResourceService.DefaultText;
        }
    }
}
