/*
 * Plain data for inserting air devices. An AirDevicePackage groups several AirDevice entries and
 * one RoofInlet with the package's height, airflows and system ids, and it is what
 * VentilationService.InsertAirDevicePackage takes. No type here has behaviour, so the code that
 * builds them decides their shape and content.
 */
using System.Collections.Generic;
using System.IO;

namespace BelviLix.Plugins.Models.Ventilation
{
    public class ProductCode
    {
        public string Area { get; set; }
        public string Value { get; set; }
    }

    public class AirDeviceVariant
    {
        public string ID { get; set; }
        /// <summary>
        /// A variant carries its own product codes, separate from those of the device that lists
        /// it.
        /// </summary>
        public List<ProductCode> ProductCodes { get; set; }
        public float AirFlow { get; set; }
        public string Selected { get; set; }
    }

    /// <summary>
    /// A product of an air device package with its product database stream.
    /// </summary>
    public class AirDevice
    {
        public string ID { get; set; }
        public string Class { get; set; }
        public List<ProductCode> ProductCodes { get; set; }
        /// <summary>
        /// The product database travels as an in-memory stream. Nothing in these types opens, reads
        /// or disposes it.
        /// </summary>
        public MemoryStream QpdMemoryStream { get; set; }
        public List<AirDeviceVariant> Variants { get; set; }
        public bool DatabaseExistent { get; set; }
    }

    public class RoofInlet
    {
        public string ID { get; set; }
        public string Class { get; set; }
        public List<ProductCode> ProductCodes { get; set; }
        public MemoryStream QpdMemoryStream { get; set; }
        /// <summary>
        /// An inlet holds a single variant, where a device holds a list.
        /// </summary>
        public AirDeviceVariant Variant { get; set; }
        public bool DatabaseExistent { get; set; }
    }

    /// <summary>
    /// Supply and extract devices (and a roof inlet) inserted together as one package.
    /// </summary>
    public class AirDevicePackage
    {
        public List<AirDevice> Devices { get; set; }
        public string UserCode { get; set; }
        public double HeightLevel { get; set; }
        public double OutdoorAirflow { get; set; }
        public double ExhaustAirflow { get; set; }
        public string OutdoorSystemId { get; set; }
        public string ExhaustSystemId { get; set; }
        public RoofInlet Inlet { get; set; }
        public string InletUserCode { get; set; }
    }
}
