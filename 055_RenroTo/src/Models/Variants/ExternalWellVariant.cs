namespace RenroTo.Models.Variants
{
public class ExternalWellVariant : Variant {
    // Same as Pipe, the MagiQ dataset for External Well has no port size and diameter, therefore we need to update them here

	public override void VariantUpdateAfterRead() {
			// The port sizes are filled in both after reading and before saving, so a variant
			// edited in between is saved with them set.
			Products.ExternalWellExtensions.UpdateConnectionPortSizesForPlumbing(this);
			base.VariantUpdateAfterRead();
	}
    public override void VariantUpdateBeforeSave() {
			Products.ExternalWellExtensions.UpdateConnectionPortSizesForPlumbing(this);
			base.VariantUpdateBeforeSave();
	}
}
}
