/*
 * Checks the rows of a sheet of sound points for one model, where each row holds a fan speed, Qv,
 * Dp and eight Lw octave-band levels from 63 to 8000. Two entry points, one for dampers and one
 * for fans, run a fixed sequence of the public checks and collect one ValidationItem from each. A
 * ValidationItem carries either row-keyed messages, messages keyed by a float value, or
 * sheet-level messages. The value -999 marks an empty cell, and most row checks skip rows that
 * IsEmpty reports as blank. The class is static and keeps no state between calls.
 */
using RenroTo.Models.OverridedMagiQpd;
using MCDatabaseValidator.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

namespace MCDatabaseValidator.Validators;

/// <summary>
///     Validates QvDpLwPoint value sheet.
/// </summary>
public static class QvDpLwPointsValidator
{
    /// <summary>
    ///     Validates QvDpLwPoints SO sheet.
    /// </summary>
    /// <param name="qvdpLwPointsGenerals">QvDpLwPointsGeneral list</param>
    /// <param name="koctGenerals">KoctGeneral list</param>
    /// <param name="airDeviceDimData">AirDeviceDimData list</param>
    /// <param name="isConstantQvDamper">Checks whether model constant air flow damper or not</param>
    /// <param name="adpCurves">ADpCurves list</param>
    /// <returns>Validated SO sheet list</returns>
    public static List<ValidationItem> ValidateQvDpLwPoints(List<QvDpLwPointsGeneral> qvdpLwPointsGenerals, List<KoctGeneral> koctGenerals, AirDeviceDimData airDeviceDimData, bool isConstantQvDamper, List<ADpCurves> adpCurves)
    {
        // Results are appended in call order, so the list holds one ValidationItem per check that
        // ran, including checks that found nothing.
        List<ValidationItem> perModelErrorsSO = new ();
        // A variable-flow damper is checked per fan speed on Qv. A constant-flow damper is checked
        // per Qv on Dp and against the qvmin and qvmax limits.
        if (!isConstantQvDamper)
        {
            perModelErrorsSO.Add(item: ValidateForEqualFlow(qvdpLwPointsGenerals));
            perModelErrorsSO.Add(item: ValidateForIncreasingLw(qvdpLwPointsGenerals, ValidatorEnums.ValidationTarget.IncreasingLwFlow));
        }
        else
        {
            perModelErrorsSO.Add(item: ValidateMinMaxAirFlow(qvdpLwPointsGenerals, airDeviceDimData));
            perModelErrorsSO.Add(item: ValidateForAtLeastTwoPressurePoints(qvdpLwPointsGenerals));
            perModelErrorsSO.Add(item: ValidateEqualPressureValues(qvdpLwPointsGenerals));
            perModelErrorsSO.Add(item: ValidateForIncreasingLw(qvdpLwPointsGenerals, ValidatorEnums.ValidationTarget.IncreasingLwPressure));
        }

        // These two checks run for both damper kinds.
        perModelErrorsSO.Add(item: ValidateForMinimumValuePairs(qvdpLwPointsGenerals));

        perModelErrorsSO.Add(item: ValidateForSoundLevelOutOfRange(qvdpLwPointsGenerals));

        // A null curve list skips the minimum and maximum pressure check entirely, so no item for
        // that target is added.
        if (adpCurves != null)
        {
            perModelErrorsSO.Add(item: ValidateForSoundDataMissingForMaxMinPressure(qvdpLwPointsGenerals, adpCurves));
        }

        // A single dictionary gathers three kinds of messages: zero sound level, zero Qv and
        // negative Qv.
        Dictionary<int, ValidatorEnums.ErrorMessage> zeroErrorMessages = new ();
        // The index only advances when a message is added, so the keys run 0, 1, 2 in the order
        // the messages are found rather than by row. A single row can add up to three entries.
        // Dictionary.Add never meets an existing key because the counter only grows.
        int index = 0;
        qvdpLwPointsGenerals.ForEach(action: x =>
        {
            // CalculateCommonSoundLevel returns 0 when no band is above zero, so a row whose bands
            // are all blank or zero is reported here. Empty rows are not skipped in this loop.
            ValidatorEnums.ErrorMessage errorMessage = GeneralValidations.ValidateForZero((float)x.CalculateCommonSoundLevel()).SimpleErrorMessage;
            if (errorMessage != ValidatorEnums.ErrorMessage.NoErrors)
            {
                zeroErrorMessages.Add(key: index, value: errorMessage);
                index++;
            }

            errorMessage = GeneralValidations.ValidateForZero(x.QvAsFloat).SimpleErrorMessage;
            if (errorMessage != ValidatorEnums.ErrorMessage.NoErrors)
            {
                zeroErrorMessages.Add(key: index, value: errorMessage);
                index++;
            }

            errorMessage = GeneralValidations.ValidateForNegativeValue(x.QvAsFloat).SimpleErrorMessage;
            if (errorMessage != ValidatorEnums.ErrorMessage.NoErrors)
            {
                zeroErrorMessages.Add(key: index, value: errorMessage);
                index++;
            }
        });

        // All three kinds of message are reported under the Zero target, in one item.
        perModelErrorsSO.Add(item: new ValidationItem(ValidatorEnums.ValidationTarget.Zero, "QvDpLwPoints")
        {
            RowErrorMessageDictionary = zeroErrorMessages
        });

        return perModelErrorsSO;
    }

    /// <summary>
    ///     Validates QvDpLwPoint fan value sheet
    /// </summary>
    /// <param name="qvdpLwPointsGenerals">QvDpLwPointsGeneral list</param>
    /// <param name="airDeviceDimData">AirDeviceDimData list</param>
    /// <param name="qvdpPointsGenerals">QvDpPointsGeneral list</param>
    /// <returns>Validated QvDpLwPoint list</returns>
    public static List<ValidationItem> ValidateQvDpLwPointsFan(List<QvDpLwPointsGeneral> qvdpLwPointsGenerals, AirDeviceDimData airDeviceDimData, List<QvDpPointsGeneral> qvdpPointsGenerals)
    {
        // The fan sheet has no damper branch. It always runs the same checks, in the order they
        // are added below.
        List<ValidationItem> perModelErrorsSO = new ();
        ValidationItem qvzeroItem = new (validationTarget: ValidatorEnums.ValidationTarget.Zero, attributeName: "QvDpLwPoints")
        {
            RowErrorMessageDictionary = new Dictionary<int, ValidatorEnums.ErrorMessage>()
        };

        // Unlike the damper loop, this index advances for every row, empty rows included, so each
        // key is the row's position in the list.
        int index = 0;
        qvdpLwPointsGenerals.ForEach(action: x =>
        {
            ValidationItem zero = GeneralValidations.ValidateForZero(x.QvAsFloat, attributeName: "QvDpLwPoints");
            if (zero.SimpleErrorMessage != ValidatorEnums.ErrorMessage.NoErrors)
            {
                qvzeroItem.RowErrorMessageDictionary.Add(key: index, value: zero.SimpleErrorMessage);
            }

            index++;
        });

        perModelErrorsSO.Add(item: qvzeroItem);

        Dictionary<int, ValidatorEnums.ErrorMessage> negativeErrorMessages = new ();
        index = 0;
        qvdpLwPointsGenerals.ForEach(action: x =>
        {
            // Fan speed may be zero but not below zero. Only the negative-value check is applied
            // to it.
            ValidatorEnums.ErrorMessage errorMessage = GeneralValidations.ValidateForNegativeValue(x.FanSpeedAsFloat).SimpleErrorMessage;
            if (errorMessage != ValidatorEnums.ErrorMessage.NoErrors)
            {
                negativeErrorMessages.Add(key: index, value: errorMessage);
            }

            index++;
        });

        // Negative fan speeds are reported as a separate item, also under the Zero target.
        perModelErrorsSO.Add(item: new ValidationItem(ValidatorEnums.ValidationTarget.Zero, "QvDpLwPoints")
        {
            RowErrorMessageDictionary = negativeErrorMessages
        });

        perModelErrorsSO.Add(item: ValidateForEqualFlow(qvdpLwPointsGenerals));

        perModelErrorsSO.Add(item: ValidateForMinimumValuePairs(qvdpLwPointsGenerals));

        // Here the sound rows are compared with the fan's Qv/Dp points, which is why this method
        // takes the extra qvdpPointsGenerals list.
        perModelErrorsSO.Add(item: ValidateForSoundDataInEveryFanSpeed(qvdpLwPointsGenerals, qvdpPointsGenerals));

        perModelErrorsSO.Add(item: ValidateForSoundLevelOutOfRange(qvdpLwPointsGenerals));

        // The index again counts every row, so a key of 3 means the fourth row has no band level
        // above zero.
        Dictionary<int, ValidatorEnums.ErrorMessage> zeroErrorMessages = new ();
        index = 0;
        qvdpLwPointsGenerals.ForEach(action: x =>
        {
            ValidatorEnums.ErrorMessage errorMessage = GeneralValidations.ValidateForZero((float)x.CalculateCommonSoundLevel()).SimpleErrorMessage;
            if (errorMessage != ValidatorEnums.ErrorMessage.NoErrors)
            {
                zeroErrorMessages.Add(key: index, value: errorMessage);
            }

            index++;
        });

        perModelErrorsSO.Add(item: new ValidationItem(ValidatorEnums.ValidationTarget.Zero, "QvDpLwPoints")
        {
            RowErrorMessageDictionary = zeroErrorMessages
        });

        return perModelErrorsSO;
    }

    /// <summary>
    ///     Validates fan speeed not exists in koct.
    /// </summary>
    /// <param name="qvdpLwPointsGenerals">QvDpLwPointsGeneral list</param>
    /// <param name="koctGenerals">KoctGeneral list</param>
    /// <returns>Validated ValidateForFanSpeedMissingInKoctTable</returns>
    public static ValidationItem ValidateForFanSpeedMissingInKoctTable(List<QvDpLwPointsGeneral> qvdpLwPointsGenerals, List<KoctGeneral> koctGenerals)
    {
        Dictionary<int, ValidatorEnums.ErrorMessage> fanSpeedMissingErrorMessages = new ();
        int index = 0;
        foreach (QvDpLwPointsGeneral qvdpLwPointsGeneral in qvdpLwPointsGenerals)
        {
            // Empty rows are skipped before the index advances, so the keys count only non-empty
            // rows.
            if (IsEmpty(qvdplwPointsGeneralVM: qvdpLwPointsGeneral))
            {
                continue;
            }

            // The flag starts true. When the table has zero or one row, the loop below never runs
            // and no message is raised for any row.
            bool fanSpeedMissingInKoct = true;
            string fanSpeed = qvdpLwPointsGeneral.FanSpeed;
            // With more than one table row, the flag becomes true only if some row's A equals the
            // fan speed string exactly, using ordinal string equality with no numeric parsing.
            if (koctGenerals.Count > 1)
            {
                fanSpeedMissingInKoct = false;
                foreach (KoctGeneral koctGeneral in koctGenerals)
                {
                    if (koctGeneral.A.Equals(value: fanSpeed))
                    {
                        fanSpeedMissingInKoct = true;
                        break;
                    }
                }
            }

            // A message is added only when the table has more than one row and none of them
            // matched.
            if (!fanSpeedMissingInKoct)
            {
                fanSpeedMissingErrorMessages.Add(key: index, value: ValidatorEnums.ErrorMessage.FanSpeedMissingInKoctTable);
            }

            index++;
        }

        return new ValidationItem(validationTarget: ValidatorEnums.ValidationTarget.FanSpeedMissing, attributeName: "QvDpLwPoints")
        {
            RowErrorMessageDictionary = fanSpeedMissingErrorMessages,
        };
    }

    /// <summary>
    ///     Validates equal air flow values with same fan speeds.
    /// </summary>
    /// <param name="qvdpLwPointsGenerals">QvDpLwPointsGeneral list</param>
    /// <returns>Validated EqualFlow entries</returns>
    public static ValidationItem ValidateForEqualFlow(List<QvDpLwPointsGeneral> qvdpLwPointsGenerals)
    {
        Dictionary<int, ValidatorEnums.ErrorMessage> equalAirFlowErrorMessages = new ();
        int index = 0;
        // Every non-empty row is compared with every other row, so the work grows with the square
        // of the row count.
        foreach (QvDpLwPointsGeneral qvdpLwGeneral in qvdpLwPointsGenerals)
        {
            // Empty rows are skipped before the index advances, so a key is the position among
            // non-empty rows only.
            if (IsEmpty(qvdplwPointsGeneralVM: qvdpLwGeneral))
            {
                continue;
            }

            string qv = qvdpLwGeneral.Qv;
            foreach (QvDpLwPointsGeneral qvdpLwPointsGeneral in qvdpLwPointsGenerals)
            {
                // A row is not compared with itself. If the row type overrides Equals, two rows
                // with equal content would also be skipped here.
                if (qvdpLwPointsGeneral.Equals(qvdpLwGeneral))
                {
                    continue;
                }

                // The comparison is on the raw strings, so "100" and "100.0" at the same fan speed
                // are treated as different flows. Empty Qv cells never match. Example: two rows
                // with fan speed "50" and Qv "120" are each flagged.
                if (qvdpLwPointsGeneral.FanSpeed.Equals(value: qvdpLwGeneral.FanSpeed)
                    && qv != string.Empty
                    && qvdpLwPointsGeneral.Qv.Equals(value: qv)
                    && !equalAirFlowErrorMessages.ContainsKey(key: index))
                {
                    equalAirFlowErrorMessages.Add(key: index, value: ValidatorEnums.ErrorMessage.TwoEqualFlowValuesAreNotAllowed);
                }
            }

            index++;
        }

        return new ValidationItem(validationTarget: ValidatorEnums.ValidationTarget.EqualFlow, attributeName: "QvDpLwPoints")
        {
            RowErrorMessageDictionary = equalAirFlowErrorMessages
        };
    }

    /// <summary>
    ///     Validates increasing Lw values with increasing flow.
    /// </summary>
    /// <param name="qvdpLwPointsGenerals">QvDpLwPointsGeneral list</param>
    /// <param name="validationTarget">Enum value</param>
    /// <returns>Validated increasing LW/flow</returns>
    public static ValidationItem ValidateForIncreasingLw(List<QvDpLwPointsGeneral> qvdpLwPointsGenerals, ValidatorEnums.ValidationTarget validationTarget)
    {
        Dictionary<int, ValidatorEnums.ErrorMessage> increasingFlowAndLw = new ();
        int index1 = 0;
        foreach (QvDpLwPointsGeneral qvdpLwGeneral in qvdpLwPointsGenerals)
        {
            if (IsEmpty(qvdplwPointsGeneralVM: qvdpLwGeneral))
            {
                continue;
            }

            // In IncreasingLwFlow mode, rows are grouped by fan speed string and ordered by Qv. In
            // IncreasingLwPressure mode, they are grouped by Qv string and ordered by Dp. This
            // value is the validated row's own Qv or Dp.
            float inner = validationTarget == ValidatorEnums.ValidationTarget.IncreasingLwFlow ? qvdpLwGeneral.QvAsFloat : qvdpLwGeneral.DpAsFloat;
            foreach (var qvdpLwPointsGeneral in qvdpLwPointsGenerals)
            {
                // target and sheetTarget are the group keys of the compared row and the validated
                // row. Only rows whose keys are equal strings get compared.
                var target = validationTarget == ValidatorEnums.ValidationTarget.IncreasingLwFlow ? qvdpLwPointsGeneral.FanSpeed : qvdpLwPointsGeneral.Qv;
                var sheetTarget = validationTarget == ValidatorEnums.ValidationTarget.IncreasingLwFlow ? qvdpLwGeneral.FanSpeed : qvdpLwGeneral.Qv;
                // Compared rows are not filtered by IsEmpty, so a blank row in the same group
                // still takes part in the comparison.
                if (qvdpLwPointsGeneral.Equals(qvdpLwGeneral) || !target.Equals(value: sheetTarget))
                {
                    continue;
                }

                // CheckForIncreasingLw returns true when the band levels fail to follow the Qv or
                // Dp ordering between the two rows. One failing partner is enough to flag the
                // validated row once.
                if (CheckForIncreasingLw(inner: validationTarget == ValidatorEnums.ValidationTarget.IncreasingLwFlow ? qvdpLwPointsGeneral.QvAsFloat : qvdpLwPointsGeneral.DpAsFloat, qvdpLwPointsGeneral, outer: inner, outerLwPoints: qvdpLwGeneral)
                    && !increasingFlowAndLw.ContainsKey(key: index1))
                {
                    increasingFlowAndLw.Add(key: index1, value: ValidatorEnums.ErrorMessage.LwValueMustIncrease);
                }
            }

            index1++;
        }

        return new ValidationItem(validationTarget: validationTarget, attributeName: "QvDpLwPoints")
        {
            RowErrorMessageDictionary = increasingFlowAndLw
        };
    }

    /// <summary>
    ///     Validates minimum of two value pairs for same fan speeds.
    /// </summary>
    /// <param name="qvdpLwPointsGeneral">QvDpLwPointsGeneral list</param>
    /// <returns>Validated MinimumValuePairs entires</returns>
    public static ValidationItem ValidateForMinimumValuePairs(List<QvDpLwPointsGeneral> qvdpLwPointsGeneral)
    {
        Dictionary<int, ValidatorEnums.ErrorMessage> minimumValueRowErrorMessages = new ();
        int index1 = 0;
        foreach (QvDpLwPointsGeneral qvdpLwGeneral in qvdpLwPointsGeneral)
        {
            if (IsEmpty(qvdplwPointsGeneralVM: qvdpLwGeneral))
            {
                continue;
            }

            // Rows are grouped by the parsed fan speed as a float here, so "50" and "50.0" count
            // as the same speed.
            float fanValue = qvdpLwGeneral.FanSpeedAsFloat;

            int validPairsCount = 0;
            foreach (var pointsGenerals in qvdpLwPointsGeneral)
            {
                // The inner loop also visits the validated row itself and empty rows, so the row's
                // own pair counts towards the two.
                if (pointsGenerals.FanSpeedAsFloat.Equals(obj: fanValue))
                {
                    bool res1 = false;
                    bool res2 = false;
                    // A comma is turned into a dot before parsing with the invariant culture, so
                    // "1,5" parses as 1.5. A cell that fails to parse, such as an empty one, does
                    // not count.
                    if (float.TryParse(s: pointsGenerals.Qv.Replace(oldValue: ",", newValue: "."), style: NumberStyles.Any, provider: NumberFormatInfo.InvariantInfo, out _))
                    {
                        res1 = true;
                    }

                    if (float.TryParse(s: pointsGenerals.Dp.Replace(oldValue: ",", newValue: "."), style: NumberStyles.Any, provider: NumberFormatInfo.InvariantInfo, out _))
                    {
                        res2 = true;
                    }

                    if (res1 && res2)
                    {
                        validPairsCount++;
                    }
                }
            }

            // Example: fan speed 50 has rows (Qv "100", Dp "20") and (Qv "", Dp "30"). That gives
            // one valid pair, so each non-empty row at speed 50 is flagged.
            if (validPairsCount < 2)
            {
                minimumValueRowErrorMessages.Add(key: index1, value: ValidatorEnums.ErrorMessage.AtLeastTwoValuePairsNeeded);
            }

            index1++;
        }

        return new ValidationItem(validationTarget: ValidatorEnums.ValidationTarget.MinimumValuePairs, attributeName: "QvDpLwPoints")
        {
            RowErrorMessageDictionary = minimumValueRowErrorMessages
        };
    }

    /// <summary>
    ///     Validates sound data for every fan speed.
    /// </summary>
    /// <param name="qvdpLwPointsGenerals">QvDpLwPointsGeneral list</param>
    /// <param name="qvdpPointsGenerals">QvDpPointsGeneral list</param>
    /// <returns>Validated sound data entries</returns>
    public static ValidationItem ValidateForSoundDataInEveryFanSpeed(List<QvDpLwPointsGeneral> qvdpLwPointsGenerals, List<QvDpPointsGeneral> qvdpPointsGenerals)
    {
        List<ValidatorEnums.ErrorMessage> soundNoteEveryFanSpeedMessages = new ();
        // A null or empty sound list, or an empty point list, leaves the message list empty. The
        // result is a sheet-level message list, not a per-row dictionary.
        if (qvdpLwPointsGenerals != null
            && qvdpLwPointsGenerals.Any()
            && qvdpPointsGenerals.Any())
        {
            // Distinct parsed fan speeds present in the sound rows. Containment below uses exact
            // float equality.
            List<float> lstFanSpeeds = qvdpLwPointsGenerals.Select(selector: q => q.FanSpeedAsFloat).Distinct().ToList();
            bool isSoundDataNotMissed = true;
            foreach (var qvdpPointsGeneral in qvdpPointsGenerals)
            {
                // One fan speed from the point list that is absent from the sound rows is enough
                // to fail the whole sheet.
                if (!lstFanSpeeds.Contains(item: qvdpPointsGeneral.FanSpeed))
                {
                    isSoundDataNotMissed = false;
                    break;
                }
            }

            // True when every sound row is empty. In that case the sheet is treated as having no
            // sound data, and nothing is reported.
            bool isSoundEntryNotAvailable = qvdpLwPointsGenerals.FirstOrDefault(predicate: x => !IsEmpty(qvdplwPointsGeneralVM: x)) == null;

            if (!isSoundDataNotMissed && !isSoundEntryNotAvailable)
            {
                soundNoteEveryFanSpeedMessages.Add(item: ValidatorEnums.ErrorMessage.SoundDataForEveryFanSpeedRequired);
            }
        }

        // At most one message is produced, no matter how many fan speeds are missing.
        return new ValidationItem(validationTarget: ValidatorEnums.ValidationTarget.SoundDataMissing, attributeName: "QvDpLwPoints")
        {
            SimpleErrorMessageList = soundNoteEveryFanSpeedMessages
        };
    }

    /// <summary>
    ///     Validates sound level for out of range.
    /// </summary>
    /// <param name="qvdpLwPointsGenerals">QvDpLwPointsGeneral list</param>
    /// <returns>Validated sound level in range entries</returns>
    public static ValidationItem ValidateForSoundLevelOutOfRange(List<QvDpLwPointsGeneral> qvdpLwPointsGenerals)
    {
        Dictionary<int, ValidatorEnums.ErrorMessage> noteSoundLevelForOutOfRangeMessages = new ();
        int index1 = 0;
        foreach (QvDpLwPointsGeneral qvdplwPointsGeneralVM in qvdpLwPointsGenerals)
        {
            if (IsEmpty(qvdplwPointsGeneralVM: qvdplwPointsGeneralVM))
            {
                continue;
            }

            // Each band that is not -999 must lie within 0 to 200 inclusive. For example, Lw500 =
            // 210 or Lw500 = -5 flags the row, while -999 is ignored. Empty rows are skipped
            // without advancing the index.
            if ((qvdplwPointsGeneralVM.Lw63AsLong != -999 && (qvdplwPointsGeneralVM.Lw63AsLong < 0 || qvdplwPointsGeneralVM.Lw63AsLong > 200))
                || (qvdplwPointsGeneralVM.Lw125AsLong != -999 && (qvdplwPointsGeneralVM.Lw125AsLong < 0 || qvdplwPointsGeneralVM.Lw125AsLong > 200))
                || (qvdplwPointsGeneralVM.Lw250AsLong != -999 && (qvdplwPointsGeneralVM.Lw250AsLong < 0 || qvdplwPointsGeneralVM.Lw250AsLong > 200))
                || (qvdplwPointsGeneralVM.Lw500AsLong != -999 && (qvdplwPointsGeneralVM.Lw500AsLong < 0 || qvdplwPointsGeneralVM.Lw500AsLong > 200))
                || (qvdplwPointsGeneralVM.Lw1000AsLong != -999 && (qvdplwPointsGeneralVM.Lw1000AsLong < 0 || qvdplwPointsGeneralVM.Lw1000AsLong > 200))
                || (qvdplwPointsGeneralVM.Lw2000AsLong != -999 && (qvdplwPointsGeneralVM.Lw2000AsLong < 0 || qvdplwPointsGeneralVM.Lw2000AsLong > 200))
                || (qvdplwPointsGeneralVM.Lw4000AsLong != -999 && (qvdplwPointsGeneralVM.Lw4000AsLong < 0 || qvdplwPointsGeneralVM.Lw4000AsLong > 200))
                || (qvdplwPointsGeneralVM.Lw8000AsLong != -999 && (qvdplwPointsGeneralVM.Lw8000AsLong < 0 || qvdplwPointsGeneralVM.Lw8000AsLong > 200)))
            {
                // One message is added per row, however many bands are out of range.
                noteSoundLevelForOutOfRangeMessages.Add(key: index1, value: ValidatorEnums.ErrorMessage.ValueForSoundLevelOutOfRange);
            }

            index1++;
        }

        return new ValidationItem(validationTarget: ValidatorEnums.ValidationTarget.SoundLevelOutOfRange, attributeName: "QvDpLwPoints")
        {
            RowErrorMessageDictionary = noteSoundLevelForOutOfRangeMessages
        };
    }

    /// <summary>
    ///      Validates sound data for Minimum and Maximum fan speed.
    /// </summary>
    /// <param name="qvdpLwPointsGenerals">QvDpLwPointsGeneral list</param>
    /// <param name="qvdpPointsGenerals">QvDpPointsGeneral list</param>
    /// <returns>Validated sound data entries</returns>
    public static ValidationItem ValidateForSoundDataMissingForMaxMinFanSpeed(List<QvDpLwPointsGeneral> qvdpLwPointsGenerals, List<QvDpPointsGeneral> qvdpPointsGenerals)
    {
        List<ValidatorEnums.ErrorMessage> soundNoteMaxMinFanSpeedMessages = new ();
        if (qvdpLwPointsGenerals != null
            && qvdpLwPointsGenerals.Any()
            && qvdpPointsGenerals.Any())
        {
            // The limits come from the fan's point list, not from the sound rows. Min and Max are
            // only reached after the Any() checks, so they never see an empty sequence here.
            float min = qvdpPointsGenerals.Min(selector: x => x.FanSpeed);
            float max = qvdpPointsGenerals.Max(selector: x => x.FanSpeed);

            // A limit counts as covered if any sound row has exactly that fan speed as a float.
            // Blank rows with a matching speed also count.
            QvDpLwPointsGeneral qvdpLwPoint_Min = qvdpLwPointsGenerals.FirstOrDefault(predicate: x => x.FanSpeedAsFloat == min);
            QvDpLwPointsGeneral qvdpLwPoint_Max = qvdpLwPointsGenerals.FirstOrDefault(predicate: x => x.FanSpeedAsFloat == max);

            bool isMinComplete = qvdpLwPoint_Min != null;
            bool isMaxComplete = qvdpLwPoint_Max != null;
            // If every sound row is empty, neither message is raised, so a sheet with no sound
            // data passes.
            bool isSoundEntryNotAvailable = qvdpLwPointsGenerals.FirstOrDefault(predicate: x => !IsEmpty(qvdplwPointsGeneralVM: x)) == null;

            if (!isMinComplete && !isSoundEntryNotAvailable)
            {
                soundNoteMaxMinFanSpeedMessages.Add(item: ValidatorEnums.ErrorMessage.MinFanSpeedValueMissing);
            }

            if (!isMaxComplete && !isSoundEntryNotAvailable)
            {
                soundNoteMaxMinFanSpeedMessages.Add(item: ValidatorEnums.ErrorMessage.MaxFanSpeedValueMissing);
            }
        }

        // This result uses the SoundDataMissingForMaxMinPressure target, the same target as the
        // curve-based check below.
        return new ValidationItem(validationTarget: ValidatorEnums.ValidationTarget.SoundDataMissingForMaxMinPressure, attributeName: "QvDpLwPoints")
        {
            SimpleErrorMessageList = soundNoteMaxMinFanSpeedMessages
        };
    }

    /// <summary>
    ///      Validates sound data for Minimum and Maximum ADP Curve.
    /// </summary>
    /// <param name="qvdpLwPointsGenerals">QvDpLwPointsGeneral list</param>
    /// <param name="adpCurves">ADpCurves list</param>
    /// <returns>Validated sound data entries</returns>
    public static ValidationItem ValidateForSoundDataMissingForMaxMinPressure(List<QvDpLwPointsGeneral> qvdpLwPointsGenerals, List<ADpCurves> adpCurves)
    {
        List<ValidatorEnums.ErrorMessage> soundNoteMaxMinPressureMessages = new ();
        if (qvdpLwPointsGenerals != null
            && qvdpLwPointsGenerals.Any()
            && adpCurves.Any())
        {
            // The smallest and largest a of the curves are matched against the sound rows' parsed
            // fan speed.
            float min = adpCurves.Min(selector: x => x.a);
            float max = adpCurves.Max(selector: x => x.a);

            // As in the fan-speed variant, the match uses exact float equality, and one matching
            // row is enough.
            QvDpLwPointsGeneral ADpCurves_Min = qvdpLwPointsGenerals.FirstOrDefault(predicate: x => x.FanSpeedAsFloat == min);
            QvDpLwPointsGeneral ADpCurves_Max = qvdpLwPointsGenerals.FirstOrDefault(predicate: x => x.FanSpeedAsFloat == max);

            bool isMinComplete = ADpCurves_Min != null;
            bool isMaxComplete = ADpCurves_Max != null;
            bool isSoundEntryNotAvailable = qvdpLwPointsGenerals.FirstOrDefault(predicate: x => !IsEmpty(qvdplwPointsGeneralVM: x)) == null;

            // The minimum and maximum messages are independent, so both can appear. Neither
            // appears when all sound rows are empty.
            if (!isMinComplete && !isSoundEntryNotAvailable)
            {
                soundNoteMaxMinPressureMessages.Add(item: ValidatorEnums.ErrorMessage.MinAdjustmentValueMissing);
            }

            if (!isMaxComplete && !isSoundEntryNotAvailable)
            {
                soundNoteMaxMinPressureMessages.Add(item: ValidatorEnums.ErrorMessage.MaxAdjustmentValueMissing);
            }
        }

        return new ValidationItem(validationTarget: ValidatorEnums.ValidationTarget.SoundDataMissingForMaxMinPressure, attributeName: "QvDpLwPoints")
        {
            SimpleErrorMessageList = soundNoteMaxMinPressureMessages
        };
    }

    /// <summary>
    ///    Validates LowestFlow and HighestFlow.
    /// </summary>
    /// <param name="qvdpLwPointsGenerals">QvDpLwPointsGeneral list</param>
    /// <param name="airDeviceDimData">AirDeviceDimData values</param>
    /// <returns>Validated lowest and highest air flow entries</returns>
    public static ValidationItem ValidateMinMaxAirFlow(List<QvDpLwPointsGeneral> qvdpLwPointsGenerals, AirDeviceDimData airDeviceDimData)
    {
        List<ValidatorEnums.ErrorMessage> minMaxAirFlowMessages = new ();
        // Rows with an empty Qv string are left out. If no row has a Qv, Min throws
        // InvalidOperationException, so callers must supply at least one filled Qv.
        float lowestFlow = qvdpLwPointsGenerals.Where(predicate: x => x.Qv != string.Empty).Min(selector: x => x.QvAsFloat);
        float highestFlow = qvdpLwPointsGenerals.Where(predicate: x => x.Qv != string.Empty).Max(selector: x => x.QvAsFloat);
        // Both sides are rounded to two decimals before the comparison. Example: a lowest Qv of
        // 12.341 and a qvmin of 12.339 both become 12.34 and pass.
        bool isLowestError = Math.Round((double)lowestFlow, 2) != Math.Round((double)airDeviceDimData.qvmin, 2);
        bool isHighestError = Math.Round((double)highestFlow, 2) != Math.Round((double)airDeviceDimData.qvmax, 2);

        if (isLowestError)
        {
            minMaxAirFlowMessages.Add(item: ValidatorEnums.ErrorMessage.LowestFlowMustEqualQvMin);
        }

        if (isHighestError)
        {
            minMaxAirFlowMessages.Add(item: ValidatorEnums.ErrorMessage.HighestFlowMustEqualQvMax);
        }

        return new ValidationItem(validationTarget: ValidatorEnums.ValidationTarget.MinMaxAirFlows, attributeName: "QvDpLwPoints")
        {
            SimpleErrorMessageList = minMaxAirFlowMessages
        };
    }

    /// <summary>
    ///     Validates at least two pressure points for every air flow value.
    /// </summary>
    /// <param name="qvdpLwPointsGenerals">QvDpLwPointsGeneral.</param>
    /// <returns>Validated number of values with same air flow</returns>
    public static ValidationItem ValidateForAtLeastTwoPressurePoints(List<QvDpLwPointsGeneral> qvdpLwPointsGenerals)
    {
        Dictionary<float, ValidatorEnums.ErrorMessage> airFlowCountValuesMessages = new ();
        // Rows are grouped by parsed Qv with no empty-row filter, so every row takes part under
        // whatever QvAsFloat it holds.
        var airFlowCounts = from point in qvdpLwPointsGenerals
                            group point.QvAsFloat by point.QvAsFloat into airFlowGroup
                            let count = airFlowGroup.Count()
                            select new { Value = airFlowGroup.Key, Count = count };

        // Despite its name, this list holds the Qv values that occur in only one row. Example: Qv
        // 100 twice and Qv 150 once yields only 150.
        var duplicates = airFlowCounts.Where(x => x.Count < 2).ToList();

        foreach (var duplicate in duplicates)
        {
            // Messages are keyed by the Qv value rather than a row index. The grouping gives each
            // value only once, so Add cannot collide.
            airFlowCountValuesMessages.Add(key: duplicate.Value, value: ValidatorEnums.ErrorMessage.TwoPressureLossPointsRequired);
        }

        return new ValidationItem(validationTarget: ValidatorEnums.ValidationTarget.AtleastTwoPressurePoints, attributeName: "QvDpLwPoints")
        {
            FloatValueErrorMessageDictionary = airFlowCountValuesMessages
        };
    }

    /// <summary>
    ///     Validates two equal pressure loss values are not allowed.
    /// </summary>
    /// <param name="qvdpLwPointsGenerals">QvDpLwPointsGeneral.</param>
    /// <returns>Validated equal pressure loss values with same air flow</returns>
    public static ValidationItem ValidateEqualPressureValues(List<QvDpLwPointsGeneral> qvdpLwPointsGenerals)
    {
        Dictionary<float, ValidatorEnums.ErrorMessage> equalPressureLossValuesMessages = new ();
        // Rows are grouped on the exact pair of parsed Dp and Qv, so the same Dp at two different
        // Qv values does not count as equal.
        var equalPressureLossWithSameFlow = from point in qvdpLwPointsGenerals
                                            group point by new { point.DpAsFloat, point.QvAsFloat } into pressureLossGroup
                                            let count = pressureLossGroup.Count()
                                            select new { Qv = pressureLossGroup.Key.QvAsFloat, Dp = pressureLossGroup.Key.DpAsFloat, Count = count };

        // A pair that appears in two or more rows marks its Qv.
        var duplicates = equalPressureLossWithSameFlow.Where(x => x.Count > 1).ToList();
        foreach (var duplicate in duplicates)
        {
            // Two different Dp values each duplicated at the same Qv give one entry for that Qv.
            equalPressureLossValuesMessages[duplicate.Qv] = ValidatorEnums.ErrorMessage.PressureLossValuesCannotBeEqual;
        }

        return new ValidationItem(validationTarget: ValidatorEnums.ValidationTarget.EqualPressureValue, attributeName: "QvDpLwPoints")
        {
            FloatValueErrorMessageDictionary = equalPressureLossValuesMessages
        };
    }

    /// <summary>
    ///     Checks whether Qv, Dp and all Lw values are empty
    /// </summary>
    /// <param name="qvdplwPointsGeneralVM">QvDpLwPointsGeneral</param>
    /// <returns>Return true if all these values are empty else false</returns>
    private static bool IsEmpty(QvDpLwPointsGeneral qvdplwPointsGeneralVM)
    {
        // A row is empty only when Qv, Dp and all eight bands hold -999. The fan speed is not
        // checked, so a row with only a fan speed filled is still empty.
        return qvdplwPointsGeneralVM.DpAsFloat == -999
            && qvdplwPointsGeneralVM.QvAsFloat == -999
            && qvdplwPointsGeneralVM.Lw63AsLong == -999
            && qvdplwPointsGeneralVM.Lw125AsLong == -999
            && qvdplwPointsGeneralVM.Lw250AsLong == -999
            && qvdplwPointsGeneralVM.Lw500AsLong == -999
            && qvdplwPointsGeneralVM.Lw1000AsLong == -999
            && qvdplwPointsGeneralVM.Lw2000AsLong == -999
            && qvdplwPointsGeneralVM.Lw4000AsLong == -999
            && qvdplwPointsGeneralVM.Lw8000AsLong == -999;
    }

    /// <summary>
    ///     Checks whether Lw values fail to follow the direction of the compared flow or pressure values
    /// </summary>
    /// <param name="inner">Flow or pressure value of the compared row</param>
    /// <param name="innerLwPoints">Compared row</param>
    /// <param name="outer">Flow or pressure value of the validated row</param>
    /// <param name="outerLwPoints">Validated row</param>
    /// <returns>True if Lw values do not increase with increasing value</returns>
    private static bool CheckForIncreasingLw(float inner, QvDpLwPointsGeneral innerLwPoints, float outer, QvDpLwPointsGeneral outerLwPoints)
    {
        // inner is the compared row's Qv or Dp and outer is the validated row's. A larger compared
        // value requires its band levels to be higher.
        if (inner > outer)
        {
            // Bands 125 to 4000 must be strictly higher. The 63 and 8000 bands may be equal, and a
            // zero in either row waives their test. Example: Lw1000 of 50 in both rows makes the
            // condition fail, so the method returns true and the row is flagged.
            if (((innerLwPoints.Lw63AsLong >= outerLwPoints.Lw63AsLong) || (innerLwPoints.Lw63AsLong == 0) || (outerLwPoints.Lw63AsLong == 0))
                && ((innerLwPoints.Lw125AsLong > outerLwPoints.Lw125AsLong) && (innerLwPoints.Lw250AsLong > outerLwPoints.Lw250AsLong) && (innerLwPoints.Lw500AsLong > outerLwPoints.Lw500AsLong) && (innerLwPoints.Lw1000AsLong > outerLwPoints.Lw1000AsLong) && (innerLwPoints.Lw2000AsLong > outerLwPoints.Lw2000AsLong) && (innerLwPoints.Lw4000AsLong > outerLwPoints.Lw4000AsLong))
                && ((innerLwPoints.Lw8000AsLong >= outerLwPoints.Lw8000AsLong) || (innerLwPoints.Lw8000AsLong == 0) || (outerLwPoints.Lw8000AsLong == 0)))
            {
                return false;
            }

            return true;
        }

        // This is the mirror case: a smaller compared value requires strictly lower levels in
        // bands 125 to 4000, with the same allowances for 63 and 8000.
        if (inner < outer)
        {
            if (((innerLwPoints.Lw63AsLong <= outerLwPoints.Lw63AsLong) || (innerLwPoints.Lw63AsLong == 0) || (outerLwPoints.Lw63AsLong == 0))
                && ((innerLwPoints.Lw125AsLong < outerLwPoints.Lw125AsLong) && (innerLwPoints.Lw250AsLong < outerLwPoints.Lw250AsLong) && (innerLwPoints.Lw500AsLong < outerLwPoints.Lw500AsLong) && (innerLwPoints.Lw1000AsLong < outerLwPoints.Lw1000AsLong) && (innerLwPoints.Lw2000AsLong < outerLwPoints.Lw2000AsLong) && (innerLwPoints.Lw4000AsLong < outerLwPoints.Lw4000AsLong))
                && ((innerLwPoints.Lw8000AsLong <= outerLwPoints.Lw8000AsLong) || (innerLwPoints.Lw8000AsLong == 0) || (outerLwPoints.Lw8000AsLong == 0)))
            {
                return false;
            }

            return true;
        }

        // Equal Qv or Dp values are never reported, whatever the band levels are.
        return false;
    }

    /// <summary>
    ///     Calculates common sound level of individual data
    /// </summary>
    /// <param name="qvdpLwPointsGeneral">QvDpLwPointsGeneral containing all values from database</param>
    /// <returns>General sound level value</returns>
    private static double CalculateCommonSoundLevel(this QvDpLwPointsGeneral qvdpLwPointsGeneral)
    {
        // This sums the bands on an energy scale, L = 10·log10(Σ 10^(Lw/10)). Example: two bands
        // at 80 and the rest blank give 10·log10(2·10^8) ≈ 83.01, which is returned as 83.
        double lwSummed = 0;
        // Each level is stored as a double, so Lw63 / 10 below is a floating-point division, not
        // an integer division.
        double Lw63 = qvdpLwPointsGeneral.Lw63AsLong;
        // Only levels above zero contribute. The -999 empty marker, zero and negative values are
        // all left out.
        if (Lw63 > 0)
        {
            lwSummed += Math.Pow(x: 10, y: Lw63 / 10);
        }

        double Lw125 = qvdpLwPointsGeneral.Lw125AsLong;
        if (Lw125 > 0)
        {
            lwSummed += Math.Pow(x: 10, y: Lw125 / 10);
        }

        double Lw250 = qvdpLwPointsGeneral.Lw250AsLong;
        if (Lw250 > 0)
        {
            lwSummed += Math.Pow(x: 10, y: Lw250 / 10);
        }

        double Lw500 = qvdpLwPointsGeneral.Lw500AsLong;
        if (Lw500 > 0)
        {
            lwSummed += Math.Pow(x: 10, y: Lw500 / 10);
        }

        double Lw1000 = qvdpLwPointsGeneral.Lw1000AsLong;
        if (Lw1000 > 0)
        {
            lwSummed += Math.Pow(x: 10, y: Lw1000 / 10);
        }

        double Lw2000 = qvdpLwPointsGeneral.Lw2000AsLong;
        if (Lw2000 > 0)
        {
            lwSummed += Math.Pow(x: 10, y: Lw2000 / 10);
        }

        double Lw4000 = qvdpLwPointsGeneral.Lw4000AsLong;
        if (Lw4000 > 0)
        {
            lwSummed += Math.Pow(x: 10, y: Lw4000 / 10);
        }

        double Lw8000 = qvdpLwPointsGeneral.Lw8000AsLong;
        if (Lw8000 > 0)
        {
            lwSummed += Math.Pow(x: 10, y: Lw8000 / 10);
        }

        double soundLevel = 0;

        // With no positive band the sum stays 0, and the logarithm is skipped so the method does
        // not return negative infinity.
        if (lwSummed > 0)
        {
            soundLevel = 10 * Math.Log10(d: lwSummed);
        }

        // Rounding to whole decibels is what makes the (float) casts in the callers exact, and
        // what lets ValidateForZero catch rows with no usable band.
        return Math.Round(soundLevel, 0);
    }
}
