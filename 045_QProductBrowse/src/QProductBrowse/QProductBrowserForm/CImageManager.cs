/*
 * Keeps product preview and wireframe images as PNG files in a temp folder, with a path map keyed
 * by "li_" or "wf_" plus the product id, and a memory map of decoded wireframe images; one
 * reader-writer lock guards both maps. List previews are fetched in parallel through
 * CThreadManager. Each tries a geometry render first, then a download, then a placeholder.
 * Wireframes come from a last-in-first-out queue drained by a single worker. All geometry
 * rendering is sent to one dedicated native thread, and the caller blocks until it returns.
 * Initialize starts the worker and the thread, and Shutdown or DisposeNativeRenderThread tear them
 * down so Initialize can run again.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using QProductBrowse.Common;
using QProductBrowse.Interfaces;
using MagiQpdSrv;
using QProductBrowse.QProductBrowserForm.QProductBrowseThreading;
using System.Threading;
using System.Collections.Concurrent;
using BrowserControlLib;
using Qdraw;
using System.Text.RegularExpressions;
using BrowserControlLib.Utils;
using System.Threading.Tasks;
using System.Linq;

namespace QProductBrowse.QProductBrowserForm
{
    /// <summary>
    /// Singleton: the only instance is created by the static field initializer, so the
    /// constructor's folder creation and download-address lookup run once per process.
    /// </summary>
    sealed class CImageManager
    {
        /// <summary>
        /// 0 or 1. Initialize sets it with a compare-exchange, and both teardown paths reset it to
        /// 0 so initialization can repeat.
        /// </summary>
        private int _initState;
        /// <summary>
        /// Becomes 1 once shutdown has begun. Workers read it with Volatile.Read so they see the
        /// change without taking a lock.
        /// </summary>
        private int _shutdownRequested;
        private bool IsShutdownRequested()
        {
            return Volatile.Read(ref _shutdownRequested) == 1;
        }

        public void BeginShutdown()
        {
            Interlocked.Exchange(ref _shutdownRequested, 1);
        }

        public void Initialize()
        {
            // Only the first caller after construction or after a teardown gets past here;
            // concurrent or repeated calls return at once.
            if (Interlocked.CompareExchange(ref _initState, 1, 0) != 0)
                return;
            Interlocked.Exchange(ref _shutdownRequested, 0);
            // Files left from an earlier run are deleted and both maps are emptied before any
            // loading starts.
            ClearCache();
            StartNativeRenderThread();
            StartWireFrameLoadQueueHandler();
        }

        static readonly CImageManager instance = new CImageManager();

        private CImageManager()
        {
            // Example: symbol "X" gives the suffix "_X", while a null or empty symbol gives no
            // suffix, so each application symbol gets its own folder.
            string appSymbol = (String.IsNullOrEmpty(CBrowserModule.applicationSymbol)) ? String.Empty : "_" + CBrowserModule.applicationSymbol;
            string tempPath = Path.GetTempPath();
            // The temp path may end in a GUID-named folder; strip that away.
            tempPath = Regex.Replace(tempPath, @"[({]?[a-fA-F0-9]{8}[-]?([a-fA-F0-9]{4}[-]?){3}[a-fA-F0-9]{12}[})]?\\", String.Empty, RegexOptions.IgnoreCase);
            m_ImgFolder = tempPath + "BelviLix\\ProductBrowserImages" + appSymbol;
            m_ImgCache = new Dictionary<string, string>();
            m_WireframeImgMemoryCache = new Dictionary<string, Image>();
            m_ImgCacheLock = new ReaderWriterLockSlim();
            // Backed by a ConcurrentStack, so Take returns the most recently added product first.
            m_wireFrameLoadQueue = new BlockingCollection<IProductItem>(new ConcurrentStack<IProductItem>());

            if (!Directory.Exists(m_ImgFolder))
                Directory.CreateDirectory(m_ImgFolder);

            // If the lookup fails, the address is set to the empty string instead of keeping
            // whatever the call wrote.
            if (!QpdSrv.getDownloadAddress("mrvPreviews", ref m_imgDownloadAddress))
                m_imgDownloadAddress = String.Empty;
        }

        /// <summary>
        /// Changing this later moves where SaveImage writes and which folder ClearCache empties;
        /// the setter does not create the folder.
        /// </summary>
        private string m_ImgFolder;
        public string ImgFolder
        {
            get { return m_ImgFolder; }
            set { m_ImgFolder = value; }
        }

        public static CImageManager Instance
        {
            get { return instance; }
        }

        private string m_imgDownloadAddress;
        /// <summary>
        /// Maps a prefixed key to a PNG path on disk. Lookups also check File.Exists, so a deleted
        /// file counts as a miss.
        /// </summary>
        private Dictionary<string, string> m_ImgCache;
        /// <summary>
        /// Decoded images for "wf_" keys only; the map owns them and ClearCache disposes them.
        /// </summary>
        private Dictionary<string, Image> m_WireframeImgMemoryCache;
        /// <summary>
        /// Guards both maps; saving files happens outside it.
        /// </summary>
        private ReaderWriterLockSlim m_ImgCacheLock;
        /// <summary>
        /// Guards the native thread, its queue and its cancellation source as one unit, so they are
        /// always read and swapped together.
        /// </summary>
        private readonly object m_nativeThreadLock = new object();
        internal static readonly object NativeGate = new object();
        private BlockingCollection<IProductItem> m_wireFrameLoadQueue;
        /// <summary>
        /// Cancels the current wireframe worker; StartWireFrameLoadQueueHandler replaces it each
        /// time it runs.
        /// </summary>
        private CancellationTokenSource m_cancelTs;
        /// <summary>
        /// Items whose "li_" path is already cached get it at once on the calling thread. The rest
        /// go to one background job that fetches them in parallel, up to one per processor. Each
        /// item's errors are logged separately, so one failure does not stop the others.
        /// </summary>
        public void LoadProductImages(List<CListItemVM> lItems)
        {
            if (IsShutdownRequested())
                return;

            var toLoad = new List<CListItemVM>();
            foreach (CListItemVM livm in lItems)
            {
                if (!SetFromCache(livm))
                    toLoad.Add(livm);
            }

            if (toLoad.Count == 0)
                return;

            CThreadManager.instance.loadListPreviewImages( () => 
            {
                Parallel.ForEach(toLoad, new ParallelOptions { MaxDegreeOfParallelism = Environment.ProcessorCount }, livm =>
                {
                    if (IsShutdownRequested())
                        return;

                    try
                    {
                        LoadFromServer(livm);
                    }
                    catch (Exception ex)
                    {
                        CCommonUtils.logException(ex);
                    }
                });
            });
        }

        public void LoadWireFrameImageAsync(IProductItem pi)
        {
            if (IsShutdownRequested())
                return;

            try
            {
                m_wireFrameLoadQueue.Add(pi);
            }
            catch (InvalidOperationException)
            {
                // The queue no longer accepts items.
            }
        }
        /// <summary>
        /// Adds in reverse because the queue is a stack. For A, B, C the pushes are C, B, A, so A
        /// is taken first and the list order is kept.
        /// </summary>
        public void LoadWireFrameImageAsync(IEnumerable<IProductItem> pis)
        {
            if (IsShutdownRequested())
                return;

            foreach (IProductItem pi in pis.Reverse())
            {
                if (IsShutdownRequested())
                    return;

                try
                {
                    m_wireFrameLoadQueue.Add(pi);
                }
                catch (InvalidOperationException)
                {
                    // Stops at the first rejected add, and the remaining items are not queued.
                    return;
                }
            }
        }
        /// <summary>
        /// Checks the memory map first and returns that map-owned instance, which ClearCache later
        /// disposes. Otherwise it decodes the cached file into a new image. Returns false when
        /// neither exists or the file is gone.
        /// </summary>
        public bool SeekProductWireFrameImage(IProductItem pi, out Image img)
        {
            img = null;
            string key = WireframeImageKey(pi.productItem.id);
            m_ImgCacheLock.EnterReadLock();
            try
            {
                if (m_WireframeImgMemoryCache.TryGetValue(key, out Image mem) && mem != null)
                {
                    img = mem;
                    return true;
                }
                if (m_ImgCache.ContainsKey(key))
                {
                    string path = m_ImgCache[key];
                    if (File.Exists(path))
                    {
                        img = Image.FromFile(path);
                    }
                }
            }
            finally
            {
                m_ImgCacheLock.ExitReadLock();
            }
            return img != null;
        }
        public void Close()
        {
            ClearCache();
        }

        /// <summary>
        /// Deletes the files first, ignoring any that cannot be removed, then empties both maps
        /// under the write lock.
        /// </summary>
        public void ClearCache()
        {
            // first clear files physically
            if (Directory.Exists(m_ImgFolder))
            {
                DirectoryInfo di = new DirectoryInfo(m_ImgFolder);
                foreach (FileInfo file in di.GetFiles())
                {
                    try { file.Delete(); } catch { }
                }
            }

            m_ImgCacheLock.EnterWriteLock();
            try
            {
                // The memory images are disposed before the map is cleared because nothing else
                // holds them.
                foreach (var keyValue in m_WireframeImgMemoryCache)
                {
                    try { keyValue.Value?.Dispose(); } catch { }
                }
                m_WireframeImgMemoryCache.Clear();
                m_ImgCache.Clear();
            }
            finally { m_ImgCacheLock.ExitWriteLock(); }
        }
        /// <summary>
        /// Cancelling ends the worker started by StartWireFrameLoadQueueHandler; the pending items
        /// are then drained, and a new worker is started unless the manager is shutting down.
        /// </summary>
        public void ClearWireFrameLoadingQueue()
        {
            // The old worker sees the cancellation at its blocking Take; the restart below
            // installs a new token source.
            if (m_cancelTs != null)
                m_cancelTs.Cancel();
            while (m_wireFrameLoadQueue != null && m_wireFrameLoadQueue.TryTake(out IProductItem pi)) ;
            // Restarts only after Initialize and before shutdown, so a queue cleared during
            // teardown is left without a worker.
            if (Volatile.Read(ref _initState) == 1 && !IsShutdownRequested())
                StartWireFrameLoadQueueHandler();
        }

        private void StartWireFrameLoadQueueHandler()
        {
            m_cancelTs = new CancellationTokenSource();
            var token = m_cancelTs.Token;
            CThreadManager.instance.loadWireFrameImages(() =>
            {
                while (!token.IsCancellationRequested)
                {
                    try
                    {
                        // Blocks until an item arrives, or until cancellation throws
                        // OperationCanceledException, which ends the loop.
                        IProductItem loadItem = m_wireFrameLoadQueue.Take(token);
                        if (loadItem == null || loadItem.productItem == null)
                            continue;

                        // Wireframes render at 800x800, while list previews use 100x100.
                        Size picSize = new Size(800, 800);
                        string cachePath = String.Empty;
                        string key = WireframeImageKey(loadItem.productItem.id);
                        // A product queued twice is rendered once, but only while its cached file
                        // still exists; if the file is gone, the product is rendered again.
                        if (GetCacheImagePath(key, out cachePath))
                            continue;

                        Image newImg = null;
                        bool valid = GetWireFrameImage(loadItem.productItem, picSize, out newImg);
                        if (valid && newImg != null)
                        {
                            // The file must be written first, because AddImageToCache rejects a
                            // path whose file is missing.
                            string newPath = SaveImage(newImg);
                            AddImageToCache(key, newPath);
                        }
                    }
                    catch (OperationCanceledException)
                    {
                        // Cancellation ends the worker.
                        break;
                    }
                    catch (Exception ex)
                    {
                        CCommonUtils.logException(ex);
                    }
                }
            });
        }

        /// <summary>
        /// Stores the path under the write lock. For "wf_" keys it also decodes the file once into
        /// the memory map. A decode failure is ignored and leaves only the path entry, and the
        /// method still returns true.
        /// </summary>
        private bool AddImageToCache(string pKey, string pPath)
        {
            if (!File.Exists(pPath))
                return false;

            m_ImgCacheLock.EnterWriteLock();
            try
            {
                m_ImgCache[pKey] = pPath;
                if (pKey.StartsWith("wf_", StringComparison.Ordinal))
                {
                    try
                    {
                        // An existing memory image is kept, not replaced, even when the path for
                        // the key changes.
                        if (!m_WireframeImgMemoryCache.ContainsKey(pKey))
                        {
                            Image img = Image.FromFile(pPath);
                            m_WireframeImgMemoryCache[pKey] = img;
                        }
                    }
                    catch
                    {
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                m_ImgCacheLock.ExitWriteLock();
            }
        }
        /// <summary>
        /// Tries a 100x100 geometry render, then the preview file downloaded from the configured
        /// address, then the bundled placeholder resized to 100x100. An access violation also falls
        /// through to the placeholder; other exceptions reach the caller.
        /// </summary>
        private static Image GetImageFromServer(CProductSearchItem pPsi)
        {
            bool validPreview = false;
            Image img = null;
            Size picSize = new Size(100, 100);
            try
            {
                if (GetGeometryImage(pPsi, picSize, out img))
                {
                    validPreview = true;
                }
                else
                {
                    string imgUrl = Instance.m_imgDownloadAddress + "/" + CProductItemUtils.previewFileName(pPsi);
                    MemoryStream str = null;
                    try
                    {
                        str = new MemoryStream();
                        if (QpdSrv.downloadFile(imgUrl, ref str))
                        {
                            // Copied into a detached bitmap because the stream is disposed in the
                            // finally block below.
                            img = CreateDetachedImage(str);
                            validPreview = true;
                        }
                    }
                    finally
                    {
                        str?.Dispose();
                    }
                }
            }
            catch (AccessViolationException)
            {
            }
            if (!validPreview)
            {
                img = Properties.Images.no_preview_available;
                img = BrowserControlLib.Utils.ImageUtils.CreateResizedBitmap(img, picSize.Width, picSize.Height, Color.Transparent);
            }
            return img;
        }

        /// <summary>
        /// Renders shaded geometry on the native thread using the geometry control's background
        /// colour. Returns false when no search object is set, the geometry cannot be fetched or
        /// drawPng fails. It also returns false during shutdown, because ExecuteOnNativeThread then
        /// returns the default tuple (false, null).
        /// </summary>
        private static bool GetGeometryImage(CProductSearchItem pPsi, Size picSize, out Image img)
        {
            img = null;
            try
            {
                var result = Instance.ExecuteOnNativeThread(() =>
                {
                    CProductSearch geomSearch = CThreadManager.instance.wireFrameLoaderProductSearch;
                    if (geomSearch == null)
                        return (false, (Image)null);

                    C3dGeometry geom = new C3dGeometry();
                    try
                    {
                        if (!geomSearch.getProductGeometry(ref pPsi, ref geom))
                            return (false, (Image)null);

                        MemoryStream imgStr = null;
                        try
                        {
                            imgStr = new MemoryStream();
                            Color color = CGeometryControl.gmBackgroundColor();
                            geom.setRenderBkgColor((short)color.R, (short)color.G, (short)color.B);
                            bool pngOk = geom.drawPng(ref imgStr, (short)picSize.Width, (short)picSize.Height);
                            Image result = pngOk ? CreateDetachedImage(imgStr) : null;
                            return (pngOk, result);
                        }
                        finally
                        {
                            imgStr?.Dispose();
                        }
                    }
                    finally
                    {
                        ((IDisposable)geom)?.Dispose();
                    }
                });
                img = result.Item2;
                return result.Item1;
            }
            catch (AccessViolationException)
            {
                return false;
            }
        }

        /// <summary>
        /// Works like GetGeometryImage but draws wireframe mode first. If that draw fails, it
        /// redraws in shading mode, and it returns (false, null) only when both fail.
        /// </summary>
        private static bool GetWireFrameImage(CProductSearchItem pPsi, Size picSize, out Image img)
        {
            img = null;
            try
            {
                var result = Instance.ExecuteOnNativeThread(() =>
                {
                    CProductSearch geomSearch = CThreadManager.instance.wireFrameLoaderProductSearch;
                    if (geomSearch == null)
                        return (false, (Image)null);

                    C3dGeometry geom = new C3dGeometry();
                    try
                    {
                        if (!geomSearch.getProductGeometry(ref pPsi, ref geom))
                            return (false, (Image)null);

                        MemoryStream imgStr = null;
                        try
                        {
                            imgStr = new MemoryStream();
                            geom.setViewMode(viewMode.WIREFRAME);
                            if (!geom.drawPng(ref imgStr, (short)picSize.Width, (short)picSize.Height))
                            {
                                // Truncates the stream so the shading PNG does not follow leftover
                                // bytes from the failed wireframe draw.
                                imgStr.SetLength(0);
                                geom.setViewMode(viewMode.SHADING);
                                if (!geom.drawPng(ref imgStr, (short)picSize.Width, (short)picSize.Height))
                                    return (false, (Image)null);
                            }
                            Image result = CreateDetachedImage(imgStr);
                            return (true, result);
                        }
                        finally
                        {
                            imgStr?.Dispose();
                        }
                    }
                    finally
                    {
                        ((IDisposable)geom)?.Dispose();
                    }
                });
                img = result.Item2;
                return result.Item1;
            }
            catch (AccessViolationException)
            {
                img = null;
                return false;
            }
        }

        /// <summary>
        /// Shutdown is checked before and after the slow fetch, so no file is saved once teardown
        /// has begun. ProductImage is set only after the path is cached.
        /// </summary>
        private void LoadFromServer(CListItemVM pItem)
        {
            if (IsShutdownRequested())
                return;

            Image img = GetImageFromServer(pItem.Model.productItem);
            if (IsShutdownRequested() || img == null)
                return;

            string newPath = SaveImage(img);
            string key = ListItemImageKey(pItem.Model.productItem.id);
            AddImageToCache(key, newPath);
            pItem.ProductImage = newPath;
        }

        /// <summary>
        /// Rewinds and decodes the stream, then copies the pixels into a new Bitmap. The result
        /// then no longer depends on the stream, which GDI+ otherwise needs open for the image's
        /// lifetime.
        /// </summary>
        private static Image CreateDetachedImage(Stream stream)
        {
            if (stream == null)
                return null;

            if (stream.CanSeek)
                stream.Position = 0;

            using (Image tmp = Image.FromStream(stream))
            {
                return new Bitmap(tmp);
            }
        }

        /// <summary>
        /// Each call writes a new file with a random name, so repeated saves for one product leave
        /// the older files until ClearCache.
        /// </summary>
        private string SaveImage(Image img)
        {
            string pPath = "";
            pPath = ImgFolder + "\\" + Path.GetRandomFileName() + ".png";
            img.Save(pPath);
            return pPath;
        }

        private bool SetFromCache(CListItemVM pItem)
        {
            string path = String.Empty;
            string key = ListItemImageKey(pItem.Model.productItem.id);
            if (!GetCacheImagePath(key, out path))
                return false;

            pItem.ProductImage = path;
            return true;
        }

        /// <summary>
        /// A key whose file has been deleted counts as missing, and path is then the empty string.
        /// </summary>
        private bool GetCacheImagePath(string key, out string path)
        {
            m_ImgCacheLock.EnterReadLock();
            try
            {
                if (!m_ImgCache.TryGetValue(key, out path) || !File.Exists(path))
                {
                    path = String.Empty;
                    return false;
                }
                return true;
            }
            finally
            {
                m_ImgCacheLock.ExitReadLock();
            }
        }

        /// <summary>
        /// The prefixes keep list previews and wireframes for the same product id apart in the
        /// shared map; AddImageToCache relies on "wf_" to decide on memory caching.
        /// </summary>
        private static string WireframeImageKey(string productId) => "wf_" + productId;
        private static string ListItemImageKey(string productId) => "li_" + productId;

        // Dedicated native render thread + queue helpers

        private BlockingCollection<Action> m_nativeRenderQueue;
        private CancellationTokenSource m_nativeCancelTs;
        private Thread m_nativeRenderThread;

        /// <summary>
        /// Builds a fresh thread, first-in-first-out queue and cancellation source, publishes all
        /// three together under the lock, then starts the thread.
        /// </summary>
        private void StartNativeRenderThread()
        {
            var cancel = new CancellationTokenSource();
            var queue = new BlockingCollection<Action>(new ConcurrentQueue<Action>());

            var thread = new Thread(() =>
            {
                var token = cancel.Token;
                // Work items run one at a time in arrival order on this thread, so the native
                // geometry calls queued here do not overlap.
                while (!token.IsCancellationRequested)
                {
                    try
                    {
                        Action work = queue.Take(token);
                        if (work == null) continue;
                        try
                        {
                            work();
                        }
                        catch (AccessViolationException)
                        {
                            // Swallow native AV coming from 3D rendering to keep the app alive
                        }
                        catch (Exception ex)
                        {
                            CCommonUtils.logException(ex);
                        }
                    }
                    catch (OperationCanceledException)
                    {
                        // Cancellation ends the worker.
                        break;
                    }
                }
            });

            // Marked as background so it does not keep the process alive at exit.
            thread.IsBackground = true;
            thread.Name = "NativeRenderThread";

            lock (m_nativeThreadLock)
            {
                m_nativeCancelTs = cancel;
                m_nativeRenderQueue = queue;
                m_nativeRenderThread = thread;
            }

            thread.Start();
        }

        /// <summary>
        /// Restarts the native thread when the queue is missing or completed, or the thread has
        /// died. StartNativeRenderThread takes the same lock again, which works because a C# lock
        /// is reentrant on one thread.
        /// </summary>
        private void EnsureNativeRenderThreadStarted()
        {
            lock (m_nativeThreadLock)
            {
                if (IsShutdownRequested())
                    return;

                if (m_nativeRenderQueue == null || m_nativeRenderQueue.IsAddingCompleted)
                {
                    StartNativeRenderThread();
                    return;
                }

                if (m_nativeRenderThread == null || !m_nativeRenderThread.IsAlive)
                    StartNativeRenderThread();
            }
        }

        /// <summary>
        /// Queues func on the native thread and blocks the caller until it finishes. Returns
        /// default(T) at shutdown, when func throws an access violation, or when the native token
        /// is cancelled first. Any other exception is logged on the native thread and rethrown
        /// here.
        /// </summary>
        private T ExecuteOnNativeThread<T>(Func<T> func)
        {
            if (IsShutdownRequested())
                return default;

            EnsureNativeRenderThreadStarted();
            if (IsShutdownRequested())
                return default;

            var tcs = new System.Threading.Tasks.TaskCompletionSource<T>();
            CancellationTokenRegistration cancelRegistration = default;

            // Reads the queue under the lock so a concurrent restart cannot swap it mid-read. It
            // registers on the native token so that cancellation completes the wait with a default
            // result instead of leaving the caller blocked.
            Action enqueueAction = () =>
            {
                BlockingCollection<Action> queue;
                lock (m_nativeThreadLock)
                {
                    queue = m_nativeRenderQueue;
                    if (queue == null || queue.IsAddingCompleted)
                        throw new InvalidOperationException("Native render queue is not available.");
                    if (m_nativeCancelTs != null)
                        cancelRegistration = m_nativeCancelTs.Token.Register(() => tcs.TrySetResult(default));
                }

                queue.Add(() =>
                {
                    try
                    {
                        T res = func();
                        tcs.TrySetResult(res);
                    }
                    catch (AccessViolationException)
                    {
                        tcs.TrySetResult(default);
                    }
                    catch (Exception ex)
                    {
                        CCommonUtils.logException(ex);
                        tcs.TrySetException(ex);
                    }
                });
            };

            // If the queue is missing or completed, or adding fails with
            // InvalidOperationException, the thread is restarted once and the enqueue retried.
            try
            {
                enqueueAction();
            }
            catch (InvalidOperationException)
            {
                if (IsShutdownRequested())
                    return default;

                EnsureNativeRenderThreadStarted();
                enqueueAction();
            }

            // Disposing the registration after the wait detaches the callback from the token.
            using (cancelRegistration)
                return tcs.Task.GetAwaiter().GetResult();
        }

        public void DisposeNativeRenderThread()
        {
            // Can be called repeatedly. First snapshot/null the thread state
            // so later calls are no-ops.
            BeginShutdown();
            Thread thread;
            BlockingCollection<Action> queue;
            CancellationTokenSource cancel;

            lock (m_nativeThreadLock)
            {
                thread = m_nativeRenderThread;
                queue = m_nativeRenderQueue;
                cancel = m_nativeCancelTs;

                m_nativeRenderThread = null;
                m_nativeRenderQueue = null;
                m_nativeCancelTs = null;
            }

            try { cancel?.Cancel(); } catch { }
            try { queue?.CompleteAdding(); } catch { }

            try
            {
                // A call from the render thread itself skips the wait, since a thread cannot wait
                // for its own end.
                if (thread != null && thread.IsAlive && !ReferenceEquals(thread, Thread.CurrentThread))
                    thread.Join(TimeSpan.FromSeconds(1));
            }
            catch { }

            try { cancel?.Dispose(); } catch { }
            try { queue?.Dispose(); } catch { }

            Interlocked.Exchange(ref _initState, 0);
        }

        /// <summary>
        /// Full teardown: stops the wireframe worker and empties its queue, stops the native
        /// thread, and deletes the cached files. Afterwards Initialize can run again, and it clears
        /// the shutdown flag.
        /// </summary>
        public void Shutdown()
        {
            // Explicit native render-thread teardown at final browser/module cleanup.
            BeginShutdown();

            try
            {
                m_cancelTs?.Cancel();
            }
            catch
            {
            }

            while (m_wireFrameLoadQueue != null && m_wireFrameLoadQueue.TryTake(out _))
            {
            }

            DisposeNativeRenderThread();
            ClearCache();
            Interlocked.Exchange(ref _initState, 0);
        }
    }
}
