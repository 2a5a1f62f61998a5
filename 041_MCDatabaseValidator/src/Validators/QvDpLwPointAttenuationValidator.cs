/*
 * Checks sound-power rows. ValidateQvDpLwPointAttenuation always runs the 0 to 99 sound level
 * check, and adds the minimum and maximum adjustment check only when isAdjustable is set. It
 * returns one or two items.
 */
using System.Collections.Generic;
using RenroTo.Models.OverridedMagiQpd;
using MCDatabaseValidator.Models;

namespace MCDatabaseValidator.Validators
{
    /// <summary>
    /// Validation of the sound level and attenuation points.
    /// </summary>
    public static class QvDpLwPointAttenuationValidator
    {
        public static List<ValidationItem> ValidateQvDpLwPointAttenuation(List<QvDpLwPointsGeneral> lwpoints, float minimum, float maximum, bool isAdjustable)
        {
            List<ValidationItem> validationItems = new List<ValidationItem>();

            validationItems.Add(ValidateForSoundLevelOutOfRange(lwpoints));

            if (isAdjustable)
            {
                validationItems.Add(ValidateForAdjustmentValues(lwpoints, minimum, maximum));
            }

            return validationItems;
        }

        /// <summary>
        /// Every filled in sound level must lie between 0 and 99.
        /// </summary>
        public static ValidationItem ValidateForSoundLevelOutOfRange(List<QvDpLwPointsGeneral> lwpoints)
        {
            // Keys are positions among rows that have fan speed, Dp or Qv filled, so fully blank
            // rows are skipped and do not advance the index.
            Dictionary<int, ValidatorEnums.ErrorMessage> errors = new Dictionary<int, ValidatorEnums.ErrorMessage>();
            int rowIndex = 0;

            foreach (QvDpLwPointsGeneral point in lwpoints)
            {
                if (point.FanSpeedAsFloat != -999f || point.DpAsFloat != -999f || point.QvAsFloat != -999f)
                {
                    // The first out-of-range band stops the test, and a row gets at most one
                    // error.
                    if (IsSoundLevelOutOfRange(point.Lw63AsLong)
                        || IsSoundLevelOutOfRange(point.Lw125AsLong)
                        || IsSoundLevelOutOfRange(point.Lw250AsLong)
                        || IsSoundLevelOutOfRange(point.Lw500AsLong)
                        || IsSoundLevelOutOfRange(point.Lw1000AsLong)
                        || IsSoundLevelOutOfRange(point.Lw2000AsLong)
                        || IsSoundLevelOutOfRange(point.Lw4000AsLong)
                        || IsSoundLevelOutOfRange(point.Lw8000AsLong))
                    {
                        errors.Add(rowIndex, ValidatorEnums.ErrorMessage.ValueForSoundLevelOutOfRange99);
                    }

                    rowIndex++;
                }
            }

            return new ValidationItem(ValidatorEnums.ValidationTarget.SoundLevelOutOfRange, "aDLw") { RowErrorMessageDictionary = errors };
        }

        /// <summary>
        /// -999 means empty and passes; 0 and 99 are both accepted.
        /// </summary>
        private static bool IsSoundLevelOutOfRange(long soundLevel)
        {
            return soundLevel != -999L && (soundLevel < 0L || soundLevel > 99L);
        }

        /// <summary>
        /// The minimum and maximum adjustment values must both be present and
        /// no more than two attenuation rows are allowed.
        /// </summary>
        public static ValidationItem ValidateForAdjustmentValues(List<QvDpLwPointsGeneral> lwpoints, float minimum, float maximum)
        {
            // Keys here are sequence numbers of the errors, not row positions.
            Dictionary<int, ValidatorEnums.ErrorMessage> errors = new Dictionary<int, ValidatorEnums.ErrorMessage>();
            int errorIndex = 0;

            // Only the first two rows are inspected, and fan speeds are compared for exact float
            // equality. For example, with minimum 0 and maximum 100, rows with speeds 0 and 50
            // produce MaxAttAdjustmentValueMissing under key 0. With fewer than two rows, neither
            // check runs.
            if (lwpoints.Count > 1)
            {
                if (lwpoints[0].FanSpeedAsFloat != minimum && lwpoints[1].FanSpeedAsFloat != minimum)
                {
                    errors.Add(errorIndex, ValidatorEnums.ErrorMessage.MinAttAdjustmentValueMissing);
                    errorIndex++;
                }

                if (lwpoints[0].FanSpeedAsFloat != maximum && lwpoints[1].FanSpeedAsFloat != maximum)
                {
                    errors.Add(errorIndex, ValidatorEnums.ErrorMessage.MaxAttAdjustmentValueMissing);
                    errorIndex++;
                }
            }

            // A third row adds this error after any missing-value errors.
            if (lwpoints.Count > 2)
            {
                errors.Add(errorIndex, ValidatorEnums.ErrorMessage.MaxTwoAttenuationRowsAllowed);
            }

            return new ValidationItem(ValidatorEnums.ValidationTarget.AttenuationAdjustment, "aDLw") { RowErrorMessageDictionary = errors };
        }
    }
}
