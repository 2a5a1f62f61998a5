/*
 * Checks a product or variant's stored attributes and returns the problems found, keyed by the
 * AttributeID of each attribute checked. ValidateProduct switches on the element's ClassID and
 * sends it to one family-specific method; unknown class IDs get an empty dictionary. Each family
 * method reads attributes by name, hands their typed values to the validator classes (device
 * dimensions, pressure curves, sound points, power supply, electrical) and adds each returned list
 * under that attribute's ID. Only the overload that takes an adjustment list reaches the
 * air-terminal, climate-beam, fan, piping and electrical checks; that list supplies fan-speed
 * labels for sound-point data.
 */
using RenroTo.Models;
using RenroTo.Models.OverridedMagiQpd;
using RenroTo.Models.Variants;
using RenroTo.Utils;
using MCDatabaseValidator.Models;
using MCDatabaseValidator.Utils;
using MCDatabaseValidator.Validators;
using System.Collections.Generic;
using System.Linq;

namespace MCDatabaseValidator
{
    /// <summary>
    /// Stateless entry point: every method builds and returns a fresh dictionary, so calls share no
    /// data.
    /// </summary>
    public static class ProductValidator
    {
        /// <summary>
        /// Overload without an adjustment list: only ClassID 4408899 gets checks, and any other
        /// class returns an empty dictionary rather than an error.
        /// </summary>
        public static Dictionary<short, List<ValidationItem>> ValidateProduct(BaseElement baseElement)
        {
            switch (baseElement.ClassID)
            {
                case 4408899: return ValidateFanCoil(baseElement);
                default: return new Dictionary<short, List<ValidationItem>>();
            }
        }

        /// <summary>
        /// Overload used when adjustment labels are available; it covers more class IDs than the
        /// single-argument overload, and both send 4408899 to the same fan-coil checks.
        /// </summary>
        public static Dictionary<short, List<ValidationItem>> ValidateProduct(BaseElement baseElement, IReadOnlyList<string> adjustmentList)
        {
            switch (baseElement.ClassID)
            {
                case 4474177:
                case 4474433:
                case 4476737:
                case 4477761:
                case 4610113:
                case 5462081:
                case 5724225:
                // These eight class IDs share the air-terminal/damper checks; two of them (4476737
                // and 4474177) are also treated as constant-pressure-drop inside that method.
                case 5784897: return ValidateATDComponentsFlowDampers(baseElement, adjustmentList);
                case 4408899: return ValidateFanCoil(baseElement);
                case 4342595: return ValidateClimateBeams(baseElement, adjustmentList);
                // A variant is cast to FanVariant directly; otherwise the element is taken as a
                // Product and its first variant is checked, so a product with no variants or a
                // non-fan variant throws here.
                case 4277825: return ValidateFans(baseElement is Variant ? (FanVariant)baseElement : (FanVariant)((Product)baseElement).Variants[0]);
                case 5461576:
                case 5649224:
                case 5655895:
                case 5724232:
                case 6248008:
                    return ValidateNonAdjustablePipingTypes(baseElement);
                case 3158321: return ValidateElectrical(baseElement);
                default: return new Dictionary<short, List<ValidationItem>>();
            }
        }

        /// <summary>
        /// Checks device dimensions, the single pressure-drop curve and the power supply; each
        /// attribute is read through the indexer, so the element must carry all three names.
        /// </summary>
        private static Dictionary<short, List<ValidationItem>> ValidateNonAdjustablePipingTypes(BaseElement baseElement)
        {
            var partValidations = new Dictionary<short, List<ValidationItem>>();
            // The dimension result is stored under the HnDeviceDimData attribute's own ID, the
            // pattern every method here follows.
            var hnDeviceDimValidations = DeviceDimDataValidator.ValidateDeviceDimData(baseElement.Attributes["HnDeviceDimData"].GetValue<HnDeviceDimData>());
            partValidations.Add(baseElement.Attributes["HnDeviceDimData"].AttributeID, hnDeviceDimValidations);

            var dpCurveValidations = DpCurveValidator.ValidateQvDp(baseElement.Attributes["DpCurve"].GetValue<DpCurve>());
            partValidations.Add(baseElement.Attributes["DpCurve"].AttributeID, dpCurveValidations);

            var powerSupplyValidations = PowerSupplyValidator.ValidatePowerSupply(baseElement.Attributes["qpdElectConnDimData"].GetValue<QpdElectConnDimData>());
            partValidations.Add(baseElement.Attributes["qpdElectConnDimData"].AttributeID, powerSupplyValidations);

            return partValidations;
        }

        /// <summary>
        /// Checks two sets of device dimensions and two pressure curves, then the power supply,
        /// giving five entries keyed by five attribute IDs.
        /// </summary>
        private static Dictionary<short, List<ValidationItem>> ValidateFanCoil(BaseElement fanCoil)
        {
            // Dictionary.Add throws if two of these attributes report the same AttributeID, so the
            // IDs must be distinct.
            var partValidations = new Dictionary<short, List<ValidationItem>>();
            var hnDeviceDimValidations = DeviceDimDataValidator.ValidateDeviceDimData(fanCoil.Attributes["HnDeviceDimData"].GetValue<HnDeviceDimData>());
            partValidations.Add(fanCoil.Attributes["HnDeviceDimData"].AttributeID, hnDeviceDimValidations);

            var cnDeviceDimValidations = DeviceDimDataValidator.ValidateDeviceDimData(fanCoil.Attributes["CnDeviceDimData"].GetValue<CnDeviceDimData>());
            partValidations.Add(fanCoil.Attributes["CnDeviceDimData"].AttributeID, cnDeviceDimValidations);

            var hnDpCurveValidations = DpCurveValidator.ValidateHnDpCurve(fanCoil.Attributes["HnDpCurve"].GetValue<HnDpCurve>());
            partValidations.Add(fanCoil.Attributes["HnDpCurve"].AttributeID, hnDpCurveValidations);

            var cnDpCurveValidations = DpCurveValidator.ValidateCnDpCurve(fanCoil.Attributes["CnDpCurve"].GetValue<CnDpCurve>());
            partValidations.Add(fanCoil.Attributes["CnDpCurve"].AttributeID, cnDpCurveValidations);

            var powerSupplyValidations = PowerSupplyValidator.ValidatePowerSupply(fanCoil.Attributes["qpdElectConnDimData"].GetValue<QpdElectConnDimData>());
            partValidations.Add(fanCoil.Attributes["qpdElectConnDimData"].AttributeID, powerSupplyValidations);

            return partValidations;
        }

        /// <summary>
        /// Combines the air-terminal results and the fan-coil results for the same element into one
        /// dictionary.
        /// </summary>
        private static Dictionary<short, List<ValidationItem>> ValidateClimateBeams(BaseElement climateBeam, IReadOnlyList<string> adjustmentList)
        {
            var partValidations = new Dictionary<short, List<ValidationItem>>();
            partValidations.AddRange(ValidateATDComponentsFlowDampers(climateBeam, adjustmentList));
            partValidations.AddRange(ValidateFanCoil(climateBeam));
            return partValidations;
        }

        /// <summary>
        /// Checks air dimensions, up to four optional sound-point curves, both supply and extract
        /// flow/pressure point lists and the power supply of a fan variant.
        /// </summary>
        private static Dictionary<short, List<ValidationItem>> ValidateFans(FanVariant fan)
        {
            var partValidations = new Dictionary<short, List<ValidationItem>>();

            var airDeviceDimData = fan.Attributes["AirDeviceDimData"].GetValue<AirDeviceDimData>();
            // Dimensions are checked with false here, whereas the air-terminal path passes true
            // for the same kind of data.
            partValidations.Add(fan.Attributes["AirDeviceDimData"].AttributeID, DeviceDimDataValidator.ValidateDeviceDimData(airDeviceDimData, false));

            // Each sound-curve attribute is optional and only checked when present; it is checked
            // together with the dimensions and a flow/pressure point list as reference data.
            if (fan.Attributes.ContainsKey("QvDpLwPointsExtract"))
            {
                var qvDpLwPointsFanSupply = fan.LwCurveArrayToList(fan.Attributes["QvDpLwPointsExtract"], null, FanVariant.DevicePart.Extract);
                var queryQvDpPoints = fan.QvDpPointsArrayToList(fan.Attributes["QvDpPointsExtract"], FanVariant.DevicePart.Extract);
                partValidations.Add(fan.Attributes["QvDpLwPointsExtract"].AttributeID, QvDpLwPointsValidator.ValidateQvDpLwPointsFan(qvDpLwPointsFanSupply, airDeviceDimData, queryQvDpPoints));
            }

            // Exhaust sound points are paired with the extract flow/pressure points, converted
            // with the Extract device part.
            if (fan.Attributes.ContainsKey("QvDpLwPointsExhaust"))
            {
                var qvDpLwPointsFanSupply = fan.LwCurveArrayToList(fan.Attributes["QvDpLwPointsExhaust"], null, FanVariant.DevicePart.Exhaust);
                var queryQvDpPoints = fan.QvDpPointsArrayToList(fan.Attributes["QvDpPointsExtract"], FanVariant.DevicePart.Extract);
                partValidations.Add(fan.Attributes["QvDpLwPointsExhaust"].AttributeID, QvDpLwPointsValidator.ValidateQvDpLwPointsFan(qvDpLwPointsFanSupply, airDeviceDimData, queryQvDpPoints));
            }


            if (fan.Attributes.ContainsKey("QvDpLwPointsSupply"))
            {
                var qvDpLwPointsFanSupply = fan.LwCurveArrayToList(fan.Attributes["QvDpLwPointsSupply"], null, FanVariant.DevicePart.Supply);
                var queryQvDpPoints = fan.QvDpPointsArrayToList(fan.Attributes["QvDpPointsSupply"], FanVariant.DevicePart.Supply);
                partValidations.Add(fan.Attributes["QvDpLwPointsSupply"].AttributeID, QvDpLwPointsValidator.ValidateQvDpLwPointsFan(qvDpLwPointsFanSupply, airDeviceDimData, queryQvDpPoints));
            }


            // Outdoor sound points are paired with the supply flow/pressure points, converted with
            // the Supply device part.
            if (fan.Attributes.ContainsKey("QvDpLwPointsOutdoor"))
            {
                var qvDpLwPointsFanSupply = fan.LwCurveArrayToList(fan.Attributes["QvDpLwPointsOutdoor"], null, FanVariant.DevicePart.Outdoor);
                var queryQvDpPoints = fan.QvDpPointsArrayToList(fan.Attributes["QvDpPointsSupply"], FanVariant.DevicePart.Supply);
                partValidations.Add(fan.Attributes["QvDpLwPointsOutdoor"].AttributeID, QvDpLwPointsValidator.ValidateQvDpLwPointsFan(qvDpLwPointsFanSupply, airDeviceDimData, queryQvDpPoints));
            }

            // Supply and extract flow/pressure points are checked on every call, so both
            // attributes must exist on any fan variant.
            var qvDpPoints = fan.QvDpPointsArrayToList(fan.Attributes["QvDpPointsSupply"], FanVariant.DevicePart.Supply);
            partValidations.Add(fan.Attributes["QvDpPointsSupply"].AttributeID, QvDpPointsValidator.ValidateQvDpPointsFan(qvDpPoints, airDeviceDimData));


            qvDpPoints = fan.QvDpPointsArrayToList(fan.Attributes["QvDpPointsExtract"], FanVariant.DevicePart.Extract);
            partValidations.Add(fan.Attributes["QvDpPointsExtract"].AttributeID, QvDpPointsValidator.ValidateQvDpPointsFan(qvDpPoints, airDeviceDimData));


            var powerSupplyValidations = PowerSupplyValidator.ValidatePowerSupply(fan.Attributes["qpdElectConnDimData"].GetValue<QpdElectConnDimData>());
            partValidations.Add(fan.Attributes["qpdElectConnDimData"].AttributeID, powerSupplyValidations);

            return partValidations;
        }

        /// <summary>
        /// Checks an air terminal or damper: dimensions, then either adjustable damper curves or a
        /// single fixed pressure-drop point, the power supply and, when labels are given, sound
        /// points and attenuation.
        /// </summary>
        private static Dictionary<short, List<ValidationItem>> ValidateATDComponentsFlowDampers(BaseElement atd, IReadOnlyList<string> adjustmentList)
        {
            var partValidations = new Dictionary<short, List<ValidationItem>>();
            // Exponent defaults to 2 and is replaced only by a positive stored value: 1.5 is used
            // as is, while 0 or -1 leaves 2.
            float pressureExponent = 2;
            atd.TryGetAttribute("qpdAirDpExponent", out ProductAttribute qpdAirDpExponentAttribute);
            if (qpdAirDpExponentAttribute != null)
            {
                var pressureExponents = qpdAirDpExponentAttribute.GetValue<float>();
                if (pressureExponents > 0)
                {
                    pressureExponent = pressureExponents;
                }
            }


            var airDeviceDimData = atd.Attributes["AirDeviceDimData"].GetValue<AirDeviceDimData>();
            var airDevDimValidations = DeviceDimDataValidator.ValidateDeviceDimData(airDeviceDimData, true);
            partValidations.Add(atd.Attributes["AirDeviceDimData"].AttributeID, airDevDimValidations);

            // Only GeneralVentilationVariant can set the flags below; for any other element all
            // stay false, so the fixed DpCurve path is taken and constant-flow handling is off.
            GeneralVentilationVariant variant = atd as GeneralVentilationVariant;
            bool isUsingFlow = false;
            bool isAdjustable = false;
            bool isConstantQv = false;
            bool isStaticPressureDrop = false;
            bool isConstPressDrop = false;


            if (variant != null)
            {
                isUsingFlow = variant.IsUsingFlow;
                isAdjustable = variant.DefineIfAdjustable();
                isConstantQv = variant.IsConstantQvDamper;
                // Static pressure drop is taken as the opposite of the variant's
                // total-pressure-drop flag.
                isStaticPressureDrop = !variant.IsTotalPressureDrop;

                if (variant.ClassID == 4476737u || variant.ClassID == 4474177u)
                {
                    isConstPressDrop = true;
                }
            }

            var aDpCurveValidations = new List<ValidationItem>();
            // The stored object array is cast item by item to ADpCurves; a null array leaves
            // aDpCurves null, which later calls receive as is.
            List<ADpCurves> aDpCurves = atd.Attributes["aDpCurves"].GetValue<object[]>()?.Select(x => (ADpCurves)x).ToList();
            if (isAdjustable)
            {
                // Curves are ordered by their a value before validation, so the ascending check
                // and the validator see them from lowest to highest a.
                var sortedCurves = aDpCurves?.OrderBy(c => c.a).ToList();
                if (sortedCurves != null)
                {
                    bool isInvert = variant.IsPressureCurvesAscending(sortedCurves);
                    aDpCurveValidations = ADpCurveValidator.ValidateADpCurves(sortedCurves, airDeviceDimData, isConstPressDrop,
                    pressureExponent, isInvert, isUsingFlow, isStaticPressureDrop);
                }

                // The entry is added even when no curves exist, in which case its list is empty.
                partValidations.Add(atd.Attributes["aDpCurves"].AttributeID, aDpCurveValidations);
            }
            else
            {
                // Non-adjustable elements have one operating point; its flow and pressure are
                // copied into a one-item point list so the point validator can check it.
                var dpCurve = atd.Attributes["DpCurve"].GetValue<DpCurve>();
                if (dpCurve != null)
                {
                    List<QvDpPoints> qvDpPoints = new List<QvDpPoints>();
                    var qvDpPoint = new QvDpPoints { Dp = dpCurve.Dp, Qv = dpCurve.Qv };
                    qvDpPoints.Add(qvDpPoint);
                    aDpCurveValidations = QvDpPointsValidator.ValidateQvDpPoints(qvDpPoints, airDeviceDimData, isConstPressDrop, isUsingFlow, isStaticPressureDrop);
                }

                partValidations.Add(atd.Attributes["DpCurve"].AttributeID, aDpCurveValidations);
            }

            var powerSupply = atd.Attributes["qpdElectConnDimData"].GetValue<QpdElectConnDimData>();
            // Power supply is optional for this family and only checked when the attribute holds a
            // value, unlike the other families, which always add it.
            if (powerSupply != null)
            {
                List<ValidationItem> powerSupplyValidations = Validators.PowerSupplyValidator.ValidatePowerSupply(powerSupply);
                partValidations.Add(atd.Attributes["qpdElectConnDimData"].AttributeID, powerSupplyValidations);
            }

            // Sound points are converted using the constant-flow, adjustable and static-pressure
            // flags worked out above.
            var qvDpLwPoints = CommonUtils.QvDpLwPointArrayToList(atd, atd.Attributes["QvDpLwPoints"].GetValue<object[]>(), atd.Attributes["McrSoundPointsSupply"], isConstantQv, isAdjustable, isStaticPressureDrop);
            // Sound and attenuation checks run only when conversion produced a list and at least
            // one adjustment label was passed; otherwise neither attribute gets an entry.
            if (qvDpLwPoints != null && adjustmentList.Count > 0)
            {
                int index = 0;
                // Labels are assigned by position: the first point gets adjustmentList[0], the
                // second adjustmentList[1], and so on, so the list needs at least as many labels
                // as there are points or the indexer throws.
                foreach (var adpLw in qvDpLwPoints)
                {
                    var adjString = adjustmentList[index];
                    adpLw.FanSpeed = adjString;
                    index++;
                }

                // The damper curves are passed on so the sound points can be checked against them.
                var qvDpLwPointValidations = QvDpLwPointsValidator.ValidateQvDpLwPoints(qvDpLwPoints, null, airDeviceDimData, variant != null && variant.IsConstantQvDamper, aDpCurves);
                partValidations.Add(atd.Attributes["QvDpLwPoints"].AttributeID, qvDpLwPointValidations);
                // The list is cleared after validation and the variable is then reused for
                // attenuation data.
                qvDpLwPoints.Clear();
                if (isAdjustable)
                {
                    atd.TryGetAttribute(CommonUtils.GetName(new { adLw = (short)1655 }), out ProductAttribute adLw);
                    qvDpLwPoints = CommonUtils.AdLwArrayToList(adLw);
                    // Max and min start at ±9999999 and are passed by reference so the damper
                    // curves can set the allowed pressure-adjustment range, along with a damper
                    // count that is not used afterwards.
                    float max = 9999999.0f;
                    float min = -9999999.0f;
                    int numDampers = 0;
                    CommonUtils.DefineMaxAndMinPressureAdjustment(ref max, ref min, ref numDampers, aDpCurves);

                    List<ValidationItem> adLwValidations = Validators.QvDpLwPointAttenuationValidator.ValidateQvDpLwPointAttenuation(qvDpLwPoints, min, max, isAdjustable);
                    partValidations.Add(atd.Attributes["adLw"].AttributeID, adLwValidations);
                }
                else
                {
                    atd.TryGetAttribute(CommonUtils.GetName(new { DLw = (short)1654 }), out ProductAttribute dAttenuationLogarithmic);
                    qvDpLwPoints = CommonUtils.DLwArrayToList(dAttenuationLogarithmic);
                    // Fixed (non-adjustable) attenuation is checked with a zero range and the
                    // adjustable flag false.
                    List<ValidationItem> adLwValidations = Validators.QvDpLwPointAttenuationValidator.ValidateQvDpLwPointAttenuation(qvDpLwPoints, 0, 0, isAdjustable);
                    partValidations.Add(atd.Attributes["dLw"].AttributeID, adLwValidations);
                }
            }

            return partValidations;
        }

        /// <summary>
        /// Checks electrical data: power, voltage and cosFii must not be negative, phase count and
        /// operating-area type have their own checks, and the radius and angle lists are checked
        /// entry by entry.
        /// </summary>
        private static Dictionary<short, List<ValidationItem>> ValidateElectrical(BaseElement electrical)
        {
            var partValidations = new Dictionary<short, List<ValidationItem>>();

            var activePowerValidations = GeneralValidations.ValidateForNegativeValue(electrical.Attributes["ActivePower_W"].GetValue<float>(), "");
            // Each single-value check returns one item, wrapped in a one-item list to fit the
            // dictionary's value type.
            var validatedActivePower = new List<ValidationItem> { activePowerValidations };
            partValidations.Add(electrical.Attributes["ActivePower_W"].AttributeID, validatedActivePower);

            var phasesValidations = ElectricalValidator.ValidateCountOfPhases(electrical.Attributes["countOfPhases"].GetValue<short>());
            var validatedPhases = new List<ValidationItem> { phasesValidations };
            partValidations.Add(electrical.Attributes["countOfPhases"].AttributeID, validatedPhases);

            var voltageValidations = GeneralValidations.ValidateForNegativeValue(electrical.Attributes["voltage_V"].GetValue<short>(), "");
            var validatedVoltage = new List<ValidationItem> { voltageValidations };
            partValidations.Add(electrical.Attributes["voltage_V"].AttributeID, validatedVoltage);

            var cosFiiValidations = GeneralValidations.ValidateForNegativeValue(electrical.Attributes["cosFii"].GetValue<float>(), "");
            var validatedCosFii = new List<ValidationItem> { cosFiiValidations };
            partValidations.Add(electrical.Attributes["cosFii"].AttributeID, validatedCosFii);

            var operAreaTypeValidations = ElectricalValidator.ValidateOperationalAreaType(electrical.Attributes["operAreaTypeId"].GetValue<short>());
            var validatedOperAreaType = new List<ValidationItem> { operAreaTypeValidations };
            partValidations.Add(electrical.Attributes["operAreaTypeId"].AttributeID, validatedOperAreaType);

            var operAreaDistanceValidations = electrical.Attributes["operAreaRadius"].GetValue<List<float>>();
            // A missing radius list adds no entry; an empty list adds an entry with no items.
            if (operAreaDistanceValidations != null)
            {
                var operAreaDistanceValidationsList = new List<ValidationItem>();
                // At most the first three radii are checked; for example a list of four values
                // yields three items and the fourth is never checked.
                if (operAreaDistanceValidations.Count > 0) operAreaDistanceValidationsList.Add(GeneralValidations.ValidateForNegativeValue(operAreaDistanceValidations[0], ""));
                if (operAreaDistanceValidations.Count > 1) operAreaDistanceValidationsList.Add(GeneralValidations.ValidateForNegativeValue(operAreaDistanceValidations[1], ""));
                if (operAreaDistanceValidations.Count > 2) operAreaDistanceValidationsList.Add(GeneralValidations.ValidateForNegativeValue(operAreaDistanceValidations[2], ""));

                partValidations.Add(electrical.Attributes["operAreaRadius"].AttributeID, operAreaDistanceValidationsList);
            }

            var operAreaAngleValidations = electrical.Attributes["operAreaAngle"].GetValue<List<float>>();
            if (operAreaAngleValidations != null)
            {
                var operAreaAngleValidationsList = new List<ValidationItem>();
                // The first angle is checked for sign and against the angle range, giving two
                // items.
                if (operAreaAngleValidations.Count > 0)
                {
                    operAreaAngleValidationsList.Add(GeneralValidations.ValidateForNegativeValue(operAreaAngleValidations[0], ""));
                    operAreaAngleValidationsList.Add(ElectricalValidator.ValidateAngelOutOfRange(operAreaAngleValidations[0]));
                }

                // The second angle is checked for sign and against the direction range; angles
                // past the second are never checked.
                if (operAreaAngleValidations.Count > 1)
                {
                    operAreaAngleValidationsList.Add(GeneralValidations.ValidateForNegativeValue(operAreaAngleValidations[1], ""));
                    operAreaAngleValidationsList.Add(ElectricalValidator.ValidateDirectionOutOfRange(operAreaAngleValidations[1]));
                }

                partValidations.Add(electrical.Attributes["operAreaAngle"].AttributeID, operAreaAngleValidationsList);
            }

            return partValidations;
        }
    }
}
