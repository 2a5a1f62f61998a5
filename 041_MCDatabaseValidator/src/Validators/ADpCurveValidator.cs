/*
 * Checks pressure-drop (Dp) against flow (Qv) curve rows. ValidateADpCurves first runs three
 * checks over the whole list, then walks the rows once and files each failing row into one of five
 * dictionaries keyed by its position in the list, one dictionary per check. Each dictionary
 * becomes its own ValidationItem, so one row can be reported several times. The static pressure
 * check compares Dp with a dynamic pressure of 0.6·v². It gets the velocity from Qv and the
 * device's cross-section when isFlow is set, or takes Qv as the velocity otherwise.
 */
using System;
using System.Collections.Generic;
using RenroTo.Models.OverridedMagiQpd;
using MCDatabaseValidator.Models;

namespace MCDatabaseValidator.Validators
{
    /// <summary>
    /// Validation of the pressure drop (Dp) against flow (Qv) curves.
    /// </summary>
    public static partial class ADpCurveValidator
    {
        /// <summary>
        /// Returns the three list-level items first, then the static pressure, Qv zero, Qv
        /// negative, Dp zero and Dp negative items, in that order.
        /// </summary>
        public static List<ValidationItem> ValidateADpCurves(List<ADpCurves> adpCurves, AirDeviceDimData airDeviceDimData, bool isOutdoorOrExtractATD, float exponent, bool isPressureCurvesAscending, bool isFlow, bool isStaticPressureDrop)
        {
            List<ValidationItem> validationItems = new List<ValidationItem>()
            {
                ValidateAscDescAdjustmentAndFlow(adpCurves, exponent, isPressureCurvesAscending),
                ValidateForEqualAdjustment(adpCurves),
                ValidateForMinimumValuePairs(adpCurves)
            };

            // Each check keeps its own dictionary keyed by the row position in the list.
            Dictionary<int, ValidatorEnums.ErrorMessage> staticPressureErrors = new Dictionary<int, ValidatorEnums.ErrorMessage>();
            Dictionary<int, ValidatorEnums.ErrorMessage> qvzeroErrorMessages = new Dictionary<int, ValidatorEnums.ErrorMessage>();
            Dictionary<int, ValidatorEnums.ErrorMessage> dpzeroErrorMessages = new Dictionary<int, ValidatorEnums.ErrorMessage>();
            Dictionary<int, ValidatorEnums.ErrorMessage> qvnegativeErrorMessages = new Dictionary<int, ValidatorEnums.ErrorMessage>();
            Dictionary<int, ValidatorEnums.ErrorMessage> dpnegativeErrorMessages = new Dictionary<int, ValidatorEnums.ErrorMessage>();

            // ForEach visits rows in list order, so this counter matches each row's list index.
            int rowindex = 0;

            adpCurves.ForEach(x =>
            {
                ValidatorEnums.ErrorMessage error;

                // The static pressure check runs only when both flags are set; otherwise its
                // dictionary stays empty but is still returned.
                if (isStaticPressureDrop && isOutdoorOrExtractATD)
                {
                    error = isFlow
                        ? ValidateStaticPressureFlow(x, airDeviceDimData).SimpleErrorMessage
                        : ValidateStaticPressureVelocity(x).SimpleErrorMessage;

                    if (error != ValidatorEnums.ErrorMessage.NoErrors)
                    {
                        staticPressureErrors.Add(rowindex, error);
                    }
                }

                // The zero and negative checks run on every row independently, so a row can land
                // in more than one dictionary.
                error = GeneralValidations.ValidateForZero(x.Qv, "").SimpleErrorMessage;
                if (error != ValidatorEnums.ErrorMessage.NoErrors)
                {
                    qvzeroErrorMessages.Add(rowindex, error);
                }

                error = GeneralValidations.ValidateForZero(x.Dp, "").SimpleErrorMessage;
                if (error != ValidatorEnums.ErrorMessage.NoErrors)
                {
                    dpzeroErrorMessages.Add(rowindex, error);
                }

                error = GeneralValidations.ValidateForNegativeValue(x.Qv, "").SimpleErrorMessage;
                if (error != ValidatorEnums.ErrorMessage.NoErrors)
                {
                    qvnegativeErrorMessages.Add(rowindex, error);
                }

                error = GeneralValidations.ValidateForNegativeValue(x.Dp, "").SimpleErrorMessage;
                if (error != ValidatorEnums.ErrorMessage.NoErrors)
                {
                    dpnegativeErrorMessages.Add(rowindex, error);
                }

                rowindex++;
            });

            // Items are added even when their dictionaries are empty, so the returned count does
            // not depend on the data.
            validationItems.Add(new ValidationItem(ValidatorEnums.ValidationTarget.StaticPressure, "aDpCurves") { RowErrorMessageDictionary = staticPressureErrors });
            validationItems.Add(new ValidationItem(ValidatorEnums.ValidationTarget.Qv, "aDpCurves") { RowErrorMessageDictionary = qvzeroErrorMessages });
            validationItems.Add(new ValidationItem(ValidatorEnums.ValidationTarget.Qv, "aDpCurves") { RowErrorMessageDictionary = qvnegativeErrorMessages });
            validationItems.Add(new ValidationItem(ValidatorEnums.ValidationTarget.Dp, "aDpCurves") { RowErrorMessageDictionary = dpzeroErrorMessages });
            validationItems.Add(new ValidationItem(ValidatorEnums.ValidationTarget.Dp, "aDpCurves") { RowErrorMessageDictionary = dpnegativeErrorMessages });

            return validationItems;
        }

        /// <summary>
        /// Checks that the curve coefficients run in ascending or descending order.
        /// </summary>
        public static ValidationItem ValidateAscDescAdjustmentAndFlow(List<ADpCurves> orderedADpCurves, float exponent, bool isPressureCurvesAscending)
        {
            ValidatorEnums.ErrorMessage error = ValidatorEnums.ErrorMessage.NoErrors;
            int count = 0;
            double previousCoefficient = 0d;

            foreach (ADpCurves curve in orderedADpCurves)
            {
                if (count == 0)
                {
                    // The coefficient is Dp/100000 divided by (Qv·3.6)^exponent. For example, with
                    // exponent 2, Qv 10 and Dp 100, it is 0.001/1296 ≈ 7.72e-7.
                    previousCoefficient = curve.Dp / 100000f / Math.Pow(curve.Qv * 3.6f, exponent);
                    count++;
                }
                else
                {
                    double coefficient = curve.Dp / 100000f / Math.Pow(curve.Qv * 3.6f, exponent);
                    // Both pressures are evaluated at this row's flow, so the previous curve and
                    // this curve are compared at the same point. For example, with the coefficient
                    // above and Qv 20, (72)² = 5184, which gives a previous pressure of 0.004. If
                    // this row's Dp is 300, its pressure is 0.003.
                    double previousPressure = previousCoefficient * Math.Pow(curve.Qv * 3.6f, exponent);
                    double pressure = coefficient * Math.Pow(curve.Qv * 3.6f, exponent);

                    // When isPressureCurvesAscending is false, the previous curve may not give the
                    // higher pressure. When it is true, the previous curve may not give the lower
                    // pressure. Equal pressures pass either way, and the first failure stops the
                    // scan.
                    if (previousPressure > pressure && !isPressureCurvesAscending)
                    {
                        error = ValidatorEnums.ErrorMessage.AdjustmentValuesMustBeInAscendingOrDescendingOrder;
                        break;
                    }

                    if (previousPressure < pressure && isPressureCurvesAscending)
                    {
                        error = ValidatorEnums.ErrorMessage.AdjustmentValuesMustBeInAscendingOrDescendingOrder;
                        break;
                    }

                    // Only the immediately preceding row is compared, so the order is checked
                    // pairwise along the list.
                    previousCoefficient = coefficient;
                    count++;
                }
            }

            return new ValidationItem(ValidatorEnums.ValidationTarget.AscDescAdjustmentFlow, "aDpCurves") { SimpleErrorMessage = error };
        }

        public static ValidationItem ValidateStaticPressureVelocity(ADpCurves adpCurves)
        {
            ValidatorEnums.ErrorMessage error = ValidatorEnums.ErrorMessage.NoErrors;
            double staticPressure = adpCurves.Dp;
            double velocity = adpCurves.Qv;
            // Here Qv is used directly as a velocity. For example, Qv 5 gives a dynamic pressure
            // of 15, so a Dp of 10 fails.
            double dynamicPressure = 0.6f * Math.Pow(velocity, 2d);

            if (staticPressure < dynamicPressure)
            {
                error = ValidatorEnums.ErrorMessage.StaticPressureMustBeLargerThanDynamic;
            }

            return new ValidationItem(ValidatorEnums.ValidationTarget.StaticPressure, "aDpCurves") { SimpleErrorMessage = error };
        }

        public static ValidationItem ValidateStaticPressureFlow(ADpCurves adpCurves, AirDeviceDimData airDeviceDimData)
        {
            ValidatorEnums.ErrorMessage error = ValidatorEnums.ErrorMessage.NoErrors;
            double secondDimension = 0d;
            double firstDimension = 0d;
            double area = 0d;

            // With no dimension data both dimensions stay 0 and no area is set.
            if (!(airDeviceDimData is null))
            {
                firstDimension = airDeviceDimData.d1;
                secondDimension = airDeviceDimData.d2;
            }

            // A zero second dimension means a round cross-section. d1 is a diameter divided by
            // 1000, so d1 200 gives π·0.1² ≈ 0.0314.
            if (firstDimension > 0d && secondDimension == 0d)
            {
                area = Math.PI * Math.Pow(firstDimension / 2d / 1000d, 2d);
            }

            // Two positive dimensions give a rectangle, each side divided by 1000 before
            // multiplying.
            if (firstDimension > 0d && secondDimension > 0d)
            {
                area = firstDimension / 1000d * (secondDimension / 1000d);
            }

            // For example, Qv 100 with area 0.0314 gives a velocity of about 3.18 and a dynamic
            // pressure of about 6.08, so the row needs Dp ≥ 6.08.
            double velocity = adpCurves.Qv / 1000d / area;
            double dynamicPressure = 0.6f * Math.Pow(velocity, 2d);

            if (adpCurves.Dp < dynamicPressure)
            {
                error = ValidatorEnums.ErrorMessage.StaticPressureMustBeLargerThanDynamic;
            }

            return new ValidationItem(ValidatorEnums.ValidationTarget.StaticPressure, "aDpCurves") { SimpleErrorMessage = error };
        }
    }
}
