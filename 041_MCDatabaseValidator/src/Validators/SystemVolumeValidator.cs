/*
 * Checks that a system-volume array was supplied and returns a SimpleErrorList-shaped item for the
 * SystemVolume target. The two methods differ only in the attribute name they report. Only a null
 * array fails. An empty array, or one holding nulls, yields an empty list and therefore no errors.
 */
using System.Collections.Generic;
using MCDatabaseValidator.Models;
using MCDatabaseValidator.Utils;

namespace MCDatabaseValidator.Validators
{
    public static class SystemVolumeValidator
    {
        public static ValidationItem ValidateHnSystemVolume(object[] systemVolumes)
        {
            // The list is always created, even when it stays empty, so ResultType is always
            // SimpleErrorList and HasErrors depends only on whether the list has entries.
            List<ValidatorEnums.ErrorMessage> errorList = new List<ValidatorEnums.ErrorMessage>();
            if(systemVolumes == null)
            {
                errorList.Add(ValidatorEnums.ErrorMessage.AtLeastOneConnectionPointSupplyIDsNeeded);
                return new ValidationItem(ValidatorEnums.ValidationTarget.SystemVolume, "HnSystemVolume") { SimpleErrorMessageList = errorList };
            }

            return new ValidationItem(ValidatorEnums.ValidationTarget.SystemVolume, "HnSystemVolume") { SimpleErrorMessageList = errorList };
        }

        public static ValidationItem ValidateCnSystemVolume(object[] systemVolumes)
        {
            List<ValidatorEnums.ErrorMessage> errorList = new List<ValidatorEnums.ErrorMessage>();
            if (systemVolumes == null)
            {
                errorList.Add(ValidatorEnums.ErrorMessage.AtLeastOneConnectionPointSupplyIDsNeeded);
                return new ValidationItem(ValidatorEnums.ValidationTarget.SystemVolume, "SystemVolume") { SimpleErrorMessageList = errorList };
            }

            return new ValidationItem(ValidatorEnums.ValidationTarget.SystemVolume, "SystemVolume") { SimpleErrorMessageList = errorList };
        }
    }
}
