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
            // One or more digits match, so "7" and "42" pass while "" does not.
            return Regex.IsMatch(pStringToBeValidated, "^\\d+$");
        }
    }
}
