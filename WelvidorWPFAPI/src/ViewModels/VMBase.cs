using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Welvidor.WPFAPI.ViewModels
{
    /// <summary>
    /// Base of the view models: property change notification.
    /// </summary>
    public abstract class VMBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
