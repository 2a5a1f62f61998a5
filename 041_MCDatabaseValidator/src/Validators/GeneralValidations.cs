/*
 * Runs single-value checks, each returning a SimpleError-shaped ValidationItem whose message is
 * NoErrors or one failure code. The -999 sentinels are treated differently by each check. The
 * negative check lets them pass, and the zero check fails them as if they were zero. The DN
 * comparison is skipped when either value is zero or the sentinel.
 */
using System;
using MCDatabaseValidator.Models;
using MCDatabaseValidator.Utils;

namespace MCDatabaseValidator.Validators
{
    public static class GeneralValidations
    {
        public static ValidationItem ValidateForNegativeValue(float value, string attributeName = "")
        {
            // The comparison is exact. For example, -999f gives NoErrors, while -998.5f gives
            // ValueIsNegative. NaN is not less than zero, so it also passes.
            ValidatorEnums.ErrorMessage errorMessage = ((value < 0) && !value.Equals(ValidatorUtils.DummyFloat)) ?
                    ValidatorEnums.ErrorMessage.ValueIsNegative : ValidatorEnums.ErrorMessage.NoErrors;

            return new ValidationItem(ValidatorEnums.ValidationTarget.Negative, attributeName) { SimpleErrorMessage = errorMessage };
        }

        public static ValidationItem ValidateForNegativeValue(short value, string attributeName = "")
        {
            ValidatorEnums.ErrorMessage errorMessage = ((value < 0) && !value.Equals((short)ValidatorUtils.DummyShort)) ?
                    ValidatorEnums.ErrorMessage.ValueIsNegative : ValidatorEnums.ErrorMessage.NoErrors;

            return new ValidationItem(ValidatorEnums.ValidationTarget.Negative, attributeName) { SimpleErrorMessage = errorMessage }; ;
        }

        public static ValidationItem ValidateForZero(float value, string attributeName="")
        {
            // Because the sentinel counts as zero here, a missing value fails this check even
            // though it passes the negative check.
            ValidatorEnums.ErrorMessage errorMessage = (value.Equals(0f) || value.Equals(ValidatorUtils.DummyFloat)) ? ValidatorEnums.ErrorMessage.ValueIsZero : ValidatorEnums.ErrorMessage.NoErrors;
            return new ValidationItem(ValidatorEnums.ValidationTarget.Zero, attributeName) { SimpleErrorMessage = errorMessage };
        }

        public static ValidationItem ValidateForZero(short value, string attributeName="")
        {
            ValidatorEnums.ErrorMessage errorMessage = (value.Equals((short)0) || value.Equals((short)ValidatorUtils.DummyShort)) ?
                ValidatorEnums.ErrorMessage.ValueIsZero : ValidatorEnums.ErrorMessage.NoErrors;
            return new ValidationItem(ValidatorEnums.ValidationTarget.Zero, attributeName) { SimpleErrorMessage = errorMessage };
        }

        public static ValidationItem ValidateForDN1GreaterThanDN2(short dn1, short dn2, string attributeName = "")
        {
            ValidatorEnums.ErrorMessage errorMessage = ValidatorEnums.ErrorMessage.NoErrors;
            // Equal diameters pass, and only dn2 strictly larger fails. For example, dn1=100 and
            // dn2=125 gives the error, dn1=dn2=100 gives none, and dn2=0 skips the comparison
            // entirely.
            if (!dn1.Equals((short)0) && !dn1.Equals((short)ValidatorUtils.DummyShort) && !dn2.Equals((short)0) && !dn2.Equals((short)ValidatorUtils.DummyShort)
                && dn2 > dn1)
            {
                errorMessage = ValidatorEnums.ErrorMessage.Dn1MustBeGreaterThanDn2;
            }
            return new ValidationItem(ValidatorEnums.ValidationTarget.Dn1GreaterThanDn2, attributeName) { SimpleErrorMessage = errorMessage };
        }
    }
}
