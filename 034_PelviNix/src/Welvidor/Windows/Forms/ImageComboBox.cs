/*
 * Draws images instead of text as a dropdown-list combo box. ImagePathList entries can be metafile
 * path strings or Bitmaps, and they are also added to Items. Each paint looks up the entry by item
 * index, draws it at its natural size with a gray border, and adds the label from ImageLabels at
 * the same index if one exists. Loaded metafiles are cached by path and disposed along with the
 * control.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Drawing.Imaging;

namespace Welvidor.Windows.Forms
{
  public class ImageComboBox : ComboBox
  {
    int _imagePadding = 0;
    public int ImagePadding { get { return _imagePadding; } set { _imagePadding = value; } }

    List<string> _imageLabels = new List<string>();
    public List<string> ImageLabels { get { return _imageLabels; } set {_imageLabels = value; } }


      public ImageComboBox():base()
    {
      // OwnerDrawVariable makes the control raise MeasureItem, and MeasureItemHandler gives every
      // item the same ItemHeight.
      this.DrawMode = DrawMode.OwnerDrawVariable;
      this.DrawItem += new DrawItemEventHandler(pictureCombo_DrawItemEvent);
      this.MeasureItem += new MeasureItemEventHandler(MeasureItemHandler);
      Dock = DockStyle.Fill;
      this.DropDownStyle = ComboBoxStyle.DropDownList;
    }
      private List<object> _imagePathList = new List<object>();
      private Dictionary<string, Image> _metafileCache = new Dictionary<string, Image>();
      public List<object> ImagePathList
      { get { return _imagePathList; }
        // Entries are added to Items without clearing it first, while drawing indexes only the new
        // list, so Items and ImagePathList must stay aligned.
        set
        {
          _imagePathList = value;
          if(_imagePathList != null)
          {
            this.Items.AddRange(_imagePathList.ToArray());
          }
          setDropDownHeight();
        }
      }

      /// <summary>
      /// Example: with ItemHeight 40 and 3 entries the height is 120 + 15 = 135. A null or empty
      /// list gives 40 + 15 = 55.
      /// </summary>
      void setDropDownHeight()
      {
        if(_imagePathList != null && _imagePathList.Count > 0)
        {
          this.DropDownHeight = this.ItemHeight * _imagePathList.Count;
        }
        else
          this.DropDownHeight = this.ItemHeight;

        this.DropDownHeight += 15 ;
      }

    /// <summary>
    /// When there is no image, only the background is painted, with no label and no focus
    /// rectangle.
    /// </summary>
    void pictureCombo_DrawItemEvent(object sender, DrawItemEventArgs e)
    {
      e.DrawBackground();

      Image selectedImage = GetSelectedImage(e.Index);
      if (selectedImage != null)
      {
        Point imagePoint = new Point(e.Bounds.X + _imagePadding, e.Bounds.Y + _imagePadding);

        e.Graphics.DrawImage(selectedImage, imagePoint.X, imagePoint.Y, selectedImage.Width, selectedImage.Height);
        e.Graphics.DrawRectangle(new Pen(new SolidBrush(Color.Gray)), new Rectangle(imagePoint, new Size(selectedImage.Width, selectedImage.Height)));

        if (ImageLabels.Count > e.Index)
        {
          DrawLabel(e, ImageLabels[e.Index]);
        }

        e.DrawFocusRectangle();
      }
    }

    void DrawLabel(DrawItemEventArgs e, string pText)
    {
      SizeF s = e.Graphics.MeasureString(pText, this.Font);
      Size size = new Size((int)s.Width, (int)s.Height);

      // Example: with bounds 200×100 and text measured at 60×14, the label starts at (100 − 30 −
      // 5, 100 − 14 − 10) = (65, 76) relative to the item.
      Point loc = new Point(e.Bounds.Width / 2 - size.Width / 2 - 5, e.Bounds.Height - size.Height - 10);
      loc.Offset(new Point(e.Bounds.X, e.Bounds.Y));

      Color color = Color.Gray;

      // Selected items get white text; all others get gray.
      if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
      {
        color = Color.White;
      }

      Font font = new Font("Tahoma", 10);

      e.Graphics.DrawString(pText, font, new SolidBrush(color), loc);
    }

    /// <summary>
    /// Returns null for -1, an index past the list, a path to a missing file, or any other object
    /// type. A string entry loads its Metafile once and reuses it on later paints.
    /// </summary>
    Image GetSelectedImage(int pSelectedIndex)
    {
      string filename = "";
      if(pSelectedIndex == -1 || _imagePathList == null || pSelectedIndex >= _imagePathList.Count)
      {
          return null;
      }
      object image = _imagePathList[pSelectedIndex];
      if (image is string)
      { 
        filename = image as string;
        Image cached;
        // A cached entry is returned before the file check, so it is still shown after its file
        // has been deleted.
        if (_metafileCache.TryGetValue(filename, out cached))
          return cached;
        if (File.Exists(filename))
        {
          Metafile metafile = new Metafile(filename);
          _metafileCache[filename] = metafile;
          return metafile;
        }
      }
      // A string entry that is not found on disk fails this test and returns null.
      if (image is Bitmap)
      {
        return image as Bitmap;
      }
      return null;
    }
    private void MeasureItemHandler(object sender, MeasureItemEventArgs e)
    {
      e.ItemHeight = this.ItemHeight;
    }

    /// <summary>
    /// Only the cached metafiles are disposed here. Bitmaps in ImagePathList are left to whoever
    /// supplied them.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        foreach (Image cached in _metafileCache.Values)
          cached.Dispose();
        _metafileCache.Clear();
      }
      base.Dispose(disposing);
    }

  }
}
