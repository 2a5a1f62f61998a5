using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Net.Http;

namespace DalneNex.Connect.Common.Utils
{
    /// <summary>
    /// Loading and scaling of button images.
    /// </summary>
    public static class ImageUtils
    {
        private static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        /// <summary>
        /// Loads the image at the URL (http(s) or a file); false when there is none or it cannot be read.
        /// </summary>
        public static bool TryGetImage(string url, out Bitmap image)
        {
            image = null;
            if (string.IsNullOrEmpty(url) || !Uri.TryCreate(url, UriKind.Absolute, out var uri))
                return false;
            try
            {
                byte[] data = uri.IsFile ? File.ReadAllBytes(uri.LocalPath) : http.GetByteArrayAsync(uri).GetAwaiter().GetResult();
                using var ms = new MemoryStream(data);
                image = new Bitmap(ms);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Scales the image to fit inside width x height, keeping its aspect ratio, centred on a transparent canvas.
        /// </summary>
        public static Bitmap ScaleToFit(Bitmap image, int width, int height)
        {
            double scale = Math.Min((double)width / image.Width, (double)height / image.Height);
            int w = Math.Max(1, (int)Math.Round(image.Width * scale));
            int h = Math.Max(1, (int)Math.Round(image.Height * scale));
            var result = new Bitmap(width, height);
            using (var g = Graphics.FromImage(result))
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.DrawImage(image, (width - w) / 2, (height - h) / 2, w, h);
            }
            return result;
        }

        /// <summary>
        /// Scales the image to the width, keeping its aspect ratio.
        /// </summary>
        public static Bitmap ScaleToFitWidth(Bitmap image, int width)
        {
            int height = Math.Max(1, (int)Math.Round(image.Height * (double)width / image.Width));
            var result = new Bitmap(width, height);
            using (var g = Graphics.FromImage(result))
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.DrawImage(image, 0, 0, width, height);
            }
            return result;
        }
    }
}
