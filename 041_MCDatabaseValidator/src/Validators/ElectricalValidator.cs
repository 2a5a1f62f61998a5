/*
 * Range checks for single electrical and operational-area values. Each method returns a
 * ValidationItem whose error list is empty when the value is in range, or holds one range error.
 */
using System.Collections.Generic;
using MCDatabaseValidator.Models;

namespace MCDatabaseValidator.Validators
{
    /// <summary>
    /// Range checks for electrical and operational area values.
    /// </summary>
    public static class ElectricalValidator
    {
        /// <summary>
        /// Accepts 0 to 3 inclusive; a value of 4 or -1 adds ValueOutOfRange.
        /// </summary>
        public static ValidationItem ValidateOperationalAreaType(short operationalAreaType)
        {
            List<ValidatorEnums.ErrorMessage> errors = new List<ValidatorEnums.ErrorMessage>();

            if (operationalAreaType < 0 || operationalAreaType > 3)
            {
                errors.Add(ValidatorEnums.ErrorMessage.ValueOutOfRange);
            }

            return new ValidationItem(ValidatorEnums.ValidationTarget.OutOfRange, "operAreaTypeId") { SimpleErrorMessageList = errors };
        }

        /// <summary>
        /// Accepts 0 to 3 inclusive, reported under the same target and field name as the
        /// operational area type.
        /// </summary>
        public static ValidationItem ValidateCountOfPhases(short countOfPhases)
        {
            List<ValidatorEnums.ErrorMessage> errors = new List<ValidatorEnums.ErrorMessage>();

            if (countOfPhases < 0 || countOfPhases > 3)
            {
                errors.Add(ValidatorEnums.ErrorMessage.ValueOutOfRange);
            }

            return new ValidationItem(ValidatorEnums.ValidationTarget.OutOfRange, "operAreaTypeId") { SimpleErrorMessageList = errors };
        }

        /// <summary>
        /// Both ends are inclusive, so 1 and 350 pass while 0.5 and 350.1 fail.
        /// </summary>
        public static ValidationItem ValidateAngelOutOfRange(float angle)
        {
            List<ValidatorEnums.ErrorMessage> errors = new List<ValidatorEnums.ErrorMessage>();

            if (angle < 1f || angle > 350f)
            {
                errors.Add(ValidatorEnums.ErrorMessage.ValueOutOfRange1To350);
            }

            return new ValidationItem(ValidatorEnums.ValidationTarget.OutOfRange1To350, "operAreaAngle") { SimpleErrorMessageList = errors };
        }

        /// <summary>
        /// Both ends are inclusive, so 0 and 360 both pass; the result is reported under the angle
        /// field name.
        /// </summary>
        public static ValidationItem ValidateDirectionOutOfRange(float direction)
        {
            List<ValidatorEnums.ErrorMessage> errors = new List<ValidatorEnums.ErrorMessage>();

            if (direction < 0f || direction > 360f)
            {
                errors.Add(ValidatorEnums.ErrorMessage.ValueOutOfRange0To360);
            }

            return new ValidationItem(ValidatorEnums.ValidationTarget.OutOfRange0To360, "operAreaAngle") { SimpleErrorMessageList = errors };
        }
    }
}
