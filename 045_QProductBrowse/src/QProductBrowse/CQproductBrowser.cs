using System;
using System.Collections.Generic;
using MagiQpdSrv;
using RenriRix.Interfaces;
using QProductBrowse.Common;
using QProductBrowse.Interfaces;
using QProductBrowse.QProductBrowserForm;

namespace QProductBrowse
{
    /// <summary>
    /// Entry of the product browser for host programs. It opens the browser dialog and keeps every product
    /// searcher of the browser (the shared one and one per worker) on the dialog's settings: data source,
    /// part class, market area, language and the content filter.
    /// </summary>
    public class CQproductBrowser
    {
        private static readonly List<CProductSearch> sm_searchers = new List<CProductSearch>();
        private static CBrowseSettings sm_settings;

        internal static CProductItemFactory prItemFactory { get; } = new CProductItemFactory();

        /// <summary>
        /// The first part class of the settings; it chooses the browse-item type.
        /// </summary>
        internal static partClassId primaryPcId
        {
            get
            {
                return (sm_settings != null && sm_settings.partClassIds.Count > 0) ? (partClassId)sm_settings.partClassIds[0] : partClassId.pcUndefined;
            }
        }

        /// <summary>
        /// Shows the browser modally. True when the user accepted a product; the product is then in the
        /// selection buffer of the product database.
        /// </summary>
        public static bool showBrowser(CBrowseSettings settings)
        {
            IBrowserDialog dialog = CBrowserDialogFactory.createBrowserDialog();
            dialog.settingsUpdated += () => applySettings(settings);
            applySettings(settings);
            return dialog.showDialog(settings);
        }

        internal static void applySettings(CBrowseSettings settings)
        {
            sm_settings = settings;
            lock (sm_searchers)
            {
                applySettingsTo(CProductSearchManager.instance.productSearcher);
                foreach (CProductSearch ps in sm_searchers)
                {
                    applySettingsTo(ps);
                }
            }
            CProductSearchManager.instance.commonFilter = settings.contentFilter;
        }

        internal static void registerProductSearcher(CProductSearch ps)
        {
            lock (sm_searchers)
            {
                sm_searchers.Add(ps);
                applySettingsTo(ps);
            }
        }

        internal static void unRegisterProductSearcher(CProductSearch ps)
        {
            lock (sm_searchers)
            {
                sm_searchers.Remove(ps);
            }
        }

        internal static void sendTelemetry(CProductSearchItem psi, string productLng)
        {
            if (sm_settings != null && sm_settings.telemetrySettings != null && !sm_settings.telemetrySettings.telemetryEnabled)
            {
                return;
            }
            ExternalTelemetryProviders.Instance.SendEvent("ProductSelected", new Dictionary<string, string>
            {
                { "ProductId", psi.id },
                { "PartClass", psi.pcId().ToString() },
                { "Language", productLng }
            });
        }

        private static void applySettingsTo(CProductSearch ps)
        {
            if (sm_settings == null || ps == null)
            {
                return;
            }
            bool cloud = sm_settings.cloudMode == CloudMode.Cloud;
            ps.setDataSource(cloud ? dataSourceIds.e_cloud : dataSourceIds.e_local);
            if (!cloud && !String.IsNullOrEmpty(sm_settings.localFolder))
            {
                ps.setUserDb(sm_settings.localFolder);
            }
            ps.setPc(primaryPcId);
            ps.setMarketArea(sm_settings.marketArea);
            ps.setDescriptionLng(sm_settings.languageId);
            ps.setQmodelMaxVersionId(sm_settings.qmdMaxVersionId);
        }
    }

    internal static class CBrowserModule
    {
        /// <summary>
        /// Symbol of the host application; names the image cache folder and goes to every product searcher.
        /// </summary>
        public static string applicationSymbol { get; set; }
    }

    /// <summary>
    /// Creates the tree nodes and list items of the browser for catalogue items.
    /// </summary>
    internal class CProductItemFactory
    {
        public void createProductBrowseItem(partClassId pcId, CProductSearchItem psi, Action<IProductBrowseItem> created)
        {
            created(new CProductTreeNode(psi, psi.isDatabase()));
        }

        public IProductListItem createProductListItem(CProductSearchItem psi)
        {
            return new CProductListItem(psi);
        }
    }

    internal class CProductListItem : CProductItem, IProductListItem
    {
        public CProductListItem(CProductSearchItem psi) : base(psi)
        {
        }

        public string code { get { return productItem.code; } }

        public string description { get { return productItem.desc; } }

        public override string ToString()
        {
            return productItem.code + " " + productItem.desc;
        }
    }
}
