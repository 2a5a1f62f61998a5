/*
 * Implements the product browser window: a left tab strip (product tree, search, data source and
 * settings) beside a right pane that holds the product list and the product view. Through
 * IBrowserForm it hands its controls and their wrapper controllers to CFormDirector, and it
 * forwards user actions such as tree selection, search, filters, source, language, accept and
 * closing to the director's handle methods. The constructor must store the director, then run
 * InitializeComponent, then initComponents. initComponents wraps the designer-built controls and
 * binds view models as DataContext of the hosted WPF user controls. The product pane starts hidden
 * behind a background image.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using QProductBrowse.Properties;
using QProductBrowse.Interfaces;
using QProductBrowse.Common;
using QProductBrowse;

namespace QProductBrowse.QProductBrowserForm
{
    /// <summary>
    /// Main form for product browser
    /// </summary>
    class frmMain : Form, IBrowserForm
    {
        private System.ComponentModel.IContainer components;
        private SplitContainer splitMain;
        private TabControl m_tabMain;
        private TabPage m_tabPageAll;
        private BrowserControlLib.CustomTreeview m_treeProducts;
        private TabPage m_tabPageSearch;
        private Button m_btnSelect;
        private Button m_btnCancel;
        private Button m_btnBrowse;
        private TextBox m_txtSourcePath;
        private RadioButton m_radioLocal;
        private RadioButton m_radioCloud;
        private TabPage m_tabPageSource;
        private Label m_lblPcFilter;
        private GroupBox m_grpDataSource;
        private GroupBox groupBox1;
        private CheckedListBox m_chkLstPcFilter;
        private Label m_lblMAreaFilter;
        private ListBox m_lstMAreaFilter;
        private ImageList tabProductsImages;
        private ImageList tabMainImages;
        private ToolStripStatusLabel m_statusLabel;
        private StatusStrip m_statusStrip;
        private System.Windows.Forms.Integration.ElementHost productListHost;
        private BrowserControlLib.ProductsListUC picProductListUC;
        private System.Windows.Forms.Integration.ElementHost SearchHost;
        private BrowserControlLib.SearchParamsUC searchUC;
        private BrowserControlLib.CProductView m_productView;
        private SplitContainer splitProductVert;
        private CheckBox m_chkSizeOnly;
        private GroupBox m_grpSettingsOther;
        private ListBox m_lstLng;
        private Label m_lblDesLng;

        /// <summary>
        /// Shared by every forwarding handler and by initComponents, which reads its settings when
        /// building the tree control.
        /// </summary>
        private CFormDirector m_formDirector;        

        protected CProductTreeControl m_treeControl;
        protected CPicProductListVM m_picProductListVM;
        protected CSearchParamsVM m_searchParamsVM;        


        /// <summary>
        /// Points at m_picProductListVM once initComponents has run.
        /// </summary>
        protected IProductListControl activeProductList { get; set; }

        protected CGeometryViewControl m_geometryViewCtrl;
        protected CProductTabControl m_diagramCtrl;

        public frmMain(CFormDirector formDirector)
        {
            // Stored before anything else because initComponents passes the director and its
            // settings to the view models and tree factory.
            m_formDirector = formDirector;
            InitializeComponent();   
            
            // Needs the controls created by InitializeComponent, so it cannot move above that
            // call.
            initComponents();
            setProductControlsVisibility(false);
        }

        /// <summary>
        /// Set by numberInput_KeyDown and read by numberInput_KeyPress for the same keystroke,
        /// since only KeyPress can suppress the typed character.
        /// </summary>
        private bool m_nonNumberEntered;


        #region IBrowserForm

        public IPresentationControl gmModelControl
        {
            get { return m_geometryViewCtrl; }
        }

        public IPresentationControl productInfoControl
        {
            get { return m_diagramCtrl; }
        }

        public IBrowseControl browseControl
        {
            get { return m_treeControl; }
        }

        public IProductListControl productListControl
        {
            get { return m_picProductListVM; }
        }

        public CheckedListBox partClassControl
        {
            get { return m_chkLstPcFilter as CheckedListBox; }
        }

        public ListBox MarketAreaControl
        {
            get { return m_lstMAreaFilter as ListBox; }
        }

        public System.Windows.Forms.Form mainForm
        {
            get { return this; }
        }

        public Control productSelectionControl
        {
            get { return m_btnSelect as Button; }
        }

        public CheckBox sizeSelectionControl
        {
            get { return m_chkSizeOnly as CheckBox; }
        }


        /// <summary>
        /// The cloud choice shows a resource caption instead of a path. Checking m_radioLocal
        /// unchecks m_radioCloud in the same group box, which raises m_radioCloud_CheckedChanged
        /// and calls handleSourceChange(false). Checking an already checked radio raises nothing.
        /// </summary>
        public void setDataSourceSettings(string path, bool useCloud)
        {
            if (useCloud)
            {
                m_txtSourcePath.Text = Properties.Resources.Txt_OnlineDb;
                m_radioCloud.Checked = true;
            }
            else
            {
                m_txtSourcePath.Text = path;
                m_radioLocal.Checked = true;
            }            
        }        
        #endregion IBrowserForm

        public void setStatusText(string status)
        {
            m_statusLabel.Text = status;
        }

        public void setTabControlState(bool enabled)
        {
            m_tabMain.Enabled = enabled;
        }

        /// <summary>
        /// Entries are appended to what the list already holds. Assigning SelectedItem raises
        /// SelectedIndexChanged, which reports the language to the director. If no key equals
        /// selectedLngId, nothing is selected.
        /// </summary>
        public void setDescriptionLanguages(Dictionary<int, string> lngs, int selectedLngId)
        {
            foreach (KeyValuePair<int, string> kpair in lngs)
            {                
                m_lstLng.Items.Add(kpair.Value);
                if (kpair.Key == selectedLngId)
                    m_lstLng.SelectedItem = kpair.Value;
            }
        }

        /// <summary>
        /// Inside BeginInit/EndInit, Items is set to null and then back to the same collection, so
        /// the list gets a fresh assignment without the data changing.
        /// </summary>
        public void refreshProductList()
        {
            picProductListUC.BeginInit();
            var items = m_picProductListVM.Items;
            m_picProductListVM.Items = null;
            m_picProductListVM.Items = items;
            picProductListUC.EndInit();
        }

        /// <summary>
        /// When hidden, Panel2 shows only the background image instead of the product split
        /// container.
        /// </summary>
        public void setProductControlsVisibility(bool pVisible)
        {
            splitMain.Panel2.BackgroundImage = pVisible ? null : Properties.Images.ObvaDex;
            splitProductVert.Visible = pVisible;
        }

        /// <summary>
        /// Passing true collapses the list panel and so maximizes the product view. The method is
        /// handed to m_productView as maximizeDelegate. The zoom is reset because the view's size
        /// changes.
        /// </summary>
        public void SetProductListVisibility(bool pVisible)
        {
            splitProductVert.Panel1Collapsed = pVisible;
            m_geometryViewCtrl.resetZoom(false);
        }

        protected override void OnFormClosing(System.Windows.Forms.FormClosingEventArgs e)
        {
            // The director is told before base raises the FormClosing event.
            m_formDirector.handleClosing();
            base.OnFormClosing(e);
        }

        #region EventHandlers

        private void m_treeProducts_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Nodes that do not implement IProductBrowseItem are ignored.
            var nodeVM = e.Node as IProductBrowseItem;
            if (nodeVM == null)
                return;
            m_formDirector.handleBrowseSelected(nodeVM);
        }

        private void m_btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void m_btnSelect_Click(object sender, EventArgs e)
        {
            // The director accepts first, then the form closes. The button's DialogResult is OK,
            // so a modal caller sees OK.
            m_formDirector.handleAccept();
            Close();
        }

        private void m_btnSearch_Click(object sender, EventArgs e)
        {
            m_formDirector.handleProductSearch(m_searchParamsVM.searchFilter);
        }

        private void m_tabMain_Selected(object sender, TabControlEventArgs e)
        {
            // Index 0 is the tree page and 1 the search page. Selecting the settings page at index
            // 2 leaves the browse state unchanged.
            if (e.TabPageIndex == 0)
                m_formDirector.handleBrowseStateChange(BrowseState.Normal);
            else if (e.TabPageIndex == 1)
                m_formDirector.handleBrowseStateChange(BrowseState.Search);
        }

        private void m_txtQSearch_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter runs the same search as the search button.
            if (e.KeyCode == Keys.Enter)
                m_btnSearch_Click(sender, e);
        }

        private void onTextSearchEnter(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
                m_btnSearch_Click(sender, e);
        }

        private void numberInput_KeyDown(object sender, KeyEventArgs e)
        {
            // Example: top-row '5' gives D5, which is in range and not flagged. 'A' is outside
            // both digit ranges and is not Back, so it is flagged. Shift+5 is flagged by the
            // modifier check, which compares for Shift alone.
            m_nonNumberEntered = false;
            if (e.KeyCode < Keys.D0 || e.KeyCode > Keys.D9)
            {
                if (e.KeyCode < Keys.NumPad0 || e.KeyCode > Keys.NumPad9)
                {
                    if (e.KeyCode != Keys.Back)
                        m_nonNumberEntered = true;
                }
            }
            if (Control.ModifierKeys == Keys.Shift)
            {
                m_nonNumberEntered = true;
            }
        }

        private void numberInput_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Marking the event handled keeps the flagged character out of the text box.
            if (m_nonNumberEntered)
                e.Handled = true;
        }

        private void m_chkLstPcFilter_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // ItemCheck fires before the state changes, so CheckedItems still holds the old set,
            // and the new set is built by hand. Example: items 3, 5, 7 with 3 and 5 checked.
            // Unchecking 5 keeps only 3, giving [3]. Checking 7 keeps 3 and 5 and appends 7,
            // giving [3,5,7]. Items must be boxed ints for the casts.
            var checkedListBox = sender as CheckedListBox;
            var idList = new List<int>();
            foreach (object o in checkedListBox.CheckedItems)            
                if(e.NewValue == CheckState.Checked || !checkedListBox.Items[e.Index].Equals(o))
                    idList.Add((int) o);
            if (e.NewValue == CheckState.Checked)
                idList.Add((int) checkedListBox.Items[e.Index]);

            m_formDirector.handlePartClassChange(idList);
        }

        private void m_lstMAreaFilter_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_formDirector.handleMarketAreaChange();
        }

        private void m_radioCloud_CheckedChanged(object sender, EventArgs e)
        {
            // Only the cloud radio is wired, so switching to local arrives here as the cloud radio
            // turning unchecked. Browse is enabled only for the local source.
            var radio = (RadioButton)sender;
            var useCloud = radio.Checked;
            m_btnBrowse.Enabled = !useCloud;
            m_formDirector.handleSourceChange(useCloud);
        }
        
        private void m_btnBrowse_Click(object sender, EventArgs e)
        {
            // If handleLocalFolderBrowse throws OperationCanceledException, the exception is
            // swallowed and handleSourceChange is skipped.
            try
            {
                m_formDirector.handleLocalFolderBrowse();
                m_formDirector.handleSourceChange(false);
            }
            catch (OperationCanceledException) { }
        }


        private void frmMain_FormClosed(object sender, FormClosedEventArgs e)
        {
         
        }

        private void m_lstLng_SelectedIndexChanged(object sender, EventArgs e)
        {
            var listBox = sender as ListBox;
            // With no selection the director receives null.
            m_formDirector.handleLanguageChange(listBox.SelectedItem == null ? null : listBox.SelectedItem as string);
        }
        #endregion EventHandlers

        protected TreeView activeProductTree()
        {
            // Only the direct children of the selected page are searched, and null comes back if
            // none is a TreeView. At construction the designer leaves the first page selected.
            foreach (Control ctrl in m_tabMain.SelectedTab.Controls)
            {
                if(ctrl is TreeView)
                    return ctrl as TreeView;
            }
            return null;
        }

        private void initComponents()
        {
            // Subscribed here rather than in the designer code, so tab changes reach the director
            // only after initComponents.
            m_tabMain.Selected += new TabControlEventHandler(m_tabMain_Selected);

            // Both presentation wrappers sit over the same m_productView: one over its geometry
            // control, one over the whole view.
            m_geometryViewCtrl = new CGeometryViewControl(m_productView.geometryControl);           
            m_diagramCtrl = new CProductTabControl(m_productView);

            m_treeControl = CProductTreeControlFactory.createTreeControl(activeProductTree(), m_formDirector.settings);
            m_treeControl.itemSelected += new TreeViewEventHandler(m_treeProducts_AfterSelect);

            // The view models get the director so the WPF controls can call back into it. Binding
            // them as DataContext connects the hosted controls.
            m_picProductListVM = new CPicProductListVM(m_formDirector);
            picProductListUC.DataContext = m_picProductListVM;

            m_searchParamsVM = new CSearchParamsVM(m_formDirector);
            searchUC.DataContext = m_searchParamsVM;

            // The search view model starts with the shared common filter from the search manager
            // singleton.
            m_searchParamsVM.setPredefinedSearchParams(CProductSearchManager.instance.commonFilter);
            m_productView.maximizeDelegate = SetProductListVisibility;

            activeProductList = m_picProductListVM;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container's components are disposed here.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            this.splitMain = new System.Windows.Forms.SplitContainer();
            this.m_tabMain = new System.Windows.Forms.TabControl();
            this.m_tabPageAll = new System.Windows.Forms.TabPage();
            this.m_treeProducts = new BrowserControlLib.CustomTreeview(this.components);
            this.m_tabPageSearch = new System.Windows.Forms.TabPage();
            this.SearchHost = new System.Windows.Forms.Integration.ElementHost();
            this.searchUC = new BrowserControlLib.SearchParamsUC();
            this.m_tabPageSource = new System.Windows.Forms.TabPage();
            this.m_grpSettingsOther = new System.Windows.Forms.GroupBox();
            this.m_lstLng = new System.Windows.Forms.ListBox();
            this.m_lblDesLng = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_lstMAreaFilter = new System.Windows.Forms.ListBox();
            this.m_chkLstPcFilter = new System.Windows.Forms.CheckedListBox();
            this.m_lblMAreaFilter = new System.Windows.Forms.Label();
            this.m_lblPcFilter = new System.Windows.Forms.Label();
            this.m_grpDataSource = new System.Windows.Forms.GroupBox();
            this.m_btnBrowse = new System.Windows.Forms.Button();
            this.m_txtSourcePath = new System.Windows.Forms.TextBox();
            this.m_radioCloud = new System.Windows.Forms.RadioButton();
            this.m_radioLocal = new System.Windows.Forms.RadioButton();
            this.tabMainImages = new System.Windows.Forms.ImageList(this.components);
            this.splitProductVert = new System.Windows.Forms.SplitContainer();
            this.productListHost = new System.Windows.Forms.Integration.ElementHost();
            this.picProductListUC = new BrowserControlLib.ProductsListUC();
            this.m_chkSizeOnly = new System.Windows.Forms.CheckBox();
            this.m_btnSelect = new System.Windows.Forms.Button();
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.m_productView = new BrowserControlLib.CProductView();
            this.tabProductsImages = new System.Windows.Forms.ImageList(this.components);
            this.m_statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.m_statusStrip = new System.Windows.Forms.StatusStrip();
            this.splitMain.Panel1.SuspendLayout();
            this.splitMain.Panel2.SuspendLayout();
            this.splitMain.SuspendLayout();
            this.m_tabMain.SuspendLayout();
            this.m_tabPageAll.SuspendLayout();
            this.m_tabPageSearch.SuspendLayout();
            this.m_tabPageSource.SuspendLayout();
            this.m_grpSettingsOther.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.m_grpDataSource.SuspendLayout();
            this.splitProductVert.Panel1.SuspendLayout();
            this.splitProductVert.Panel2.SuspendLayout();
            this.splitProductVert.SuspendLayout();
            this.m_statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitMain
            // 
            resources.ApplyResources(this.splitMain, "splitMain");
            this.splitMain.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitMain.Name = "splitMain";
            // 
            // splitMain.Panel1
            // 
            this.splitMain.Panel1.Controls.Add(this.m_tabMain);
            // 
            // splitMain.Panel2
            // 
            this.splitMain.Panel2.Controls.Add(this.splitProductVert);
            // 
            // m_tabMain
            // 
            this.m_tabMain.Controls.Add(this.m_tabPageAll);
            this.m_tabMain.Controls.Add(this.m_tabPageSearch);
            this.m_tabMain.Controls.Add(this.m_tabPageSource);
            resources.ApplyResources(this.m_tabMain, "m_tabMain");
            this.m_tabMain.ImageList = this.tabMainImages;
            this.m_tabMain.Multiline = true;
            this.m_tabMain.Name = "m_tabMain";
            this.m_tabMain.SelectedIndex = 0;
            this.m_tabMain.SizeMode = System.Windows.Forms.TabSizeMode.FillToRight;
            // 
            // m_tabPageAll
            // 
            this.m_tabPageAll.Controls.Add(this.m_treeProducts);
            resources.ApplyResources(this.m_tabPageAll, "m_tabPageAll");
            this.m_tabPageAll.Name = "m_tabPageAll";
            this.m_tabPageAll.UseVisualStyleBackColor = true;
            // 
            // m_treeProducts
            // 
            resources.ApplyResources(this.m_treeProducts, "m_treeProducts");
            this.m_treeProducts.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawAll;
            this.m_treeProducts.HideSelection = false;
            this.m_treeProducts.Name = "m_treeProducts";
            // 
            // m_tabPageSearch
            // 
            this.m_tabPageSearch.Controls.Add(this.SearchHost);
            resources.ApplyResources(this.m_tabPageSearch, "m_tabPageSearch");
            this.m_tabPageSearch.Name = "m_tabPageSearch";
            this.m_tabPageSearch.UseVisualStyleBackColor = true;
            // 
            // SearchHost
            // 
            this.SearchHost.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.SearchHost, "SearchHost");
            this.SearchHost.Name = "SearchHost";
            this.SearchHost.Child = this.searchUC;
            // 
            // m_tabPageSource
            // 
            this.m_tabPageSource.Controls.Add(this.m_grpSettingsOther);
            this.m_tabPageSource.Controls.Add(this.groupBox1);
            this.m_tabPageSource.Controls.Add(this.m_grpDataSource);
            resources.ApplyResources(this.m_tabPageSource, "m_tabPageSource");
            this.m_tabPageSource.Name = "m_tabPageSource";
            this.m_tabPageSource.UseVisualStyleBackColor = true;
            // 
            // m_grpSettingsOther
            // 
            this.m_grpSettingsOther.Controls.Add(this.m_lstLng);
            this.m_grpSettingsOther.Controls.Add(this.m_lblDesLng);
            resources.ApplyResources(this.m_grpSettingsOther, "m_grpSettingsOther");
            this.m_grpSettingsOther.Name = "m_grpSettingsOther";
            this.m_grpSettingsOther.TabStop = false;
            // 
            // m_lstLng
            // 
            resources.ApplyResources(this.m_lstLng, "m_lstLng");
            this.m_lstLng.FormattingEnabled = true;
            this.m_lstLng.Name = "m_lstLng";
            this.m_lstLng.SelectedIndexChanged += new System.EventHandler(this.m_lstLng_SelectedIndexChanged);
            // 
            // m_lblDesLng
            // 
            resources.ApplyResources(this.m_lblDesLng, "m_lblDesLng");
            this.m_lblDesLng.Name = "m_lblDesLng";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.m_lstMAreaFilter);
            this.groupBox1.Controls.Add(this.m_chkLstPcFilter);
            this.groupBox1.Controls.Add(this.m_lblMAreaFilter);
            this.groupBox1.Controls.Add(this.m_lblPcFilter);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // m_lstMAreaFilter
            // 
            resources.ApplyResources(this.m_lstMAreaFilter, "m_lstMAreaFilter");
            this.m_lstMAreaFilter.FormattingEnabled = true;
            this.m_lstMAreaFilter.Name = "m_lstMAreaFilter";
            this.m_lstMAreaFilter.SelectedIndexChanged += new System.EventHandler(this.m_lstMAreaFilter_SelectedIndexChanged);
            // 
            // m_chkLstPcFilter
            // 
            resources.ApplyResources(this.m_chkLstPcFilter, "m_chkLstPcFilter");
            this.m_chkLstPcFilter.CheckOnClick = true;
            this.m_chkLstPcFilter.FormattingEnabled = true;
            this.m_chkLstPcFilter.Name = "m_chkLstPcFilter";
            this.m_chkLstPcFilter.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.m_chkLstPcFilter_ItemCheck);
            // 
            // m_lblMAreaFilter
            // 
            resources.ApplyResources(this.m_lblMAreaFilter, "m_lblMAreaFilter");
            this.m_lblMAreaFilter.Name = "m_lblMAreaFilter";
            // 
            // m_lblPcFilter
            // 
            resources.ApplyResources(this.m_lblPcFilter, "m_lblPcFilter");
            this.m_lblPcFilter.Name = "m_lblPcFilter";
            // 
            // m_grpDataSource
            // 
            this.m_grpDataSource.Controls.Add(this.m_btnBrowse);
            this.m_grpDataSource.Controls.Add(this.m_txtSourcePath);
            this.m_grpDataSource.Controls.Add(this.m_radioCloud);
            this.m_grpDataSource.Controls.Add(this.m_radioLocal);
            resources.ApplyResources(this.m_grpDataSource, "m_grpDataSource");
            this.m_grpDataSource.Name = "m_grpDataSource";
            this.m_grpDataSource.TabStop = false;
            // 
            // m_btnBrowse
            // 
            resources.ApplyResources(this.m_btnBrowse, "m_btnBrowse");
            this.m_btnBrowse.Name = "m_btnBrowse";
            this.m_btnBrowse.UseVisualStyleBackColor = true;
            this.m_btnBrowse.Click += new System.EventHandler(this.m_btnBrowse_Click);
            // 
            // m_txtSourcePath
            // 
            resources.ApplyResources(this.m_txtSourcePath, "m_txtSourcePath");
            this.m_txtSourcePath.Name = "m_txtSourcePath";
            this.m_txtSourcePath.ReadOnly = true;
            // 
            // m_radioCloud
            // 
            resources.ApplyResources(this.m_radioCloud, "m_radioCloud");
            this.m_radioCloud.Checked = true;
            this.m_radioCloud.Name = "m_radioCloud";
            this.m_radioCloud.TabStop = true;
            this.m_radioCloud.UseVisualStyleBackColor = true;
            this.m_radioCloud.CheckedChanged += new System.EventHandler(this.m_radioCloud_CheckedChanged);
            // 
            // m_radioLocal
            // 
            resources.ApplyResources(this.m_radioLocal, "m_radioLocal");
            this.m_radioLocal.Name = "m_radioLocal";
            this.m_radioLocal.UseVisualStyleBackColor = true;
            // 
            // tabMainImages
            // 
            this.tabMainImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("tabMainImages.ImageStream")));
            this.tabMainImages.TransparentColor = System.Drawing.Color.Transparent;
            this.tabMainImages.Images.SetKeyName(0, "Tree.png");
            this.tabMainImages.Images.SetKeyName(1, "SearchMagnifier-16.png");
            this.tabMainImages.Images.SetKeyName(2, "Settings.png");
            // 
            // splitProductVert
            // 
            resources.ApplyResources(this.splitProductVert, "splitProductVert");
            this.splitProductVert.BackColor = System.Drawing.Color.Transparent;
            this.splitProductVert.Name = "splitProductVert";
            // 
            // splitProductVert.Panel1
            // 
            this.splitProductVert.Panel1.BackColor = System.Drawing.Color.Transparent;
            this.splitProductVert.Panel1.Controls.Add(this.productListHost);
            this.splitProductVert.Panel1.Controls.Add(this.m_chkSizeOnly);
            // 
            // splitProductVert.Panel2
            // 
            this.splitProductVert.Panel2.BackColor = System.Drawing.Color.Transparent;
            this.splitProductVert.Panel2.Controls.Add(this.m_btnSelect);
            this.splitProductVert.Panel2.Controls.Add(this.m_btnCancel);
            this.splitProductVert.Panel2.Controls.Add(this.m_productView);
            // 
            // productListHost
            // 
            resources.ApplyResources(this.productListHost, "productListHost");
            this.productListHost.Name = "productListHost";
            this.productListHost.Child = this.picProductListUC;
            // 
            // m_chkSizeOnly
            // 
            resources.ApplyResources(this.m_chkSizeOnly, "m_chkSizeOnly");
            this.m_chkSizeOnly.Name = "m_chkSizeOnly";
            this.m_chkSizeOnly.UseVisualStyleBackColor = true;
            // 
            // m_btnSelect
            // 
            resources.ApplyResources(this.m_btnSelect, "m_btnSelect");
            this.m_btnSelect.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_btnSelect.Name = "m_btnSelect";
            this.m_btnSelect.UseVisualStyleBackColor = true;
            this.m_btnSelect.Click += new System.EventHandler(this.m_btnSelect_Click);
            // 
            // m_btnCancel
            // 
            resources.ApplyResources(this.m_btnCancel, "m_btnCancel");
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            this.m_btnCancel.Click += new System.EventHandler(this.m_btnCancel_Click);
            // 
            // m_productView
            // 
            resources.ApplyResources(this.m_productView, "m_productView");
            this.m_productView.maximizeDelegate = null;
            this.m_productView.Name = "m_productView";
            // 
            // tabProductsImages
            // 
            this.tabProductsImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("tabProductsImages.ImageStream")));
            this.tabProductsImages.TransparentColor = System.Drawing.Color.Transparent;
            this.tabProductsImages.Images.SetKeyName(0, "list.png");
            this.tabProductsImages.Images.SetKeyName(1, "Previews.png");
            // 
            // m_statusLabel
            // 
            this.m_statusLabel.Name = "m_statusLabel";
            resources.ApplyResources(this.m_statusLabel, "m_statusLabel");
            // 
            // m_statusStrip
            // 
            this.m_statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_statusLabel});
            resources.ApplyResources(this.m_statusStrip, "m_statusStrip");
            this.m_statusStrip.Name = "m_statusStrip";
            // 
            // frmMain
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_btnCancel;
            this.Controls.Add(this.m_statusStrip);
            this.Controls.Add(this.splitMain);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmMain";
            this.ShowInTaskbar = false;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmMain_FormClosed);
            this.splitMain.Panel1.ResumeLayout(false);
            this.splitMain.Panel2.ResumeLayout(false);
            this.splitMain.ResumeLayout(false);
            this.m_tabMain.ResumeLayout(false);
            this.m_tabPageAll.ResumeLayout(false);
            this.m_tabPageSearch.ResumeLayout(false);
            this.m_tabPageSource.ResumeLayout(false);
            this.m_grpSettingsOther.ResumeLayout(false);
            this.m_grpSettingsOther.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.m_grpDataSource.ResumeLayout(false);
            this.m_grpDataSource.PerformLayout();
            this.splitProductVert.Panel1.ResumeLayout(false);
            this.splitProductVert.Panel2.ResumeLayout(false);
            this.splitProductVert.Panel2.PerformLayout();
            this.splitProductVert.ResumeLayout(false);
            this.m_statusStrip.ResumeLayout(false);
            this.m_statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
