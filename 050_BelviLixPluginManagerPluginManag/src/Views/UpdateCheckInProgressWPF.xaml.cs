/*
 * A window built entirely from its XAML; the constructor only loads it.
 */
using System.Windows;

namespace BelviLix.PluginManager.PluginManagerWPF.Views
{
    public partial class UpdateCheckInProgressWPF : Window
    {
        public UpdateCheckInProgressWPF()
        {
            InitializeComponent();
        }
    }
}
