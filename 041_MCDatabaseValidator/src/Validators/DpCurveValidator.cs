/*
 * Checks the flow (Qv) and pressure (Dp) values of a single dp curve, in three forms that share
 * the same logic. Each form produces two ValidationItems, Qv first and then Dp, both tagged
 * "DpCurve". A null curve yields an empty list rather than an error.
 */
using RenroTo.Models.OverridedMagiQpd;
using MCDatabaseValidator.Models;
using System.Collections.Generic;
using static MCDatabaseValidator.ValidatorEnums;

namespace MCDatabaseValidator.Validators
{
    public  static class DpCurveValidator
    {
        /// <summary>
        /// Items are built even when the values are valid, so a non-null curve always gives exactly
        /// two items, whose error lists may be empty.
        /// </summary>
        public static List<ValidationItem> ValidateQvDp(DpCurve dpcurve)
        {
            List<ValidationItem> validationItems = new List<ValidationItem>();

            if(dpcurve != null)
            {
                validationItems.Add(ValidateQvDp(dpcurve.Qv, ValidationTarget.Qv));
                validationItems.Add(ValidateQvDp(dpcurve.Dp, ValidationTarget.Dp));
            }

            return validationItems;
        }

        public static List<ValidationItem> ValidateHnDpCurve(HnDpCurve hndpCurve)
        {
            List<ValidationItem> validationItems = new List<ValidationItem>();
            if(hndpCurve != null)
            {
               validationItems.Add(ValidateQvDp(hndpCurve.Qv,ValidationTarget.Qv));
               validationItems.Add(ValidateQvDp(hndpCurve.Dp, ValidationTarget.Dp));
            }

            return validationItems;
        }

        public static List<ValidationItem> ValidateCnDpCurve(CnDpCurve cndpCurve)
        {
            List<ValidationItem> validationItems = new List<ValidationItem>();
            if (cndpCurve != null)
            {
                validationItems.Add(ValidateQvDp(cndpCurve.Qv, ValidationTarget.Qv));
                validationItems.Add(ValidateQvDp(cndpCurve.Dp, ValidationTarget.Dp));
            }

            return validationItems;
        }

        /// <summary>
        /// Validates that the qv or dp value is not zero or negative.
        /// </summary>
        /// <param name="qvdp"></param>
        /// <param name="validationTarget"></param>
        /// <returns></returns>
        public static ValidationItem ValidateQvDp(float qvdp,ValidationTarget validationTarget)
        {
            List<ErrorMessage> errorMessages = new List<ErrorMessage>();

            // The zero and negative tests exclude each other, so the list holds at most one
            // message: 0 gives ValueIsZero, -1 gives ValueIsNegative, and 0.5 gives an empty list.
            if (qvdp == 0)
            {
                errorMessages.Add(ErrorMessage.ValueIsZero);
            }

            if (qvdp < 0)
            {
                errorMessages.Add(ErrorMessage.ValueIsNegative);
            }
            // The target comes from the caller, so this one routine labels both the Qv item and
            // the Dp item.
            return new ValidationItem(validationTarget, "DpCurve")
            {
                SimpleErrorMessageList = errorMessages
            };
        }
    }
}
