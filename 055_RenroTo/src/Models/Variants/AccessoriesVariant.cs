using RenroTo.Utils;
using System.Windows;
using log4net;

namespace RenroTo.Models.Variants
{
    public class AccessoriesVariant : Variant
    {
        /// <summary>
        /// Basic actions for the variants
        /// </summary>
        public override void VariantUpdateAfterRead()
        {
            base.VariantUpdateAfterRead();
        }

        /// <summary>
        /// Update the variant before save
        /// </summary>
        public override void VariantUpdateBeforeSave()
        {
            base.VariantUpdateBeforeSave();
        }
    }
}
