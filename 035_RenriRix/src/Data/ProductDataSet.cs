using System.Collections.Generic;
using RenriRix.Enums;

namespace RenriRix.Data
{
    /// <summary>
    /// The products of one page call: a set, a package (inserted as one) or a multi insert.
    /// </summary>
    public class ProductDataSet
    {
        public List<ProductData> ProductDataList { get; set; } = new List<ProductData>();
        public ProductPackageInfo ProductPackageInfo { get; set; }
        public string DalneNexToken { get; set; }
        public string DalneNexTokenSchema { get; set; }

        public bool IsProductPackage => ProductPackageInfo != null && ProductPackageInfo.ProductPackageType != ProductPackageType.None;

        public bool HasProductDatas() => ProductDataCount() > 0;

        public int ProductDataCount() => ProductDataList?.Count ?? 0;
    }

    public class ProductPackageInfo
    {
        public ProductPackageType ProductPackageType { get; set; }
        public string Name { get; set; }
    }
}
