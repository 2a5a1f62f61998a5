/*
 * Handles sewer components before saving. It keeps the connection port size attribute only when
 * the start and end sewer ports differ, and it stores the first port's width as the single entry
 * of the Diameters attribute. Cloning always produces this same type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using RenroTo.Models.OverridedMagiQpd;
using RenroTo.Utils;

namespace RenroTo.Models.Variants
{
    public class SewerComponentVariant : Variant
    {
        /// <summary>
        /// The base update runs first, then the sewer port sizes are reconciled. Only after that is
        /// Diameters set from the first port's b, or cleared when there are no ports.
        /// </summary>
        public override void VariantUpdateBeforeSave()
        {
            base.VariantUpdateBeforeSave();
            UpdateConnectionPortSizesForSewerComponent();
            var connectionSizes = GetConnectionPortSizeList();
            if (connectionSizes != null && connectionSizes.Count > 0)
            {
                Attributes["Diameters"].SetValue(new List<short> { (short)connectionSizes[0].b });
            }
            else
            {
                Attributes["Diameters"].SetValue<List<short>>(null);
            }
        }

        /// <summary>
        /// Ignores T and always clones as SewerComponentVariant with the caller's arguments.
        /// </summary>
        public override Variant Clone<T>(Dictionary<string, ProductAttribute> selectedAttributes = null, uint? cloneClassID = null, List<Dataset> selectedDatasets = null, bool updateAfterRead = true)
        {
            return base.Clone<SewerComponentVariant>(selectedAttributes, cloneClassID, selectedDatasets, updateAfterRead);
        }

        /// <summary>
        /// if there are more then one sewer port and their sizes are not same it sets the connectionPortSizes attribute
        /// if there is only one sewer port or all of them have the same size then it clears the connectionPortSizes attribute
        /// </summary>
        public void UpdateConnectionPortSizesForSewerComponent()
        {
            var connectionSizes = GetConnectionPortSizeList();
            // Only the start and end sewer ports are compared. Other ports do not affect the
            // stored sizes.
            var sewerPortSizes = connectionSizes.FindAll(x => x.connectionpointID == (int)ConnectionPortID.SewerEndPort || x.connectionpointID == (int)ConnectionPortID.SewerStartPort);
            ProductAttribute connectionSizeAttribute;
            // Sizes count as different when any port's b or h differs from the first port's. A
            // start port of 110×110 and an end port of 160×160 are both stored, while two 110×110
            // ports clear the attribute.
            if (sewerPortSizes.Count() > 1 &&
                !sewerPortSizes.TrueForAll(x => x.b.Equals(sewerPortSizes[0].b) && x.h.Equals(sewerPortSizes[0].h)))
            {
                if (TryGetAttribute(Constants.ID.ConnectionPortSizeCollection.GetName(), out connectionSizeAttribute))
                {
                    connectionSizeAttribute.SetValue<object[]>(sewerPortSizes.ToArray());
                }
            }
            else
            {
                if (TryGetAttribute(Constants.ID.ConnectionPortSizeCollection.GetName(), out connectionSizeAttribute))
                {
                    connectionSizeAttribute.Clear();
                }
            }
        }
        
    }
}
