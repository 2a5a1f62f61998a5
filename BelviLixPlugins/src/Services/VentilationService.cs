using BelviLix.Plugins.Models.Ventilation;

namespace BelviLix.Plugins.Services
{
    /// <summary>
    /// The host side of the ventilation inserts.
    /// </summary>
    public abstract class VentilationService
    {
        /// <summary>
        /// Inserts the package's devices (and roof inlet) into the model; answers the handles of the inserted parts.
        /// </summary>
        public abstract System.Collections.Generic.List<string> InsertAirDevicePackage(AirDevicePackage package);
    }
}
