/*
 * Keeps the search tab's state: a quick text and a list of user-added criteria, each one a model
 * paired with an editor view model. addCriterion builds the pair from one of the fixed
 * AvailableCriteria entries. It appends the model, wrapped with a delete callback, to Params and
 * the editor to Editors at the same index, and deleteCriterion removes both. Each read of
 * searchFilter builds a new CProductSearchFilter from the trimmed quick text and lets every
 * criterion write into it. SearchCmd hands that filter to the director.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using BrowserControlLib.WPF.ViewModels;

namespace QProductBrowse.QProductBrowserForm
{
    /// <summary>
    /// The search tab (SearchParamsUC): a quick text and the criteria the user added. The search command
    /// hands the filter they make to the director.
    /// </summary>
    class CSearchParamsVM : CBaseViewModel
    {
        private readonly CFormDirector m_director;
        /// <summary>
        /// Starts empty, and the setter turns null into empty, so searchFilter can always call
        /// Trim.
        /// </summary>
        private string m_quickText = "";

        public CSearchParamsVM(CFormDirector director)
        {
            m_director = director;
            Params = new ObservableCollection<CSearchParamContainerVM>();
            Editors = new ObservableCollection<CBaseViewModel>();
            // The fixed menu of criteria. Flow and Pressure drop each appear twice, told apart by
            // the process sub-name and the unit (ventilation in pascal, heating in kilopascal).
            // CSearchProperty.ToString joins name and sub-name for display.
            AvailableCriteria = new List<CSearchProperty>
            {
                new CSearchProperty(ePropertyTypes.Code, "Code", "", ""),
                new CSearchProperty(ePropertyTypes.Description, "Description", "", ""),
                new CSearchProperty(ePropertyTypes.Manufacturer, "Manufacturer", "", ""),
                new CSearchProperty(ePropertyTypes.AirFlow, "Flow", Properties.Resources.Process_Ventilation, Properties.Units.Units_LiterPerSecond_Short),
                new CSearchProperty(ePropertyTypes.AirDpRange, "Pressure drop", Properties.Resources.Process_Ventilation, Properties.Units.Units_Pascal_Short),
                new CSearchProperty(ePropertyTypes.LiquidFlow, "Flow", Properties.Resources.Process_Heating, Properties.Units.Units_LiterPerSecond_Short),
                new CSearchProperty(ePropertyTypes.LiquidDpRange, "Pressure drop", Properties.Resources.Process_Heating, Properties.Units.Units_KiloPascal_Short),
                new CSearchProperty(ePropertyTypes.AirLpA, "Sound level", "", Properties.Units.Units_LpA_Short),
                new CSearchProperty(ePropertyTypes.Length, "Length", "", Properties.Units.Units_Millimeter_Short),
                new CSearchProperty(ePropertyTypes.Height, Properties.Resources.Dimensions_Height, "", Properties.Units.Units_Millimeter_Short),
                new CSearchProperty(ePropertyTypes.IpClass, "IP", "", ""),
                new CSearchProperty(ePropertyTypes.ConnectionSize, "Connection size", "", Properties.Units.Units_Millimeter_Short)
            };
            // searchFilter is read when the command runs, so it reflects the text and criteria of
            // that moment.
            SearchCmd = new RelayCommand(param => m_director.handleProductSearch(searchFilter));
            // Enabled only for a CSearchProperty parameter, so the as cast in the action never
            // yields null.
            AddCmd = new RelayCommand(param => addCriterion(param as CSearchProperty), param => param is CSearchProperty);
        }

        public string QuickText
        {
            get { return m_quickText; }
            set
            {
                m_quickText = value ?? "";
                OnPropertyChanged("QuickText");
            }
        }

        public List<CSearchProperty> AvailableCriteria { get; private set; }

        /// <summary>
        /// Choosing a criterion in the list adds it.
        /// </summary>
        public CSearchProperty SelectedCriterion
        {
            // Always reads back null, so after each add the raised change leaves a bound list with
            // nothing selected, and the same entry can be chosen again.
            get { return null; }
            set
            {
                if (value != null)
                {
                    addCriterion(value);
                }
                OnPropertyChanged("SelectedCriterion");
            }
        }

        /// <summary>
        /// The added criteria (name and delete button) ...
        /// </summary>
        public ObservableCollection<CSearchParamContainerVM> Params { get; private set; }

        /// <summary>
        /// ... and, at the same index, the editor of each one's values.
        /// </summary>
        public ObservableCollection<CBaseViewModel> Editors { get; private set; }

        public ICommand SearchCmd { get; private set; }

        public ICommand AddCmd { get; private set; }

        /// <summary>
        /// The filter of the quick text and every criterion.
        /// </summary>
        public CProductSearchFilter searchFilter
        {
            get
            {
                // The quick text is trimmed, e.g. "  fan " becomes "fan".
                CProductSearchFilter filter = new CProductSearchFilter(QuickText.Trim());
                // Criteria write in list order, so when two criteria share a kind the later one's
                // value ends up in the filter; for example, a second Code criterion replaces the
                // first.
                foreach (CSearchParamContainerVM param in Params)
                {
                    applyTo(param.Model, filter);
                }
                return filter;
            }
        }

        /// <summary>
        /// Adds a criterion of the given kind and returns the model its editor writes.
        /// </summary>
        public ISearchPropertyModel addCriterion(CSearchProperty prop)
        {
            CBaseViewModel editor;
            ISearchPropertyModel model;
            // IP class gets a whole-number editor and connection size gets a shape and size
            // editor. The three text kinds get a single text value. Every other kind (flows,
            // pressure drops, sound level, length, height) gets a comparison with one or two
            // numeric values.
            switch (prop.PropertyType)
            {
                case ePropertyTypes.IpClass:
                    CNumericBoundarySearchProperty ipModel = new CNumericBoundarySearchProperty(prop);
                    editor = new CIntBoundaryParamVM(ipModel);
                    model = ipModel;
                    break;
                case ePropertyTypes.ConnectionSize:
                    CSizeProperty sizeModel = new CSizeProperty(prop);
                    editor = new CSizeParamVM(sizeModel);
                    model = sizeModel;
                    break;
                case ePropertyTypes.Code:
                case ePropertyTypes.Description:
                case ePropertyTypes.Manufacturer:
                    CSearchParamCommonVM textEditor = new CSearchParamCommonVM(new CSimpleSearchProperty(prop));
                    editor = textEditor;
                    model = textEditor.Model;
                    break;
                default:
                    CSearchParamCommonVM boundaryEditor = new CSearchParamCommonVM(new CBoundarySearchProperty(prop));
                    editor = boundaryEditor;
                    model = boundaryEditor.Model;
                    break;
            }
            // Both collections grow together, so index i in Params and in Editors is the same
            // criterion; deleteCriterion relies on that.
            Params.Add(new CSearchParamContainerVM(model, deleteCriterion));
            Editors.Add(editor);
            return model;
        }

        /// <summary>
        /// Shows the common (predefined) filter's manufacturer as a criterion.
        /// </summary>
        public void setPredefinedSearchParams(CProductSearchFilter filter)
        {
            // A missing filter, or one without a manufacturer, adds no criterion.
            if (filter == null || string.IsNullOrEmpty(filter.manufacturer))
            {
                return;
            }
            CBoundarySearchProperty model = (CBoundarySearchProperty)addCriterion(AvailableCriteria.First(c => c.PropertyType == ePropertyTypes.Manufacturer));
            model.Value1 = filter.manufacturer;
        }

        /// <summary>
        /// Dispatches on the runtime type because the applyTo methods are not part of
        /// ISearchPropertyModel; a model of any other type writes nothing.
        /// </summary>
        private static void applyTo(ISearchPropertyModel model, CProductSearchFilter filter)
        {
            if (model is CBoundarySearchProperty)
                ((CBoundarySearchProperty)model).applyTo(filter);
            else if (model is CNumericBoundarySearchProperty)
                ((CNumericBoundarySearchProperty)model).applyTo(filter);
            else if (model is CSizeProperty)
                ((CSizeProperty)model).applyTo(filter);
            else if (model is CSimpleSearchProperty)
                ((CSimpleSearchProperty)model).applyTo(filter);
        }

        private void deleteCriterion(ISearchPropertyModel model)
        {
            // Finds the criterion by reference and removes the same index from both collections;
            // an unknown model changes nothing.
            for (int i = 0; i < Params.Count; i++)
            {
                if (Params[i].Model == model)
                {
                    Params.RemoveAt(i);
                    Editors.RemoveAt(i);
                    return;
                }
            }
        }
    }
}
