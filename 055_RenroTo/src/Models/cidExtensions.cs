/*
 * Extension methods that set any negative value among the eight fields dLw63 through dLw8000 to
 * zero, changing the object in place; zero and positive values stay as they are.
 */
namespace RenroTo.Models
{
    /// <summary>
    /// Extensions to CID classes.
    /// </summary>
    public static class cidExtensions
    {
        #region CAdLw - extensions

        /// <summary>
        /// For example, dLw250 of -3 becomes 0 while dLw500 of 2 stays 2; other members of adLw are
        /// not touched.
        /// </summary>
        public static void FixNegativeValuesToZero(this OverridedMagiQpd.CadLw adLw)
        {
            if (adLw.dLw63 < 0) adLw.dLw63 = 0;
            if (adLw.dLw125 < 0) adLw.dLw125 = 0;
            if (adLw.dLw250 < 0) adLw.dLw250 = 0;
            if (adLw.dLw500 < 0) adLw.dLw500 = 0;
            if (adLw.dLw1000 < 0) adLw.dLw1000 = 0;
            if (adLw.dLw2000 < 0) adLw.dLw2000 = 0;
            if (adLw.dLw4000 < 0) adLw.dLw4000 = 0;
            if (adLw.dLw8000 < 0) adLw.dLw8000 = 0;
        }

        #endregion CAdLw - extensions

        #region CdL - extensions
        /// <summary>
        /// Same clamping for CdLw; the overload is chosen by the static type of the receiver.
        /// </summary>
        public static void FixNegativeValuesToZero(this OverridedMagiQpd.CdLw dLw)
        {
            if (dLw.dLw63 < 0) dLw.dLw63 = 0;
            if (dLw.dLw125 < 0) dLw.dLw125 = 0;
            if (dLw.dLw250 < 0) dLw.dLw250 = 0;
            if (dLw.dLw500 < 0) dLw.dLw500 = 0;
            if (dLw.dLw1000 < 0) dLw.dLw1000 = 0;
            if (dLw.dLw2000 < 0) dLw.dLw2000 = 0;
            if (dLw.dLw4000 < 0) dLw.dLw4000 = 0;
            if (dLw.dLw8000 < 0) dLw.dLw8000 = 0;
        }
        #endregion
    }
}
