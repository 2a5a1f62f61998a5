using System;

namespace RenroTo.Models
{
    /// <summary>
    /// Encapsulates set of product dimensions for some aid.
    /// </summary>
    public class Dimension
    {
        /// <summary>
        /// Default constructor. 
        /// </summary>
        public Dimension()
        {
        }

        /// <summary>
        /// Description for dimension, not used.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Name for dimension.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Value for dimension.
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// Original Value for dimension.
        /// </summary>
        public string OriginalValue { get; set; }

        public string DrawnValue { get; set; }

        /// <summary>
        /// Checks if there is some difference between this and sended dimension.
        /// </summary>
        public bool IsValueEqual(Dimension dimension)
        {
            if (dimension == null)
                return false;
            // Only Value is compared, as an ordinal string comparison. Two nulls count as equal.
            // Name, OriginalValue and DrawnValue are ignored.
            if (dimension.Value == Value)
                return true;
            return false;
        }

        /// <summary>
        /// True for names like "MZON12" or "CZON3", where the text after the four-letter prefix
        /// parses as an int. A null Name throws.
        /// </summary>
        public bool IsServiceAreaControlParameter()
        {
            bool retVal = false;
            if (Name.StartsWith("MZON") || Name.StartsWith("CZON"))
            {
                int tmp;
                // int.TryParse accepts a leading sign and surrounding whitespace, so "MZON-1" also
                // matches.
                retVal = int.TryParse(Name.Substring(4), out tmp);
            }
            return retVal;
        }
    }
}
