/*
 * Decides whether a ventilation product is active by reading the connection ports of its 3D model,
 * and adds device-dimension attributes to the shared attribute tables. Reading a product first
 * refreshes its dimensions from Qmodel params. It then sets IsActive directly for third-party
 * products, or from the model ports for all others. Fill sets IsActive the same way through
 * DefineIsActive before filling air device dimension data, and IsActive later gates the DN update
 * in FinishFillDimDatasUsingQmodel. The mandatory lists and the id-to-element-name map are static,
 * built once per process under locks from the base tables.
 */
using RenroTo.Models.OverridedMagiQpd;
using RenroTo.QbaseHandlers;
using RenroTo.Utils;
using Qdraw;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace RenroTo.Models.Products
{
    public class GeneralVentilationProduct : CodeStructProduct
    {

        #region Properties

        public bool IsAngle90BetweenConnectionPoints { get; set; }
        public bool IsActive { get; set; }

        public int NofDuctConnections { get; set; }

        public int ExtraDuctConnectionCount { get; set; }

        public short CurrentFnc { get; set; }
        #endregion
         
        public override void ProductUpdateAfterRead(uint classId, QbaseHandlers.QbaseController qbaseController, bool isCreateMissingQmodelParams = true)
        {
            // Dimensions are refreshed before anything else, including for third-party products.
            UpdateDimensionsFromQmodelParams(isCreateMissingQmodelParams);
            // Third-party products are marked active and return here, so the base read handling is
            // skipped for them.
            if (IsThirdPartyProduct())
            {
                IsActive = true;
                return;
            }
            IsActive = GetIsActiveInfoFromModel();
            base.ProductUpdateAfterRead(classId, qbaseController, isCreateMissingQmodelParams);
        }

        public bool GetIsActiveInfoFromModel()
        {
            bool isActive = false;
            ProductAttribute attr;
            // The model name comes from the Usage attribute; with no Usage attribute the product
            // is reported inactive.
            if (TryGetAttribute(CommonUtils.GetName(new { AttributeId.Usage }), out attr))
            {
                var geo = new C3dGeometry();
                CQmdConnectionPort[] pPorts = null;

                string qModel = attr.GetValue<string>();
                // An empty Usage value falls back to the OrgQModel attribute.
                if (qModel == string.Empty)
                {
                    if (TryGetAttribute(CommonUtils.GetName(new { AttributeId.OrgQModel }), out attr))
                    {
                        qModel = attr.GetValue<string>();
                    }
                }

                if (!string.IsNullOrEmpty(qModel))
                {
                    // Problems loading the geometry are reported through ErrorHandler rather than
                    // returned. The method goes on and returns false whenever no ports were read.
                    QbaseController qbaseController = QbaseController.Current;
                    if (qbaseController == null)
                    {
                        var handler = new ErrorHandler();
                        handler.AddFatalError(new PException("Database is not open."));
                    }

                    MemoryStream stream = null;
                    qbaseController?.Get3DGeometry(qModel, ref stream);

                    if (!geo.setQModel(ref stream))
                    {
                        var handler = new ErrorHandler();
                        handler.AddFatalError(new PException("Setting Qmodel did not succeed"));
                    }

                    if (!geo.getConnectionPorts(ref pPorts))
                    {
                        var handler = new ErrorHandler();
                        handler.AddWarning("Connection ports are not available");
                    }
                }

                if (pPorts != null && pPorts.Length > 0)
                {
                    foreach (var port in pPorts)
                    {
                        short connId = port.connectionId();
                        // Any port with a connection id from 200 to 299 makes the product active.
                        // Ports 101 and 205 give true, stopping at 205; ports 101 and 300 give
                        // false.
                        if (connId >= 200 && connId < 300)
                        {
                            isActive = true;
                            break;
                        }
                    }
                }
            }
            return isActive;
        }

        #region Override methods

        private static readonly object MandatoryAttributesLock = new object();
        private static List<short> mandatoryAttributesForTheType = null;
        protected override List<short> MandatoryAttributes
        {
            get
            {
                lock (MandatoryAttributesLock)
                {
                    if (mandatoryAttributesForTheType == null)
                    {
                        // The base list plus DeviceType, checked for duplicates, with
                        // MinSystemPressure then removed, cached statically for all instances.
                        mandatoryAttributesForTheType = new List<short>(base.MandatoryAttributes);
                        mandatoryAttributesForTheType.AddRange(new short[]
                        {
                            (short)AttributeId.DeviceType
                        });
                        if (mandatoryAttributesForTheType.Exists(item => (mandatoryAttributesForTheType.FindIndex(pred => pred == item) != mandatoryAttributesForTheType.FindLastIndex(pred => pred == item))))
                        {
                            throw new Exception("There is a duplicate in mandatoryAttributesForTheType list!");
                        }
                        mandatoryAttributesForTheType.Remove((short)AttributeId.MinSystemPressure);
                    }
                }
                return mandatoryAttributesForTheType;
            }
        }

        private static readonly object MandatoryAttributesWithSpecialValidationLock = new object();
        private static List<short> mandatoryAttributesWithSpecialValidationForTheType = null;
        protected override List<short> MandatoryAttributesWithSpecialValidation
        {
            get
            {
                lock (MandatoryAttributesWithSpecialValidationLock)
                {
                    if (mandatoryAttributesWithSpecialValidationForTheType == null)
                    {
                        // DeviceType is added here as well, so for this type it is both mandatory
                        // and specially validated.
                        mandatoryAttributesWithSpecialValidationForTheType = new List<short>(base.MandatoryAttributesWithSpecialValidation);
                        mandatoryAttributesWithSpecialValidationForTheType.AddRange(new short[]
                        {
                            (short)AttributeId.DeviceType
                        });
                        if (mandatoryAttributesWithSpecialValidationForTheType.Exists(item => (mandatoryAttributesWithSpecialValidationForTheType.FindIndex(pred => pred == item) != mandatoryAttributesWithSpecialValidationForTheType.FindLastIndex(pred => pred == item))))
                        {
                            throw new Exception("There is a duplicate in mandatoryAttributesWithSpecialValidationForTheType list!");
                        }
                    }
                }
                return mandatoryAttributesWithSpecialValidationForTheType;
            }
        }

        private static readonly object AIDToElemNamesLock = new object();
        private static Dictionary<short, string> aidToElemNamesForTheType = null;
        /// <summary>
        /// Built on first access and shared. The air terminal subclass builds its own static map by
        /// copying this one.
        /// </summary>
        protected override Dictionary<short, string> AIDToElemNames
        {
            get
            {
                lock (AIDToElemNamesLock)
                {
                    lock (AIDToElemNamesLock)
                    {
                        if (aidToElemNamesForTheType == null)
                        {
                            aidToElemNamesForTheType = new Dictionary<short, string>();
                            InitAIDToElemNames();
                        }
                    }
                }
                return aidToElemNamesForTheType;
            }
        }

        private void InitAIDToElemNames()
        {
            foreach (var item in base.AIDToElemNames)
            {
                aidToElemNamesForTheType.Add(item.Key, item.Value);
            }

            // Several ids share element names: both the Qv and the Dp ranges map to "min" and
            // "max", which the dictionary allows because only keys must be unique.
            aidToElemNamesForTheType.Add((short)AttributeId.DeviceType, "device_type");
            aidToElemNamesForTheType.Add((short)AttributeId.AirDeviceDimensionData, "air_device_dimension_data");
            aidToElemNamesForTheType.Add((short)AttributeId.Function, "function");
            aidToElemNamesForTheType.Add((short)AttributeId.DerivedInformationDim1, "dim1");
            aidToElemNamesForTheType.Add((short)AttributeId.DerivedInformationDim2, "dim2");
            aidToElemNamesForTheType.Add((short)AttributeId.DerivedInformationQv, "qv");
            aidToElemNamesForTheType.Add((short)AttributeId.DerivedInformationRangeMinAvgQv, "min");
            aidToElemNamesForTheType.Add((short)AttributeId.DerivedInformationRangeMaxAvgQv, "max");
            aidToElemNamesForTheType.Add((short)AttributeId.DerivedInformationDp, "dp");
            aidToElemNamesForTheType.Add((short)AttributeId.DerivedInformationRangeMinAvgDp, "min");
            aidToElemNamesForTheType.Add((short)AttributeId.DerivedInformationRangeMaxAvgDp, "max");
            aidToElemNamesForTheType.Add((short)AttributeId.unit, "unit");
            aidToElemNamesForTheType.Add((short)AttributeId.CustomAttributes, "custom_attributes");
            aidToElemNamesForTheType.Add((short)AttributeId.ProductAttribute, "attribute");
        }

        public override bool Fill(XElement productInfo)
        {
            if (productInfo == null)
            {
                return false;
            }

            bool isOk = base.Fill(productInfo);
            // Forces the function classification to CombinedFunctions when that attribute key
            // exists, after the base fill.
            SetValueForAttributeIfKeyExist(eaid.GetMCName(eAID.standard_functions_classification), (short)MC5FunctionType.CombinedFunctions);
            foreach (var item in new short[] { })
            {
                isOk &= !MandatoryAttributes.Contains(item) | SetAttribute(productInfo, typeof(XElement), item);
            }

            // IsActive is taken from the model only when HasSupportedQmodel holds; otherwise it
            // keeps its current value.
            DefineIsActive();
            // The non-short-circuit | always calls FillAirDeviceDimensionData, and its failure
            // lowers isOk only if AirDeviceDimensionData is mandatory.
            isOk &= !MandatoryAttributes.Contains((short)AttributeId.AirDeviceDimensionData) | FillAirDeviceDimensionData(productInfo); //Port info must be set before rectangle. Those are available at this point
            return isOk;
        }

        private void DefineIsActive()
        {
            if (HasSupportedQmodel())
            {
                IsActive = GetIsActiveInfoFromModel();
            }
        }

        protected override bool FinishFillDimDatasUsingQmodel()
        {
            bool isOk = true;
            // Without a supported model, or for an inactive product, nothing is updated and the
            // result is true.
            if (HasSupportedQmodel())
            {

                try
                {
                    // If the DN update throws, the result turns false only when DeviceDim1 or
                    // DeviceDim2 is mandatory; with neither mandatory it stays true.
                    if (IsActive)
                        UpdateDNForDeviceDimData();
                }
                catch (Exception)
                {
                    //note:some menu does not required dia,dims. Product does not have to had model to update dims..
                    isOk &= !MandatoryAttributes.Contains((short)AttributeId.DeviceDim1) && !MandatoryAttributes.Contains((short)AttributeId.DeviceDim2);
                }
            }
            return isOk;
        }

        public override bool Validate()
        {
            // Validation here is the base validation alone.
            if (!base.Validate())
            {
                return false;
            }

            return true;
        }

        #endregion
    }
}
