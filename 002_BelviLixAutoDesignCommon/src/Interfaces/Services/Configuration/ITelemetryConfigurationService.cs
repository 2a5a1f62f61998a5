using System;

namespace BelviLix.AutoDesign.Common.Interfaces.Services.Configuration
{
    /// <summary>
    /// Telemetry part of the configuration.
    /// </summary>
    public interface ITelemetryConfigurationService
    {
        /// <summary>
        /// Address of the telemetry backend; null when none is configured.
        /// </summary>
        Uri Endpoint { get; }
    }
}
