using System;
using System.Collections.Generic;
using System.Linq;

namespace RenriRix.Data.PartnerApi
{
    /// <summary>
    /// Body of the product metadata request (POST api/products).
    /// </summary>
    public class GetProductDatasArgs
    {
        public int From { get; set; }
        public HashSet<string> ProductReferenceGuids { get; set; }
    }

    /// <summary>
    /// Answer of the product metadata request.
    /// </summary>
    public class GetProductDatasResult
    {
        public int Total { get; set; }
        public List<GetProductDataProduct> Products { get; set; }

        /// <summary> The product of the reference GUID (dashes and case do not matter), or null. </summary>
        public GetProductDataProduct GetProduct(string referenceGuid)
        {
            if (string.IsNullOrEmpty(referenceGuid) || Products == null)
                return null;
            string key = Normalize(referenceGuid);
            return Products.FirstOrDefault(p => p?.ReferenceGuid != null && Normalize(p.ReferenceGuid) == key);
        }

        private static string Normalize(string guid) => guid.Replace("-", "").ToUpperInvariant();
    }

    /// <summary>
    /// Metadata of one product or variant in the cloud.
    /// </summary>
    public class GetProductDataProduct
    {
        public string ReferenceGuid { get; set; }
        public string ProductCode { get; set; }
        public string VariantCode { get; set; }
        public string ProductName { get; set; }
        public string ManufacturerName { get; set; }
        public string ManufacturerAbbr { get; set; }
        public string ManufacturerReference { get; set; }
        public string VersionID { get; set; }
        public List<string> MarketAreas { get; set; }
    }
}
