/*
 * Runs the browser's background work through one shared manager that owns six CThreadOperation
 * workers, each with its own product searcher: general work, tree and list browsing, two list-view
 * slots, wireframe loading and search. Public methods set a worker's operation kind and start it,
 * often first cancelling other workers whose results would compete. The four events pass each
 * subscription on to every worker, so one handler hears messages from all of them. Dispose tears
 * everything down and clears the singleton, so the next access builds a fresh manager.
 */
using QProductBrowse.Interfaces;

using System;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

namespace QProductBrowse.QProductBrowserForm.QProductBrowseThreading
{
  internal class CThreadManager : IDisposable
  {
    private static CThreadManager m_instance = null;
    private CThreadOperation m_generalOperation;
    private CThreadOperation m_browseOperation;
    private CThreadOperation m_listViewOperation;
    private CThreadOperation m_listViewSubOperation;
    /// <summary>
    /// Static, so the wireframe worker and its searcher can outlive a manager instance; the
    /// constructor reuses it unless Dispose has cleared it or its searcher is null.
    /// </summary>
    private static CThreadOperation sm_wireFrameOperation = new CThreadOperation(ThreadedOperation.LoadWireframeImages);
    private CThreadOperation m_searchOperation;

    /// <summary>
    /// Builds the manager on first read and again after every Dispose, since Dispose clears
    /// m_instance.
    /// </summary>
    public static CThreadManager instance
    {
      get
      {
        if (m_instance == null)
          m_instance = new CThreadManager();
        return (m_instance);
      } // get
    } // instance

    /// <summary>
    /// When set, every worker thread copies it into its CurrentUICulture before running its job.
    /// </summary>
    public CultureInfo cultureInfo { get; set; }

    /// <summary>
    /// A handler added here is attached to all six workers, so it receives status text from
    /// whichever worker raises it; it is attached to the worker objects that exist at that moment.
    /// </summary>
    public event stringHandler statusMessage
    {
      add
      {
        m_generalOperation.statusMessage += value;
        m_browseOperation.statusMessage += value;
        m_listViewOperation.statusMessage += value;
        m_listViewSubOperation.statusMessage += value;
        sm_wireFrameOperation.statusMessage += value;
        m_searchOperation.statusMessage += value;
      } // add
      remove
      {
        m_generalOperation.statusMessage -= value;
        m_browseOperation.statusMessage -= value;
        m_listViewOperation.statusMessage -= value;
        m_listViewSubOperation.statusMessage -= value;
        sm_wireFrameOperation.statusMessage -= value;
        m_searchOperation.statusMessage -= value;
      } // remove
    } // onStatusMessage

    public event stringHandler errorMessage
    {
      add
      {
        m_generalOperation.errorMessage += value;
        m_browseOperation.errorMessage += value;
        m_listViewOperation.errorMessage += value;
        m_listViewSubOperation.errorMessage += value;
        sm_wireFrameOperation.errorMessage += value;
        m_searchOperation.errorMessage += value;
      } // add
      remove
      {
        m_generalOperation.errorMessage -= value;
        m_browseOperation.errorMessage -= value;
        m_listViewOperation.errorMessage -= value;
        m_listViewSubOperation.errorMessage -= value;
        sm_wireFrameOperation.errorMessage -= value;
        m_searchOperation.errorMessage -= value;
      } // remove
    } // onErrorMessage

    public event stringHandler noticeMessage
    {
      add
      {
        m_generalOperation.noticeMessage += value;
        m_browseOperation.noticeMessage += value;
        m_listViewOperation.noticeMessage += value;
        m_listViewSubOperation.noticeMessage += value;
        sm_wireFrameOperation.noticeMessage += value;
        m_searchOperation.noticeMessage += value;
      } // add
      remove
      {
        m_generalOperation.noticeMessage -= value;
        m_browseOperation.noticeMessage -= value;
        m_listViewOperation.noticeMessage -= value;
        m_listViewSubOperation.noticeMessage -= value;
        sm_wireFrameOperation.noticeMessage -= value;
        m_searchOperation.noticeMessage -= value;
      } // remove
    } // onNoticeMessage

    public event threadExceptionHandler unhandledException
    {
      add
      {
        m_generalOperation.unhandledException += value;
        m_browseOperation.unhandledException += value;
        m_listViewOperation.unhandledException += value;
        m_listViewSubOperation.unhandledException += value;
        sm_wireFrameOperation.unhandledException += value;
        m_searchOperation.unhandledException += value;
      } // add
      remove
      {
        m_generalOperation.unhandledException -= value;
        m_browseOperation.unhandledException -= value;
        m_listViewOperation.unhandledException -= value;
        m_listViewSubOperation.unhandledException -= value;
        sm_wireFrameOperation.unhandledException -= value;
        m_searchOperation.unhandledException -= value;
      } // remove
    } // onUnhandledException

    /// <summary>
    /// Returns null once Dispose has cleared the static wireframe worker.
    /// </summary>
    public MagiQpdSrv.CProductSearch wireFrameLoaderProductSearch
    {
      get { return (sm_wireFrameOperation?.productSearcher); }
    } // wireFrameLoaderProductSearch

    /// <summary>
    /// Each worker's Dispose cancels its run and releases its searcher; clearing both static fields
    /// makes the next instance read construct a new manager and a new wireframe worker.
    /// </summary>
    public void Dispose()
    {
      m_generalOperation.Dispose();
      m_browseOperation.Dispose();
      m_listViewOperation.Dispose();
      m_listViewSubOperation.Dispose();
      sm_wireFrameOperation?.Dispose();
      sm_wireFrameOperation = null;
      m_searchOperation.Dispose();
      m_instance = null;
    } // Dispose

    /// <summary>
    /// The null parameter routes the job through the parameterised executeOperation, where
    /// ContentIndexUpdate is handled; deleg is raised on the worker thread when the update ends.
    /// </summary>
    public void contentIndexUpdate(EventHandler deleg)
    {
      m_generalOperation.operation = ThreadedOperation.ContentIndexUpdate;
      m_generalOperation.startOperation((object)null, deleg);
    } // contentIndexUpdate

    /// <summary>
    /// Cancels the list-view, list-sub, general and search workers and clears the active filter;
    /// startOperation itself cancels any earlier browse run.
    /// </summary>
    public void fetchTreeItems(psItemsHandler deleg)
    {
      m_listViewOperation.checkThreadRunning();
      m_listViewSubOperation.checkThreadRunning();
      m_generalOperation.checkThreadRunning();
      m_searchOperation.checkThreadRunning();

      QProductBrowse.Common.CProductSearchManager.instance.activeFilter = null;
      m_browseOperation.operation = ThreadedOperation.FetchTreeItems;
      m_browseOperation.startOperation((object)null, deleg);
    } // fetchTreeItems

    /// <summary>
    /// Unlike fetchTreeItems this leaves the list-view worker running; psi travels as the parameter
    /// and is cast back to CProductSearchItem on the worker.
    /// </summary>
    public void fetchListItems(MagiQpdSrv.CProductSearchItem psi, psItemsHandler deleg)
    {
      m_listViewSubOperation.checkThreadRunning();
      m_generalOperation.checkThreadRunning();
      m_searchOperation.checkThreadRunning();

      QProductBrowse.Common.CProductSearchManager.instance.activeFilter = null;
      m_browseOperation.operation = ThreadedOperation.FetchListItems;
      m_browseOperation.startOperation(psi, deleg);
    } // fetchListItems

    /// <summary>
    /// Cancels no other worker and leaves the active filter as it is; only an earlier browse run is
    /// superseded.
    /// </summary>
    public void fetchListSubItems(MagiQpdSrv.CProductSearchItem psi, psItemsHandler deleg)
    {
      m_browseOperation.operation = ThreadedOperation.FetchListSubItems;
      m_browseOperation.startOperation(psi, deleg);
    } // fetchListSubItems

    /// <summary>
    /// The filter is stored before starting because the search worker applies the manager's filters
    /// to its own searcher once it runs; the parameterless start matches the FetchSearchResults
    /// branch.
    /// </summary>
    public void fetchSearchResults(CProductSearchFilter psf, psItemsHandler deleg)
    {
      m_listViewOperation.checkThreadRunning();
      m_listViewSubOperation.checkThreadRunning();
      m_generalOperation.checkThreadRunning();

      QProductBrowse.Common.CProductSearchManager.instance.activeFilter = psf;
      m_searchOperation.operation = ThreadedOperation.FetchSearchResults;
      m_searchOperation.startOperation(deleg);
    } // fetchSearchResults

    public void loadListPreviewImages(MethodInvoker deleg)
    {
      m_generalOperation.operation = ThreadedOperation.LoadListPreviewImages;
      m_generalOperation.startOperation(deleg);
    } // loadListPreviewImages

    public void loadWireFrameImages(MethodInvoker deleg)
    {
      sm_wireFrameOperation.operation = ThreadedOperation.LoadWireframeImages;
      sm_wireFrameOperation.startOperation(deleg);
    } // loadWireFrameImages

    /// <summary>
    /// Compares thread with each worker's most recently started thread in a fixed order and returns
    /// that worker's searcher; any other thread, such as the UI thread, gets the product search
    /// manager's shared searcher.
    /// </summary>
    public MagiQpdSrv.CProductSearch productSearcherByThread(Thread thread)
    {
      if (thread == null) throw new ArgumentNullException("thread");

      if (m_generalOperation.thread != null && m_generalOperation.thread.Equals(thread))
        return (m_generalOperation.productSearcher);
      else if (m_browseOperation.thread != null && m_browseOperation.thread.Equals(thread))
        return (m_browseOperation.productSearcher);
      else if (m_listViewOperation.thread != null && m_listViewOperation.thread.Equals(thread))
        return (m_listViewOperation.productSearcher);
      else if (m_listViewSubOperation.thread != null && m_listViewSubOperation.thread.Equals(thread))
        return (m_listViewSubOperation.productSearcher);
      else if (sm_wireFrameOperation.thread != null && sm_wireFrameOperation.thread.Equals(thread))
        return (sm_wireFrameOperation.productSearcher);

      else if (m_searchOperation.thread != null && m_searchOperation.thread.Equals(thread))
        return (m_searchOperation.productSearcher);
      else
        return (QProductBrowse.Common.CProductSearchManager.instance.productSearcher);
    } // productSearcherByThread

    /// <summary>
    /// Each new worker creates and registers its own product searcher.
    /// </summary>
    private CThreadManager()
    {
      if (sm_wireFrameOperation == null || sm_wireFrameOperation.productSearcher == null)
        sm_wireFrameOperation = new CThreadOperation(ThreadedOperation.LoadWireframeImages);

      m_generalOperation = new CThreadOperation(ThreadedOperation.None);
      m_browseOperation = new CThreadOperation(ThreadedOperation.None);
      m_listViewOperation = new CThreadOperation(ThreadedOperation.None);
      m_listViewSubOperation = new CThreadOperation(ThreadedOperation.None);
      m_searchOperation = new CThreadOperation(ThreadedOperation.None);
    } // CThreadManager
  } // CThreadManager
} // namespace
