/*
 * Gives typed access to the module's localized texts. The ResourceManager is created on first use
 * and reused after that. Each text property looks its key up again on every read, using Culture,
 * and a null Culture means the current UI culture.
 */
using System.Globalization;
using System.Resources;

namespace DalneNex.Connect.AutoCAD.Brinebex
{
    /// <summary>
    /// The module's texts (Properties/Resources.resx).
    /// </summary>
    internal static class Resources
    {
        private static ResourceManager resourceManager;

        internal static ResourceManager ResourceManager =>
            resourceManager ??= new ResourceManager("DalneNex.Connect.AutoCAD.Brinebex.Resources", typeof(Resources).Assembly);

        internal static CultureInfo Culture { get; set; }

        /// <summary>
        /// A key missing from the resources gives null, not an exception.
        /// </summary>
        internal static string BelviLixNotLoaded => ResourceManager.GetString("BelviLixNotLoaded", Culture);
        internal static string BrinebexPipesNotfound => ResourceManager.GetString("BrinebexPipesNotfound", Culture);
        internal static string InvalidPipeSelection => ResourceManager.GetString("InvalidPipeSelection", Culture);
        internal static string InvalidProvisionSelection => ResourceManager.GetString("InvalidProvisionSelection", Culture);
        internal static string InvalidWallSelection => ResourceManager.GetString("InvalidWallSelection", Culture);
        internal static string SelectFirstVoidObjectInAGroup => ResourceManager.GetString("SelectFirstVoidObjectInAGroup", Culture);
        /// <summary>
        /// BrinebexUtils uses this text and the next one as format strings, with a comma-joined
        /// list of materials or distances as the argument.
        /// </summary>
        internal static string UnsupportedPipeMaterial => ResourceManager.GetString("UnsupportedPipeMaterial", Culture);
        internal static string InvalidPipeSpacing => ResourceManager.GetString("InvalidPipeSpacing", Culture);
    }
}
