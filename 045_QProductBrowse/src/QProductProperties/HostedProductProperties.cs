/*
 * Embeddable product properties panel. It wraps a WPF ProductPropertiesUC whose DataContext is a
 * ProductPropertiesVM, plus a geometry view over the control's 3D area. setProperties configures
 * the shared product searchers, builds the item, preloads wireframe images for its sizes, stores
 * it as currentProduct and pushes it into the view model and the geometry view. showProperties
 * runs the same flow inside a modal PropertiesHost dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using MagiQpdSrv;
using QProductBrowse.Interfaces;
using QProductBrowse.Common;
using QProductBrowse.QProductBrowserForm;
using QProductBrowse.QProductBrowserForm.QProductBrowseThreading;

using QProductBrowse.SrcProperties;
using QProductBrowse.SrcProperties.ViewModels;

using BrowserControlLib.WPF;

using System.Windows;
using System.Windows.Forms;
using WF = System.Windows.Forms;
using WC = System.Windows.Controls;


using System.Drawing;


namespace QProductProperties
{
    public class HostedProductProperties : IDisposable
    {     
        static HostedProductProperties()
        {
        }

        public HostedProductProperties()
        {
            // The view model and the geometry control are both bound to this one user control,
            // which propertyControl exposes for hosting.
            m_uc = new ProductPropertiesUC();
            this.propertyControl = m_uc;
            m_geometryViewCtrl = new CGeometryViewControl(m_uc.Product3DGeometry.GeometryControl);
            m_propertiesVM = new ProductPropertiesVM();
            m_uc.DataContext = m_propertiesVM;
        }

        public WC.UserControl propertyControl
        {
            get;
            private set;
        }
        
        public IProductItem currentProduct
        {
            get;
            private set;
        }

        public void refreshProperties()
        {
            // currentProduct is only ever assigned a CProductPropertiesItem by setProperties, so
            // the cast holds; before any setProperties call it passes null. Unlike setProperties,
            // this passes false to init and leaves the geometry view as it is.
            m_propertiesVM.init ((CProductPropertiesItem) currentProduct, false);
        }

        public void resetProperties ()
        {
            // Clears both the view model and the geometry view; currentProduct keeps its last
            // value.
            m_propertiesVM.init();
            m_geometryViewCtrl.reset();
        }

        public bool setProperties(ProductPropertiesConf conf, string familyId, string sizeId, CConnectionSize conSize, Image staticImage = null)
        {
            if (string.IsNullOrEmpty(familyId) && string.IsNullOrEmpty(sizeId))
            {
                throw new System.ArgumentException("Family or size ID must be given");
            }

            initPs(conf);

            // No process info is supplied on this path.
            CProductPropertiesItem ppi = CProductPropertiesItemFactory.createItem (conf.pcId, familyId, sizeId, conSize, null);

            List<CPropertySizeListITem> sizes = ppi.sizes;
            if (sizes != null && sizes.Any())
            {
                CImageManager.Instance.LoadWireFrameImageAsync (sizes.Cast<IProductItem>());
            } 

            // Stored before display so that refreshProperties can rebuild from it later.
            this.currentProduct = ppi;

            return setProperties(ppi, staticImage);
        }

        public static void showProperties(ProductPropertiesConf conf, string familyId, string sizeId, CConnectionSize conSize) 
        {
            HostedProductProperties properties = new HostedProductProperties();

            // The private setProperties always returns true, so this call either succeeds or
            // throws.
            properties.setProperties(conf, familyId, sizeId, conSize);

            PropertiesHost host = new PropertiesHost(properties.propertyControl);

            host.ShowDialog();
        }

        public void Dispose()
        {
            m_uc.Dispose();
        }
        
        /// <summary>
        /// Feeds the same item to the view model (with true) and the geometry view; staticImag
        /// defaults to null through the public overload.
        /// </summary>
        bool setProperties(CProductPropertiesItem ppi, Image staticImag)
        {
            this.m_propertiesVM.init(ppi, true);
            m_geometryViewCtrl.display (ppi, staticImag);
            return true;
        }

        static void initPs (ProductPropertiesConf conf)
        {
            CProductSearch ps = CProductSearchManager.instance.productSearcher;
            // Here the language is set after conf.applyTo and on both searchers, whereas
            // CProductProperties.initPs sets it before applyTo and only on the main searcher.
            conf.applyTo (ps);
            ps.setDescriptionLng ((int) QpdSrv.defaultUILanguage());

            ps = CThreadManager.instance.wireFrameLoaderProductSearch;
            conf.applyTo (ps);
            ps.setDescriptionLng ((int) QpdSrv.defaultUILanguage());
        }




        ProductPropertiesUC    m_uc;
        ProductPropertiesVM    m_propertiesVM;
        CGeometryViewControl   m_geometryViewCtrl;
    }
}
