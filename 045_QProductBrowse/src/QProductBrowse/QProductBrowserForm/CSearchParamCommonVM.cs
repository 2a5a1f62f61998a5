/*
 * View model for a text-valued search parameter with an optional comparison combo. It always works
 * on a CBoundarySearchProperty, wrapping simple or other models in a new one. The second value box
 * shows when the last comparison item is chosen. Each value edit re-raises the other value so the
 * model's joint validation reruns.
 */
using BrowserControlLib.WPF.ViewModels;
using System.Collections.Generic;

namespace QProductBrowse.QProductBrowserForm
{
    public class CSearchParamCommonVM : CBaseViewModel
    {
        private CBoundarySearchProperty m_Model;
        bool m_ComparisonItemsVisible;

        List<string> m_ComparisonItems = new List<string>();
        /// <summary>
        /// Only a boundary model supplies comparison items; each is formatted with an empty
        /// argument, so any {0} placeholder in it is removed. Wrapped models leave the list empty
        /// and the combo hidden, because the visibility field defaults to false.
        /// </summary>
        public CSearchParamCommonVM(ISearchPropertyModel pModel)
        {
            if (pModel is CBoundarySearchProperty)
            {
                m_Model = pModel as CBoundarySearchProperty;
                foreach (string item in m_Model.ComparisonItems)
                {
                    m_ComparisonItems.Add(string.Format(item, ""));
                }
                // AirDpRange and LiquidDpRange hide the combo and preselect index 3; every other
                // boundary type shows it and starts at index 0.
                if (pModel.SearchProp.PropertyType != ePropertyTypes.AirDpRange && pModel.SearchProp.PropertyType != ePropertyTypes.LiquidDpRange)
                {
                    m_ComparisonItemsVisible = true;
                    SelectedComboIndex = 0;
                }
                else
                {
                    m_ComparisonItemsVisible = false;
                    SelectedComboIndex = 3;
                }
            }
            else if (pModel is CSimpleSearchProperty)
                m_Model = new CBoundarySearchProperty(pModel as CSimpleSearchProperty);
            else
                m_Model = new CBoundarySearchProperty(pModel.SearchProp);
        }

        public ISearchPropertyModel Model
        {
            get { return m_Model; }
        }        

        public string Value1
        {
            get { return m_Model.Value1; }
            // Re-raises Value2 when it is shown, so its validation sees the new first value.
            set
            {
                m_Model.Value1 = value;
                if (Value2Visible)
                    OnPropertyChanged("Value2");
            }     
        }

        public string Value2
        {
            get { return m_Model.Value2; }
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
        /// <summary>
        /// True when the last comparison item is selected. With an empty list the index is compared
        /// against -1, so it is true only if the model's index is -1.
        /// </summary>
        public bool Value2Visible
        {
            get { return SelectedComboIndex == (ComparisonItems.Count - 1); }
        }
        public bool ComparisonItemsVisible
        {
            get { return m_ComparisonItemsVisible; }
        }
        public List<string> ComparisonItems
        {
            get { return m_ComparisonItems; }
        }
        public int SelectedComboIndex
        { 
            get { return m_Model.SelectedIndex; }
            set
            {
                m_Model.SelectedIndex = value;
                OnPropertyChanged("SelectedComboIndex");
                OnPropertyChanged("Value2Visible");
                OnPropertyChanged("Value1ColumnSpan");
            }        
        }
        /// <summary>
        /// Example: the last item gives span 1; any other selection gives 3, so the first box fills
        /// the row.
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
