/*
 * Holds the input values of a product form, one set per process number, and tells listeners when
 * the user edits a flow value. CBaseViewModel raises PropertyChanged and routes WPF's per-property
 * validation to an overridable OnValidate. Each ProductDataInputValueVM holds one cell: a string
 * value, its unit label, and editable and locked flags. ProductDataInputVM keeps five dictionaries
 * keyed by process, which initProcess fills together. setData then writes all five values with
 * m_selfChange set, so only flow edits made outside setData raise InputValueChanged. getFlow and
 * getAdjustment turn the stored strings back into floats.
 */
using System.Collections.Generic;

namespace BrowserControlLib.WPF.ViewModels
{
    public class CBaseViewModel : System.ComponentModel.INotifyPropertyChanged, System.ComponentModel.IDataErrorInfo
    {
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// An empty string tells WPF validation that the property has no error; subclasses override
        /// this to return a message per property name.
        /// </summary>
        protected virtual string OnValidate(string propertyName)
        {
            return string.Empty;
        }
        #region IDataErrorInfo Members

        string System.ComponentModel.IDataErrorInfo.Error
        {
            // Only the per-property indexer is supported, so any binding or code that reads Error
            // gets this exception.
            get { throw new System.NotSupportedException("IDataErrorInfo.Error is not supported, use IDataErrorInfo.this[propertyName] instead."); }
        }

        string System.ComponentModel.IDataErrorInfo.this[string propertyName]
        {
            get { return this.OnValidate(propertyName); }
        }

        #endregion
    }

    public class ProductDataInputValueVM : CBaseViewModel
    {
        #region data

        private string m_dataValue;
        private string m_unitLabel;
        private bool m_editable;
        private bool m_locked;

        #endregion

        #region properties

        public string DataValue
        {
            get { return m_dataValue; }
            set
            {
                // Both start at -1 but TryParse overwrites them; they only matter when both parses
                // succeed.
                float dOldVal = -1.0f;
                float dNewVal = -1.0f;

                // switch to hard compare of float values instead of string compare to avoid
                // flickering when changing to udential cultural context where the value is 
                // formated according to the current 
                if (float.TryParse(m_dataValue, out dOldVal) && 
                    float.TryParse(value, out dNewVal) && 
                    System.Math.Abs(dOldVal - dNewVal) <= 0.000001)
                {
                    return;
                }

                m_dataValue = value;
                OnPropertyChanged("DataValue");
            }
        }

        public bool IsEditable
        {
            get { return m_editable; }
            set { m_editable = value; OnPropertyChanged("IsEditable"); }
        }

        /// <summary>
        /// Only affects adjustments by now.
        /// </summary>
        public bool IsLocked
        {
            get { return m_locked; }
            set { m_locked = value; OnPropertyChanged("IsLocked"); }
        }

        public string UnitLabel
        {
            get { return m_unitLabel; }
            set { m_unitLabel = value; OnPropertyChanged("UnitLabel"); }
        }

        #endregion

    }

    public class ProductDataInputVM : CBaseViewModel
    {
        private string m_templateName;
        private bool m_adjustable;
        private bool m_soundData;

        public ProductDataInputVM()
        {
            this.flows = new Dictionary<int, ProductDataInputValueVM>();
            this.pressureDrops = new Dictionary<int, ProductDataInputValueVM>();
            this.velocities = new Dictionary<int, ProductDataInputValueVM>();
            this.adjustments = new Dictionary<int, ProductDataInputValueVM>();
            this.soundPowers = new Dictionary<int, ProductDataInputValueVM>();
            this.hasAdjustments = false;
        }

        public event System.EventHandler InputValueChanged;

        public string TemplateName
        {
            get { return m_templateName; }
            set
            {
                m_templateName = value;
                OnPropertyChanged("TemplateName");
            }
        }

        /// <summary>
        /// True until the first initProcess call, because only initProcess adds flow entries.
        /// </summary>
        public bool isEmpty { get { return this.flows.Count == 0; } }

        public bool hasAdjustments
        {
            get { return m_adjustable; }
            set
            {
                m_adjustable = value;
                OnPropertyChanged("hasAdjustments");
            }
        }

        public bool hasSoundData
        {
            get { return m_soundData; }
            set
            {
                m_soundData = value; 
                OnPropertyChanged("hasSoundData");
            }
        }

        public Dictionary<int, ProductDataInputValueVM> adjustments { get; private set; }

        public Dictionary<int, ProductDataInputValueVM> flows { get; private set; }

        public Dictionary<int, ProductDataInputValueVM> pressureDrops { get; private set; }

        public Dictionary<int, ProductDataInputValueVM> soundPowers { get; private set; }

        public Dictionary<int, ProductDataInputValueVM> velocities { get; private set; }

        /// <summary>
        /// Call this before setData or getFlow for a process. A second call with the same process
        /// replaces all five entries, and it gives the process a new empty adjustment, which drops
        /// any earlier lock or value. Only the flow cell is watched for edits; alternativeFlowUnit
        /// is not used here.
        /// </summary>
        public void initProcess(int process, ProductDataInputValueVM flow, string alternativeFlowUnit, ProductDataInputValueVM pressure, ProductDataInputValueVM velocity, ProductDataInputValueVM sound)
        {
            this.flows[process] = flow;
            this.flows[process].PropertyChanged += ProductDataInputVM_PropertyChanged;
            this.pressureDrops[process] = pressure;
            this.velocities[process] = velocity;
            this.soundPowers[process] = sound;

            // The adjustment cell is always created here, so setData and getAdjustment can rely on
            // it for every initialised process.
            this.adjustments[process] = new ProductDataInputValueVM();
        }

        public bool isAdjustmentLocked(int process)
        {
            // Reports false whenever hasAdjustments is off, even if the cell itself is locked.
            return this.hasAdjustments && this.adjustments.ContainsKey(process) && this.adjustments[process].IsLocked;
        }

        /// <summary>
        /// Returns false and 0 when adjustments are turned off, when the process is unknown, or
        /// when the text does not parse. Only the current culture is tried, unlike getFlow.
        /// </summary>
        public bool getAdjustment(int process, out float adjustment)
        {
            adjustment = 0f;
            if (hasAdjustments && this.adjustments.ContainsKey(process))
            {
                string sVal = this.adjustments[process].DataValue;
                float fVal = 0.0f;
                if (float.TryParse(sVal, out fVal))
                {
                    adjustment = fVal;
                    return true;
                }
            }
            return false;
        }

        public bool getFlow(int process, out float flow)
        {
            flow = 0f;
            if (this.flows.ContainsKey(process))
            {
                string sVal = this.flows[process].DataValue;
                float fVal = 0.0f;
                // Current culture is tried first, then invariant. In a culture with a comma
                // decimal separator, "2.5" fails the first parse because Float does not allow
                // group separators, and the invariant parse then yields 2.5.
                if (float.TryParse(sVal, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.CurrentCulture, out fVal) || float.TryParse(sVal, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out fVal))
                {
                    flow = fVal;
                    return true;
                }
            }
            return false;
        }

        public bool setData(int process, string flow, string pressureDrop, string velocity, string adjustment, string sound)
        {
            // Only flows is checked; the other four dictionaries are assumed to hold the process
            // because initProcess fills them together.
            if (!this.flows.ContainsKey(process))
            {
                return false;
            }
          
            // While this is set, the flow change below reaches ProductDataInputVM_PropertyChanged
            // but is ignored, so loading values in code does not look like user input.
            this.m_selfChange = true;

            this.flows[process].DataValue = flow;

            this.pressureDrops[process].DataValue = pressureDrop;

            this.velocities[process].DataValue = velocity;

            this.adjustments[process].DataValue = adjustment;

            this.soundPowers[process].DataValue = sound;

            
            this.m_selfChange = false;
            return true;
        }

        private bool m_selfChange;
        /// <summary>
        /// This handler is attached only to flow cells, so edits to pressure, velocity, adjustment
        /// or sound never raise InputValueChanged.
        /// </summary>
        private void ProductDataInputVM_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (this.m_selfChange)
                return;

            // Changes to IsEditable, IsLocked or UnitLabel on the flow cell are filtered out here.
            if (!string.Equals(e.PropertyName, "DataValue"))
            {
                return;
            }

            // raise input valid event
            if (this.InputValueChanged != null)
                this.InputValueChanged(this, System.EventArgs.Empty);
        }
    }
}
