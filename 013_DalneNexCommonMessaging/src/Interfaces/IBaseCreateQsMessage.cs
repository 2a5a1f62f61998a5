/*
 * Read-only base shared by the keyword and geometry feature messages: telemetry user, IP,
 * continent and country, discipline code, version and timestamp.
 */
using System;

namespace DalneNex.Common.Messaging.Interfaces
{
    public interface IBaseCreateQsMessage
    {
        string MagiTelemetryInternalUserId { get; }

        string MagiTelemetryInternalIp { get; }

        string MagiTelemetryInternalContinentName { get; }

        string MagiTelemetryInternalCountryName { get; }

        string DisciplineCode { get; }

        string Version { get; }

        DateTime Timestamp { get; }
    }
}
