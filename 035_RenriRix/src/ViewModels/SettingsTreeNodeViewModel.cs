/*
 * A tree node for the settings navigation that records, as a string key, which settings page it
 * opens.
 */
using RenriRix.Extensions;
using RenriRix.Data.Cloud;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Windows.Threading;

namespace RenriRix.ViewModels
{
    public sealed class SettingsTreeNodeViewModel : TreeNodeViewModelBase
    {
        #region Constructors

        public SettingsTreeNodeViewModel(string viewKey, string name, string tooltip = null, List<TreeNodeViewModelBase> children = null)
            : base(name, tooltip, children)
        {
            LinkedPageKey = viewKey;
        }
        #endregion Constructors

        #region SettingsTreeNodeProperties

        /// <summary>
        /// False for a null or empty key, so a node can exist without linking to any page.
        /// </summary>
        public bool HasPageKey
        {
            get => !string.IsNullOrEmpty(LinkedPageKey);
        }

        public string LinkedPageKey
        {
            get;
            set;
        }

        #endregion SettingsTreeNodeProperties
    }
}
