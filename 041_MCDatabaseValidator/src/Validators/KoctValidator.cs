/*
 * Checks a list of KoctGeneral entries for repeated A values and returns errors keyed by each
 * entry's position among those that pass a -999 filter; ValidateKoct always returns an empty
 * result.
 */
using System.Collections.Generic;
using RenroTo.Models.OverridedMagiQpd;
using static MCDatabaseValidator.ValidatorEnums;

namespace MCDatabaseValidator.Validators
{
    public static class KoctValidator
    {
        public static Dictionary<ValidationTarget, List<ErrorMessage>> ValidateKoct(DpCurve dpcurve)
        {
            return new Dictionary<ValidationTarget, List<ErrorMessage>>();
        }

        public static Dictionary<int, ErrorMessage> ValidateForEqualFanSpeed(List<KoctGeneral> koctGenerals)
        {
            var badSpeeds = new Dictionary<int, ErrorMessage>();
            // Only qualifying entries advance this counter, so key 1 means the second qualifying
            // entry, not the second list item.
            int speedNumber = 0;

            foreach (var general in koctGenerals)
            {
                // Take only KoctGeneral with new DpValues
                if (general.AAsFloat != -999.0f || general.Lw63AsLong != -999L)
                {
                    string aValue = general.A;
                    // Compares against every other entry, including ones the filter skipped.
                    foreach (var general2 in koctGenerals)
                    {
                        if (general2.Equals(general))
                            continue;

                        // ContainsKey keeps later matches from adding the same key again, which
                        // Add would reject with an exception.
                        if (general2.A.Equals(aValue) && !badSpeeds.ContainsKey(speedNumber))
                            badSpeeds.Add(speedNumber, ErrorMessage.TwoEqualAdjustmentValuesAreNotAllowed);
                    }

                    speedNumber++;
                }
            }

            return badSpeeds;
        }
    }
}
