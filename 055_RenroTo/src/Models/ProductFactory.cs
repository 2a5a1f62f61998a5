/*
 * Builds empty product models for a class id. A lookup table picks the Product subclass for each
 * class, and several classes share one model, for example the many class ids that map to
 * ElectricalProduct. Each new product gets its class id and class name. GetProductTemplate then
 * adds the attributes every element starts with, the by-name attributes its model needs (with
 * their value types), and the sizing-mode attribute, and finally assigns the requested id. The two
 * tables are only read here, and every entry creates a new instance, so products returned by
 * different calls share no model object.
 */
using System;
using System.Collections.Generic;
using RenroTo.Models.OverridedMagiQpd;
using RenroTo.Models.Products;

namespace RenroTo.Models
{
    /// <summary>
    /// Creates the product model of a class and its template.
    /// </summary>
    public class ProductFactory : BaseElementFactory
    {
        /// <summary> The product model of each class the models treat specially; other classes are plain products. </summary>
        private static readonly Dictionary<uint, Func<Product>> ModelsByClass = new Dictionary<uint, Func<Product>>
        {
            { 4277825u, () => new FanProduct() },
            { 4408899u, () => new FancoilProduct() },
            { 4342595u, () => new ClimateBeamsProduct() },
            { 4474177u, () => new AirTerminalDevicesProduct() },
            { 4474433u, () => new AirTerminalDevicesProduct() },
            { 4476737u, () => new AirTerminalDevicesProduct() },
            { 4477761u, () => new AirTerminalDevicesProduct() },
            { 4610113u, () => new AirTerminalDevicesProduct() },
            { 5462081u, () => new AirTerminalDevicesProduct() },
            { 5724225u, () => new AirTerminalDevicesProduct() },
            { 5784897u, () => new AirTerminalDevicesProduct() },
            { 5724232u, () => new OtherPipeComponentProduct() },
            { 6248008u, () => new OtherValveProduct() },
            { 5396040u, () => new RadiatorValveProduct() },
            { 4411976u, () => new RadiatorValveProduct() },
            { 5461576u, () => new StopValveProduct() },
            { 5920328u, () => new BalancingValveProduct() },
            { 5649224u, () => new ThreePortValveProduct() },
            { 5655895u, () => new MixingValveProduct() },
            { 4607304u, () => new ManifoldProduct() },
            { 5392456u, () => new RadiatorsProduct() },
            { 6242882u, () => new DuctSeriesAndFittingsProduct() },
            { 6243394u, () => new DuctSeriesAndFittingsProduct() },
            { 6244930u, () => new DuctSeriesAndFittingsProduct() },
            { 6246978u, () => new DuctSeriesAndFittingsProduct() },
            { 6247234u, () => new DuctSeriesAndFittingsProduct() },
            { 6247490u, () => new DuctSeriesAndFittingsProduct() },
            { 6248514u, () => new DuctSeriesAndFittingsProduct() },
            { 6248770u, () => new DuctSeriesAndFittingsProduct() },
            { 6243408u, () => new PipeSeriesAndFittingsProduct() },
            { 6243411u, () => new PipeSeriesAndFittingsProduct() },
            { 6245968u, () => new PipeSeriesAndFittingsProduct() },
            { 6246227u, () => new PipeSeriesAndFittingsProduct() },
            { 6248784u, () => new PipeSeriesAndFittingsProduct() },
            { 6248787u, () => new PipeSeriesAndFittingsProduct() },
            { 3158321u, () => new ElectricalProduct() },
            { 3158577u, () => new ElectricalProduct() },
            { 3158579u, () => new ElectricalProduct() },
            { 3158833u, () => new ElectricalProduct() },
            { 3158835u, () => new ElectricalProduct() },
            { 3159089u, () => new ElectricalProduct() },
            { 3159091u, () => new ElectricalProduct() },
            { 3159345u, () => new ElectricalProduct() },
            { 3159347u, () => new ElectricalProduct() },
            { 3159601u, () => new ElectricalProduct() },
            { 3159603u, () => new ElectricalProduct() },
            { 3159857u, () => new ElectricalProduct() },
            { 3159859u, () => new ElectricalProduct() },
            { 3160369u, () => new ElectricalProduct() },
            { 3160371u, () => new ElectricalProduct() },
            { 3225395u, () => new ElectricalProduct() },
            { 3290931u, () => new ElectricalProduct() },
            { 3356467u, () => new ElectricalProduct() },
            { 3422003u, () => new ElectricalProduct() },
            { 3485747u, () => new ElectricalProduct() },
            { 3487027u, () => new ElectricalProduct() },
            { 3487283u, () => new ElectricalProduct() },
            { 3488049u, () => new ElectricalProduct() },
        };

        /// <summary> The attributes a product model's Fill and read paths need by name, with the value type the model sets. </summary>
        private static readonly Dictionary<Type, (short Id, Type Type)[]> AttributesByModel = new Dictionary<Type, (short Id, Type Type)[]>
        {
            { typeof(GeneralVentilationProduct), new[] { (aid.AirDeviceDimData, typeof(object)) } },
            { typeof(AirTerminalDevicesProduct), new[] { (aid.InstallationDef, typeof(string)) } },
            { typeof(ClimateBeamsProduct), new[] { (aid.FlowAirResistanceModel, typeof(short)) } },
            { typeof(FanProduct), new[] { (aid.deviceType, typeof(string)), (aid.AirDeviceDimData, typeof(object)) } },
        };

        /// <summary> A new, empty product model of the class (a plain Product for classes without a model of their own). </summary>
        public static Product CreateModel(uint classId)
        {
            // A class id missing from ModelsByClass falls back to a plain Product. Each stored
            // delegate constructs a new instance, so no two calls share a model.
            var product = ModelsByClass.TryGetValue(classId, out var create) ? create() : new Product();
            // Class id and name are set here for plain products as well as for specialised ones.
            product.ClassID = classId;
            // The name comes from ecid.GetClassName for the same id, so it follows the table of
            // known classes rather than the model type.
            product.ClassName = ecid.GetClassName(classId);
            return product;
        }

        /// <summary>
        /// Each call returns a new product of the class with the attributes every product starts with and those of its model.
        /// </summary>
        public Product GetProductTemplate(uint classId, string productId = null)
        {
            // Every call starts from a fresh model, so changes made to one returned template never
            // reach another.
            var product = CreateModel(classId);
            // The attributes common to every element of the class are added first; the
            // model-specific attributes are added after them.
            AddBaseElementLightTemplate(classId, product);
            // Adds the attributes that AttributesByModel lists for the product's model type, with
            // the value types given there.
            AddModelAttributes(product, AttributesByModel);
            // Declared as short with an empty fourth argument, and it is in place before
            // SetSizingMode is called.
            product.AddAttribute(aid.SizingMode, typeof(short), eaid.GetMCName(aid.SizingMode), string.Empty);
            product.SetSizingMode();
            // A null productId leaves whatever ID the model already has, while an empty string is
            // still assigned as the ID.
            if (productId != null)
            {
                product.ID = productId;
            }
            // The product comes back without variants or stored values beyond those set above;
            // reading from the database fills it later.
            return product;
        }
    }
}
