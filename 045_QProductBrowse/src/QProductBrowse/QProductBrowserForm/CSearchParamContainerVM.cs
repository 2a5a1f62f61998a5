/*
 * Wraps one search parameter for display with its name, sub-name and a delete command. Executing
 * the command passes the current Model to the delegate supplied by the owner, which decides how
 * the parameter is removed.
 */
using System.Windows.Input;
using BrowserControlLib.WPF.ViewModels;

namespace QProductBrowse.QProductBrowserForm
{
    class CSearchParamContainerVM : CBaseViewModel
    {
        private ISearchPropertyModel m_Model;

        private RelayCommand m_DeleteCmd;
        private DDeleteParam m_DeleteParamDelegate;

        public ISearchPropertyModel Model
        {
            get { return m_Model; }
            // Replacing the model changes what the delete command passes on; no change
            // notification is raised.
            set { m_Model = value; }
        }
        public string Name
        {
            get { return m_Model.SearchProp.DisplayName; }
        }
        public string SubName
        {
            get { return m_Model.SearchProp.DisplaySubName; }
        }

        public ICommand DeleteCmd
        {
            get { return m_DeleteCmd; }
        }

        public CSearchParamContainerVM(ISearchPropertyModel pModel, DDeleteParam pDeleteDelegate)
        {
            m_Model = pModel;
            m_DeleteParamDelegate = pDeleteDelegate;
            // The can-execute check always returns true, so the delete command stays enabled, and
            // the command parameter is ignored.
            m_DeleteCmd = new RelayCommand(param => this.DeleteCommandExecute(), (param) => this.AlwaysCanExecute());
        }

        /// <summary>
        /// Passes this parameter to the delete delegate
        /// </summary>
        private void DeleteCommandExecute()
        {
            m_DeleteParamDelegate(Model);
        }

        /// <summary>
        /// Always can execute
        /// </summary>
        private bool AlwaysCanExecute()
        {
            return true;
        }
    }
}
