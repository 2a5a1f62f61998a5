/*
 * Runs a modal product browser dialog. showDialog sets the UI culture, subscribes to the thread
 * manager's messages and shows frmMain; once the form appears, startUpInit fills the language,
 * part class and market area controls and picks the data source, which leads to a tree fetch. Tree
 * and list fetches report through addToTree and addToProductList; when called off the UI thread,
 * these push batches onto the form with Invoke and use _treeGen or _listGen so an older delivery
 * stops once a newer one starts. User actions arrive through the handle* methods, handleAccept
 * saves the chosen family or size, and handleClosing shuts the managers down in a fixed order.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms;

using MagiQpdSrv;

using QProductBrowse.Common;
using QProductBrowse.Properties;
using QProductBrowse.Interfaces;
using QProductBrowse.QProductBrowserForm.QProductBrowseThreading;
using RenriRix.Interfaces;

namespace QProductBrowse.QProductBrowserForm
{
    /// <summary>
    /// Instance fields hold the state of one dialog, while the static fields (m_firstRun,
    /// m_lastCloudState, m_lastLng, m_lastSelection, s_nativeGate) are shared by every instance in
    /// the process.
    /// </summary>
    class CFormDirector : IBrowserDialog
    {
        // ============================================================
        // Fetch pipeline
        // ============================================================
        // All background product/tree fetching goes through _fetchManager, so only one
        // fetch is started at a time.
        //
        //  - StartFetch()  cancels anything in flight (CancelPrev) before running the
        //    new start callback.
        //
        //  - CancelPrev   bumps the fetch manager's generation and clears _busy.
        //
        // Deliveries are guarded by _listGen / _treeGen: a delivery that has been
        // superseded by a newer one stops adding items to the UI.
        //
        // _fetchManager.Busy is kept as state for any caller that wants to know whether a
        // fetch is currently in flight.
        private int _listGen;        // generation for product-list fetches (bumped on each new list fetch)
        /// <summary>
        /// A delivery increments its counter with Interlocked and keeps the result; before each
        /// batch it compares that result with the field and stops if a later delivery has
        /// incremented it again. onFormShown resets both counters to 0.
        /// </summary>
        private int _treeGen;        // generation for tree-source fetches (bumped on each new tree delivery)
        /// <summary>
        /// StartFetch and CancelPrev change only FetchManager's own generation and busy flag, not
        /// _listGen or _treeGen. Whether an in-progress delivery counts as superseded is decided
        /// only by those two counters.
        /// </summary>
        private readonly FetchManager _fetchManager = new FetchManager();

        /// <summary>
        /// Runs the same list fetch as handleBrowseSelected but without the enabled and debounce
        /// checks, so restoring the initial selection from code is not filtered out the way a user
        /// click would be.
        /// </summary>
        private void startListFetchForInitialSelection(IProductBrowseItem pi)
        {
            if (_closing) return;
            _fetchManager.StartFetch(() =>
            {
                // Clears the preview panes, shows the fetching status, empties the list and
                // disables the browse panel; addToProductList enables it again only if its
                // delivery is still the latest.
                m_frmBrowser.productInfoControl.reset();
                m_frmBrowser.gmModelControl.reset();

                m_frmBrowser.setStatusText(Resources.Status_Fetching_Products);
                m_frmBrowser.productListControl.initializeList();
                m_frmBrowser.setProductControlsVisibility(true);
                m_frmBrowser.browseControl.enabled = false;

                // fetchListItems hands the children of the chosen node to addToProductList.
                m_threadManager.fetchListItems(pi.productItem, addToProductList);
            });
        }

        // Set while the form is closing; later requests are ignored.
        private volatile bool _closing;

        /// <summary>
        /// handleBrowseSelected and handleProductSearch share this field, so a search within 250 ms
        /// of a browse click is dropped as well, and the reverse. Starting from DateTime.MinValue
        /// lets the first click through.
        /// </summary>
        private DateTime _lastClickTs = DateTime.MinValue;
        private static readonly TimeSpan ClickDebounce = TimeSpan.FromMilliseconds(250);

        // "source populated" tracking for the tree.
        private bool _treeHasNodes;
        /// <summary>
        /// Counts the initTree retries after empty deliveries for the current source;
        /// handleSourceChange and every non-empty tree delivery reset it to 0. With
        /// MaxTreeInitRetries = 2, retries are scheduled while the count is 0 and 1, so an empty
        /// source is fetched three times at most.
        /// </summary>
        private int _treeInitRetries;
        private const int MaxTreeInitRetries = 2;

        // Serializes calls into the native product services.
        private static readonly object s_nativeGate = new object();

        /// <summary>
        /// Because this is static, only the first startUpInit in the process takes the source from
        /// settings.cloudMode; later ones reuse m_lastCloudState.
        /// </summary>
        private static bool m_firstRun = true;
        private static bool m_lastCloudState = false;
        /// <summary>
        /// A value of -1 means no language has been picked in this process, and startUpInit then
        /// falls back to settings.languageId.
        /// </summary>
        private static int m_lastLng = -1;

        #region Thread Management
        /// <summary>
        /// Set to the CThreadManager singleton in showDialog; every tree, list and search fetch and
        /// the content index update run through it.
        /// </summary>
        private CThreadManager m_threadManager;
        #endregion

        #region IBrowserDialog Members

        public CFormDirector()
        {
            m_initialSelItem = null;
        }

        public CBrowseSettings settings
        {
            get { return m_settings; }
        }
        /// <summary>
        /// Returns true only when the form closes with OK and handleAccept has stored a non-empty
        /// product id.
        /// </summary>
        public bool showDialog(CBrowseSettings settings)
        {
            m_settings = settings;
            m_browseState = BrowseState.Normal;

            // m_lastSelection is static, so the dictionary is created once and keeps the last
            // selected item for each part class across dialogs.
            if (m_lastSelection == null)
            {
                m_lastSelection = new Dictionary<partClassId, CProductSearchItem>();
            }

            // The caller's UI culture is saved here and restored in the finally block, because
            // cultureInfo is applied to the current thread only while the dialog runs.
            System.Globalization.CultureInfo oldUiCulture = System.Threading.Thread.CurrentThread.CurrentUICulture;

            // cultureInfo builds its value from m_settings, so m_settings must be assigned above
            // before this line runs.
            System.Threading.Thread.CurrentThread.CurrentUICulture = this.cultureInfo;
            System.Windows.Forms.Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(this.onThreadException);

            m_threadManager = CThreadManager.instance;
            m_threadManager.cultureInfo = this.cultureInfo;
            // noticeMessage also goes to showError, so notices appear in the status bar and in
            // Search state re-enable browsing too.
            m_threadManager.errorMessage += new stringHandler(showError);
            m_threadManager.noticeMessage += new stringHandler(showError);
            m_threadManager.statusMessage += new stringHandler(showStatus);
            m_threadManager.unhandledException += new threadExceptionHandler(receiveOtherThreadException);

            frmMain browserForm = new frmMain(this);
            m_frmBrowser = browserForm;

            // Initialize query after the UI is responsive
            browserForm.Shown += onFormShown;

            #region Begin Modal Browser Loop
            // Cleared so that handler calls are not suppressed from the start; startUpInit sets it
            // again while it fills the controls.
            m_selfChange = false;
            DialogResult browserResult;
            try
            {
                // A visible active form becomes the owner of the dialog; otherwise ShowDialog runs
                // without an owner argument.
                Form owner = Form.ActiveForm;
                if (owner != null && owner.Visible)
                {
                    browserResult = browserForm.ShowDialog(owner);
                }
                else
                {
                    browserResult = browserForm.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                // If showing the dialog throws, the shared thread manager is disposed, the
                // exception is logged, a stop message is shown and the dialog reports no
                // selection.
                CThreadManager.instance.Dispose();

                CCommonUtils.logException(ex);
                System.Windows.MessageBox.Show(
                    Resources.Msg_UnexpectedError,
                    Resources.DlgTopicMC,
                    System.Windows.MessageBoxButton.OK,
                    MessageBoxImage.Stop);

                return false;
            }
            finally
            {
                System.Windows.Forms.Application.ThreadException -= new System.Threading.ThreadExceptionEventHandler(this.onThreadException);
                System.Threading.Thread.CurrentThread.CurrentUICulture = oldUiCulture;
            }

            #endregion

            // selectedProductId is set only by handleAccept: to psi.id when the save succeeds, or
            // to null when it fails.
            return (browserResult == DialogResult.OK) ? !string.IsNullOrEmpty(selectedProductId) : false;
        }
        public event MethodInvoker settingsUpdated;

        /// <summary>
        /// familySizeId chooses whether a size is saved as its family. It is true when size
        /// selection is not allowed, or when family and size selection are both allowed and the
        /// size checkbox is unchecked. Example: with sizeSelectionAllowed false and a size
        /// selected, the size's family node is built and saved instead.
        /// </summary>
        public void handleAccept()
        {
            if (m_currentItem == null)
            {
                return;
            }

            bool saveOk = false;
            CProductSearchItem psi = null;

            bool familySizeId = false;

            if (!m_settings.sizeSelectionAllowed)
            {
                familySizeId = true;
            }
            else
            {
                if (m_settings.familySelectionAllowed && m_settings.sizeSelectionAllowed && !m_frmBrowser.sizeSelectionControl.Checked)
                {
                    familySizeId = true;
                }
            }

            // A size saved as a family needs its family node built first. If buildFamilyNodeOf
            // leaves psi null, nothing is saved and selectedProductId keeps its previous value.
            if (m_currentItem.productItem.isProductSize() & familySizeId)
            {
                CProductSearchItem sizeProduct = m_currentItem.productItem;
                CProductSearchManager.instance.productSearcher.buildFamilyNodeOf(ref sizeProduct, ref psi);

                if (psi != null)
                {
                    saveOk = CProductSearchManager.instance.productSearcher.saveFamilyToSelectionBuffer(ref psi);
                }
            }
            else
            {
                // Otherwise the item is saved as it is: families and subfamilies go to the family
                // buffer, and any other item goes to the size buffer.
                psi = m_currentItem.productItem;
                if (psi != null)
                {
                    if (m_currentItem.productItem.isProductFamily() || m_currentItem.productItem.isProductSubFamily())
                    {
                        saveOk = CProductSearchManager.instance.productSearcher.saveFamilyToSelectionBuffer(ref psi);
                    }
                    else if (psi != null)
                    {
                        saveOk = CProductSearchManager.instance.productSearcher.saveSizeToSelectionBuffer(ref psi);
                    }
                }
            }

            if (psi != null)
            {
                selectedProductId = saveOk ? psi.id : null;
                if (saveOk)
                {
                    // The language name sent with the telemetry comes from m_lngs; an id missing
                    // from that dictionary is reported as Unknown.
                    string productLng = m_lngs.ContainsKey(m_settings.languageId) ? m_lngs[m_settings.languageId] : "Unknown";
                    CQproductBrowser.sendTelemetry(psi, productLng);
                }
                else
                {
                    string lerr = "";

                    CProductSearchManager.instance.productSearcher.getLastError(ref lerr);
                }
            }

            // The key is the part class of psi, which may be a family built from a size; the value
            // is the item currently selected in the list.
            if (psi != null && this.m_frmBrowser.productListControl.selectedItem != null)
            {
                m_lastSelection[psi.pcId()] = (CProductSearchItem)this.m_frmBrowser.productListControl.selectedItem.productItem;
            }
        }

        public void handleClosing()
        {
            // Image loading shutdown starts first, and its wire-frame queue is emptied before the
            // worker threads are stopped.
            CImageManager.Instance.BeginShutdown();
            CImageManager.Instance.ClearWireFrameLoadingQueue();

            // Abort any worker and invalidate all in-flight continuations FIRST.
            _closing = true;
            // From here on, _closing makes initTree, handleBrowseSelected, handleProductSearch,
            // startListFetchForInitialSelection and the empty-tree retry return early.
            _fetchManager.CancelPrev();

            try
            {
                // Because of the try/finally, the native render thread is disposed even when
                // disposing the thread manager throws.
                CThreadManager.instance.Dispose();
            }
            finally
            {
                // Only then free the native tessellation thread.
                CImageManager.Instance.DisposeNativeRenderThread();
            }
        }

        /// <summary>
        /// The click is ignored while closing, while the browse panel is disabled (as it is from
        /// the start of every fetch), or within 250 ms of the last accepted click. Example: with
        /// the panel enabled, clicks at 0 ms and 200 ms start one fetch, and a click at 300 ms
        /// starts another, because rejected clicks do not move _lastClickTs.
        /// </summary>
        public void handleBrowseSelected(IProductBrowseItem pi)
        {
            if (_closing) return;
            if (!m_frmBrowser.browseControl.enabled) return;
            DateTime now = DateTime.UtcNow;       
            if (now - _lastClickTs < ClickDebounce) return;
            _lastClickTs = now;

           
            // The lambda runs synchronously inside StartFetch, on the calling thread.
            _fetchManager.StartFetch(() =>
            {
                m_frmBrowser.productInfoControl.reset();
                m_frmBrowser.gmModelControl.reset();

                m_frmBrowser.setStatusText(Resources.Status_Fetching_Products);
                m_frmBrowser.productListControl.initializeList();
                m_frmBrowser.setProductControlsVisibility(true);
                m_frmBrowser.browseControl.enabled = false;

                m_threadManager.fetchListItems(pi.productItem, addToProductList);
            });
        }
        /// <summary>
        /// m_browseState matters only in showError, where the Search state re-enables the browse
        /// panel.
        /// </summary>
        public void handleBrowseStateChange(BrowseState state)
        {
            m_browseState = state;
        }

        /// <summary>
        /// Redraws the model pane for the current item, for example after the geometry type
        /// changes; with no item selected it does nothing.
        /// </summary>
        public void handleGeomTypeChange()
        {
            if (m_currentItem != null)
            {
                m_frmBrowser.gmModelControl.display(m_currentItem);
            }
        }

        /// <summary>
        /// Stores the chosen folder in settings.localFolder. Cancelling throws
        /// OperationCanceledException, which handleSourceChange turns into a switch to the cloud
        /// source.
        /// </summary>
        public void handleLocalFolderBrowse()
        {
            m_openfolder.Description = Resources.DlgTopic_Browse_LocalDB;
            m_openfolder.ShowNewFolderButton = false;
            if (m_openfolder.ShowDialog() == DialogResult.OK)
            {
                m_settings.localFolder = m_openfolder.SelectedPath;
            }
            else
            {
                throw new OperationCanceledException();
            }
        }

        /// <summary>
        /// Uses the same guards as handleBrowseSelected; unlike a browse fetch, it also clears
        /// m_currentItem before fetchSearchResults delivers to addToProductList.
        /// </summary>
        public void handleProductSearch(CProductSearchFilter psf)
        {
            if (_closing) return;
            if (!m_frmBrowser.browseControl.enabled) return;
            DateTime now = DateTime.UtcNow;         
            if (now - _lastClickTs < ClickDebounce) return;
            _lastClickTs = now;

            // Start-once fetch
            _fetchManager.StartFetch(() =>
            {
                m_frmBrowser.productListControl.reset();
                m_frmBrowser.productInfoControl.reset();
                m_frmBrowser.gmModelControl.reset();
                m_currentItem = null;

                m_frmBrowser.setProductControlsVisibility(true);
                m_frmBrowser.setStatusText(Resources.Status_Searching);
                m_frmBrowser.browseControl.enabled = false;

                m_threadManager.fetchSearchResults(psf, addToProductList);
            });
        }

        /// <summary>
        /// Selecting the item that is already current (same id) is ignored. m_currentItemSafe is a
        /// second reference that handleProductSearch and addToProductList never clear, so the
        /// parameterless overload still finds the item, on the UI thread, if m_currentItem is reset
        /// in the meantime.
        /// </summary>
        public void handleProductSelected(IProductItem pi)
        {
            CProductSearchItem psi = pi.productItem;

            if (psi == null)
                return;

            if (m_currentItem != null &&
                m_currentItem.productItem.id == psi.id)
                return;

            m_currentItemSafe = m_currentItem = pi;
            if (this.m_frmBrowser.mainForm.InvokeRequired)
            {
                this.m_frmBrowser.mainForm.Invoke(new MethodInvoker(handleProductSelected));
            }
            else
            {
                handleProductSelected();
            }
        }
        /// <summary>
        /// While m_selfChange is true (as during startUpInit), calls return at once; otherwise the
        /// settings' part classes are replaced, settingsUpdated is raised and the tree is fetched
        /// again.
        /// </summary>
        public void handlePartClassChange(List<int> partClasses)
        {
            if (m_selfChange)
            {
                return;
            }
            m_settings.partClassIds.Clear();
            m_settings.partClassIds.AddRange(partClasses);

            this.settingsUpdated();
            initTree();
        }

        /// <summary>
        /// Turns the selected display name back into a market area code before storing it. There is
        /// no m_selfChange check here, but initTree itself returns while m_selfChange is set.
        /// </summary>
        public void handleMarketAreaChange()
        {
            string marketArea = m_settings.marketAreaCodeByName(m_frmBrowser.MarketAreaControl.SelectedItem as String);
            m_settings.marketArea = marketArea;

            this.settingsUpdated();
            initTree();
        }

        /// <summary>
        /// Matches by display name, and the first id whose name equals selectedLng is used; with no
        /// match the settings stay unchanged. The list's selected item is kept in m_initialSelItem
        /// so it can be reopened after the tree is rebuilt.
        /// </summary>
        public void handleLanguageChange(string selectedLng)
        {
            foreach (KeyValuePair<int, string> kvp in m_lngs)
            {
                if (kvp.Value == selectedLng)
                {
                    m_lastLng = m_settings.languageId = (short)kvp.Key;

                    this.settingsUpdated();
                    if (m_frmBrowser.productListControl.selectedItem != null)
                    {
                        m_initialSelItem = m_frmBrowser.productListControl.selectedItem.productItem;
                    }
                    initTree();
                    return;
                }
            }
        }

        /// <summary>
        /// Switching to local with a missing folder first asks for one, and cancelling that forces
        /// the cloud source. m_selfChange is raised while setDataSourceSettings runs, so any call
        /// back into this method returns at once.
        /// </summary>
        public void handleSourceChange(bool useCloud)
        {
            if (m_selfChange)
            {
                return;
            }

            _fetchManager.CancelPrev();

            // New source: allow a fresh empty-retry on first delivery for the new source.
            _treeInitRetries = 0;
            _treeHasNodes = false;

            // Because of the check at the top of the method, this value is false here, so the
            // restore below sets m_selfChange back to false.
            bool origSelfChange = m_selfChange;
            try
            {
                if (!useCloud && !System.IO.Directory.Exists(m_settings.localFolder))
                {
                    handleLocalFolderBrowse();
                }
            }
            catch (OperationCanceledException)
            {
                useCloud = true;
            }
            m_selfChange = true;
            m_frmBrowser.setDataSourceSettings(useCloud ? m_settings.webFolder : m_settings.localFolder, useCloud);
            m_selfChange = origSelfChange;

            m_lastCloudState = useCloud;
            m_settings.cloudMode = (useCloud) ? CloudMode.Cloud : CloudMode.OnPremisesOnly;

            this.settingsUpdated();
            // For a local source the tabs and the market area are disabled and the content index
            // is updated first; contentUpdateEnd enables them again and then calls initTree.
            if (!useCloud)
            {
                m_frmBrowser.setTabControlState(false);
                m_frmBrowser.MarketAreaControl.Enabled = false;
                CThreadManager.instance.contentIndexUpdate(this.contentUpdateEnd);
            }
            else
            {
                initTree();
            }
        }

        #endregion
        #region Local Methods

        /// <summary>
        /// Builds a new CultureInfo on every read from the language code for settings.languageId,
        /// so m_settings must already be set.
        /// </summary>
        protected System.Globalization.CultureInfo cultureInfo
        {
            get
            {
                string cultureId = CCommonUtils.getLanguageCode(m_settings.languageId);
                return new System.Globalization.CultureInfo(cultureId);
            }
        }

        /// <summary>
        /// Runs on the UI thread. The selection button is disabled and the size checkbox hidden
        /// first; only families, subfamilies and sizes are previewed and can turn them back on. A
        /// size can always be selected, and the size checkbox appears only when family and size
        /// selection are both allowed.
        /// </summary>
        protected void handleProductSelected()
        {
            CProductSearchItem psi = m_currentItemSafe.productItem;

            m_frmBrowser.productSelectionControl.Enabled = false;
            m_frmBrowser.sizeSelectionControl.Visible = false;

            if (psi.isProductFamily() || psi.isProductSubFamily() || psi.isProductSize())
            {
                // Update preview window
                showProduct(m_currentItemSafe);

                if (psi.isProductFamily() || psi.isProductSubFamily())
                {
                    m_frmBrowser.productSelectionControl.Enabled = m_settings.familySelectionAllowed;
                }
                else if (psi.isProductSize())
                {
                    m_frmBrowser.productSelectionControl.Enabled = true;
                    m_frmBrowser.sizeSelectionControl.Visible = m_settings.familySelectionAllowed && m_settings.sizeSelectionAllowed;
                }
            }
        }
        /// <summary>
        /// Wraps the UI thread exception as the inner exception of a new Exception and throws it;
        /// showDialog subscribes this handler only for the time the modal loop runs.
        /// </summary>
        protected void onThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            throw new Exception("Default unhandled exception handling override", e.Exception);
        }
        /// <summary>
        /// Nothing is fetched while m_selfChange or _closing is set. fetchTreeItems runs under
        /// s_nativeGate, the lock also held around factory and preview calls, so it does not
        /// overlap with them.
        /// </summary>
        protected void initTree()
        {
            if (m_selfChange) return;      // suppress re-entrant/self-triggered re-inits
            if (_closing) return;

            // Start-once tree fetch (no manual busy-checks)
            _fetchManager.StartFetch(()=> 
            {
                lock (s_nativeGate)
                {
                    m_threadManager.fetchTreeItems(addToTree);
                }
            });
        }
        /// <summary>
        /// m_selfChange stays true while languages, part classes and market areas are loaded into
        /// the controls, so the guarded handlers return early. It is cleared before
        /// handleSourceChange, which starts either the first tree fetch or a local content update.
        /// </summary>
        protected void startUpInit()
        {
            m_selfChange = true;
            this.m_listItems = new List<IProductListItem>();
            this.m_lngs = new Dictionary<int, string>();

            // getAvailableUILanguageIds fills the array by ref, and languages whose name comes
            // back empty are left out of m_lngs.
            short[] languageIDs = new short[] { };
            QpdSrv.getAvailableUILanguageIds(ref languageIDs);
            for (int i = 0; i < languageIDs.Length; i++)
            {
                string languageName = "";
                QpdSrv.getUILanguageName(languageIDs[i], ref languageName);
                if (!string.IsNullOrEmpty(languageName))
                {
                    m_lngs.Add(languageIDs[i], languageName);
                }
            }
            this.m_frmBrowser.setDescriptionLanguages(m_lngs, (m_lastLng != -1) ? m_lastLng : m_settings.languageId);

            // Every partClassId value is listed, and a value is checked when settings.partClassIds
            // contains it.
            foreach (partClassId o in Enum.GetValues(typeof(partClassId)))
            {
                bool sel = false;
                if (m_settings.partClassIds.Contains((int)o))
                {
                    sel = true;
                }

                m_frmBrowser.partClassControl.Items.Add(o, sel);
            }
            // Needs at least one entry in partClassIds; the first entry is selected and scrolled
            // to the top of the list.
            m_frmBrowser.partClassControl.SelectedItem = m_settings.partClassIds[0];
            m_frmBrowser.partClassControl.TopIndex = m_frmBrowser.partClassControl.SelectedIndex;
            
            m_frmBrowser.MarketAreaControl.DataSource = m_settings.marketAreaNames;
            m_frmBrowser.MarketAreaControl.SelectedItem = m_settings.marketAreaNameByCode(m_settings.marketArea);

            m_selfChange = false;
            m_initialSelItem = null;

            if (m_firstRun)
            {
                handleSourceChange(m_settings.cloudMode == CloudMode.Cloud);
            }
            else
            {
                handleSourceChange(m_lastCloudState);
            }

            m_firstRun = false;
        }

        protected void showProduct(IProductItem pi)
        {
            m_frmBrowser.gmModelControl.display(pi);
            m_frmBrowser.productInfoControl.display(pi);
        }
        /// <summary>
        /// Runs on the UI thread for one batch. Null entries and items that are neither a family
        /// nor a size are skipped, list items are created under s_nativeGate, and the list is
        /// refreshed once the batch is added.
        /// </summary>
        protected void updateProductLists(IEnumerable<CProductSearchItem> itemsSnapshot)
        {
            foreach (var child in itemsSnapshot)
            {
                if (child == null) continue;
                if (!(child.isProductFamily() || child.isProductSize())) continue;

                IProductListItem pli;
                lock (s_nativeGate)
                {
                    pli = CQproductBrowser.prItemFactory.createProductListItem(child);
                }
                this.m_frmBrowser.productListControl.addItem(pli);
            }
            m_frmBrowser.refreshProductList();
        }
        /// <summary>
        /// Does its work only when called off the UI thread. It takes a new list generation, resets
        /// the list, copies the items in batches of 100 and invokes updateProductLists for each
        /// batch. Example: 250 items give batches of 100, 100 and 50.
        /// </summary>
        protected void addToProductList(CProductSearchItem[] subItems)
        {
            if (this.m_frmBrowser.mainForm.InvokeRequired)
            {
                int myGen = System.Threading.Interlocked.Increment(ref _listGen);
                this.m_frmBrowser.mainForm.Invoke(new MethodInvoker(m_frmBrowser.productListControl.reset));
                // Cleared on the worker thread; because handleProductSelected compares against
                // m_currentItem, the same item can be selected again after a new delivery.
                m_currentItem = null;

                int batchIndex = 0;
                int batchSize = 100;

                while (batchIndex < subItems.Length)
                {
                    if ((subItems.Length - batchIndex) < batchSize)
                    {
                        batchSize = subItems.Length - batchIndex;
                    }
                    CProductSearchItem[] batch = new CProductSearchItem[batchSize];
                    Array.Copy(subItems, batchIndex, batch, 0, batchSize);

                    // The check runs before each batch, so batches added before a newer delivery
                    // started stay in the list until that delivery resets it.
                    if (myGen != _listGen) return;       // superseded

                    this.m_frmBrowser.mainForm.Invoke(new Action<IEnumerable<CProductSearchItem>>(updateProductLists), new object[] { batch });

                    batchIndex += batchSize;
                }

                // Delivery complete -- re-enable the browse panel, but only if this delivery
                // is STILL the latest one. If it was superseded (a restart raced the end of
                // the batch), buttons stay disabled until the superseding delivery finishes.
                if (myGen == _listGen)
                {
                    // Previews are generated on the worker thread under s_nativeGate, with the
                    // status text switched through Invoke before and after.
                    this.m_frmBrowser.mainForm.Invoke(new stringHandler(m_frmBrowser.setStatusText), new object[] { Resources.Status_Generating_previews });
                    lock (s_nativeGate)
                    {
                        this.m_frmBrowser.productListControl.generatePreviews();
                    }
                    this.m_frmBrowser.mainForm.Invoke(new stringHandler(m_frmBrowser.setStatusText), new object[] { Resources.Status_Empty });

                    // A selection kept by handleLanguageChange is applied only once the list is
                    // complete; setInitialListSelection then clears it.
                    if (m_initialSelItem != null)
                    {
                        this.m_frmBrowser.mainForm.Invoke(new MethodInvoker(setInitialListSelection));
                    }
                    this.m_frmBrowser.mainForm.Invoke(new MethodInvoker(() => 
                    {
                        m_frmBrowser.browseControl.enabled = true;
                    }));
                }
            }
        }

        /// <summary>
        /// Each item becomes browse items through the factory, using the first selected part class;
        /// if the factory throws or yields nothing, a plain CProductTreeNode is added instead.
        /// _treeHasNodes becomes true as soon as any node is added.
        /// </summary>
        protected void updateTree(IEnumerable<CProductSearchItem> nodesSnapshot)
        {
            bool anyAdded = false;

            foreach (var child in nodesSnapshot)
            {
                if (child == null) continue;

                List<IProductBrowseItem> builtItems = new List<IProductBrowseItem>();

                try
                {
                    lock (s_nativeGate)
                    {
                        partClassId pcId = (partClassId)m_settings.partClassIds[0];
                        CQproductBrowser.prItemFactory.createProductBrowseItem(
                            pcId, child,
                            bi => builtItems.Add(bi));
                    }
                }
                catch
                {
                    // treat as empty; fall back below
                }

                // Factory returned nothing: add a plain tree node so the item still appears.
                if (builtItems.Count == 0)
                {
                    builtItems.Add(new CProductTreeNode(child, child.isDatabase()));
                }

                foreach (IProductBrowseItem it in builtItems)
                {
                    if (it == null) continue;

                    // Mark every node we add for a browse tree as draft.
                    it.draft = true;

                    m_frmBrowser.browseControl.addNode(it);
                    anyAdded = true;
                }
            }

            // Track whether the current source actually populated the tree.
            if (anyAdded) _treeHasNodes = true;
        }
        /// <summary>
        /// Callback for fetchTreeItems. A null or empty delivery clears the panes and may schedule
        /// a retry. A non-empty delivery resets the retry count and, when off the UI thread, takes
        /// a tree generation, resets every pane, disables browsing and adds the nodes in batches of
        /// 50 through updateTree. Example: 120 nodes give batches of 50, 50 and 20.
        /// </summary>
        protected void addToTree(CProductSearchItem[] nodes)
        {
            if (nodes == null || nodes.Length == 0)
            {
                clearBrowseForEmptySource();   // empty => show placeholder and clear tree for ANY source

                // An empty delivery for a source that never populated the tree is
                // retried a limited number of times on the UI thread.
                if (!_closing && !_treeHasNodes && _treeInitRetries < MaxTreeInitRetries)
                {
                    _treeInitRetries++;
                    IBrowserForm bf = m_frmBrowser;
                    System.Windows.Forms.Form mf = bf?.mainForm;
                    // BeginInvoke posts the retry, so initTree runs later on the UI thread rather
                    // than inside this callback; if there is no form, no retry is made.
                    mf?.BeginInvoke(new MethodInvoker(initTree));
                }
                return;
            }

            _treeInitRetries = 0;

            if (this.m_frmBrowser.mainForm.InvokeRequired)
            {
                int myGen = System.Threading.Interlocked.Increment(ref _treeGen);
                this.m_frmBrowser.mainForm.Invoke(new MethodInvoker(m_frmBrowser.browseControl.reset));
                // Cleared for the new delivery; updateTree sets it again once a node has been
                // added.
                _treeHasNodes = false;
                this.m_frmBrowser.mainForm.Invoke(new MethodInvoker(m_frmBrowser.productListControl.reset));
                this.m_frmBrowser.mainForm.Invoke(new MethodInvoker(m_frmBrowser.productInfoControl.reset));
                this.m_frmBrowser.mainForm.Invoke(new MethodInvoker(m_frmBrowser.gmModelControl.reset));
                this.m_frmBrowser.mainForm.Invoke(new MethodInvoker(() =>
                {
                    m_frmBrowser.browseControl.enabled = false;
                }));

                int batchIndex = 0;
                int batchSize = 50;
                while (batchIndex < nodes.Length)
                {
                    if ((nodes.Length - batchIndex) < batchSize)
                    {
                        batchSize = nodes.Length - batchIndex;
                    }

                    CProductSearchItem[] batch = new CProductSearchItem[batchSize];
                    Array.Copy(nodes, batchIndex, batch, 0, batchSize);

                    if (myGen != _treeGen) return;       // skip adds for a superseded delivery

                    this.m_frmBrowser.mainForm.Invoke(new Action<IEnumerable<CProductSearchItem>>(updateTree), new object[] { batch });

                    batchIndex += batchSize;
                }

                // Delivery complete -- but only re-enable/finish if this delivery
                // is STILL the latest. A newer delivery owns the tree otherwise,
                // so we leave it alone (its own callbacks will do this).
                if (myGen == _treeGen)
                {
                    this.m_frmBrowser.mainForm.Invoke(new MethodInvoker(() => { m_frmBrowser.browseControl.enabled = true; }));

                    // With a pending initial selection, the tree path to it is restored; otherwise
                    // the tree is only sorted.
                    if (nodes.Length != 0 && m_initialSelItem != null)
                    {
                        this.m_frmBrowser.mainForm.Invoke(new MethodInvoker(setInitialBrowseSelection));
                    }
                    else
                    {
                        this.m_frmBrowser.mainForm.Invoke(new MethodInvoker(m_frmBrowser.browseControl.sort));
                    }
                }
            }
            else
            {
                // Didn't need an invoke perform all tasks in this thread
                this.m_frmBrowser.browseControl.enabled = true;
                // On the UI thread everything runs inline, with no generation check, and browsing
                // is enabled before the nodes are added.
                _treeHasNodes = false;
                updateTree(nodes);
                if (nodes.Length != 0 && m_initialSelItem != null)
                {
                    setInitialBrowseSelection();
                }
                else
                {
                    this.m_frmBrowser.browseControl.sort();
                }
            }
        }

        /// <summary>
        /// Moves itself to the UI thread; if the form is disposed or its handle is gone, the Invoke
        /// exceptions are caught and nothing is cleared. Otherwise it resets every pane, enables
        /// browsing and clears _treeHasNodes, which addToTree's retry check reads right after this
        /// call returns.
        /// </summary>
        private void clearBrowseForEmptySource()
        {
            if (m_frmBrowser == null || m_frmBrowser.mainForm == null) return;

            if (m_frmBrowser.mainForm.InvokeRequired)
            {
                try
                {
                    m_frmBrowser.mainForm.Invoke(new System.Windows.Forms.MethodInvoker(clearBrowseForEmptySource));
                }
                catch (System.ObjectDisposedException) { return; }
                catch (System.InvalidOperationException) { return; }
                return;
            }
            m_frmBrowser.browseControl.reset();
            m_frmBrowser.productListControl.reset();
            m_frmBrowser.productInfoControl.reset();
            m_frmBrowser.gmModelControl.reset();

            m_frmBrowser.browseControl.enabled = true;
            _treeHasNodes = false;

            m_frmBrowser.setStatusText(Resources.Status_Empty);
        }

        /// <summary>
        /// Calls itself again on the UI thread through Invoke, so a worker thread that reports
        /// status waits until the text is shown.
        /// </summary>
        protected void showStatus(string msgStr)
        {
            if (this.m_frmBrowser.mainForm.InvokeRequired)
            {
                this.m_frmBrowser.mainForm.Invoke(new stringHandler(showStatus), new Object[] { msgStr });
                return;
            }
            m_frmBrowser.setStatusText(msgStr);
        }

        /// <summary>
        /// Puts the text in the status bar; in Search state it also enables the browse panel, which
        /// the search fetch had disabled.
        /// </summary>
        protected void showError(string errStr)
        {
            if (this.m_frmBrowser.mainForm.InvokeRequired)
            {
                this.m_frmBrowser.mainForm.Invoke(new stringHandler(showError), new Object[] { errStr });
                return;
            }
            m_frmBrowser.setStatusText(errStr);
            if (m_browseState == BrowseState.Search)
            {
                m_frmBrowser.browseControl.enabled = true;
            }
        }

        /// <summary>
        /// Completion callback of contentIndexUpdate. It uses BeginInvoke, so the reporting thread
        /// does not wait for the UI thread.
        /// </summary>
        protected void contentUpdateEnd(object obj, EventArgs e)
        {
            if (this.m_frmBrowser.mainForm.InvokeRequired)
            {
                this.m_frmBrowser.mainForm.BeginInvoke(new EventHandler(contentUpdateEnd), new object[] { obj, e });
                return;
            }
            m_frmBrowser.setTabControlState(true);
            this.m_frmBrowser.MarketAreaControl.Enabled = true;
            initTree();
        }
        /// <summary>
        /// If posting to the UI thread fails because the form is disposed, the exception is only
        /// logged. On the UI thread it is logged, the status is cleared and browsing is enabled
        /// again.
        /// </summary>
        protected void receiveOtherThreadException(CUnhandledThreadException ex)
        {
            try
            {
                if (this.m_frmBrowser.mainForm.InvokeRequired)
                {
                    this.m_frmBrowser.mainForm.BeginInvoke(new threadExceptionHandler(receiveOtherThreadException), new object[] { ex });
                    return;
                }
            }
            catch (ObjectDisposedException)
            {
                CCommonUtils.logException(ex);
                return;
            }
            CCommonUtils.logException(ex);
            m_frmBrowser.setStatusText(Resources.Status_Empty);
            m_frmBrowser.browseControl.enabled = true;
        }

        /// <summary>
        /// Walks up from m_initialSelItem with getOwnerAndSiblingNodesOf, and any failed lookup
        /// gives up the restore. The parent found is turned into a browse item, inserted, sorted
        /// and shown, and if that node ends up selected, a list fetch for it is posted.
        /// </summary>
        protected void setInitialBrowseSelection()
        {
            if (m_initialSelItem == null)
            {
                return;
            }

            CProductSearchItem productChild = m_initialSelItem;

            CProductSearchItem parent = new CProductSearchItem();

            // Looks up the searcher for the current thread, which is the UI thread on both call
            // paths from addToTree.
            CProductSearch searcher = CThreadManager.instance.productSearcherByThread(System.Threading.Thread.CurrentThread);
            CProductSearchItem[] siblings = new CProductSearchItem[0];
            if (searcher.getOwnerAndSiblingNodesOf(ref productChild, ref parent, ref siblings))
            {
                // The loop stops once the child is a family or the parent is a group, database or
                // class. Example, for a size under a subfamily, family and group: size/subfamily
                // moves up to subfamily/family, then to family/group, and stops there because the
                // child is a family.
                while (!productChild.isProductFamily() &&
                    !parent.isProductGroup() && !parent.isDatabase() && !parent.isProductClass())
                {
                    productChild = parent;
                    parent = new CProductSearchItem();
                    if (!searcher.getOwnerAndSiblingNodesOf(ref productChild, ref parent, ref siblings))
                    {
                        return;
                    }
                }
            }
            else
            {
                return;
            }

            partClassId pcId = (partClassId)m_settings.partClassIds[0];
            CQproductBrowser.prItemFactory.createProductBrowseItem(pcId, parent, (node) =>
            {
                if (node == null) return;

                IProductBrowseItem current = node;

                // For a parent that is not a database, a previous-navigation node is built;
                // replaceNode is tried first, and addNode is used when it returns false. A
                // database parent is added as it is.
                if (!parent.isDatabase())
                {
                    IProductBrowseItem previous = CProductTreeControl.createPreviousBrowseNode(current, true);
                    if (previous != null)
                    {
                        if (!m_frmBrowser.browseControl.replaceNode(previous))
                        {
                            m_frmBrowser.browseControl.addNode(previous);
                        }
                    }
                }
                else
                {
                    m_frmBrowser.browseControl.addNode(current);
                }

                // Re-sort and show the node we just restored
                m_frmBrowser.browseControl.sort();
                m_frmBrowser.browseControl.showNode(current.productItem.id);

                // Only continue to list-fetch if the node we want is actually what's selected now
                IProductBrowseItem selected = m_frmBrowser.browseControl.selectedItem;
                if (selected != null && selected.productItem != null &&
                    selected.productItem.id == current.productItem.id)
                {
                    // Posted with BeginInvoke, so the list fetch starts only after this factory
                    // callback and the current UI work have finished.
                    m_frmBrowser.mainForm.BeginInvoke(new MethodInvoker(() =>
                    {
                        startListFetchForInitialSelection(current);
                    }));
                }
            });
        }

        /// <summary>
        /// Selects the kept item by id in the list and then clears m_initialSelItem, so each
        /// language change restores the selection once.
        /// </summary>
        protected void setInitialListSelection()
        {
            if (m_initialSelItem == null)
            {
                return;
            }

            this.m_frmBrowser.productListControl.setSelected(m_initialSelItem.id);
            m_initialSelItem = null;
        }
        #endregion

        #region Internal Properties

        private string selectedProductId { get; set; }
        private bool familySelected { get; set; }

        #endregion
        #region Member Variables
        /// <summary>
        /// Created in showDialog. All UI access goes through this interface, and its mainForm is
        /// the Invoke target for worker callbacks.
        /// </summary>
        private IBrowserForm m_frmBrowser;
        private CBrowseSettings m_settings;
        private BrowseState m_browseState;
        private IProductItem m_currentItem;
        private IProductItem m_currentItemSafe;
        /// <summary>
        /// True while the director itself changes controls; handlePartClassChange,
        /// handleSourceChange and initTree return at once while it is set.
        /// </summary>
        private bool m_selfChange;
        /// <summary>
        /// Set by handleLanguageChange; setInitialBrowseSelection and setInitialListSelection read
        /// it, and startUpInit and setInitialListSelection clear it.
        /// </summary>
        private CProductSearchItem m_initialSelItem;
        /// <summary>
        /// Maps language ids to display names; filled in startUpInit from QpdSrv, and it also
        /// supplies the telemetry language.
        /// </summary>
        private Dictionary<int, string> m_lngs;
        private List<IProductListItem> m_listItems;
        private static Dictionary<partClassId, CProductSearchItem> m_lastSelection;

        private FolderBrowserDialog m_openfolder = new FolderBrowserDialog();

        #endregion

        /// <summary>
        /// Runs when the form appears, so startUpInit and the first fetch begin after the form is
        /// on screen. The image manager is initialised, then the click time, generations and
        /// _closing are reset and browsing is enabled.
        /// </summary>
        protected virtual void onFormShown(object sender, EventArgs e)
        {
           CImageManager.Instance.Initialize();
            _lastClickTs = DateTime.MinValue;
            _listGen = 0;
            _treeGen = 0;

            _closing = false;           
            if (m_frmBrowser?.browseControl != null)
                m_frmBrowser.browseControl.enabled = true;

            startUpInit();
        }

        // ============================================================
        // FetchManager
        // ============================================================
        // Single in-flight fetch with a generation counter.
        //
        // - StartFetch()  cancels any prior fetch, then runs the start callback.
        // - CancelPrev    bumps the generation (Interlocked.Increment) and clears _busy.
        private class FetchManager
        {
            private int _opGen;                   // bumped once per CancelPrev (atomic)
            private volatile bool _busy;          // cleared by CancelPrev

            public bool Busy => _busy;

            /// <summary>
            /// Runs start synchronously on the caller's thread. Busy stays true from here until the
            /// next CancelPrev or StartFetch.
            /// </summary>
            public void StartFetch(Action start)
            {
                CancelPrev();                     // serialize: one fetch at a time
                _busy = true;
                start();                          // source begins delivering
            }

            /// <summary>
            /// Also called on its own, by handleClosing and handleSourceChange, to advance the
            /// generation and clear Busy without starting a fetch.
            /// </summary>
            public void CancelPrev()
            {
                System.Threading.Interlocked.Increment(ref _opGen);
                _busy = false;
            }

            public int CurrentGeneration => _opGen;
        }
    }
}
