/*
 * View models for a size search parameter: a shape combo and two dimension editors, width and
 * height-or-diameter. Each editor calls UpdateModel whenever its value changes, which copies both
 * values into the size model. Index 1 shows the width box and labels the other as height. Any
 * other index hides width and labels the other as diameter. A hidden editor skips its
 * positive-value check.
 */
using BrowserControlLib.WPF.ViewModels;
using System.Collections.Generic;

namespace QProductBrowse.QProductBrowserForm
{
    class CSizeParamVM : CBaseViewModel
    {
        private CSizeProperty m_Model;
        private int m_SelectedIndex;
        private bool m_ShowDiameter = true;

        public CSizeParamVM(CSizeProperty pModel)
        {
            m_Model = pModel;
            // Both editors must exist before ShowDiameter or SelectedIndex is set below, because
            // those setters use them.
            Width = new CSizeDimension(Properties.Resources.Dimensions_Width, Properties.Units.Units_Millimeter_Short, this.UpdateModel);
            HeightOrDiameter = new CSizeDimension(Properties.Resources.Dimensions_Height, Properties.Units.Units_Millimeter_Short, this.UpdateModel);
            // Without shapes, the caption becomes height and width stays visible, and the model's
            // shape is left unchanged. With shapes, index 0 hides width and sets the model to
            // round.
            ShowDiameter = pModel.ConnectionShapes.Count > 0;
            if (pModel.ConnectionShapes.Count > 0)
                SelectedIndex = 0;

        }
        public bool ComboBoxVisible
        {
            get { return m_Model.ConnectionShapes.Count > 0; }
        }

        public CSizeDimension Width
        {
            get;
            set;
        }
        public CSizeDimension HeightOrDiameter
        {
            get;
            set;
        }
        public List<string> ConnectionShapes
        {
            get { return m_Model.ConnectionShapes; }
        }
        public int SelectedIndex
        {
            get { return m_SelectedIndex; }
            set
            {
                m_SelectedIndex = value;
                Width.Visible = m_SelectedIndex == 1;
                ShowDiameter = !Width.Visible;
                m_Model.SelectedShape = ShowDiameter ? ConnectionShape.Round : ConnectionShape.Square;
                OnPropertyChanged("SelectedIndex");
                // Re-raises Value so the width box revalidates under its new visibility. For
                // example, a width of 0 stops showing an error once the box is hidden.
                Width.Refresh();
            }
        }
        public bool ShowDiameter
        {
            get { return m_ShowDiameter; }
            set
            {
                m_ShowDiameter = value;
                if (m_ShowDiameter)
                    HeightOrDiameter.Caption = Properties.Resources.Dimensions_Diameter;
                else
                    HeightOrDiameter.Caption = Properties.Resources.Dimensions_Height;
                OnPropertyChanged("ShowDiameter");
            }
        }
        
        /// <summary>
        /// Copies both editor values into the model on every change to either one, including a
        /// hidden width.
        /// </summary>
        public void UpdateModel()
        {
            m_Model.Width = Width.Value;
            m_Model.Height = HeightOrDiameter.Value;
        }

        /// <summary>
        /// Runs the model's joint check when either editor property is validated.
        /// </summary>
        protected override string OnValidate(string propertyName)
        {
            if (propertyName.Equals("Width") || propertyName.Equals("HeightOrDiameter"))
            {
                string valErrMsg;
                m_Model.ValidateValues(out valErrMsg);
                return valErrMsg;
            }
            return base.OnValidate(propertyName);
        }

    }

    /// <summary>
    /// One numeric dimension editor with a caption, unit and visibility; it writes back through
    /// UpdateModelDelegate.
    /// </summary>
    class CSizeDimension : CBaseViewModel
    {
        private int m_Value;
        private bool m_Visible = true;
        private string m_Caption = "";

        public CSizeDimension(string pCaption, string pUnit, DUpdateModel pUpdateModelDelegate)
        {
            Caption = pCaption;
            Unit = pUnit;
            UpdateModelDelegate = pUpdateModelDelegate;
        }
        public DUpdateModel UpdateModelDelegate
        {
            get;
            set;
        }
        public int Value
        {
            get { return m_Value; }
            set
            {
                m_Value = value;
                // The delegate runs before the change notification, so the model already holds the
                // new value when bindings and validation react.
                UpdateModelDelegate();
                OnPropertyChanged("Value");
            }
        }
        public string Unit
        {
            get;
            set;
        }
        public bool Visible
        {
            get { return m_Visible; }
            set
            {
                m_Visible = value;
                OnPropertyChanged("Visible");
            }
        }
        public string Caption
        {
            get { return m_Caption; }
            set
            {
                m_Caption = value;
                OnPropertyChanged("Caption");
            }
        }
        public void Refresh()
        {
            OnPropertyChanged("Value");
        }
        protected override string OnValidate(string propertyName)
        {
            if (propertyName.Equals("Value"))
            {
                string error = string.Empty;
                // Example: a visible editor at 0 gives the invalid-value message, while a hidden
                // one at 0 or a visible one at 5 gives an empty string.
                if (Visible && this.Value <= 0)
                    error = Properties.Resources.Search_Invalid_Value;
                return error;
            }
            return base.OnValidate(propertyName);
        }
    }
}
