// Stand-in for WPF's System.Xaml (WPF cannot run here): the interface that XAML-generated view classes implement.
namespace System.Windows.Markup
{
    public interface IComponentConnector
    {
        void Connect(int connectionId, object target);
        void InitializeComponent();
    }
}
