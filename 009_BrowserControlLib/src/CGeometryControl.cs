/*
 * Shows a dimensioned wireframe image and a solid 3D view on two tabs whose Tag strings identify
 * them. A placeholder picture box is created in code and placed on the tab that is selected at
 * construction. Until a real model is shown, it covers the 3D view. Toggling the placeholder flips
 * the model view's visibility and tells the optional ShowGeomControlsDelegate whether the 3D view
 * is live. Tab switches and dimension-mode changes are raised as argument-less events, so
 * listeners read state back through the properties.
 */
using System.Drawing;
using System.Windows.Forms;
using System;

using BrowserControlLib.Utils;

namespace BrowserControlLib
{
  public partial class CGeometryControl: UserControl
  {
    /*----------------------------------------------------------------
     *  CGeometryControl
     *
     *  Product '3D outline'.
     *  Presents a dimensioned wireframe image and a solid 3D view on separate tabs.
     *----------------------------------------------------------------*/
    private PictureBox m_tempPic;
    private bool m_showDimensions;

    public CGeometryControl()
    {
      InitializeComponent();

      m_tempPic = new PictureBox();
      m_tempPic.SizeMode = PictureBoxSizeMode.Zoom;
      // The designer sets SelectedIndex to 1, so the placeholder lands on the solid-geometry page,
      // the second page added.
      m_tempPic.Parent = m_tabGeom.SelectedTab;
      m_tempPic.Dock = DockStyle.Fill;

      // nothing to show...yet. Just show the default preview
      temporary3DImage = Properties.Images.no_preview_available;
      // ShowGeomControlsDelegate can only be assigned after construction, so this call notifies no
      // one.
      temporary3DImageVisible = true;

      // nothing to show...yet again. Just show the default preview
      wireFrameImage = Properties.Images.no_dimensions_img_available;
      
      m_tabGeom.Selected += new TabControlEventHandler(onTabChanged);
    }


    public CProductView.DShowGeomControls ShowGeomControlsDelegate
    {
      get;
      set;
    }

    public bool solidGeomSelected {
      get {
        string tagName = (string)m_tabGeom.SelectedTab.Tag;
        // These checks depend on the Tag strings set in the designer, so renaming a tag breaks
        // solidGeomSelected and wireFrameSelected.
        return tagName == "SolidGeometry";
      }
    }

    public bool dimValuesForSolid {
      get { return m_showDimensions; }
      set {
        m_showDimensions = value;

        // The event is raised on every assignment, even when the value does not change.
        if (solidDimStateChanged != null) {
          solidDimStateChanged(this, new EventArgs());
        }
      }
    }

    public Image temporary3DImage
    {
      set 
      {
        // The incoming image is copied into a new Bitmap, then passed to CreateResizedBitmap with
        // 600 by 600 and a transparent background.
        Image img = new Bitmap(value);
        img = BrowserControlLib.Utils.ImageUtils.CreateResizedBitmap(img, 600, 600, Color.Transparent);

        m_tempPic.Image = img;
      }
      get { return m_tempPic.Image; }
    }

    public bool temporary3DImageVisible
    {
      get { return m_tempPic.Visible; }
      set 
        { 
          m_tempPic.Visible = value;
          no3dModelAvailLbl.Visible = value;
          
          m_gmModelView.Visible = !value; 

          if (ShowGeomControlsDelegate != null) {
            // The delegate receives the inverse flag: true means the real 3D view is now shown.
            ShowGeomControlsDelegate(!value);
          }
        }
    }

    public UserControl view3DControl
    {
      get { return m_gmModelView; }
    }

    public Image wireFrameImage
    {
      set 
      {
        Image img = new Bitmap(value);
        img = BrowserControlLib.Utils.ImageUtils.CreateResizedBitmap(img, 600, 600, Color.Transparent);

        m_staticWirePic.Image = img;
        // Any assigned image hides the "not available" label, including the placeholder image
        // itself.
        dimImgNotAvailable.Visible = false;
      }
      get { return m_staticWirePic.Image; }
    }

    public bool wireFrameSelected {
      get {
        string tagName = (string)m_tabGeom.SelectedTab.Tag;
        return tagName == "Wireframe";
      }
    }

    static public Color  gmBackgroundColor()
    {
      return Color.FromArgb(50, 180, 230);
    }

    public void reset()
    {
      m_tempPic.Visible = true;
      no3dModelAvailLbl.Visible = true;

      m_gmModelView.Visible = false;

      temporary3DImage = Properties.Images.no_preview_available;
      wireFrameImage = Properties.Images.no_dimensions_img_available;
      // This must follow the wireFrameImage assignment, because that setter has just hidden the
      // label.
      dimImgNotAvailable.Visible = true;

      temporary3DImageVisible = true;

      if (ShowGeomControlsDelegate != null) {
        ShowGeomControlsDelegate(false);
      }
    }

    public event EventHandler viewModeChanged;
    public event EventHandler solidDimStateChanged;

    /// <summary>
    /// This is wired to the tab control's Selected event in the constructor.
    /// </summary>
    private void onTabChanged(object sender, TabControlEventArgs e)
    {
      if (viewModeChanged != null) {
        viewModeChanged(this, new EventArgs());
      }
    }
  }
}
