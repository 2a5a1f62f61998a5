/*
 * Runs one kind of background job at a time on a new background thread, using a product searcher
 * it creates, registers and later disposes. Each start cancels the previous run's token, makes a
 * new one and increments a generation counter; the worker keeps its number and checks it through
 * IsCurrent before reporting, so output from a superseded or cancelled run is dropped. The
 * operation property picks the job, while the start overload picks which executeOperation switch
 * handles it, so a job started through the other overload does nothing. Results leave through
 * stored callbacks and the message events, all raised on the worker thread.
 */
using MagiQpdSrv;
using QProductBrowse.Interfaces;
using QProductBrowse.Common;
using QProductBrowse.Properties;

using System;
using System.Threading;
using System.Windows.Forms;

namespace QProductBrowse.QProductBrowserForm.QProductBrowseThreading
{
  internal class CThreadOperation : IDisposable
  {
    /// <summary>
    /// Replaced on every start; cancelling only asks the job to stop, since the job checks the
    /// token between steps.
    /// </summary>
    private CancellationTokenSource _cts;
    private CancellationToken _token;
    /// <summary>
    /// Incremented once per start; a run whose captured number differs from this is stale.
    /// </summary>
    private int _generation;

    private enum StartMode { Parameterless, WithParameter }

    private Thread m_thread;
    private psItemsHandler m_fetchCallback;
    private EventHandler m_callback;
    private MethodInvoker m_methodInvoker;

    private CProductSearch m_ps;

    /// <summary>
    /// Each instance creates its own searcher, so jobs on different workers use different
    /// searchers; Dispose undoes the registration.
    /// </summary>
    public CThreadOperation(ThreadedOperation opr)
    {
      this.operation = opr;
      m_ps = CProductSearchManager.createProductSearch();
      CQproductBrowser.registerProductSearcher(m_ps);
    } // CThreadOperation

    public ThreadedOperation operation { get; set; }

    public Thread thread
    {
      get { return (m_thread); }
    } // thread

    public CProductSearch productSearcher
    {
      get { return (m_ps); }
    } // productSearcher

    /// <summary>
    /// Cancels only while the last started thread is alive; any exception from Cancel is swallowed
    /// so a start or Dispose carries on.
    /// </summary>
    public void checkThreadRunning()
    {
      if (m_thread != null && m_thread.IsAlive)
      {
        try { _cts?.Cancel(); } catch { }
      } // if
    } // checkThreadRunning

    public void startOperation()
    {
      startCore(null, StartMode.Parameterless);
    } // startOperation

    public void startOperation(object obj)
    {
      startCore(obj, StartMode.WithParameter);
    } // startOperation

    /// <summary>
    /// The stored delegate is kept for later runs until replaced; the MethodInvoker and
    /// psItemsHandler overloads start parameterless, the object overloads with a parameter.
    /// </summary>
    public void startOperation(MethodInvoker deleg)
    {
      m_methodInvoker = deleg;
      this.startOperation();
    } // startOperation

    public void startOperation(psItemsHandler deleg)
    {
      m_fetchCallback = deleg;
      this.startOperation();
    } // startOperation

    public void startOperation(object obj, psItemsHandler deleg)
    {
      m_fetchCallback = deleg;
      this.startOperation(obj);
    } // startOperation

    public void startOperation(object obj, EventHandler deleg)
    {
      m_callback = deleg;
      this.startOperation(obj);
    } // startOperation

    /// <summary>
    /// Cancels and releases the previous token source before creating a new one, then takes a new
    /// generation number that the thread captures as localGen.
    /// </summary>
    private void startCore(object param, StartMode mode)
    {
      checkThreadRunning();
      _cts?.Dispose();

      _cts = new CancellationTokenSource();
      _token = _cts.Token;
      int localGen = Interlocked.Increment(ref _generation);

      // Background, so an unfinished job does not keep the process alive; the name records the
      // operation at start time.
      m_thread = new Thread(() =>
      {
        // Reading CThreadManager.instance here builds the manager if none exists.
        if (CThreadManager.instance.cultureInfo != null)
          Thread.CurrentThread.CurrentUICulture = CThreadManager.instance.cultureInfo;

        try
        {
          if (_token.IsCancellationRequested)
            return;

          if (mode == StartMode.WithParameter)
            executeOperation(param, localGen);
          else
            executeOperation(localGen);
        }
        catch (OperationCanceledException ex) { System.Diagnostics.Debug.WriteLine("Операция отменена " + ex.Message); }
        catch (Exception ex)
        {
          // Reports only if this run is still the newest and not cancelled, so failures of
          // abandoned runs stay silent.
          if (localGen == _generation && !_token.IsCancellationRequested)
            handleException(ex);
        } // catch
      }) { IsBackground = true, Name = "CThreadOperation: " + operation.ToString() };


      m_thread.Start();
    } // startCore

    /// <summary>
    /// Waits at most five 20 ms sleeps, about 100 ms, for a cancelled worker to stop, then
    /// unregisters and disposes the searcher whether or not it has stopped.
    /// </summary>
    public void Dispose()
    {
      this.checkThreadRunning();

      if (m_thread != null && m_thread.IsAlive)
      {
        // короткое ожидание, чтобы подождать, пока воркер завершится
        for (int i = 0; i < 5 && m_thread.IsAlive; i++) Thread.Sleep(20);
      } // if

      if (m_ps != null)
      {
        CQproductBrowser.unRegisterProductSearcher(m_ps);
        m_ps.Dispose();
      } // if
      m_ps = null;

      _cts?.Dispose();
    } // Dispose

    public event stringHandler statusMessage;
    public event stringHandler errorMessage;
    public event stringHandler noticeMessage;
    public event threadExceptionHandler unhandledException;

    /// <summary>
    /// For the list fetches, a parameter that is not a CProductSearchItem arrives as null.
    /// </summary>
    protected void executeOperation(object obj, int gen)
    {
      if (_token.IsCancellationRequested)
        return;

      switch (operation)
      {
        case ThreadedOperation.ContentIndexUpdate:
          this.contentIndexUpdate(gen);
          break;

        case ThreadedOperation.FetchListItems:
        case ThreadedOperation.FetchListSubItems:
          this.fetchSubnodes(obj as CProductSearchItem, gen);
          break;

        case ThreadedOperation.FetchTreeItems:
          this.fetchManufacturers(gen);
          break;

        default:
          break;
      } // switch
    } // executeOperation

    /// <summary>
    /// Any operation listed in neither switch reaches default and does nothing.
    /// </summary>
    protected void executeOperation(int gen)
    {
      if (_token.IsCancellationRequested)
        return;

      switch (operation)
      {
        case ThreadedOperation.LoadListPreviewImages:
          this.loadListPreviewImages(gen);
          break;

        case ThreadedOperation.LoadWireframeImages:
          this.loadWireFrameImages(gen);
          break;

        case ThreadedOperation.FetchSearchResults:
          this.fetchSearchResults(gen);
          break;

        default:
          break;
      } // switch
    } // executeOperation

    /// <summary>
    /// Exceptions thrown by subscribers are swallowed so that reporting cannot end the worker
    /// thread with an unhandled exception.
    /// </summary>
    protected void handleException(Exception ex)
    {
      try
      {
        unhandledException?.Invoke(
          new CUnhandledThreadException($@"Unhandled exception while operation ""{m_thread?.Name ?? "?"}""", ex));
      }
      catch { }
    } // handleException

    /// <summary>
    /// True only for the newest run whose token is not cancelled.
    /// </summary>
    private bool IsCurrent(int gen)
    {
      int current = Volatile.Read(ref _generation);
      return gen == current && !_token.IsCancellationRequested;
    }
    //---------------------------------------------------------------------------
    private void contentIndexUpdate(int gen)
    {
      // If the index check was already done, the job only signals completion.
      if (QpdSrv.isContentIndexUpdateChecked())
      {
        if (IsCurrent(gen)) m_callback?.Invoke(this, EventArgs.Empty);
        return;
      } // if

      string _status = Resources.Status_IndexUpdate + " ";
      // One-element arrays passed by ref; checkContentIndexUpdate fills them with the keys to
      // delete and update.
      string[] updateRequestedKeys = new string[1];
      string[] deleteRequestedKeys = new string[1];
      string[] m_progInd = { "/", "--", "\\", "|" };
      if (QpdSrv.checkContentIndexUpdate(ref updateRequestedKeys, ref deleteRequestedKeys))
      {
        if (updateRequestedKeys.Length > 0 || deleteRequestedKeys.Length > 0)
        {
          if (IsCurrent(gen))
            statusMessage?.Invoke(_status + "|");
        } // if

        int i = 0;
        int progressCount = 0;
        int progressIndex = 0;
        // Cycles a four-frame spinner; progressCount runs across both loops, so keys 0, 5, 10 and
        // so on report, and twelve keys show "/", "--" and "\" in turn.
        void reportProgress()
        {
          if (!IsCurrent(gen)) return;
          statusMessage?.Invoke(_status + m_progInd[progressIndex]);
          progressIndex = (progressIndex + 1) % m_progInd.Length;
        }

        // Deletions run before updates; leaving early on cancellation skips the completion
        // callback.
        for (; i < deleteRequestedKeys.Length && IsCurrent(gen); i++)
        {
          QpdSrv.deleteContentIndexOf(deleteRequestedKeys[i]);
          if (progressCount % 5 == 0) reportProgress();
          if (_token.IsCancellationRequested) { return; }
          progressCount++;
        } // for

        for (int ii = 0; ii < updateRequestedKeys.Length && IsCurrent(gen); ii++)
        {
          QpdSrv.updateContentIndexOf(updateRequestedKeys[ii]);
          if (progressCount % 5 == 0) reportProgress();
          if (_token.IsCancellationRequested) { return; }
          progressCount++;
        } // for

        if (IsCurrent(gen))
          statusMessage?.Invoke(Resources.Status_Empty);
      }
      else
      {
        if (IsCurrent(gen))
          errorMessage?.Invoke(Resources.Status_IndexingFailed);
      } // if

      // Also reached after indexing failed, so this callback marks completion, not success.
      if (IsCurrent(gen)) m_callback?.Invoke(this, EventArgs.Empty);
    } // contentIndexUpdate
    //---------------------------------------------------------------------------
    private void fetchSubnodes(CProductSearchItem psi, int gen)
    {
      if (!IsCurrent(gen)) return;

      // Copies the manager's current filters into this worker's searcher before querying.
      CProductSearchManager.instance.applyFiltersTo(m_ps);

      CProductSearchItem[] psis = new CProductSearchItem[] { };
      m_ps.getSubNodesOf(ref psi, ref psis);

      if (!IsCurrent(gen)) return;
      CProductItemUtils comparer = new CProductItemUtils();
      // Sorted with CProductItemUtils as comparer before the array goes to the callback.
      Array.Sort(psis, comparer);

      if (IsCurrent(gen))
        m_fetchCallback?.Invoke(psis);
    } // fetchSubnodes
    //---------------------------------------------------------------------------
    private void fetchSearchResults(int gen)
    {
      if (!IsCurrent(gen)) return;

      CProductSearchManager.instance.applyFiltersTo(m_ps);

      CProductSearchItem[] psis = new CProductSearchItem[] { };
      int rc = 0;
      // rc gives the outcome: 0 is success, -1 a database error whose code comes from
      // getLastError, and any other non-zero value is reported as more than maxResultsDb results.
      try { m_ps.getFamiliesInCriterias(ref psis, CProductSearchFilter.maxResultsDb, ref rc); }
      catch (OperationCanceledException ex) { System.Diagnostics.Debug.WriteLine("Операция отменена " + ex.Message); return; }
      if (!IsCurrent(gen)) return;
      if (rc != 0)
      {
        string rcMsg = "";
        short dbErrCode = m_ps.getLastError(ref rcMsg);
        if (rc == -1)
          errorMessage?.Invoke(Resources.Search_Error + " " + dbErrCode.ToString());
        else
          errorMessage?.Invoke(Resources.Search_Too_Many_Results + " (>" +
                      CProductSearchFilter.maxResultsDb.ToString() + ")");
        return;
      } // if

      CProductItemUtils comparer = new CProductItemUtils();
      Array.Sort(psis, comparer);

      if (!IsCurrent(gen)) return;
      // A second limit applies for display: 1 to maxResultsUI results go to the callback, none
      // gives a notice, and more give an error such as " (1200/1000)" for 1200 results against a
      // limit of 1000.
      if (psis.Length != 0 && psis.Length <= CProductSearchFilter.maxResultsUI)
        m_fetchCallback?.Invoke(psis);
      else if (psis.Length == 0)
        noticeMessage?.Invoke(Resources.Search_No_Products_Found);
      else
        errorMessage?.Invoke(Resources.Search_Too_Many_Results
                             + " (" + psis.Length + @"/" + CProductSearchFilter.maxResultsUI + @")");
    } // fetchSearchResults
    //---------------------------------------------------------------------------
    private void fetchManufacturers(int gen)
    {
      if (!IsCurrent(gen)) return;

      CProductSearchManager.instance.applyFiltersTo(m_ps);

      if (IsCurrent(gen))
        statusMessage?.Invoke(Resources.Status_Reading_Database);

      CProductSearchItem[] psis = new CProductSearchItem[] { };
      // An IOException is retried once after 50 ms; a second failure propagates to the worker's
      // catch in startCore.
      try
      {
        m_ps.getManufacturerNodes(ref psis);
      }
      catch (System.IO.IOException ex)
      {
        System.Diagnostics.Debug.WriteLine("checking for ObjectDisposedException: " + ex.GetType().FullName +
          " on line: " + ex.StackTrace);
        System.Threading.Thread.Sleep(50);
        m_ps.getManufacturerNodes(ref psis);
      }
      catch (OperationCanceledException ex) { System.Diagnostics.Debug.WriteLine("Операция отменена " + ex.Message); return; }


      if (!IsCurrent(gen)) return;

      // Guarded by the check just above; the status reset after it is checked again on its own.
      m_fetchCallback?.Invoke(psis);
      if (IsCurrent(gen))
        statusMessage?.Invoke(Resources.Status_Empty);
    } // fetchManufacturers
    //---------------------------------------------------------------------------
    private void loadListPreviewImages(int gen)
    {
      // Runs the stored invoker on this worker thread.
      if (!IsCurrent(gen)) return;
      m_methodInvoker?.Invoke();
    } // loadListPreviewImages
    //---------------------------------------------------------------------------
    private void loadWireFrameImages(int gen)
    {
      if (!IsCurrent(gen)) return;
      m_methodInvoker?.Invoke();
    } // loadWireFrameImages
    //---------------------------------------------------------------------------
  } // CThreadOperation
} // namespace
