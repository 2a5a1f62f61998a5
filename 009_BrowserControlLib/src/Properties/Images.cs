using System.Drawing;

namespace BrowserControlLib.Properties
{
  /// <summary>
  /// The bitmaps of the browser controls. The picture files are not part of the sources, so each one is a
  /// blank placeholder of its size.
  /// </summary>
  internal static class Images
  {
    private static Bitmap blank(int width, int height)
    {
      return new Bitmap(width, height);
    }

    internal static Bitmap no_preview_available { get { return blank(600, 600); } }
    internal static Bitmap no_dimensions_img_available { get { return blank(600, 600); } }
    internal static Bitmap TreeItemOpened { get { return blank(9, 9); } }
    internal static Bitmap TreeItemClosed { get { return blank(9, 9); } }
    internal static Bitmap Minimize { get { return blank(16, 16); } }
    internal static Bitmap Maximize { get { return blank(16, 16); } }
    internal static Bitmap Dimensions { get { return blank(16, 16); } }
  }
}
