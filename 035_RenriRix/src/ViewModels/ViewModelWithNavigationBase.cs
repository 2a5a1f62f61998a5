using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Windows.Threading;

namespace RenriRix.ViewModels
{
    /// <summary>
    /// A view model that shows one of its pages (views by key) in a frame, and can go back to the pages it came from.
    /// </summary>
    public abstract class ViewModelWithNavigationBase : ViewModelBase
    {
        private readonly Dictionary<string, Page> views = new Dictionary<string, Page>();
        private readonly Stack<string> history = new Stack<string>();

        protected ViewModelWithNavigationBase(Dispatcher dispatcher, NavigationService navigator)
            : base(dispatcher)
        {
            Navigator = navigator;
        }

        /// <summary> The frame's navigation (none when the pages are not shown). </summary>
        public NavigationService Navigator { get; }

        public string ActiveViewKey { get; private set; }

        public bool CanGoBack => history.Count > 0;

        public virtual void SetOrAddView(string key, Page view) => views[key] = view;

        public bool HasView(string key) => key != null && views.ContainsKey(key);

        /// <summary>
        /// Shows the page of the key. With backward navigation the page shown so far can be gone back to; without it
        /// the way back is forgotten. False when there is no such page.
        /// </summary>
        public bool Navigate(string key, bool allowBackwardNavigation, bool notifyChanges)
        {
            if (!HasView(key))
                return false;
            if (ActiveViewKey != key)
            {
                if (!allowBackwardNavigation)
                    history.Clear();
                else if (ActiveViewKey != null)
                    history.Push(ActiveViewKey);
                ActiveViewKey = key;
                Navigator?.Navigate(views[key]);
            }
            if (notifyChanges)
                OnPropertyChanged(null);
            return true;
        }

        /// <summary> Goes back to the page shown before; false when there is none. </summary>
        public bool NavigateBackward()
        {
            if (!CanGoBack)
                return false;
            ActiveViewKey = history.Pop();
            Navigator?.Navigate(views[ActiveViewKey]);
            OnPropertyChanged(null);
            return true;
        }
    }
}
