using System;
using RenriRix.Enums;
using RenriRix.Handlers;

namespace RenriRix
{
    /// <summary>
    /// Opens the browser window on its settings page.
    /// </summary>
    public class SettingsMenuManager
    {
        private static readonly Lazy<SettingsMenuManager> instance = new Lazy<SettingsMenuManager>(() => new SettingsMenuManager());

        public static SettingsMenuManager Instance => instance.Value;

        /// <summary> Shows the settings page (general settings first); false when it could not be shown. </summary>
        public bool OpenSettings()
        {
            try
            {
                return WindowManager.Instance.ShowView(AppView.Settings);
            }
            catch (Exception ex)
            {
                ErrorHandler.HandleError(ex, true);
                return false;
            }
        }
    }
}
