using System.Windows.Media.Media3D;
using BelviLix.Plugins.CAD.Utils;
using BelviLix.Plugins.MagiCOM;
using DalneNex.Connect.Common.Models;
using RenriRix.Data;
using RenriRix.Data.Cloud;

namespace DalneNex.Connect.AutoCAD
{
    /// <summary>
    /// The drawing objects ProductCreator places itself: radiators, radiator couplings and products of other part
    /// types (magnet inductors of a ventilation ceiling). Each is an add-on part at the product's height in the UCS.
    /// </summary>
    public partial class ProductCreator
    {
        public const string RadiatorClass = "Radiator";
        public const string RadiatorCouplingClass = "RadiatorCoupling";

        private string AddRadiatorDrawingObject(ProductData productData, out double heightMm) =>
            AddProductPart(RadiatorClass, productData, out heightMm);

        private string AddRadiatorCouplingDrawingObject(ProductData productData, out double heightMm) =>
            AddProductPart(RadiatorCouplingClass, productData, out heightMm);

        /// <summary>
        /// A product that is no device of the project database: a part of its own class at the position and
        /// direction, in the system; answers its handle.
        /// </summary>
        protected string CreateOtherPartTypeObject(VentilationCeilingProduct product, ProductData productData, Point3D position, Vector3D direction, string systemId)
        {
            var magiCom = MagiComUtils.GetMagiComUtilsInstance();
            var handle = magiCom.CreateCustomObject(systemId, position, direction, new Vector3D(0, 0, 1), product.ProductType.ToString(),
                ((ProductDataCloud)productData).ProductID, product.UserCode);
            magiCom.SetPartAttribute(handle, "/part/qpdclass/name", productData.ClassName);
            magiCom.SetPartAttribute(handle, "/part/length", product.Length);
            return handle;
        }

        private static string AddProductPart(string partClass, ProductData productData, out double heightMm)
        {
            heightMm = productData.AdditionalData?.Position?.Height ?? 0;
            var magiCom = MagiComUtils.GetMagiComUtilsInstance();
            var position = ACADUtils.TransformByUCSNoInverse(new Point3D(0, 0, heightMm));
            var handle = magiCom.AddPart(partClass);
            magiCom.SetPartAttribute(handle, MagiComConsts.MC_PART_POSITION_PATH, $"{position.X.ToString(System.Globalization.CultureInfo.InvariantCulture)},{position.Y.ToString(System.Globalization.CultureInfo.InvariantCulture)},{position.Z.ToString(System.Globalization.CultureInfo.InvariantCulture)}");
            magiCom.SetPartAttribute(handle, "/part/qpdclass/name", productData.ClassName);
            magiCom.SetPartAttribute(handle, "/part/productid", ((ProductDataCloud)productData).ProductID);
            magiCom.SetPartAttribute(handle, "/part/variantid", ((ProductDataCloud)productData).VariantID);
            magiCom.SetPartAttribute(handle, "/part/usercode", productData.AdditionalData?.UserCode ?? string.Empty);
            magiCom.SetPartAttribute(handle, "/part/product/manufacturer", ((ProductDataCloud)productData).ManufacturerName ?? string.Empty);
            return handle;
        }
    }
}
