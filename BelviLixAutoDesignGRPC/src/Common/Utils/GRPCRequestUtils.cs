using System;
using System.Globalization;

namespace BelviLix.AutoDesign.GRPC.Common.Utils
{
    /// <summary>
    /// Time stamp and nonce of the requests sent to the routing service, and the version texts of the messages.
    /// </summary>
    public static class GRPCRequestUtils
    {
        public static string CreateTimestamp()
        {
            return DateTime.UtcNow.ToString("o", CultureInfo.InvariantCulture);
        }

        public static string CreateNonce()
        {
            return Guid.NewGuid().ToString("N");
        }

        public static string ToMessageText(this Version version)
        {
            return version?.ToString() ?? string.Empty;
        }

        /// <summary>
        /// Null for an empty or unreadable version text.
        /// </summary>
        public static Version ParseVersion(string text)
        {
            return Version.TryParse(text, out Version version) ? version : null;
        }
    }
}
