using System.Collections.Generic;
using RenriRix.Attributes;
using RenriRix.Enums;

namespace RenriRix.Data.Cloud
{
    /// <summary>
    /// A product as the product page sends it: ids, references to its files in the cloud, classes and the cloud's
    /// metadata (the fields marked <see cref="CloudDataAttribute"/> can be filled from api/products).
    /// </summary>
    public class ProductDataCloud
    {
        public string ProductID { get; set; }
        public string VariantID { get; set; }
        public string ProductReference { get; set; }
        public string VariantReference { get; set; }
        public string AttachmentReference { get; set; }
        public string FirstRfaAttachmentRef { get; set; }
        public List<CollectionAttachment> CollectionAttachments { get; set; }
        public uint ClassID { get; set; }
        public string ClassName { get; set; }
        public uint PartClassID { get; set; }
        public string PartClassName { get; set; }
        public string DeviceType { get; set; }
        public int SizingMode { get; set; }
        public string QmodelId_2013 { get; set; }
        public string QpdRfaFileName { get; set; }
        public bool? UseRfa { get; set; }
        public bool KeepOpen { get; set; }
        public bool CreateInstanceToDrawing { get; set; } = true;
        public bool? UseBelviLixDialogs { get; set; }

        /// <summary> The selection tool's own data of the product (JSON). </summary>
        public string CustomData { get; set; }
        public string DalneNexToken { get; set; }
        public string DalneNexTokenSchema { get; set; }
        public AdditionalProductData AdditionalData { get; set; }

        [CloudData(CloudDataType.Product, nameof(PartnerApi.GetProductDataProduct.ProductCode))]
        public string ProductCode { get; set; }

        [CloudData(CloudDataType.Variant, nameof(PartnerApi.GetProductDataProduct.VariantCode))]
        public string VariantCode { get; set; }

        [CloudData(CloudDataType.Product, nameof(PartnerApi.GetProductDataProduct.ManufacturerName))]
        public string ManufacturerName { get; set; }

        [CloudData(CloudDataType.Product, nameof(PartnerApi.GetProductDataProduct.ManufacturerAbbr))]
        public string ManufacturerAbbr { get; set; }

        [CloudData(CloudDataType.Product, nameof(PartnerApi.GetProductDataProduct.ManufacturerReference))]
        public string ManufacturerReference { get; set; }

        [CloudData(CloudDataType.Variant, nameof(PartnerApi.GetProductDataProduct.VersionID))]
        public string VersionID { get; set; }

        [CloudData(CloudDataType.Product, nameof(PartnerApi.GetProductDataProduct.MarketAreas))]
        public List<string> MarketAreas { get; set; }

        public bool HasCollectionAttachment => CollectionAttachments != null && CollectionAttachments.Exists(a => a?.Type == "CustomQpd");

        /// <summary> The cloud can give the product's files as one ZIP: by its collection attachment or its product reference. </summary>
        public bool HasZipAvailableOnCloud => HasCollectionAttachment || !string.IsNullOrEmpty(ProductReference);

        public bool IsFamilyInsert => string.IsNullOrEmpty(VariantID) && string.IsNullOrEmpty(VariantCode);

        public bool IsVariantInsert => !IsFamilyInsert;
    }

    /// <summary>
    /// A file of a product in the cloud.
    /// </summary>
    public class CollectionAttachment
    {
        public string Type { get; set; }
        public string Uri { get; set; }
    }

    /// <summary>
    /// What the page adds to a product for the host: where and in which system it goes.
    /// </summary>
    public class AdditionalProductData
    {
        public string UserCode { get; set; }
        public PositionData Position { get; set; }
        public VentilationData VentilationData { get; set; }
    }

    public class PositionData
    {
        public double Height { get; set; }
    }

    public class VentilationData
    {
        public float AirFlow { get; set; }
        public SystemData SystemData { get; set; }
    }

    public class SystemData
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }
}
