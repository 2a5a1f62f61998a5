/*
 * A WinForms control split into a geometry view and a tab area holding a property grid, with a
 * small button panel over the geometry view for a dimensions toggle and a maximize/minimize
 * button. Clicking the size button flips m_maximized, collapses or restores the lower split panel,
 * swaps the button image and the active tooltip, and then reports the new state through
 * maximizeDelegate. The geometry control drives the panel: its ShowGeomControlsDelegate shows or
 * hides it, and its viewModeChanged event shows the dimensions toggle only for solid geometry.
 */
using System;
using System.Windows.Forms;

using System.Drawing;
using System.Resources;

using BrowserControlLib.Properties;

namespace BrowserControlLib
{
  /// <summary>
  /// Summary description for CProductView.
  /// </summary>
  public class CProductView : UserControl
  {

    // MaximizeRequest Delegate callback
    public delegate void            DMaximizeRequest(bool pMaximizing);

    /// <summary>
    /// Receives true after maximizing and false after restoring; it may be left null.
    /// </summary>
    public DMaximizeRequest         maximizeDelegate { get; set; }

    public delegate void            DShowGeomControls(bool pShow);

    /// <summary>
    /// Updated only while the tab control holds more than one page.
    /// </summary>
    int                             m_lastSelTabIndex;
    /// <summary>
    /// True while the split's second panel is collapsed.
    /// </summary>
    bool                            m_maximized;

    private System.Windows.Forms.SplitContainer m_splitMain;
    private BrowserControlLib.CGeometryControl  m_GeometryControl;
    private System.Windows.Forms.TabControl     m_tabDetails;
    private System.Windows.Forms.TabPage        m_tabProperties;
    private System.Windows.Forms.PropertyGrid   m_propertyGrid;
    private System.Windows.Forms.ToolTip        maximizeTip;
    private System.ComponentModel.IContainer    components;
    private System.Windows.Forms.ToolTip        minimizeTip;

    private System.Windows.Forms.ToolTip        showDimensionsTip;
    private System.Windows.Forms.Button         m_sizeBtn;
    private System.Windows.Forms.CheckBox       m_chkDim;
    private Panel                               m_btnsPnl;


    public CProductView()
    {
      InitializeComponent();

      m_btnsPnl.BackColor = CGeometryControl.gmBackgroundColor();
      m_lastSelTabIndex = 0;
      m_tabDetails.Selected += new System.Windows.Forms.TabControlEventHandler(onTabSelected);

      // The control starts restored, so only the maximize tooltip is active.
      minimizeTip.Active = false;

      m_GeometryControl.viewModeChanged += new System.EventHandler(onGeomViewModeChanged);
      // This is wired after InitializeComponent, which sets the delegate to null.
      m_GeometryControl.ShowGeomControlsDelegate += ShowGeomControls;       
    }

    public CGeometryControl geometryControl 
    { 
      get { return m_GeometryControl; } 
    }

    public TabControl tabControl
    {
      get { return m_tabDetails; }
    }

    public PropertyGrid propertyGrid
    {
      get { return m_propertyGrid; }
    }

    public SplitContainer mainSplit
    {
      get { return m_splitMain; }
    }

    public void ShowGeomControls(bool pShow)
    {
      m_btnsPnl.Visible = pShow;
      // The size button sits inside the panel being hidden, so the view is restored first rather
      // than left maximized with no visible way back.
      if(m_maximized) {
        // de-maximize 
        if(!pShow) 
          onMinimizeClick(this, null);
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    // remember most recently selected tab
    private void onTabSelected(object sender, TabControlEventArgs e)
    {
      TabControl tc = (TabControl)sender;
      if (e.Action == TabControlAction.Selected) {
        // With a single page the stored index keeps its previous value, initially 0.
        if (tc.Controls.Count > 1) 
          m_lastSelTabIndex = e.TabPageIndex;
      }
    }

    // maximize / minimize controller sizeBtn button
    private void onMinimizeClick(object sender, System.EventArgs e)
    {
      // Each click flips the state; for example, false becomes true, Panel2 collapses and the
      // Minimize image appears.
      m_maximized = !m_maximized;
      m_splitMain.Panel2Collapsed = m_maximized;
      m_sizeBtn.Image = m_maximized ? Images.Minimize : Images.Maximize;
      minimizeTip.Active = m_maximized;
      maximizeTip.Active = !m_maximized;
      if (maximizeDelegate != null)
        maximizeDelegate(m_maximized);
}

    // toggle button
    private void onDimCheckedChange(object sender, EventArgs e)
    {
      // The geometry control receives the checkbox state directly on each change.
      m_GeometryControl.dimValuesForSolid = m_chkDim.Checked;
    }

    private void onGeomViewModeChanged(object sender, EventArgs e)
    {
      // The panel takes the geometry background for solid geometry and is transparent otherwise.
      if(m_GeometryControl.solidGeomSelected) {
        // show dimensions
        m_chkDim.Visible = true;
        m_btnsPnl.BackColor = CGeometryControl.gmBackgroundColor();
      }
      else {
        // don't have dimension properties currently unless it is solid geometry
        m_chkDim.Visible = false;
        m_btnsPnl.BackColor = Color.Transparent;
      }
      // Passing true also repaints the child checkbox and button against the new background.
      m_btnsPnl.Invalidate(true);
    }

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CProductView));
      this.m_splitMain = new System.Windows.Forms.SplitContainer();
      this.m_btnsPnl = new System.Windows.Forms.Panel();
      this.m_chkDim = new System.Windows.Forms.CheckBox();
      this.m_sizeBtn = new System.Windows.Forms.Button();
      this.m_GeometryControl = new BrowserControlLib.CGeometryControl();
      this.m_tabDetails = new System.Windows.Forms.TabControl();
      this.m_tabProperties = new System.Windows.Forms.TabPage();
      this.m_propertyGrid = new System.Windows.Forms.PropertyGrid();
      this.maximizeTip = new System.Windows.Forms.ToolTip(this.components);
      this.minimizeTip = new System.Windows.Forms.ToolTip(this.components);
      this.showDimensionsTip = new System.Windows.Forms.ToolTip(this.components);
      this.m_splitMain.Panel1.SuspendLayout();
      this.m_splitMain.Panel2.SuspendLayout();
      this.m_splitMain.SuspendLayout();
      this.m_btnsPnl.SuspendLayout();
      this.m_tabDetails.SuspendLayout();
      this.m_tabProperties.SuspendLayout();
      this.SuspendLayout();
            //
      // m_splitMain
      //
      resources.ApplyResources(this.m_splitMain, "m_splitMain");
      this.m_splitMain.Name = "m_splitMain";
            //
      // m_splitMain.Panel1
      //
      this.m_splitMain.Panel1.Controls.Add(this.m_btnsPnl);
      this.m_splitMain.Panel1.Controls.Add(this.m_GeometryControl);
            //
      // m_splitMain.Panel2
      //
      this.m_splitMain.Panel2.Controls.Add(this.m_tabDetails);
            //
      // m_btnsPnl
      //
      resources.ApplyResources(this.m_btnsPnl, "m_btnsPnl");
      this.m_btnsPnl.BackColor = System.Drawing.SystemColors.Window;
      this.m_btnsPnl.Controls.Add(this.m_chkDim);
      this.m_btnsPnl.Controls.Add(this.m_sizeBtn);
      this.m_btnsPnl.Name = "m_btnsPnl";
            //
      // m_chkDim
      //
      resources.ApplyResources(this.m_chkDim, "m_chkDim");
      this.m_chkDim.BackColor = System.Drawing.SystemColors.Control;
      this.m_chkDim.Image = global::BrowserControlLib.Properties.Images.Dimensions;
      this.m_chkDim.Name = "m_chkDim";
      this.showDimensionsTip.SetToolTip(this.m_chkDim, resources.GetString("m_chkDim.ToolTip"));
      this.m_chkDim.UseVisualStyleBackColor = false;
      this.m_chkDim.CheckedChanged += new System.EventHandler(this.onDimCheckedChange);
            //
      // m_sizeBtn
      //
      resources.ApplyResources(this.m_sizeBtn, "m_sizeBtn");
      this.m_sizeBtn.BackColor = System.Drawing.SystemColors.Control;
      this.m_sizeBtn.Image = global::BrowserControlLib.Properties.Images.Maximize;
      this.m_sizeBtn.Name = "m_sizeBtn";
      this.maximizeTip.SetToolTip(this.m_sizeBtn, resources.GetString("m_sizeBtn.ToolTip"));
      this.minimizeTip.SetToolTip(this.m_sizeBtn, resources.GetString("m_sizeBtn.ToolTip1"));
      this.m_sizeBtn.UseVisualStyleBackColor = false;
      this.m_sizeBtn.Click += new System.EventHandler(this.onMinimizeClick);
            //
      // m_GeometryControl
      //
      this.m_GeometryControl.dimValuesForSolid = false;
      resources.ApplyResources(this.m_GeometryControl, "m_GeometryControl");
      this.m_GeometryControl.Name = "m_GeometryControl";
      this.m_GeometryControl.ShowGeomControlsDelegate = null;
      this.m_GeometryControl.temporary3DImage = ((System.Drawing.Image)(resources.GetObject("m_GeometryControl.temporary3DImage")));
      this.m_GeometryControl.temporary3DImageVisible = true;
      this.m_GeometryControl.wireFrameImage = ((System.Drawing.Image)(resources.GetObject("m_GeometryControl.wireFrameImage")));
            //
      // m_tabDetails
      //
      this.m_tabDetails.Controls.Add(this.m_tabProperties);
      resources.ApplyResources(this.m_tabDetails, "m_tabDetails");
      this.m_tabDetails.Name = "m_tabDetails";
      this.m_tabDetails.SelectedIndex = 0;
            //
      // m_tabProperties
      //
      this.m_tabProperties.Controls.Add(this.m_propertyGrid);
      resources.ApplyResources(this.m_tabProperties, "m_tabProperties");
      this.m_tabProperties.Name = "m_tabProperties";
      this.m_tabProperties.UseVisualStyleBackColor = true;
            //
      // m_propertyGrid
      //
      resources.ApplyResources(this.m_propertyGrid, "m_propertyGrid");
      this.m_propertyGrid.Name = "m_propertyGrid";
      this.m_propertyGrid.ToolbarVisible = false;
            //
      // CProductView
      //
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.m_splitMain);
      this.Name = "CProductView";
      this.m_splitMain.Panel1.ResumeLayout(false);
      this.m_splitMain.Panel2.ResumeLayout(false);
      this.m_splitMain.ResumeLayout(false);
      this.m_btnsPnl.ResumeLayout(false);
      this.m_tabDetails.ResumeLayout(false);
      this.m_tabProperties.ResumeLayout(false);
      this.ResumeLayout(false);
    }
  }

}
