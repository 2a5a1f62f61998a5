using System.Drawing;
using System.Drawing.Drawing2D;

namespace BrowserControlLib.Utils
{
  public static class ImageUtils
  {
    /// <summary>
    /// Draws the image centred on a new bitmap of the given size, scaled to fit with its aspect ratio kept,
    /// on the given background colour.
    /// </summary>
    public static Bitmap CreateResizedBitmap(Image img, int width, int height, Color background)
    {
      Bitmap result = new Bitmap(width, height);
      using (Graphics g = Graphics.FromImage(result))
      {
        g.Clear(background);
        g.InterpolationMode = InterpolationMode.HighQualityBicubic;
        float scale = System.Math.Min((float)width / img.Width, (float)height / img.Height);
        int w = (int)(img.Width * scale);
        int h = (int)(img.Height * scale);
        g.DrawImage(img, (width - w) / 2, (height - h) / 2, w, h);
      }
      return result;
    }
  }
}
