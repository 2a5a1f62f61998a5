using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace RadiatorConnections.UI.ViewModels
{
	/// <summary>
	/// Base of the view models: property change notification and the values shared between the views.
	/// </summary>
	public abstract class ViewModelBase : INotifyPropertyChanged
	{
		protected ViewModelBase(SharedValuesViewModel shared)
		{
			Shared = shared;
		}

		public SharedValuesViewModel Shared { get; }

		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
