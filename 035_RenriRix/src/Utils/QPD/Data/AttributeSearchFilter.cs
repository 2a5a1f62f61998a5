using RenriRix.Utils.QPD;

namespace RenriRix.Utils.QPD.Data
{
    /// <summary>
    /// An immutable filter of attribute, operator and value, all fixed in the constructor.
    /// </summary>
    public class AttributeSearchFilter<T>
    {
        string _CompareOperator = string.Empty;

        /// <summary>
        /// Every argument is optional, so an empty filter has a null AttributeID and an empty
        /// operator.
        /// </summary>
        public AttributeSearchFilter(short? attrId = null, string compareOperator = null, T value = default(T))
        {
            AttributeID = attrId;
            // A null operator is stored as an empty string through the setter, so CompareOperator
            // is never null.
            CompareOperator = compareOperator;
            Value = value;
        }

        public short? AttributeID { get; private set; }

        /// <summary>ParametricCriteria.ExecuteQuery() accepts only the specified CompareOperatorConstants as string values for ICriteria.CompareOperator. Others are not listed because they are not supported by other implementations of the interface.</summary>
        public string CompareOperator { get { return _CompareOperator; } private set { _CompareOperator = value ?? string.Empty; } }

        /// <summary>Only simple values are supported.</summary>
        public T Value { get; private set; }
    }
}
