using System.Drawing;
using System.Globalization;
using System.Windows.Media;
using Welvidor.WPFAPI.Converters;

namespace BelviLix.Plugins.Application.Converters
{
    public static class BitmapToImageSource
    {
        /// <summary>
        /// A frozen WPF copy of the bitmap (through Welvidor's ImageToImageSource); null for no bitmap.
        /// </summary>
        public static ImageSource Convert(Bitmap bitmap)
        {
            return (ImageSource)new ImageToImageSource().Convert(bitmap, typeof(ImageSource), null, CultureInfo.InvariantCulture);
        }
    }
}
