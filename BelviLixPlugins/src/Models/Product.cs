using System.Collections.Generic;
using System.Linq;

namespace BelviLix.Plugins.Models
{
    /// <summary>
    /// A variant of a product: the orderable code, and the project system it is connected to.
    /// </summary>
    public class ProductVariant
    {
        public string Code { get; set; }

        public string Name { get; set; }

        public string SystemUniqueId { get; set; }
    }

    /// <summary>
    /// A manufacturer's product with its variants, one of them selected.
    /// </summary>
    public abstract class Product
    {
        public string Code { get; set; }

        public string Name { get; set; }

        public string Hyperlink { get; set; }

        public List<ProductVariant> Variants { get; set; } = new List<ProductVariant>();

        public int SelectedVariantIndex { get; set; }

        public ProductVariant GetSelectedVariant() =>
            SelectedVariantIndex >= 0 && SelectedVariantIndex < Variants.Count ? Variants[SelectedVariantIndex] : null;

        /// <summary>
        /// The product code with the codes of all its variants, e.g. "P100;P100-25;P100-32".
        /// </summary>
        public virtual string GetProductCodeAll() => string.Join(";", new[] { Code }.Concat(Variants.Select(v => v.Code)).Where(c => !string.IsNullOrEmpty(c)));

        public abstract string StatisticsProductClass();

        public virtual string StatisticsCustomClass() => string.Empty;
    }
}
