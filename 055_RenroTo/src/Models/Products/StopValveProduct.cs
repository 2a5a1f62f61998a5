/*
 * Models a stop valve on top of the piping product. Dimensions are pushed to the model parameters
 * before each save, and a 90-degree pipe angle gets a fixed list of behaviour codes on create.
 * Clones can be turned into other piping product classes by class ID.
 */
using System.Collections.Generic;
using RenroTo.QbaseHandlers;
using RenroTo.Utils;
using Qdraw;

namespace RenroTo.Models.Products
{
    public class StopValveProduct : PipingProduct
    {
        public override void ProductUpdateBeforeSave(bool updateVersion = true)
        {
            // Parameters are updated from the dimensions before the base save logic runs.
            UpdateQmodelParamsFromDimensions();

            base.ProductUpdateBeforeSave(updateVersion);
        }

        public override void ProductSpecificInitializationOnCreate(bool isCreatedByTemplate, QbaseController qbaseController)
        {
            base.ProductSpecificInitializationOnCreate(isCreatedByTemplate, qbaseController);

            // This is the same list that radiator valves write for a 90-degree angle. At other
            // angles, the attribute keeps what it had.
            if (IsPipeAngle90Degrees())
            {
                TryGetAttribute(CommonUtils.GetName<z<short>>(new z<short>(1221)), out var behaviourAttribute);
                behaviourAttribute.SetValue(new List<long> { 108004, 101301, 101302, 101201, 101202, 103006, 107001, 109001 });
            }
        }


        public override void HandleExcludeApplication(string exclude = "")
        {
            // An empty argument selects the default list by IsLodOnly; any other value is passed
            // on unchanged.
            if (exclude.Equals(string.Empty))
            {
                if (IsLodOnly)
                    base.HandleExcludeApplication("MC182,MRV182");
                else
                    base.HandleExcludeApplication("MC152,MRV152");

                return;
            }

            base.HandleExcludeApplication(exclude);
        }

        public override Product Clone<T>(Dictionary<string, ProductAttribute> selectedAttributes = null, uint? cloneClassID = null, List<Dataset> selectedDatasets = null)
        {
            // The class-ID mapping matches the radiator valve's, except that unlisted IDs, and a
            // null ID with null passed on, clone as StopValveProduct. For example, the
            // pressure-independent radiator valve ID still yields a RadiatorValveProduct.
            if (cloneClassID != null)
            {
                switch (cloneClassID)
                {
                    case (uint)PlumbingProductType.PRODUCT_PIPING_OTER:
                        return base.Clone<OtherPipeComponentProduct>(selectedAttributes, cloneClassID, selectedDatasets);
                    case (uint)PlumbingProductType.PRODUCT_PIPING_VALVE_OTHER:
                        return base.Clone<OtherValveProduct>(selectedAttributes, cloneClassID, selectedDatasets);
                    case (uint)PlumbingProductType.PRODUCT_PIPING_RADIATOR_VALVE_INTEGRATED:
                        return base.Clone<RadiatorValveProduct>(selectedAttributes, cloneClassID, selectedDatasets);
                    case (uint)PlumbingProductType.PRODUCT_PIPING_RADIATOR_VALVE_PRESSURE_INDEPENDENT:
                        return base.Clone<RadiatorValveProduct>(selectedAttributes, cloneClassID, selectedDatasets);
                    case (uint)PlumbingProductType.PRODUCT_PIPING_STOP:
                        return base.Clone<StopValveProduct>(selectedAttributes, cloneClassID, selectedDatasets);
                    case (uint)PlumbingProductType.PRODUCT_PIPING_VALVE_BALANCING:
                        return base.Clone<BalancingValveProduct>(selectedAttributes, cloneClassID, selectedDatasets);
                    case (uint)PlumbingProductType.PRODUCT_PIPING_VALVE_DISTRIBUTION:
                        return base.Clone<ThreePortValveProduct>(selectedAttributes, cloneClassID, selectedDatasets);
                    case (uint)PlumbingProductType.PRODUCT_PIPING_VALVE_MIXING:
                        return base.Clone<MixingValveProduct>(selectedAttributes, cloneClassID, selectedDatasets);
                    default:
                        return base.Clone<StopValveProduct>(selectedAttributes, cloneClassID, selectedDatasets);
                }
            }
            return base.Clone<StopValveProduct>(selectedAttributes, null, selectedDatasets);
        }
    }
}
