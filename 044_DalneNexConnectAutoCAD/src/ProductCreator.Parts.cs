using System.IO;
using System.Linq;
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
    /// types (magnet inductors of a ventilation ceiling). Each is an add-on part at the product's height in the UCS,
    /// along the UCS X axis, with the parameters of the product's 3D model.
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
            var direction = ACADUtils.TransformByUCS(new Vector3D(1, 0, 0));
            var handle = magiCom.AddPart(partClass);
            magiCom.SetPartAttribute(handle, MagiComConsts.MC_PART_POSITION_PATH, $"{position.X.ToString(System.Globalization.CultureInfo.InvariantCulture)},{position.Y.ToString(System.Globalization.CultureInfo.InvariantCulture)},{position.Z.ToString(System.Globalization.CultureInfo.InvariantCulture)}");
            magiCom.SetPartAttribute(handle, MagiComConsts.MC_PART_DIRECTION_PATH, System.FormattableString.Invariant($"{direction.X},{direction.Y},{direction.Z}"));
            magiCom.SetPartAttribute(handle, MagiComConsts.MC_PART_NORMAL_PATH, "0,0,1");
            magiCom.SetPartAttribute(handle, "/part/geometry/qmodel/parameters", GetQmodelParameters(productData));
            magiCom.SetPartAttribute(handle, "/part/qpdclass/name", productData.ClassName);
            magiCom.SetPartAttribute(handle, "/part/productid", ((ProductDataCloud)productData).ProductID);
            magiCom.SetPartAttribute(handle, "/part/variantid", ((ProductDataCloud)productData).VariantID);
            magiCom.SetPartAttribute(handle, "/part/usercode", productData.AdditionalData?.UserCode ?? string.Empty);
            magiCom.SetPartAttribute(handle, "/part/product/manufacturer", ((ProductDataCloud)productData).ManufacturerName ?? string.Empty);
            return handle;
        }

        /// <summary>
        /// The parameters of the product's 3D model ("A=600;B=100;H=500"); empty when its database has no model.
        /// </summary>
        private static string GetQmodelParameters(ProductData productData)
        {
            string qmodelFileName = Common.QbaseHandler.GetQmodel(productData.QpdStream, productData.ClassID, productData.ProductID);
            if (string.IsNullOrWhiteSpace(qmodelFileName))
                return string.Empty;
            var model = new MemoryStream(File.ReadAllBytes(qmodelFileName));
            Common.GenericUtils.DeleteTempFile(qmodelFileName);
            using (var geometry = new Qdraw.C3dGeometry())
            {
                return geometry.setQModel(ref model) && geometry.getQmodelParameters(out var parameters)
                    ? string.Join(";", parameters.Select(parameter => $"{parameter.id}={parameter.value}"))
                    : string.Empty;
            }
        }
    }
}
