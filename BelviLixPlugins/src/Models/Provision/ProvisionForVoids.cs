using System.Collections.Generic;

namespace BelviLix.Plugins.Models.Provision
{
    /// <summary>
    /// A provision for a void: an opening reserved in a wall or slab for a pipe or duct to pass through.
    /// </summary>
    public class ProvisionForVoid
    {
        public string Handle { get; set; }

        public string Shape { get; set; }

        /// <summary>
        /// Size in mm (the diameter for a round opening).
        /// </summary>
        public double Width { get; set; }

        public double Height { get; set; }

        /// <summary>
        /// Thickness of the wall or slab in mm.
        /// </summary>
        public double Depth { get; set; }

        public string StructureType { get; set; }
    }

    public class ProvisionForVoids : List<ProvisionForVoid>
    {
    }

    /// <summary>
    /// The fire seal product chosen for one provision.
    /// </summary>
    public class ProvisionProduct
    {
        public string ProvisionHandle { get; set; }

        public string ProductCode { get; set; }

        public string VariantCode { get; set; }
    }

    public class ProvisionProducts : List<ProvisionProduct>
    {
    }
}
