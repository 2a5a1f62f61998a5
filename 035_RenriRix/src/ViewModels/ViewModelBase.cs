using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Threading;

namespace RenriRix.ViewModels
{
    /// <summary>
    /// Base of the view models: property change notification and the dispatcher of the view's thread.
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        protected ViewModelBase(Dispatcher dispatcher)
        {
            Dispatcher = dispatcher;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public Dispatcher Dispatcher { get; }

        /// <summary> Raises <see cref="PropertyChanged"/>; a null name tells that every property changed. </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
