/*
 * Checks tables of flow and pressure points row by row. Problems are reported as ValidationItems
 * whose RowErrorMessageDictionary maps a row's position in the input list to an ErrorMessage.
 * Plain point rows get zero and negative checks, plus an optional per-row test that static
 * pressure exceeds dynamic pressure, worked out from either a flow and the outlet size or a
 * velocity. Rows that carry a FanSpeed also get checks on complete value pairs per speed, on the
 * number of distinct speeds and on repeated flows within a speed. The value -999 marks an empty
 * cell, and skipped empty rows still consume an index.
 */
using RenroTo.Models.OverridedMagiQpd;
using MCDatabaseValidator.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using static MCDatabaseValidator.ValidatorEnums;

namespace MCDatabaseValidator.Validators
{
    public static class QvDpPointsValidator
    {
        /// <summary>
        /// Adds the zero and negative items once, and only when they hold row errors. The zero and
        /// negative items are keyed by row index.
        /// </summary>
        public static List<ValidationItem> ValidateQvDpPoints(List<QvDpPoints> qvdpPointsGenerals, AirDeviceDimData airDeviceDimData, bool isOutdoorOrExtractATD, bool isUsingFlow, bool isStaticPressureDrop)
        {
            // Static pressure items are appended inside the loop, so they come ahead of the zero
            // and negative items in the returned list.
            List<ValidationItem> validationMessages = new List<ValidationItem>();

            // Both collectors start with an empty dictionary so the loop can add entries without a
            // null check; a row gets at most one entry in each, and Qv is checked before Dp, so
            // the first value that fails decides the message.
            ValidationItem qvzeroItem = new ValidationItem(ValidationTarget.Zero, "QvDpPoints") { RowErrorMessageDictionary = new Dictionary<int, ErrorMessage>() };
            ValidationItem qvnegativeItem = new ValidationItem(ValidationTarget.Zero, "QvDpPoints") { RowErrorMessageDictionary = new Dictionary<int, ErrorMessage>() };

            // Errors are keyed by the row index.
            int rowIndex = 0;

            // ForEach is called directly on the list, so a null list throws; an empty list returns
            // an empty result.
            qvdpPointsGenerals.ForEach(x =>
            {
                var item = GeneralValidations.ValidateForZero(x.Qv, "QvDpPoints");
                if (item.SimpleErrorMessage != ErrorMessage.NoErrors && !qvzeroItem.RowErrorMessageDictionary.ContainsKey(rowIndex))
                {
                    qvzeroItem.RowErrorMessageDictionary.Add(rowIndex, item.SimpleErrorMessage);
                }

                item = GeneralValidations.ValidateForNegativeValue(x.Qv, "QvDpPoints");
                if (item.SimpleErrorMessage != ErrorMessage.NoErrors && !qvnegativeItem.RowErrorMessageDictionary.ContainsKey(rowIndex))
                {
                    qvnegativeItem.RowErrorMessageDictionary.Add(rowIndex, item.SimpleErrorMessage);
                }

                item = GeneralValidations.ValidateForZero(x.Dp, "QvDpPoints");
                if (item.SimpleErrorMessage != ErrorMessage.NoErrors && !qvzeroItem.RowErrorMessageDictionary.ContainsKey(rowIndex))
                {
                    qvzeroItem.RowErrorMessageDictionary.Add(rowIndex, item.SimpleErrorMessage);
                }

                item = GeneralValidations.ValidateForNegativeValue(x.Dp, "QvDpPoints");
                if (item.SimpleErrorMessage != ErrorMessage.NoErrors && !qvnegativeItem.RowErrorMessageDictionary.ContainsKey(rowIndex))
                {
                    qvnegativeItem.RowErrorMessageDictionary.Add(rowIndex, item.SimpleErrorMessage);
                }

                // The index is advanced before the static pressure check, which does not use it;
                // those items carry no row key, only a SimpleErrorMessage, with one item per
                // failing row.
                rowIndex++;

                // The static pressure check runs only when both flags are set; isUsingFlow then
                // chooses whether Qv is turned into a velocity through the outlet area or used as
                // a velocity directly.
                if(isOutdoorOrExtractATD && isStaticPressureDrop)
                {
                    if (isUsingFlow)
                    {
                        var validationItem = ValidateStaticPressureFlow(x, airDeviceDimData);
                        // Passing rows return NoErrors and are dropped, so only failures are
                        // added.
                        if (validationItem.SimpleErrorMessage != ErrorMessage.NoErrors)
                            validationMessages.Add(validationItem);
                    }
                    else
                    {
                        var validationItem = ValidateStaticPressureVelocity(x);
                        if (validationItem.SimpleErrorMessage != ErrorMessage.NoErrors)
                            validationMessages.Add(validationItem);
                    }
                }

            }
            );

            if (qvzeroItem.RowErrorMessageDictionary.Count > 0)
                validationMessages.Add(qvzeroItem);

            if (qvnegativeItem.RowErrorMessageDictionary.Count > 0)
                validationMessages.Add(qvnegativeItem);

            return validationMessages;
        }

        /// <summary>
        /// Collects zero and negative row errors the same way as the plain-point check, then adds
        /// the fan checks; the output order is zero, negative, minimum pairs, fan speed count, then
        /// one equal-flow item per distinct fan speed.
        /// </summary>
        public static List<ValidationItem> ValidateQvDpPointsFan(List<QvDpPointsGeneral> qvdpPointsGenerals, AirDeviceDimData airDeviceDimData)
        {
            List<ValidationItem> validationMessages = new List<ValidationItem>();

            ValidationItem qvzeroItem = new ValidationItem(ValidationTarget.Zero, "QvDpPoints") { RowErrorMessageDictionary = new Dictionary<int, ErrorMessage>() };
            ValidationItem qvnegativeItem = new ValidationItem(ValidationTarget.Negative, "QvDpPoints") { RowErrorMessageDictionary = new Dictionary<int, ErrorMessage>() };

            int index = 0;

            qvdpPointsGenerals.ForEach(x =>
            {
                // If a row has both Qv and Dp at zero, only the Qv result is kept, because the
                // ContainsKey test blocks the second add.
                var item = GeneralValidations.ValidateForZero(x.Qv, "QvDpPoints");
                if (item.SimpleErrorMessage != ErrorMessage.NoErrors && !qvzeroItem.RowErrorMessageDictionary.ContainsKey(index))
                {
                    qvzeroItem.RowErrorMessageDictionary.Add(index, item.SimpleErrorMessage);
                }

                item = GeneralValidations.ValidateForNegativeValue(x.Qv, "QvDpPoints");
                if (item.SimpleErrorMessage != ErrorMessage.NoErrors && !qvnegativeItem.RowErrorMessageDictionary.ContainsKey(index))
                {
                    qvnegativeItem.RowErrorMessageDictionary.Add(index, item.SimpleErrorMessage);
                }

                item = GeneralValidations.ValidateForZero(x.Dp, "QvDpPoints");
                if (item.SimpleErrorMessage != ErrorMessage.NoErrors && !qvzeroItem.RowErrorMessageDictionary.ContainsKey(index))
                {
                    qvzeroItem.RowErrorMessageDictionary.Add(index, item.SimpleErrorMessage);
                }

                item = GeneralValidations.ValidateForNegativeValue(x.Dp, "QvDpPoints");
                if (item.SimpleErrorMessage != ErrorMessage.NoErrors && !qvnegativeItem.RowErrorMessageDictionary.ContainsKey(index))
                {
                    qvnegativeItem.RowErrorMessageDictionary.Add(index, item.SimpleErrorMessage);
                }

                index++;
            }
            );

            // Only items with at least one row error are returned.
            if (qvzeroItem.RowErrorMessageDictionary.Count > 0)
                validationMessages.Add(qvzeroItem);

            if (qvnegativeItem.RowErrorMessageDictionary.Count > 0)
                validationMessages.Add(qvnegativeItem);

            // airDeviceDimData may be null; the null-conditional then passes a null fnc, which the
            // pair check treats as requiring three pairs.
            var item2 = ValidateFanForMinimumValuePairs(qvdpPointsGenerals, airDeviceDimData?.Fnc);
            // The item is added only when it holds at least one row error, and the Contains test
            // keeps it from being listed twice.
            if (item2.RowErrorMessageDictionary != null & item2.RowErrorMessageDictionary != null && item2.RowErrorMessageDictionary.Count > 0 && !validationMessages.Contains(item2))
            {
                validationMessages.Add(item2);
            }

            var item3 = ValidateForAtLeastTwoFanSpeeds(qvdpPointsGenerals);
            if (item3.RowErrorMessageDictionary != null & item3.RowErrorMessageDictionary != null && item3.RowErrorMessageDictionary.Count > 0 && !validationMessages.Contains(item3))
            {
                validationMessages.Add(item3);
            }

            // Unlike the other checks, an equal-flow item is added for every distinct fan speed,
            // including -999 when some row has that speed, even when its dictionary is empty.
            foreach (var currentFanSpeed in qvdpPointsGenerals.Select(q => q.FanSpeed).Distinct())
            {
                validationMessages.Add(ValidateFanForEqualFlow(qvdpPointsGenerals, currentFanSpeed));
            }
            return validationMessages;
        }

        /// <summary>
        /// Treats Qv as an air velocity and compares Dp with the dynamic pressure 0.6·v²; for
        /// example Qv 5 gives 15, so Dp 10 is flagged, while Dp 15 passes because the test is
        /// strict.
        /// </summary>
        public static ValidationItem ValidateStaticPressureVelocity(QvDpPoints qvdpDpPoints)
        {

            ErrorMessage error = ErrorMessage.NoErrors;

            double dp = qvdpDpPoints.Dp;
            double qv = qvdpDpPoints.Qv;
            double v = 0.6f * Math.Pow(qv, 2);
            if (dp < v)
            {
                error = ErrorMessage.StaticPressureMustBeLargerThanDynamic;
            }

            return new ValidationItem(ValidationTarget.StaticPressure, "")
            {
                SimpleErrorMessage = error
            };
        }

        /// <summary>
        /// Turns the flow into a velocity by dividing it by the outlet area built from d1 and d2,
        /// then applies the same 0.6·v² rule as the velocity check.
        /// </summary>
        public static ValidationItem ValidateStaticPressureFlow(QvDpPoints qvdpPoints, AirDeviceDimData airDeviceDimData)
        {
            ErrorMessage error = ErrorMessage.NoErrors;

            double d2 = 0;
            double d1 = 0;
            double X = 0;
            if (airDeviceDimData != null)
            {
                d1 = airDeviceDimData.d1;
                d2 = airDeviceDimData.d2;
            }

            // With only d1 set, the outlet is a circle of diameter d1/1000: d1 = 200 gives π·0.1²
            // ≈ 0.0314.
            if (d1 > 0 && d2 == 0)
            {
                X = Math.PI * (Math.Pow((d1 / 2 / 1000), 2));
            }
            // With both set, the outlet is a rectangle: d1 = 200 and d2 = 100 give 0.2·0.1 = 0.02.
            // A negative d2 matches neither branch and leaves X at 0.
            if (d1 > 0 && d2 > 0)
            {
                X = (d1 / 1000) * (d2 / 1000);
            }

            // Qv is divided by 1000 before the area division, so 100 over 0.02 m² gives v = 5 and
            // a dynamic pressure of 15. If X stays 0 because d1 ≤ 0 or the data is null, the
            // division gives infinity or NaN, and the check then does not flag the row.
            double v = (qvdpPoints.Qv / 1000) / X;

            double DpD = 0.6f * Math.Pow(v, 2);

            if (X > 0 && qvdpPoints.Dp < DpD)
            {
                error = ErrorMessage.StaticPressureMustBeLargerThanDynamic;
            }

            return new ValidationItem(ValidationTarget.StaticPressure, "")
            {
                SimpleErrorMessage = error
            };
        }

        /// <summary>
        /// Marks each row of the given fan speed whose Qv also appears in another row of that
        /// speed, so both rows of a repeated pair get TwoEqualFlowValuesAreNotAllowed; for speed 50
        /// with flows 100, 200 and 100 in rows 0 to 2, rows 0 and 2 are flagged.
        /// </summary>
        public static ValidationItem ValidateFanForEqualFlow(List<QvDpPointsGeneral> qvdpPointsGeneral, float currentFanSpeed)
        {
            Dictionary<int, ErrorMessage> noHigherFanSpeedErrors = new Dictionary<int, ErrorMessage>();
           
            int index = 0;
            foreach (var q in qvdpPointsGeneral)
            {
                // The current QvDpPointsGeneral has the current FanSpeed
                if(q.FanSpeed == currentFanSpeed)
                {
                    // Check if the other elements in QvDpPointsGeneral are ok compared whit current QvDpPointsGeneral
                    if (q.Qv == -999f && q.Dp == -999f) { index++; continue; } // Skip if both columns are nothing so validation wont give any errors
                    // Only rows with both Qv and Dp at -999 are skipped; a row with Qv at -999 and
                    // a Dp value set still compares -999 against the other rows of its speed.
                    float qv = q.Qv;

                    foreach (var qe in qvdpPointsGeneral)
                    {
                        // qe must be a different row from q with the same FanSpeed
                        if (!qe.Equals(q) && qe.FanSpeed == currentFanSpeed)
                        {
                            // Float Equals compares exact values, so 100 and 100.0001 count as
                            // different flows.
                            if (qe.Qv.Equals(qv) && !noHigherFanSpeedErrors.ContainsKey(index))
                            {
                                noHigherFanSpeedErrors.Add(index, ErrorMessage.TwoEqualFlowValuesAreNotAllowed);
                            }
                        }
                    }
                }
                // The skipped rows above advance the index before continue, so keys stay positions
                // in the full list.
                index++;
            }

            return new ValidationItem(ValidationTarget.EqualFlow, "")
            {
                
                RowErrorMessageDictionary = noHigherFanSpeedErrors
            };
        }

        /// <summary>
        /// For each non-empty row, counts the rows sharing its FanSpeed that have both Qv and Dp
        /// set, the row itself included, and flags the row when the count is below the requirement;
        /// speed 60 in two complete rows gives pairCount 2, so both rows get
        /// AtLeastThreeValuePairsNeeded, and neither is flagged when fnc is 42.
        /// </summary>
        public static ValidationItem ValidateFanForMinimumValuePairs(List<QvDpPointsGeneral> qvdpPointsGenerals, short? fnc = short.MinValue)
        {
            Dictionary<int, ErrorMessage> noErrors = new Dictionary<int, ErrorMessage>();
            // Fully empty rows still advance the index, so keys are positions in the full list.
            int index = 0;
            foreach (var q in qvdpPointsGenerals)
            {
                if (q.FanSpeed == -999f && q.Qv == -999f && q.Dp == -999f)
                {
                     // Skip if all columns are nothing so validation wont give any errors
                    index++;
                    continue;
                }

                // A row whose FanSpeed is -999 but whose other cells are filled is still compared,
                // and it is counted together with the other rows whose FanSpeed is -999.
                float nextFanSpeed = q.FanSpeed;
                int pairCount = 0;

                foreach (var item in qvdpPointsGenerals)
                {
                    if (item.FanSpeed == -999f && item.Qv == -999f && item.Dp == -999f)
                    {
                        continue;
                    }

                    bool FlowSpeedFoundInRow = false;
                    bool DpFoundInRow = false;
                    // A row counts as a pair only when both Qv and Dp differ from -999; a row with
                    // just one of them adds nothing.
                    if (item.FanSpeed == nextFanSpeed)
                    {
                        if (item.Qv != -999f)
                        {
                            FlowSpeedFoundInRow = true;
                        }
                        if (item.Dp != -999f)
                        {
                            DpFoundInRow = true;
                        }

                        if (FlowSpeedFoundInRow && DpFoundInRow)
                        {
                            pairCount++;
                        }
                    }
                }

                // The requirement is recomputed for each row but depends only on fnc; a null fnc
                // reads as 0 through GetValueOrDefault, so it gets the three-pair rule, as does
                // the short.MinValue default.
                int validationAmount = 3;

                if (fnc.GetValueOrDefault() == 42)
                    validationAmount = 2;

                if (pairCount < validationAmount)
                {
                    if (validationAmount == 2)
                        noErrors.Add(index, ErrorMessage.AtLeastTwoValuePairsNeeded);
                    else if (validationAmount == 3)
                        noErrors.Add(index, ErrorMessage.AtLeastThreeValuePairsNeeded);
                }

                index++;
            }
            return new ValidationItem(ValidationTarget.MinimumValuePairs, "QvDpPoints")
            {
                RowErrorMessageDictionary = noErrors
            };
        }
        
        /// <summary>
        /// Flags every non-empty row when fewer than two distinct fan speeds have a fully filled
        /// row, so the result either holds every non-empty row or is empty.
        /// </summary>
        public static ValidationItem ValidateForAtLeastTwoFanSpeeds(List<QvDpPointsGeneral> qvdpPointsGenerals)
        {
            Dictionary<int, ErrorMessage> errorMessages = new Dictionary<int, ErrorMessage>();

            int index = 0;

            // Only rows with FanSpeed, Qv and Dp all set count toward the distinct speeds:
            // complete rows at 50, 50 and 50 give a count of 1, so every non-empty row is flagged,
            // and a partial row at speed 70 does not raise the count.
            List<float> cleanRowsWithData = qvdpPointsGenerals.Where(q => q.FanSpeed != -999f && q.Qv != -999f && q.Dp != -999f).Select(q => q.FanSpeed).Distinct().ToList();


            // Fully empty rows get no entry but still advance the index, so keys match positions
            // in the input list.
            foreach (var q in qvdpPointsGenerals)
            {
                // Skip if all columns are nothing so validation wont give any errors
                if (q.FanSpeed == -999f && q.Qv == -999f && q.Dp == -999f) { index++; continue; }
                // Check that there are atleast two fan speeds
                if (cleanRowsWithData.Count < 2) { errorMessages.Add(index, ErrorMessage.AtLeastTwoFanSpeedsNeeded); }

                index++;
            }
            

        

            return new ValidationItem(ValidationTarget.MinimumFanSpeedValues, "QvDpPoints")
            {
                RowErrorMessageDictionary = errorMessages
            };
        }
    }
}
