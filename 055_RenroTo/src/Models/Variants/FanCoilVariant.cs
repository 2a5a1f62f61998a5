/*
 * Models a fan-coil product variant whose heating and cooling abilities are worked out from the
 * connection port IDs of its model. Port IDs in the open ranges 331–339 and 361–369 count as
 * heating supply and return, and 341–349 and 371–379 as cooling supply and return; a circuit
 * counts only when both its supply and its return are present. After a read and before a save,
 * supply-port sizes are copied into the heating and cooling device dimension attributes as DN, and
 * the attributes of a circuit that is absent are cleared to null. Initialization creates default
 * curve and dimension objects for the circuits that are present, and the dataset lists add their
 * own attribute names to those of the base class.
 */
using System.Collections.Generic;
using System.Linq;
using RenroTo.Models.OverridedMagiQpd;
using RenroTo.Utils;
using Qdraw;

namespace RenroTo.Models.Variants
{
    public class FanCoilVariant : Variant
    {
        /// <summary>
        /// Collects the port IDs in 331–339 seen by UpdateConnectionPortSizesAndDN; exposed
        /// read-only through HeatingSupplyConnectionIds.
        /// </summary>
        private List<short> heatingSupplyConnectionIds = new List<short>();
        /// <summary>
        /// Collects the port IDs in 341–349 seen by UpdateConnectionPortSizesAndDN; exposed through
        /// CoolingSupplyConnectionIds.
        /// </summary>
        private List<short> coolingSupplyConnectionIds = new List<short>();
        public override void VariantUpdateAfterRead()
        {
            // Base processing runs first, so the DN sync below works on attributes that are
            // already loaded.
            base.VariantUpdateAfterRead();
            UpdateConnectionPortSizesAndDN();
        }

        /// <summary>
        /// Builds a new dictionary on each get: the base entries are copied, then three datasets
        /// are added. Dictionary.Add throws on a duplicate key, so the base class must not already
        /// list DiagramLimits, Pressure or Power.
        /// </summary>
        public override Dictionary<Dataset, List<string>> AvailableDatasets {
            get {
                Dictionary<Dataset, List<string>> dict = new Dictionary<Dataset, List<string>>();

                CommonUtils.ForEach(base.AvailableDatasets, x => dict.Add(x.Key, x.Value));

                dict.Add(Dataset.DiagramLimits, DiagramLimitAttributes);
                dict.Add(Dataset.Pressure, PressureAttributes);
                dict.Add(Dataset.Power, PowerAttributes);

                return dict;
            }
        }

        public override List<string> DiagramLimitAttributes {
            get {
                List<string> keys = new List<string>();
                // Base names are copied into a fresh list, so appending here never changes the
                // list the base returned.
                base.DiagramLimitAttributes.ForEach(x => keys.Add(x));
                keys.Add(CommonUtils.GetName(() => AttIds.HnDeviceDimData));
                keys.Add(CommonUtils.GetName(() => AttIds.CnDeviceDimData));
                keys.Add(CommonUtils.GetName(() => AttIds.SystemVolume));
                return keys;
            }
        }

        public override List<string> PressureAttributes {
            get {
                List<string> keys = new List<string>();
                // Same copy-then-append pattern as DiagramLimitAttributes; the two
                // differential-pressure curve names are added after the base names.
                base.PressureAttributes.ForEach(x => keys.Add(x));
                keys.Add(CommonUtils.GetName(() => AttIds.HnDpCurve));
                keys.Add(CommonUtils.GetName(() => AttIds.CnDpCurve));
                return keys;
            }
        }

        /// <summary>
        /// Steps run in order: base save prep, DN sync from port sizes, pipe connection info,
        /// clearing of placeholder curves, clearing of curves for absent circuits, and then the
        /// electrical connection data.
        /// </summary>
        public override void VariantUpdateBeforeSave()
        {
            base.VariantUpdateBeforeSave();
            UpdateConnectionPortSizesAndDN();
            UpdateQpdPipeConnectionInfo();
            CnDpCurve cn = Attributes[CommonUtils.GetName(() => AttIds.CnDpCurve)].GetValue<object>() as CnDpCurve;
            // A curve whose Dp and Qv both equal -999 is treated as unset and stored as null
            // instead of being saved with those values.
            if (cn != null && cn.Dp == -999 && cn.Qv == -999)
            {
                Attributes[CommonUtils.GetName(() => AttIds.CnDpCurve)].SetValue<object>(null);
            }
            HnDpCurve hn = Attributes[CommonUtils.GetName(() => AttIds.HnDpCurve)].GetValue<object>() as HnDpCurve;
            if (hn != null && hn.Dp == -999 && hn.Qv == -999)
            {
                Attributes[CommonUtils.GetName(() => AttIds.HnDpCurve)].SetValue<object>(null);
            }
            // Even a real cooling curve is dropped when the model lacks a complete cooling
            // supply/return pair.
            if (!IsCooling())
            {
                Attributes[CommonUtils.GetName(() => AttIds.CnDpCurve)].SetValue<object>(null);
            }
            if (!IsHeating())
            {
                Attributes[CommonUtils.GetName(() => AttIds.HnDpCurve)].SetValue<object>(null);
            }
            // This attribute is looked up by a literal key rather than through AttIds.
            QpdElectConnDimData electConnDimData = Attributes["qpdElectConnDimData"].GetValue<object>() as QpdElectConnDimData;
            if (electConnDimData == null)
            {
                // When no object exists, a new one is stored first and the port ID lookup runs
                // after it.
                electConnDimData = new QpdElectConnDimData();
                Attributes["qpdElectConnDimData"].SetValue<object>(electConnDimData);
                GetConnectionPortIdFromModelForQpdElectConnDimData();
            }
            // A connId of 0 is treated as not yet assigned, so the lookup runs again for existing
            // data.
            if (electConnDimData.connId == 0)
            {
                GetConnectionPortIdFromModelForQpdElectConnDimData();
            }
        }

        public override void ClassSpecificInitializationOfVariant()
        {
            // Dimensions are taken from the model parameters first, so the IsHeating and IsCooling
            // checks below see the current ports.
            UpdateDimensionsFromQmodelParams(true);

            if (IsHeating())
            {
                ProductAttribute attribute;
                TryGetAttribute(CommonUtils.GetName(() => AttIds.HnDpCurve), out attribute);
                // A default is created only when the attribute exists and holds no value, so
                // values that are already set are kept.
                if (attribute != null && attribute.GetValue<object>() == null)
                {
                    attribute.SetValue<object>(new HnDpCurve());
                }
                TryGetAttribute(CommonUtils.GetName(() => AttIds.HnDeviceDimData), out attribute);
                if (attribute != null && attribute.GetValue<object>() == null)
                {
                    // New heating dimension data starts with DpMin of 1.0; the cooling branch
                    // below does the same.
                    attribute.SetValue<object>(new HnDeviceDimData() { DpMin = 1.0f });
                }
            }

            if (IsCooling())
            {
                ProductAttribute attribute;
                TryGetAttribute(CommonUtils.GetName(() => AttIds.CnDpCurve), out attribute);
                if (attribute != null && attribute.GetValue<object>() == null)
                {
                    attribute.SetValue<object>(new CnDpCurve());
                }
                TryGetAttribute(CommonUtils.GetName(() => AttIds.CnDeviceDimData), out attribute);
                if (attribute != null && attribute.GetValue<object>() == null)
                {
                    attribute.SetValue<object>(new CnDeviceDimData() { DpMin = 1.0f });
                }
            }
        }

        /// <summary>
        /// Returns true only when at least one port is in 331–339 and one is in 361–369. For
        /// example, ports 335 and 365 give true, 335 alone gives false, and 330 or 340 do not count
        /// because both bounds are exclusive.
        /// </summary>
        public bool IsHeating()
        {
            bool heatingSupplyIncluded = false;
            bool heatingReturnIncluded = false;

            CQmdConnectionPort[] cports = GetConnectionPortsWithCurrentDimensions();
            if (cports != null)
            {
                foreach (var cport in cports)
                {
                    if (cport.connectionId() > 330 && cport.connectionId() < 340)
                    {
                        heatingSupplyIncluded = true;
                    }
                    else if (cport.connectionId() > 360 && cport.connectionId() < 370)
                    {
                        heatingReturnIncluded = true;
                    }
                }

                if (!(heatingSupplyIncluded && heatingReturnIncluded))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                // When no ports are found, a fatal error is added to a new ErrorHandler and the
                // variant is reported as non-heating.
                ErrorHandler errors = new ErrorHandler();
                errors.AddFatalError(new PException("Connection ports not found"));

                return false;
            }
        }

        /// <summary>
        /// Cooling needs a port in 341–349 and one in 371–379; for example, ports 345 and 375 give
        /// true.
        /// </summary>
        public bool IsCooling()
        {
            bool coolingSupplyIncluded = false;
            bool coolingReturnIncluded = false;

            CQmdConnectionPort[] cports = GetConnectionPortsWithCurrentDimensions();
            if (cports != null)
            {
                foreach (var cport in cports)
                {
                    if (cport.connectionId() > 340 && cport.connectionId() < 350)
                    {
                        coolingSupplyIncluded = true;
                    }
                    else if (cport.connectionId() > 370 && cport.connectionId() < 380)
                    {
                        coolingReturnIncluded = true;
                    }
                }

                if (!(coolingSupplyIncluded && coolingReturnIncluded))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                ErrorHandler errors = new ErrorHandler();
                errors.AddFatalError(new PException("Connection ports not found"));

                return false;
            }
        }

        public List<short> HeatingSupplyConnectionIds { get => heatingSupplyConnectionIds; }

        public List<short> CoolingSupplyConnectionIds { get => coolingSupplyConnectionIds; }

        /// <summary>
        /// Returns true when neither circuit is complete. For example, ports 335 and 375 give
        /// heating supply and cooling return only, so the result is true. When no ports are found,
        /// all flags stay false and the result is true.
        /// </summary>
        public bool PipingPortsMissing()
        {
            bool heatingSupplyIncluded = false;
            bool heatingReturnIncluded = false;

            bool coolingSupplyIncluded = false;
            bool coolingReturnIncluded = false;

            CQmdConnectionPort[] cports = GetConnectionPortsWithCurrentDimensions();
            if (cports != null)
            {
                heatingSupplyIncluded = cports.Any(cport => cport.connectionId() > 330 && cport.connectionId() < 340);
                heatingReturnIncluded = cports.Any(cport => cport.connectionId() > 360 && cport.connectionId() < 370);
                coolingSupplyIncluded = cports.Any(cport => cport.connectionId() > 340 && cport.connectionId() < 350);
                coolingReturnIncluded = cports.Any(cport => cport.connectionId() > 370 && cport.connectionId() < 380);
            }
            else
            {
                Product product = (Product)this.Parent;

                // In this method the missing-ports error is raised only while the parent product
                // has editing enabled.
                if (product != null && product.IsEditEnabled)
                {
                    ErrorHandler errors = new ErrorHandler();
                    errors.AddFatalError(new PException("Connection ports not found"));
                }
            }

            return !((heatingSupplyIncluded && heatingReturnIncluded) || (coolingSupplyIncluded && coolingReturnIncluded));
        }

        /// <summary>
        /// Refreshes the port sizes, then writes each supply port's b value, cast to short, as the
        /// DN of the matching device dimension data, with Func set to 10. Return ports write
        /// nothing. If several ports fall in one supply range, the last one in the list sets the
        /// DN. Afterwards, the data for an absent circuit is cleared.
        /// </summary>
        public void UpdateConnectionPortSizesAndDN()
        {
            UpdateConnectionPortSizes();

            List<CConnectionPortSizes> CportSizes = GetConnectionPortSizeList(false);
            ProductAttribute hnDeviceDimData;
            TryGetAttribute(CommonUtils.GetName(() => AttIds.HnDeviceDimData), out hnDeviceDimData);
            ProductAttribute cnDeviceDimData;
            TryGetAttribute(CommonUtils.GetName(() => AttIds.CnDeviceDimData), out cnDeviceDimData);

            ProductAttribute dcol;
            TryGetAttribute(CommonUtils.GetName(() => AttIds.dcol), out dcol);
            

            foreach (var portSize in CportSizes)
            {
                short roundId;

                if (portSize.connectionpointID > 330 && portSize.connectionpointID < 340)
                {
                    roundId = (short)portSize.b;

                    // Existing data is reused so that its other fields survive; only DN and Func
                    // are overwritten. A new object is made when none is stored.
                    HnDeviceDimData deviceDimData = (HnDeviceDimData)hnDeviceDimData.GetValue<object>() ?? new HnDeviceDimData();
                    deviceDimData.DN = roundId;

                    deviceDimData.Func = 10;

                    hnDeviceDimData.SetValue<object>(deviceDimData);
                    SetAttribute<object>(CommonUtils.GetName(() => AttIds.HnDeviceDimData), hnDeviceDimData);

                    heatingSupplyConnectionIds.Add(portSize.connectionpointID);
                }
                else if (portSize.connectionpointID > 340 && portSize.connectionpointID < 350)
                {
                    roundId = (short)portSize.b;

                    CnDeviceDimData deviceDimData = (CnDeviceDimData)cnDeviceDimData.GetValue<object>() ?? new CnDeviceDimData();
                    deviceDimData.DN = roundId;

                    deviceDimData.Func = 10;

                    cnDeviceDimData.SetValue<object>(deviceDimData);
                    SetAttribute<object>(CommonUtils.GetName(() => AttIds.CnDeviceDimData), cnDeviceDimData);

                    coolingSupplyConnectionIds.Add(portSize.connectionpointID);
                }
            }


            //setting null for heating or cooling attributes based on conection port avaiability
            if (!IsCooling())
            {
                Attributes[CommonUtils.GetName(() => AttIds.CnDeviceDimData)].SetValue<object>(null);
            }
            if (!IsHeating())
            {
                Attributes[CommonUtils.GetName(() => AttIds.HnDeviceDimData)].SetValue<object>(null);
            }
        }

        /// <summary>
        /// Always passes FanCoilVariant as the type argument to the base, whatever T is, so the
        /// clone keeps this class.
        /// </summary>
        public override Variant Clone<T>(Dictionary<string, ProductAttribute> selectedAttributes = null, uint? cloneClassID = null, List<Dataset> selectedDatasets = null, bool updateAfterRead = true)
        {
            return base.Clone<FanCoilVariant>(selectedAttributes, cloneClassID, selectedDatasets, updateAfterRead);
        }
    }
}
