/*
 * Shows a product item in the product view, with its properties in the property grid and its
 * diagram in a diagram control placed on the view's tab control. The diagram control is kept
 * between calls and is replaced only when it cannot show the new item.
 */
using BrowserControlLib;
using QProductBrowse.Interfaces;
using QProductBrowse.Properties;
using QProductProperties;
using System.Collections.Generic;
using QProductBrowse.QProductBrowserForm.QProductBrowseThreading;
using System.Threading;
using MagiQpdSrv;

namespace QProductBrowse.Common
{
    /// <summary>
    /// Creates tab control.
    /// </summary>
    class CProductTabControl : IPresentationControl
    {
        private CProductView m_prView;
        private CDiagramPicControl m_diagrCtrl;

        public CProductTabControl(CProductView pv)
        {
            m_prView = pv;
            m_diagrCtrl = null;
        }

        public void display(IProductItem pi)
        {
                        // Display properties
            CPropertyProduct prProp = new CPropertyProduct();

                
            CProductSearchItem prItem = pi.productItem;
            CPropertyItem[] props = new CPropertyItem[0];
            // Properties come from the searcher bound to the calling thread. If no searcher is
            // bound or the fetch fails, the grid gets an empty property product.
            CProductSearch prs = CThreadManager.instance.productSearcherByThread(Thread.CurrentThread);

            if (prs != null && prs.getProductPropertiesInfo(ref prItem, ref props))
            {
                List<CPropertyItem> propItms = new List<CPropertyItem>(props);

                prProp.addProperties(propItms);
            }

            m_prView.propertyGrid.SelectedObject = prProp;

            if (m_diagrCtrl == null ||
                m_diagrCtrl.supportsItem(pi) == false)
            {
                if (m_diagrCtrl != null)
                {
                    m_diagrCtrl.Dispose();
                }

                m_diagrCtrl = CDiagramPicControlFactory.createDiagramPicControl(m_prView.tabControl, pi);
 
            }

            m_diagrCtrl.display(pi);
            m_prView.Visible = true;
        }

        public void reset()
        {
            // Clears the content but keeps the diagram control and the view's visibility for the
            // next display call.
            if (m_diagrCtrl != null)
            {
                m_diagrCtrl.reset();
            }

            m_prView.propertyGrid.SelectedObject = null;
        }
    }
}
