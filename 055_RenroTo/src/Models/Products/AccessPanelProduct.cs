/*
 * Models an access panel product and keeps its device type in step with stored attributes. On
 * create, the type is guessed from connection port sizes. After a read, it is recovered from the
 * first shape code. Before a save, it is written back as a single shape code and as a device
 * category string. The shape-code table is the one mapping used in both directions, so a new
 * device type needs an entry there to be stored and read back.
 */
using System.Collections.Generic;
using System.Linq;
using RenroTo.Models.OverridedMagiQpd;
using RenroTo.QbaseHandlers;
using RenroTo.Utils;
using Qdraw;

namespace RenroTo.Models.Products
{
    public class AccessPanelProduct : Product
    {
        public enum AccessPanelDimension
        {
            Length = 0,
            Width = 1,
            Height = 2,
            DuctSize = 3
        }

        /// <summary>
        /// Values 0 to 5 match the keys of the shape-code table. UNKNOWN has no code, so neither
        /// IsCircular nor IsRectangle is true for it.
        /// </summary>
        public enum AccessPanelDeviceType
        {
            PlugCircular = 0,
            PlugRectangle = 1,
            Comp = 2,
            DuctSideCircular = 3,
            DuctSideRectangle = 4,
            DuctSideOval = 5,
            UNKNOWN
        }

        /// <summary>
        /// This is a coarser category that ProductUpdateBeforeSave saves as text; the member name
        /// itself, such as DUCTSIDE, is what gets stored.
        /// </summary>
        public enum DbaseDeviceType
        {
            PLUG = 0,
            COMP = 1,
            DUCTSIDE = 2,
            UNKNOWN
        }

        public AccessPanelDeviceType DeviceType { get; set; }

        public bool IsCircular => DeviceType == AccessPanelDeviceType.DuctSideCircular
                                  || DeviceType == AccessPanelDeviceType.PlugCircular
                                  || DeviceType == AccessPanelDeviceType.Comp;

        /// <summary>
        /// DuctSideOval counts as rectangular here, so any shape test treats oval ducts the same as
        /// rectangular ones.
        /// </summary>
        public bool IsRectangle => DeviceType == AccessPanelDeviceType.DuctSideRectangle
                                   || DeviceType == AccessPanelDeviceType.DuctSideOval
                                   || DeviceType == AccessPanelDeviceType.PlugRectangle;

        /// <summary>
        /// Shape code written for each device type. UNKNOWN has no entry.
        /// </summary>
        private Dictionary<AccessPanelDeviceType, short> deviceTypeDictionary = new Dictionary<AccessPanelDeviceType, short>
        {
            { AccessPanelDeviceType.PlugCircular, 5522 },
            { AccessPanelDeviceType.PlugRectangle, 5542 },
            { AccessPanelDeviceType.Comp, 6021 },
            { AccessPanelDeviceType.DuctSideCircular, 6024 },
            { AccessPanelDeviceType.DuctSideRectangle, 6041 },
            { AccessPanelDeviceType.DuctSideOval, 6042 }
        };

        public Dictionary<AccessPanelDeviceType, short> DeviceTypeDictionary => deviceTypeDictionary;

        public override void ProductUpdateAfterRead(uint classId, QbaseController qbaseController, bool isCreateMissingQmodelParams = true)
        {
            TryGetAttribute(CommonUtils.GetName<am<short>>(new am<short>(1110)), out var shapeAttribute);
            if (shapeAttribute.GetValue<List<short>>() != null && shapeAttribute.GetValue<List<short>>().Count > 0)
            {
                // This is a reverse lookup of the first shape code. A code with no match yields
                // the default pair, whose key is PlugCircular (value 0), not UNKNOWN. A null or
                // empty list leaves DeviceType as it was.
                DeviceType =
                    deviceTypeDictionary.FirstOrDefault(x => x.Value == shapeAttribute.GetValue<List<short>>()[0]).Key;
            }
            base.ProductUpdateAfterRead(classId, qbaseController, isCreateMissingQmodelParams);
        }

        public override void ProductUpdateBeforeSave(bool updateVersion = true)
        {
            // Dimensions are pushed into the model parameters before any attribute here is
            // rewritten and before the base save logic runs.
            UpdateQmodelParamsFromDimensions();

            TryGetAttribute(CommonUtils.GetName<am<short>>(new am<short>(1110)), out var shapeAttribute);
            // Overwrites the whole shape list with a single code, e.g. DuctSideOval saves as
            // [6042]. UNKNOWN has no code and leaves the list as it is.
            if (deviceTypeDictionary.TryGetValue(DeviceType, out var shapeCode))
                shapeAttribute.SetValue(new List<short>{shapeCode});

            TryGetAttribute(CommonUtils.GetName<an<short>>(new an<short>(1517)), out var deviceTypeQuantityAttribute);
            if (deviceTypeQuantityAttribute != null)
            {
                // This stays UNKNOWN only when DeviceType is UNKNOWN, because all six known types
                // fall into one of the three cases. For example, PlugRectangle is stored as the
                // text PLUG.
                var deviceType = DbaseDeviceType.UNKNOWN;
                switch (DeviceType)
                {
                    case AccessPanelDeviceType.DuctSideCircular:
                    case AccessPanelDeviceType.DuctSideOval:
                    case AccessPanelDeviceType.DuctSideRectangle:
                        deviceType = DbaseDeviceType.DUCTSIDE;
                        break;
                    case AccessPanelDeviceType.PlugCircular:
                    case AccessPanelDeviceType.PlugRectangle:
                        deviceType = DbaseDeviceType.PLUG;
                        break;
                    case AccessPanelDeviceType.Comp:
                        deviceType = DbaseDeviceType.COMP;
                        break;
                }

                deviceTypeQuantityAttribute.SetValue(deviceType.ToString());
            }

            base.ProductUpdateBeforeSave(updateVersion);
        }

        public override void HandleExcludeApplication(string exclude = "")
        {
            // An empty argument selects this product's default exclude list, chosen by IsLodOnly.
            // Any other value is passed on unchanged.
            if (exclude.Equals(string.Empty))
            {
                if (IsLodOnly)
                    base.HandleExcludeApplication("MC182,MRV182");
                else
                    base.HandleExcludeApplication("MC141,MRV171");

                return;
            }

            base.HandleExcludeApplication(exclude);
        }

        public override void ProductSpecificInitializationOnCreate(bool isCreatedByTemplate, QbaseController qbaseController)
        {
            // Only port sizes with IDs strictly between 200 and 300 are counted.
            var cps = GetConnectionPortSizeList(false).FindAll(cps => cps.connectionpointID > 200 && cps.connectionpointID < 300);
            DeviceType = AccessPanelDeviceType.UNKNOWN;
            // The port count picks the type. None gives DuctSideRectangle. One gives a plug,
            // circular when its shape is 0 and rectangular otherwise. Two gives Comp, and three or
            // more leave UNKNOWN.
            if (cps.Count == 0)
            {
                DeviceType = AccessPanelDeviceType.DuctSideRectangle;
            }
            if (cps.Count == 1)
            {
                if (cps[0].shape == 0)
                {
                    DeviceType = AccessPanelDeviceType.PlugCircular;
                }
                else
                {
                    DeviceType = AccessPanelDeviceType.PlugRectangle;
                }
            }
            if (cps.Count == 2)
            {
                DeviceType = AccessPanelDeviceType.Comp;
            }
            base.ProductSpecificInitializationOnCreate(isCreatedByTemplate, qbaseController);
        }

        public override Product Clone<T>(Dictionary<string, ProductAttribute> selectedAttributes = null, uint? cloneClassID = null, List<Dataset> selectedDatasets = null)
        {
            // The clone is always built as AccessPanelProduct, whatever T is.
            return base.Clone<AccessPanelProduct>(selectedAttributes, cloneClassID, selectedDatasets);
        }
    }
}
