/*
 * Base class for piping components, such as valves, that are loaded as variants. It keeps a list
 * of pressure-drop curve entries rebuilt from the DpCurvesA attribute and the component's
 * diameter, and it copies a connection port size into the DN of the HnDeviceDimData attribute.
 * Both sizes come from the connection port list, each filtered to a range of port IDs. Clone picks
 * a concrete subclass from the target class ID when one is given.
 */
using System;
using System.Collections.Generic;
using RenroTo.Models.OverridedMagiQpd;
using RenroTo.Utils;

namespace RenroTo.Models.Variants
{
    public class PipeComponentVariant : Variant
    {
        /// <summary>
        /// The list is created here, so later calls can Clear and Add without a null check.
        /// </summary>
        public PipeComponentVariant() : base()
        {
            ADpCurvesPipings = new List<ADpCurvesPiping>();
        }

        #region attributes

        public List<ADpCurvesPiping> ADpCurvesPipings { get; set; }

        #endregion attributes
        
        /// <summary>
        /// Adds only the diagram-limits dataset on top of the base datasets. Dictionary.Add throws
        /// if the base already has that key.
        /// </summary>
        public override Dictionary<Dataset, List<string>> AvailableDatasets
        {
            get
            {
                var availableDataset = new Dictionary<Dataset, List<string>>();
                base.AvailableDatasets.ForEach(x => availableDataset.Add(x.Key, x.Value));
                availableDataset.Add(Dataset.DiagramLimits, DiagramLimitAttributes);
                return availableDataset;
            }
        }

        /// <summary>
        /// Appends the device dimension data key after a copy of the base diagram-limit keys.
        /// </summary>
        public override List<string> DiagramLimitAttributes
        {
            get
            {
                var keyList = new List<string>();
                base.DiagramLimitAttributes.ForEach(x => keyList.Add(x));
                keyList.Add("HnDeviceDimData");
                return keyList;
            }
        }

        /// <summary>
        /// After this call the list always holds exactly one entry. It uses -999 for both values
        /// when no curve is stored, the same pair StopValveVariant treats as empty before saving.
        /// </summary>
        public  void InitializeDpCurvesPipeComponentList()
        {
            ADpCurvesPipings.Clear();


            var aDpCurvesPipingsInfo = new ADpCurvesPiping(1, -999, -999, GetDiameter());
            // Override with the values in the dpCurve attribute
            ProductAttribute attr;
            // The return value is ignored. A missing attribute is detected through the null check
            // on attr.
            TryGetAttribute((short)Constants.ID.DpCurvesA, out attr);
            if (attr != null && attr.GetValue<object>() != null)
            {
                var dpCurveA = attr.GetValue<object>() as DpCurve;
                if (dpCurveA != null)
                {
                    // The stored curve's Qv and Dp replace the -999 defaults. The diameter is
                    // looked up again from the ports.
                    aDpCurvesPipingsInfo = new ADpCurvesPiping(1, dpCurveA.Qv, dpCurveA.Dp, GetDiameter());
                }
            }
            ADpCurvesPipings.Add(aDpCurvesPipingsInfo);
        }

        /// <summary>
        /// Takes the first port in list order whose ID lies between 300 and 399. For ports 301 with
        /// b 20 and 350 with b 25, the result is 20. Returns 0 when no port is in range.
        /// </summary>
        public double GetDiameter()
        {
            var connectionList = GetConnectionPortSizeList().FindAll(
                                     cps => cps.connectionpointID > 299 && cps.connectionpointID < 400);
            if (connectionList.Count > 0)
            {
                return connectionList[0].b;
            }
            return 0;
        }

        public void UpdateConnectionPortSizesAndDN()
        {
            // Port sizes are refreshed first so the search below reads current values.
            UpdateConnectionPortSizes();
            var connectionPointIdMin = (int)ConnectionPortID.DefaultPipingValveInletPort;
            var connectionPointIdMax = 400;
            // Both bounds are exclusive. For this class ID, the range is the chilled-beam inlet
            // ports instead of the default valve inlet up to 400.
            if (ClassID == 5655895u)
            {
                connectionPointIdMin = (int)ConnectionPortID.ChilledBeamInletDefaultPort;
                connectionPointIdMax = (int)ConnectionPortID.ChilledBeamInletTopPort;
            }
            var connectionList = GetConnectionPortSizeList().FindAll(
                cps => cps.connectionpointID > connectionPointIdMin && cps.connectionpointID < connectionPointIdMax);

            // With no matching port, the DN is left unchanged.
            if (connectionList.Count > 0)
            {
                ProductAttribute attrHnData;
                // The HnDeviceDimData attribute is expected to exist here. Only its value may be
                // null, in which case a new data object is created before DN is set.
                TryGetAttribute(Constants.ID.HnDeviceDimData.GetName(), out attrHnData);
                var hnData = ((HnDeviceDimData)attrHnData.GetValue<object>()) ?? new HnDeviceDimData();
                hnData.DN = (Int16)connectionList[0].b;
                attrHnData.SetValue<object>(hnData);
            }
        }

        /// <summary>
        /// With a class ID, known IDs map to a subclass, two IDs share the radiator valve type, and
        /// unknown IDs clone as PipeComponentVariant. Those calls omit updateAfterRead, so the base
        /// default applies rather than the caller's value. Without a class ID, the clone uses T and
        /// passes every argument.
        /// </summary>
        public override Variant Clone<T>(Dictionary<string, ProductAttribute> selectedAttributes = null, uint? cloneClassID = null, List<Dataset> selectedDatasets = null, bool updateAfterRead = true)
        {
            if (cloneClassID.HasValue)
            {
                uint? cloneClassID1 = cloneClassID;
                if (cloneClassID1 != null)
                {
                    switch (cloneClassID1.GetValueOrDefault())
                    {
                        case 5724232:
                            return base.Clone<OtherPipeComponentVariant>(selectedAttributes, cloneClassID, selectedDatasets);
                        case 6248008:
                            return base.Clone<OtherValveVariant>(selectedAttributes, cloneClassID, selectedDatasets);
                        case 4411976:
                        case 5396040:
                            return base.Clone<RadiatorValveVariant>(selectedAttributes, cloneClassID, selectedDatasets);
                        case 5461576:
                            return base.Clone<StopValveVariant>(selectedAttributes, cloneClassID, selectedDatasets);
                        case 5920328:
                            return base.Clone<BalancingValveVariant>(selectedAttributes, cloneClassID, selectedDatasets);
                        case 5649224:
                            return base.Clone<ThreePortValveVariant>(selectedAttributes, cloneClassID, selectedDatasets);
                        case 5655895:
                            return base.Clone<MixingValveVariant>(selectedAttributes, cloneClassID, selectedDatasets);
                        case 5527126:
                            return base.Clone<VenturiValveVariant>(selectedAttributes, cloneClassID, selectedDatasets);
                    }
                }
                return base.Clone<PipeComponentVariant>(selectedAttributes, cloneClassID, selectedDatasets);
            }
            return base.Clone<T>(selectedAttributes, cloneClassID, selectedDatasets, updateAfterRead);
        }
    }
}
