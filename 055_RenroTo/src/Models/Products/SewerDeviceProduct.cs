/*
 * Models a sewer device, either a floor drain or a sewer point, and keeps its shape and behaviour
 * attributes in step with its ports and dimensions. The private shapeId carries the chosen shape
 * from SetBehavior to SetShape, so SetBehavior must run first; both run after each read and before
 * each save. Before a save, the port-size attributes are refreshed as well. The first port size's
 * b value goes into one attribute, and the full port-size list is stored only when there is more
 * than one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenroTo.QbaseHandlers;
using RenroTo.Utils;
using Qdraw;

namespace RenroTo.Models.Products
{
    public class SewerDeviceProduct : Product
    {
        public enum SewerDeviceType
        {
            FloorDrain = 0, // shape = 621
            SewerPoint = 1, // shape = 622
            UNKNOWN
        }

        private Dictionary<SewerDeviceType, short> deviceTypeDictionary = new Dictionary<SewerDeviceType, short>
        {
            { SewerDeviceType.FloorDrain, 621 },
            { SewerDeviceType.SewerPoint, 622 }
        };

        /// <summary>
        /// Holds the shape chosen by SetBehavior, or the first stored shape code. SetShape writes
        /// only for 621 or 622 and leaves the attribute alone for any other value.
        /// </summary>
        private short shapeId;

        public override void ProductUpdateAfterRead(uint classId, QbaseController qbaseController, bool isCreateMissingQmodelParams = true)
        {
            UpdateDimensionsFromQmodelParams(isCreateMissingQmodelParams);

            // The stored first shape code seeds shapeId, but SetBehavior below resets it to 0
            // whenever the behaviour attribute exists.
            if (TryGetAttribute(CommonUtils.GetName<am<short>>(new am<short>(1110)), out var shapeAttribute) && shapeAttribute.GetValue<List<short>>() != null && shapeAttribute.GetValue<List<short>>().Count > 0)
            {
                shapeId = shapeAttribute.GetValue<List<short>>()[0];
            }

            SetBehavior();
            SetShape();

            base.ProductUpdateAfterRead(classId, qbaseController, isCreateMissingQmodelParams);
        }

        public override void ProductUpdateBeforeSave(bool updateVersion = true)
        {
            UpdateQmodelParamsFromDimensions();

            // Port sizes are updated here before they are read back below.
            UpdateConnectionPortSizes();
            UpdateConnectionPortSizesForPlumbing();

            var cpsList = GetConnectionPortSizeList(false);
            // With no port sizes, the attribute keeps its previous value.
            if (cpsList.Count > 0)
            {
                TryGetAttribute(CommonUtils.GetName<ai<short>>(new ai<short>(1102)), out var conPortTypeAttribute);
                conPortTypeAttribute.SetValue(new List<short> { (short)cpsList[0].b });
            }

            SetBehavior();
            SetShape();

            base.ProductUpdateBeforeSave(updateVersion);
        }

        public void UpdateConnectionPortSizesForPlumbing()
        {
            var cpsList = GetConnectionPortSizeList(false);

            // More than one port size stores the whole list; one or none clears the attribute.
            if (cpsList.Count > 1)
            {
                if (TryGetAttribute(CommonUtils.GetName<r<short>>(new r<short>(1647)), out var cPortSizesAttribute))
                {
                    cPortSizesAttribute.SetValue<object[]>(cpsList.ToArray());
                }
            }
            else if (TryGetAttribute(CommonUtils.GetName<r<short>>(new r<short>(1647)), out var cPortSizesAttribute))
            {
                cPortSizesAttribute.Clear();
            }
        }

        public override void HandleExcludeApplication(string exclude = "")
        {
            // An empty argument picks the default list by IsLodOnly; any other list is passed on
            // unchanged.
            if (exclude.Equals(string.Empty))
            {
                if (IsLodOnly)
                    base.HandleExcludeApplication("MC182,MRV182");
                else
                    base.HandleExcludeApplication("MC141,MRV141");

                return;
            }

            base.HandleExcludeApplication(exclude);
        }

        public override void ProductSpecificInitializationOnCreate(bool isCreatedByTemplate, QbaseController qbaseController)
        {
            SetBehavior();
        }

        public override Product Clone<T>(Dictionary<string, ProductAttribute> selectedAttributes = null, uint? cloneClassID = null,
            List<Dataset> selectedDatasets = null)
        {
            // The clone is always built as SewerDeviceProduct, whatever T is.
            return base.Clone<SewerDeviceProduct>(selectedAttributes, cloneClassID, selectedDatasets);
        }

        private void SetBehavior()
        {
            CQmdConnectionPort[] connectionPorts = GetConnectionPortsWithCurrentDimensions();

            // shapeId is reset only when the behaviour attribute exists; if absent, the later
            // SetValue calls are skipped.
            if (TryGetAttribute(CommonUtils.GetName<z<short>>(new z<short>(1221)), out var behaviourAttribute))
            {
                behaviourAttribute.Clear();
                shapeId = 0;
            }

            if (connectionPorts != null)
            {
                // With one port, a DC dimension makes the device a sewer point (622), with
                // behaviour codes only if CA also exists. Otherwise, a D dimension makes it a
                // floor drain (621), with no codes.
                if (connectionPorts.Length == 1)
                {
                    if (Dimensions.FirstOrDefault(x => x.Name == "DC") != null)
                    {
                        shapeId = 622;

                        if (Dimensions.FirstOrDefault(x => x.Name == "CA") != null)
                        {
                            behaviourAttribute?.SetValue(new List<long>
                                {101001, 101002, 101003, 108001, 109001});
                        }
                    }
                    else if (Dimensions.FirstOrDefault(x => x.Name == "D") != null)
                    {
                        shapeId = 621;
                    }
                }
                else
                {
                    // Zero ports and several ports both land here as a sewer point. A CA dimension
                    // adds 101003 to the code list.
                    shapeId = 622;

                    if (Dimensions.FirstOrDefault(x => x.Name == "CA") != null)
                    {
                        behaviourAttribute?.SetValue(new List<long>
                            {101001,101002,101003,108001,109001,103008});
                    }
                    else
                    {
                        behaviourAttribute?.SetValue(new List<long>
                            {101001,101002,108001,109001,103008});
                    }
                }
            }
        }

        private void SetShape()
        {
            TryGetAttribute(CommonUtils.GetName<am<short>>(new am<short>(1110)), out var shapeAttribute);

            if (shapeId == 622)
            {
                var dimensions = Dimensions.Where(x => x.Name.Equals("D") ||
                                                       x.Name.Equals("H"));
                var dimensionsList = dimensions as IList<Dimension> ?? dimensions.ToList();

                // Exactly two matches for D and H are needed. For example, D "110.7" and H "50"
                // are saved as [622, 110, 50]. A value that fails to parse becomes 0.
                if (dimensionsList.Count() == 2)
                {
                    float.TryParse(dimensionsList.FirstOrDefault(x => x.Name == "D").Value, out var dimensionDVal);
                    float.TryParse(dimensionsList.FirstOrDefault(x => x.Name == "H").Value, out var dimensionHVal);

                    shapeAttribute?.SetValue(new List<short> { shapeId, (short)Math.Truncate(dimensionDVal), (short)Math.Truncate(dimensionHVal) });
                }
            }
            else if (shapeId == 621)
            {
                if (Dimensions.Any(x => x.Name == "D"))
                {
                    float.TryParse(Dimensions.FirstOrDefault(x => x.Name == "D").Value, out var dimensionDVal);
                    // Floor drains store a fixed 10 as their third entry; for example, D "75"
                    // gives [621, 75, 10].
                    shapeAttribute?.SetValue(new List<short> { shapeId, (short)Math.Truncate(dimensionDVal), 10});
                }
            }
        }
    }
}
