/*
 * View model for a numeric search parameter edited as whole numbers. A comparison combo picks the
 * operator, and a second value box appears only at index 4, where the first box narrows to make
 * room. Values are written straight into the model, and validating either value runs the model's
 * ValidateValues on both.
 */
using System.Collections.Generic;
using BrowserControlLib.WPF.ViewModels;

namespace QProductBrowse.QProductBrowserForm
{
    public class CIntBoundaryParamVM : CBaseViewModel
    {
        private CNumericBoundarySearchProperty m_Model;

        public CIntBoundaryParamVM(CNumericBoundarySearchProperty pModel)
        {
            m_Model = pModel;
        }

        public ISearchPropertyModel Model
        {
            get { return m_Model; }
        }

        /// <summary>
        /// Writes through to the model and reads back its integer form. When the second box is
        /// shown, Value2 is re-raised so its validation reruns against the new first value.
        /// </summary>
        public int Value1
        {
            get { return m_Model.Value1AsInt; }
            set
            {
                m_Model.Value1 = value;
                if (Value2Visible)
                    OnPropertyChanged("Value2");
            }     
        }

        /// <summary>
        /// Re-raises Value1 so the pair is checked again after the second value changes.
        /// </summary>
        public int Value2
        {
            get { return m_Model.Value2AsInt; }
            set
            {
                m_Model.Value2 = value;
                OnPropertyChanged("Value1");
            }
        }
        public string Unit
        {
            get { return m_Model.SearchProp.DisplayUnit; }
        }
        public bool UnitVisible
        {
            get { return m_Model.SearchProp.DisplayUnit.Length > 0; }
        }
        public bool Value2Visible
        {
            get { return SelectedComboIndex == 4; }
        }
        public List<string> ComparisonItems
        {
            get { return m_Model.ComparisonItems; }
        }

        public int SelectedComboIndex
        { 
            get { return m_Model.SelectedIndex; }
            // Also raises Value2Visible and Value1ColumnSpan, because both derive from the index.
            set
            {
                m_Model.SelectedIndex = value;
                OnPropertyChanged("SelectedComboIndex");
                OnPropertyChanged("Value2Visible");
                OnPropertyChanged("Value1ColumnSpan");
            }        
        }
        /// <summary>
        /// Example: index 4 gives span 1 so both boxes fit; any other index gives 3, so the first
        /// box fills the row.
        /// </summary>
        public int Value1ColumnSpan
        {
            get
            {
                if (Value2Visible)
                    return 1;

                return 3;
            }
        }

        /// <summary>
        /// Both value properties report the same model message, so an invalid pair is flagged on
        /// both boxes.
        /// </summary>
        protected override string OnValidate(string propertyName)
        {
            if (propertyName.Equals("Value1") || propertyName.Equals("Value2"))
            {
                string valErrMsg;
                m_Model.ValidateValues(out valErrMsg);
                return valErrMsg;
            }
            return base.OnValidate(propertyName);
        }
    }
}
