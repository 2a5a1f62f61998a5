/*
 * Variant subtype whose read and save hooks add nothing beyond calling the base Variant versions.
 */
using RenroTo.Models.Products;

namespace RenroTo.Models.Variants
{
	public class FireSealVariant : Variant
	{
		public override void VariantUpdateAfterRead()
		{
			base.VariantUpdateAfterRead();
		}
		public override void VariantUpdateBeforeSave()
		{
			base.VariantUpdateBeforeSave();
		}
	}
}
