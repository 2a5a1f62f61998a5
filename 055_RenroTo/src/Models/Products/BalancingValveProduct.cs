/*
 * Specialises a piping product for balancing valves. On creation it defaults the valve type, and
 * for a 90-degree pipe angle it overwrites the connection-size list with a fixed set. When asked
 * for a default exclusion, it picks one of two strings based on the LOD-only flag and the valve
 * type. Cloning chooses the concrete product class from a numeric class ID.
 */
using System.Collections.Generic;
using RenroTo.QbaseHandlers;
using RenroTo.Utils;
using static RenroTo.Models.OverridedMagiQpd.aid;

namespace RenroTo.Models.Products
{
    public class BalancingValveProduct : PipingProduct
    {
        /// <summary>
        /// Members carry explicit numeric values that are not in declaration order, so reordering
        /// or adding members does not change the stored number of an existing member.
        /// </summary>
        public enum ValveType
        {
            BalancingValve = 20,            
            AutomaticBalancingValve = 40,
            PressureIndependentValve = 30,
            ConstantPressureValve = 50
        }

        public ValveType SelectedValveType { get; set; }

        public bool IsInterpolationAllowed { get; set; }

        public override void ProductSpecificInitializationOnCreate(bool isCreatedByTemplate, QbaseController qbaseController)
        {
            // Every newly created product starts as a plain balancing valve, whatever template
            // flag or controller is passed in.
            SelectedValveType = ValveType.BalancingValve;

            if (IsPipeAngle90Degrees())
            {
                ProductAttribute attr;
                // The attribute is found by the name of ConnSizeList and overwritten with a fixed
                // list of eight codes, replacing any earlier value.
                TryGetAttribute(CommonUtils.GetName(() => ConnSizeList), out attr);
                attr.SetValue(new List<long> { 108004, 101301, 101302, 101201, 101202, 103006, 107001, 109001 });
            }
        }

        public override void HandleExcludeApplication(string exclude = "")
        {
            // An empty argument means the default is wanted: LOD-only products and
            // constant-pressure valves get "MC182,MRV182", and every other case gets
            // "MC152,MRV152". The early return keeps the empty string from reaching the base
            // handler. A non-empty argument passes through unchanged, and calling Equals on a null
            // argument throws.
            if (exclude.Equals(string.Empty))
            {
                if (IsLodOnly)
                {
                    base.HandleExcludeApplication("MC182,MRV182");
                }
                else if (SelectedValveType == ValveType.ConstantPressureValve)
                {
                    base.HandleExcludeApplication("MC182,MRV182");
                }
                else
                {
                    base.HandleExcludeApplication("MC152,MRV152");
                }               
                return;
            }
            base.HandleExcludeApplication(exclude);
        }

        public override Product Clone<T>(Dictionary<string, ProductAttribute> selectedAttributes = null,
            uint? cloneClassID = null, List<Dataset> selectedDatasets = null)
        {
            // The returned type is decided by cloneClassID alone, not by T. Each listed ID maps to
            // one product class, and two different IDs both map to RadiatorValveProduct. A null or
            // unlisted ID clones as BalancingValveProduct.
            if (cloneClassID != null)
            {
                switch (cloneClassID)
                {
                    case 5724232:
                        return base.Clone<OtherPipeComponentProduct>(selectedAttributes, cloneClassID,
                            selectedDatasets);
                    case 6248008:
                        return base.Clone<OtherValveProduct>(selectedAttributes, cloneClassID,
                            selectedDatasets);
                    case 5396040:
                        return base.Clone<RadiatorValveProduct>(selectedAttributes, cloneClassID, selectedDatasets);
                    case 4411976:
                        return base.Clone<RadiatorValveProduct>(selectedAttributes, cloneClassID, selectedDatasets);
                    case 5461576:
                        return base.Clone<StopValveProduct>(selectedAttributes, cloneClassID, selectedDatasets);
                    case 5920328:
                        return base.Clone<BalancingValveProduct>(selectedAttributes, cloneClassID, selectedDatasets);
                    case 5649224:
                        return base.Clone<ThreePortValveProduct>(selectedAttributes, cloneClassID, selectedDatasets);
                    case 5655895:
                        return base.Clone<MixingValveProduct>(selectedAttributes, cloneClassID,
                            selectedDatasets);
                }
            }
            return base.Clone<BalancingValveProduct>(selectedAttributes, cloneClassID, selectedDatasets);
        }
    }
}
