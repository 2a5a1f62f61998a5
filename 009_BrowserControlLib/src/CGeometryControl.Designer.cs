namespace BrowserControlLib
{
  partial class CGeometryControl
  {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CGeometryControl));
      this.m_tabGeom = new System.Windows.Forms.TabControl();
      this.m_tabPageWire = new System.Windows.Forms.TabPage();
      this.dimImgNotAvailable = new System.Windows.Forms.Label();
      this.m_staticWirePic = new System.Windows.Forms.PictureBox();
      this.m_tabPageGeom = new System.Windows.Forms.TabPage();
      this.no3dModelAvailLbl = new System.Windows.Forms.Label();
      this.m_gmModelView = new System.Windows.Forms.UserControl();
      this.tabGeomImagesFlipped = new System.Windows.Forms.ImageList(this.components);
      this.tabGeomImages = new System.Windows.Forms.ImageList(this.components);
      this.m_tabGeom.SuspendLayout();
      this.m_tabPageWire.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.m_staticWirePic)).BeginInit();
      this.m_tabPageGeom.SuspendLayout();
      this.SuspendLayout();

      resources.ApplyResources(this.m_tabGeom, "m_tabGeom");
      this.m_tabGeom.Padding = new System.Drawing.Point(0, 3);
      this.m_tabGeom.Controls.Add(this.m_tabPageWire);
      this.m_tabGeom.Controls.Add(this.m_tabPageGeom);
      this.m_tabGeom.ImageList = this.tabGeomImagesFlipped;
      this.m_tabGeom.Name = "m_tabGeom";
      this.m_tabGeom.SelectedIndex = 1;
      this.m_tabGeom.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;

      this.m_tabPageWire.Controls.Add(this.dimImgNotAvailable);
      this.m_tabPageWire.Controls.Add(this.m_staticWirePic);
      resources.ApplyResources(this.m_tabPageWire, "m_tabPageWire");
      this.m_tabPageWire.Name = "m_tabPageWire";
      this.m_tabPageWire.Tag = "Wireframe";
      this.m_tabPageWire.UseVisualStyleBackColor = true;

      resources.ApplyResources(this.dimImgNotAvailable, "dimImgNotAvailable");
      this.dimImgNotAvailable.ForeColor = System.Drawing.SystemColors.ControlDark;
      this.dimImgNotAvailable.Name = "dimImgNotAvailable";

      resources.ApplyResources(this.m_staticWirePic, "m_staticWirePic");
      this.m_staticWirePic.Name = "m_staticWirePic";
      this.m_staticWirePic.TabStop = false;

      this.m_tabPageGeom.BackColor = System.Drawing.Color.Transparent;
      this.m_tabPageGeom.Controls.Add(this.no3dModelAvailLbl);
      this.m_tabPageGeom.Controls.Add(this.m_gmModelView);
      resources.ApplyResources(this.m_tabPageGeom, "m_tabPageGeom");
      this.m_tabPageGeom.Name = "m_tabPageGeom";
      this.m_tabPageGeom.Tag = "SolidGeometry";

      resources.ApplyResources(this.no3dModelAvailLbl, "no3dModelAvailLbl");
      this.no3dModelAvailLbl.ForeColor = System.Drawing.SystemColors.ControlDark;
      this.no3dModelAvailLbl.Name = "no3dModelAvailLbl";

      this.m_gmModelView.BackColor = System.Drawing.Color.Transparent;
      resources.ApplyResources(this.m_gmModelView, "m_gmModelView");
      this.m_gmModelView.Name = "m_gmModelView";

      this.tabGeomImagesFlipped.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("tabGeomImagesFlipped.ImageStream")));
      this.tabGeomImagesFlipped.TransparentColor = System.Drawing.Color.Transparent;
      this.tabGeomImagesFlipped.Images.SetKeyName(0, "ShadedPreview_flipped.png");
      this.tabGeomImagesFlipped.Images.SetKeyName(1, "DimensionsPreview_flipped.png");

      this.tabGeomImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("tabGeomImages.ImageStream")));
      this.tabGeomImages.TransparentColor = System.Drawing.Color.Transparent;
      this.tabGeomImages.Images.SetKeyName(0, "ShadedPreview.png");
      this.tabGeomImages.Images.SetKeyName(1, "DimensionsPreview.png");

      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.m_tabGeom);
      this.Name = "CGeometryControl";
      this.m_tabGeom.ResumeLayout(false);
      this.m_tabPageWire.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.m_staticWirePic)).EndInit();
      this.m_tabPageGeom.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    private System.Windows.Forms.TabControl m_tabGeom;
    private System.Windows.Forms.TabPage m_tabPageWire;
    private System.Windows.Forms.TabPage m_tabPageGeom;
    private System.Windows.Forms.UserControl m_gmModelView;
    private System.Windows.Forms.ImageList tabGeomImages;
    private System.Windows.Forms.ImageList tabGeomImagesFlipped;
    private System.Windows.Forms.PictureBox m_staticWirePic;
    private System.Windows.Forms.Label no3dModelAvailLbl;
    private System.Windows.Forms.Label dimImgNotAvailable;
  }
}
