/*
 * Splits strings into fixed-length pieces and finds resource error codes in messages. The letters
 * a code may start with come from the uppercased first letters of the ResourceCode names.
 * ExtractFirstErrorCodeFromMessage returns the first letter-plus-digits match, and
 * TryExtractFirstResourceCodeFromMessage passes it to TryParseErrorCodeToResourceCode, which keeps
 * it only if its number is a defined ResourceCode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using RenriRix.Enums;
using RenriRix.Handlers;
using static System.Linq.Enumerable;

namespace RenriRix.Extensions
{
    /// <summary>
    /// Extensions for the string class.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Splits this string into pieces of the specified <paramref name="seqLength"/> sequence length.
        /// </summary>
        public static string[] Split(this string str, int seqLength)
        {
            if (seqLength <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(seqLength), $"{seqLength} is must be greater than zero.");
            }
            // Integer division gives len / seqLength + 1 pieces, so a final piece always holds the
            // remainder; e.g. length 10 with seqLength 4 gives pieces of 4, 4 and 2, length 8
            // gives 4, 4 and an empty last piece, and an empty string gives one empty piece.
            int len = str.Length, partLen = ((len + seqLength) / seqLength), subStartIndex = 0;
            string[] result = new string[partLen];
            for (var partInd = 0; partInd < partLen; partInd++)
            {
                int subLength = seqLength;
                if (partInd == partLen - 1)
                {
                    subLength = len - partInd * seqLength;
                }
                result[partInd] = str.Substring(subStartIndex, subLength);
                subStartIndex += subLength;
            }
            return result;
        }

        /// <summary>
        /// The resource code initial letters regex mask (e.g. for searching "F2284" or "E5560" or "W*" in messages)
        /// Example val: "[LEWF]".
        /// </summary>
        private static string ResourceCodeInitialLettersRegex { get; } =
            @"[" + string.Join("", ((List<string>)[.. Enum.GetNames(typeof(ResourceCode))]).ConvertAll(name => name.ToUpper()[0]).Distinct()) + @"]";

        #region error code extraction

        public static string ExtractFirstErrorCodeFromMessage(this string errorMsg)
        {
            if (string.IsNullOrEmpty(errorMsg))
            {
                return null;
            }

            // At least one digit must follow the initial letter for the text to count as a code.
            string pattern = ResourceCodeInitialLettersRegex + @"[0-9]+";

            // The match is case-sensitive on uppercase letters and may start inside a longer word,
            // since the pattern has no word boundaries.
            var matches = Regex.Matches(errorMsg, pattern);
            if (matches.Count > 0)
            {
                return matches[0].Value;
            }
            return null;
        }

        internal static ResourceCode? TryExtractFirstResourceCodeFromMessage(this string errorMsg)
        {
            var errorCode = errorMsg.ExtractFirstErrorCodeFromMessage();
            if (errorCode == null)
            {
                return null;
            }
            return errorCode.TryParseErrorCodeToResourceCode();
        }

        internal static ResourceCode? TryParseErrorCodeToResourceCode(this string errorCode)
        {
            ResourceCode? resourceCode = null;
            try
            {
#pragma warning disable CA1866 // Verwenden Sie "{0}".{1}(char), um eine Leistungsoptimierung auszuführen
                // Substring(1) drops the letter and TrimStart('0') strips leading zeros, e.g.
                // "W0042" gives 42; "W000" trims to an empty string, fails to parse and yields
                // null.
                if (!string.IsNullOrEmpty(errorCode) &&
                    errorCode.Length > 0 &&
                    int.TryParse(errorCode.Substring(1).TrimStart('0'), out var errorCodeInt) &&
                    Enum.IsDefined(typeof(ResourceCode), errorCodeInt))
#pragma warning restore CA1866 // Verwenden Sie "{0}".{1}(char), um eine Leistungsoptimierung auszuführen
                {
                    resourceCode = (ResourceCode)errorCodeInt;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and the method returns null instead of rethrowing.
                ErrorHandler.LogError(ex);
            }
            return resourceCode;
        }

        #endregion error code extraction
    }
}
