using System;

namespace RenriRix.Interfaces
{
    /// <summary>
    /// Source of telemetry items; a telemetry client subscribes to TelemetryRequest and sends what it receives.
    /// </summary>
    public interface ITelemetryHandler
    {
        event Action<TelemetryRequestData> TelemetryRequest;
    }
}
