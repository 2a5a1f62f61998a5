/*
 * ICommand that forwards Execute and CanExecute to delegates given at construction. A null
 * canExecute means the command is always enabled. Re-evaluation is tied to WPF's CommandManager
 * rather than raised by this class.
 */
using System;
using System.Diagnostics;
using System.Windows.Input;

namespace QProductBrowse.QProductBrowserForm
{
    public class RelayCommand : ICommand
    {
        #region Fields
        readonly Action<object> _execute;
        readonly Predicate<object> _canExecute;
        #endregion

        #region Constructors
        public RelayCommand(Action<object> execute) : this(execute, null)
        {
        }

        public RelayCommand(Action<object> execute, Predicate<object> canExecute)
        {
            // The execute delegate is required, so a null one fails at construction rather than at
            // first use.
            if (execute == null)
                throw new ArgumentNullException("execute");

            _execute = execute;
            _canExecute = canExecute;
        }
        #endregion // Constructors

        #region ICommand Members
        [DebuggerStepThrough]
        public bool CanExecute(object parameters)
        {
            return _canExecute == null || _canExecute(parameters);
        }

        public event EventHandler CanExecuteChanged
        {
            // Handlers are attached to CommandManager.RequerySuggested, so WPF re-queries
            // CanExecute whenever it suggests a requery.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }
       
        public void Execute(object parameters)
        {
            _execute(parameters);
        }
        #endregion
    }
}
