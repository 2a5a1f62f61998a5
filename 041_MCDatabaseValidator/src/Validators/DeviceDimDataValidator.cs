using RenroTo.Models.OverridedMagiQpd;
using MCDatabaseValidator.Models;
using System.Collections.Generic;
using static MCDatabaseValidator.ValidatorEnums;

namespace MCDatabaseValidator.Validators
{
    /// <summary>
    /// Range checks for device min and max flow and pressure. Each check returns an item even when
    /// its message list is empty.
    /// </summary>
    public static class DeviceDimDataValidator
    {
        public static List<ValidationItem> ValidateDeviceDimData(HnDeviceDimData hndeviceDimData)
        {
            List<ValidationItem> validationItems = new List<ValidationItem>();

            if (hndeviceDimData != null)
            {
                // Min and max each report the equal and reversed errors, so one bad pair yields
                // those messages twice, under different targets.
                validationItems.Add(ValidateFlowMax(hndeviceDimData.QvMax,hndeviceDimData.QvMin,true));
                validationItems.Add(ValidateFlowMin(hndeviceDimData.QvMin, hndeviceDimData.QvMax, true));
                validationItems.Add(ValidatePressureMax(hndeviceDimData.DpMax,hndeviceDimData.DpMin,true));
                validationItems.Add(ValidatePressureMin(hndeviceDimData.DpMin ,hndeviceDimData.DpMax,true));
            }

            return validationItems;
        }

        public static List<ValidationItem> ValidateDeviceDimData(CnDeviceDimData cndeviceDimData)
        {
            List<ValidationItem> validationItems = new List<ValidationItem>();

            if(cndeviceDimData != null)
            {
                validationItems.Add(ValidateFlowMax(cndeviceDimData.QvMax, cndeviceDimData.QvMin, true));
                validationItems.Add(ValidateFlowMin(cndeviceDimData.QvMin, cndeviceDimData.QvMax, true));
                validationItems.Add(ValidatePressureMax(cndeviceDimData.DpMax, cndeviceDimData.DpMin, true));
                validationItems.Add(ValidatePressureMin(cndeviceDimData.DpMin, cndeviceDimData.DpMax, true));
            }
            return validationItems;
        }

        public static List<ValidationItem> ValidateDeviceDimData(AirDeviceDimData airDeviceDimData, bool validateZero)
        {
            List<ValidationItem> validationItems = new List<ValidationItem>();

            if (airDeviceDimData != null)
            {
                validationItems.Add(ValidateFlowMax(airDeviceDimData.qvmax, airDeviceDimData.qvmin, validateZero));
                validationItems.Add(ValidateFlowMin(airDeviceDimData.qvmin, airDeviceDimData.qvmax, validateZero));
                validationItems.Add(ValidatePressureMax(airDeviceDimData.dpmax, airDeviceDimData.dpmin, validateZero));
                validationItems.Add(ValidatePressureMin(airDeviceDimData.dpmin, airDeviceDimData.dpmax, validateZero));

                // ValidateFlowMin and ValidateFlowMax already report zero when validateZero is
                // set, so these add a second report of the same zero.
                if (validateZero)
                {
                    validationItems.Add(GeneralValidations.ValidateForZero(airDeviceDimData.qvmin, ""));
                    validationItems.Add(GeneralValidations.ValidateForZero(airDeviceDimData.qvmax, ""));
                }
            }

            return validationItems;
        }
        /// <summary>
        /// Validates the minimum flow value against the maximum flow value and checks that it is not zero or negative
        /// No need to check if qvmin is -999 because in case its default -999 then the value is negative which returns error message
        /// </summary>
        /// <param name="qvmin"></param>
        /// <param name="qvmax"></param>
        /// <param name="validateZero"></param>
        /// <returns></returns>
        public static ValidationItem ValidateFlowMin(float qvmin,float qvmax ,bool validateZero = true)
        {
            List<ErrorMessage> errorMessages = new List<ErrorMessage>();

            // The -999 default for an unset value triggers the negative error here. Two unset
            // values are also equal, so MinMaxEqual is reported too.
            if (qvmin == qvmax)
            {
                errorMessages.Add(ErrorMessage.MinMaxEqual);
            }
            if (qvmin > qvmax)
            {
                errorMessages.Add(ErrorMessage.MinLargerThanMax);
            }
            if (qvmin == 0 && validateZero)
            {
                errorMessages.Add(ErrorMessage.ValueIsZero);
            }
            if (qvmin < 0)
            {
                errorMessages.Add(ErrorMessage.ValueIsNegative);
            }
            return new ValidationItem(ValidationTarget.FlowMin, "DeviceDimData") 
            {
                SimpleErrorMessageList = errorMessages
            };
        }
        /// <summary>
        /// Validates if the QvDp maximum flow vlue is larger then 0
        /// No need to check if qvmax is -999 because in case its default -999 then the minimum flow is larger than maximum flow which returns error message
        /// </summary>
        /// <param name="qvmax"></param>
        /// <param name="qvmin"></param>
        /// <param name="validateZero"></param>
        /// <returns></returns>
        public static ValidationItem ValidateFlowMax(float qvmax, float qvmin,  bool validateZero = true)
        {
            List<ErrorMessage> errorMessages = new List<ErrorMessage>();

            if (qvmin == qvmax)
            {
                errorMessages.Add(ErrorMessage.MinMaxEqual);
            }
            if (qvmin > qvmax)
            {
                errorMessages.Add(ErrorMessage.MinLargerThanMax);
            }
            if (qvmax == 0 && validateZero)
            {
                errorMessages.Add(ErrorMessage.ValueIsZero);
            }
            if (qvmax < 0)
            {
                errorMessages.Add(ErrorMessage.ValueIsNegative);
            }
            return new ValidationItem(ValidationTarget.FlowMax, "DeviceDimData") 
            {
                SimpleErrorMessageList = errorMessages
            };
        }

        /// <summary>
        /// Validates the minimum pressure value against the maximum pressure value and checks that it is not zero or negative
        /// No need to check if dpmin is -999 because in case its default -999 then the value is negative which returns error message
        /// </summary>
        /// <param name="dpmin"></param>
        /// <param name="dpmax"></param>
        /// <param name="validateZero"></param>
        /// <returns></returns>
        public static ValidationItem ValidatePressureMin(float dpmin,float dpmax, bool validateZero = true)
        {
            List<ErrorMessage> errorMessages = new List<ErrorMessage>();

            if (dpmin == dpmax)
            {
                errorMessages.Add(ErrorMessage.MinMaxEqual);
            }
            if (dpmin > dpmax)
            {
                errorMessages.Add(ErrorMessage.MinLargerThanMax);
            }
            if (dpmin == 0 && validateZero)
            {
                errorMessages.Add(ErrorMessage.ValueIsZero);
            }
            if (dpmin < 0)
            {
                errorMessages.Add(ErrorMessage.ValueIsNegative);
            }
            return new ValidationItem(ValidationTarget.PressureMin, "DeviceDimData")
            {
                SimpleErrorMessageList = errorMessages
            };
        }
        /// <summary>
        /// Validates if the maximum pressure value is larger then 0
        /// No need to check if dpmax is -999 because in case its default -999 then the minimum pressure is larger than maximum pressure which returns error message
        /// </summary>
        /// <param name="dpmax"></param>
        /// <param name="dpmin"></param>
        /// <param name="validateZero"></param>
        /// <returns></returns>
        public static ValidationItem ValidatePressureMax(float dpmax, float dpmin, bool validateZero = true)
        {
            List<ErrorMessage> errorMessages = new List<ErrorMessage>();

            if (dpmin == dpmax)
            {
                errorMessages.Add(ErrorMessage.MinMaxEqual);
            }
            if (dpmin > dpmax)
            {
                errorMessages.Add(ErrorMessage.MinLargerThanMax);
            }
            if (dpmax == 0 && validateZero)
            {
                errorMessages.Add(ErrorMessage.ValueIsZero);
            }
            if (dpmax < 0)
            {
                errorMessages.Add(ErrorMessage.ValueIsNegative);
            }
            return new ValidationItem(ValidationTarget.PressureMax, "DeviceDimData") 
            {
                SimpleErrorMessageList = errorMessages
            };
        }

        /// <summary>
        /// Only an exact 0 counts; any negative or NaN flow returns NoErrors.
        /// </summary>
        public static ErrorMessage ValidateZeroFlow(float flow)
        {
            if (flow != 0)
            {
               return ErrorMessage.NoErrors;
            }
            return ErrorMessage.ValueIsZero;
        }

    }
}
