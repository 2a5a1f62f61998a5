/*
 * Builds a WPF bitmap from a manifest resource of this assembly.
 */
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace BelviLix.PluginManager.PluginManagerWPF.Utils
{
    public static class EmbeddedImage
    {
        /// <summary>
        /// An image embedded in this assembly under its file name.
        /// </summary>
        public static ImageSource GetImageFromResource(string name)
        {
            // The name is passed unchanged, so it must match the manifest resource name exactly. A
            // missing resource gives null here, not an exception.
            var stream = typeof(EmbeddedImage).Assembly.GetManifestResourceStream(name);
            if (stream == null)
            {
                return null;
            }

            var image = new BitmapImage();
            image.BeginInit();
            image.StreamSource = stream;
            // OnLoad reads the whole stream during EndInit, so the image stays usable afterwards.
            image.CacheOption = BitmapCacheOption.OnLoad;
            image.EndInit();
            return image;
        }
    }
}
