using System;
using RenriRix.Data;
using RenriRix.Enums;
using RenriRix.Extensions;
using RenriRix.Handlers;
using RenriRix.Interfaces;
using RenriRix.Results;

namespace RenriRix
{
    /// <summary>
    /// The controller's entry for hosts that hand in their own argument objects: product search, a product's properties
    /// page and a page of the host's own, each opened in the browser.
    /// </summary>
    public class DalneNexBrowserCtrl
    {
        public static DalneNexBrowserCtrl Instance { get; } = new DalneNexBrowserCtrl();

        /// <summary> Opens the product search; the selected products, or null when the browse failed. </summary>
        public BrowseResult SearchProducts(IDalneNexSearchProductsArgs args)
        {
            using var feature = new ControllerFeatureHandler(ControllerFeatureHandler.PureControllerSearchFeature);
            var result = BrowserManager.Instance.Browse(ArgsHandler.ToDalneNexConnectionInfo(args), null);
            feature.Status = result.GetFunctionEndStatus();
            return result;
        }

        /// <summary>
        /// Opens the properties page of a product of the product database. Successful when the page could be opened; a
        /// product without a page address fails silently when the arguments ask to hide that.
        /// </summary>
        public IPropertiesResult BrowseProperties(IDalneNexProductPropertiesArgs args)
        {
            using var feature = new ControllerFeatureHandler(ControllerFeatureHandler.PureControllerPropertiesFeature);
            DalneNexConnectionInfo info;
            try
            {
                info = ArgsHandler.ToDalneNexConnectionInfo(args);
            }
            catch (Exception ex) when (args != null && args.HideFailedToGetPermalinkExceptions)
            {
                ErrorHandler.LogError(ex);
                return new PropertiesResult { Success = false };
            }
            var result = BrowserManager.Instance.Browse(info, null);
            return new PropertiesResult { Success = result != null && result.Type != BrowseResultType.Failed };
        }

        /// <summary> Opens a page of the host's own; successful when the page answered (CustomInvoke). </summary>
        public ICustomResult CustomBrowse(IDalneNexCustomBrowseArgs args)
        {
            using var feature = new ControllerFeatureHandler(ControllerFeatureHandler.PureControllerCustomBrowseFeature);
            var result = BrowserManager.Instance.Browse(ArgsHandler.ToDalneNexConnectionInfo(args), null);
            return new CustomResult { Success = result != null && result.HasCustomResponse };
        }
    }
}
