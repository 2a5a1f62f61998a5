/*
 * Models a sewer component whose behaviour codes are derived from its connection-point geometry.
 * For gulley products, the behaviour attribute is recomputed on create and again before each save,
 * so it follows the current ports.
 */
using System.Collections.Generic;
using RenroTo.QbaseHandlers;
using RenroTo.Utils;
using Qdraw;

namespace RenroTo.Models.Products
{
    public class SewerComponentProduct : Product
    {
        public override void HandleExcludeApplication(string exclude = "")
        {
            // An empty argument selects the default list by IsLodOnly; otherwise the given list is
            // passed on.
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
            // The clone is always built as SewerComponentProduct, whatever T is.
            return base.Clone<SewerComponentProduct>(selectedAttributes, cloneClassID, selectedDatasets);
        }

        public override void ProductSpecificInitializationOnCreate(bool isCreatedByTemplate, QbaseController qbaseController)
        {
            SetBehaviour();
        }

        private void SetBehaviour()
        {
            // Other class IDs, and products without the behaviour attribute, are left untouched.
            if (ClassID == (uint)SewerComponentProductType.PRODUCT_PLUMBING_GULLEY &&
                TryGetAttribute(CommonUtils.GetName<z<short>>(new z<short>(1221)), out var behaviourAttribute))
            {
                CQmdConnectionPoint[] connectionPoints = GetConnectionPointsFromModel(601, 602);
                // Anything but exactly two connection points clears the codes.
                if (connectionPoints.Length != 2)
                {
                    behaviourAttribute.Clear();
                    return;
                }
                
                // The two lists differ only in their fifth code: 103006 for a right angle and
                // 103005 for opposite ports not on one line. Any other orientation clears the
                // attribute.
                switch (CommonUtils.GetPortOrientation(connectionPoints[0], connectionPoints[1]))
                {
                    case ConnectionPortOrientation.RightAngle:
                        behaviourAttribute.SetValue(new List<long> { 102501, 108004, 101001, 101002, 103006, 109001, 107001, 111001, 110001 });
                        break;
                    case ConnectionPortOrientation.OppositeNotSameLine:
                        behaviourAttribute.SetValue(new List<long> { 102501, 108004, 101001, 101002, 103005, 109001, 107001, 111001, 110001 });
                        break;
                    default:
                        behaviourAttribute.Clear();
                        break;
                }
            }
        }

        public override void ProductUpdateBeforeSave(bool updateVersion = true)
        {
            SetBehaviour();
            base.ProductUpdateBeforeSave(updateVersion);
        }
    }
}
