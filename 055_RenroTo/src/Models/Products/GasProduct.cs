/*
 * Hooks gas products into the product read and save lifecycle. After a read, dimensions are
 * refreshed from the qmodel params, the port-size table is rebuilt, and then the base handling
 * runs. Before a save, the device dimension attribute is cleared, dimensions are written back to
 * the qmodel params, and the port table is rebuilt again before the base save. Rebuilding the port
 * table drops connection points numbered 700 to 799 from the stored sizes. When point 701 is
 * present, that number is recorded as the electrical connection id.
 */
using System.Collections.Generic;
using System.Linq;
using RenroTo.Models.OverridedMagiQpd;
using RenroTo.QbaseHandlers;
using RenroTo.Utils;

namespace RenroTo.Models.Products
{
    public class GasProduct : Product
    {
        public override void ProductUpdateAfterRead(uint classId, QbaseController qbaseController,
            bool isCreateMissingQmodelParams = true)
        {
            // Always update the qmodel params after read and before everything else.
            UpdateDimensionsFromQmodelParams(isCreateMissingQmodelParams);

            // Runs after the dimensions are refreshed, so the port-size table is built from the
            // values just read.
            UpdateConnectionPortSizesForGas();

            base.ProductUpdateAfterRead(classId, qbaseController, isCreateMissingQmodelParams);
        }

        public override void ProductUpdateBeforeSave(bool updateVersion = true)
        {
            // The device dimension attribute is emptied before the qmodel params are written from
            // the dimensions, so a gas product is saved without that attribute's data.
            ClearAttributeSafe(CommonUtils.GetName(() => new HnDeviceDimData()));
            UpdateQmodelParamsFromDimensions();

            UpdateConnectionPortSizesForGas();
            
            base.ProductUpdateBeforeSave(updateVersion);
        }

        public override void HandleExcludeApplication(string exclude = "")
        {
            // Exclude default value = MC141
            if (exclude.Equals(string.Empty))
            {
                // An empty argument selects a default pair of codes, the 182 pair for LOD-only
                // products and the 141 pair otherwise. Any other argument is passed to the base
                // unchanged.
                if (IsLodOnly)
                    base.HandleExcludeApplication("MC182,MRV182");
                else
                    base.HandleExcludeApplication("MC141,MRV141");
            }
            else
            {
                base.HandleExcludeApplication(exclude);
            }
        }

        public void UpdateConnectionPortSizesForGas()
        {
            var cps = GetConnectionPortSizeList(false);

            if (cps.Count > 0)
            {
                if (TryGetAttribute(CommonUtils.GetName(() => new qpdSizepDblSeq()), out var p))
                {
                    // Keeps only ports outside the 700 to 799 range. For example, IDs 301, 701,
                    // 750 and 800 leave 301 and 800 in the stored table.
                    var filteredCps = cps.Where(portSize => portSize.connectionpointID < 700 || portSize.connectionpointID > 799).ToList();
                    p.SetValue<object[]>(filteredCps.ToArray());

                    short fieldWiringTerminal = 0;
                    // Searches the unfiltered list, because 701 has already been removed from the
                    // filtered copy.
                    foreach (var cp in cps)
                    {
                        short cpId = cp.connectionpointID;
                        if (cpId == 701)
                        {
                            fieldWiringTerminal = cpId;
                            break;
                        }
                    }

                    // An existing electrical connection value is changed in place. If the
                    // attribute holds none, a new value carrying only the connection id is stored.
                    if (fieldWiringTerminal > 0 && TryGetAttribute(CommonUtils.GetName(() => new csHnElectConnDimData()), out var attrHnElectConnDimData))
                    {
                        var csHnElectConnDimData = attrHnElectConnDimData.GetValue<object>() as QpdElectConnDimData;
                        if (csHnElectConnDimData != null)
                            csHnElectConnDimData.connId = fieldWiringTerminal;
                        else
                        {
                            csHnElectConnDimData = new QpdElectConnDimData {connId = fieldWiringTerminal};
                            attrHnElectConnDimData.SetValue<object>(csHnElectConnDimData);
                        }
                    }
                }
            }
            else if (TryGetAttribute(CommonUtils.GetName(() => new qpdSizepDblSeq()), out var attrPortSizeTable))
            {
                // With no port sizes at all, the stored table is cleared instead of being left
                // with stale rows.
                attrPortSizeTable.Clear();
            }
        }

        public override Product Clone<T>(Dictionary<string, ProductAttribute> selectedAttributes = null,
            uint? cloneClassID = null, List<Dataset> selectedDatasets = null)
        {
            // Passes GasProduct rather than T to the base, so a clone keeps the gas subclass.
            return base.Clone<GasProduct>(selectedAttributes, cloneClassID, selectedDatasets);
        }
    }
}
