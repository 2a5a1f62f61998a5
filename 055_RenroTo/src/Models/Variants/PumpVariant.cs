/*
 * Extends Variant with pump curve data. On read it recomputes connection port sizes and the
 * HnDeviceDimData record, then unpacks the QvDpPoints, QvDpPointsPump and ADpCurvesPiping
 * attribute arrays into sorted, editable lists. Before save it reverses that path: the lists are
 * written back to the attributes as arrays, and placeholder points are dropped on the way. Fill
 * loads variant data from XML and combines the success of each step. Mandatory-attribute lists and
 * the id-to-element-name map are built once per type under locks and shared by all PumpVariant
 * instances.
 */
using RenroTo.Models.OverridedMagiQpd;
using RenroTo.Models.Products;
using RenroTo.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace RenroTo.Models.Variants
{
    public class PumpVariant : Variant
    {
        /// <summary>
        /// Each lazily built static cache has its own lock object; once built, the list or map is
        /// shared by every instance of this type.
        /// </summary>
        private static readonly object MandatoryAttributesLock = new object();
        private static List<short> mandatoryAttributesForTheType = null;

        private static readonly object MandatoryAttributesWithSpecialValidationLock = new object();
        private static List<short> mandatoryAttributesWithSpecialValidationForTheType = null;

        private static readonly object AIDToElemNamesLock = new object();
        private static Dictionary<short, string> aidToElemNamesForTheType = null;

        /// <summary>
        /// Starts with empty point lists and a two-row placeholder curve with a = 0 and a = 1 and
        /// zero Qv and Dp. This placeholder stays after a read whenever the ADpCurvesPiping
        /// attribute is absent or has no value set.
        /// </summary>
        public PumpVariant()
        {
            QvDpPointsList = new List<QvDpPointsExtension>();
            QvDpPointsPumpList = new List<QvDpPointsPumpExtension>();
            List<ADpCurvesPiping> adpCurvesPipingDummy = new List<ADpCurvesPiping>();
            ADpCurvesPiping firstRow = new ADpCurvesPiping(0, 0, 0, 0.0);
            ADpCurvesPiping secondRow = new ADpCurvesPiping(1.0f, 0, 0, 0.0);
            adpCurvesPipingDummy.Add(firstRow);
            adpCurvesPipingDummy.Add(secondRow);
            ADpCurvesPipingList = adpCurvesPipingDummy;
        }

        public override Dictionary<Dataset, List<string>> AvailableDatasets
        {
            get
            {
                var availableDatasets = new Dictionary<Dataset, List<string>>();
                // Copies the base datasets first and then adds the three pump entries;
                // Dictionary.Add throws if the base already holds one of these keys.
                base.AvailableDatasets.ForEach(x =>
                {
                    availableDatasets.Add(x.Key, x.Value);
                });
                availableDatasets.Add(Dataset.DiagramLimits, DiagramLimitAttributes);
                availableDatasets.Add(Dataset.Pressure, PressureAttributes);
                availableDatasets.Add(Dataset.Power, PowerAttributes);
                return availableDatasets;
            }
        }

        public override List<string> DiagramLimitAttributes
        {
            get
            {
                var attributesForDiagramLimits = new List<string>();
                // Builds a new list on each call, so adding HnDeviceDimData here does not change
                // the list the base property returned.
                base.DiagramLimitAttributes.ForEach(x =>
                {
                    attributesForDiagramLimits.Add(x);
                });
                attributesForDiagramLimits.Add(nameof(PropertyId.HnDeviceDimData));

                return attributesForDiagramLimits;
            }
        }

        public override List<string> PressureAttributes
        {
            get
            {
                var attributesForPressureDatasets = new List<string>();
                // Same copy-then-extend pattern as the diagram limits, adding QvDpPoints to the
                // base pressure attributes.
                base.PressureAttributes.ForEach(x =>
                {
                    attributesForPressureDatasets.Add(x);
                });
                attributesForPressureDatasets.Add(nameof(PropertyId.QvDpPoints));

                return attributesForPressureDatasets;
            }
        }

        /// <summary>
        /// Editable mirrors of the curve attributes. They are refilled from the attributes after a
        /// read, and changes reach the attributes only through VariantUpdateBeforeSave.
        /// </summary>
        public List<ADpCurvesPiping> ADpCurvesPipingList { get; set; }
        public List<QvDpPointsExtension> QvDpPointsList { get; set; }
        public List<QvDpPointsPumpExtension> QvDpPointsPumpList { get; set; }

        public override void ClassSpecificInitializationOfVariant()
        {
            GetConnectionPortIdFromModelForQpdElectConnDimData();
        }

        public override void VariantUpdateAfterRead()
        {
            // The base read runs first; the port sizes then feed DN in HnDeviceDimData, and the
            // three conversions replace whatever the lists held.
            base.VariantUpdateAfterRead();
            UpdateConnectionPortSizesAndDN();
            QvDpPointsArrayToList();
            QvDpRpmPointsArrayToList();
            InitializeADpCurvesPipingList();
        }

        public override void VariantUpdateBeforeSave()
        {
            // Port sizes, DN and pump type are refreshed before the lists overwrite the
            // QvDpPoints, QvDpPointsPump and ADpCurvesPiping attribute arrays.
            base.VariantUpdateBeforeSave();
            UpdateConnectionPortSizesAndDN();
            SetPumpTypeToHnDeviceDimData();
            QvDpPointsListToArray();
            QvDpRpmPointsListToArray();
            ADpCurvesPipingListToArray();
        }

        /// <summary>
        /// Keeps DN and Func in the HnDeviceDimData record in step with the current port sizes and
        /// the parent pump. The port sizes are still updated when that attribute is missing, but
        /// the record is then left alone.
        /// </summary>
        protected void UpdateConnectionPortSizesAndDN()
        {
            //Get updated connection port sizes
            UpdateConnectionPortSizes();
            List<CConnectionPortSizes> connSizes = GetConnectionPortSizeList(false);
            ProductAttribute attribute;

            // When the attribute is missing there is no dimension data to update.
            if (!TryGetAttribute(CommonUtils.GetName(new { PropertyId.HnDeviceDimData }), out attribute) || attribute == null)
            {
                return;
            }
            short DN = 0;

            //and get inlet connection port size (DN)
            foreach (CConnectionPortSizes conn in connSizes)
            {
                // The first entry whose id is 301 or 302 sets DN, in list order. For entries [302
                // with b = 50, 301 with b = 65], DN becomes 50. With neither id present, DN stays
                // 0.
                if (conn.connectionpointID == 301)
                {
                    DN = (short)conn.b;
                    break;
                }
                if (conn.connectionpointID == 302)
                {
                    DN = (short)conn.b;
                    break;
                }
            }

            // A direct cast, so a stored value of any other non-null type throws.
            HnDeviceDimData dimensionData = (HnDeviceDimData)attribute.GetValue<object>();

            if (dimensionData == null)
            {
                //Create default data
                dimensionData = new HnDeviceDimData();
                // These limits apply only when no record was stored; an existing record keeps its
                // own limits, and only DN and Func change.
                dimensionData.QvMin = 0.1f;
                dimensionData.QvMax = 10f;
                dimensionData.DpMin = 10f;
                dimensionData.DpMax = 400f;
            }

            dimensionData.DN = DN;

            // Parent must be a PumpProduct, or the cast throws.
            var pump = (PumpProduct)Parent;

            //Set the pump type
            dimensionData.Func = (short)pump.PumpType;

            attribute.SetValue<object>(dimensionData);

            // The modified record is stored back through SetAttribute under the same name, rather
            // than being left only in the local reference.
            this.SetAttribute<object>(CommonUtils.GetName(new { PropertyId.HnDeviceDimData }), attribute);
        }

        public override Variant Clone<T>(Dictionary<string, ProductAttribute> selectedAttributes = null,
            uint? cloneClassID = null, List<Dataset> selectedDatasets = null, bool updateAfterRead = true)
        {
            // Passes PumpVariant as the type argument, so the copy has this type whatever T the
            // caller supplies.
            return base.Clone<PumpVariant>(selectedAttributes, cloneClassID, selectedDatasets);
        }

        private void QvDpPointsArrayToList()
        {
            ProductAttribute attribute;
            TryGetAttribute(CommonUtils.GetName(new { PropertyId.QvDpPoints }), out attribute);

            // Nothing changes when the attribute is missing. A present attribute with a null array
            // yields an empty list. Each element must be a QvDpPoints, or the cast throws.
            if (attribute != null)
            {
                var localQvDpPoints = new List<QvDpPointsExtension>();
                if (attribute.GetValue<object[]>() != null)
                {
                    foreach (var qvDpPoint in attribute.GetValue<object[]>())
                    {
                        var temp = new QvDpPointsExtension((QvDpPoints)qvDpPoint);
                        localQvDpPoints.Add(temp);
                    }
                }
                QvDpPointsList = localQvDpPoints;
                // Ordered by ascending Qv; OrderBy is stable, so points with equal Qv keep their
                // stored order.
                var listSortedByQv = new List<QvDpPointsExtension>();
                listSortedByQv.AddRange(QvDpPointsList.OrderBy(x => x.Qv));
                QvDpPointsList.Clear();
                QvDpPointsList.AddRange(listSortedByQv);
            }
        }

        private void QvDpRpmPointsArrayToList()
        {
            ProductAttribute attribute;
            TryGetAttribute(CommonUtils.GetName(new { PropertyId.QvDpPointsPump }), out attribute);
            if (attribute != null)
            {
                var localQvDpPumpPoints = new List<QvDpPointsPumpExtension>();
                if (attribute.GetValue<object[]>() != null)
                {
                    foreach (var qvDpPoint in attribute.GetValue<object[]>())
                    {
                        var temp = new QvDpPointsPumpExtension((QvDpPointsPump)qvDpPoint);
                        localQvDpPumpPoints.Add(temp);
                    }
                }
                QvDpPointsPumpList = localQvDpPumpPoints;
                var listSortedByRpmQv = new List<QvDpPointsPumpExtension>();
                // Sorted by Rpm, then by Qv within each Rpm: (1500, 2), (1000, 5), (1000, 3)
                // becomes (1000, 3), (1000, 5), (1500, 2).
                listSortedByRpmQv.AddRange(QvDpPointsPumpList.OrderBy(x => x.Rpm).ThenBy(x => x.Qv));
                QvDpPointsPumpList.Clear();
                QvDpPointsPumpList.AddRange(listSortedByRpmQv);
            }
        }

        /// <summary>
        /// Runs on save so that Func follows the pump's current PumpType; a missing attribute or a
        /// null record is left untouched.
        /// </summary>
        private void SetPumpTypeToHnDeviceDimData()
        {
            ProductAttribute attribute;
            TryGetAttribute(CommonUtils.GetName(new { PropertyId.HnDeviceDimData }), out attribute);
            if (attribute != null)
            {
                var hnDeviceDimData = (HnDeviceDimData)attribute.GetValue<object>();
                if (hnDeviceDimData != null)
                {
                    var pump = (PumpProduct)Parent;
                    hnDeviceDimData.Func = (short)pump.PumpType;
                }
            }
        }

        private void QvDpPointsListToArray()
        {
            List<QvDpPoints> qvDpPoints = new List<QvDpPoints>();
            ProductAttribute attribute;
            if (QvDpPointsList != null)
            {
                bool allQvDpPointsDefined = true;

                foreach (var qvDpPoint in QvDpPointsList)
                {
                    // A single point with empty AirFlow or PressureDrop text skips the re-sort, so
                    // the list keeps its current order; all points are still written below.
                    if (qvDpPoint.AirFlow.Equals(string.Empty) || qvDpPoint.PressureDrop.Equals(string.Empty))
                    {
                        allQvDpPointsDefined = false;
                    }
                }

                if (allQvDpPointsDefined)
                {
                    var listSortedByQv = new List<QvDpPointsExtension>();
                    listSortedByQv.AddRange(QvDpPointsList.OrderBy(x => x.Qv));
                    QvDpPointsList.Clear();
                    QvDpPointsList.AddRange(listSortedByQv);
                }

                foreach (var qvDpPoint in QvDpPointsList)
                {
                    var temp = new QvDpPoints();
                    if (qvDpPoint != null)
                    {
                        temp.Dp = qvDpPoint.Dp;
                        temp.Qv = qvDpPoint.Qv;
                    }
                    // -999 marks an unset value. A point is dropped only when both Dp and Qv are
                    // -999, so Dp = -999 with Qv = 2 is still saved.
                    if (temp.Dp != -999 || temp.Qv != -999)
                    {
                        qvDpPoints.Add(temp);
                    }
                }
            }
            // When the list is null, an empty array is written and the stored points are cleared;
            // when the attribute is missing, nothing is stored.
            if (TryGetAttribute(CommonUtils.GetName(new { PropertyId.QvDpPoints }), out attribute))
            {
                attribute.SetValue<object[]>(qvDpPoints.ToArray());
            }
        }

        private void QvDpRpmPointsListToArray()
        {
            List<QvDpPointsPump> qvDpPoints = new List<QvDpPointsPump>();
            ProductAttribute attribute;
            if (QvDpPointsPumpList != null)
            {
                bool allQvDpPointsDefined = true;
                foreach (var qvDpPoint in QvDpPointsPumpList)
                {
                    // Same rule as the plain points: an empty Flow or PressureDrop text leaves the
                    // order as it is.
                    if (qvDpPoint.Flow.Equals(string.Empty) || qvDpPoint.PressureDrop.Equals(string.Empty))
                    {
                        allQvDpPointsDefined = false;
                    }
                }
                if (allQvDpPointsDefined)
                {
                    var listSortedByRpmQv = new List<QvDpPointsPumpExtension>();
                    listSortedByRpmQv.AddRange(QvDpPointsPumpList.OrderBy(x => x.Rpm).ThenBy(x => x.Qv));
                    QvDpPointsPumpList.Clear();
                    QvDpPointsPumpList.AddRange(listSortedByRpmQv);
                }

                foreach (var qvDpPoint in QvDpPointsPumpList)
                {
                    var temp = new QvDpPointsPump();
                    if (qvDpPoint != null)
                    {
                        temp.dP = qvDpPoint.dP;
                        temp.Qv = qvDpPoint.Qv;
                        temp.Rpm = qvDpPoint.Rpm;
                    }
                    // Dropped only when dP, Qv and Rpm are all -999; any one set value keeps the
                    // point.
                    if (temp.dP != -999 || temp.Qv != -999 || temp.Rpm != -999)
                    {
                        qvDpPoints.Add(temp);
                    }
                }
            }
            if (TryGetAttribute(CommonUtils.GetName(new { PropertyId.QvDpPointsPump }), out attribute))
            {
                attribute.SetValue<object[]>(qvDpPoints.ToArray());
            }
        }

        public void InitializeADpCurvesPipingList()
        {
            ProductAttribute attribute;
            TryGetAttribute(CommonUtils.GetName(new { PropertyId.ADpCurvesPiping }), out attribute);
            if (attribute != null)
            {
                ADpCurvesPipingArrayToList(attribute);

                // Re-sorted by a only when the list has rows and the first row's Kv is not empty;
                // otherwise the read order is kept.
                if (ADpCurvesPipingList != null && ADpCurvesPipingList.Count > 0 && !ADpCurvesPipingList[0].Kv.Equals(string.Empty) )
                {
                    var listSortedBya = new List<ADpCurvesPiping>();
                    listSortedBya.AddRange(ADpCurvesPipingList.OrderBy(x => x.AAsFloat));
                    ADpCurvesPipingList.Clear();
                    ADpCurvesPipingList.AddRange(listSortedBya);
                }

            }
        }

        public void ADpCurvesPipingArrayToList(ProductAttribute attribute)
        {
            var palis = new List<ADpCurvesPiping>();

            // Only a set value replaces the list; otherwise the previous list, such as the
            // constructor's placeholder, stays. Every element must be an ADpCurves, or the foreach
            // cast throws.
            if (attribute.IsValueSet)
            {
                foreach (ADpCurves adpCurve in attribute.GetValue<object[]>())
                {
                    var temp = new ADpCurvesPiping(adpCurve.a, adpCurve.Qv, adpCurve.Dp, 0);
                    palis.Add(temp);
                }

                ADpCurvesPipingList = palis;
            }
        }

        private void ADpCurvesPipingListToArray()
        {
            List<ADpCurves> adpCurvePoint = new List<ADpCurves>();
            ProductAttribute attribute;
            if (ADpCurvesPipingList != null)
            {
                var listSortedBya = new List<ADpCurvesPiping>();
                // Unlike the point lists, this list is always sorted by a before saving, whatever
                // its contents.
                listSortedBya.AddRange(ADpCurvesPipingList.OrderBy(x => x.AAsFloat));
                ADpCurvesPipingList.Clear();
                ADpCurvesPipingList.AddRange(listSortedBya);

                MoveADpCurvesPipingToADpCurves(adpCurvePoint);
            }
            // A null list writes an empty array; a missing attribute receives nothing.
            if (TryGetAttribute(CommonUtils.GetName(new { PropertyId.ADpCurvesPiping }), out attribute))
            {
                attribute.SetValue<object[]>(adpCurvePoint.ToArray());
            }
        }

        public void MoveADpCurvesPipingToADpCurves(List<ADpCurves> adpCurvesList)
        {
            foreach (var adpCurvePiping in ADpCurvesPipingList)
            {
                var temp = new ADpCurves() {a = adpCurvePiping.AAsFloat, Dp = adpCurvePiping.DpAsFloat, Qv = adpCurvePiping.QvAsFloat};
                // Here any single -999 among a, Dp and Qv drops the row, which is stricter than
                // the point lists. For example, a = 2, Dp = -999, Qv = 4 is left out.
                if (temp.a != -999 && temp.Dp != -999 && temp.Qv != -999)
                {
                    adpCurvesList.Add(temp);
                }
            }
        }

        protected override List<short> MandatoryAttributes
        {
            get
            {
                // Built once on first access under the lock; every later call returns the same
                // list instance.
                lock (MandatoryAttributesLock)
                {
                    if (mandatoryAttributesForTheType == null)
                    {
                        // Starts from the base list plus this type's additions. Any id that
                        // appears twice throws: in [5, 7, 5], 5 is found first at index 0 and last
                        // at index 2.
                        mandatoryAttributesForTheType = new List<short>(base.MandatoryAttributes);
                        mandatoryAttributesForTheType.AddRange(new short[]
                        {
                        });

                        // Make sure identification IDs are unique.
                        if (mandatoryAttributesForTheType.Exists(item => mandatoryAttributesForTheType.FindIndex(pred => pred == item) !=
                           mandatoryAttributesForTheType.FindLastIndex(pred => pred == item)))
                        {
                            // Duplicate found! 
                            throw new Exception("There is a duplicate in mandatoryAttributesForTheType list!");
                        }
                    }
                }

                return mandatoryAttributesForTheType;
            }
        }

        protected override List<short> MandatoryAttributesWithSpecialValidation
        {
            get
            {
                lock (MandatoryAttributesWithSpecialValidationLock)
                {
                    if (mandatoryAttributesWithSpecialValidationForTheType == null)
                    {
                        // Built once from the base list with the same duplicate check, and then
                        // shared by all instances.
                        mandatoryAttributesWithSpecialValidationForTheType = new List<short>(base.MandatoryAttributesWithSpecialValidation);
                        mandatoryAttributesWithSpecialValidationForTheType.AddRange(new short[]
                        {
                        });

                        // Make sure identification IDs are unique.
                        if (mandatoryAttributesWithSpecialValidationForTheType.Exists(item => mandatoryAttributesWithSpecialValidationForTheType.FindIndex(pred => pred == item) !=
                           mandatoryAttributesWithSpecialValidationForTheType.FindLastIndex(pred => pred == item)))
                        {
                            // Duplicate found! 
                            throw new Exception("There is a duplicate in mandatoryAttributesWithSpecialValidationForTheType list!");
                        }
                    }
                }

                return mandatoryAttributesWithSpecialValidationForTheType;
            }
        }

        protected override Dictionary<short, string> AIDToElemNames
        {
            get
            {
                lock (AIDToElemNamesLock)
                {
                    if (aidToElemNamesForTheType == null)
                    {
                        // The empty dictionary must be assigned before InitAIDToElemNames runs,
                        // because that method writes into this static field directly.
                        aidToElemNamesForTheType = new Dictionary<short, string>();
                        InitAIDToElemNames();
                    }
                }

                return aidToElemNamesForTheType;
            }
        }

        /// <summary>
        /// Copies the base map and then adds four ids for this type; Dictionary.Add throws
        /// ArgumentException if the base map already contains one of them.
        /// </summary>
        private void InitAIDToElemNames()
        {
            // Copy the inherited fields.
            foreach (var pair in base.AIDToElemNames)
            {
                aidToElemNamesForTheType.Add(pair.Key, pair.Value);
            }

            // Add fields for that applies to the specific type.
            aidToElemNamesForTheType.Add((short)1647, "connection_port_sizes");
            aidToElemNamesForTheType.Add((short)20180, "connection_point");
            aidToElemNamesForTheType.Add((short)20181, "b");
            aidToElemNamesForTheType.Add((short)20182, "h");
        }

        public override bool Fill(XElement variantInfo)
        {
            // A null element fails at once, before any attribute is touched.
            if (variantInfo == null)
                return false;

            var success = base.Fill(variantInfo);

            // Every step runs even after an earlier one fails, because neither &= nor |
            // short-circuits. A step's false result lowers success only when its attribute is
            // mandatory; for example, a failing FillQvDpPoints is ignored when QvDpPoints is not
            // mandatory. FinishFillDimDatasUsingQmodel always counts.
            success &= (!MandatoryAttributes.Contains((short)PropertyId.HnDeviceDimData) | FillHnDeviceDimensionData(variantInfo));
            success &= (!MandatoryAttributes.Contains((short)1647) | FillConnectionPortSizesUsingQmodel());
            success &= FinishFillDimDatasUsingQmodel();
            success &= (!MandatoryAttributes.Contains((short)PropertyId.QvDpPoints) | FillQvDpPoints(variantInfo));

            return success;
        }

        protected bool FillQvDpPoints(XElement parentElem)
        {
            bool success = true;
            try
            {
                XElement xe = GetXElement(parentElem, (short)PropertyId.QvDpPoints, true);
                // Returns false when the QvDpPoints element is missing, when any child fails to
                // parse, or when anything inside the try throws.
                if (xe == null)
                {
                    success = false;
                    return success;
                }
                XAttribute at = GetXAttribute(xe, (short)20103);
                string cnt = at.Value.ToUpper();
                List<QvDpPoints> tempQvList = new List<QvDpPoints>();
                foreach (XElement child in GetXElements(xe, (short)20101, true))
                {
                    QvDpPoints temp = ParseQvDpPoint(child);
                    if (temp != null)
                    {
                        tempQvList.Add(temp);
                    }
                    else
                    {
                        success = false;
                    }
                }
            }
            catch (Exception)
            {
                success = false;
                return success;
            }
            return success;
        }

        public override bool Validate()
        {
            bool success = true;

            // No pump-specific checks are added; the result is that of the base validation.
            success &= base.Validate();

            if (!success)
            {
                return false;
            }

            return success;
        }
    }
}
