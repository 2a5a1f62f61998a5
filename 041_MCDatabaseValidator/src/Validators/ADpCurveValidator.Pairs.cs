using System.Collections.Generic;
using System.Linq;
using RenroTo.Models.OverridedMagiQpd;
using MCDatabaseValidator.Models;

namespace MCDatabaseValidator.Validators
{
    /// <summary>
    /// Checks of the aDp curve table as a whole: its adjustment values and its number of rows.
    /// </summary>
    public static partial class ADpCurveValidator
    {
        /// <summary>
        /// Every curve needs its own adjustment value a; each row whose a repeats an earlier row's a is reported by row index.
        /// </summary>
        public static ValidationItem ValidateForEqualAdjustment(List<ADpCurves> adpCurves)
        {
            Dictionary<int, ValidatorEnums.ErrorMessage> rowErrors = new Dictionary<int, ValidatorEnums.ErrorMessage>();
            for (int i = 1; i < adpCurves.Count; i++)
            {
                if (adpCurves.Take(i).Any(previous => previous.a.Equals(adpCurves[i].a)))
                {
                    rowErrors.Add(i, ValidatorEnums.ErrorMessage.TwoEqualAdjustmentValuesAreNotAllowed);
                }
            }

            return new ValidationItem(ValidatorEnums.ValidationTarget.EqualAdjustment, "aDpCurves") { RowErrorMessageDictionary = rowErrors };
        }

        /// <summary>
        /// An adjustable device needs at least two curves.
        /// </summary>
        public static ValidationItem ValidateForMinimumValuePairs(List<ADpCurves> adpCurves)
        {
            ValidatorEnums.ErrorMessage error = adpCurves.Count < 2 ? ValidatorEnums.ErrorMessage.AtLeastTwoValuePairsNeeded : ValidatorEnums.ErrorMessage.NoErrors;

            return new ValidationItem(ValidatorEnums.ValidationTarget.MinimumValuePairs, "aDpCurves") { SimpleErrorMessage = error };
        }
    }
}
