/*
 * Pulls an error code out of a report entry's message with the string extensions; a null entry or
 * message gives null.
 */
using RenriRix.Data.Report;
using RenriRix.Enums;

namespace RenriRix.Extensions
{
    /// <summary>
    /// Extensions for the ReportLogEntry class.
    /// </summary>
    public static class ReportLogEntryExtensions
    {
        internal static string TryExtractErrorCodeFromMessage(this ReportLogEntry entry)
        {
            return entry?.Message?.ExtractFirstErrorCodeFromMessage();
        }

        internal static ResourceCode? TryExtractResourceCodeFromMessage(this ReportLogEntry entry)
        {
            ResourceCode? resourceCode = null;
            string errorCode = TryExtractErrorCodeFromMessage(entry);
            // The leading letter is skipped, e.g. "E5560" gives 5560, which is cast directly,
            // without the Enum.IsDefined check TryParseErrorCodeToResourceCode applies.
            if (!string.IsNullOrEmpty(errorCode) && int.TryParse(errorCode[1..], out int resourceCodeInt))
            {
                resourceCode = (ResourceCode)resourceCodeInt;
            }
            return resourceCode;
        }
    }
}
