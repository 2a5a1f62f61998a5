using System.Windows;
using RenriRix.Forms;
using RenriRix.Handlers;

namespace RenriRix
{
    /// <summary>
    /// The controller's about box: product, version and the applications it runs with.
    /// </summary>
    public static class AboutBoxManager
    {
        /// <summary> The about text (what the box shows). </summary>
        public static string GetAboutText()
        {
            var info = ConfigManager.AboutInfo ?? AboutAppBox.Info;
            string text = $"{ConfigManager.DialogTitle}";
            if (ConfigManager.Runtime.Connect != null) text += $"\n{ConfigManager.Runtime.Connect}";
            if (ConfigManager.Runtime.BelviLix != null) text += $"\n{ConfigManager.Runtime.BelviLix}";
            if (ConfigManager.Runtime.Platform != null) text += $"\n{ConfigManager.Runtime.Platform}";
            return info == null ? text : $"{text}\n{info.Title} {info.Version}\n{info.Description}".TrimEnd();
        }

        public static void ShowAboutDialog() =>
            MessageBox.Show(GetAboutText(), ConfigManager.DialogTitle, MessageBoxButton.OK, MessageBoxImage.Information);

        /// <summary> The about box opened from the browser window's about button. </summary>
        public static void ShowAboutDialogFromFrame() => ShowAboutDialog();
    }
}
