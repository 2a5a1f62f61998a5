/*
 * Builds the settings page's state: one view model per sub-page and the tree that lists them.
 * Navigation by sub-page uses the keyed pages of the base class. The page that owns this model
 * must register a page under each enum name before navigating.
 */
using System.Collections.Generic;
using System.Windows.Navigation;
using System.Windows.Threading;
using RenriRix.Enums;

namespace RenriRix.ViewModels
{
    /// <summary>
    /// The settings page: a tree of its sub-pages (general, proxy) and the sub-page shown.
    /// </summary>
    public class SettingsViewModel : ViewModelWithNavigationBase
    {
        public SettingsViewModel(Dispatcher dispatcher, NavigationService navigator)
            : base(dispatcher, navigator)
        {
            // Both sub-page models get the page's dispatcher, so their changes are raised on the
            // same thread as the page's own.
            General = new GeneralSettingsViewModel(dispatcher);
            Proxy = new ProxySettingsViewModel(dispatcher);
            // The tree node keys are the enum names, the same strings Navigate builds from a
            // SettingsSubView.
            TreeNodes = new List<TreeNodeViewModelBase>
            {
                new SettingsTreeNodeViewModel(SettingsSubView.General.ToString(), Resources.SettingsGeneralTitle),
                new SettingsTreeNodeViewModel(SettingsSubView.Proxy.ToString(), Resources.SettingsProxyTitle)
            };
        }

        public GeneralSettingsViewModel General { get; }
        public ProxySettingsViewModel Proxy { get; }
        public List<TreeNodeViewModelBase> TreeNodes { get; }

        /// <summary>
        /// False unless a page was added under the enum's name through SetOrAddView. For example,
        /// Proxy navigates only after the key "Proxy" is set.
        /// </summary>
        public bool Navigate(SettingsSubView view, bool allowBackwardNavigation, bool notifyChanges) =>
            Navigate(view.ToString(), allowBackwardNavigation, notifyChanges);
    }
}
