/*
 * Shows process diagrams for a selected product item in tab pages of a shared TabControl, with one
 * info field that moves between the diagram tabs. The abstract base owns that info field and sends
 * its click and resize events to hooks in derived classes. It also tracks whether the user last
 * chose a diagram tab, which it recognises by a name prefix. m_selfChange marks tab changes made
 * by the code itself, so the selection handlers ignore them. The flow-product subclass builds one
 * tab per process id from its calculator, remembers a clicked operating point per process and
 * turns PNG streams into bitmaps. The single-process subclass keeps one diagram tab whose header
 * comes from the derived class.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using BrowserControlLib;
using MagiQpdSrv;
using QProductBrowse.Interfaces;
using QProductBrowse.Properties;
using QProductBrowse.QProductBrowserForm;

namespace QProductBrowse.Common
{
    /// <summary>
    /// Shares one TabControl with other pages, and treats as its own only the pages whose Name
    /// contains TAB_NAME_PREFIX; every clear, count and selection check goes through isDiagramTab.
    /// </summary>
    abstract class CDiagramPicControl : IPresentationControl, IDisposable
    {
        public abstract void display(IProductItem pi);

        public abstract bool supportsItem(IProductItem pi);

        /// <summary>
        /// Redraws into m_infoField for the current selection; the info-field resize handler calls
        /// it only while a diagram tab is showing, since the image size comes from the info field.
        /// </summary>
        protected abstract void updateDiagram();

        /// <summary>
        /// Creates the single info field docked to fill and hooks its click and resize events;
        /// m_diagramTabSelected starts true so the first rebuild selects a diagram tab.
        /// </summary>
        public CDiagramPicControl(TabControl tab)
        {
            m_tab = tab;

            m_infoField = new CDiagramInfoField();
            m_infoField.SuspendLayout();
            m_infoField.Dock = DockStyle.Fill;
            m_infoField.Location = new System.Drawing.Point(6, 6);
            m_infoField.Name = "m_diagnfoField";
            m_infoField.TabIndex = 0;
            m_infoField.ResumeLayout();
            m_infoField.diagramClicked += new diagramPictureClickedDelegate(onInfoFieldDiagClick);
            m_infoField.SizeChanged += new EventHandler(onInfoFieldSizeChange);

            m_tab.Selected += new TabControlEventHandler(onTabSelected);

            m_diagramTabSelected = true;
        }

        /// <summary>
        /// Only the tab Selected handler is detached; a newly built delegate matches the one added
        /// in the constructor because delegate removal compares target and method.
        /// </summary>
        public void Dispose()
        {
            m_tab.Selected -= new TabControlEventHandler(onTabSelected);
        }

        public CDiagramInfoField infoField
        {
            get
            {
                return m_infoField;
            }
        }

        /// <summary>
        /// m_selfChange is raised around the tab removal so Selected events fired while pages
        /// disappear do not clear m_diagramTabSelected; the flag is then set back to true.
        /// </summary>
        public virtual void reset()
        {
            m_selfChange = true;
            clearTabs(true);
            m_infoField.reset();
            m_selfChange = false;
            m_diagramTabSelected = true;
        }

        protected virtual void onInfoFieldDiagClick(object sender, MouseEventArgs e)
        {
            processDiagramClick(e.X, e.Y);
        }

        protected virtual void onInfoFieldSizeChange(object sender, EventArgs e)
        {
            if (isDiagramTab(m_tab.SelectedTab))
            {
                updateDiagram();
            }
        }

        protected virtual void onTabSelected(object sender, TabControlEventArgs e)
        {
        }

        protected virtual void processDiagramClick(int x, int y)
        {
        }

        /// <summary>
        /// Empties every diagram tab and, when remove is true, also removes it. With remove it
        /// returns the remaining page count, which is where new diagram tabs will be appended;
        /// without it, it returns the lowest diagram tab index so pages can be reused in place; -1
        /// if there is no TabControl. Example: pages [Info, Diag0, Diag1] return 1 either way,
        /// leaving [Info] when removing. Without diagram tabs and without remove, it returns
        /// Controls.Count.
        /// </summary>
        protected int clearTabs(bool remove)
        {
            if (m_tab == null)
            {
                return -1;
            }

            int index = m_tab.Controls.Count;
            // Matches are collected first because removing from Controls while enumerating it
            // would break the enumeration.
            List<Control> controlsToRemove = new List<Control>();

            foreach (Control control in m_tab.Controls)
            {
                if (isDiagramTab(control as TabPage))
                {
                    controlsToRemove.Add(control);

                    if (m_tab.Controls.IndexOf(control) < index)
                    {
                        index = m_tab.Controls.IndexOf(control);
                    }
                }
            }

            foreach (Control control in controlsToRemove)
            {
                // Clearing child controls detaches m_infoField so it can later be added to another
                // page.
                control.Controls.Clear();

                if (remove)
                {
                    m_tab.Controls.Remove(control);
                }
            }

            if (remove)
            {
                return m_tab.Controls.Count;
            }
            else
            {
                return index;
            }
        }

        /// <summary>
        /// init compares this count with the number of tabs it needs, to decide between rebuilding
        /// and relabelling in place.
        /// </summary>
        protected int diagramTabCount()
        {
            if (m_tab == null)
            {
                return 0;
            }

            int count = 0;
            foreach (Control control in m_tab.Controls)
            {
                if (isDiagramTab(control as TabPage))
                {
                    ++count;
                }
            }

            return count;
        }

        /// <summary>
        /// Matching is a substring test on Name, so any page whose name contains the prefix counts
        /// as a diagram tab.
        /// </summary>
        protected bool isDiagramTab(TabPage tp)
        {
            return tp.Name.Contains(TAB_NAME_PREFIX);
        }

        /// <summary>
        /// Set by the flow subclass on each redraw and used by its click handling to map pixels to
        /// diagram values.
        /// </summary>
        protected CDiagram m_dgr;
        protected CDiagramInfoField m_infoField;
        protected TabControl m_tab;
        /// <summary>
        /// True while the code itself changes tabs; the selection handlers and the prId setter skip
        /// their work while it is set.
        /// </summary>
        protected bool m_selfChange;
        /// <summary>
        /// Whether the user was last on a diagram tab; a rebuild switches to a diagram tab only
        /// when this is true.
        /// </summary>
        protected bool m_diagramTabSelected;

        protected const string TAB_NAME_PREFIX = "m_tabPageDiagram";
    }

    /// <summary>
    /// One diagram tab per process id reported by the flow calculator, plus a stored operating
    /// point per process.
    /// </summary>
    class CFlowProductDiagram : CDiagramPicControl
    {
        public CFlowProductDiagram(TabControl tab)
            : base(tab)
        {
            // Zero means no process chosen yet; display then takes the calculator's default
            // process.
            m_prId = (processId)0;
            // X-axis value clicked per process, applied again (with 0 as the second value)
            // whenever that process is shown.
            m_operPoints = new Dictionary<processId, float>();
        }

        /// <summary>
        /// m_prId is kept from one item to the next, so the process chosen for the previous item
        /// stays selected if the new item offers it. Items that cannot have a diagram clear all
        /// diagram tabs instead.
        /// </summary>
        public override void display(IProductItem pi)
        {
            m_fpc = pi.processInfo.flowProduct;

            if(!(pi.productItem.mayHasDiagram()))
            {
                reset();
                return;
            }

            if (m_prId == 0)
            {
                m_prId = m_fpc.getDefaultProcessId();
            }

            init(pi);

            if (m_operPoints.ContainsKey(m_prId))
            {
                m_fpc.setOperationPoint(m_prId, m_operPoints[m_prId], 0.0f);
            }

            updateDiagram();
        }

        public override bool supportsItem(IProductItem pi)
        {
            return CProductItemUtils.isFlowProductItem(pi.productItem);
        }

        public override void reset()
        {
            base.reset();
            m_fpc = null;
        }

        /// <summary>
        /// The throw process gets its own diagram, without a sound graph; every other process uses
        /// the main diagram.
        /// </summary>
        protected override void updateDiagram()
        {
            if (m_prId == processId.procThrow)
            {
                updateThrowDiagram();
            }
            else
            {
                updateMainDiagram();
            }
        }

        //normal diagrams for processes
        protected void updateMainDiagram()
        {
            // Each draw call writes a PNG of the current pixel size into a MemoryStream. The
            // decoded image is copied into a new Bitmap because Image.FromStream needs its stream
            // to stay open for the image's lifetime; the copy lets the stream be closed.
            m_infoField.reset();

            m_infoField.soundGraphVisible = m_fpc.hasSoundData(m_prId);

            // The fresh CDiagram is passed by ref so the calculator fills in the axis mapping that
            // processDiagramClick uses later.
            m_dgr = new CDiagram();

            Size diagramSize = m_infoField.diagramSize;
            MemoryStream st = new MemoryStream();

            if (m_fpc.drawTechDiagramPng(ref m_dgr, ref st, m_prId, (short)diagramSize.Width, (short)diagramSize.Height))
            {
                using (System.Drawing.Image image = System.Drawing.Image.FromStream(st))
                    m_infoField.diagramPicture = new Bitmap(image);
                st.Close();
            }

            st = new MemoryStream();
            diagramSize = m_infoField.soundGraphSize;

            if (m_fpc.drawSoundSpectrumPng(ref st, m_prId, 255, 0, 0, (short)diagramSize.Width, (short)diagramSize.Height))
            {
                using (System.Drawing.Image image = System.Drawing.Image.FromStream(st))
                    m_infoField.soundGraphPicture = new Bitmap(image);
                st.Close();
            }
        }

        //separate diagram special for throw length
        protected void updateThrowDiagram()
        {
            m_infoField.reset();

            // The throw-length view has no sound spectrum, so the graph area is hidden.
            m_infoField.soundGraphVisible = false;

            m_dgr = new CDiagram();

            Size diagramSize = m_infoField.diagramSize;
            MemoryStream st = new MemoryStream();

            //create itself a diagram with custom function
            if (m_fpc.drawThrowLengthDiagram(ref st, (short)diagramSize.Width, (short)diagramSize.Height))
            {
                using (System.Drawing.Image image = System.Drawing.Image.FromStream(st))
                    m_infoField.diagramPicture = new Bitmap(image);
                st.Close();
            }
        }

        /// <summary>
        /// Choosing a diagram tab switches the process through the prId setter, using the process
        /// id stored in the page Tag. Choosing another tab clears m_diagramTabSelected only when
        /// the user made the change.
        /// </summary>
        protected override void onTabSelected(object sender, TabControlEventArgs e)
        {
            if (e.Action == TabControlAction.Selected && e.TabPageIndex >= 0)
            {
                if (isDiagramTab(e.TabPage))
                {
                    m_diagramTabSelected = true;
                    prId = (processId)e.TabPage.Tag;
                }
                else if (!m_selfChange)
                {
                    m_diagramTabSelected = false;
                }
            }
        }

        /// <summary>
        /// A click inside the plot converts the pixel to an x value and a dp value, then clamps dp
        /// to the limits the calculator gives for that x. Example: limits 100..400 and a click that
        /// maps to 450 give 400. The x value is stored for the process before the redraw.
        /// </summary>
        protected override void processDiagramClick(int x, int y)
        {
            if (m_dgr.isPixelInsideDiagram(x, y))
            {
                float point = m_dgr.xPixelToReal(x);
                float dp = m_dgr.yPixelToReal(y);
                float min = 0.0f;
                float max = 0.0f;

                m_fpc.getDpTotLimits(m_prId, point, ref min, ref max);

                if (dp < min)
                {
                    dp = min;
                }
                else if (dp > max)
                {
                    dp = max;
                }

                m_operPoints[m_prId] = point;

                m_fpc.setOperationPoint(m_prId, point, dp);
                updateDiagram();
            }
        }

        /// <summary>
        /// Ignored during code-driven changes such as init. Otherwise it switches process, applies
        /// any stored point, moves the info field to that tab and redraws.
        /// </summary>
        private processId prId
        {
            get
            {
                return m_prId;
            }
            set
            {
                if (m_selfChange)
                {
                    return;
                }

                m_prId = value;

                if (m_operPoints.ContainsKey(m_prId))
                {
                    m_fpc.setOperationPoint(m_prId, m_operPoints[m_prId], 0.0f);
                }

                changeToProcess(m_prId);
                updateDiagram();
            }
        }

        /// <summary>
        /// Moves the shared info field into the first page whose Tag equals the id; adding a
        /// control to a new parent takes it off its old one. If no page matches, the field is not
        /// moved.
        /// </summary>
        private void changeToProcess(processId prId)
        {
            m_prId = prId;

            foreach (TabPage tp in m_tab.Controls)
            {
                if (tp.Tag is processId && (processId)tp.Tag == prId)
                {
                    tp.Controls.Add(m_infoField);
                    return;
                }
            }
        }

        /// <summary>
        /// Rebuilds or relabels the diagram tabs for the calculator's process ids, with layout
        /// suspended and m_selfChange set. Tabs are recreated only when the existing diagram tab
        /// count differs from the number of ids; otherwise existing pages are reused from the first
        /// diagram tab onward.
        /// </summary>
        private void init(IProductItem pi)
        {
            // Avoid event handler when changing tabs
            m_selfChange = true;

            m_tab.SuspendLayout();

            processId[] idsToShow = new processId[] { };
            m_fpc.getProcessIdsForDiagram(ref idsToShow);

            // With no process ids the tabs are left untouched and both guards are released before
            // returning.
            if (idsToShow.Length == 0)
            {
                m_tab.ResumeLayout();
                m_selfChange = false;
                return;
            }

            bool generate = diagramTabCount() != idsToShow.Length;

            // When generating, every diagram tab is removed and index points past the last page;
            // otherwise index is the first diagram page to overwrite.
            int index = clearTabs(generate);
            int firstDiagTabIndex = index;
            bool hasAsked = false;
            int selectedTabIndex = 0;
            processId selectedPrId = default(processId);

            foreach (processId prId in idsToShow)
            {
                // Avoid diagram from acoustical data for throw length
                if ((prId != processId.procThrow) || m_fpc.hasThrowLengthData())
                {
                    TabPage tabPage;

                    // A new page is needed when rebuilding, or when reuse runs past the existing
                    // pages.
                    if (generate || index >= m_tab.Controls.Count)
                    {
                        tabPage = new TabPage();
                        m_tab.Controls.Add(tabPage);
                        tabPage.BackColor = System.Drawing.Color.Transparent;
                        tabPage.Location = new System.Drawing.Point(4, 25);
                        tabPage.Padding = new System.Windows.Forms.Padding(3);
                        tabPage.Size = m_tab.ClientSize;
                    }
                    else
                    {
                        tabPage = m_tab.Controls[index] as TabPage;
                    }

                    // The prefix marks the page as a diagram tab, and the suffix is its page
                    // index.
                    tabPage.Name = TAB_NAME_PREFIX + index.ToString();
                    tabPage.TabIndex = index;
                    // The Tag holds the process id that onTabSelected and changeToProcess read
                    // back.
                    tabPage.Tag = prId;

                    // Fan and jet-fan items name every tab after its process. Other items label
                    // their first diagram tab with the general text and later tabs by process.
                    if (pi.productItem.pcId() == partClassId.pcIdFan ||
                        pi.productItem.pcId() == partClassId.pcIdJetFan)
                    {
                        tabPage.Text = CCommonUtils.localizedProcessName(prId);
                    }
                    else if ((index > firstDiagTabIndex))
                    {
                        tabPage.Text = CCommonUtils.localizedProcessName(prId);
                    }
                    else
                    {
                        tabPage.Text = Resources.Process_General;
                    }

                    // The current m_prId always wins. Before it is found, a single-id list or the
                    // default process is taken. Example: ids [A,B], m_prId B, default A: A is
                    // picked first, then B replaces it and sets hasAsked. If nothing matches, the
                    // default processId and tab index 0 remain.
                    if (m_prId == prId)
                    {
                        selectedTabIndex = index;
                        selectedPrId = prId;
                        hasAsked = true;
                    }
                    else if (idsToShow.Length == 1 || (!hasAsked && m_fpc.getDefaultProcessId() == prId))
                    {
                        selectedTabIndex = index;
                        selectedPrId = prId;
                    }

                    ++index;
                }
            }

            changeToProcess(selectedPrId);

            // The tab is switched only if the user was on a diagram tab, so a user reading another
            // tab stays there.
            if (m_diagramTabSelected)
            {
                m_tab.SelectedIndex = selectedTabIndex;
            }

            m_tab.Visible = true;
            m_tab.ResumeLayout();
            m_selfChange = false;
        }

        private CFlowProductCalculator m_fpc;
        private processId m_prId;
        private Dictionary<processId, float> m_operPoints;
    }

    /// <summary>
    /// Keeps at most one diagram tab, whose header text comes from the derived class.
    /// </summary>
    abstract class CSingleProcessProductDiagram: CDiagramPicControl
    {
        protected CSingleProcessProductDiagram(TabControl tab)
            : base(tab)
        {
        }

        protected abstract string tabProcessHeader
        {
            get;
        }

        /// <summary>
        /// With requiredDiagTabs 0, the diagram tabs are removed when any exist (or only emptied
        /// when none do), and nothing is added. Otherwise a single page is created or reused, named
        /// with suffix "0", and given the info field.
        /// </summary>
        protected void init(int requiredDiagTabs)
        {
            m_selfChange = true;
            m_tab.SuspendLayout();

            bool generate = diagramTabCount() != requiredDiagTabs;

            int index = clearTabs(generate);
            if (requiredDiagTabs > 0)
            {
                TabPage tabPage;

                if (generate || index >= m_tab.Controls.Count)
                {
                    tabPage = new TabPage();
                    m_tab.Controls.Add(tabPage);

                    tabPage.BackColor = System.Drawing.Color.Transparent;
                    tabPage.Location = new System.Drawing.Point(4, 25);
                    tabPage.Padding = new System.Windows.Forms.Padding(3);
                    tabPage.Size = m_tab.ClientSize;
                }
                else
                {
                    tabPage = m_tab.Controls[index] as TabPage;
                }

                tabPage.Name = TAB_NAME_PREFIX + "0";
                tabPage.TabIndex = index;
                tabPage.Text = tabProcessHeader;
                tabPage.Controls.Add(m_infoField);

                // Selects page index 1 rather than the diagram page's own index; because
                // m_selfChange is set, the Selected event this raises does not clear
                // m_diagramTabSelected.
                if (m_diagramTabSelected)
                {
                    // Toggle tab for actual selector update (to choose right tab header)
                    m_tab.SelectedIndex = 1;
                }
                else
                {
                    m_tab.SelectedIndex = 0;
                }

                m_tab.Visible = true;
                m_tab.ResumeLayout();

                m_selfChange = false;
            }
            else
            {
                m_tab.ResumeLayout();
                m_selfChange = false;
            }
        }

        /// <summary>
        /// Same selection tracking as the flow subclass, but with no process to switch.
        /// </summary>
        protected override void onTabSelected(object sender, TabControlEventArgs e)
        {
            if (e.Action == TabControlAction.Selected && e.TabPageIndex >= 0)
            {
                if (isDiagramTab(e.TabPage))
                {
                    m_diagramTabSelected = true;
                }
                else if(!m_selfChange)
                {
                    m_diagramTabSelected = false;
                }
            }
        }
    }
}
