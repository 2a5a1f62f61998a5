/*
 * Turns a GDI+ bitmap into a frozen WPF image by writing it to memory as PNG and decoding it back.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace DalneNex.Connect.AutoCAD.Utils
{
    /// <summary>
    /// Conversion of button bitmaps to the image sources the ribbon shows.
    /// </summary>
    public static class ImageHandler
    {
        public static ImageSource ToImageSource(Bitmap bitmap)
        {
            using var stream = new MemoryStream();
            bitmap.Save(stream, ImageFormat.Png);
            stream.Position = 0;
            var image = new BitmapImage();
            image.BeginInit();
            image.StreamSource = stream;
            // OnLoad decodes the whole stream inside EndInit, so disposing the stream when the
            // method returns leaves the image intact.
            image.CacheOption = BitmapCacheOption.OnLoad;
            image.EndInit();
            image.Freeze();
            return image;
        }
    }
}
