using System.Windows.Media.Media3D;
using RenriRix.Data;

namespace DalneNex.Connect.Common.Models
{
    /// <summary>
    /// A product a selection tool placed in the drawing: its manufacturer, the product data it was made from and where it
    /// stands. It is kept with the drawing object as JSON.
    /// </summary>
    public class SelectionToolProduct
    {
        public string ManufacturerName { get; set; }
        public string UserCode { get; set; }
        public SelectionToolProductDataSet SelectionToolProductDatas { get; set; } = new SelectionToolProductDataSet();

        /// <summary> Handle of the drawing object (not stored in the JSON: it is where the JSON is stored). </summary>
        [Newtonsoft.Json.JsonIgnore]
        public string ObjectHandle { get; set; }

        public Point3D Position { get; set; }
        public Vector3D Direction { get; set; }
        public Vector3D Normal { get; set; }
    }

    /// <summary>
    /// The product data of a selection tool product; its products can also be read by index.
    /// </summary>
    public class SelectionToolProductDataSet : ProductDataSet
    {
        public SelectionToolProductDataSet() { }

        public SelectionToolProductDataSet(ProductDataSet set)
        {
            if (set == null)
                return;
            ProductDataList = set.ProductDataList;
            ProductPackageInfo = set.ProductPackageInfo;
            DalneNexToken = set.DalneNexToken;
            DalneNexTokenSchema = set.DalneNexTokenSchema;
        }

        public ProductData this[int index] => ProductDataList[index];
    }
}
