/*
 * A window whose content comes from its XAML; this code only loads that markup.
 */
using System.Windows;

namespace BelviLix.PluginManager.PluginManagerWPF.Views
{
    public partial class DownloadResultDialogWPF : Window
    {
        public DownloadResultDialogWPF()
        {
            InitializeComponent();
        }
    }
}
