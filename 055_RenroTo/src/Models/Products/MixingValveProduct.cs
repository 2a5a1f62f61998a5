/*
 * Piping valve that sets its behaviour attribute on creation and before each save. A valve whose
 * first two pipe ports meet at a right angle gets a fixed list of eight behaviours. Cloning maps a
 * target class id to the matching valve or component type.
 */
using RenroTo.QbaseHandlers;
using RenroTo.Utils;
using System;
using System.Collections.Generic;

namespace RenroTo.Models.Products
{
    public class MixingValveProduct : PipingProduct
    {
        public override void ProductUpdateBeforeSave(Boolean updateVersion = true)
        {
            // Set before the base save so the saved attributes include the behaviour list.
            SetBehaviour();
            base.ProductUpdateBeforeSave(updateVersion);
        }

        public override void HandleExcludeApplication(String exclude = "")
        {
            // With no explicit list, the default pair MC212 and MRV201 is excluded.
            if (exclude.Equals(String.Empty))
                base.HandleExcludeApplication(MCAppId.MC212 + "," + MCAppId.MRV201);
            else
                base.HandleExcludeApplication(exclude);
        }

        public override void ProductSpecificInitializationOnCreate(Boolean isCreatedByTemplate, QbaseController qbaseController)
        {
            // Creation sets only the behaviour; no other initialization happens here.
            SetBehaviour();
        }

        private void SetBehaviour()
        {
            // A valve that is not right-angled keeps whatever behaviour it already has.
            if (IsPipeAngle90Degrees())
            {
                ProductAttribute attribute;
                TryGetAttribute(CommonUtils.GetName(() => (MCAttr.Behaviour)), out attribute);
                // The value assigned is a list of eight behaviour codes converted to long.
                attribute.SetValue(new List<long>() {
                    (long)MCAttrVal.Behaviour.SetValveSetting,
                    (long)MCAttrVal.Behaviour.PL1Y,
                    (long)MCAttrVal.Behaviour.PL2Y,
                    (long)MCAttrVal.Behaviour.PL1YFullling,
                    (long)MCAttrVal.Behaviour.PL2YFullling,
                    (long)MCAttrVal.Behaviour.PL2YMaxFlow,
                    (long)MCAttrVal.Behaviour.PL1YMaxFlow,
                    (long)MCAttrVal.Behaviour.Momentarily
                });
            }
        }

        public override Product Clone<T>(Dictionary<String, ProductAttribute> selectedAttributes = null, uint? cloneClassID = null, List<Dataset> selectedDatasets = null)
        {
            // DRV and RV both clone to RadiatorValveProduct; a null id or any id not listed clones
            // as a mixing valve, the same as the MixingValveProduct case.
            switch (cloneClassID)
            {
                case (uint)QCT.OtherPipeComp:
                    return base.Clone<OtherPipeComponentProduct>(selectedAttributes, cloneClassID, selectedDatasets);
                case (uint)QCT.SafetyValve:
                    return base.Clone<OtherValveProduct>(selectedAttributes, cloneClassID, selectedDatasets);
                case (uint)QCT.DRV:
                    return base.Clone<RadiatorValveProduct>(selectedAttributes, cloneClassID, selectedDatasets);
                case (uint)QCT.RV:
                    return base.Clone<RadiatorValveProduct>(selectedAttributes, cloneClassID, selectedDatasets);
                case (uint)QCT.StopValveProduct:
                    return base.Clone<StopValveProduct>(selectedAttributes, cloneClassID, selectedDatasets);
                case (uint)QCT.BalancingValveProduct:
                    return base.Clone<BalancingValveProduct>(selectedAttributes, cloneClassID, selectedDatasets);
                case (uint)QCT.ThreePortValveProduct:
                    return base.Clone<ThreePortValveProduct>(selectedAttributes, cloneClassID, selectedDatasets);
                case (uint)QCT.MixingValveProduct:
                    return base.Clone<MixingValveProduct>(selectedAttributes, cloneClassID, selectedDatasets);
            }
            return base.Clone<MixingValveProduct>(selectedAttributes, cloneClassID, selectedDatasets);
        }
    }
}
