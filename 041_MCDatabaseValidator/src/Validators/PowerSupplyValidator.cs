/*
 * Runs a negative-value check on the cosPhi, current, power and voltage of a QpdElectConnDimData
 * record. Each check is labelled with its field name, and the four resulting ValidationItems are
 * returned in that order.
 */
using RenroTo.Models.OverridedMagiQpd;
using MCDatabaseValidator.Models;
using System.Collections.Generic;

namespace MCDatabaseValidator.Validators
{
    public static class PowerSupplyValidator
    {
        public static List<ValidationItem> ValidatePowerSupply(QpdElectConnDimData qpdElectConnDimData)
        {
            var validationItems = new List<ValidationItem>();

            // A null record yields an empty list rather than four items, so it produces no errors
            // at all.
            if (qpdElectConnDimData != null)
            {
                validationItems.Add(GeneralValidations.ValidateForNegativeValue(qpdElectConnDimData.cosPhi ,"CosPhi"));

                validationItems.Add(GeneralValidations.ValidateForNegativeValue(qpdElectConnDimData.current,"Current"));

                validationItems.Add(GeneralValidations.ValidateForNegativeValue(qpdElectConnDimData.power,"Power"));

                validationItems.Add(GeneralValidations.ValidateForNegativeValue(qpdElectConnDimData.voltage ,"Voltage"));
            }
            return validationItems;
        }
    }
}
