/*
 * Describes the criteria a product search can use and the models that hold the user's values for
 * them. CSearchProperty names a criterion's kind and its labels. Each ISearchPropertyModel class
 * keeps values of one shape: a text, a comparison with numbers, a whole number with a compare
 * mode, or a connection size. Each checks its values in ValidateValues and, in its internal
 * applyTo, writes them into a CProductSearchFilter. Every numeric applyTo validates first and
 * leaves the filter untouched when the values fail, while CAttributeFilter separately maps
 * attribute ids to values.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;

namespace QProductBrowse.QProductBrowserForm
{
    /// <summary>
    /// The shape of the removal callback; CSearchParamsVM passes its deleteCriterion as one.
    /// </summary>
    public delegate void DDeleteParam(ISearchPropertyModel pModel);

    public delegate void DUpdateModel();

    public enum ePropertyTypes
    {
        Code,
        Description,
        Manufacturer,
        AirFlow,
        AirDpRange,
        LiquidFlow,
        LiquidDpRange,
        AirLpA,
        Length,
        Height,
        IpClass,
        ConnectionSize
    }

    /// <summary>
    /// Round comes first, so a new CSizeProperty starts as a round connection.
    /// </summary>
    public enum ConnectionShape
    {
        Round,
        Square
    }

    public enum InstallationTypes
    {
        None,
        Any,
        Ceiling,
        Floor,
        Sill,
        Wall
    }

    /// <summary>
    /// One search criterion the user can add: its kind and how it is labelled.
    /// </summary>
    public class CSearchProperty
    {
        public CSearchProperty(ePropertyTypes type, string name, string subName, string unit)
        {
            PropertyType = type;
            DisplayName = name;
            DisplaySubName = subName;
            // A null unit becomes empty, so labels never show null. The sub-name is kept as given,
            // and ToString adds it only when it is non-empty.
            DisplayUnit = unit ?? "";
        }

        public ePropertyTypes PropertyType { get; private set; }
        public string DisplayName { get; private set; }
        public string DisplaySubName { get; private set; }
        public string DisplayUnit { get; private set; }

        public override string ToString()
        {
            return string.IsNullOrEmpty(DisplaySubName) ? DisplayName : DisplayName + " " + DisplaySubName;
        }
    }

    /// <summary>
    /// The value(s) the user gave for a search criterion; writes them into a search filter.
    /// </summary>
    public interface ISearchPropertyModel
    {
        CSearchProperty SearchProp { get; }
        bool ValidateValues(out string errMsg);
    }

    /// <summary>
    /// A criterion with one text value (code, description, manufacturer).
    /// </summary>
    public class CSimpleSearchProperty : ISearchPropertyModel
    {
        public CSimpleSearchProperty(CSearchProperty prop)
        {
            SearchProp = prop;
            // Value starts empty, and applyTo copies it as it is, so an empty value still
            // overwrites the matching filter field.
            Value = "";
        }

        public CSearchProperty SearchProp { get; private set; }
        public string Value { get; set; }

        public bool ValidateValues(out string errMsg)
        {
            errMsg = null;
            return true;
        }

        internal void applyTo(CProductSearchFilter filter)
        {
            // Only the code, description and manufacturer kinds write anything; other kinds leave
            // the filter unchanged.
            switch (SearchProp.PropertyType)
            {
                case ePropertyTypes.Code:
                    filter.code = Value;
                    break;
                case ePropertyTypes.Description:
                    filter.description = Value;
                    break;
                case ePropertyTypes.Manufacturer:
                    filter.manufacturer = Value;
                    break;
            }
        }
    }

    /// <summary>
    /// A numeric criterion with a comparison: equal, at least, at most or between (Value1 and Value2).
    /// </summary>
    public class CBoundarySearchProperty : ISearchPropertyModel
    {
        /// <summary>
        /// These are indices into ComparisonItems, and SelectedIndex starts at 0, which is
        /// EqualIndex. MaximumIndex has no case of its own in getBounds and is treated like
        /// AtMostIndex.
        /// </summary>
        public const int EqualIndex = 0;
        public const int AtLeastIndex = 1;
        public const int AtMostIndex = 2;
        public const int MaximumIndex = 3;
        public const int BetweenIndex = 4;

        public CBoundarySearchProperty(CSearchProperty prop)
        {
            SearchProp = prop;
            Value1 = "";
            Value2 = "";
            // Display patterns for each index, with {0} standing for the value.
            ComparisonItems = new List<string> { "= {0}", ">= {0}", "<= {0}", "max {0}", "{0} ..." };
        }

        /// <summary>
        /// Turns a text criterion into a comparison one and keeps its value as Value1.
        /// </summary>
        public CBoundarySearchProperty(CSimpleSearchProperty prop) : this(prop.SearchProp)
        {
            Value1 = prop.Value;
        }

        public CSearchProperty SearchProp { get; private set; }
        public List<string> ComparisonItems { get; private set; }
        public int SelectedIndex { get; set; }
        public string Value1 { get; set; }
        public string Value2 { get; set; }

        private bool isText
        {
            get
            {
                return SearchProp.PropertyType == ePropertyTypes.Code || SearchProp.PropertyType == ePropertyTypes.Description ||
                    SearchProp.PropertyType == ePropertyTypes.Manufacturer;
            }
        }

        /// <summary>
        /// Parses with the user's current culture, so the decimal separator follows regional
        /// settings; on failure the value is 0.
        /// </summary>
        protected static bool tryParse(string s, out double value)
        {
            return double.TryParse(s, NumberStyles.Float, CultureInfo.CurrentCulture, out value);
        }

        public bool ValidateValues(out string errMsg)
        {
            errMsg = null;
            // Text kinds pass unchecked. Otherwise Value1 must parse and be non-negative, and for
            // Between, Value2 must parse and be at least Value1. So Between with 10 and 5 fails,
            // and with 5 and 10 it passes.
            if (isText)
                return true;
            double v1, v2;
            if (!tryParse(Value1, out v1) || v1 < 0 ||
                (SelectedIndex == BetweenIndex && (!tryParse(Value2, out v2) || v2 < v1)))
            {
                errMsg = Properties.Resources.Search_Invalid_Value;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Lower and upper bound of the criterion (0 = open).
        /// </summary>
        public void getBounds(out double min, out double max)
        {
            // Unparseable texts count as 0. Examples: Equal 50 gives 50..50, At least 50 gives
            // 50..0 (open top), Between 20 and 80 gives 20..80, and At most or Max 80 gives 0..80.
            double v1, v2;
            tryParse(Value1, out v1);
            tryParse(Value2, out v2);
            switch (SelectedIndex)
            {
                case EqualIndex:
                    min = v1; max = v1;
                    break;
                case AtLeastIndex:
                    min = v1; max = 0;
                    break;
                case BetweenIndex:
                    min = v1; max = v2;
                    break;
                default:
                    min = 0; max = v1;
                    break;
            }
        }

        internal virtual void applyTo(CProductSearchFilter filter)
        {
            // Text kinds copy Value1 straight across without validation and stop here.
            switch (SearchProp.PropertyType)
            {
                case ePropertyTypes.Code:
                    filter.code = Value1;
                    return;
                case ePropertyTypes.Description:
                    filter.description = Value1;
                    return;
                case ePropertyTypes.Manufacturer:
                    filter.manufacturer = Value1;
                    return;
            }
            string err;
            if (!ValidateValues(out err))
                return;
            double min, max, v1;
            getBounds(out min, out max);
            tryParse(Value1, out v1);
            // Only the pressure-drop kinds use the bounds; flow, sound level, length and height
            // take Value1 alone, whatever comparison is selected.
            switch (SearchProp.PropertyType)
            {
                case ePropertyTypes.AirFlow:
                    filter.flowAir = v1;
                    break;
                case ePropertyTypes.LiquidFlow:
                    filter.flowLiq = v1;
                    break;
                case ePropertyTypes.AirDpRange:
                    filter.dpMinAir = min;
                    filter.dpMaxAir = max;
                    break;
                case ePropertyTypes.LiquidDpRange:
                    filter.dpMinLiq = min;
                    filter.dpMaxLiq = max;
                    break;
                case ePropertyTypes.AirLpA:
                    filter.airLpA = v1;
                    break;
                case ePropertyTypes.Length:
                    filter.length = v1;
                    break;
                case ePropertyTypes.Height:
                    filter.height = v1;
                    break;
            }
        }
    }

    /// <summary>
    /// A whole-number criterion (IP class); the comparison index is sent as the compare mode.
    /// </summary>
    public class CNumericBoundarySearchProperty : ISearchPropertyModel
    {
        public CNumericBoundarySearchProperty(CSearchProperty prop)
        {
            SearchProp = prop;
            // Short symbols at the same indices as CBoundarySearchProperty's constants, which
            // ValidateValues and the compare mode rely on.
            ComparisonItems = new List<string> { "=", ">=", "<=", "max", "-" };
        }

        public CSearchProperty SearchProp { get; private set; }
        public List<string> ComparisonItems { get; private set; }
        public int SelectedIndex { get; set; }
        public double Value1 { get; set; }
        public double Value2 { get; set; }
        /// <summary>
        /// Math.Round rounds halves to the even neighbour, so 2.5 gives 2 and 3.5 gives 4.
        /// </summary>
        public int Value1AsInt { get { return (int)Math.Round(Value1); } }
        public int Value2AsInt { get { return (int)Math.Round(Value2); } }

        public bool ValidateValues(out string errMsg)
        {
            errMsg = null;
            if (Value1 < 0 || (SelectedIndex == CBoundarySearchProperty.BetweenIndex && Value2 < Value1))
            {
                errMsg = Properties.Resources.Search_Invalid_Value;
                return false;
            }
            return true;
        }

        internal void applyTo(CProductSearchFilter filter)
        {
            string err;
            if (!ValidateValues(out err))
                return;
            // Only Value1 and the comparison index are sent; the index travels as the compare mode
            // number, e.g. 1 for at least.
            filter.ipNumber = Value1AsInt;
            filter.ipCmpMode = SelectedIndex;
        }
    }

    /// <summary>
    /// Connection size criterion: a diameter, or width and height.
    /// </summary>
    public class CSizeProperty : ISearchPropertyModel
    {
        public CSizeProperty(CSearchProperty prop)
        {
            SearchProp = prop;
            // Listed in ConnectionShape order, so index 0 is a diameter (Round) and index 1 is
            // width by height (Square).
            ConnectionShapes = new List<string> { Properties.Resources.Dimensions_Diameter, Properties.Resources.Dimensions_Width + " x " + Properties.Resources.Dimensions_Height };
        }

        public CSearchProperty SearchProp { get; private set; }
        public List<string> ConnectionShapes { get; private set; }
        public ConnectionShape SelectedShape { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }

        public bool ValidateValues(out string errMsg)
        {
            errMsg = null;
            // Height carries the diameter for a round connection, so it must be positive for both
            // shapes, while Width is checked only for Square. A new instance, with both sizes at
            // 0, fails until they are set.
            if (Height <= 0 || (SelectedShape == ConnectionShape.Square && Width <= 0))
            {
                errMsg = Properties.Resources.Search_Invalid_Value;
                return false;
            }
            return true;
        }

        internal void applyTo(CProductSearchFilter filter)
        {
            string err;
            if (!ValidateValues(out err))
                return;
            // A zero width marks a round size: Square 200 by 100 gives Size(200, 100), and Round
            // 125 gives Size(0, 125).
            filter.connectionSize = SelectedShape == ConnectionShape.Square ? new Size(Width, Height) : new Size(0, Height);
        }
    }

    /// <summary>
    /// Attribute id to value criteria.
    /// </summary>
    public class CAttributeFilter
    {
        private readonly Dictionary<int, string> m_values = new Dictionary<int, string>();

        public string this[int attrId]
        {
            // An id that was never set reads as null. Setting adds or overwrites, and a stored
            // null still makes empty false.
            get { return m_values.TryGetValue(attrId, out string v) ? v : null; }
            set { m_values[attrId] = value; }
        }

        /// <summary>
        /// Returns a copy of the keys, so a caller can change the filter while walking them.
        /// </summary>
        public IEnumerable<int> attributeIds { get { return m_values.Keys.ToList(); } }

        public bool empty { get { return m_values.Count == 0; } }

        public void reset()
        {
            m_values.Clear();
        }
    }
}
