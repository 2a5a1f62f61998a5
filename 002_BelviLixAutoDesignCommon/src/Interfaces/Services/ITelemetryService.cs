using BelviLix.AutoDesign.Common.Interfaces.Exceptions;

namespace BelviLix.AutoDesign.Common.Interfaces.Services
{
    /// <summary>
    /// Sends telemetry to the telemetry backend.
    /// </summary>
    public interface ITelemetryService
    {
        void SendErrorTelemetry(IMADException madEx);
    }
}
