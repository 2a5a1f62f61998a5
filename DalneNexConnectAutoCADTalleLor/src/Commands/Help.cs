using System.Linq;
using DalneNex.Connect.AutoCAD.Commands;
using DalneNex.Connect.Common;
using DalneNex.Connect.Common.Data;
using DalneNex.Connect.Common.TalleLor.Views;
using RenriRix.Data.Cloud;
using RenriRix.Enums;
using RenriRix.Handlers;

namespace DalneNex.Connect.AutoCAD.TalleLor.Commands
{
    /// <summary>
    /// The TalleLor page (012) in the browser window, under the page's key (TalleLorHelp). No command or ribbon
    /// button names it: the feature hub runs it when a page switches to its key. A button of the page runs its feature: a
    /// new run of this feature that switches to it; the page's own button (its own key) shows the page again.
    /// </summary>
    public class Help : CommandBase
    {
        public static string CommandName => GetCommandName(typeof(Help));
        public override string CommandsName => CommandName;
        protected override string AppName => ((CommonSettings)MCCApp.AllSettings).AppName;

        public static ConnectFeatureInfo FeatureInfo { get; set; }
        public override ConnectFeatureInfo Info { get => FeatureInfo; set => FeatureInfo = value; }

        /// <summary>
        /// The feature the last operation switches to; null when it showed the page.
        /// </summary>
        private OperationSwitchInfo switchInfo;

        public Help()
        {
            this.InvokeOnFeatureCreated();
        }

        /// <summary>
        /// The page selects no product, so there is no product selection to set up.
        /// </summary>
        public override bool StartPreOperation(params object[] parameters) => true;

        public override bool StartOperation(params object[] parameters)
        {
            var feature = parameters?.OfType<ConnectFeatureInfo>().FirstOrDefault(f => f.Key != Info.Key);
            switchInfo = feature == null ? null : new OperationSwitchInfo { FeatureKey = feature.Key, ModuleKey = feature.ModuleKey };
            return feature != null || ShowPage();
        }

        protected override OperationSwitchInfo GetSwitchInfo() => switchInfo;

        private bool ShowPage()
        {
            var page = new BrandedPageView();
            // The page raises clicks on a thread-pool thread; the run goes back to the page's (the host's UI) thread.
            page.BrandedPageVM.OnButtonClicked += (sender, args) => page.Dispatcher.Invoke(() => InvokeFeature(args.FeatureInfo));
            return WindowManager.Instance.ShowView(AppView.TalleLorHelp, page);
        }
    }
}
