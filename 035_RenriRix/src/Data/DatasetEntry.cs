using System.Collections.Generic;

namespace RenriRix.Data
{
    /// <summary>
    /// A product of the CAD add-on's dataset, as the product page is told about it.
    /// </summary>
    public class DatasetEntry
    {
        public uint PartClassId { get; set; }
        public uint ClassId { get; set; }
        public string DeviceType { get; set; }
        public string ProductReference { get; set; }
        public string ProductId { get; set; }
        public string ProductCode { get; set; }
        public string ProductCodeALL { get; set; }
        public int SizingMode { get; set; }
        public string VariantId { get; set; }
        public List<string> VariantIds { get; set; }
        public string VersionId { get; set; }
        public string ManufacturerName { get; set; }
        public string ManufacturerAbbreviation { get; set; }
        public List<string> MarketAreas { get; set; }
    }
}
