/*
 * Static entry points that open product properties for a family or a size, either in local
 * WinForms dialogs or through the DalneNex browser controller when fromCloud is set. Each public
 * method validates its ids, configures the shared product searchers through initPs and builds a
 * CProductPropertiesItem with the factory. It then sets the thread UI culture with setLng around
 * the display call and restores it with resetLng in finally. showFamily picks the sizes form when
 * the item has sizes and writes the chosen size back through the ref parameters; otherwise a
 * CProductPropertiesForm is shown. Exceptions raised during display are logged, reported in a
 * message box and turned into false.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Threading; 
using System.Globalization;
using System.Linq;



using MagiQpdSrv;
using BrowserControlLib.WPF;
using QProductBrowse.Common;
using QProductBrowse.Interfaces;
using QProductBrowse.QProductBrowserForm;
using QProductBrowse.QProductBrowserForm.QProductBrowseThreading;

using System.Windows;


using RenriRix;
using RenriRix.Args;
using RenriRix.Interfaces;


using QProductBrowse.SrcProperties;
using QProductBrowse.SrcProperties.ViewModels;



namespace QProductProperties
{
    /// <summary>
    /// This class is used by the selector to display a family or a size properties.
    /// </summary>
    public class CProductProperties
    {                
        public static bool familyProperties(IWin32Window owner, ProductPropertiesConf conf, string familyId, 
                                            ref string sizeId, ref CConnectionSize conSize, 
                                            CProcessInfo prInfo, bool allowSizeChange, bool hideDiagram = false, bool fromCloud = false, 
                                            bool hideNotFoundException = false, bool hideFailedToGetPermalinkExceptions = false)
        {
            // This check, initPs and createItem all run outside the try block, so their exceptions
            // reach the caller instead of the message box.
            if (string.IsNullOrEmpty(familyId))
            {
                throw new System.ArgumentException("Family ID must be given", familyId);
            }

            initPs(conf);

            CProductPropertiesItem ppi = CProductPropertiesItemFactory.createItem (conf.pcId, familyId, sizeId, conSize, prInfo);

            try
            {
                setLng();
                // The cloud path ignores owner, the item, allowSizeChange and hideDiagram, and
                // returns only the controller's success flag.
                if (fromCloud)
                {
                    return showDalneNexFamily(conf.pcId, familyId, prInfo, hideNotFoundException, hideFailedToGetPermalinkExceptions);
                }

                // Returns true when the sizes dialog closes with OK or when a single-item form was
                // shown, and false when init fails or the sizes dialog is cancelled.
                return showFamily(owner, conf.pcId, ppi, ref sizeId, ref conSize, allowSizeChange, hideDiagram );
            }
            catch (System.Exception ex)
            {
                CCommonUtils.logException (ex);
                System.Windows.MessageBox.Show (QProductBrowse.Properties.Resources.Msg_UnexpectedError, QProductBrowse.Properties.Resources.DlgTopicMC,
                                 MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                resetLng();
            }

            return false;
        }
  
        /// <summary>
        /// Same as the overload below, except that it passes CProcessInfo.empty, so no caller
        /// operation point reaches the item.
        /// </summary>
        [Obsolete]
        public static bool sizeProperties(IWin32Window owner, ProductPropertiesConf conf, string familyId, string sizeId, CConnectionSize conSize, bool hideDiagram = false, bool fromCloud = false, bool hideNotFoundException = false, bool hideFailedToGetPermalinkExceptions = false)
        {
            if (string.IsNullOrEmpty(sizeId))
            {
                throw new System.ArgumentException("Size ID must be given", sizeId);
            }

            initPs(conf);

            CProductPropertiesItem ppi = CProductPropertiesItemFactory.createItem (conf.pcId, familyId, sizeId, conSize, CProcessInfo.empty);
            // The language switch and the error handling happen inside showSizeProperties, not
            // here.
            return showSizeProperties(owner, ppi, conf.pcId, familyId, sizeId, hideDiagram, fromCloud, hideNotFoundException, hideFailedToGetPermalinkExceptions);
        }

        public static bool sizeProperties(IWin32Window owner, ProductPropertiesConf conf, string familyId, string sizeId, CConnectionSize conSize, CProcessInfo prInfo, bool hideDiagram = false, bool fromCloud = false, bool hideNotFoundException = false, bool hideFailedToGetPermalinkExceptions = false)
        {
            if (string.IsNullOrEmpty(sizeId))
            {
                throw new System.ArgumentException("Size ID must be given", sizeId);
            }

            initPs(conf);

            CProductPropertiesItem ppi = CProductPropertiesItemFactory.createItem (conf.pcId, familyId, sizeId, conSize, prInfo);
            return showSizeProperties(owner, ppi, conf.pcId, familyId, sizeId, hideDiagram, fromCloud, hideNotFoundException, hideFailedToGetPermalinkExceptions);
        }

        public static bool ahuProperties (IWin32Window owner, ProductPropertiesConf conf, string familyId, 
                                          ref string sizeId, ref CConnectionSize conSize, 
                                          CProcessInfo prInfo, bool allowSizeChange, bool hideDiagram = false, 
                                          bool fromCloud = false, bool hideNotFoundException = false, bool hideFailedToGetPermalinkExceptions = false)
        {
            // Only one id is required; when both are given, the family branch below wins.
            if (string.IsNullOrEmpty(familyId) && string.IsNullOrEmpty(sizeId))
            {
                throw new System.ArgumentException("Family or Size ID must be given");
            }

            CProductPropertiesItem ppi = null;
            // In the cloud path neither the searchers nor an item are prepared, and ppi stays
            // null; it is read only in the local branches.
            if (!fromCloud)
            {
                initPs(conf);
                ppi = CProductPropertiesItemFactory.createItem (conf.pcId, familyId, sizeId, conSize, prInfo);
            }


            try
            {
                setLng();

                if (!string.IsNullOrEmpty(familyId))
                {
                    if (fromCloud)
                    {
                        return showDalneNexFamily(conf.pcId, familyId, prInfo, hideNotFoundException, hideFailedToGetPermalinkExceptions);
                    }
                    else
                    {
                        // Size change is always allowed here, whatever allowSizeChange holds.
                        return showFamily(owner, conf.pcId, ppi, ref sizeId, ref conSize, true, hideDiagram);
                    }
                }
                else
                {
                    if (fromCloud)
                    {
                        // familyId is empty on this branch, so the controller receives only the
                        // size id.
                        return showDalneNexSizeProperties(conf.pcId, familyId, prInfo, sizeId, hideNotFoundException, hideFailedToGetPermalinkExceptions);
                    }
                    else
                    {
                        return showSize(owner, conf.pcId, ppi, sizeId, hideDiagram);
                    }
                }
            }
            catch (System.Exception ex)
            {
                CCommonUtils.logException (ex);
                System.Windows.MessageBox.Show (QProductBrowse.Properties.Resources.Msg_UnexpectedError, QProductBrowse.Properties.Resources.DlgTopicMC,
                                 MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                resetLng();
            }        

            return false;
        }

        /// <summary>
        /// Shared body of both sizeProperties overloads; it wraps the display in the same culture
        /// switch and error handling as familyProperties.
        /// </summary>
        static bool showSizeProperties(IWin32Window owner, CProductPropertiesItem ppi, partClassId pcId, string familyId, string sizeId, bool hideDiagram, bool fromCloud, bool hideNotFoundException, bool hideFailedToGetPermalinkExceptions)
        {
            try
            {
                setLng();
                if (fromCloud)
                {
                    // The null-conditional chain passes null when the item or its process info is
                    // missing, and GetCloudOperationData then returns null.
                    return showDalneNexSizeProperties(pcId, familyId, ppi?.processInfo?.processInfo, sizeId, hideNotFoundException, hideFailedToGetPermalinkExceptions);
                }
                else
                {
                    return showSize(owner, pcId, ppi, sizeId, hideDiagram);
                }
            }
            catch (System.Exception ex)
            {
                CCommonUtils.logException (ex);
                System.Windows.MessageBox.Show (QProductBrowse.Properties.Resources.Msg_UnexpectedError, QProductBrowse.Properties.Resources.DlgTopicMC,
                                 MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                resetLng();
            }
            return false;
        }

        /// <summary>
        /// Works in two modes: with a non-empty size list it lets the user pick a size and writes
        /// the result back through sizeId and conSize; otherwise it shows the item alone and leaves
        /// both ref values untouched.
        /// </summary>
        static bool showFamily(IWin32Window owner, partClassId pcId, CProductPropertiesItem ppi, ref string sizeId, ref CConnectionSize conSize, bool allowSizeChange, bool hideDiagram)
        {
            CProductForm productForm = null;

            List<CPropertySizeListITem> sizes = ppi.sizes;
            if (sizes != null && sizes.Any())
            {
                // Starts loading wireframe images for every size in the background before the
                // dialog opens.
                CImageManager.Instance.LoadWireFrameImageAsync (sizes.Cast<IProductItem>());
            } 
            
            if (sizes != null && sizes.Count > 0)
            {
                productForm = new CProductPropertiesSizesForm();

                if (hideDiagram)
                {
                    productForm.showDiagram = false;
                }

                CProductPropertiesSizesForm sizesForm = productForm as CProductPropertiesSizesForm;

                // Short-circuit evaluation skips the dialog entirely when init reports failure.
                bool initResult = sizesForm.init (ppi, allowSizeChange);
                if (initResult && sizesForm.ShowDialog () == DialogResult.OK)
                {
                    CProductSearchItem psi = sizesForm.selectedSize.productItem;

                    sizeId = CProductItemUtils.productId (psi);
                    // A fresh CConnectionSize is created only when the caller passed null; an
                    // existing one is handed to the searcher to fill.
                    if (conSize == null)
                    {
                        conSize = new CConnectionSize();
                    }
                    CProductSearchManager.instance.productSearcher.getConnectionSizeOf (ref psi, ref conSize);

                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                CImageManager.Instance.LoadWireFrameImageAsync (ppi);

                productForm = new CProductPropertiesForm();

                if (hideDiagram)
                {
                    productForm.showDiagram = false;
                }

                if (productForm.init (ppi))
                {
                    // The dialog result is not inspected; once init succeeds this branch returns
                    // true whether the user pressed Select or Close.
                    productForm.ShowDialog(owner);
                }
                else
                {
                    return false;
                }
            }

            return true;
        }

        static bool showSize(IWin32Window owner, partClassId pcId, CProductPropertiesItem ppi, string sizeId, bool hideDiagram)
        {
            CImageManager.Instance.LoadWireFrameImageAsync (ppi);

            CProductPropertiesForm propertiesForm = new CProductPropertiesForm();

            if (hideDiagram)
            {
                propertiesForm.showDiagram = false;
            }

            if (propertiesForm.init (ppi))
            {
                // Opens without an owner; like the family single-item branch, it returns true
                // regardless of how the dialog closed.
                propertiesForm.ShowDialog();
            }
            else
            {
                return false;
            }

            return true;
        }
        
        static void initPs(ProductPropertiesConf conf)
        {
            CProductSearch ps = CProductSearchManager.instance.productSearcher;

            // The description language is set on the main searcher before conf is applied; the
            // wireframe loader's searcher only receives conf.
            ps.setDescriptionLng((int) QpdSrv.defaultUILanguage());
            conf.applyTo(ps);

            ps = CThreadManager.instance.wireFrameLoaderProductSearch;
            conf.applyTo(ps);
        }

        static CultureInfo m_oldCulture = null;
        /// <summary>
        /// Every shown path calls setLng once and pairs it with resetLng in finally; a nested call
        /// would overwrite the single saved culture in m_oldCulture.
        /// </summary>
        static void setLng()
        {
            string lng = CCommonUtils.getLanguageCode (QpdSrv.defaultUILanguage());

            // The old culture is saved before the new one is built, so resetLng can still restore
            // it if CultureInfo throws for an unknown code.
            m_oldCulture = Thread.CurrentThread.CurrentUICulture;

            Thread.CurrentThread.CurrentUICulture = new CultureInfo(lng);
        }

        static void resetLng()
        {
            Thread.CurrentThread.CurrentUICulture = m_oldCulture;
        }

        /// <summary>
        /// Builds the cloud operation data from the first operation point only: flow and total
        /// pressure are converted from the internal flow and pressure units to the process info's
        /// display units, together with their labels. Returns null when processInfo is null or has
        /// no operation points.
        /// </summary>
        private static CloudOperationData GetCloudOperationData(CProcessInfo processInfo)
        {
            if (processInfo == null)
            {
                return null;
            }

            foreach (var operation in processInfo.operationPoints)
            {
                var cloudOperationData = new CloudOperationData();

                double flowAsDouble = operation.qv_ls;
                CUnits.convertValue(ref flowAsDouble, unitId.CU_FLOW, processInfo.qvUnitId);

                cloudOperationData.flow = flowAsDouble;

                string flowUnit = "";
                CUnits.getUnitLabel(processInfo.qvUnitId, ref flowUnit, false);
                cloudOperationData.flowUnit = flowUnit;

                double pressureAsDouble = operation.dpTot_pa;
                CUnits.convertValue(ref pressureAsDouble, unitId.CU_PRESSURE, processInfo.dpUnitId);

                cloudOperationData.dptot = pressureAsDouble;

                string pressureUnit = "";
                CUnits.getUnitLabel(processInfo.dpUnitId, ref pressureUnit, false);
                cloudOperationData.dptotUnit = pressureUnit;

                // The return inside the loop ends it after the first point; any further points are
                // ignored.
                return cloudOperationData;
            }

            return null;
        }

        /// <summary>
        /// Shows Size properties handled by DalneNex
        /// </summary>
        static bool showDalneNexSizeProperties(partClassId pcId, string familyId, CProcessInfo processInfo, string sizeId, bool hideNotFoundException, bool hideFailedToGetPermalinkExceptions )
        {
            var browserController = DalneNexBrowserCtrl.Instance;
            // Arguments identify the part class, family and size, and carry the UI language code
            // and the two exception-hiding flags.
            var arg = new DalneNexProductPropertiesArgs();
            
            arg.Application       = "belvilix";
            arg.FamilyQpdId       = familyId;
            arg.Language          = QProductBrowse.Common.CCommonUtils.getLanguageCode (QpdSrv.defaultUILanguage());
            arg.PartClassId       = pcId;
            arg.VariantQpdId      = sizeId;
            arg.HideNotFoundException = hideNotFoundException;
            arg.HideFailedToGetPermalinkExceptions = hideFailedToGetPermalinkExceptions;
            arg.OperationData     = GetCloudOperationData(processInfo);
            // The returned Success flag becomes this method's result; no local form is shown.
            IPropertiesResult propertiesResult = browserController.BrowseProperties(arg);
            return propertiesResult.Success;
        }

        static bool showDalneNexFamily(partClassId pcId, string familyId, CProcessInfo processInfo, bool hideNotFoundException, bool hideFailedToGetPermalinkExceptions)
        {
            var browserController = DalneNexBrowserCtrl.Instance;
            DalneNexProductPropertiesArgs arg = new DalneNexProductPropertiesArgs();

            arg.Application       = "belvilix";
            arg.FamilyQpdId       = familyId;
            arg.Language          = QProductBrowse.Common.CCommonUtils.getLanguageCode (QpdSrv.defaultUILanguage());
            arg.PartClassId       = pcId;
            // An empty variant id makes this request cover the whole family rather than one size.
            arg.VariantQpdId      = "";
            arg.HideNotFoundException = hideNotFoundException;
            arg.HideFailedToGetPermalinkExceptions = hideFailedToGetPermalinkExceptions;
            arg.OperationData     = GetCloudOperationData(processInfo);
            IPropertiesResult propertiesResult = browserController.BrowseProperties(arg);
            return propertiesResult.Success;
        }
    }
}
