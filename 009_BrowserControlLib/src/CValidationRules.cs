using System;
using System.Text.RegularExpressions;

namespace BrowserControlLib
{
    /// <summary>
    /// Validation helpers for text entered into the search parameter controls
    /// </summary>
    public static class CValidationRules
    {
        private static readonly char[] NotAllowedCharactersInSearchParams = "=&<>\"';".ToCharArray();

        /// <summary>
        /// A null argument throws, as IndexOfAny is called on it.
        /// </summary>
        public static bool ContainsIllegalCharactersForSearchParams(string pStringToBeValidated)
        {
            return pStringToBeValidated.IndexOfAny(NotAllowedCharactersInSearchParams) != -1;
        }

        public static bool StringContainsOnlyNumbers(string pStringToBeValidated)
        {
            // Only a single digit matches, so "7" passes while "42" and "" do not.
            return Regex.IsMatch(pStringToBeValidated, "^\\d$");
        }
    }
}
