using System.Collections.Generic;

namespace RenriRix.Data
{
    /// <summary>
    /// A selection tool's change of one product record: the record it was made from and the attributes it set.
    /// </summary>
    public class ProductModification
    {
        public string OriginalID { get; set; }
        public List<ModifiedQpdAttribute> ProductAttributes { get; set; } = new List<ModifiedQpdAttribute>();
    }

    /// <summary>
    /// An attribute of a product record and the value a selection tool set.
    /// </summary>
    public class ModifiedQpdAttribute
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }
}
