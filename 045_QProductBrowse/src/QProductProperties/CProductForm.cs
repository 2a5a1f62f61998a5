/*
 * Base WinForms dialog that shows one product item in a split layout. The left side holds a
 * product view and optional web and design-software links; the right side holds the Select and
 * Close buttons. A caller creates a subclass, calls init with the item, and only then calls
 * ShowDialog. init runs the virtual initControls and init hooks in that order and hooks
 * onFormShown, which builds the geometry view once the form is displayed. Clicking a link hands
 * the item to the shared product searcher, which starts an external browser or design tool.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using QProductBrowse.Common;
using QProductBrowse.Interfaces;
using QProductBrowse.QProductBrowserForm;
using QProductBrowse.QProductBrowserForm.QProductBrowseThreading;
using MagiQpdSrv;

using BrowserControlLib;



namespace QProductProperties
{
    /// <summary>
    /// The constructor is protected, so instances come only from subclasses such as
    /// CProductPropertiesForm.
    /// </summary>
    class CProductForm : Form
    {
        ////////////////////////////////////////////////////////////////////////////////////////////
        // Constructor & initialization
        ////////////////////////////////////////////////////////////////////////////////////////////

        protected CProductForm()
        {       
            m_initOk = false;
            // showDiagram defaults to true; callers can only switch it off before init.
            m_showDiagram = true;

            InitializeComponent();

            this.m_productView.mainSplit.Orientation = Orientation.Horizontal;
            // Places the product view's inner splitter 30 pixels above the bottom of the left
            // panel; for example, a 500-pixel-high panel gives a distance of 470.
            this.m_productView.mainSplit.SplitterDistance = m_splitMain.Panel1.Height - 30;
        }

        /// <summary>
        /// Hides Form.ShowDialog() and refuses to open until init has completed; the inherited
        /// ShowDialog(IWin32Window) overload does not make this check.
        /// </summary>
        public System.Windows.Forms.DialogResult ShowDialog()
        {
            if (!m_initOk)
            {
                throw new System.InvalidOperationException("Initialization not done");
            }

            return base.ShowDialog();
        }

        public bool init(IProductPropertiesItem ppiSize)
        {
            // The item is stored before the hooks run because overrides such as the showDiagram
            // getter in CProductPropertiesForm read it.
            m_productItem = ppiSize;

            initControls();
            init();

            // Each call adds another subscription, so calling init twice would run onFormShown
            // twice.
            this.Shown += this.onFormShown;

            m_initOk = true;

            // Always true in this class; ShowDialog checks the m_initOk flag set just above.
            return true;
        }

        /// <summary>
        /// Here this is only a stored flag; CProductPropertiesForm overrides the getter to add
        /// item-based conditions.
        /// </summary>
        public virtual bool showDiagram
        {
            get
            {
                return m_showDiagram;
            }

            set
            {
                m_showDiagram = value;
            }
        }

        ////////////////////////////////////////////////////////////////////////////////////////////
        // Event handler
        ////////////////////////////////////////////////////////////////////////////////////////////
                       
        protected virtual void onFormShown (object sender, EventArgs e)
        {
            // Form.Shown fires only on the first display, so the image manager initialization and
            // the geometry control happen once per form.
            CImageManager.Instance.Initialize();

            this.m_geometryViewCtrl = new CGeometryViewControl((this.m_productView.geometryControl));
            m_geometryViewCtrl.display (this.m_productItem);
        }

        protected virtual void onWebLinkClicked (object sender, LinkLabelLinkClickedEventArgs  e)
        {
            var psi = this.m_productItem.productItem;
            // The item is copied into a local because the searcher takes it by ref.
            CProductSearchManager.instance.productSearcher.startWebBrowser (ref psi);
        }

        protected virtual void onDesignToolLinkClicked (object sender, LinkLabelLinkClickedEventArgs e)
        {
            var psi = this.m_productItem.productItem;
            CProductSearchManager.instance.productSearcher.startDesignSoftware (ref psi);
        }

        protected void hideRightPane()
        {
            // The new width keeps the left panel plus half the splitter; for example, a distance
            // of 400 and a splitter width of 4 give 402. The height stays unchanged.
            Size newSize = new Size (m_splitMain.SplitterDistance + m_splitMain.SplitterWidth / 2, this.Size.Height);
            this.Size                 = newSize;
            m_splitMain.Panel2Collapsed = true;
        }

        protected virtual void init()
        {   
            if (this.m_productItem.hasWebLink)
            {
                // Adding the label to the flow panel moves it out of Panel1, where
                // InitializeComponent placed it, and makes it visible.
                this.m_linkLayout.Controls.Add(this.m_lblManuLink);
                this.m_lblManuLink.Visible = true;
            }
            if (this.m_productItem.hasDesignSoftware)
            {
                this.m_linkLayout.Controls.Add(this.m_lblManuTool);
                this.m_lblManuTool.Visible = true;
            }
        }

        protected virtual void initControls()
        {
            // Subclasses that override initControls without calling base keep the right pane
            // visible.
            hideRightPane();
        }

        ////////////////////////////////////////////////////////////////////////////////////////////
        // Implementation
        ////////////////////////////////////////////////////////////////////////////////////////////
           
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CProductForm));
            this.m_splitMain = new System.Windows.Forms.SplitContainer();
            this.m_lblManuLink = new System.Windows.Forms.LinkLabel();
            this.m_lblManuTool = new System.Windows.Forms.LinkLabel();
            this.m_productView = new BrowserControlLib.CProductView();
            this.m_linkLayout = new System.Windows.Forms.FlowLayoutPanel();
            this.m_btnSelect = new System.Windows.Forms.Button();
            this.m_btnClose = new System.Windows.Forms.Button();
            this.m_splitMain.Panel1.SuspendLayout();
            this.m_splitMain.Panel2.SuspendLayout();
            this.m_splitMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_splitMain
            // 
            resources.ApplyResources(this.m_splitMain, "m_splitMain");
            this.m_splitMain.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.m_splitMain.Name = "m_splitMain";
            // 
            // m_splitMain.Panel1
            // 
            this.m_splitMain.Panel1.Controls.Add(this.m_lblManuLink);
            this.m_splitMain.Panel1.Controls.Add(this.m_lblManuTool);
            this.m_splitMain.Panel1.Controls.Add(this.m_productView);
            // 
            // m_splitMain.Panel2
            // 
            this.m_splitMain.Panel2.Controls.Add(this.m_linkLayout);
            this.m_splitMain.Panel2.Controls.Add(this.m_btnSelect);
            this.m_splitMain.Panel2.Controls.Add(this.m_btnClose);
            // 
            // m_lblManuLink
            // 
            resources.ApplyResources(this.m_lblManuLink, "m_lblManuLink");
            this.m_lblManuLink.Name = "m_lblManuLink";
            this.m_lblManuLink.TabStop = true;
            this.m_lblManuLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.onWebLinkClicked);
            // 
            // m_lblManuTool
            // 
            resources.ApplyResources(this.m_lblManuTool, "m_lblManuTool");
            this.m_lblManuTool.Name = "m_lblManuTool";
            this.m_lblManuTool.TabStop = true;
            this.m_lblManuTool.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.onDesignToolLinkClicked);
            // 
            // m_productView
            // 
            resources.ApplyResources(this.m_productView, "m_productView");
            this.m_productView.maximizeDelegate = null;
            this.m_productView.Name = "m_productView";
            // 
            // m_linkLayout
            // 
            resources.ApplyResources(this.m_linkLayout, "m_linkLayout");
            this.m_linkLayout.Name = "m_linkLayout";
            // 
            // m_btnSelect
            // 
            resources.ApplyResources(this.m_btnSelect, "m_btnSelect");
            this.m_btnSelect.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_btnSelect.Name = "m_btnSelect";
            this.m_btnSelect.UseVisualStyleBackColor = true;
            // 
            // m_btnClose
            // 
            resources.ApplyResources(this.m_btnClose, "m_btnClose");
            this.m_btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnClose.Name = "m_btnClose";
            this.m_btnClose.UseVisualStyleBackColor = true;
            // 
            // CProductForm
            // 
            this.AcceptButton = this.m_btnSelect;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_btnClose;
            this.Controls.Add(this.m_splitMain);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CProductForm";
            this.ShowInTaskbar = false;
            this.m_splitMain.Panel1.ResumeLayout(false);
            this.m_splitMain.Panel1.PerformLayout();
            this.m_splitMain.Panel2.ResumeLayout(false);
            this.m_splitMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }
                 
        ///<summary>
        /// Geometry View Control.
        ///</summary>
        protected CGeometryViewControl m_geometryViewCtrl;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Initialization flag
        /// </summary>
        protected bool m_initOk;

        /// <summary>
        /// Product Item
        /// </summary>
        protected IProductPropertiesItem  m_productItem; 

        /// <summary>
        /// Flag if diagram should be shown, even if posiible
        /// </summary>
        bool m_showDiagram;

        private System.Windows.Forms.LinkLabel m_lblManuLink;
        protected System.Windows.Forms.SplitContainer m_splitMain;
        protected System.Windows.Forms.Button m_btnClose;
        protected System.Windows.Forms.Button m_btnSelect;
        protected BrowserControlLib.CProductView m_productView;
        private System.Windows.Forms.LinkLabel m_lblManuTool;
        private System.Windows.Forms.FlowLayoutPanel m_linkLayout;
    }
}
