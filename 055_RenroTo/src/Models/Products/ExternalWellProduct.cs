/*
 * Models an external well whose read, save and exclusion behaviour depends on IsNotSModeTwo. In
 * that mode, dimensions and Qmodel parameters are synchronised and the plumbing port-size
 * attribute is recomputed. In the other mode, the plumbing port-size and pipe diameter attributes
 * are removed before saving. The extension method derives the plumbing port-size attribute from
 * the element's connection port sizes.
 */
using RenroTo.Utils;
using Qdraw;

using System;
using System.Collections.Generic;
using System.Linq;
using eaid = DataContracts.QAA;
using RenroTo.Models.OverridedMagiQpd;
using System.Diagnostics.CodeAnalysis;

namespace RenroTo.Models.Products
{
    public class ExternalWellProduct : Product
    {
        /// <summary>
        /// The mode-specific updates run before the base read handling, which always runs last.
        /// </summary>
        public override void ProductUpdateAfterRead(uint classId, QbaseHandlers.QbaseController qbaseController,
            bool isCreateMissingQmodelParams = true)
        {
            if (IsNotSModeTwo())
            {
                UpdateDimensionsFromQmodelParams(isCreateMissingQmodelParams);
                ExternalWellExtensions.UpdateConnectionPortSizesForPlumbing(this);
            }
            base.ProductUpdateAfterRead(classId, qbaseController, isCreateMissingQmodelParams);
        }

        public override void MoveValuesToVariant(Variant variant)
        {
            // Moves just these three named values; the base implementation is not called.
            MoveToVariant<object[]>("ConnectionPortSizes", variant);
            MoveToVariant<float>("Weight", variant);
            MoveToVariant<string>("qpdManufacturerProdId", variant);
        }

        public override void ProductUpdateBeforeSave(bool updateVersion = true)
        {
            if (IsNotSModeTwo())
            {
                // In this mode, the connection-ports attribute is removed first. Qmodel parameters
                // are then updated from dimensions, and after that the plumbing sizes are
                // recomputed.
                Attributes.Remove(eaid.Sac.Connections.ExternalWell_MC.KC_CONNECTION_PORTS);
                UpdateQmodelParamsFromDimensions();
                ExternalWellExtensions.UpdateConnectionPortSizesForPlumbing(this);
            }
            else
            {
                // Outside that mode, the plumbing sizes and pipe diameter attributes are removed
                // so they are not saved.
                Attributes.Remove(eaid.Sac.PresentationQd.General.CONNECTIONPORT_SIZES_FOR_PLUMBING);
                Attributes.Remove(eaid.Sac.DimensionsForPipes.PIPE_CONNECTION_PORT_DIAMETER);
            }
            base.ProductUpdateBeforeSave(updateVersion);
        }

        /// <summary>
        /// An empty exclude picks a pair by mode, and by IsLodOnly inside IsNotSModeTwo. A
        /// non-empty exclude is forwarded unchanged.
        /// </summary>
        public override void HandleExcludeApplication(string exclude = "")
        {
            if (exclude.Equals(string.Empty))
            {
                if (IsNotSModeTwo())
                {
                    if (IsLodOnly)
                        base.HandleExcludeApplication("MC182,MRV182");
                    else
                        base.HandleExcludeApplication("MC141,MRV142");
                }
                else
                {
                    base.HandleExcludeApplication("MC221,MRV221");
                }
            }
            else
            {
                base.HandleExcludeApplication(exclude);
            }
        }

        public override Product Clone<T>(Dictionary<string, ProductAttribute> selectedAttributes = null,
            uint? cloneClassID = null, List<Dataset> selectedDatasets = null)
        {
            return base.Clone<ExternalWellProduct>(selectedAttributes,cloneClassID,selectedDatasets);
        }
    }

    public static class ExternalWellExtensions
    {
        /// <summary>
        /// Only an attribute that already exists is updated; it is never created. A non-empty size
        /// list is written as an array, and an empty list clears the attribute.
        /// </summary>
        public static void UpdateConnectionPortSizesForPlumbing(this BaseElement element)
        {
            var sizes = element.GetConnectionPortSizeList(true);
            if (sizes.Count > 0)
            {
                ProductAttribute attr;
                if (element.TryGetAttribute(eaid.Sac.PresentationQd.General.CONNECTIONPORT_SIZES_FOR_PLUMBING,
                    out attr))
                {
                    attr.SetValue<object[]>(sizes.ToArray());
                }
            }
            else
            {
                ProductAttribute attr;
                if (element.TryGetAttribute(eaid.Sac.PresentationQd.General.CONNECTIONPORT_SIZES_FOR_PLUMBING,
                    out attr))
                {
                    attr.Clear();
                }
            }
        }
    }
}
