/*
 * Shows a product's 3D geometry in a view control and, once the geometry has loaded, fetches a
 * cached wireframe image in the background. display resets the control, disposes the earlier
 * geometry and asks the shared product searcher for new geometry. It picks solid or azimuth view
 * mode from the control's dimension toggle; on failure it clears the view and may show a fallback
 * image. A background task polls the image manager, requests a load after a few tries and hands
 * the result to the UI thread through a continuation. Any pending fetch is cancelled before the
 * next item is shown.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Qdraw;
using MagiQpdSrv;
using QProductBrowse.QProductBrowserForm;
using QProductBrowse.Interfaces;
using BrowserControlLib;

namespace QProductBrowse.Common
{
    class CGeometryViewControl : CQmdControl, IPresentationControl
    {
        public CGeometryViewControl(CGeometryControl control)
            : base(control.view3DControl)
        {
            m_pGeom = null;
            m_control = control;
            m_control.solidDimStateChanged += new EventHandler(m_control_solidDimStateChanged);
        }

        public void display(IProductItem pi)
        {
            display(pi, null);
        }

        /// <summary>
        /// Throws ArgumentNullException when pi or its productItem is null; m_currentItem is
        /// already set when the second check fails.
        /// </summary>
        public void display(IProductItem pi, System.Drawing.Image fallbackImage)
        {
            if (pi == null)
            {
                throw new ArgumentNullException("pi");
            }

            if (m_wireFramePicTask != null && m_wireFramePicCancel != null && !m_wireFramePicTask.IsCompleted)
            {
                // Cancel the ongoing wireframe fetching task, must be done before control clear (see comment write in m_control.reset below)
                m_wireFramePicCancel.Cancel();
            }

            // Control must be resetted here, otherwise a busy-flag in the control is not resetted properly (as enumerate thread is not finished at the moment calling "reset")
            m_control.reset();

            m_currentItem = pi;
            CProductSearchItem psi = m_currentItem.productItem;

            if (psi == null)
            {
                throw new ArgumentNullException("psi");
            }

            // The geometry is owned here and disposed before it is replaced, both here and in
            // reset.
            if (m_pGeom != null)
            {
                m_pGeom.Dispose();
            }

            m_pGeom = new C3dGeometry();

            if (CProductSearchManager.instance.productSearcher.getProductGeometry(ref psi, ref m_pGeom))
            {
                m_control.temporary3DImageVisible = false;
                viewMode curViewModeType = viewMode.viewAzimuth;

                if (m_control.dimValuesForSolid)
                {
                    curViewModeType = viewMode.viewSolid;
                }

                m_pGeom.setViewMode(curViewModeType);

                viewModel(m_pGeom, true);

				loadWireFrameCachedImageAsync(m_currentItem);
			}
            else
            {
                // reset leaves m_pGeom null, so resetZoom and the solid-dimension toggle do
                // nothing until geometry loads again.
                reset();

                if(fallbackImage != null)
                {
                    m_control.temporary3DImage = fallbackImage;
                }
            }
        }

        /// <summary>
        /// resetDir true fits the model again with its view direction reset; false keeps the
        /// direction and sets zoom to 1.0. Does nothing without an item and geometry.
        /// </summary>
        public void resetZoom(bool resetDir)
        {
            if (m_currentItem == null || m_pGeom == null)
            {
                return;
            }

            if (resetDir)
            {
                viewModel(m_pGeom, true);
            }
            else
            {
                zoom(1.0f);
            }
        }

        public override void reset()
        {
            if (m_pGeom != null)
            {
                m_pGeom.Dispose();
            }

            m_pGeom = null;

            m_control.reset();

            base.reset();
        }

        /// <summary>
        /// Poll timing: tryCount goes 1, 2, 3 with 50 ms waits, then 200 ms waits. After the third
        /// wait tryCount is 4, so LoadWireFrameImageAsync is requested once, about 150 ms in.
        /// Polling then goes on every 200 ms until the image is found or the fetch is cancelled.
        /// </summary>
        private void loadWireFrameCachedImageAsync(IProductItem pi)
        {
            // Create a new CancellationTokenSource to allow the ongoing task to be cancelled from the ui thread by the main process
            m_wireFramePicCancel = new System.Threading.CancellationTokenSource();
            System.Threading.CancellationToken cancelToken = m_wireFramePicCancel.Token;

            // Start the task, making use of the async and await keywords
            try
            {
                m_wireFramePicTask = System.Threading.Tasks.Task.Run<Image>(async () =>
                {
                    Image wfImage = null;
                    int tryCount = 1;

                    while (!(CImageManager.Instance.SeekProductWireFrameImage(pi, out wfImage)))
                    {
                        await System.Threading.Tasks.Task.Delay(tryCount++ <= 3 ? 50 : 200);

                        if(cancelToken.IsCancellationRequested)
                        {
                            break;
                        }

                        if(tryCount == 4)
                        {
                            CImageManager.Instance.LoadWireFrameImageAsync(pi);
                        }
                    }

                    // Throwing with the same token given to Task.Run ends the task as Canceled,
                    // and the continuation skips canceled tasks.
                    cancelToken.ThrowIfCancellationRequested();

                    return wfImage;
                }, m_wireFramePicCancel.Token).ContinueWith((task) =>
                {
                    // The continuation runs on the scheduler captured from the calling thread, so
                    // the control is updated on the UI thread.
                    if (!task.IsCanceled && !cancelToken.IsCancellationRequested && task.Result != null)
                    {
                        // Use the continuation to update the user interface thread using the current synchronization context
                        m_control.wireFrameImage = task.Result;
                    }
                }, System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
            }
            catch (OperationCanceledException)
            {
                // The cancellation exception has been thrown
            }
        }

        /// <summary>
        /// Toggling solid dimensions switches the view mode and redraws without resetting the view
        /// direction.
        /// </summary>
        private void m_control_solidDimStateChanged(object sender, EventArgs e)
        {
            if (m_pGeom != null)
            {
                m_pGeom.setViewMode(m_control.dimValuesForSolid ? viewMode.viewSolid : viewMode.viewAzimuth);
                viewModel(m_pGeom, false);
            }
        }

        private CGeometryControl m_control;
        private C3dGeometry m_pGeom;
        private IProductItem m_currentItem;
        /// <summary>
        /// A new source is made for each fetch, so only the most recent fetch can be cancelled from
        /// display.
        /// </summary>
        private System.Threading.CancellationTokenSource m_wireFramePicCancel;
        private System.Threading.Tasks.Task m_wireFramePicTask;
    }
}
